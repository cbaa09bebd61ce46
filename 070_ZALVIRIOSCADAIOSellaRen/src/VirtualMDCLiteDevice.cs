/*
 * Simulates a device without real I/O. Connecting always succeeds. A write takes effect when its
 * command is built, because each address's write value is copied straight into the tag values.
 * Executing a write only reports success. Executing a read only stamps quality and the current
 * time on the package's addresses.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.SellaRen
{
    public class VirtualMDCLiteDevice : VirtualDevice
    {
        public override string ClassType
        {
            // Joins the type's full name and its manifest module file name with a comma; the empty
            // setter discards assignments, so this string is always returned.
            get { return typeof(VirtualMDCLiteDevice).FullName + "," + typeof(VirtualMDCLiteDevice).Assembly.ManifestModule.Name; }
            set { }
        }

        public override void Init()
        {
            base.Init();
        }

        public override ControlStrategy ControlType
        {
            get { return ControlStrategy.Default; }
        }
        
        /// <summary>
        /// Reports success without opening any connection.
        /// </summary>
        protected override InvokeResult Connect()
        {
            return new InvokeResult() { IsSuccess = true };
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return base.CreateReadCommand(ioPackage);
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            InvokeResult invokeResult = new InvokeResult() { IsSuccess = true };
            List<IOTagValueInfo> ioTagValueInfos = new List<IOTagValueInfo>();
            foreach (IOAddress ioAddress in deviceCommand.IoPackage.IoAddresses)
            {
                object obj = ioAddress.GetWriteValue();
                ioTagValueInfos.Add(new IOTagValueInfo(ioAddress.TagId, obj));
            }
            // Stamps every address in the package with the current local time and the constant 1;
            // tag values themselves change only on the write path.
            UpdateQualityAndTime(deviceCommand.IoPackage.IoAddresses, DateTime.Now, 1);
            UpdateInvokeCommandResult(deviceCommand, invokeResult);
            return invokeResult;
        }

        protected override InvokeResult InvokeWriteCommand(ZALVIRIO.SCADA.IOCore.Command.DeviceCommand deviceCommand)
        {
            InvokeResult invokeResult = new InvokeResult() { IsSuccess = true };
            UpdateInvokeCommandResult(deviceCommand, invokeResult);
            return invokeResult;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            List<IOTagValueInfo> ioTagValueInfos = new List<IOTagValueInfo>();
            foreach (IOAddress ioAddress in ioPackage.IoAddresses)
            {
                object obj = ioAddress.GetWriteValue();
                ioTagValueInfos.Add(new IOTagValueInfo(ioAddress.TagId, obj));
            }
            // Runs before the base command is built, so the tags already hold the new values even
            // though InvokeWriteCommand does no further work.
            UpdateIOTagValue(ioTagValueInfos.ToArray());
            return base.CreateWriteCommand(ioPackage);
        }

        /// <summary>
        /// Accepts every address, so this class places no restriction on grouping.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        public override ProtocolConfig ProtocolConfig
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at 1; the property has no setter.
        /// </summary>
        public override int MaxWritePackageLength
        {
            get;
        } = 1;

        public override void Start()
        {
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
        }

        public override void CreateDefaultAddresses()
        {
            base.CreateDefaultAddresses();
        }
    }
}
