/*
 * Queues SMS notifications and sends them from a background thread, one message per 100 ms poll.
 * For each message it renders the item's content fields into one text, looks up the phone numbers
 * of contacts inside their time window, opens a serial SMS device from the item's SMSResource, and
 * sends the text to each number. Start launches the worker, and Stop ends it and drops the queue.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Notification.Helper;
using ZALVIRIO.SCADA.Notification.SMS;
using ZALVIRIO.SCADA.Resource;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Device_USR_G780 = ZALVIRIO.SCADA.Notification.SMS.Device_USR_G780;
using Log = ZALVIRIO.SCADA.Common.Log.Logger;

namespace ZALVIRIO.SCADA.Notification.Manager
{
    public class SMSManager
    {
        private bool _isStart;

        public ConcurrentQueue<NotificationMsg> Msgs { get; set; }

        private readonly object obj = new object();

        public SMSManager()
        {
            Msgs = new ConcurrentQueue<NotificationMsg>();
        }

        /// <summary>
        /// Any exception from sending is swallowed and the loop continues. The sleep in finally
        /// runs after every attempt, so at most about ten messages a second leave the queue.
        /// </summary>
        public void CheckNotification()
        {
            while (_isStart)
            {
                try
                {
                    if (Msgs.TryDequeue(out var msg))
                    {
                        SendSMS(msg);
                    }
                }
                catch
                {
                }
                finally
                {
                    Thread.Sleep(100);
                }
            }
            Thread.Sleep(100);
        }

        public void AddEventData(SMSNotificationItem item, IEventData eventData, EventItem eventItem)
        {
            // ConcurrentQueue lets callers enqueue while the worker thread dequeues.
            Msgs?.Enqueue(new NotificationMsg(item, eventData, eventItem));
        }

        public bool CheckCanStop()
        {
            // True when nothing is waiting. A message already dequeued but still being sent is not
            // counted.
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
            // Replacing the queue discards every pending message instead of sending it.
            Msgs = new ConcurrentQueue<NotificationMsg>();
        }

        private void SendSMS(NotificationMsg msg)
        {
            if (msg.Item is SMSNotificationItem item)
            {
                if (item.Contents.Count <= 0)
                    return;

                var helper = GetSmsHelper(item);
                var receives = GetReceives(item);
                if (helper != null&&receives.Count>0)
                {
                    // ContainTitle decides whether fields carry their labels and whether empty
                    // ones are dropped. The fields are then joined with a full-width comma.
                    var strs = ContentHelper.GenerateContents(msg.Item, msg.EventItem, msg.EventData, msg.Item.ContainTitle);
                    string sms = string.Join("，", strs);
                    foreach (var receive in receives)
                    {
                        // An empty centerNumber is passed, and each number gets its own send.
                        helper.SendMessage("", receive, sms);
                    }
                }
            }
        }

        /// <summary>
        /// Sends ready-made text through the same device and recipient lookup, and still skips
        /// items with no content fields.
        /// </summary>
        internal void SendSMS(SMSNotificationItem item, string content)
        {
            if (item.Contents.Count <= 0)
                return;

            var helper = GetSmsHelper(item);
            var receives = GetReceives(item);
            if (helper != null && receives.Count > 0)
            {
                foreach (var receive in receives)
                {
                    helper.SendMessage("", receive, content);
                }
            }
        }

        /// <summary>
        /// Uses the same contact lookup as email but takes each contact's first phone number.
        /// Unknown receiver names are logged and skipped.
        /// </summary>
        private List<string> GetReceives(SMSNotificationItem item)
        {
            List<string> receives = new List<string>();
            IProject project = ServerHostManager.GetServerHost().Project;
            foreach (var receive in item.Recieves)
            {
                if (project.Objects.ContainsKey(receive))
                {
                    var contact = project.Objects[receive] as Contact;
                    if (contact != null && NotificationManager.CheckTime(contact))
                    {
                        var phone = contact.Phones?.FirstOrDefault();
                        if (phone != null)
                            receives.Add(phone.PhoneNumber);
                    }
                }
                else
                    Log.Warn($"Notification {item.FullName}: contact {receive} is not in the project");
            }
            return receives;
        }


        /// <summary>
        /// Builds a new device object on every send from the resource's serial settings. Returns
        /// null when Sender is missing or is not an SMSResource. ReadInterval is scaled by 1000, so
        /// 3 becomes 3000.
        /// </summary>
        private ISMSHelper GetSmsHelper(SMSNotificationItem item)
        {
            IProject project = ServerHostManager.GetServerHost().Project;
            if (project.Objects.ContainsKey(item.Sender))
            {
                if (project.Objects[item.Sender] is SMSResource res)
                {
                    SerialPortConfig portConfig = new SerialPortConfig()
                    {
                        Port = res.SerialConfig.ComPort,
                        BaudRate = res.SerialConfig.BaudRate,
                        DataBit = res.SerialConfig.DataBit,
                        StopBits = res.SerialConfig.StopBits,
                        ReadOverTime = res.SerialConfig.ReadInterval * 1000,
                        HandshakeType = res.SerialConfig.Handshake,
                        OddEvenType = res.SerialConfig.Parity,
                        RtsEnable = res.SerialConfig.RtsEnable
                    };
                    return new Device_USR_G780(SMSHelper.GetSerialPort(portConfig), "admin");
                }
            }
            return null;
        }
    }
}
