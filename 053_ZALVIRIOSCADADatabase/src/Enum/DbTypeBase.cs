/*
 * Abstract base class with a single overridable, settable DbName string for derived classes.
 */
using System;

namespace ZALVIRIO.SCADA.Database.Enum
{
    public abstract class DbTypeBase
    {
        public virtual string DbName { get; set; }
    }

  
}
