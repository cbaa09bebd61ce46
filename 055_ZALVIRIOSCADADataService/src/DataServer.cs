using System;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The DataService module: it loads the links of its file (Modules/DataService.scfg), inits,
    /// starts and stops them. The project starts it even in Debug state.
    /// </summary>
    public class DataServer : Runner
    {
        private DataLinkCollection _dataLinks;

        public DataLinkCollection DataLinks
        {
            get => _dataLinks ?? (_dataLinks = new DataLinkCollection());
            set => _dataLinks = value;
        }

        private DataServiceCommand _dataServiceCommand;

        [JsonIgnore]
        public override IBaseCommand Command
        {
            get => DataServiceCommand;
            set => DataServiceCommand = value as DataServiceCommand;
        }

        [JsonIgnore]
        public DataServiceCommand DataServiceCommand
        {
            get => _dataServiceCommand ?? (_dataServiceCommand = new DataServiceCommand(this, "DataServiceCommand"));
            set => _dataServiceCommand = value;
        }

        public override string ClassType
        {
            get => typeof(DataServer).FullName + "," + typeof(DataServer).Assembly.ManifestModule.Name;
            set { }
        }

        public override bool Load(string fileName)
        {
            if (!Load(fileName, out DataLinkCollection model))
            {
                return false;
            }
            model.Name = DataLinkCollection.DataServiceName;
            model.DataLinks.RemoveAll(m => m == null);
            foreach (var link in model.DataLinks)
            {
                link.Parent = model;
                (link as GroupLink)?.SetParents();
            }
            DataLinks = model;
            // Registered while the project loads, like the other modules' commands.
            _ = DataServiceCommand;
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            return Save(fileName, DataLinks);
        }

        public override bool Init()
        {
            Status = ControllerStatus.Initing;
            foreach (var link in DataLinks.DataLinks)
            {
                try
                {
                    if (!link.Init())
                    {
                        Logger.Warn($"DataService: {link.Name} init failed");
                    }
                }
                catch (Exception e)
                {
                    Logger.ErrorException(e);
                }
            }
            Status = ControllerStatus.Initialized;
            return true;
        }

        public override bool Start()
        {
            if (IsRunning) return false;
            IsRunning = true;
            Status = ControllerStatus.Starting;
            foreach (var link in DataLinks.DataLinks)
            {
                try
                {
                    link.Start();
                }
                catch (Exception e)
                {
                    Logger.ErrorException(e);
                }
            }
            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning) return false;
            Status = ControllerStatus.Stopping;
            foreach (var link in DataLinks.DataLinks.AsEnumerable().Reverse())
            {
                try
                {
                    link.Stop();
                }
                catch (Exception e)
                {
                    Logger.ErrorException(e);
                }
            }
            IsRunning = false;
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Exit()
        {
            Stop();
            foreach (var link in DataLinks.DataLinks)
            {
                link.Exit();
            }
            return true;
        }
    }
}
