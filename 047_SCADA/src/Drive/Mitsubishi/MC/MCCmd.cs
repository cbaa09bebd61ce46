/*
 * Builds the ASCII request frame for MC protocol Format 1 or Format 4 over a serial link. The
 * frame holds ENQ, station, PC number, a two-letter read or write command, a wait digit, the
 * device field, the point count and any write data. A sum check can follow, and Format 4 adds CR
 * LF. The frame is cached in SendByte so an already coded read is reused.
 */
using SCADA.Comm;
using System.Collections.Generic;
using System;
namespace SCADA.Drive.Mitsubishi.MC
{

    class MCCmd : BaseCmd
    {

        /// <summary>
        /// 是否包含校验码
        /// </summary>
        internal bool IsIncluedCheckSum { get; set; }
        internal MCTypes MCType { get; set; }

        public override List<byte> Encoding()
        {
            if (IsCoded && DataDirect == DataDirect.Read)
            {
                return SendByte;
            }
            else
            {
                string cmdStr = "";
                //ENQ控制符号开始
                cmdStr += ((char)5);
                // The station number is two hex digits, so station 1 gives 01.
                cmdStr += DeviceAddress.ToString("X2");
                cmdStr += "FF";
                //命令
                if (DataDirect == DataDirect.Read)
                {
                    // Bit areas use BR/BW and word areas WR/WW. A DataDirect that is neither read
                    // nor write adds no command.
                    cmdStr += this.RegArea.RegDataType == RegDataType.Bit ? "BR" : "WR";
                }
                else if (DataDirect == DataDirect.Write)
                {
                    cmdStr += this.RegArea.RegDataType == RegDataType.Bit ? "BW" : "WW";
                }
                 // The message wait digit is always 0.
                 cmdStr += $"0";
                //读CCtn的写法为CNctn,TCts的写法为TNtsn.
                //软原件编号,为设定值，编码，读写的地址
                if (this.RegArea.AreaName == "CC"||this.RegArea.AreaName== "TC")
                {
                    if (this.RegArea.AreaName == "CC")
                    {
                        cmdStr += "CN";
                    }
                    else
                    {
                        cmdStr += "TN";
                    }
                    // The device field is five characters for single-letter area names: CC5
                    // becomes CN005 and D100 becomes D0100. Areas whose AddressType is neither DEC
                    // nor OCT get no device field.
                    cmdStr += $"{Address:D3}";
                }
                else if (RegArea.AddressType == AddressType.DEC)
                {
                    cmdStr += RegArea.AreaName;
                    cmdStr += $"{Address:D4}";
                }else if (RegArea.AddressType == AddressType.OCT)
                {
                    cmdStr += RegArea.AreaName;
                    // OCT areas send the text from IntToOct, parsed back to an int and zero-padded
                    // to four digits.
                    cmdStr += $"{int.Parse(MsgExtersion.IntToOct(Address)):D4}";
                }
                //软元件设定值00-99点数
                cmdStr += $"{DataLength:D2}";
                //发送数据
                if (DataDirect == DataDirect.Write)
                {
                    // A write must carry exactly DataLength values. A null WriteParams also fails
                    // this check and throws.
                    if (WriteParams?.Count != DataLength)
                    {
                        throw new Exception("发送的指令中数据长度不正确");
                    }
                    //字软元件
                    if (RegArea.RegDataType == RegDataType.Word)
                    {
                        foreach (int i in WriteParams)
                        {
                            cmdStr += i.ToString("X4");
                        }
                    }//位软元件
                    else if (RegArea.RegDataType == RegDataType.Bit)
                    {
                        foreach (int i in WriteParams)
                        {
                            cmdStr += i.ToString("X1");
                        }
                    }
                }
                //添加CheckSum计算
                if (IsIncluedCheckSum)
                    cmdStr += cmdStr.CheckSum(1);
                //格式4时结尾携带CR LF
                if (this.MCType==MCTypes.Format4)
                    cmdStr += "\r\n";

                SendByte = cmdStr.ToByteList();
                return SendByte;
            }

        }
    }
}
