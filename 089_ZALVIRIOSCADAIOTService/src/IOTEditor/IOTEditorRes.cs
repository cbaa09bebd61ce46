/*
 * Result holder for editor operations; IsSuccess starts true until a caller clears it.
 */
using System;

namespace ZALVIRIO.SCADA.IOTService.IOTEditor
{
    public class IOTEditorRes
    {
        public int ResCode { get; set; }

        public string Msg { get; set; }

        public Boolean IsSuccess { get; set; } = true;

        public object Data { get; set; }
    }
}
