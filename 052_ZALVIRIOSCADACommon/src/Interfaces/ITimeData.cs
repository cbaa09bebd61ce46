/*
 * Timestamped data whose properties are read and set by name; the setter returns a bool.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Interfaces
{
    public interface ITimeData
    {
        DateTime TimeStamp { get; set; }
        object GetPropertyValue(string propertyName);
        bool SetPropertyValue(string propertyName, object value);
    }
}
