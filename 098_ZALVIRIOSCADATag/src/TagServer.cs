using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Tag.Event;
using ZALVIRIO.SCADA.Tag.SystemTag;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// The Tag module (RunType "ZALVIRIO.SCADA.Tag.TagServer,ZALVIRIO.SCADA.Tag.dll"). Its file is the
    /// root TagGroup ("Tag"); the system tags are added to the root group, so their paths are "Tag.X".
    /// Groups shared with net services are kept beside it in "&lt;file&gt;.NetService" as JSON.
    /// </summary>
    public class TagServer : Runner
    {
        public const string RootGroupName = "Tag";

        private TagGroup _rootTagGroup;
        private Dictionary<string, TagGroup> _netServiceTagGroups;
        private SystemTagServer _systemTagServer;

        public TagServer()
        {
            Name = nameof(TagServer);
            Command = new TagCommand(nameof(TagCommand), this);
        }

        public override string ClassType
        {
            get => typeof(TagServer).FullName + "," + typeof(TagServer).Assembly.ManifestModule.Name;
            set { }
        }

        [JsonIgnore]
        public TagGroup RootTagGroup
        {
            get => _rootTagGroup ?? (_rootTagGroup = new TagGroup(RootGroupName) { Parent = this });
            set => _rootTagGroup = value;
        }

        [JsonIgnore]
        public TagManager TagManager { get; private set; }

        [JsonIgnore]
        public Dictionary<string, TagGroup> NetServiceTagGroups
        {
            get => _netServiceTagGroups ?? (_netServiceTagGroups = new Dictionary<string, TagGroup>());
            set => _netServiceTagGroups = value;
        }

        private string NetServiceFileName => FullFileName + ".NetService";

        public override bool Load(string fileName)
        {
            Load<TagGroup>(fileName, out var rootGroup);
            if (string.IsNullOrEmpty(rootGroup.Name))
            {
                rootGroup.Name = RootGroupName;
            }
            RootTagGroup = rootGroup;
            if (RootTagGroup.Tags["Version"] == null)
            {
                SystemTagHelper.GenerateSystemTags(RootTagGroup);
            }
            TagManager = new TagManager(RootTagGroup);

            if (File.Exists(NetServiceFileName))
            {
                try
                {
                    NetServiceTagGroups = JsonConvert.DeserializeObject<Dictionary<string, TagGroup>>(File.ReadAllText(NetServiceFileName));
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
            return true;
        }

        public void SaveNetServiceGroups()
        {
            File.WriteAllText(NetServiceFileName, JsonConvert.SerializeObject(NetServiceTagGroups, Formatting.Indented));
        }

        /// <summary>
        /// The system tags of the root group (Now, Version, IOCount, ...).
        /// </summary>
        public List<ITag> GetSystemTags()
        {
            return RootTagGroup.Tags.Values.Where(t => t.IsSysTag).ToList();
        }

        public override bool Init()
        {
            TagManager = TagManager ?? new TagManager(RootTagGroup);
            TagEventHelper.RegisterEvent();
            _systemTagServer = new SystemTagServer("SystemTagServer", this);
            Status = ControllerStatus.Initialized;
            return true;
        }

        public override bool Start()
        {
            if (IsRunning)
            {
                return false;
            }
            Status = ControllerStatus.Starting;
            TagManager.Start();
            _systemTagServer?.Start();
            IsRunning = true;
            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            IsRunning = false;
            Status = ControllerStatus.Stopping;
            _systemTagServer?.Stop();
            TagManager.Stop();
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Exit()
        {
            if (IsRunning)
            {
                Stop();
            }
            _systemTagServer?.Exit();
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            return Save(fileName, RootTagGroup);
        }
    }
}
