/*
 * Sends one Modbus request over a shared comm link and wraps the reply in a ModbusRtuMessage,
 * either in RTU form (address, function code, data, CRC) or over TCP behind a 6-byte header. Both
 * paths lock on the comm object, so one request and its reply finish before another caller can use
 * the link, and then wait the link's MinInterval. The TCP path rewrites the RTU frame into TCP
 * form on the way out. On the way in it turns the reply back into an RTU frame with a computed
 * CRC, so the same decoding serves both.
 */
using log4net;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// ModbusRTU 带从站地址的数据帧
    /// </summary>
    internal static class ModbusHelper
    {
        internal static BaseMessage ModbusRtuSendCmd(BaseProtocol protocol, IComm comm, BaseCmd cmd, ILog log)
        {
            ModbusRtuMessage message = new ModbusRtuMessage(protocol, cmd.RegArea) { Log = log };

            List<byte> bytes;
            lock (comm)
            {
                // ReadBytes first gets 3 bytes, then the lambda returns how many bytes follow.
                // That is the byte count plus 2 CRC bytes for a normal read reply, 5 for a write
                // echo, and 2 for an exception reply, whose function code has bit 7 set. Example:
                // reading 2 registers gives byte count 4, so 3 + 4 + 2 = 9 bytes.
                bytes = comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength) { Length = 3, ComputeLengthFromData = (data) => { return data[1] < 128 ? (cmd.DataDirect == DataDirect.Read ? data[2] + 2 : 5) : 2; } });

                if (bytes?.Count >= 3)
                {
                    var tmp = bytes.ToList();
                    // A reply byte-identical to the one cached on the command returns that cached
                    // message instead of the new one.
                    if (cmd.ResponseMessage != null && ScadaExtersion.ByteListEquals(tmp, cmd.ResponseMessage.MessageBody))
                    {
                        return cmd.ResponseMessage;
                    }
                    message.MessageBody=tmp;
                }
                else
                {
                    message.ErrorMsg = $"数据包头部最少需要有3个字节,收到的数据包头部长度为 {bytes?.Count}";
                }
                //按照设备要求最小间隔时间
                if (comm.MinInterval > 0)
                {
                    // The sleep runs inside the lock, so the next caller also waits out the
                    // interval.
                    System.Threading.Thread.Sleep(comm.MinInterval);
                }
            }
            return message;
        }
        internal static BaseMessage ModbusTcpSendCmd(BaseProtocol protocol, IComm comm, BaseCmd cmd, ref int cmdIndex, ILog log)
        {
            ModbusRtuMessage message = new ModbusRtuMessage(protocol, cmd.RegArea) { Log = log };
            try
            {
                var sendCmd = cmd.Encoding().ToList();
                sendCmd.RemoveRange(sendCmd.Count - 2, 2);
                // Replaces the CRC with a header: the transaction id from cmdIndex (high byte, low
                // byte), protocol id 0, and the length of what remains, taken before the insert.
                // Example: a 6-byte read request gets length 0x0006.
                sendCmd.InsertRange(0, new List<byte>() { (byte)(cmdIndex >> 8 & 0xff), (byte)(cmdIndex & 0xff), 0x00, 0x00, (byte)(sendCmd.Count >> 8), (byte)(sendCmd.Count & 0xff) });

                cmdIndex++;

                List<byte> bytes;

                lock (comm)
                {
                    // The lambda reads the header's 2-byte length field, which counts the bytes
                    // after the 6-byte header.
                    bytes = comm.ReadBytes(sendCmd, new ResponseInfo(ResponseType.LengthAndUnknownLength) { Length = 6, ComputeLengthFromData = (data) => { return data[4] << 8 | data[5]; } });
                }
                if (bytes?.Count >= 6)
                {   //ModbusTCP的消息头,需要后移6个字节
                    var tmp = bytes.Skip(6).ToList();
                    // Appending a CRC turns the body back into an RTU frame, so the CRC check in
                    // Decoding passes for an intact reply.
                    tmp.AddRange(BitConverter.GetBytes((UInt16)tmp.CheckCRC()));
                    if (cmd.ResponseMessage != null && ScadaExtersion.ByteListEquals(tmp, cmd.ResponseMessage.MessageBody))
                    {
                        return cmd.ResponseMessage;
                    }
                    message.MessageBody = tmp;
                }
                else
                {
                    message.ErrorMsg = "ModbusTcp的消息头没有收到";
                }
            }
            catch (Exception e)
            {
                ScadaExtersion.Print(e);
                message.ErrorMsg = e.Message;
            }
            //按照设备要求最小间隔时间
            if (comm.MinInterval > 0)
            {
                System.Threading.Thread.Sleep(comm.MinInterval);
            }
            // The message is cached on the command even when it holds an error, and the comparison
            // above uses it on the next call.
            cmd.ResponseMessage = message;

            return message;
        }


    }

}
