namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// 枚举定义：命令类型
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// 读命令
        /// </summary>
        Read = 82,
        /// <summary>
        /// 写命令
        /// </summary>
        Write = 87,

        // Other names callers use for the same two directions (one enum for the whole tree): the
        // MC 1E "package"/"random" read and write, and the FX read (a request written, then the
        // data read back).
        ReadPackage = Read, RandomRead = Read, WriteRead = Read,
        WritePackage = Write, RandomWrite = Write,
        ReadCommand = Read, WriteCommand = Write,  // S7-200 PPI (038)
        // A query sent and its reply read (PW3335 013, EAP socket 014, DL/T645 068).
        Receive = Read, 无指令直接读 = Read, None = Read,
        // An ASCII query whose reply is read back (Haas Q-codes, 004).
        ASCII = Read
    }

    /// <summary>
    /// 枚举定义：响应报文的判定方式
    /// </summary>
    public enum ResponseType
    {
        /// <summary>
        /// These values choose how the end of a response frame is found: by a known length, by an
        /// end flag, or by a mix of both.
        /// </summary>
        Length,
        EndFlag,
        FlagAndKnownLength,
        FlagAndUnknownLength,
        LengthAndUnknownLength,
        LengthAndUnknownFlag,
        FlagAndUnknownFlag,
        UnKnown,

        // Other names callers use for the same framing rules (one enum for the whole tree).
        FixedLength = Length, Fixed = Length, ByLen = Length, StandardType = Length,
        EndFlags = EndFlag, UseEndFlags = EndFlag, MatchEnd = EndFlag, EndMark = EndFlag, WaitEnd = EndFlag, ContainsEndFlags = EndFlag,
        PushWithEndFlags = EndFlag, ByteFlag = EndFlag, 返回值等于指定的EndFlags = EndFlag,
        LengthInData = LengthAndUnknownLength, LenInfo = LengthAndUnknownLength, VariableLength = LengthAndUnknownLength,
        LengthDeterminant = LengthAndUnknownLength, ComputeLengthFromData = LengthAndUnknownLength, Compute = LengthAndUnknownLength,
        OneByteSendLen = LengthAndUnknownLength, Header = FlagAndUnknownLength,
        HeadTail = FlagAndUnknownFlag,
        NoneType = UnKnown, CUSTOM_SOCKET = UnKnown
    }
}
