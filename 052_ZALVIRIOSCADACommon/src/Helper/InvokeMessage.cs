
namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// A call of a module method by name (Paras are its arguments) and its JSON answer.
    /// </summary>
    public class InvokeMessage
    {
        public bool IsSuccess { get; set; }
        public string ErrorMsg { get; set; }
        public string MethodName { get; set; }
        public MethodType MethodType { get; set; }
        public object Paras { get; set; }
        public string ReturnBody { get; set; }

        public InvokeMessage()
        {
        }

        public InvokeMessage(MethodType methodType, string methodName)
        {
            MethodType = methodType;
            MethodName = methodName;
        }
    }
}
