/*
 * Lets an implementer expose Parent narrowed to T, which must be an IBaseObject.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Object
{
    public interface IParent<T> where T:IBaseObject
    {
        new T Parent { get; set; }
    }
}
