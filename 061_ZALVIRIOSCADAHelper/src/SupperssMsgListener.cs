/*
 * Tags the constructing thread on a message cache and untags on Dispose, so a using block on one
 * thread brackets the tagged span.
 */
using ZALVIRIO.SCADA.Common.Message;
using System;

namespace ZALVIRIO.SCADA.Helper
{
    public class SupperssMsgListener : IDisposable
    {
        private IMsgCache _msgCache;
        public SupperssMsgListener(IMsgCache msgCache)
        {
            _msgCache = msgCache;
            _msgCache.TagCurrentThread();
        }

        public void Dispose()
        {
            _msgCache.UnTagCurrentThread();
        }
    }


}
