/*
 * A single shared entry point that owns one email, one SMS and one voice manager. It routes each
 * event to the manager that matches the notification item's type, and starts, stops and polls the
 * managers together. It also holds the contact time-window check that the managers use when
 * choosing recipients.
 */
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Resource;
using System;

namespace ZALVIRIO.SCADA.Notification.Manager
{
    /// <summary>
    /// EmailManager 负责邮件二级EventModel处理，将收到的消息存储起来（EventData，EventItem，Item）
    ///              负责相应的Model检查处理，例如发送间隔的检查，然后进行后续的处理
    /// SMSManager  负责短信二级EventModel处理,将收到的消息发送到SMSHelper中发送
    /// VoiceManager 负责语音二级EventModel处理,将收到的消息发送到VoiceHelper中发送
    /// </summary>
    public class NotificationManager
    {
        private static readonly object Lock = new object();
        private bool _isStart;
        private static NotificationManager _notificationManager;

        private EmailManager _emailManager;
        private SMSManager _smsManager;
        private VoiceManager _voiceManager;

        private NotificationManager()
        {
            _emailManager = new EmailManager();
            _smsManager = new SMSManager();
            _voiceManager = new VoiceManager();
        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the inner
        /// check stops two racing callers from creating two instances.
        /// </summary>
        public static NotificationManager GetInstance()
        {
            if (_notificationManager == null)
            {
                lock (Lock)
                {
                    if (_notificationManager == null)
                        _notificationManager = new NotificationManager();
                }
            }
            return _notificationManager;
        }

        /// <summary>
        /// Only drops the reference without calling Stop, so the next GetInstance builds new
        /// managers.
        /// </summary>
        public static void ClearInstance()
        {
            _notificationManager = null;
        }

        public void Start()
        {
            // A second Start is ignored, so no extra worker threads are launched.
            if (_isStart)
                return;

            _isStart = true;
            _emailManager.Start();
            _smsManager.Start();
            _voiceManager.Start();
        }

        public void Stop()
        {
            _isStart = false;
            _emailManager.Stop();
            _smsManager.Stop();
            _voiceManager.Stop();
        }

        public void AddEventData(BaseNotificationItem item, EventItem eventItem, IEventData eventData)
        {
            // Items of any other type are ignored.
            switch (item)
            {
                case EmailNotificationItem emailItem:
                    _emailManager.AddEventData(emailItem, eventData, eventItem);
                    break;
                case SMSNotificationItem smsItem:
                    _smsManager.AddEventData(smsItem, eventData, eventItem);
                    break;
                case VoiceNotificationItem voiceItem:
                    _voiceManager.AddEventData(voiceItem, eventData, eventItem);
                    break;
            }
        }

        public bool CheckCanStop()
        {
            var email = _emailManager.CheckCanStop();
            var sms = _smsManager.CheckCanStop();
            var voice = _voiceManager.CheckCanStop();
            return email && sms && voice;
        }

        /// <summary>
        /// Checks the window from Start to Stop using time of day only. Example: 22:00 to 06:00 has
        /// start after stop, so the window wraps past midnight, and 23:00 and 05:00 pass while
        /// 12:00 fails. When start equals stop, only that exact instant passes.
        /// </summary>
        public static bool CheckTime(Contact contact)
        {
            TimeSpan now = DateTime.Now.TimeOfDay;
            TimeSpan start = contact.Start.TimeOfDay;
            TimeSpan stop = contact.Stop.TimeOfDay;

            if (start <= stop)
            {
                return (now >= start && now <= stop);
            }
            else
            {
                return (now >= start || now <= stop);
            }
        }
    }
}
