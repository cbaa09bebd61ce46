/*
 * Exception that carries a caller-supplied error code next to its message.
 */
using System;

namespace ZALVIRIO.SCADA.ApiGateway.Common
{
    public class ApiException : Exception
    {
        public string ErrorCode { get; set; }

        public ApiException(string message, string errorCode) : base(message)
        { 
            ErrorCode = errorCode;
        }
    }
}
