/*
 * Base for time-stamped data whose read and write by property name go through the same dynamic
 * extension helpers BaseObject uses.
 */
using System;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;

namespace ZALVIRIO.SCADA.Common.Object
{
    public abstract class BaseTimeData : ITimeData
    {


        public  virtual DateTime TimeStamp { set; get; }

        public  virtual object GetPropertyValue(string propertyName)
        {
            return DynamicEmitCallsExtensions.GetPropertyValueExtension(this, propertyName);
        }

        public  virtual bool SetPropertyValue(string propertyName, object value)
        {
            return DynamicEmitCallsExtensions.SetPropertyValueExtension(this, propertyName, value);
        }
    }
}
