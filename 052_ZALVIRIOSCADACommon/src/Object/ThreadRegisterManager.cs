/*
 * Holds a process-wide set of managed thread ids; BaseObject's constructor reads HasRegister, so
 * objects created on a registered thread start with DisableRegister true. Register is idempotent.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace ZALVIRIO.SCADA.Common.Object
{
    public class ThreadRegisterManager
    {
        private static ConcurrentDictionary<int, object> _threadRegisterDic = new ConcurrentDictionary<int, object>();

        public static void Register()
        {
            _threadRegisterDic.TryAdd(Thread.CurrentThread.ManagedThreadId, null);
        }

        public static bool HasRegister()
        {
            return _threadRegisterDic.ContainsKey(Thread.CurrentThread.ManagedThreadId);
        }

        public static void UnRegister()
        {
            _threadRegisterDic.TryRemove(Thread.CurrentThread.ManagedThreadId, out object removedThread);
        }

        public static void Clear()
        {
            _threadRegisterDic.Clear();
        }
    }
}
