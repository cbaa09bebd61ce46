using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Execption;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Linq;
using Register = ZALVIRIO.SCADA.IOCore.Tag.Register;

namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// Parses and validates one reply from the controller for a given register area.
    /// </summary>
    public class MCMessage : PlcResponseCommand
    {
        public MCMessage(MCDevice device, ZALVIRIO.SCADA.IOCore.Device.RegArea regArea)
        {
            MCDevice = device;
            RegArea = regArea;
        }

        private MCDevice MCDevice { get; set; }

        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrorMsg { get; private set; }

        /// <exception cref="IoException"></exception>
        public override bool GetBool(int index)
        {
            this.CheckIndex(index);
            // Register-hex areas use no shift. Any other area must appear in FxAddrBit for the
            // configured model, or the lookup throws.
            int shift = AddressData.IsRegisterHex(RegArea.AreaName) ? 0 : AddressShift.FxAddrBit[MCDevice.MCConfig.DeviceType][(FxAddressTypes)Enum.Parse(typeof(FxAddressTypes), RegArea.AreaName)];
            if ((index + shift < 0) || (index + shift >= MessageBody.Count * 2))
            {
                throw new IoException("寄存器起始地址+下标不能小于0或大于缓存数据", null, TransErrorLevel.Defeat);
            }
            // Each data byte is treated as holding two bits, at bit 0 and bit 4. For example, a
            // shifted index of 5 reads bit 4 of byte 2.
            int n = (index + shift) % 2 * 4;
            int DataRow = (index + shift) / 2;
            //计算下标 在databuffer中的下标
            return MessageBody.Count <= DataRow ? false : (MessageBody[DataRow] >> n & 1) == 1;
        }

        /// <summary>
        /// 得到16位有符号整型
        /// </summary>
        /// <returns>16位有符号整型</returns>
        public override int GetInt(int index)
        {
            this.CheckIndex(index);
            // The index is treated as 1-based, so index 1 reads bytes 0 and 1, and index 0 gives a
            // negative offset.
            int h = (index - 1) * 2;
            return MessageBody.TransToInt(h, 2);
        }

        /// <summary>
        /// 得到32位有符号浮点整型
        /// </summary>
        /// <returns>32位有符号整型</returns>
        public override int GetInt32(int index)
        {
            this.CheckIndex(index);
            // Index 2 reads the four bytes starting at 0.
            int h = (index - 2) * 2;
            return MessageBody.TransToInt(h, 4);
        }

        public override string GetString(int index, int Leng)
        {
            return ConvertToStr(GetQgBytes(index * 2, Leng), Leng);
        }

        public override bool Validate()
        {
            TransErrorLevel level = TransErrorLevel.NoError;
            string text = null;
            bool result;
            Exception ex = null;
            try
            {
                // A reply of a single byte is either ACK (6), which counts as success, or NAK
                // (21), which counts as failure. Any other single byte falls through to the checks
                // for the string format.
                if (MessageBody.Count == 1)
                {
                    if (MessageBody[0] == 6)
                    {
                        result = true;
                        return result;
                    }
                    if (MessageBody[0] == 21)
                    {
                        level = TransErrorLevel.Defeat;
                        text = "没收到回应信息值为0x06 " + MessageBody.ToHexString();
                        result = false;
                        return result;
                    }
                }

                switch (MCDevice.MCConfig.StringFormat)
                {
                    case StringFormat.ASCII:
                        {
                            if (MessageBody.Count < 5)
                            {
                                level = ((MessageBody.Count >= 1) ? TransErrorLevel.OverTime : TransErrorLevel.NoData);
                                text = string.Format("PLC一般数据返回报文长度错误：{0}", MessageBody.ToHexString());
                                result = false;
                                return result;
                            }
                            try
                            {
                                string response = System.Text.Encoding.ASCII.GetString(MessageBody.ToArray());
                                // In ASCII format, characters 3 and 4 hold the exit code in hex.
                                // The message text is looked up in ErrorDictionary, and a code
                                // missing from it throws, which the catch below treats as a
                                // failure.
                                string exitCode = response.Substring(3, 2);
                                bool flag6 = exitCode != "0x00" && exitCode != "00";
                                if (flag6)
                                {
                                    int errorCode = Convert.ToInt32(exitCode, 16);
                                    ex = new PlcException(string.Format("PLC返回状态未完成，状态码：0x{0}", exitCode)+ "(" + ExTool.ErrorDictionary[errorCode] + ")")
                                    {
                                        ErrorCode = errorCode
                                    };
                                    result = false;
                                    return result;
                                }
                            }
                            catch (Exception er)
                            {
                                Logger.Error($"寄存器{RegArea.AreaDescription}：地址{RegAddr}数据校验验证并发生异常：{er.Message}");
                                result = false;
                                return result;
                            }

                            break;
                        }
                    case StringFormat.Binary: return true;
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"寄存器{RegArea.AreaDescription}：地址{RegAddr}数据校验验证并发生异常：{e.Message}");
                result = false;
            }
            finally
            {
                // The exception is raised from finally, so it is logged or thrown after result has
                // been set, whichever return path was taken.
                if (ex != null)
                {
                    ExTool.LogAndThrowExceptionIfNeeded(level, text, ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Takes len words, which is two bytes each, starting at byte start.
        /// </summary>
        public List<byte> GetQgBytes(int start, int len) => MessageBody.GetRange(start, len * 2);

        /// <summary>
        /// ascii转换
        /// </summary>
        /// <returns></returns>
        public static string ConvertToStr(List<byte> bytes, int len)
        {
            List<byte> temp = new List<byte>();
            string strTmp;
            char val;
            int number, start;
            for (int i = 0; i + 5 < bytes.Count; i = i + 2)
            {
                // Reads one hex-digit character per two-byte step, offset by 5 from the step
                // position. Steps whose offset position falls past the end of the input are
                // skipped.
                start = (i + 1) + 4;
                val = (char)bytes[start];
                strTmp = val.ToString();
                number = Convert.ToInt32(strTmp, 16);
                temp.Add((byte)number);
            }
            return System.Text.Encoding.ASCII.GetString(temp.ToArray());
        }
    }
}
