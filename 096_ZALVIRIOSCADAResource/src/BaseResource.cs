using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     资源组基类 (a named collection of resources, e.g. SMSResourceGroup)
    /// </summary>
    public abstract class BaseResource : BaseObjCollection<IBaseObject>
    {
    }
}
