/*
 * Batches email notifications per item and sends them from a background polling thread.
 * AddEventData registers, under a lock, the item, its last-send time and a message list, all keyed
 * by FullName. CheckNotification loops every 100 ms while started. When an item's count or time
 * condition is met, it removes that item's list and mails it as one HTML table. Recipients come
 * from project contacts inside their time window, and the sending account comes from an
 * EmailResource. Start launches the thread, and Stop ends the loop and clears all three maps.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Notification.Email;
using ZALVIRIO.SCADA.Notification.Helper;
using ZALVIRIO.SCADA.Resource;
using ZALVIRIO.SCADA.Resource.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Log = ZALVIRIO.SCADA.Common.Log.Logger;

namespace ZALVIRIO.SCADA.Notification.Manager
{
    public class EmailManager
    {
        /// <summary>
        /// Shared by AddEventData and the removals in CheckNotification, so a message is not
        /// appended to a list that is being taken out.
        /// </summary>
        private readonly object obj = new object();
        private bool _isStart;

        public const string SystemMail = "系统邮件，请勿回复";

        /// <summary>
        /// key:FullName,Item
        /// </summary>
        public ConcurrentDictionary<string, EmailNotificationItem> FullNameMaps { get; set; }

        /// <summary>
        /// key:FullName,datas
        /// </summary>
        public ConcurrentDictionary<string, List<NotificationMsg>> DataMaps { get; set; }

        /// <summary>
        /// 记录每项上次发送的时间
        /// </summary>
        public ConcurrentDictionary<string, DateTime> TimeMaps { get; set; }

        public EmailManager()
        {
            FullNameMaps = new ConcurrentDictionary<string, EmailNotificationItem>();
            DataMaps = new ConcurrentDictionary<string, List<NotificationMsg>>();
            TimeMaps = new ConcurrentDictionary<string, DateTime>();
        }

        /// <summary>
        /// Runs on the worker thread until _isStart turns false. An item with no pending list is
        /// skipped before its time is checked, so its time is not refreshed meanwhile. As a result,
        /// the first message after a long quiet spell goes out on the next pass.
        /// </summary>
        public void CheckNotification()
        {
            while (_isStart)
            {
                foreach (var item in FullNameMaps.Values)
                {
                    try
                    {
                        if (!DataMaps.ContainsKey(item.FullName))
                            continue;

                        List<NotificationMsg> datas;
                        if (item.SendOption == SendOption.Interval)
                        {
                            var time = TimeMaps[item.FullName];
                            var ts = DateTime.Now - time;
                            // Example: with Interval 5 and a last send at 10:00, a check at
                            // 10:05:30 (5.5 minutes) sends whatever has built up.
                            if (ts.TotalMinutes > item.Interval)//大于发送周期
                            {
                                if (DataMaps[item.FullName].Count > 0)
                                {
                                    datas = null;
                                    lock (obj)
                                    {
                                        // Removing the whole entry hands the list to this thread,
                                        // and the next AddEventData for this FullName starts a
                                        // fresh list.
                                        DataMaps.TryRemove(item.FullName, out datas);
                                    }
                                    if (datas != null)
                                        SendEmail(item, datas);
                                }
                                // The period restarts from now whether or not anything was sent.
                                TimeMaps[item.FullName] = DateTime.Now;
                            }
                        }
                        else//按数量发送
                        {
                            // Count mode: with Total 3, the batch goes out on the first pass after
                            // the third message arrives.
                            if (DataMaps[item.FullName].Count >= item.Total)
                            {
                                datas = null;
                                lock (obj)
                                {
                                    DataMaps.TryRemove(item.FullName, out datas);
                                }
                                if (datas != null)
                                    SendEmail(item, datas);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one item is logged, and the loop moves on to the next item.
                        Log.WarnException(e);
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Called by NotificationManager for each routed event. The first call for a FullName
        /// records the item and starts its timer at now, so an Interval item's first batch waits a
        /// full period.
        /// </summary>
        public void AddEventData(EmailNotificationItem item, IEventData eventData, EventItem eventItem)
        {
            lock (obj)
            {
                if (!FullNameMaps.ContainsKey(item.FullName))
                {
                    FullNameMaps.TryAdd(item.FullName, item);
                }
                if (!TimeMaps.ContainsKey(item.FullName))
                {
                    TimeMaps.TryAdd(item.FullName, DateTime.Now);
                }
                if (!DataMaps.ContainsKey(item.FullName))//确保一个FullName只加了一份
                {
                    DataMaps.TryAdd(item.FullName, new List<NotificationMsg>());
                }
                // Each key present holds at least the message just added, which is why an empty
                // DataMaps means nothing is pending.
                DataMaps[item.FullName].Add(new NotificationMsg(item, eventData, eventItem));
            }
        }

        public void Start()
        {
            _isStart = true;
            Thread workerThread = new Thread(CheckNotification);
            workerThread.Start();
        }

        /// <summary>
        /// The worker thread sees _isStart false and exits after its current pass, and pending
        /// batches are cleared without being sent.
        /// </summary>
        public void Stop()
        {
            _isStart = false;
            FullNameMaps.Clear();
            DataMaps.Clear();
            TimeMaps.Clear();
        }

        /// <summary>
        /// True when no batch is waiting. NotificationManager combines this result with the SMS and
        /// voice queues.
        /// </summary>
        public bool CheckCanStop()
        {
            return DataMaps.Count == 0;
        }

        /// <summary>
        /// Sends one batch as an HTML table. Nothing is sent when the item lists no content fields,
        /// when no contact resolves to an address inside its time window, or when Sender is not an
        /// EmailResource in the project.
        /// </summary>
        internal void SendEmail(EmailNotificationItem item, List<NotificationMsg> datas)
        {
            if (item.Contents.Count <= 0)
                return;

            IProject project = ServerHostManager.GetServerHost().Project;
            List<string> receives = new List<string>();
            // Each receiver name is looked up in the project. Only a Contact whose CheckTime
            // window covers the current time contributes, and only its first email address is
            // used.
            foreach (var receive in item.Recieves)
            {
                if (project.Objects.ContainsKey(receive))
                {
                    var contact = project.Objects[receive] as Contact;
                    if (contact != null && NotificationManager.CheckTime(contact))
                    {
                        var email = contact.Emails?.FirstOrDefault();
                        if (email != null)
                            receives.Add(email.Address);
                    }
                }
                else
                    Log.Warn($"Notification {item.FullName}: contact {receive} is not in the project");
            }

            if (receives.Count <= 0)
                return;

            if (project.Objects.ContainsKey(item.Sender))
            {
                if (project.Objects[item.Sender] is EmailResource res)
                {
                    var html = GetHtmlStr(item, datas);
                    // The stored password is decrypted with ResourceHelper.DesDecrypt before use,
                    // and addresses are joined with ';' to match the split in EmailHelper.
                    EmailHelper.SendEmail(res.AccountNumber, ResourceHelper.DesDecrypt(res.Password), res.ServerIP, res.Port,
                                          res.EnableSSL, "消息通知", html, string.Join(";", receives), string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Resolves recipients and sender the same way as the batch overload, but sends msg as the
        /// body exactly as given.
        /// </summary>
        internal void SendEmail(EmailNotificationItem item, string msg)
        {
            if (item.Contents.Count <= 0)
                return;

            IProject project = ServerHostManager.GetServerHost().Project;
            List<string> receives = new List<string>();
            foreach (var receive in item.Recieves)
            {
                if (project.Objects.ContainsKey(receive))
                {
                    var contact = project.Objects[receive] as Contact;
                    if (contact != null && NotificationManager.CheckTime(contact))
                    {
                        var email = contact.Emails?.FirstOrDefault();
                        if (email != null)
                            receives.Add(email.Address);
                    }
                }
                else
                    Log.Warn($"Notification {item.FullName}: contact {receive} is not in the project");
            }

            if (receives.Count <= 0)
                return;

            if (project.Objects.ContainsKey(item.Sender))
            {
                if (project.Objects[item.Sender] is EmailResource res)
                {
                    EmailHelper.SendEmail(res.AccountNumber, ResourceHelper.DesDecrypt(res.Password), res.ServerIP, res.Port,
                                          res.EnableSSL, "消息通知", msg, string.Join(";", receives), string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Builds the header row from item.Contents, using the Chinese label from
        /// ContentHelper.ContentsDic or a fixed custom label for other keys, then adds one row per
        /// message. Rows use GenerateContents with head false, so each row has one cell per content
        /// key and matches the header.
        /// </summary>
        public string GetHtmlStr(EmailNotificationItem item, List<NotificationMsg> datas)
        {
            var topStr = $"尊敬的客户:\r\n      以下是消息通知内容";
            StringBuilder allContent = new StringBuilder("<table style='border:1px solid gray;font-family: Microsoft JhengHei'>" +
                                                         "<tr style='background-color: #00ced1;color: white;font-size: medium;'>");
            foreach (var content in item.Contents)
            {
                string key = "";
                if (ContentHelper.ContentsDic.ContainsKey(content))
                {
                    key = ContentHelper.ContentsDic[content];
                }
                else
                {
                    key = "自定义";
                }
                allContent.Append("<td style=' font-weight: bold;text-align: center'>");
                allContent.Append(key);
                allContent.Append("</td>");
            }
            allContent.Append("</tr>");
            foreach (var msg in datas)
            {
                var datStr = ContentHelper.GenerateContents(msg.Item, msg.EventItem, msg.EventData, false);
                StringBuilder dataContent = new StringBuilder("<tr >");
                foreach (var content in datStr)
                {
                    dataContent.Append($"<td style='font-size: 13px;text-align: center'>{content}</td>");
                }
                dataContent.Append("</tr>");
                allContent.Append(dataContent);
            }
            allContent.Append("</table>");

            // The greeting goes before the table, and the do-not-reply notice follows after a line
            // break.
            return topStr + allContent + "<br />"+ SystemMail;
        }
    }
}
