using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.CustomHelper.Extend
{
    /// <summary>
    /// Base of the custom drivers that run their own loops (file parsers and the like) and push
    /// values into their tags with UpdateIoTagValue. The IO core does not poll them; T is the driver
    /// itself, whose type gives the saved ClassType.
    /// </summary>
    public abstract class VirtualDevice<T> : VirtualDevice where T : VirtualDevice<T>
    {
        public override string ClassType
        {
            get => typeof(T).FullName + "," + typeof(T).Assembly.ManifestModule.Name;
            set { }
        }

        public override ProtocolConfig ProtocolConfig { get; set; }

        [JsonIgnore]
        public override ControlStrategy ControlType => ControlStrategy.EventPush;

        /// <summary>
        /// Counts the starts. A driver hands the value read after base.Start to the loops it
        /// launches, and each loop runs only while it still equals RunId, so the loops of an
        /// earlier start end even when Stop and Start follow each other quickly.
        /// </summary>
        protected int RunId { get; private set; }

        public override void Start()
        {
            RunId++;
            base.Start();
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return ioAddress.Register == ioPackage.Register;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return ioAddress.Register == ioPackage.Register;
        }

        /// <summary>
        /// Values come from the driver's own loop, so a read has nothing to do.
        /// </summary>
        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            var result = new InvokeResult();
            UpdateInvokeCommandResult(deviceCommand, result);
            return result;
        }

        /// <summary>
        /// These devices take no writes.
        /// </summary>
        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            var result = new InvokeResult { IsSuccess = false, Message = $"{Name} 不支持写入" };
            UpdateInvokeCommandResult(deviceCommand, result);
            return result;
        }
    }
}
