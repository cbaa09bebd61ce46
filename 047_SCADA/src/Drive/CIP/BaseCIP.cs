/*
 * Shared session logic for CIP drivers. When the state is not Connected, Handshake registers a
 * session and keeps the SessionID from the reply. It then fetches the product identity for a debug
 * line and sends a connection-open request, whose reply supplies ConnectedID and a new
 * OriginatorSerialNumber. Subclasses put those IDs into CreateCmd, so reads need a successful
 * Handshake first. Register names serve as tag paths unchanged: BeginListen only cleans
 * separators, and GetRegistersByRangeName wraps one name in one RegInfo.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace SCADA.Drive.CIP
{
    /// <summary>
    /// 所有使用CIP协议的设备基类。
    /// </summary>
    public abstract class BaseCIP : BaseProtocol
    {
        public int CmdIndex = 0;
        /// <summary>
        /// Set to a random non-negative value at each handshake and sent as bytes 36 to 39 of the
        /// open request. It is then replaced by the value at reply offset 58.
        /// </summary>
        internal uint OriginatorSerialNumber { get; set; }

        internal ProductAttribute ProductAttribute { get; set; }
        /// <summary>
        /// Session ID 。取值来自驱动返回结果，随Session生命周期发生变化。
        /// </summary>
        internal uint SessionID { get; set; } = 0;
        /// <summary>
        /// 每次通信加1。取值来自驱动返回结果每次请求将会生成一个新的ConnectionD。
        /// </summary>
        internal uint ConnectedID { get; set; } = 0;

        protected abstract BaseCmd CreateCmd(RegArea regArea, int startAddress, int length, int slot, DataDirect dataDirect);

        public BaseCIP(IComm comm, int address) : base(comm, address)
        {
            System.Threading.Thread.Sleep(1000);


        }
        /// <summary>
        /// Returns true at once when already Connected. Otherwise both requests and their replies
        /// run inside lock (Comm), so other code locking the same comm object cannot slip frames
        /// between a request and its reply.
        /// </summary>
        internal bool Handshake()
        {
            if (ConnectState != ConnectStates.Connected)
            {
                var isSuccess = false;
                // The header's SessionID stays 0 because no session exists yet. 24 header bytes
                // plus 4 payload bytes make requestMsg 28 long, the figure printed if the reply is
                // short.
                var requestMsg = new CIPHeader
                {
                    CIPCmd = CIPCmdType.RequestRegister,
                    CommandSpecificData = new List<byte>() { 0x01, 0x00, 0x00, 0x00 }
                }.Encoding();
                lock (Comm)
                {
                    try
                    {
                        OriginatorSerialNumber = (uint)Math.Abs(Guid.NewGuid().GetHashCode());
                        // 开启通信。
                        var responseBytes = SendCmd(requestMsg);
                        // SessionID comes from bytes 4 to 7, the same offset the CIPHeader parse
                        // constructor uses. The check only ensures that a full 24-byte header is
                        // present.
                        if (responseBytes != null && responseBytes.Length >= 24)
                        {
                            SessionID = BitConverter.ToUInt32(responseBytes, 4);
                            // The identity is fetched only for the debug print; a null result does
                            // not stop the connection step.
                            ProductAttribute = GetProductAttribute();
                            if (ProductAttribute != null)
                            {
                                ScadaExtersion.PrintDebugLine($"{this.DeviceID} 详细信息。IP='{Comm.CommInfo}',供应商 ID = {this.ProductAttribute.VendorID},设备类型 = {this.ProductAttribute.DeviceType}, " +
                                    $"产品代码 = {this.ProductAttribute.ProductCode} " +
                                    $"修订版本 ={this.ProductAttribute.Revision}," +
                                    $"产品名称 = '{this.ProductAttribute.ProductName}," +
                                    $"产品序列号 = {this.ProductAttribute.SerialNumber}。");
                            }
                            // 发起连接管理请求 。 
                            var connRequestHead = new CIPHeader
                            {
                                CIPCmd = CIPCmdType.RequestOpen,
                                SessionID = SessionID,
                            };
                            // The body is 62 bytes. The 0x2E length field equals the 46 bytes that
                            // follow it from offset 16, so adding or removing bytes after it means
                            // updating that field.
                            var connRequestBody = new List<byte>()
                            {
                                0,0,0,0,0,0,
                                0x02,0,0,0,0,0,
                                0xB2,0,  // ...connected - message - request - B2
                                0x2E,0,  // ...len-bytes - 00 2E
                                0x54,  // ...Forward - Open - service - 54
                                0x02,  // ...path = 20 06 24 01
                                0x20,
                                0x06,
                                0x24,
                                0x01,
                                0x00,  // ...tick - time
                                0x00,  // ...timeout - ticks - time
                                0x02,  // ...OT - connection - ID
                                0x00,
                                0x00,
                                0x80,
                                0x01,  // ...TO - connection - ID
                                0x00,
                                0xFE,
                                0x80,
                                0x02,  // ...Connection serial number
                                0x00,
                                0x1B,
                                0x05,
                                (byte)OriginatorSerialNumber,
                                (byte)(OriginatorSerialNumber >>8),
                                (byte)(OriginatorSerialNumber >>16),
                                (byte)(OriginatorSerialNumber>>24),
                                0x02,
                                0x00,
                                0x00,
                                0x00,
                                0x80,
                                0x84,
                                0x1E,
                                0x00,
                                0x02,
                                0x43,
                                0x80,
                                0x84,
                                0x1E,
                                0x00,
                                0x02,
                                0x43,
                                0xA3,
                                0x02,
                                0x20,
                                0x02,
                                0x24,
                                0x01
                            };
                            connRequestHead.CommandSpecificData = connRequestBody;
                            var responseBytes1 = SendCmd(connRequestHead.Encoding());
                            // At least 70 bytes are needed because four bytes are read at 44 for
                            // ConnectedID and four at 58 for the serial number.
                            if (responseBytes1 != null && responseBytes1.Length >= 70)
                            {
                                ConnectedID = BitConverter.ToUInt32(responseBytes1, 44);
                                OriginatorSerialNumber = BitConverter.ToUInt32(responseBytes1, 58);
                                isSuccess = true;
                            }
                            else
                            {
                                ScadaExtersion.PrintDebugLine($"{ GetType().Name} 在连接管理请求时收到的数据头部不正确,长度不等于{70}");
                            }
                        }
                        else
                        {
                            ScadaExtersion.PrintDebugLine($"{ GetType().Name} 在握手时收到的数据长度小于{requestMsg.Count}");
                        }
                    }
                    catch (Exception ) { }
                }
                // Any failure, including an exception caught above, leaves the state Connecting,
                // so the next call runs the full handshake again.
                this.ConnectState = isSuccess ? ConnectStates.Connected : ConnectStates.Connecting;
                return isSuccess;
            }
            return true;
        }

        /// <summary>
        /// Each call reads one reply frame: a 24-byte header whose length field at offset 2 sizes
        /// the rest. This ResponseInfo is passed per call, apart from the list that subclass
        /// constructors assign. A missing reply gives null.
        /// </summary>
        private byte[] SendCmd(List<byte> sendBytes)
        {
            return Comm.
                ReadBytes(sendBytes, new ResponseInfo(ResponseType.LengthAndUnknownLength)
                {
                    Length = 24,
                    ComputeLengthFromData = (data) => BitConverter.ToUInt16(data, 2)
                })?.ToArray();
        }
        private ProductAttribute GetProductAttribute()
        {
            try
            {
                // The 4 leading bytes, the 4-byte SessionID and the 38 listed bytes total 46. That
                // is the 24 header bytes plus the 22 payload bytes announced in the length field.
                var requestMsg = new List<byte>()
                {  0x6F,  // ....CIP Command - SendRRData
                   0x00,
                  0x16,  // ....len = 22
                 0x00};
                requestMsg.AddRange(BitConverter.GetBytes(SessionID));
                requestMsg.AddRange(new List<byte>
                {
                    0x00,0x00,0x00,0x00,
                    0x40,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                    0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                    0x00,0x02,0x00,0x00,
                    0x00,0x00,0xB2,0x00,
                    0x06,
                    0x00,0x01,0x02,0x20,
                    0x01,0x24,0x01
                });
                var responseBytes = SendCmd(requestMsg);
                // Only 24 bytes are checked, but fields are read from offsets 44 to 57 and the
                // name from 58. A reply shorter than that makes BitConverter throw, and the catch
                // logs it before returning null.
                if (responseBytes != null && responseBytes.Length >= 24)
                {
                    return new ProductAttribute
                    {
                        VendorID = BitConverter.ToInt16(responseBytes, 44),
                        DeviceType = BitConverter.ToInt16(responseBytes, 46),
                        ProductCode = BitConverter.ToInt16(responseBytes, 48),
                        Revision = BitConverter.ToInt16(responseBytes, 50),
                        Status = BitConverter.ToInt16(responseBytes, 52),
                        SerialNumber = BitConverter.ToInt32(responseBytes, 54),
                        ProductName = ScadaExtersion.ListToString(responseBytes, 58, int.MaxValue),
                    };
                }
                else
                {
                    ScadaExtersion.PrintDebugLine($"{ GetType().Name} 在获取设备属性时收到的头部数据长度不正确,应该收到的长度为{24}");
                }
                return null;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }



        }

        /// <summary>
        /// Runs of ';', '|' or the full-width '；' become one ';', then one leading and one trailing
        /// ';' are dropped. So "a;;b|c；" becomes "a;b;c;", then "a;b;c", giving three names.
        /// </summary>
        public override void BeginListen(string regNames, int pollTime = 500)
        {
            BeginListen(
                     Regex.Replace(Regex.Replace(Regex.Replace(regNames, @"[;|；]{1,}", ";"), "^;", ""), ";$", "").Split(';').ToList(),
                     pollTime);
        }

        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Null or empty input gives no registers. Any other string becomes one register keyed
            // by the whole string, with no range expansion.
            if (string.IsNullOrEmpty(regNameRange))
                return new Dictionary<string, RegInfo>();
            return new Dictionary<string, RegInfo>() { { regNameRange, new RegInfo(this, regNameRange, new RegArea(), 0) } };
        }
    }
}
