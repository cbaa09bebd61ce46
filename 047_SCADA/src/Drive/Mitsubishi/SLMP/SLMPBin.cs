/*
 * Drives a PLC over SLMP/MC 3E binary frames through a shared IComm channel. The constructor fills
 * RegAreas with every area a tag name can address. ReadNReg resolves a range string to an area,
 * builds an SLMPBinCmd through CreateCmd once per device and range, keeps it in CmdBuffer and
 * resends it on later reads. SendCmd sends the encoded frame under a lock on Comm and wraps the
 * reply bytes in an SLMPBinMessage, whose ErrorMsg decides whether LoadRegs turns it into values.
 * WriteReg sends one bit of a bit-in-word area through WriteBit and builds a fresh write command
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SCADA.Comm;
using SCADA.Extersions;

namespace SCADA.Drive.Mitsubishi.SLMP
{
	[Attr.Company("三菱电机(Mitsubishi)")]
	[DisplayName("三菱 SLMP/MC3E(二进制)")]
	[Description("此协议支持 三菱 SLMP/MC3E(二进制),三菱FX5U")]
	public class SLMPBin : BaseMitsubishi
	{
		/// <summary>
		/// An empty or null address string gives device address 0; any other text must parse as an
		/// int, so "1" gives 1 and "x" throws FormatException before the other constructor runs.
		/// </summary>
		public SLMPBin(IComm comm,string address):this(comm, string.IsNullOrEmpty(address)? 0 : int.Parse(address))
		{
		}
		/// <summary>
		/// Sets binary coding and the device label, then replaces RegAreas with the catalog of
		/// addressable areas.
		/// </summary>
		public SLMPBin(IComm comm, int address) : base(comm,  address)
		{
			CodeType = CodeType.Bin;
			TargetDevice = "SLMP 二进制";
			// Several names appear twice: once as a word view (AddressLayoutInt16, OnceReadCnt
			// 950) and once as a bit-in-word view (AddressLayoutBit, MixHex addresses such as
			// D0.0, mostly 950*16 = 15200). SW has three entries, two of them word views. Plain
			// bit devices use the half-byte layout with 896*4 = 3584. X, Y, DX and DY take octal
			// numbers, while B, SB, ZR and the word views of W and SW take hexadecimal ones.
			RegAreas = new List<RegArea> {
				new RegArea
			{
				AreaName = "SM", AreaDescription = "特殊继电器", RegSample = "SM0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "SD", AreaDescription = "特殊继电器", RegSample = "SD0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8191 } }
			},
			new RegArea
			{
				AreaName = "X", AreaDescription = "输入继电器", RegSample = "Y0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,AddressType = AddressType.OCT,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8191 } }
			},
			new RegArea
			{
				AreaName = "Y", AreaDescription = "输出继电器 ", RegSample = "Y0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,AddressType = AddressType.OCT,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8191 } }
			},
			new RegArea
			{
				AreaName = "M", AreaDescription = "内部继电器", RegSample = "M0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8191 } }
			},
			new RegArea
			{
				AreaName = "L", AreaDescription = "锁存继电器", RegSample = "L0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8191 } }
			},
			new RegArea
			{
				AreaName = "F", AreaDescription = "报警器", RegSample = "F0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "V", AreaDescription = "边沿继电器", RegSample = "V0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "B", AreaDescription = "链接继电器 ", RegSample = "B0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, AddressType = AddressType.HEX, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "D", AreaDescription = "数据寄存器 ", RegSample = "D0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 74375 } }
			},
			new RegArea
			{
				AreaName = "D", AreaDescription = "数据寄存器(D)位", RegSample = "D0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 74375 } }
			},
			new RegArea
			{
				AreaName = "W", AreaDescription = "链接寄存器 ", RegSample = "W0.0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950,AddressType = AddressType.HEX, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 74375 } }
			},
			new RegArea
			{
				AreaName = "W", AreaDescription = "链接寄存器(W)位", RegSample = "W0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 74375 } }
			},
			new RegArea
			{
				AreaName = "TS", AreaDescription = "定时器触点", RegSample = "TS0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "TC", AreaDescription = "定时器线圈", RegSample = "TC0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "TN", AreaDescription = "定时器当前值", RegSample = "TN0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "TN", AreaDescription = "定时器当前值(TN)位", RegSample = "TN0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "SS", AreaDescription = "累计定时器触点", RegSample = "SS0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "SC", AreaDescription = "累计定时器线圈", RegSample = "SC0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "SN", AreaDescription = "累计定时器当前值(SN)", RegSample = "SN0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "SN", AreaDescription = "累计定时器当前值(SN)位", RegSample = "SN0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 8263 } }
			},
			new RegArea
			{
				AreaName = "CS", AreaDescription = "计数器点", RegSample = "CS0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 4131 } }
			},
			new RegArea
			{
				AreaName = "CC", AreaDescription = "计数器线圈", RegSample = "CC0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 4131 } }
			},
			new RegArea
			{
				AreaName = "CN", AreaDescription = "定时器当前值", RegSample = "CN0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950,RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 4131 } }
			},
			new RegArea
			{
				AreaName = "SB", AreaDescription = "链接特殊继电器(SB)", RegSample = "SB0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit, AddressType = AddressType.HEX,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "SW", AreaDescription = "链接特殊寄存器(SW)", RegSample = "SW0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD, AddressType = AddressType.HEX, OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "SW", AreaDescription = "链接特殊寄存器(SW)位", RegSample = "SW0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Bit,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 74375 } }
			},
			new RegArea
			{
				AreaName = "SW", AreaDescription = "链接特殊寄存器(SW)", RegSample = "SW0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD, AddressType = AddressType.HEX, OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "S", AreaDescription = "步进继电器   示例:S0",RegSample ="S0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "DX", AreaDescription = "直接输入(DX) 示例:DX0" ,RegSample = "DX0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,AddressType = AddressType.OCT,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "DY", AreaDescription = "直接输出(DY) 示例:DY0" ,RegSample ="DY0", AddressWidth = AddressWidth.AddressLayoutHalfByte,RegDataType= RegDataType.Bit,AddressType = AddressType.OCT,OnceReadCnt = 896*4, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "Z", AreaDescription = "变址寄存器(Z)  示例:Z0", RegSample = "Z0",AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "Z", AreaDescription = "变址寄存器(Z)位 ", RegSample = "Z0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "R", AreaDescription = "文件寄存器(R)" , RegSample = "R0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "R", AreaDescription = "文件寄存器(R)位", RegSample = "R0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 960*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "ZR", AreaDescription = "文件寄存器(链接号访问(ZR)",RegSample ="ZR0", AddressWidth = AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950, AddressType = AddressType.HEX,RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			},
			new RegArea
			{
				AreaName = "ZR", AreaDescription = "文件寄存器(ZR)位",RegSample ="ZR0.0", AddressWidth = AddressWidth.AddressLayoutBit,RegDataType= RegDataType.Word,TowByteSeq = TowByteSeq.BA,ASCIITowByteSeq = TowByteSeq.AB,ASCIIFourByteSeq = FourByteSeq.ABCD,OnceReadCnt = 950*16, AddressType = AddressType.MixHex , RegRanges = new List<RegRange> { new RegRange { Min = 0, Max = 2047 } }
			}

			};


		}

		/// <summary>
		/// Reads the registers named by a range string and returns what LoadRegs builds from the
		/// reply, or null when the request fails. The first call for a given range builds and
		/// caches the command; later calls only resend it.
		/// </summary>
		public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
		{

			// The key joins DeviceID, the Read direction and the range text, so the same range
			// text on another device gets its own cached command.
			var CmdKey =  $"{DeviceID}.{DataDirect.Read}_{ regNameRange}";
			// A cached command keeps its SendByte, and SLMPBinCmd.Encoding returns it unchanged
			// for reads once IsCoded is set.
			BaseCmd cmd0 = GetBufferCmd(CmdKey);
			if (cmd0 == null)
			{
				RegArea regArea = GetRegArea(regNameRange);
				RegRange regRange = regNameRange.RangeParse(regArea.AddressType);
				// A bit-in-word area needs two ranges: the bit range, parsed in the parent area's
				// notation, and the word span that holds those bits.
				if (regArea.AddressType == AddressType.MixHex)
				{
					regRange = regNameRange.DataRegBitRangeParse(regArea.ParentRegArea.AddressType);
					// The word numbers left after stripping the bit suffix are read in the
					// notation of the parent word area.
					var range_t = System.Text.RegularExpressions.Regex.Replace(regNameRange, @"\.[A-Fa-f0-9]{1,}","").RangeParse(regArea.ParentRegArea.AddressType);
					regRange.ParentRegRang = range_t;
				}
				
				// Both kinds of area request ParentRegRang from the device. For a bit-in-word
				// range it is the word span, so a range starting at D10.3 asks for words from D10,
				// while the bit range stays in cmd0.RegRange for LoadRegs.
				cmd0 = CreateCmd(regArea, regRange.ParentRegRang.Min, DataDirect.Read, regRange.ParentRegRang.RangeLength);
				cmd0.RegRange = regRange;
				cmd0.RegArea = regArea;

				// If the key is already present, TryAdd leaves the stored command in place and
				// this call goes on with its own.
				CmdBuffer.TryAdd(CmdKey, cmd0);
			}

			var responseBody = SendCmd(cmd0);

			// Only a reply without ErrorMsg is turned into values; a failed send or a rejected
			// reply returns null, so callers must handle null.
			if (responseBody.ErrorMsg == null)
			{ 
				return LoadRegs(cmd0.RegRange, cmd0.RegArea, responseBody);
			}


			return null;
		}

		/// <summary>
		/// A single value written to a bit-in-word area goes through WriteBit, where 1 sets the bit
		/// and any other value clears it. Every other write, including several values to a MixHex
		/// area, encodes all values in one command starting at the parsed start address, with the
		/// value count as its length.
		/// </summary>
		public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
		{
			var area = GetRegArea(regName);
			if (area.AddressType == AddressType.MixHex && @params.Length == 1)
			{
				return WriteBit(regName, @params[0] == 1);
			}
			else
			{
				// This command is not cached, so each write builds and encodes a fresh frame from
				// WriteParams.
				var range = regName.RangeParse(area.AddressType);
				var cmd = CreateCmd(area, range.Min, DataDirect.Write, @params.Length);
				cmd.WriteParams = @params.ToList();
				cmd.RegRange = range;
				return SendWriteCmd(cmd);
			}
		}




		/// <summary>
		/// Sends one command and always returns a message object. It holds either the raw reply in
		/// MessageBody or, when the exchange throws, an ErrorMsg naming this driver type and the
		/// exception.
		/// </summary>
		protected override BaseMessage SendCmd(BaseCmd cmd)
		{
			var response = new SLMPBinMessage(this, cmd.RegArea) { Log = Log };
				// Locking on the shared Comm keeps one request and its reply together when several
				// callers use the same channel.
				lock (this.Comm)
				{
					try
					{
					// ComputeLengthFromData reads bytes 7 and 8 of the received data as a
					// little-endian length: 0x0E then 0x00 gives 14. Length 9 is one past index 8,
					// the last byte the lambda reads.
					var responseBytes = this.Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength)
						{
							Length = 9,
							ComputeLengthFromData = (data) => ((data[8] << 8) | data[7])
						});
						// SendCmd itself does not inspect the reply's content; checking it is left
						// to the SLMPBinMessage.
						response.MessageBody = responseBytes;
					}
					catch (Exception ex)
					{
					response.ErrorMsg = GetType().Name + " " + ex.Message;
				}
			}
			return response;

		}

	/// <summary>
	/// Builds an SLMPBinCmd with the area, direction, start address and point count; as a virtual
	/// method, a derived driver can return its own command type. For a read whose ParentRegArea is
	/// a bit type, SLMPBinCmd.Encoding moves the start down to a multiple of 16 and rounds the
	/// count up: start 37 and last point 40 become start 32 with 16 points.
	/// </summary>
	protected virtual BaseCmd CreateCmd(RegArea area,
		int address,
		DataDirect DataDirect = DataDirect.Read,
		int DataLength = 1)
		{
		

			var cmd = new SLMPBinCmd
			{
				RegArea = area,
				DataDirect = DataDirect,
				Address = address,
				DataLength = DataLength
			};
			return cmd;
		}
	}
}
