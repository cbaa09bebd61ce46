namespace SCADA.Instrument
{
    /// <summary>
    /// 本次测量总体结果 (InstrumentResponsePara.Resutl). No caller names a member.
    /// </summary>
    public enum MeasureResult
    {
    }
}
