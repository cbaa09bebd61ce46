/*
 * A name-keyed child collection that is also a base object with change notifications. The generic
 * form hides the indexer, GetValues and GetChildObject so they return T, which must be an
 * IBaseObject.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Collection
{
    public interface IObjCollection: IBaseObject, ICollectionNotify
    {
        List<string> GetKeys();

        List<IBaseObject> GetValues();

        IBaseObject GetChildObject(string name);

        new IBaseObject this[string name] { get; }
    }

    public interface IObjCollection<T>: IObjCollection where T :IBaseObject
    {
        new T this[string name] { get; }

        new List<T> GetValues();

        new T GetChildObject(string name);
    }
}
