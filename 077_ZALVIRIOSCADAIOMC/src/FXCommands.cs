namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// FX系列命令列表
    /// </summary>
    public enum FXCommands : byte
    {
        /// <summary>
        /// 批量数据读取指令
        /// </summary>
        FxCmdRead = 0x30, 
        /// <summary>
        /// 批量数据写入命令
        /// </summary>
        FxCmdWrite = 0x31,
        /// <summary>
        /// 批量强制打开元件
        /// </summary>
        FxCmdForceOn = 0x37,
        /// <summary>
        /// 批量强制关闭元件
        /// </summary>
        FxCmdForceOff = 0x38,
    }
}
