namespace SCADA.DataDictionary
{
    /// <summary>
    /// 数据字典类型: a value table maps one key to a text, a range table maps MinValue..MaxValue.
    /// </summary>
    public enum DictionaryType
    {
        ValueTable,
        RangeTable,
    }
}
