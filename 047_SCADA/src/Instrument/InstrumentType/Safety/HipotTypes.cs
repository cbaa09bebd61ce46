namespace SCADA.Instrument.InstrumentType.Safety
{
    /// <summary>
    /// 耐压测试类型: AC withstand, DC withstand, insulation resistance.
    /// </summary>
    public enum HipotTypes
    {
        AC,
        DC,
        IR,
    }
}
