namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions
{
    /// <summary>
    /// The InvalidTypeException is thrown if an invalid type is in the service channel.
    /// </summary>
    public class InvalidTypeException : System.Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal InvalidTypeException() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strMsg">Message text.</param>
        internal InvalidTypeException(string strMsg)
            : base(strMsg)
        { ; }
    }
}
