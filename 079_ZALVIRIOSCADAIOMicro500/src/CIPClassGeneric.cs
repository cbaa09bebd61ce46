/*
 * Builds the byte body of a CIP request that reads or writes a MicroLogix data file, and declares
 * the enums it uses. CIPClassGeneric is filled through its properties, then Enconding appends a
 * fixed prefix, the serial and command index, a read or write code, length, slot, file type and
 * address, and for writes the mask and data words. ProductAttribute is a JSON-bound record of
 * device identity fields.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.Micro500
{
    ///Producted Attribute・アトリビュート信息
    [JsonObject]
    class ProductAttribute
    {
        public short VendorID { get; set; }
        public short DeviceType { get; set; }
        public short ProductCode { get; set; }
        public short Revision { get; set; }
        public short Status { get; set; }
        public Int32 SerialNumber { get; set; }
        public string ProductName { get; set; }
    }

    internal class CIPClassGeneric
    {
        public int OriginatorSerialNumber { get; set; }
        public string AreaName { get; set; }
        public short CmdIndex { get; set; }
        public byte SlotCode { get; set; }
        public MicroLogixRegTypes MicroLogixRegType { get; set; }
        public int RequestAddress { get; set; }
        public byte RequestBytes { get; set; }
        public CommandType CommandType { get; set; }
        public List<short> DataMask { get; set; }
        public List<short> Data { get; set; }

        public List<byte> Enconding()
        {
            // Fixed nine-byte prefix; every byte after it depends on the properties.
            List<byte> sd = new List<byte>() { 0x4b, 2, 32, 103, 36, 1, 7, 27, 5 };  //CIP命令4b、路径长度2、路径： 20 | 67 | 24 | 01 | 07 | 1B | 05

            // BitConverter uses the machine's byte order, so on little-endian hosts the serial
            // goes out low byte first.
            sd.AddRange(BitConverter.GetBytes(OriginatorSerialNumber));
            sd.Add(0x0F);
            sd.Add(0x00);
            sd.AddRange(BitConverter.GetBytes(CmdIndex));             //CIP命令

            if (CommandType == CommandType.Read)
            {
                sd.Add(0xa2);
                if (AreaName == "T_ACC" || AreaName == "C_ACC" || AreaName == "T_PRE" || AreaName == "C_PRE")
                {
                    // Timer and counter reads ask for three times the given count, and the
                    // property itself keeps the tripled value.
                    RequestBytes = (byte)(RequestBytes * 3);
                }

            }
            else
            {
                sd.Add(0xab);
            }
            sd.Add(RequestBytes);    //长度
            sd.Add(SlotCode);      //卡槽

            sd.Add((byte)MicroLogixRegType);//寄存器类型
            sd.AddRange(BitConverter.GetBytes((short)RequestAddress));//地址
            if (AreaName == "T_ACC" || AreaName == "C_ACC")
            {
                if (RequestAddress > 255)
                {
                    throw new NotImplementedException("地址超出255");
                }
                else
                {
                    // The address is capped at 255, so its high byte is zero and is overwritten
                    // with a sub-element marker: 2 here, 1 for presets. For example, T_ACC at
                    // address 10 ends in 0A 02.
                    sd[sd.Count - 1] = 2;
                }
            }
            else if (AreaName == "T_PRE" || AreaName == "C_PRE")
            {
                if (RequestAddress > 255)
                {
                    throw new NotImplementedException("地址超出255");
                }
                else
                {
                    sd[sd.Count - 1] = 1;
                }
            }
            ////添加写入内容
            if (CommandType == CommandType.Write)
            {
                // Only the first mask word is sent, ahead of the data words.
                sd.AddRange(BitConverter.GetBytes(DataMask[0]));
                for (int i = 0; i < Data.Count; i++)
                {
                    if (MicroLogixRegType == MicroLogixRegTypes.F)
                    {
                        // F values have their two bytes reversed: on a little-endian host 0x1234
                        // is sent as 12 34, not 34 12.
                        sd.AddRange(BitConverter.GetBytes(Data[i]).Reverse());
                    }
                    else
                    {
                        sd.AddRange(BitConverter.GetBytes(Data[i]));
                    }
                }
            }



            return sd;
        }
    }


    /// <summary>
    /// CIP命令名称
    /// </summary>
    enum CIPCmd
    {
        RequestRegister = 0X65,

        RequestOpen = 0X6F,

        RequestDataReadWrite = 0X70,
    }

    enum MicroLogixRegArea
    {
        O,
        I,
        S,
        B,
        /// <summary>
        /// The ACC and PRE names share one value, so they cannot be told apart once cast;
        /// CIPClassGeneric uses the AreaName string to separate them.
        /// </summary>
        T_ACC = 4,
        T_PRE = 4,
        C_ACC = 5,
        C_PRE = 5,
        R = 6,
        N = 7,
        F = 8
    }
    enum MicroLogixRegTypes
    {
        O = 0x82,
        I = 0x83,
        S = 0x84,
        B = 0x85,
        T_ACC = 0x86,
        T_PRE = 0x86,
        C_ACC = 0x87,
        C_PRE = 0x87,
        N = 0x89,
        F = 0x8A,
        A = 0x8E
    }
}
