/*
 * Picks and builds a dispatcher for a tag from a DispatcherSetting, and converts settings to and
 * from a short text form such as "变化,0.5;定时,1000". GetDispatchConfig writes that form and
 * GetDispatchSetting reads it back. A ';' separates the value-changed part from the timed part,
 * and ',' separates the fields within each part.
 */
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Globalization;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class DispatcherUtil
    {
        public static IDispatcher GetDispatcher(DispatcherSetting setting, string tagPath, bool isUseEvent = false)
        {
            try
            {
                if (string.IsNullOrEmpty(tagPath) || setting == null)
                    return null;
                // Only Timing gets a TimerDispatcher; Changed, All and None all get a
                // ValueChangedDispatcher.
                if (setting.DispatcherPattern == DispatcherPattern.Timing)
                {
                    return new TimerDispatcher(setting, tagPath);
                }
                else
                {
                    return new ValueChangedDispatcher(setting, tagPath, isUseEvent);
                }
            }
            catch
            {
                // Any exception from a dispatcher constructor is swallowed after a warning, so
                // null means either missing input or a failed construction.
                Logger.Warn("Generate dispatcher fail");
                return null;
            }
        }

        /// <summary>
        /// 转换为配置字符
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static string GetDispatchConfig(DispatcherSetting setting)
        {
            if (setting.DispatcherPattern == DispatcherPattern.None)
            {
                return string.Empty;
            }
            if (setting.DispatcherPattern == DispatcherPattern.Changed)
            {
                return String.Format("变化,{0}", setting.DeadZone);
            }
            if (setting.DispatcherPattern == DispatcherPattern.Timing)
            {
                if (setting.IsUseAbsTime)
                {
                    // ToLongTimeString uses the current culture, so the text of the time part
                    // depends on the machine's regional settings.
                    return String.Format("定时,{0},{1}", setting.Interval, setting.AbsTime.ToLongTimeString());
                }
                return String.Format("定时,{0}", setting.Interval);
            }
            // Reached for All, which joins both parts with ';'. For example, DeadZone 0.5 and
            // Interval 1000 without absolute time give "变化,0.5;定时,1000".
            return String.Format("变化,{0};{1}", setting.DeadZone, setting.IsUseAbsTime ? String.Format("定时,{0},{1}", setting.Interval, setting.AbsTime.ToLongTimeString()) : String.Format("定时,{0}", setting.Interval));
        }

        public static DispatcherSetting GetDispatchSetting(string configstr)
        {
            var setting = new DispatcherSetting();
            if (!string.IsNullOrEmpty(configstr.Trim()))
            {
                var fields = configstr.Split(';');
                foreach (var item in fields)
                {
                    var itemfield = item.Split(',');
                    // A part with more than three fields ends parsing, and whatever the earlier
                    // parts set is kept.
                    if (itemfield.Length > 3)
                        break;
                    if (itemfield.Length == 2)
                    {
                        // Any first field other than "变化" is read as Timing, so the two-field
                        // timed form is accepted without checking for "定时".
                        setting.DispatcherPattern = itemfield[0] == "变化" ? DispatcherPattern.Changed : DispatcherPattern.Timing;
                        if (setting.DispatcherPattern == DispatcherPattern.Changed)
                        {
                            setting.DeadZone = Convert.ToDouble(itemfield[1]);
                        }
                        else
                        {
                            setting.Interval = Convert.ToInt32(itemfield[1]);
                        }
                    }
                    else
                    {
                        // This branch expects the three-field form "定时,interval,time" and always
                        // turns absolute time on.
                        setting.DispatcherPattern = DispatcherPattern.Timing;
                        setting.IsUseAbsTime = true;
                        var timeformat = new DateTimeFormatInfo();
                        timeformat.ShortDatePattern = "hh:mm:ss";
                        setting.Interval = Convert.ToInt32(itemfield[1]);
                        setting.AbsTime = Convert.ToDateTime(itemfield[2], timeformat);
                    }
                }
                // Each part overwrote DispatcherPattern, so with two parts the pattern is set to
                // All after the loop. For "变化,0.5;定时,1000", the first part sets Changed with
                // DeadZone 0.5, the second sets Timing with Interval 1000, and the result is All
                // with both values kept.
                if (fields.Length == 2)
                {
                    setting.DispatcherPattern = DispatcherPattern.All;
                }
            }
            return setting;
        }
    }
}
