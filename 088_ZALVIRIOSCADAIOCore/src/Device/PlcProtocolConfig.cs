/*
 * Holds the settings shared by PLC protocols: device number, string encoding and a package length
 * limit bounded to 1–60. It also expands a starting address into a run of consecutive addresses.
 * When the owner is a PlcDevice, the register numbers are counted in the register area's number
 * base. Otherwise the decimal expansion of the base class is used.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// PLC 协议参数
    /// </summary>
    public abstract class PlcProtocolConfig : ProtocolConfig
    {
        protected PlcProtocolConfig() : base()
        {
        }

        /// <summary>
        /// DefaultValueHandling.Include writes DeviceNo to JSON even when it holds the type's
        /// default value.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int DeviceNo { get; set; } = 1;

        /// <summary>
        /// Selects the text encoding that PlcDevice uses both to decode and to encode String tags.
        /// </summary>
        public StringFormat StringFormat { get; set; } = StringFormat.ASCII;

        private byte _maxPackageLength = 40;

        /// <summary>
        /// 最大封包长度
        /// </summary>
        public byte MaxPackageLength
        {
            get { return _maxPackageLength; }
            set
            {
                // Values outside 1–60 are silently ignored and the previous length is kept;
                // setting 80 leaves 40.
                if (value <= 60 && value >= 1)
                {
                    _maxPackageLength = value;
                }
            }
        }

        public override string ToString()
        {
            return $"{StringFormat},{MaxPackageLength}";
        }

        /// <summary>
        /// The loop runs from 0 to count inclusive, so it yields count + 1 addresses. Example:
        /// RegNo 10 in a decimal area with count 2 gives 10, 11 and 12.
        /// </summary>
        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            var plcDevice = (this.Parent as PlcDevice);
            if (plcDevice != null)
            {
                List<IOAddress> iOAddresses = new List<IOAddress>();
                var regArea = plcDevice.GetRegArea(ioAddress.Register);
                if (ioAddress is IOAddress)
                {
                    try
                    {
                        // A register with no matching area yields an empty list rather than null.
                        if (regArea != null)
                        {
                            var curval = ExTool.ExTool.AddrParse("XX0"+ioAddress.RegNo, regArea.AddressType);
                            for (int i = 0; i <= count; i++)
                            {
                                string val = "";
                                var newval = i + curval;
                                // In a HEX area, a number whose hex text starts with a letter gets
                                // a leading '0'. Example: "A0" is stored as "0A0".
                                if (regArea.AddressType == AddressType.HEX)
                                {
                                    val = ExTool.ExTool.IntToHex(newval);
                                    if(val[0]>='A'&& val[0] <= 'F')
                                    {
                                        val="0" + val;
                                    }
                                }
                                else if (regArea.AddressType == AddressType.OCT)
                                {
                                    val = ExTool.ExTool.IntToOct(newval);
                                }
                                else
                                {
                                    val = newval.ToString();
                                }
                                iOAddresses.Add(new IOAddress()
                                {
                                    Register = ioAddress.Register,
                                    DataType = ioAddress.DataType,
                                    Cycle = ioAddress.Cycle,
                                    Length = ioAddress.Length,
                                    RwMode = ioAddress.RwMode,
                                    RegNo = val,
                                    BitNo = ioAddress.BitNo,
                                    ExAddress = ioAddress.ExAddress,
                                    ExType = ioAddress.ExType
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure is logged, and whatever addresses were built before it
                        // are still returned.
                        ZALVIRIO.SCADA.Common.Log.Logger.Error(ex.Message);
                    }
                }
                return iOAddresses;
            }
            else
            {
                return base.CalcIOAddress(ioAddress, count);
            }
        }
    }
}
