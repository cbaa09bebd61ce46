using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.Mitsubishi.Tests
{
    /// <summary>MC protocol 1E frame peer (binary or ASCII, by the first request byte).</summary>
    internal sealed class MC1EPlc : TcpPlc
    {
        private static readonly Dictionary<int, string> Codes = new Dictionary<int, string>
        {
            [0x2044] = "D", [0x2052] = "R", [0x204D] = "M", [0x2058] = "X", [0x2059] = "Y", [0x2053] = "S"
        };

        private static bool IsBit(string dev) => "MXYS".Contains(dev);

        protected override byte[] Answer(byte[] req)
        {
            bool ascii = req[0] >= 0x30;
            string s = Encoding.ASCII.GetString(req);
            int cmd = ascii ? Convert.ToInt32(s.Substring(0, 2), 16) : req[0];
            int code = ascii ? Convert.ToInt32(s.Substring(10, 2) + s.Substring(8, 2), 16) : (req[8] << 8) | req[9];
            int addr = ascii ? Convert.ToInt32(s.Substring(12, 8), 16) : BitConverter.ToInt32(req, 4);
            int count = ascii ? Convert.ToInt32(s.Substring(20, 2), 16) : req[10];
            string dev = Codes[code];
            var reply = new List<byte> { (byte)(cmd | 0x80), (byte)Memory.EndCode };
            var text = new StringBuilder($"{cmd | 0x80:X2}{Memory.EndCode:X2}");
            if (Memory.EndCode == 0)
            {
                switch (cmd)
                {
                    case 1:   // batch read in word units
                        for (int i = 0; i < count; i++)
                        {
                            int w = 0;
                            if (IsBit(dev))
                                for (int b = 0; b < 16; b++) w |= (Memory.Bits(dev)[addr + 16 * i + b] ? 1 : 0) << b;
                            else
                                w = Memory.Words(dev)[addr + i];
                            reply.Add((byte)w);
                            reply.Add((byte)(w >> 8));
                            text.Append(w.ToString("X4"));
                        }
                        break;
                    case 2:   // batch write in bit units: one nibble (ASCII: one character) per point
                        for (int i = 0; i < count; i++)
                            Memory.Bits(dev)[addr + i] = ascii ? s[24 + i] == '1' : ((req[12 + i / 2] >> (i % 2 == 0 ? 4 : 0)) & 1) == 1;
                        break;
                    case 3:   // batch write in word units
                        for (int i = 0; i < count; i++)
                            Memory.Words(dev)[addr + i] = ascii ? (ushort)Convert.ToInt32(s.Substring(24 + 4 * i, 4), 16) : BitConverter.ToUInt16(req, 12 + 2 * i);
                        break;
                }
            }
            return ascii ? Encoding.ASCII.GetBytes(text.ToString()) : reply.ToArray();
        }
    }

    /// <summary>SLMP (MC 3E frame) peer, binary or ASCII, word and bit units.</summary>
    internal sealed class SlmpPlc : TcpPlc
    {
        private static readonly Dictionary<int, string> Codes = new Dictionary<int, string>
        {
            [0x90] = "M", [0x9C] = "X", [0x9D] = "Y", [0xA8] = "D", [0xAF] = "R", [0xB4] = "W"
        };

        protected override byte[] Answer(byte[] req)
        {
            bool ascii = req[0] == (byte)'5';
            string s = Encoding.ASCII.GetString(req);
            int cmd, sub, addr, count;
            string dev;
            if (ascii)
            {
                cmd = Convert.ToInt32(s.Substring(22, 4), 16);
                sub = Convert.ToInt32(s.Substring(26, 4), 16);
                dev = s.Substring(30, 2).TrimEnd('*');
                addr = dev == "X" || dev == "Y" ? Convert.ToInt32(s.Substring(32, 6), 8) : int.Parse(s.Substring(32, 6));
                count = Convert.ToInt32(s.Substring(38, 4), 16);
            }
            else
            {
                cmd = req[11] | (req[12] << 8);
                sub = req[13] | (req[14] << 8);
                addr = req[15] | (req[16] << 8) | (req[17] << 16);
                dev = Codes[req[18]];
                count = req[19] | (req[20] << 8);
            }
            bool bits = sub == 1;
            var data = new List<byte>();
            var text = new StringBuilder();
            if (Memory.EndCode != 0)
            {
                if (ascii)
                    return Encoding.ASCII.GetBytes($"D00000FF03FF000016{Memory.EndCode:X4}00FF03FF0004010000");
                data.AddRange(new byte[] { 0, 0xFF, 0xFF, 0x03, 0, 0x01, 0x04, 0, 0 });
                return Frame(data, Memory.EndCode);
            }
            if (cmd == 0x0401)
            {
                for (int i = 0; i < count; i++)
                {
                    if (bits)
                    {
                        int v = Memory.Bits(dev)[addr + i] ? 1 : 0;
                        text.Append(v);
                        if (i % 2 == 0) data.Add((byte)(v << 4)); else data[data.Count - 1] |= (byte)v;
                    }
                    else
                    {
                        int w = Memory.Words(dev)[addr + i];
                        text.Append(w.ToString("X4"));
                        data.Add((byte)w);
                        data.Add((byte)(w >> 8));
                    }
                }
            }
            else if (cmd == 0x1401)
            {
                for (int i = 0; i < count; i++)
                {
                    if (bits)
                        Memory.Bits(dev)[addr + i] = ascii ? s[42 + i] == '1' : ((req[21 + i / 2] >> (i % 2 == 0 ? 4 : 0)) & 1) == 1;
                    else
                        Memory.Words(dev)[addr + i] = ascii ? (ushort)Convert.ToInt32(s.Substring(42 + 4 * i, 4), 16) : (ushort)(req[21 + 2 * i] | (req[22 + 2 * i] << 8));
                }
            }
            if (ascii)
                return Encoding.ASCII.GetBytes($"D00000FF03FF00{4 + text.Length:X4}0000{text}");
            return Frame(data, 0);
        }

        private static byte[] Frame(List<byte> data, int endCode)
        {
            var reply = new List<byte> { 0xD0, 0, 0, 0xFF, 0xFF, 0x03, 0, (byte)(data.Count + 2), (byte)((data.Count + 2) >> 8), (byte)endCode, (byte)(endCode >> 8) };
            reply.AddRange(data);
            return reply.ToArray();
        }
    }

    /// <summary>
    /// FX MC dedicated protocol, format 1 (ENQ station "FF" BR/WR/BW/WW ...) peer; answers STX..ETX
    /// sum (one off with BadCheck), ACK, or NAK with EndCode as its error code.
    /// </summary>
    internal sealed class McPlc : TcpPlc
    {
        public string Station = "00";
        /// <summary>Checks the request's sum (station number to last data character) and NAKs a wrong one.</summary>
        public bool CheckRequestSum;

        protected override byte[] Answer(byte[] req)
        {
            string s = Encoding.ASCII.GetString(req);
            if (CheckRequestSum && Sum(s.Substring(1, s.Length - 3)) != s.Substring(s.Length - 2))
                return Encoding.ASCII.GetBytes($"\x15{Station}FF02");
            string cmd = s.Substring(5, 2);
            string dev;
            int addr;
            if (s.Substring(8, 2) == "TN" || s.Substring(8, 2) == "CN")
            {
                dev = s.Substring(8, 2);
                addr = int.Parse(s.Substring(10, 3));
            }
            else
            {
                dev = s.Substring(8, 1);
                addr = dev == "X" || dev == "Y" ? Convert.ToInt32(s.Substring(9, 4), 8) : int.Parse(s.Substring(9, 4));
            }
            int count = Convert.ToInt32(s.Substring(13, 2), 16);
            string data = s.Substring(15);
            if (Memory.EndCode != 0)
                return Encoding.ASCII.GetBytes($"\x15{Station}FF{Memory.EndCode:X2}");
            var text = new StringBuilder();
            switch (cmd)
            {
                case "BR":
                    for (int i = 0; i < count; i++) text.Append(Memory.Bits(dev)[addr + i] ? '1' : '0');
                    break;
                case "WR":
                    for (int i = 0; i < count; i++) text.Append(Memory.Words(dev)[addr + i].ToString("X4"));
                    break;
                case "BW":
                    for (int i = 0; i < count; i++) Memory.Bits(dev)[addr + i] = data[i] == '1';
                    return Encoding.ASCII.GetBytes($"\x06{Station}FF");
                case "WW":
                    for (int i = 0; i < count; i++) Memory.Words(dev)[addr + i] = (ushort)Convert.ToInt32(data.Substring(4 * i, 4), 16);
                    return Encoding.ASCII.GetBytes($"\x06{Station}FF");
            }
            var body = $"{Station}FF{text}\x03";
            // BadCheck spoils the sum by one.
            return Encoding.ASCII.GetBytes("\x02" + body + Sum(body + (Memory.BadCheck ? "\x01" : "")));
        }

        public static string Sum(string text) => (Encoding.ASCII.GetBytes(text).Sum(b => b) & 0xFF).ToString("X2");
    }

    /// <summary>
    /// FX programming-port peer on a pty: STX cmd address [count data] ETX sum. Memory is the FX2N
    /// map the driver addresses (M from 0, Y 0x180, X 0x240, D 0x4000 low byte first); force on/off
    /// carry the byte-swapped bit number with the area's bit base in the low byte (NAK for another base).
    /// </summary>
    internal sealed class FxPlc : PtyPlc
    {
        public readonly byte[] Mem = new byte[0x20000];
        private static readonly Dictionary<int, int> BitBase = new Dictionary<int, int> { [0x00] = 0x000, [0x0C] = 0x180, [0x12] = 0x240, [0x14] = 0x280, [0x10] = 0x200 };

        public void SetD(int n, int v) { Mem[0x4000 + 2 * n] = (byte)v; Mem[0x4001 + 2 * n] = (byte)(v >> 8); }

        public int GetD(int n) => Mem[0x4000 + 2 * n] | (Mem[0x4001 + 2 * n] << 8);

        public bool GetBit(int area, int n) => ((Mem[area + n / 8] >> (n % 8)) & 1) == 1;

        public void SetBit(int area, int n, bool v)
        {
            if (v) Mem[area + n / 8] |= (byte)(1 << (n % 8)); else Mem[area + n / 8] &= (byte)~(1 << (n % 8));
        }

        protected override int FrameLength(List<byte> buffer)
        {
            if (buffer[0] != 0x02) return 1;
            int etx = buffer.IndexOf(0x03);
            return etx > 0 && buffer.Count >= etx + 3 ? etx + 3 : 0;
        }

        protected override byte[] Answer(byte[] req)
        {
            if (req[0] != 0x02) return null;
            string s = Encoding.ASCII.GetString(req);
            if (Memory.EndCode != 0) return new byte[] { 0x15 };
            int addr = Convert.ToInt32(s.Substring(2, 4), 16);
            switch (s[1])
            {
                case '0':
                    int n = Convert.ToInt32(s.Substring(6, 2), 16);
                    var body = string.Concat(Mem.Skip(addr).Take(n).Select(b => b.ToString("X2"))) + "\x03";
                    var sum = (Encoding.ASCII.GetBytes(body).Sum(b => b) + (Memory.BadCheck ? 1 : 0)) & 0xFF;
                    return Encoding.ASCII.GetBytes("\x02" + body + sum.ToString("X2"));
                case '1':
                    int count = Convert.ToInt32(s.Substring(6, 2), 16);
                    for (int i = 0; i < count; i++) Mem[addr + i] = Convert.ToByte(s.Substring(8 + 2 * i, 2), 16);
                    return new byte[] { 0x06 };
                case '7':
                case '8':
                    if (!BitBase.TryGetValue(addr & 0xFF, out int area)) return new byte[] { 0x15 };
                    SetBit(area, addr >> 8, s[1] == '7');
                    return new byte[] { 0x06 };
            }
            return new byte[] { 0x15 };
        }
    }
}
