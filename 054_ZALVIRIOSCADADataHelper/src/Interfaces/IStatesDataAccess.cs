using System;

namespace ZALVIRIO.SCADA.DataHelper.Interfaces
{
    /// <summary>
    /// A stored state record: an object's value held from TimeStamp to EndTimeStamp.
    /// </summary>
    public interface IStatesDataAccess
    {
        string ParentPath { get; set; }

        string Name { get; set; }

        DateTime TimeStamp { get; set; }

        DateTime EndTimeStamp { get; set; }

        object Value { get; set; }
    }
}
