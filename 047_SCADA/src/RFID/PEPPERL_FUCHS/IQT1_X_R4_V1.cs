/*
 * Drives the reader over a communication channel that may be shared. Each operation builds an
 * IQT1_X_R4_V1Cmd; SendCmd sends it under a lock on the channel and picks how the reply is framed,
 * and IQT1_FP_R4_V1Message decodes the reply. The ID area goes through the SF command and UserData
 * through SR and SW, with UserData addresses written as digit ranges such as "3~10". The version
 * query reads its reply directly and splits it into lines.
 */
namespace SCADA.RFID.PEPPERL_FUCHS
{
    using SCADA.Comm;
    using SCADA.Drive;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class IQT1_X_R4_V1 : BaseRFID
    {
        public IQT1_X_R4_V1(IComm comm,string address) : this(comm,int.Parse(address))
        {

        }
        /// <summary>
        /// When true, each command carries the device address as two hex digits after its mnemonic.
        /// </summary>
        public bool ContainAddress { get; set; } = false;

        public IQT1_X_R4_V1(IComm commway, int address) : base(commway, address)
        {
        }

        public override T ReadParameter<T>()
        {
            throw new NotImplementedException();
        }

        public override T ReadVersion<T>()
        {
            try
            {
                var cmd = new IQT1_X_R4_V1Cmd()
                {
                    CommandType = CommandType.VE,
                    ContainAddress = this.ContainAddress
                };
                // The version reply is read until byte 3.
                var str = this.Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new[] { (byte)3 } });
                // This drops the end byte before the text is built; a null or empty reply makes it
                // throw, and the catch turns that into default(T).
                str.RemoveAt(str.Count - 1);
                var result = str.ListToString();

                var vers = Regex.Split(result, "\r\n");

                // The reply must split into exactly five CRLF-separated fields, mapped in order to
                // status, type code, part number, software number and date; any other count gives
                // default(T).
                if (vers.Length == 5)
                {
                    // Convert.ChangeType passes a non-IConvertible object through only when T is
                    // exactly its type, so T must be IQT1_X_R4_V1Version; any other type throws
                    // and ends in default(T).
                    return (T)Convert.ChangeType(new IQT1_X_R4_V1Version()
                    {
                        Status = vers[0],
                        TypeCode = vers[1],
                        PartNo = vers[2],
                        SWNo = vers[3],
                        Date = vers[4]
                    }, typeof(T));
                }

                return default(T);
            }
            catch (Exception ex)
            {
                ScadaExtersion.Print( ex);
                return default(T);
            }
        }

        public override string ReadID()
        {
            var regResult = ReadNReg("ID");
            if (regResult != null && regResult.Count > 0)
            {
                // Each ID value is cast to a byte and rendered as hex with the spaces removed;
                // with no data the result is an empty string.
                return regResult.Values.Select(t => (byte)t.Value.Value).ToList().ByteToHexStr().Replace(" ", "");
            }
            return string.Empty;
        }

        public override ExecuteResult<bool> SetBit(string regName)
        {
            throw new NotImplementedException();
        }

        public override ExecuteResult<bool> ResetBit(string regName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// rfid 写寄存器,startAddress是带区域的完整地址
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> WriteReg(string startAddress, params int[] @params)
        {

            // Only the range start is used; the number of values written is the length of @params.
            var range =startAddress.RFIDAddrPrase();
            var cmd = new IQT1_X_R4_V1Cmd()
            {
                CommandType = CommandType.SW,
                ContainAddress = this.ContainAddress,
                Address = range.Min,
                DataLength = @params.Length,
                DataDirect = DataDirect.Write
            };
            // Each int is later encoded as four bytes by the command.
            cmd.WriteParams = @params.Select(t => t).ToList();
            var result = this.SendCmd(cmd);
            // Success means the reply produced no error text; true and false convert implicitly to
            // ExecuteResult<bool>.
            if (string.IsNullOrEmpty(result?.ErrorMsg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// rfid 读寄存器,startAddress是带区域的完整地址
        /// </summary>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public Dictionary<string, RegInfo> ReadNReg(string startAddress)
        {
            var values = new Dictionary<string, RegInfo>();
            // "ID" is matched case-insensitively; any other text must contain a digit range in the
            // UserData area.
            if (startAddress.ToUpper() == "ID")
            {
                var cmd = new IQT1_X_R4_V1Cmd()
                {
                    ContainAddress = ContainAddress,
                    CommandType = CommandType.SF,
                    RegArea = this.RegAreas.First(t => t.AreaName == "ID"),
                    DataDirect = DataDirect.Read
                };
                var result = this.SendCmd(cmd);
                // On error the ID branch returns an empty dictionary; otherwise values are keyed
                // bit0, bit1 and so on.
                if (string.IsNullOrEmpty(result.ErrorMsg))
                {
                    for (int i = 0; i < result.Data.Count; i++)
                    {
                        values.Add($"bit{i}", new RegInfo { Value = result.Data[i] });
                    }
                }
                return values;
            }
            else
            {
                // "3~10", for example, reads from address 3 with DataLength taken from the range,
                // and ContainParameter puts both address and length into the command.
                var range = startAddress.RFIDAddrPrase();
                var cmd = new IQT1_X_R4_V1Cmd()
                {
                    ContainAddress = this.ContainAddress,
                    CommandType = CommandType.SR,
                    ContainParameter = true,
                    Address = range.Min,
                    RegArea = this.RegAreas.First(t => t.AreaName == "UserData"),
                    DataLength = range.RangeLength,
                    DataDirect = DataDirect.Read
                };
                var result = this.SendCmd(cmd);
                if (result?.ErrorMsg == null)
                {
                    // Entries are keyed by absolute address, so reading "3~4" gives keys "3" and
                    // "4"; decoded values beyond the range length are dropped.
                    for (int i = 0; i < Math.Min(result.Data.Count, range.RangeLength); i++)
                    {
                        values.Add((range.Min + i).ToString(), new RegInfo { RegName = (range.Min + i).ToString(), Value = result.Data[i] });
                    }
                    return values;
                }
                else
                {
                    // A UserData error returns null, while the ID branch returns an empty
                    // dictionary.
                    return null;
                }
            }
        }

        public override Dictionary<string, RegInfo> ReadNReg(string startAddress, int length = 1)
        {
            // The numeric start and length become a range string, so "10" with length 4 becomes
            // "10~13"; a non-numeric start throws.
            int start = int.Parse(startAddress);
            int end = start + length - 1;
            return this.ReadNReg($"{start}~{end}");
        }

        protected BaseMessage SendCmd(BaseCmd cmd)
        {
            var message = new IQT1_FP_R4_V1Message(this, cmd.RegArea);
            // The lock keeps each request together with its reply when several callers share the
            // channel.
            lock (Comm)
            {
                try
                {
                    ResponseInfo info = null;
                    if (cmd.DataDirect == DataDirect.Read)
                    {
                        if (cmd.RegArea.AreaName == "ID")
                        {
                            // An ID read expects a fixed 11-byte reply.
                            info = new ResponseInfo(ResponseType.Length) { Length = 11 };
                        }
                        else
                        {
                            // UserData replies carry four bytes per double word plus three more,
                            // so reading 8 values waits for 35 bytes.
                            info = new ResponseInfo(ResponseType.Length) { Length = cmd.DataLength * 4 + 3 };
                        }
                    }
                    else
                    {
                        // Writes read until the terminating byte 3 instead of a fixed length.
                        info = new ResponseInfo(ResponseType.EndFlag) { EndFlags = new[] { (byte)3 } };
                    }
                    message.MessageBody = Comm.ReadBytes(cmd.Encoding(), info);

                    // Only an error ending in the empty-data text marks the device unconnected;
                    // any other outcome, including other errors, marks it connected.
                    if (message.ErrorMsg != null && message.ErrorMsg.EndsWith("收到的数据为空"))
                    {
                        ConnectState = ConnectStates.UnConnect;
                    }
                    else
                    {
                        ConnectState = ConnectStates.Connected;
                    }
                }
                catch (Exception e)
                {
                    ScadaExtersion.Print( e);
                    // A communication exception leaves ConnectState unchanged and is reported
                    // through ErrorMsg.
                    message.ErrorMsg = e.Message;
                }
                return message;
            }
        }
    }
}
