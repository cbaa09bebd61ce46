/*
 * Base object that returns resource strings looked up by name or by Guid.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Object
{
    public interface ILanguageObject : IBaseObject
    {
        string GetResourceString(string resourceName);
        string GetResourceString(Guid resourceGuid);
    }
}
