/*
 * Builds one register object for each register kind that the device's addresses use, and routes
 * reads and writes to it by kind name. Init scans every address, creates a register on first use
 * and raises its MaxAddress to the address's numeric index. Only after that scan does it
 * initialize the registers, so their arrays cover all indexes. ReadValue and WriteValue parse the
 * kind name again and forward the address index.
 */
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class Simulator
    {
        /// <summary>
        /// Read from the device on each use, so a config replaced on the device is seen by
        /// registers created afterwards.
        /// </summary>
        private SimulatorConfig SimulatorConfig => _device.ProtocolConfig as SimulatorConfig;

        private readonly SimulatorDevice _device;

        private readonly Dictionary<RegisterType, Register> _registers;

        public Simulator(SimulatorDevice device)
        {
            _device = device;
            _registers = new Dictionary<RegisterType, Register>();
        }

        public void Init()
        {

            foreach (var address in _device.Addresses.Values)
            {
                if (!string.IsNullOrEmpty(address.Register))
                {
                    // Enum.Parse throws for names that are not RegisterType members, which aborts
                    // Init.
                    RegisterType type = (RegisterType)Enum.Parse(typeof(RegisterType), address.Register);
                    if (!_registers.ContainsKey(type))
                    {
                        var register = CreateRegister(type);
                        _registers.Add(type, register);
                    }
                    // An unparsable RegNo leaves index 0, which cannot raise MaxAddress.
                    int.TryParse(address.RegNo, out var index);
                    _registers[type].MaxAddress = index;
                }
            }
            // Runs after the scan because Init sizes arrays from MaxAddress; calling Init again
            // reallocates the arrays and resets all simulated values.
            foreach (var register in _registers.Values)
            {
                register.Init();
            }
        }

        private Register CreateRegister(RegisterType type)
        {
            switch (type)
            {
                case RegisterType.Increase:
                    return new IncreaseRegister(SimulatorConfig);
                case RegisterType.Decrease:
                    return new DecreaseRegister(SimulatorConfig);
                case RegisterType.Random:
                    return new RandomRegister(SimulatorConfig);
                case RegisterType.Sine:
                    return new SineRegister(SimulatorConfig);
                case RegisterType.SquareWave:
                    return new SquareWaveRegister(SimulatorConfig);
                case RegisterType.Static:
                    return new StaticRegister(SimulatorConfig);
                case RegisterType.Triangle:
                    return new TriangleRegister(SimulatorConfig);
            }
            // Reached only for integers cast to RegisterType that name no member.
            return null;
        }

        internal object ReadValue(string registerType, int address)
        {
            RegisterType type = (RegisterType)Enum.Parse(typeof(RegisterType), registerType);
            if(_registers.ContainsKey(type))
            {
                return _registers[type].GetValue(address);
            }
            // The device's read loop also treats null as "no value", so kinds without a register
            // produce no tag updates.
            return null;
        }

        internal bool WriteValue(string registerType, int address,object value)
        {
            RegisterType type = (RegisterType)Enum.Parse(typeof(RegisterType), registerType);
            // Returns false without calling any register when the kind has none.
            return _registers.ContainsKey(type) && _registers[type].SetValue(address, value);
        }
    }
}
