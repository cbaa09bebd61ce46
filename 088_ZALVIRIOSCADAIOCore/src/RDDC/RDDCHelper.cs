/*
 * Static helpers for the redundancy maps and managers: rotating a list to start at a given
 * element, finding the next object or enabled device in circular order, splitting a dotted device
 * name, looking up a tag in the running project's objects, clamping an index, and testing whether
 * a channel is in use.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.RDDC
{
    public static class RDDCHelper
    {
        /// <summary>
        /// Rotates the list so that current comes first, e.g. [A,B,C,D] with current C gives
        /// [C,D,A,B], and with selfAdded false drops that first element, giving [D,A,B]. If current
        /// is absent the list is copied unrotated and selfAdded false drops its first element; an
        /// empty list with selfAdded false makes RemoveAt throw.
        /// </summary>
        public static List<T> ConvertToNewList<T>(List<T> originalList, T current, bool selfAdded)
        {
            if (originalList == null)
            {
                throw new ArgumentNullException(nameof(originalList));
            }
            var destList = new List<T>();

            var index = originalList.IndexOf(current);
            if (index < 0)
            {
                destList.AddRange(originalList);
            }
            else
            {
                var arr = new T[originalList.Count];
                // Elements before current go to the tail of the array, and current and the rest go
                // to its head.
                originalList.CopyTo(0, arr, originalList.Count - index, index);
                originalList.CopyTo(index, arr, 0, originalList.Count - index);
                destList.AddRange(arr);
            }
            if (!selfAdded)
            {
                destList.RemoveAt(0);
            }
            return destList;
        }

        /// <summary>
        /// Matches by Identity rather than by reference and wraps from the last element to the
        /// first; throws when current's Identity is not in the list.
        /// </summary>
        public static T GetNextObject<T>(List<T> list, T current)
            where T : IBaseObject
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].Identity == current.Identity)
                {
                    if (i != list.Count - 1)
                        return list[i + 1];
                    else
                        return list[0];
                }
            }
            throw new Exception();
        }

        /// <summary>
        /// 拆分设备全名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Tuple<string, string> SplitDeviceName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("name");
            }
            var groupName = "设备集合";
            var deviceName = "";
            if (name.Contains("."))
            {
                // Splits at the last dot, so "a.b.c" gives group "a.b" and device "c"; a name
                // without a dot keeps the fixed default group name.
                var index = name.LastIndexOf(".");
                groupName = name.Substring(0, index);
                deviceName = name.Substring(index + 1);
            }
            else
            {
                deviceName = name;
            }
            return new Tuple<string, string>(groupName, deviceName);
        }

        /// <summary>
        /// 获取下一个拥有启用属性的设备
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        public static BaseDevice GetNextEnabledDevice(List<BaseDevice> devices, BaseDevice current)
        {
            if (devices == null || devices.Count <= 0)
                return null;
            // With a single device, it is returned only if it is not current and is enabled.
            if (devices.Count == 1)
            {
                if (devices[0].Identity == current.Identity)
                    return null;
                if (!devices[0].Enable)
                    return null;
                return devices[0];
            }
            // The search starts after current and wraps. If current is not in the list, IndexOf
            // gives -1, the scan starts at 0, and stepping past the last index sets nextIndex to
            // -1, which ends the loop after one pass.
            var curIndex = devices.IndexOf(current);

            var nextIndex = curIndex == devices.Count - 1 ? 0 : curIndex + 1;
            while (nextIndex != curIndex)
            {
                if (devices[nextIndex].Enable)
                    return devices[nextIndex];
                nextIndex = nextIndex == devices.Count - 1 ? (curIndex < 0 ? curIndex : 0) : nextIndex + 1;
            }
            return null;
        }

        public static ZALVIRIO.SCADA.Common.ITag SearchTag(string tagFullName)
        {
            if (string.IsNullOrWhiteSpace(tagFullName))
            {
                return null;
            }
            // Looks the full name up in the current server host's project objects; returns null
            // when there is no host, project or match, or when the match is not a tag.
            var allObjects = ServerHostManager.GetServerHost()?.Project?.Objects;
            if (allObjects == null)
            {
                return null;
            }
            allObjects.TryGetValue(tagFullName, out ZALVIRIO.SCADA.Common.Object.IBaseObject tag);
            return tag as ZALVIRIO.SCADA.Common.ITag;
        }

        /// <summary>
        /// Clamps value into 0..max: with max 2, -1 gives 0 and 5 gives 2; when max is negative,
        /// the result is max.
        /// </summary>
        public static int CutOut(int max, int value)
        {
            value = Math.Max(0, value);
            value = Math.Min(max, value);
            return value;
        }

        /// <summary>
        /// 通道是否可用
        /// </summary>
        /// <param name="channel"></param>
        /// <returns>true：占用中；false：空闲</returns>
        public static bool HoldResource(this Channel.Channel channel)
        {
            // True when the channel is not in Standby, meaning it holds the resource; Standby
            // means it is free.
            return channel.Status != ChannelStatus.Standby;
        }
    }
}
