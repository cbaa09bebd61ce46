/*
 * Turns an event into the text fields used by email, SMS and voice notifications. A notification
 * item's Contents lists field keys. GenerateContents walks those keys in order, asks GetContentStr
 * for each value, and can prefix each value with the Chinese label from ContentsDic. Alarm-only
 * fields read bits and properties of the alarm record, and unrecognised keys pass through as
 * literal text.
 */
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Notification.Helper
{
    public class ContentHelper
    {
        /// <summary>
        /// Built on first read and then reused. Its keys must match the case labels in
        /// GetContentStr for a field to get its label.
        /// </summary>
        private static Dictionary<string, string> _contentsDic;
        public static Dictionary<string, string> ContentsDic
        {
            get
            {
                return _contentsDic ??
                       (_contentsDic = new Dictionary<string, string>
                       {
                           ["TimeStamp"] = "时间",
                           ["EventSource"] = "事件源",
                           ["ModelName"] = "事件类型",
                           ["EventName"] = "事件名",
                           ["Level"] = "等级",
                           ["IsRecovery"] = "是否恢复",
                           ["RecoveryTime"] = "恢复时间",
                           ["IsAcked"] = "是否应答",
                           ["AckedTime"] = "应答时间",
                           ["Detail"] = "详情",
                           ["Description"] = "描述",
                       });
            }
        }
        private static List<string> _contents;
        /// <summary>
        /// The known field keys in a fixed order, the same set as the keys of ContentsDic.
        /// </summary>
        public static List<string> Contents
        {
            get
            {
                return _contents ??
                       (_contents = new List<string>
                       {
                            "TimeStamp",
                            "EventSource",
                            "ModelName",
                            "EventName",
                            "Level",
                            "IsRecovery",
                            "RecoveryTime",
                            "IsAcked",
                            "AckedTime",
                            "Detail",
                            "Description",
                       });
            }
        }

        /// <summary>
        /// With head true, empty values are dropped and known keys become 'label:value'. With head
        /// false, every value is kept, empty or not, so the list has one entry per key and lines up
        /// with a header built from the same Contents.
        /// </summary>
        public static List<string> GenerateContents(BaseNotificationItem item, EventItem eventItem, IEventData eventData, bool head)
        {
            List<string> contents = new List<string>();
            foreach (var content in item.Contents)
            {
                var str = GetContentStr(item, eventItem, eventData, content);
                if (head)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (ContentsDic.ContainsKey(content))
                        {
                            contents.Add(ContentsDic[content] + ":" + str);
                        }
                        else
                        {
                            // An unknown key has no label, and its value is the key text itself,
                            // so that text is added alone.
                            contents.Add(str);
                        }
                    }
                }
                else
                {
                    contents.Add(str);
                }
            }
            return contents;
        }

        public static string GetContentStr(BaseNotificationItem item, EventItem eventItem, IEventData eventData,
          string content)
        {
            string result = "";
            // Alarm fields stay empty unless eventData is an AlarmEventArg, and TimeStamp stays
            // empty unless it is a BaseEventData.
            switch (content)
            {
                case "TimeStamp":
                    {
                        if (eventData is BaseEventData baseEvent)
                        {
                            result = baseEvent.TimeStamp.ToString();
                        }
                    }
                    break;
                case "EventSource":
                    {
                        // A null or empty source is reported as localhost, so this field is never
                        // blank.
                        if (string.IsNullOrEmpty(eventItem.EventSource))
                        {
                            result = "localhost";
                        }
                        else
                        {
                            result = eventItem.EventSource;
                        }
                    }
                    break;
                // The ModelName key reads the event item's ModuleName.
                case "ModelName":
                    result = eventItem.ModuleName;
                    break;
                case "EventName":
                    result = eventItem.EventName;
                    break;
                case "Level":
                    result = eventItem.Level.ToString();
                    break;
                case "IsRecovery":
                    {
                        if (eventData is AlarmEventArg alarmData)
                        {
                            result = GetIsRecovery(alarmData);
                        }
                    }
                    break;
                case "RecoveryTime":
                    {
                        if (eventData is AlarmEventArg alarmData)
                        {
                            result = GetRecoveryTime(alarmData);
                        }
                    }
                    break;
                case "IsAcked":
                    {
                        if (eventData is AlarmEventArg alarmData)
                        {
                            result = GetIsAcked(alarmData);
                        }
                    }
                    break;
                case "AckedTime":
                    {
                        if (eventData is AlarmEventArg alarmData)
                        {
                            result = GetAckedTime(alarmData);
                        }
                    }
                    break;
                case "Detail":
                    {
                        result = GetDetail(eventData);
                    }
                    break;
                case "Description":
                    result = item.Description;
                    break;
                default:
                    // An unrecognised key is returned unchanged, which lets an item's Contents
                    // carry fixed text.
                    result = content;
                    break;
            }
            return result;
        }

        public static string GetIsRecovery(AlarmEventArg alarmData)
        {
            if (!GetRecovery(alarmData))
            {
                return "false";

            }
            return "true";
        }

        private static bool GetRecovery(AlarmEventArg alarmData)
        {
            // Tests the 4 bit of the integer AlarmStatus property. A status of 6 (4 plus 2) counts
            // here, and a status of 2 does not. The property must hold an int, or the cast throws.
            return ((int)alarmData.AlarmRecord.GetPropertyValue("AlarmStatus") & 4) > 0;
        }

        /// <summary>
        /// Returns an empty string unless the 4 bit is set, so an alarm without it shows no
        /// recovery time.
        /// </summary>
        public static string GetRecoveryTime(AlarmEventArg alarmData)
        {
            var result = "";
            if (GetRecovery(alarmData))
                result = alarmData.AlarmRecord.GetPropertyValue("RecoveryTime").ToString();
            return result;
        }

        private static bool GetAcked(AlarmEventArg alarmData)
        {
            // The same test on the 2 bit, used for the acknowledged fields: a status of 6 or 2
            // reads true, and a status of 4 reads false.
            return ((int)alarmData.AlarmRecord.GetPropertyValue("AlarmStatus") & 2) > 0;
        }

        public static string GetIsAcked(AlarmEventArg alarmData)
        {
            if (!GetAcked(alarmData))
            {
                return "false";

            }
            return "true";
        }

        public static string GetAckedTime(AlarmEventArg alarmData)
        {
            var result = "";
            if (GetAcked(alarmData))
                result = alarmData.AlarmRecord.GetPropertyValue("AckedTime").ToString();
            return result;
        }

        /// <summary>
        /// Example: an EventArg with FullName A.B gives 'path:A.B;'. When the data is also an
        /// EventValueArg with Value 5 and OldValue 3, the result becomes
        /// 'path:A.B;value:5;oldValue:3;'.
        /// </summary>
        public static string GetDetail(IEventData eventData)
        {
            string result = "";
            if (eventData is EventArg eventArg)
            {
                result += "path:" + eventArg.FullName + ";";
            }
            if (eventData is EventValueArg eventValueArg)
            {
                result += "value:" + eventValueArg.Value+ ";oldValue:" + eventValueArg.OldValue + ";";
            }
            else if(eventData is AlarmEventArg alarmEventArg)
            {
                // For alarm data, the text built so far is replaced by the record's AlarmContent,
                // not added to.
                result = alarmEventArg.AlarmRecord.GetPropertyValue("AlarmContent").ToString();
            }
            return result;
        }
    }
}
