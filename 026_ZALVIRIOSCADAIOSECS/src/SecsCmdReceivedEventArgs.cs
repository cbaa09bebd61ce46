/*
 * Carries one received SECS message to event handlers as its header, raw bytes, parsed body and
 * command object.
 */
using ZALVIRIO.SCADA.IO.SECSHelper;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SECS
{
    public class SecsCmdReceivedEventArgs : EventArgs
    {
        public SecsHeader Header { get; set; }
        public List<byte> Message { get; set; }
        public SecsBody MessageBody { get; set; }
        public BaseSxFx SxFxCmd { get; set; }


    }

}
