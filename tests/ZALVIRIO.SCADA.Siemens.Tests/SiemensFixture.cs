using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.Siemens.Tests
{
    /// <summary>The S7 device and tag entries; the project and channels are the shared DriverProjectFixture's.</summary>
    internal static class SiemensFixture
    {
        /// <summary>A device of the driver named in the registry, with its ClassType and ProtocolConfig.</summary>
        public static JObject Device(string driver, JObject protocolConfig, JObject channel, params JObject[] tags)
        {
            var ns = "ZALVIRIO.SCADA.IO." + driver;
            protocolConfig["ClassType"] = $"{ns}.{driver}Config,{ns}.dll";
            protocolConfig["DeviceNo"] = protocolConfig["DeviceNo"] ?? 2;
            return DriverProjectFixture.Device($"{ns}.{driver}Device,{ns}.dll", driver, "Plc1", protocolConfig, channel, tags);
        }

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType,
            string bitNo = null, string exAddress = null, int max = 30000)
            => IoTagJson(name, classType, register, regNo, dataType, min: -30000, max: max, bitNo: bitNo, exAddress: exAddress);
    }

    /// <summary>
    /// The memory of an S7 PLC and its answers to S7 job PDUs (setup communication, read var,
    /// write var, one item each). Areas by code: 0x81 I, 0x82 Q, 0x83 M, 0x84 DB/V (with DB number).
    /// ReturnCode other than 0xFF answers every read item with that code and no data.
    /// </summary>
    internal class S7Memory
    {
        private readonly Dictionary<(int area, int db), byte[]> _areas = new Dictionary<(int, int), byte[]>();
        public byte ReturnCode = 0xFF;
        public bool Silent;
        public int PduSize = 240;
        public readonly List<string> Log = new List<string>();

        public byte[] Area(int area, int db = 0)
        {
            lock (_areas)
            {
                if (!_areas.TryGetValue((area, db), out var mem))
                    _areas[(area, db)] = mem = new byte[65536];
                return mem;
            }
        }

        /// <summary>The ack for one S7 job PDU (starting at 0x32).</summary>
        public byte[] Answer(byte[] pdu)
        {
            lock (this)
            {
                int paramLength = (pdu[6] << 8) | pdu[7];
                var param = pdu.Skip(10).Take(paramLength).ToArray();
                var data = pdu.Skip(10 + paramLength).ToArray();
                byte function = param[0];
                var ackParam = new List<byte>();
                var ackData = new List<byte>();
                if (function == 0xF0)
                {
                    ackParam.AddRange(param.Take(6));
                    ackParam.Add((byte)(PduSize >> 8));
                    ackParam.Add((byte)PduSize);
                }
                else
                {
                    // item: 12 0A 10 TS LL LL DB DB area A A A
                    byte ts = param[5];
                    int count = (param[6] << 8) | param[7];
                    int db = (param[8] << 8) | param[9];
                    int area = param[10];
                    int bitAddress = (param[11] << 16) | (param[12] << 8) | param[13];
                    var mem = Area(area, area == 0x84 ? db : 0);
                    ackParam.Add(function);
                    ackParam.Add(1);
                    Log.Add($"{function:X2} area {area:X2} db {db} ts {ts} addr {bitAddress} count {count}");
                    if (function == 0x04)
                    {
                        if (ReturnCode != 0xFF)
                        {
                            ackData.AddRange(new byte[] { ReturnCode, 0, 0, 0 });
                        }
                        else
                        {
                            var bytes = ts == 0x01
                                ? new[] { (byte)((mem[bitAddress / 8] >> (bitAddress % 8)) & 1) }
                                : mem.Skip(bitAddress / 8).Take(count).ToArray();
                            int bits = ts == 0x01 ? 1 : bytes.Length * 8;
                            ackData.AddRange(new byte[] { 0xFF, (byte)(ts == 0x01 ? 0x03 : 0x04), (byte)(bits >> 8), (byte)bits });
                            ackData.AddRange(bytes);
                        }
                    }
                    else
                    {
                        // data item: 00 TS LL LL data
                        int length = (data[2] << 8) | data[3];
                        if (data[1] == 0x03 && ts == 0x01)
                        {
                            var bit = bitAddress % 8;
                            mem[bitAddress / 8] = (byte)((mem[bitAddress / 8] & ~(1 << bit)) | ((data[4] & 1) << bit));
                        }
                        else
                        {
                            int n = data[1] == 0x04 ? length / 8 : length;
                            Array.Copy(data, 4, mem, bitAddress / 8, n);
                        }
                        ackData.Add(0xFF);
                    }
                }
                var ack = new List<byte> { 0x32, 0x03, 0, 0, pdu[4], pdu[5],
                    (byte)(ackParam.Count >> 8), (byte)ackParam.Count, (byte)(ackData.Count >> 8), (byte)ackData.Count, 0, 0 };
                ack.AddRange(ackParam);
                ack.AddRange(ackData);
                return ack.ToArray();
            }
        }
    }

    /// <summary>
    /// An S7 PLC on 127.0.0.1 speaking ISO-on-TCP: TPKT frames, COTP connection request answered by a
    /// connection confirm, COTP data carrying the S7 PDUs answered by S7Memory.
    /// </summary>
    internal sealed class S7Peer : IDisposable
    {
        private readonly LoopbackListener _listener;
        public readonly S7Memory Plc = new S7Memory();
        public byte[] LastConnectRequest;

        public S7Peer()
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        private static byte[] Tpkt(IEnumerable<byte> payload)
        {
            var body = payload.ToList();
            var frame = new List<byte> { 3, 0, (byte)((body.Count + 4) >> 8), (byte)(body.Count + 4) };
            frame.AddRange(body);
            return frame.ToArray();
        }

        private void Serve(Socket client)
        {
            var header = new byte[4];
            while (LoopbackListener.ReadExactly(client, header))
            {
                var body = new byte[((header[2] << 8) | header[3]) - 4];
                if (!LoopbackListener.ReadExactly(client, body)) return;
                if (Plc.Silent) continue;
                if (body[1] == 0xE0)
                {
                    // connection request -> confirm with the same parameters
                    LastConnectRequest = body;
                    var cc = body.ToArray();
                    cc[1] = 0xD0;
                    cc[2] = body[4]; cc[3] = body[5];
                    cc[4] = 0; cc[5] = 1;
                    client.Send(Tpkt(cc));
                }
                else if (body[1] == 0xF0)
                {
                    var reply = new List<byte> { 2, 0xF0, 0x80 };
                    reply.AddRange(Plc.Answer(body.Skip(3).ToArray()));
                    client.Send(Tpkt(reply));
                }
            }
        }

        public void Dispose() => _listener.Dispose();
    }

    /// <summary>
    /// An S7-200 on a PPI link, on one end of a socat pty pair (the device opens ComPort): a request
    /// frame (SD2, 68 LE LE 68 DA SA FC PDU FCS 16) is acknowledged with E5; the following poll
    /// (SD1, 10 DA SA 5C FCS 16) gets the answer to the request in an SD2 frame.
    /// </summary>
    internal sealed class PpiSlave : IDisposable
    {
        private readonly PtyPair _pty;
        public readonly S7Memory Plc = new S7Memory();
        public byte Station = 2;
        public bool BadChecksum;
        private byte[] _pending;

        public PpiSlave()
        {
            _pty = new PtyPair(Received);
        }

        public string ComPort => _pty.ComPort;

        private static byte Sum(IEnumerable<byte> bytes) => (byte)bytes.Sum(b => b);

        private void Received(List<byte> buffer)
        {
            while (buffer.Count > 0)
            {
                if (buffer[0] == 0x10 && buffer.Count >= 6)
                {
                    var poll = buffer.Take(6).ToArray();
                    buffer.RemoveRange(0, 6);
                    if (poll[1] != Station || poll[4] != Sum(poll.Skip(1).Take(3)) || _pending == null || Plc.Silent) continue;
                    var frame = new List<byte> { 0, Station, 0x08 };
                    frame.AddRange(Plc.Answer(_pending));
                    _pending = null;
                    var fcs = (byte)(Sum(frame) + (BadChecksum ? 1 : 0));
                    frame.InsertRange(0, new byte[] { 0x68, (byte)frame.Count, (byte)frame.Count, 0x68 });
                    frame.Add(fcs);
                    frame.Add(0x16);
                    _pty.Write(frame.ToArray());
                }
                else if (buffer[0] == 0x68 && buffer.Count >= 4 && buffer.Count >= buffer[1] + 6)
                {
                    var request = buffer.Take(buffer[1] + 6).ToArray();
                    buffer.RemoveRange(0, request.Length);
                    if (request[4] != Station || request[request.Length - 2] != Sum(request.Skip(4).Take(request[1])) || Plc.Silent) continue;
                    _pending = request.Skip(7).Take(request[1] - 3).ToArray();
                    _pty.Write(new byte[] { 0xE5 });
                }
                else if (buffer[0] != 0x10 && buffer[0] != 0x68)
                    buffer.RemoveAt(0);
                else
                    break;
            }
        }

        public void Dispose() => _pty.Dispose();
    }
}
