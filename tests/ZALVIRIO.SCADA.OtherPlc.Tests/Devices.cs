using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.OtherPlc.Tests
{
    /// <summary>
    /// The memory of each fake PLC and its answer to one request as the protocol frames it. Error
    /// set to true makes every answer an error reply of the protocol.
    /// </summary>
    internal class KeyenceKv
    {
        public readonly Dictionary<string, int> Dm = new Dictionary<string, int>();
        public bool Error;

        /// <summary>"RDS DM100 2" → "1 2\r\n"; "WRS DM100 1 77" → "OK\r\n".</summary>
        public string Answer(string line)
        {
            line = line.TrimEnd('\r');
            if (Error) return "E1\r\n";
            var p = line.Split(' ');
            var area = new string(p[1].TakeWhile(char.IsLetter).ToArray());
            var start = int.Parse(p[1].Substring(area.Length));
            var count = int.Parse(p[2]);
            if (p[0] == "RDS")
                return string.Join(" ", Enumerable.Range(start, count).Select(i => Dm.TryGetValue(area + i, out var v) ? v : 0)) + "\r\n";
            for (int i = 0; i < count; i++) Dm[area + (start + i)] = int.Parse(p[3 + i]);
            return "OK\r\n";
        }
    }

    /// <summary>FINS memory: words per area code, with the bit codes (0x30…) mapped onto the same words.</summary>
    internal class FinsMemory
    {
        public readonly Dictionary<(int area, int word), ushort> Words = new Dictionary<(int, int), ushort>();
        public ushort EndCode;

        public ushort Get(int area, int word) => Words.TryGetValue((area & 0x7F, word), out var v) ? v : (ushort)0;

        /// <summary>
        /// A FINS command (MRC SRC area addrH addrL bit countH countL data) → end code and data.
        /// </summary>
        public byte[] Execute(byte[] cmd)
        {
            var reply = new List<byte> { cmd[0], cmd[1], (byte)(EndCode >> 8), (byte)EndCode };
            if (EndCode != 0) return reply.ToArray();
            int area = cmd[2], word = (cmd[3] << 8) | cmd[4], bit = cmd[5], count = (cmd[6] << 8) | cmd[7];
            if (cmd[1] == 1)
            {
                for (int i = 0; i < count; i++)
                {
                    var v = Get(area, word + i);
                    reply.Add((byte)(v >> 8));
                    reply.Add((byte)v);
                }
            }
            else if ((area & 0x80) == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    int w = word + (bit + i) / 16, b = (bit + i) % 16;
                    var v = Get(area, w);
                    Words[(area & 0x7F, w)] = (ushort)(cmd[8 + i] != 0 ? v | (1 << b) : v & ~(1 << b));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    Words[(area & 0x7F, word + i)] = (ushort)((cmd[8 + 2 * i] << 8) | cmd[9 + 2 * i]);
            }
            return reply.ToArray();
        }

        /// <summary>FINS/UDP: 10-byte header, command; the reply swaps the addresses.</summary>
        public byte[] Udp(byte[] frame)
        {
            var header = new byte[] { 0xC0, 0, 2, frame[6], frame[7], frame[8], frame[3], frame[4], frame[5], frame[9] };
            return header.Concat(Execute(frame.Skip(10).ToArray())).ToArray();
        }

        /// <summary>Host Link: "@00FA000000000" + hex command + FCS + "*" → "@00FA00" + "40000000" ... "*\r".</summary>
        public string HostLink(string line, bool badCheck)
        {
            var cmd = Convert.FromHexString(line.Substring(14, line.Length - 17));
            var reply = "@" + line.Substring(1, 2) + "FA0040000000" + Convert.ToHexString(Execute(cmd));
            var fcs = PlcFixture.Xor(reply);
            if (badCheck) fcs = fcs == "00" ? "01" : "00";
            return reply + fcs + "*\r";
        }
    }

    /// <summary>Heidenhain LSV2: login A_LG answered with T_OK (or T_ER), R_MB reads PLC memory bytes.</summary>
    internal class Lsv2
    {
        public readonly byte[] Memory = new byte[65536];
        public bool RefuseLogin;
        public readonly List<string> Commands = new List<string>();

        public int Frame(List<byte> buffer, out byte[] reply)
        {
            reply = null;
            if (buffer.Count < 8) return 0;
            int length = (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3];
            if (buffer.Count < 8 + length) return 0;
            var command = Encoding.ASCII.GetString(buffer.Skip(4).Take(4).ToArray());
            Commands.Add(command);
            if (command == "A_LG")
            {
                reply = new byte[] { 0, 0, 0, 0 }.Concat(Encoding.ASCII.GetBytes(RefuseLogin ? "T_ER" : "T_OK")).ToArray();
            }
            else if (command == "R_MB")
            {
                int address = (buffer[10] << 8) | buffer[11];
                int count = buffer[12];
                var data = Memory.Skip(address).Take(count).ToArray();
                reply = new byte[] { 0, 0, 0, (byte)count }.Concat(Encoding.ASCII.GetBytes("S_MB")).Concat(data).ToArray();
            }
            return 8 + length;
        }
    }

    /// <summary>Extended MEMOBUS behind the 218 header: registers and coils per area letter.</summary>
    internal class MemobusPlc
    {
        public readonly Dictionary<(char, int), ushort> Registers = new Dictionary<(char, int), ushort>();
        public readonly HashSet<(char, int)> Coils = new HashSet<(char, int)>();
        public byte ErrorCode;

        public int Frame(List<byte> buffer, out byte[] reply)
        {
            reply = null;
            if (buffer.Count < 12) return 0;
            int length = buffer[6] | (buffer[7] << 8);
            if (buffer.Count < length) return 0;
            var f = buffer.Take(length).ToArray();
            byte sub = f[15];
            char area = (char)f[18];
            int address = BitConverter.ToInt32(f, 20);
            var body = new List<byte>();
            if (ErrorCode != 0)
            {
                body.AddRange(new byte[] { 0x43, (byte)(sub | 0x80), 0, ErrorCode });
            }
            else if (sub == 0x49)
            {
                int count = BitConverter.ToUInt16(f, 24);
                body.AddRange(new byte[] { 0x43, sub, 0, 0, 0, 0, 0, 0 });
                for (int i = 0; i < count; i++)
                    body.AddRange(BitConverter.GetBytes(Registers.TryGetValue((area, address + i), out var v) ? v : (ushort)0));
            }
            else if (sub == 0x41)
            {
                int count = BitConverter.ToInt32(f, 24);
                body.AddRange(new byte[] { 0x43, sub, 0, 0, 0, 0 });
                for (int i = 0; i < (count + 7) / 8; i++)
                {
                    byte b = 0;
                    for (int j = 0; j < 8; j++)
                        if (Coils.Contains((area, address + i * 8 + j))) b |= (byte)(1 << j);
                    body.Add(b);
                }
            }
            else if (sub == 0x4B)
            {
                int count = BitConverter.ToUInt16(f, 24);
                for (int i = 0; i < count; i++)
                    Registers[(area, address + i)] = BitConverter.ToUInt16(f, 26 + 2 * i);
                body.AddRange(new byte[] { 0x43, sub, 0, 0, 0, 0, 0, 0 });
            }
            else if (sub == 0x4F)
            {
                int count = BitConverter.ToInt32(f, 24);
                for (int i = 0; i < count; i++)
                {
                    if ((f[28 + i / 8] >> (i % 8) & 1) == 1) Coils.Add((area, address + i));
                    else Coils.Remove((area, address + i));
                }
                body.AddRange(new byte[] { 0x43, sub, 0, 0, 0, 0, 0, 0 });
            }
            var frame = new List<byte> { 0x19, f[1], 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            frame.AddRange(BitConverter.GetBytes((ushort)body.Count));
            frame.AddRange(body);
            frame[6] = (byte)frame.Count;
            frame[7] = (byte)(frame.Count >> 8);
            reply = frame.ToArray();
            return length;
        }
    }

    /// <summary>Panasonic FP: "%01#RDD0010000100" + BCC + CR and the contact commands RCC/WCS.</summary>
    internal class Mewtocol
    {
        public readonly Dictionary<string, ushort> Words = new Dictionary<string, ushort>();
        public string ErrorCode;
        public bool BadCheck;

        private ushort Get(string key) => Words.TryGetValue(key, out var v) ? v : (ushort)0;

        private static string Lh(ushort v) => ((byte)v).ToString("X2") + ((byte)(v >> 8)).ToString("X2");

        public string Answer(string line)
        {
            var station = line.Substring(1, 2);
            var cmd = line.Substring(4, line.Length - 6);
            string reply;
            if (ErrorCode != null)
            {
                reply = $"%{station}!{ErrorCode}";
            }
            else if (cmd.StartsWith("RDD"))
            {
                int s = int.Parse(cmd.Substring(3, 5)), e = int.Parse(cmd.Substring(8, 5));
                reply = $"%{station}$RD" + string.Concat(Enumerable.Range(s, e - s + 1).Select(i => Lh(Get("DT" + i))));
            }
            else if (cmd.StartsWith("WDD"))
            {
                int s = int.Parse(cmd.Substring(3, 5)), e = int.Parse(cmd.Substring(8, 5));
                for (int i = s; i <= e; i++)
                {
                    var hex = cmd.Substring(13 + 4 * (i - s), 4);
                    Words["DT" + i] = (ushort)(Convert.ToInt32(hex.Substring(2, 2) + hex.Substring(0, 2), 16));
                }
                reply = $"%{station}$WD";
            }
            else if (cmd.StartsWith("RCC"))
            {
                var area = cmd.Substring(3, 1);
                int s = int.Parse(cmd.Substring(4, 4)), e = int.Parse(cmd.Substring(8, 4));
                reply = $"%{station}$RC" + string.Concat(Enumerable.Range(s, e - s + 1).Select(i => Lh(Get(area + i))));
            }
            else if (cmd.StartsWith("WCS"))
            {
                var area = cmd.Substring(3, 1);
                int word = int.Parse(cmd.Substring(4, 3)), bit = Convert.ToInt32(cmd.Substring(7, 1), 16);
                var v = Get(area + word);
                Words[area + word] = (ushort)(cmd.Substring(8, 1) == "1" ? v | (1 << bit) : v & ~(1 << bit));
                reply = $"%{station}$WC";
            }
            else
            {
                reply = $"%{station}!41";
            }
            var bcc = PlcFixture.Xor(reply);
            if (BadCheck) bcc = bcc == "00" ? "01" : "00";
            return reply + bcc + "\r";
        }
    }

    /// <summary>
    /// EtherNet/IP PCCC target: RegisterSession, Forward Open, and SendUnitData carrying PCCC typed
    /// read (A2) and masked write (AB) on (file, element) words. Sts set makes every PCCC reply an
    /// error status.
    /// </summary>
    internal class PcccPlc
    {
        public readonly Dictionary<(int file, int element), ushort> Words = new Dictionary<(int, int), ushort>();
        public byte Sts;
        public const uint Session = 0x11223344, Connection = 0x55667788;

        public ushort Get(int file, int element) => Words.TryGetValue((file, element), out var v) ? v : (ushort)0;

        public int Frame(List<byte> buffer, out byte[] reply)
        {
            reply = null;
            if (buffer.Count < 24) return 0;
            int length = buffer[2] | (buffer[3] << 8);
            if (buffer.Count < 24 + length) return 0;
            var f = buffer.Take(24 + length).ToArray();
            ushort cmd = BitConverter.ToUInt16(f, 0);
            var data = new List<byte>();
            if (cmd == 0x65)
            {
                data.AddRange(new byte[] { 1, 0, 0, 0 });
            }
            else if (cmd == 0x6F)
            {
                data.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 2, 0, 0, 0, 0, 0, 0xB2, 0, 30, 0, 0xD4, 0, 0, 0 });
                data.AddRange(BitConverter.GetBytes(Connection));
                data.AddRange(BitConverter.GetBytes(0x01020304u));
                data.AddRange(new byte[22]);
            }
            else if (cmd == 0x70)
            {
                int p = 24 + 22;                       // CIP request after the items and sequence
                int pccc = p + 2 + f[p + 1] * 2 + 7;   // service, path size, path, requestor id
                byte fnc = f[pccc + 4];
                int bytes = f[pccc + 5], file = f[pccc + 6], element = f[pccc + 8];
                var result = new List<byte>();
                if (Sts == 0 && fnc == 0xA2)
                {
                    for (int i = 0; i < bytes / 2; i++) result.AddRange(BitConverter.GetBytes(Get(file, element + i)));
                }
                else if (Sts == 0 && fnc == 0xAB)
                {
                    ushort mask = BitConverter.ToUInt16(f, pccc + 10);
                    for (int i = 0; i < bytes / 2; i++)
                    {
                        ushort value = BitConverter.ToUInt16(f, pccc + 12 + 2 * i);
                        Words[(file, element + i)] = (ushort)((Get(file, element + i) & ~mask) | (value & mask));
                    }
                }
                var cip = new List<byte> { 0xCB, 0, 0, 0 };
                cip.AddRange(f.Skip(p + 2 + f[p + 1] * 2).Take(7));
                cip.AddRange(new byte[] { 0x4F, Sts, f[pccc + 2], f[pccc + 3] });
                cip.AddRange(result);
                data.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 2, 0, 0xA1, 0, 4, 0 });
                data.AddRange(BitConverter.GetBytes(0x01020304u));
                data.AddRange(new byte[] { 0xB1, 0 });
                data.AddRange(BitConverter.GetBytes((ushort)(cip.Count + 2)));
                data.AddRange(f.Skip(24 + 20).Take(2));
                data.AddRange(cip);
            }
            var frame = new List<byte>();
            frame.AddRange(BitConverter.GetBytes(cmd));
            frame.AddRange(BitConverter.GetBytes((ushort)data.Count));
            frame.AddRange(BitConverter.GetBytes(Session));
            frame.AddRange(new byte[16]);
            frame.AddRange(data);
            reply = frame.ToArray();
            return 24 + length;
        }
    }
}
