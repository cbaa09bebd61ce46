using System;

namespace ZALVIRIO.SCADA.SuperSocket
{
    /// <summary>
    /// A socket fault: what failed, and the exception behind it (never null).
    /// </summary>
    public class SocketErrorArgs : EventArgs
    {
        public string Error { get; set; }

        public Exception Exception { get; set; }

        public SocketErrorArgs(string error, Exception exception)
        {
            Error = error;
            Exception = exception;
        }
    }
}
