namespace ZALVIRIO.SCADA.IOCore.ExTool
{
    /// <summary>
    /// Control characters of the serial PLC protocols (FX, MC format 1/4) as bytes, for frame
    /// slicing such as SubBody(body, ASCII.ETX, 1).
    /// </summary>
    public static class ASCII
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte EOT = 0x04;
        public const byte ENQ = 0x05;
        public const byte ACK = 0x06;
        public const byte LF = 0x0A;
        public const byte CR = 0x0D;
        public const byte NAK = 0x15;
    }
}
