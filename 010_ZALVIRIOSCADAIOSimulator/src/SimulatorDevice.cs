/*
 * Virtual device that serves tag reads and writes from the in-memory Simulator instead of
 * hardware. Init makes sure a config exists, creates the Simulator once and reinitializes it from
 * the current addresses. Addresses are packed into IO packages by register kind. A read command
 * asks the simulator for each address and pushes the non-null results as good-quality tag values
 * in one batch. A write command forwards each address's pending value, after CheckWriteValue has
 * screened it against the bounds.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class SimulatorDevice : VirtualDevice
    {
        private SimulatorConfig _protocolConfig;

        private Simulator _simulator;

        public override ControlStrategy ControlType { get { return ControlStrategy.Break; } }

        public override string ClassType { get => typeof(SimulatorDevice).FullName + "," + typeof(SimulatorDevice).Assembly.ManifestModule.Name; set { } }

        public override ProtocolConfig ProtocolConfig
        {
            // Lazily creates a default config, so callers never get null.
            get => _protocolConfig ?? (_protocolConfig = new SimulatorConfig());
            set
            {
                // Values of other config types are ignored and the current config is kept.
                if (value is SimulatorConfig config)
                {
                    _protocolConfig = config;
                }
            }
        }

        /// <summary>
        /// Excluded from JSON; it only re-exposes ProtocolConfig as its concrete type.
        /// </summary>
        [JsonIgnore]
        internal SimulatorConfig SimulatorConfig => ProtocolConfig as SimulatorConfig ;

        public override void Init()
        {
            base.Init();
            if (_protocolConfig == null)
            {
                _protocolConfig = new SimulatorConfig();
            }
            if (_simulator == null)
            {
                _simulator = new Simulator(this);
            }
            // Runs on every Init, so re-initializing the device rebuilds the register arrays and
            // resets the simulated values.
            _simulator.Init();
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Only addresses of the same register kind share a package.
            return ioAddress.Register == ioPackage.Register;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return ioAddress.Register == ioPackage.Register;
        }

        protected override bool CheckWriteValue(IOAddress address)
        {
            // Parsed outside the try, so an unknown register name throws to the caller instead of
            // returning false.
            RegisterType type = (RegisterType)Enum.Parse(typeof(RegisterType), address.Register);
            try
            {
                switch (type)
                {
                    case RegisterType.Increase:
                    case RegisterType.Decrease:
                    case RegisterType.SquareWave:
                    case RegisterType.Triangle:
                        // Counting, square and triangle registers need an integer within
                        // MinValue..MaxValue; with the defaults, 1001 is refused.
                        if (!address.GetWriteValue(out int v))
                        {
                            return false;
                        }
                        if (v < SimulatorConfig.MinValue || v > SimulatorConfig.MaxValue)
                        {
                            return false;
                        }
                        return true;
                    case RegisterType.Static:
                        // Static registers store doubles, so a fractional value such as 12.5
                        // passes if it is within bounds.
                        if (!address.GetWriteValue(out double v2))
                        {
                            return false;
                        }
                        if (v2 < SimulatorConfig.MinValue || v2 > SimulatorConfig.MaxValue)
                        {
                            return false;
                        }
                        return true;
                    default:
                        // Random, Sine and any other kinds fall back to the base check; their
                        // registers refuse writes anyway.
                        return base.CheckWriteValue(address);
                }
            }
            catch
            {
                return false;
            }
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            InvokeResult result = new InvokeResult();
            try
            {
                List<IOTagValueInfo> values = new List<IOTagValueInfo>();
                if (deviceCommand.CommandInfo.Content is IOPackage ioPackage)
                {
                    foreach (IOAddress address in ioPackage.IoAddresses)
                    {
                        // Addresses whose RegNo is not an integer are skipped without failing the
                        // command.
                        if (!int.TryParse(address.RegNo, out int index))
                        {
                            continue;
                        }
                        var val = _simulator.ReadValue(address.Register, index);
                        // Null means no new sample, as from a Random register within its cycle or
                        // a kind with no register, so that tag keeps its last value.
                        if (val != null)
                        {
                            values.Add(new IOTagValueInfo { AddressId = address.TagId, Value = address.ConvertToUserTypeValue(val), TimeStamp = DateTime.Now, QualityStamp = DataQuality.Good });
                        }
                    }
                    if (values.Count > 0)
                    {
                        UpdateIOTagValue(values.ToArray());
                    }
                }
                else
                {
                    result.IsSuccess = false;
                }
                // Also reached for non-package content to report the failure; an exception skips
                // this call and only marks the result failed.
                UpdateInvokeCommandResult(deviceCommand, result);
            }
            catch
            {
                result.IsSuccess = false;
            }
            return result;
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            InvokeResult result = new InvokeResult();
            try
            {
                if (deviceCommand.CommandInfo.Content is IOPackage ioPackage)
                {
                    foreach (IOAddress address in ioPackage.IoAddresses)
                    {
                        // Addresses with no pending write value, or a null one, are skipped.
                        if (!address.GetWriteValue(out object val))
                        {
                            continue;
                        }
                        if (val == null)
                        {
                            continue;
                        }
                        // int.Parse throws on a non-integer RegNo, which ends the loop and leaves
                        // the later addresses unwritten.
                        var index = int.Parse(address.RegNo);
                        // The register's accept or reject result is not used, so a refused write
                        // leaves the command result unchanged.
                        _simulator.WriteValue(address.Register, index, val);
                    }
                }
                else
                {
                    result.IsSuccess = false;
                }
                UpdateInvokeCommandResult(deviceCommand, result);
            }
            catch
            {
                result.IsSuccess = false;
            }
            return result;
        }
    }
}
