/*
 * Event data carrying the channel name and shared key from before and after a channel switch. All
 * four values are set once in the constructor and are read-only afterwards.
 */
using System;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class ChannelSwitchEventArgs : EventArgs
    {
        public string OldChannelName { get; }
        public string OldSharedKey { get; }
        public string NewChannelName { get; }
        public string NewSharedKey { get; }

        public ChannelSwitchEventArgs(string oldChannelName, string oldSharedKey, string newChannelName, string newSharedKey)
        {
            OldChannelName = oldChannelName;
            OldSharedKey = oldSharedKey;
            NewChannelName = newChannelName;
            NewSharedKey = newSharedKey;
        }
    }
}
