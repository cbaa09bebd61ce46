namespace SCADA
{
    /// <summary>
    /// Result of a device call: IsSucceed tells whether the call went through, ReturnValue holds
    /// what it returned. A value converts to a succeeded result and a result back to its value.
    /// </summary>
    public class ExecuteResult<T>
    {
        public bool IsSucceed { get; set; } = true;

        public T ReturnValue { get; set; }

        public string ErrorMessage { get; set; }

        public static implicit operator ExecuteResult<T>(T value)
        {
            return new ExecuteResult<T>() { IsSucceed = true, ReturnValue = value };
        }

        /// <summary>
        /// A null result gives default(T).
        /// </summary>
        public static implicit operator T(ExecuteResult<T> result)
        {
            return result == null ? default(T) : result.ReturnValue;
        }

        public override string ToString()
        {
            return IsSucceed ? $"{ReturnValue}" : ErrorMessage;
        }
    }
}
