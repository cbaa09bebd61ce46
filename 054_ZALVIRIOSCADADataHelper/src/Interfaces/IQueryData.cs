/*
 * Describes a named, timestamped item under a parent path whose properties are read and set by
 * name, with setting returning a bool.
 */
using System;

namespace ZALVIRIO.SCADA.DataHelper.Interfaces
{
    public interface IQueryData
    {
        string Name { get; set; }

        string ParentPath { get; set; }

        DateTime TimeStamp { get; set; }

        object GetPropertyValue(string propertyName);

        bool SetPropertyValue(string propertyName, object value);
    }
}
