/*
 * Event arguments that carry an exception. The parameterless constructor leaves Exception null,
 * and the property can still be set after construction.
 */
using System;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 异常事件参数
    /// </summary>
    public class ExceptionArgs : EventArgs
    {
        #region Constructors

        public ExceptionArgs()
        {
        }

        public ExceptionArgs(Exception ex)
        {
            Exception = ex;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// 异常发生时的异常对象，若不为null，通知者会向捕获者发出异常通知
        /// </summary>
        public Exception  Exception { set; get; }

        #endregion Properties
    }
}
