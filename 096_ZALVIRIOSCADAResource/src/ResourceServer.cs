using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     资源服务: loads the project's resources (SMS modems, mail accounts, contacts) from its
    ///     .scfg so other modules (Notification) find them in Project.Objects by FullName.
    /// </summary>
    public class ResourceServer : Runner
    {
        public ResourceServer()
        {
            Name = nameof(ResourceServer);
        }

        public override string ClassType
        {
            get => typeof(ResourceServer).FullName + "," + typeof(ResourceServer).Assembly.ManifestModule.Name;
            set { }
        }

        [JsonIgnore]
        public ResourceManager ResourceManager { get; set; }

        public override bool Load(string fileName)
        {
            var ret = Load(fileName, out ResourceManager model);
            ResourceManager = model;
            return ret;
        }

        public override bool SaveAs(string fileName)
        {
            return Save(fileName, ResourceManager);
        }

        public override bool Init()
        {
            Status = ControllerStatus.Initialized;
            return true;
        }

        public override bool Start()
        {
            IsRunning = true;
            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Exit()
        {
            return Stop();
        }
    }
}
