/*
 * A channel with no transport. Opening only sets Status to Normal and closing sets it to UnKnown,
 * so the base setter still raises the connection events. Nothing is ever available to read, every
 * write fails, and IsConnected follows IsRunning.
 */
using System;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    public class VirtualChannel : Channel
    {
        public override ChannelExConfig LocalConfig { get; set; }
        public override ChannelExConfig RemoteConfig { get; set; }

        public override string ClassType { get; set; } = typeof(VirtualChannel).FullName + "," + typeof(VirtualChannel).Assembly.ManifestModule.Name;

        public override bool IsConnected
        {
            get { return IsRunning; }
        }

        public override int Available
        {
            // Always zero, so the base Read() helper returns null for this channel.
            get { return 0; }
        }

        public override void Init()
        {
        }

        public override void BeforeOpen()
        {
        }

        public override InvokeResult Open()
        {
            // Moving to Normal from any other state raises ChannelConnected through the base
            // Status setter.
            this.Status = ChannelStatus.Normal;
            return new InvokeResult();
        }

        public override InvokeResult Close()
        {
            // Going from Normal to UnKnown raises ChannelError through the base Status setter.
            this.Status = ChannelStatus.UnKnown;
            return new InvokeResult();
        }

        public override void AfterClose()
        {

        }

        public override void Exit()
        { 
        }

        public override int Read(byte[] buffer, int offset, int size)
        {
            return 0;
        }

        public override InvokeResult Write(byte[] data)
        {
            // No bytes go anywhere; the result always reports failure.
            return new InvokeResult() { IsSuccess = false };
        }

        public override string SharedKey()
        {
            // A new GUID on each call, so keys from two calls never match, even for the same
            // channel.
            return Guid.NewGuid().ToString();
        }

        public override InvokeResult BeginOpen(AsyncCallback callback, object state)
        { 
            // Completes synchronously. The callback runs before this method returns and receives
            // the open result and the caller's state packed into one array.
            var result = this.Open();
            callback(new ConnectAsyncResult(new object[] { result, state }));
            return result;
        }

        public override string ToString()
        {
            var string_virtual  = "";
            // Returns an empty string when there is no name, the name alone when there is no
            // description, and "name,description" otherwise.
            if (string.IsNullOrEmpty(this.Name))
            {
                return string_virtual;
            }
            string_virtual = this.Name;
            if (!string.IsNullOrEmpty(this.Description))
            {
                string_virtual = this.Name + "," + this.Description;
            }
            return string_virtual;
        }
    }
}
