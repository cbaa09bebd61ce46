/*
 * Drives a serial lock cabinet whose 24 locks are exposed as bit registers Lock1 to Lock24. OnScan
 * and WriteReg build their frames the same way. Each frame is a four-byte command body plus its
 * XOR checksum, placed between a fixed four-byte header and the four-byte answer flag, and the
 * reply is read until that flag comes back. OnScan spreads three status bytes of the reply over
 * the 24 lock registers. Both methods set ConnectState from whether any reply arrived.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.DZJK
{
    /// <summary>
    /// 智能柜电子锁
    /// </summary>
    /// 9600,N,8,1
    [DisplayName("智能柜电子锁(DZJK)")]
    [Description("此协议支持智能柜电子锁,默认参数9600,N,8,1")]    
    [DefaultCommWay(typeof(SerialComm), BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One)]
    public class DZJK : BaseDevice
    {
        /// <summary>
        /// Registers are numbered from 1, so Lock1 has Address 1; WriteReg sends this Address as
        /// the lock number.
        /// </summary>
        public DZJK(IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;
            // One RegArea instance is shared by all 24 registers.
            var regArea = new RegArea() { AreaName= "Lock", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit };
            for (int i = 0; i < 24; i++)
            {
                ListenReg.Add($"Lock{i + 1}", new RegInfo() { Protocol =this, RegArea = regArea, AreaName = regArea.AreaName,RegName= $"Lock{i + 1}", Comment =new RegAnnotation() { ViewType = RegViewType.Default, Annotation = $"锁{i + 1}" }, Address = i + 1 });
            }
        }
        /// <summary>
        /// int.Parse throws on text that is not a whole number.
        /// </summary>
        public DZJK(IComm comm, string addr):this(comm,int.Parse(addr))
        {
        }

        protected override bool OnScan()
        {
            // The status query body is command byte 0xB1, the device address cut to one byte, then
            // two fixed bytes.
            var first = new List<byte> { 0xB1, (byte)DeviceAddress, 0x00, 0x33 };
            // 应答字符串
            var answerFlag = new byte[] { 0x4F, 0x56, 0x45, 0x52 }; //OVER		
            // The checksum covers only these four body bytes, not the header or the answer flag.
            var sum = ScadaExtersion.CheckXOR(first, 0, int.MaxValue);
            first.Add(sum);

            var header = new List<byte> { 0x44, 0x5A, 0x4B, 0x4A };
            header.AddRange(first);
            header.AddRange(answerFlag);

            var rs = Comm.ReadBytes(header, new ResponseInfo(ResponseType.EndFlag) { EndFlags = answerFlag });            
            if (rs != null)
            {
                // Reply bytes 8, 7 and 6 are taken in that reverse order, so byte 8 feeds Lock1 to
                // Lock8, byte 7 feeds Lock9 to Lock16 and byte 6 feeds Lock17 to Lock24; a reply
                // shorter than nine bytes throws here.
                var bits = new List<byte> { rs[8], rs[7], rs[6] };
                for (int b = 0; b < bits.Count; b++)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // Bit i counts from the least significant bit: if rs[8] is 0x05, Lock1 and
                        // Lock3 get 1 and Lock2 and Lock4 to Lock8 get 0.
                        ListenReg[$"Lock{b * 8 + i + 1}"].Value = (bits[b] >> i) & 1;
                    }
                }
                ConnectState = ConnectStates.Connected;
                return true;
            }
            else
            {
                ConnectState = ConnectStates.UnConnect;
                return false;
            }
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            //第几把锁
            int addr = ListenReg[regName].Address;
            // The lock command body is 0xA1, the device address, the lock number, then 0x11 when
            // the first parameter is 1 and 0x00 for any other value; an empty params array throws.
            var first = new List<byte> { 0xA1, (byte)DeviceAddress, (byte)addr,(byte)(@params[0]==1? 0x11 : 0x00) };
            // 应答字符串
            var answerFlag = new byte[] { 0x4F, 0x56, 0x45, 0x52 }; //OVER		
            var sum = ScadaExtersion.CheckXOR(first, 0, int.MaxValue);
            first.Add(sum);

            var header = new List<byte> { 0x44, 0x5A, 0x4B, 0x4A };
            header.AddRange(first);
            header.AddRange(answerFlag);

            // Only the presence of a reply is checked; its content is not inspected.
            var rs = Comm.ReadBytes(header, new ResponseInfo(ResponseType.EndFlag) { EndFlags = answerFlag });
            if (rs != null)
            {
                ConnectState = ConnectStates.Connected;
                return true;
            }
            else
            {
                ConnectState = ConnectStates.UnConnect;
                return false;
            }
        }
    }

}
