using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// Keeps track of reference objects whose property changes are watched.
    /// </summary>
    public interface IReference
    {
        /// <summary>
        /// 监听属性的改变
        /// </summary>
        /// <param name="obj"></param>
        void Listen(IRefObject obj);


        /// <summary>
        /// 取消某object监听
        /// </summary>
        /// <param name="obj"></param>
        void UnListen(IRefObject obj);
    }
}
