
/*
 * Wraps a SiplaceProInterfaceFault in an exception whose properties read the fault's error code
 * and extended message on each access.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions
{
    public class SiplaceProInterfaceException : System.ApplicationException
    {
        private readonly SiplaceProInterfaceFault _fault;

        internal SiplaceProInterfaceException(SiplaceProInterfaceFault fault)
        {
            _fault = fault;
        }

        ///<summary>Constructor.</summary>
        internal SiplaceProInterfaceException(SiplaceProInterfaceFault fault, System.Exception ex)
            : base(ex.Message, ex)
        {
            // Message and InnerException come from ex, which must not be null because ex.Message
            // is read in the base call.
            _fault = fault;
        }

        /// <summary>
        /// Gets the Siplace Pro Interface Error Type
        /// </summary>
        public int ErrorCode
        {
            get { return _fault.ErrorCode; }
        }

        public string ExtendedMessage
        {
            get { return _fault.ExtendedMessage; }
        }

        public SiplaceProInterfaceError ErrorType
        {
            // A code with no matching enum member still casts, giving that bare number.
            get { return (SiplaceProInterfaceError)ErrorCode; }
        }

    }
}
