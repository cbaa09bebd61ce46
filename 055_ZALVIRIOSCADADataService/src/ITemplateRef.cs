namespace ZALVIRIO.SCADA.DataService
{
    public interface ITemplateRef
    {
        /// <summary>
        /// 由TemplateFormat.Format获得
        /// </summary>
        char GetVariableSymbol();

        /// <summary>
        /// tags[1].key
        /// </summary>
        char GetKeyValueSymbol();
    }
}
