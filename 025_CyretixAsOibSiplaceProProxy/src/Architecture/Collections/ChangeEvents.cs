namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>
    /// Raised by ListProxy before a change is applied; the handler sends the change to the server and returns an OID
    /// (or -1).
    /// </summary>
    public delegate int ListChangeEvent(object sender, ListChangeArgs args);

    /// <summary>
    /// Raised by DictionaryProxy before a change is applied, like ListChangeEvent.
    /// </summary>
    public delegate int DictionaryChangeEvent(object sender, DictionaryChangeArgs args);
}
