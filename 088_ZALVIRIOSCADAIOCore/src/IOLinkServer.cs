using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Event;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// The IO module (RunType "ZALVIRIO.SCADA.IOCore.IOLinkServer,ZALVIRIO.SCADA.IOCore.dll"). It loads
    /// Modules/IOLink.scfg into the DAQManager, joins the tags through the IOTagManager and runs the
    /// devices; IOCommand is its command object.
    /// </summary>
    public class IOLinkServer : Runner
    {
        public const string RootName = "IO";

        private DAQManager _daqManager;

        public IOLinkServer()
        {
            Name = nameof(IOLinkServer);
            Command = new IOCommand(this, nameof(IOCommand));
        }

        public override string ClassType
        {
            get => typeof(IOLinkServer).FullName + "," + typeof(IOLinkServer).Assembly.ManifestModule.Name;
            set { }
        }

        [JsonIgnore]
        public DAQManager DAQManager
        {
            get => _daqManager ?? (_daqManager = new DAQManager { Name = RootName, Parent = this });
            private set => _daqManager = value;
        }

        [JsonIgnore]
        public IOTagManager IOTagManager { get; } = new IOTagManager();

        [JsonIgnore]
        public Dictionary<string, TagGroup> NetServiceIOGroups => DAQManager.NetServiceIOGroups;

        public void SaveNetServiceGroups()
        {
            Save();
        }

        public override bool Load(string fileName)
        {
            Load<DAQManager>(fileName, out var daqManager);
            if (string.IsNullOrEmpty(daqManager.Name))
            {
                daqManager.Name = RootName;
            }
            DAQManager = daqManager;
            return true;
        }

        public override bool Init()
        {
            Status = ControllerStatus.Initing;
            IOTagEventHelper.RegisterEvent();
            DAQManager.TagUpdater = IOTagManager;
            DAQManager.Init();
            IOTagManager.Init(DAQManager.Devices.Values);
            (Command as IOCommand)?.Init();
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
            IsRunning = true;
            DAQManager.Start();
            Status = ControllerStatus.Running;
            Logger.Info("#IO 服务已启动");
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            Status = ControllerStatus.Stopping;
            IsRunning = false;
            DAQManager.Stop();
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Exit()
        {
            Stop();
            DAQManager.Exit();
            IOTagManager.Clear();
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            return Save(fileName, DAQManager);
        }
    }
}
