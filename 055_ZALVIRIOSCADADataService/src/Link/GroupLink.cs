using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService.Templates;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// A broker link (MQTT, RabbitMQ, queue, OPC UA server): its channel is created from
    /// LinkConfig.ChannelType; its items bind tags to topics and may use the link's templates.
    /// </summary>
    public class GroupLink : DataLink
    {
        public override string ClassType
        {
            get => typeof(GroupLink).FullName + "," + typeof(GroupLink).Assembly.ManifestModule.Name;
            set { }
        }

        public override LinkConfig LinkConfig { get; set; }

        [JsonIgnore]
        public BaseDataServiceChannel Channel { get; set; }

        /// <summary>
        /// Topic and message templates by name.
        /// </summary>
        public Dictionary<string, Template> Templates { get; set; } = new Dictionary<string, Template>();

        [JsonProperty(ItemConverterType = typeof(DataserviceItemConverter))]
        public List<BaseDataserviceItem> Items { get; set; } = new List<BaseDataserviceItem>();

        /// <summary>
        /// Links the items and templates to this link, so their full names are found under it.
        /// </summary>
        internal void SetParents()
        {
            Items.RemoveAll(m => m == null);
            foreach (var item in Items)
            {
                item.Parent = this;
            }
            foreach (var pair in Templates)
            {
                if (string.IsNullOrEmpty(pair.Value.Name))
                {
                    pair.Value.Name = pair.Key;
                }
                pair.Value.Parent = this;
            }
        }

        public override bool Init()
        {
            if (LinkConfig == null)
            {
                return false;
            }
            SetParents();
            foreach (var template in Templates.Values)
            {
                template.TemplateCompatible();
                template.TopicTemplate?.Start();
                template.MessageTemplate?.Start();
            }
            Channel = CreateInstanceHelper.CreateInstance<BaseDataServiceChannel>(LinkConfig.ChannelType);
            if (Channel == null)
            {
                Logger.Error($"{FullName}: channel {LinkConfig.ChannelType} not found");
                return false;
            }
            Channel.Init(this);
            foreach (var item in Items)
            {
                try
                {
                    item.Init(this);
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
            return true;
        }

        public override bool Start()
        {
            if (IsRunning || LinkConfig == null || !LinkConfig.Enable || Channel == null)
            {
                return false;
            }
            Channel.Start();
            foreach (var item in Items)
            {
                try
                {
                    item.Start(this);
                    if (item is TopicItem topicItem)
                    {
                        item.Dispatchers = topicItem.GetDispatcher();
                    }
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
            IsRunning = true;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            IsRunning = false;
            foreach (var item in Items)
            {
                try
                {
                    item.Stop();
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
            Channel?.Stop();
            return true;
        }

        public override bool Exit()
        {
            Stop();
            return true;
        }

        public override IBaseObject this[string name] => Items.FirstOrDefault(m => m.Name == name);

        public override List<string> GetKeys()
        {
            return Items.Select(m => m.Name).ToList();
        }

        public override List<IBaseObject> GetValues()
        {
            return Items.Cast<IBaseObject>().ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return parent == null || parent.GetChildObject(name) == null;
        }
    }
}
