using ZALVIRIO.SCADA.RDDC.Model;
using System;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 为删除 Grub 的临界访问资源，有开关项目及发送请求数据时互斥
    /// </summary>
    public interface IRddcLock : IDisposable
    {
        /// <summary>
        /// 在 SwicthProject 事件中使用 fromLocal 会造成死锁
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fromLocal"></param>
        /// <param name="sentinel"></param>
        /// <returns></returns>
        bool TryAcquireLock(string name, bool fromLocal, Sentinel sentinel);
        /// <summary>
        /// The name and fromLocal must match the ones passed to TryAcquireLock, or a different lock
        /// entry is addressed.
        /// </summary>
        void ReleaseLock(string name, bool fromLocal);
        /// <summary>
        /// 是否加锁，由谁加的锁
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sentinel"></param>
        /// <returns></returns>
        bool HasLocked(string name, out Sentinel sentinel);
        /// <summary>
        /// 清除项目开关锁中线程失败导致无法正常清理的锁
        /// </summary>
        /// <param name="fromLocal"></param>
        void Clear(bool fromLocal);
    }
}
