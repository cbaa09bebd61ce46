namespace ZALVIRIO.SCADA.SuperSocket
{
    /// <summary>
    /// The error part of an RPC reply: a message, a code and, when one cause wraps another, the
    /// inner error.
    /// </summary>
    public class Error
    {
        public string Message { get; set; }

        public int Code { get; set; }

        public Error InnerError { get; set; }

        public Error()
        {
        }

        public Error(string message)
        {
            Message = message;
        }

        public Error(string message, int code)
        {
            Message = message;
            Code = code;
        }

        public override string ToString()
        {
            return Message;
        }
    }

    public static class ErrorExtensions
    {
        /// <summary>
        /// True when the error's message contains the text; with includeInner the inner errors
        /// are searched too. A missing error (a reply without one) contains nothing.
        /// </summary>
        public static bool SearchError(this Error error, string text, bool includeInner)
        {
            for (var e = error; e != null; e = includeInner ? e.InnerError : null)
            {
                if (e.Message != null && text != null && e.Message.Contains(text))
                    return true;
            }
            return false;
        }
    }
}
