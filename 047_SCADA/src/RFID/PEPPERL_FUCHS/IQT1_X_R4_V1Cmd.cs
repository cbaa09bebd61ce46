/*
 * Builds the byte frame for a reader command: the command mnemonic, optional hex fields, raw data
 * for writes, a checksum and the end byte 3.
 */
namespace SCADA.RFID.PEPPERL_FUCHS
{
    using SCADA.Drive;
    using System;
    using System.Collections.Generic;
    using System.Text;

    class IQT1_X_R4_V1Cmd : BaseCmd
    {
        public CommandType CommandType { get; set; }
        public bool ContainAddress { get; set; } = false;
        public bool ContainParameter { get; set; } = false;
        public IQT1_X_R4_V1Cmd() : base()
        {
        }

        public override List<byte> Encoding()
        {
            string cmd = CommandType.ToString();

            if (ContainAddress)
            {
                cmd += DeviceAddress.ToString("X2");
            }
            if (ContainParameter)
            {
                // Hex widths are minimums. With ContainAddress set, SR with device 1, address 16
                // and length 2 encodes as "SR01001002", and an address above 0xFFFF takes more
                // than four digits.
                cmd += Address.ToString("X4");
                cmd += DataLength.ToString("X2");
            }


            var readCmdBytes = ScadaExtersion.ToByteList(cmd);
            if (this.DataDirect == DataDirect.Write)
            {
                // Each value adds four bytes in the machine's byte order, as BitConverter produces
                // them.
                WriteParams.ForEach(t =>
                readCmdBytes.AddRange(BitConverter.GetBytes(t)));
            }
            // The checksum is computed from the list built so far and precedes the end byte.
            readCmdBytes.Add(readCmdBytes.CheckSum());
            readCmdBytes.Add((byte)3);

            // The finished frame is also kept in SendByte.
            SendByte = readCmdBytes;
            return readCmdBytes;
        }
    }
}
