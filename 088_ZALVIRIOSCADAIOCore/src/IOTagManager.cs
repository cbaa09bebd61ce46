using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// Owner of the IO tags of all devices. Drivers' values reach the tags through it (it is every
    /// IOController's TagUpdater), and tag writes reach the devices through WriteTagValueToDevice.
    /// Each tag is joined to its Tag-module tag named by LinkTagFullName.
    /// </summary>
    public class IOTagManager : ITagUpdater
    {
        private readonly Dictionary<long, IIOTag> _tagIdMap = new Dictionary<long, IIOTag>();

        public Dictionary<string, IIOTag> TagFullNameMap { get; } = new Dictionary<string, IIOTag>();

        public void Init(IEnumerable<BaseDevice> devices)
        {
            TagFullNameMap.Clear();
            _tagIdMap.Clear();
            var project = ServerHostManager.GetServerHost()?.Project;
            foreach (var device in devices)
            {
                foreach (var tag in device.IoTags)
                {
                    tag.Owner = this;
                    _tagIdMap[tag.Identity] = tag;
                    if (!string.IsNullOrEmpty(tag.FullName))
                    {
                        TagFullNameMap[tag.FullName] = tag;
                    }

                    if (!string.IsNullOrEmpty(tag.LinkTagFullName))
                    {
                        if (project != null && project.Objects.TryGetValue(tag.LinkTagFullName, out var obj) && obj is ITag linkTag)
                        {
                            tag.LinkTag = linkTag;
                        }
                        else
                        {
                            Logger.Warn($"#IO {tag.FullName} 关联变量 {tag.LinkTagFullName} 不存在");
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            foreach (var tag in _tagIdMap.Values)
            {
                tag.LinkTag = null;
            }
            TagFullNameMap.Clear();
            _tagIdMap.Clear();
        }

        /// <summary>
        /// Hands a tag's engineering value to its device's write buffer; the tag is marked as being
        /// written until the device answers.
        /// </summary>
        public bool WriteTagValueToDevice(long tagId, object value)
        {
            if (!_tagIdMap.TryGetValue(tagId, out var tag) || !(tag.Parent is BaseDevice device) || device.IOController == null)
            {
                return false;
            }

            device.IOController.CacheWriteTag(tagId);
            if (!device.CacheWriteValue(tagId, value))
            {
                device.IOController.RemoveWriteTag(tagId);
                return false;
            }
            return true;
        }

        public void UpdateIoTagValue(params IOTagValueInfo[] values)
        {
            foreach (var info in values)
            {
                if (info != null && _tagIdMap.TryGetValue(info.AddressId, out var tag))
                {
                    tag.UpdateIoTagValue(info.Value, (ushort)info.QualityStamp,
                        info.TimeStamp == default(DateTime) ? DateTime.Now : info.TimeStamp);
                }
            }
        }

        public void UpdateQAndS(DateTime timeStamp, ushort qualityStamp, params IOAddress[] addresses)
        {
            foreach (var address in addresses)
            {
                if (address != null && _tagIdMap.TryGetValue(address.TagId, out var tag))
                {
                    tag.UpdateQAndS(timeStamp, qualityStamp);
                }
            }
        }

        public void UpdateTagWriteStatus(long tagId, WriteValueStatus writeValueStatus)
        {
            if (_tagIdMap.TryGetValue(tagId, out var tag))
            {
                tag.WriteValueStatus = writeValueStatus;
            }
        }

        public void UpdateTagWriteStatus(WriteValueStatus writeValueStatus, params IOAddress[] addresses)
        {
            foreach (var address in addresses)
            {
                if (address != null)
                {
                    UpdateTagWriteStatus(address.TagId, writeValueStatus);
                }
            }
        }
    }
}
