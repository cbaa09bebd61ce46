namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    /// <summary>
    /// The MEWTOCOLCmd.
    /// </summary>
    internal enum MEWTOCOLCmd : byte
    {
        /// <summary>
        /// CS 单个BIT地址写入
        /// </summary>
        CS = 0,

        /// <summary>
        /// CC BIT地址连续读取
        /// </summary>
        CC = 1,

        /// <summary>
        /// 数据寄存器DT
        /// </summary>
        DT = 68,

        /// <summary>
        /// 定时器、计数器当前值
        /// </summary>
        EV = 75,

        /// <summary>
        /// 定时器、计数器设定值
        /// </summary>
        SV = 83,

        /// <summary>
        /// 链接寄存器
        /// </summary>
        LD = 76,

        /// <summary>
        /// 链接继电器
        /// </summary>
        L = 76,

        /// <summary>
        /// Non-zero members are the ASCII code of the letter put into the frame, such as 68 for 'D'
        /// and 83 for 'S'. LD and L share 76 ('L'). CS and CC are 0 and 1 and are handled by the
        /// bit-command branches.
        /// </summary>
        FL = 70,
    }
}
