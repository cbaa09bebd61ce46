/*
 * Declares a sealed class that has no fields or methods.
 */
namespace Cyretix.As.Oib.GaldeTec.Proxy.Architecture.Objects
{
    /// <summary>
    /// Instances carry no state, and no other class can derive from it.
    /// </summary>
    public sealed class Transaction
    {
    }
}
