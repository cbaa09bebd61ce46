/*
 * An exception whose ToString returns only its message, so text output shows it without type or
 * stack trace.
 */
using System;

namespace ZALVIRIO.SCADA.RDDC.Model.Exceptions
{
    /// <summary>
    /// use for call exception
    /// </summary>
    public class RemotingCallException : Exception
    {
        public RemotingCallException(string message) : base(message)
        { }

        public override string ToString()
        {
            return Message;
        }
    }
}
