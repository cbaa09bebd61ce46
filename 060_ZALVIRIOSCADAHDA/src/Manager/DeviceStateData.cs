/*
 * A device-state record for the time-series data layer. ParentPath, Name and Finish are index
 * columns, and TimeStamp is the primary key. It gets property values through a fixed name switch
 * and sets them by reflection.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Interfaces;
using System;
using System.Reflection;

namespace ZALVIRIO.SCADA.HDA.Manager
{
    public  class DeviceStateData:ITimeData, IQueryData
    {
        [DbColumn(IsIndex = true)]
        public string ParentPath { get; set; }

        [DbColumn(IsIndex = true)]
        public string Name { get; set; }

        [DbColumn(IsIndex = true)]
        public string Finish { get; set; }

        [DbColumn(IsPrimaryKey = true)]
        public DateTime TimeStamp { get; set; }

        public DateTime EndTimeStamp { get; set; }

        public object Value { get; set; }

        public string MeasurementName { get; set; }

        public virtual object GetPropertyValue(string propertyName)
        {
            // Only names in the switch are mapped. Finish, MeasurementName and any other name fall
            // to the default and return null.
            switch (propertyName)
            {
                case nameof(IStatesDataAccess.ParentPath):
                    return ParentPath;

                case nameof(IStatesDataAccess.Name):
                    return Name;

                case nameof(IStatesDataAccess.TimeStamp):
                    return TimeStamp;

                case nameof(IStatesDataAccess.EndTimeStamp):
                    return EndTimeStamp;

                case nameof(IStatesDataAccess.Value):
                    return Value;
                default :
                    return null;
            }
        }

        public virtual bool SetPropertyValue(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            // Setting uses reflection on the runtime type. An empty name or one with no public
            // property returns false and changes nothing.
            PropertyInfo property = GetType().GetProperty(propertyName);
            if (property == null)
            {
                return false;
            }
            property.GetPropertySetter().Invoke(this, value);
            return true;
        }
    }
}
