using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.Modbus.Tests
{
    /// <summary>The Modbus tag entries; the project, device and channels are the shared DriverProjectFixture's.</summary>
    internal static class ModbusFixture
    {
        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, int length = 1, string bitNo = null, int min = 0, int max = 30000)
            => IoTagJson(name, classType, register, regNo, dataType, min: min, max: max, length: length, bitNo: bitNo);
    }

    /// <summary>
    /// The data of a Modbus slave and its answers to request PDUs (01-06, 0F, 10); an exception code
    /// set in ExceptionCode is returned for every request instead.
    /// </summary>
    internal class ModbusSlave
    {
        public bool[] Coils = new bool[65536];
        public bool[] Inputs = new bool[65536];
        public ushort[] Holding = new ushort[65536];
        public ushort[] InputRegisters = new ushort[65536];
        public byte ExceptionCode;
        public bool Silent;
        public bool BadCheck;

        public byte[] Answer(byte[] pdu)
        {
            lock (this)
            {
                byte fc = pdu[0];
                if (ExceptionCode != 0)
                    return new byte[] { (byte)(fc | 0x80), ExceptionCode };
                int address = (pdu[1] << 8) | pdu[2];
                int count = (pdu[3] << 8) | pdu[4];
                var reply = new List<byte> { fc };
                switch (fc)
                {
                    case 1:
                    case 2:
                        var bits = fc == 1 ? Coils : Inputs;
                        var bytes = new byte[(count + 7) / 8];
                        for (int i = 0; i < count; i++)
                            if (bits[address + i]) bytes[i / 8] |= (byte)(1 << (i % 8));
                        reply.Add((byte)bytes.Length);
                        reply.AddRange(bytes);
                        break;
                    case 3:
                    case 4:
                        var regs = fc == 3 ? Holding : InputRegisters;
                        reply.Add((byte)(count * 2));
                        for (int i = 0; i < count; i++)
                        {
                            reply.Add((byte)(regs[address + i] >> 8));
                            reply.Add((byte)regs[address + i]);
                        }
                        break;
                    case 5:
                        Coils[address] = pdu[3] == 0xFF;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 6:
                        Holding[address] = (ushort)count;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 0x0F:
                        for (int i = 0; i < count; i++)
                            Coils[address + i] = ((pdu[6 + i / 8] >> (i % 8)) & 1) == 1;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 0x10:
                        for (int i = 0; i < count; i++)
                            Holding[address + i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    default:
                        return new byte[] { (byte)(fc | 0x80), 1 };
                }
                return reply.ToArray();
            }
        }
    }

    /// <summary>A Modbus-TCP server on 127.0.0.1 that frames requests by the MBAP length field.</summary>
    internal sealed class TcpSlave : IDisposable
    {
        private readonly LoopbackListener _listener;
        public readonly ModbusSlave Slave = new ModbusSlave();
        public byte Unit = 1;

        public TcpSlave()
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        private void Serve(Socket client)
        {
            var header = new byte[6];
            while (LoopbackListener.ReadExactly(client, header))
            {
                int length = (header[4] << 8) | header[5];
                if (length < 2)
                    continue;   // no unit and PDU announced: not a request
                var body = new byte[length];
                if (!LoopbackListener.ReadExactly(client, body)) return;
                if (Slave.Silent) continue;
                var pdu = Slave.Answer(body.Skip(1).ToArray());
                var reply = new List<byte> { header[0], header[1], 0, 0, (byte)((pdu.Length + 1) >> 8), (byte)(pdu.Length + 1), Unit };
                reply.AddRange(pdu);
                client.Send(reply.ToArray());
            }
        }

        public void Dispose() => _listener.Dispose();
    }

    /// <summary>
    /// A Modbus-RTU slave on one end of a socat pty pair; the device opens the other end (ComPort).
    /// </summary>
    internal sealed class RtuSlave : IDisposable
    {
        private readonly PtyPair _pty;
        public readonly ModbusSlave Slave = new ModbusSlave();
        public byte Unit = 1;

        public RtuSlave()
        {
            _pty = new PtyPair(Received);
        }

        public string ComPort => _pty.ComPort;

        private void Received(List<byte> buffer)
        {
            while (buffer.Count >= 8)
            {
                byte fc = buffer[1];
                int size = fc == 0x0F || fc == 0x10 ? 9 + buffer[6] : 8;
                if (buffer.Count < size) break;
                var frame = buffer.Take(size).ToArray();
                buffer.RemoveRange(0, size);
                if (Slave.Silent || frame.CheckCRC() != 0) continue;
                var reply = new List<byte> { Unit };
                reply.AddRange(Slave.Answer(frame.Skip(1).Take(size - 3).ToArray()));
                var crc = reply.CheckCRC() ^ (Slave.BadCheck ? 0x5555 : 0);
                reply.Add((byte)crc);
                reply.Add((byte)(crc >> 8));
                _pty.Write(reply.ToArray());
            }
        }

        public void Dispose() => _pty.Dispose();
    }
}
