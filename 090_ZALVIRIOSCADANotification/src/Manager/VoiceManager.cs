/*
 * Queues voice notifications and plays them one at a time on a background thread. Each item
 * chooses a beep, a sound file, or speech of its rendered content fields. The player is created on
 * first use for the current platform. Stop ends the worker, drops the queue and halts playback.
 */
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Notification.Helper;
using ZALVIRIO.SCADA.Notification.Voice;
using System.Threading;
using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.Notification.Manager
{
    public class VoiceManager
    {
        private bool _isStart;
        private IVoice _voiceHelper;

        public ConcurrentQueue<NotificationMsg> Msgs { get; set; }

        /// <summary>
        /// Reading this property creates the platform player if none is set, so even Stop builds
        /// one on its first call.
        /// </summary>
        public IVoice VoiceHelper
        {
            get
            {
                return _voiceHelper ?? InitVoice();
            }
            set
            {
                _voiceHelper = value;
            }
        }

        public VoiceManager()
        {
            Msgs = new ConcurrentQueue<NotificationMsg>();
        }

        private IVoice InitVoice()
        {
            // ScadaEnvironment.IsWindows selects WindowsVoice, and every other platform gets
            // LinuxVoice.
            if (ScadaEnvironment.IsWindows())
            {
                _voiceHelper = new WindowsVoice();
            }
            else
            {
                _voiceHelper = new LinuxVoice();
            }
            return _voiceHelper;
        }

        /// <summary>
        /// Exceptions from playing are discarded, and a 100 ms pause follows each attempt, whether
        /// or not a message was found.
        /// </summary>
        public void CheckNotification()
        {
            while (_isStart)
            {
                try
                {
                    if (Msgs.TryDequeue(out var msg))
                        SpeechVoice(msg);
                }
                catch
                {
                }
                finally
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void AddEventData(VoiceNotificationItem item, IEventData eventData, EventItem eventItem)
        {
            Msgs?.Enqueue(new NotificationMsg(item, eventData, eventItem));
        }

        public bool CheckCanStop()
        {
            return Msgs.Count == 0;
        }

        public void Start()
        {
            _isStart = true;
            Thread workerThread = new Thread(CheckNotification);
            workerThread.Start();
        }

        public void Stop()
        {
            _isStart = false;
            // A fresh queue discards any messages still waiting.
            Msgs = new ConcurrentQueue<NotificationMsg>();
            VoiceHelper?.StopPlay();
            VoiceHelper?.StopSpeak();
        }

        private void SpeechVoice(NotificationMsg msg)
        {
            if (msg.Item is VoiceNotificationItem item)
            {
                switch (item.VoiceType)
                {
                    case VoiceType.Beep:
                        VoiceHelper?.Beep();
                        break;
                    case VoiceType.File:
                        VoiceHelper?.Play(item.VoiceFile);
                        break;
                    case VoiceType.Speech:
                        // Speech joins the rendered fields with a full-width comma and speaks them
                        // with the default flag and the language zh.
                        var strs = ContentHelper.GenerateContents(msg.Item, msg.EventItem, msg.EventData, msg.Item.ContainTitle);
                        VoiceHelper?.Speak(string.Join("，", strs), 0, "zh");
                        break;
                }
            }
        }

        /// <summary>
        /// Plays the given content directly, bypassing the queue. Only Speech uses content, and the
        /// other types ignore it.
        /// </summary>
        internal void SpeechVoice(VoiceNotificationItem voice, string content)
        {
            switch (voice.VoiceType)
            {
                case VoiceType.Beep:
                    VoiceHelper?.Beep();
                    break;
                case VoiceType.File:
                    VoiceHelper?.Play(voice.VoiceFile);
                    break;
                case VoiceType.Speech:
                    VoiceHelper?.Speak(content, 0, "zh");
                    break;
            }
        }
    }
}
