/*
 * Exposes the container's RddcLock to a remote peer. It forwards try-acquire, release and clear to
 * the lock, passing false as the flag argument each time. The acquire result goes back as text,
 * release and clear reply with empty content, and an unknown command returns null.
 */
using System;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class RddcLockHandle : IRequestHandle
    {
        private readonly IContainer _container;

        public bool Primary
        {
            get { return true; }
        }

        public bool Grub
        {
            get { return true; }
        }

        public string Key
        {
            get { return HandlerKeys.RddcLock_Handle; }
        }

        public RddcLockHandle(IContainer container)
        {
            this._container = container;
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            var content = messageArgs.AppMessage.Content;
            ResponseData response = null;
            switch (cmd)
            {
                case HandlerKeys.TryAcquireLockCommand_Key:
                    // The content must be "key role", separated by a single space, with role an
                    // integer cast to Sentinel. For example, "tagA 1" gives key "tagA" and role
                    // (Sentinel)1. Without a second part, split[1] throws
                    // IndexOutOfRangeException; a non-numeric role throws FormatException.
                    var split = content.Split(' ');
                    var key = split[0];
                    var role = (Sentinel) Convert.ToInt32(split[1]);
                    // Convert.ToString turns the boolean into "True" or "False" for the reply.
                    response = new ResponseData(Convert.ToString(_container.RddcLock.TryAcquireLock(key, false, role)));
                    break;
                case HandlerKeys.ReleaseLockCommand_Key:
                    // For release, the whole content is the lock key, with no role part.
                    _container.RddcLock.ReleaseLock(content, false);
                    response = new ResponseData(null);
                    break;
                case HandlerKeys.RddcLockClearCommand_Key:
                    _container.RddcLock.Clear(false);
                    response = new ResponseData(null);
                    break;
            }

            return response;
        }
    }
}
