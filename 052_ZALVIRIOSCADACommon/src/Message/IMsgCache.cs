/*
 * Message cache that listens to base objects and exposes MsgReceived. Listening can be switched on
 * or off, and the current thread can be tagged and untagged.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Message
{


    public interface IMsgCache
    {
        MsgCacheConfig MsgCacheConfig { get;  }

        void Listen(Object.IBaseObject baseObject);
        void UnListen(Object.IBaseObject baseObject);
        void TagCurrentThread();
        void UnTagCurrentThread();
        void Reset();

        void EnableListen();

        void UnEnableListen();

        event EventHandler<MsgEventArgs> MsgReceived;
    }
}
