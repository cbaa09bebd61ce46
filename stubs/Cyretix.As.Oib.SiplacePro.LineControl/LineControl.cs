// Stand-in for the OIB SIPLACE Pro LineControl client (outside code, not served by any registry): the line status
// data, the line-control service contract and the LineControl client class, with only the members the driver calls.
// The client calls the service through WCF over the stand-ins' plain transport (Cyretix.As.Oib.Common PlainTcp.cs:
// TCP, one JSON line per call and reply), which the line server's stand-in (stubs/Cyretix.As.Oib.LineServer) serves;
// the net.tcp binding the caller gives is not served by any stand-in.
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Data
{
    public class ConveyorStatus { public string BoardName { get; set; } public string BoardSide { get; set; } public string ProcessState { get; set; } public string RecipeName { get; set; } }
    public class LineControlStationStatus
    {
        public string Name { get; set; } public string HostName { get; set; } public string HostIP { get; set; }
        public string ConnectionState { get; set; } public string SetupName { get; set; } public string SoftwareVersion { get; set; }
        public ConveyorStatus RightConveyorStatus { get; set; } public ConveyorStatus LeftConveyorStatus { get; set; }
    }
    public class LineStatus
    {
        public string Line { get; set; } public string LineControlServerHostName { get; set; } public string ProductionSchedule { get; set; }
        public LineControlStationStatus[] LineControlStationStati { get; set; } = new LineControlStationStatus[0];
    }
}

namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service
{
    [ServiceContract(Namespace = "http://www.siplace.com/OIB/2008/05/SiplacePro/LineControl/Contracts/Service")]
    public interface ILineControl
    {
        [OperationContract] [FaultContract(typeof(SiplaceProLineControlFault))] LineStatus GetLineStatus(string lineFullPath);
        [OperationContract] [FaultContract(typeof(SiplaceProLineControlFault))] bool StopLine(string lineFullPath);
        [OperationContract] [FaultContract(typeof(SiplaceProLineControlFault))] bool ContinueLine(string lineFullPath);
    }
}

namespace Cyretix.As.Oib.SiplacePro.LineControl.Proxy.Business.Objects
{
    using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service;

    /// <summary>Client of the line-control service (one channel, reopened when it faulted).</summary>
    public class LineControl : IDisposable
    {
        private readonly ChannelFactory<ILineControl> _factory;
        private ILineControl _channel;

        public LineControl(EndpointAddress remoteAddress, Binding binding)
        {
            _factory = new ChannelFactory<ILineControl>(new PlainTcpBinding(), remoteAddress);
            EndpointHelper.ApplyDefaultBehaviors(_factory);
        }

        private ILineControl Channel
        {
            get
            {
                if (_channel == null || ((ICommunicationObject)_channel).State == CommunicationState.Faulted)
                {
                    (_channel as ICommunicationObject)?.Abort();
                    _channel = _factory.CreateChannel();
                }
                return _channel;
            }
        }

        public LineStatus GetLineStatus(string lineFullPath) => Channel.GetLineStatus(lineFullPath);
        public bool StopLine(string lineFullPath) => Channel.StopLine(lineFullPath);
        public bool ContinueLine(string lineFullPath) => Channel.ContinueLine(lineFullPath);

        public void Dispose()
        {
            (_channel as ICommunicationObject)?.Abort();
            _channel = null;
            if (_factory.State == CommunicationState.Opened) _factory.Close(); else _factory.Abort();
        }
    }

    /// <summary>NetTcpBinding.PortSharingEnabled of .NET Framework WCF (the Windows Net.Tcp port-sharing service); the
    /// .NET client packages have no port sharing, so the value is only kept with the binding.</summary>
    public static class NetTcpBindingPortSharing
    {
        private static readonly ConditionalWeakTable<NetTcpBinding, object> s_enabled = new ConditionalWeakTable<NetTcpBinding, object>();
        extension(NetTcpBinding binding)
        {
            public bool PortSharingEnabled
            {
                get => s_enabled.TryGetValue(binding, out _);
                set { if (value) s_enabled.AddOrUpdate(binding, true); else s_enabled.Remove(binding); }
            }
        }
    }
}
