using System;
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.SLMP
{
	/// <summary>
	/// Builds binary batch read and write frames. Unless it is a write, a frame already encoded is
	/// returned unchanged so a cached read command is not rebuilt.
	/// </summary>
	class SLMPBinCmd : BaseCmd
	{
		public override List<byte> Encoding()
		{
			if (IsCoded && DataDirect == DataDirect.Read)
				return SendByte;

			// Fixed header. Bytes 7 and 8 are placeholders for the request length and are filled
			// in at the end.
			List<byte> sendMsg = new List<byte>() { 0x50, 00, 00, 0xFF, 0xFF, 03, 00, 0x0C, 00, 00, 00 };
			List<byte> sendBody = new List<byte>();


			sendBody.Add(0x01);
			sendBody.Add(DataDirect == DataDirect.Read ? (byte)0x04 : (byte)0x14);
			// Chooses the subcommand byte from the parent area's address width: 1 means bit units
			// and 0 means word units. Bit, Byte and Int32 widths use word units: a bit-in-word
			// area is read as whole words.
			switch (RegArea.ParentRegArea.AddressWidth)
			{
				case AddressWidth.AddressLayoutHalfByte:
					sendBody.Add(0x01);break;
				case AddressWidth.AddressLayoutInt16:
				case AddressWidth.AddressLayoutBit:
				case AddressWidth.AddressLayoutByte:
				case AddressWidth.AddressLayoutInt32: //四字节编码
					sendBody.Add(0x00); break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			sendBody.Add(0x00);

			#region 三三进制转换
			//三菱没有地址，对于位D1.1这样的格式
			//先算出位D1的地址为1，然后位寄存器可读取 16 ~ 32 记录为最大值
			//记录偏移16位 +（1 - 16）

			//行数据起始地址
			int dataAddr =  RegRange.ParentRegRang.Min;
			// Bit reads are widened to whole 16-bit words. Start 21 and end 40 give a start of 16
			// and a length of ceil(25/16)*16 = 32.
			if (RegArea.ParentRegArea.RegDataType == RegDataType.Bit && DataDirect == DataDirect.Read)
			{
				dataAddr = dataAddr - (dataAddr % 16);
				DataLength = (int)(Math.Ceiling((RegRange.Max - dataAddr + 1) * 1d / 16d) * 16);
			}

			#endregion


			// The device number is sent as three little-endian bytes, so only addresses below 2^24
			// are encoded correctly.
			var dataAddrBytes = BitConverter.GetBytes(dataAddr);

			sendBody.Add(dataAddrBytes[0]);
			sendBody.Add(dataAddrBytes[1]);
			sendBody.Add(dataAddrBytes[2]);

			// Throws KeyNotFoundException for an area that has no code in SoftCodeDic.
			sendBody.Add(SoftCodeDic[RegArea.ParentRegArea.AreaName]);

			//一个读指令要读取的数据点数量
			var dataLenBytes = BitConverter.GetBytes((UInt16)DataLength);

			sendBody.Add(dataLenBytes[0]);
			sendBody.Add(dataLenBytes[1]);

			if (DataDirect == DataDirect.Write)
			{
				if (WriteParams?.Count > 0)
				{
					switch (RegArea.ParentRegArea.RegDataType)
					{
						case RegDataType.Bit:
							
							// Bit writes pack two points per byte, high nibble first. An odd last
							// value is padded with a 1 in the low nibble, and each value is
							// expected to be 0 or 1.
							for (var i = 0; i < WriteParams.Count; i += 2)
							{
								if (i + 2 > WriteParams.Count)
								{
									sendBody.Add((byte)((WriteParams[i] << 4) | 0x01));
								}
								else
								{
									sendBody.Add((byte)((WriteParams[i] << 4) | WriteParams[i + 1]));
								}
								
							}
							break;
						case RegDataType.Byte:
							break;
						case RegDataType.Word:
							foreach (var param in WriteParams)
							{
								var temp = BitConverter.GetBytes((UInt16)param);
								sendBody.Add(temp[0]);
								sendBody.Add(temp[1]);
							}
							break;
						case RegDataType.DoubleWord:
							break;
					}
				}
				else
				{
					throw new Exception("写指令没有要写入的数据");
				}
			}


			// The length field counts the body plus 2 bytes, written little-endian.
			sendMsg[7] = (byte)((sendBody.Count + 2)&0xFF);
			sendMsg[8] = (byte)((sendBody.Count + 2)>>8 & 0xFF);

			sendMsg.AddRange(sendBody);
			SendByte = sendMsg;
			return SendByte;
		}

		//寄存器分类代码
		protected readonly Dictionary<string, byte> SoftCodeDic = new Dictionary<string, byte>
		{
			{ "SM", 0x91},//特殊继电器
			{ "SD", 0xA9},//特殊继电器
			{ "X", 0x9C},//输入继电器
			{ "Y", 0x9D},//输出继电器
			{ "M", 0x90},//内部继电器
			{ "L", 0x92},//锁存继电器
			{ "F", 0x93},//报警器
			{ "V", 0x94},// 边沿继电器
			{ "B", 0xA0},//链接继电器
			{ "D", 0xA8},//数据寄存器
			{ "W", 0xB4},// 链接寄存器
			{ "TS", 0xC1},// 定时器触点
			{ "TC", 0xC0},//定时器线圈
			{ "TN", 0xC2},//定时器当前值
			{ "SS", 0xC7},//累计定时器触点
			{ "SC", 0xC6},//累计定时器线圈
			{ "SN", 0xC8}, // 累计定时器当前值 (SN)
			{ "CS", 0xC4},//计数器点
			{ "CC", 0xC3},// 计数器线圈
			{ "CN", 0xC5}, //定时器当前值
			{ "SB", 0xA1},//链接特殊继电器(SB)
			{ "SW", 0xB5} // 链接特殊寄存器(SW)
			,{ "S", 0x98}// 步进继电器   示例:S0
			,{"DX", 0xA2 }
			,{ "DY", 0xA3}
			,{ "Z", 0xCC } // 变址寄存器(Z)  示例:Z0
			,{ "R", 0xAF } // 文件寄存器(R)--程序用
			,{ "ZR", 0xB0 } //文件寄存器(链接号访问(ZR)
		};
	}
}
