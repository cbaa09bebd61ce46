namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>A list change about to happen: the item added/removed, or the two positions of a move/swap.</summary>
    public class ListChangeArgs
    {
        public ListChangeArgs(object item) { Item = item; }
        public ListChangeArgs(int value1, int value2) { Value1 = value1; Value2 = value2; }

        public object Item { get; set; }
        public int Value1 { get; set; }
        public int Value2 { get; set; }
    }

    /// <summary>A dictionary change about to happen: the key and value added or removed.</summary>
    public class DictionaryChangeArgs
    {
        public DictionaryChangeArgs(object key, object value) { Key = key; Value = value; }

        public object Key { get; set; }
        public object Value { get; set; }
    }
}
