/*
 * A module-level subscribe source. IsEmpty is always false, so it never makes a DataSource empty.
 */
namespace ZALVIRIO.SCADA.HDA
{
    /// <summary>
    /// 按照模块维度订阅
    /// </summary>
    public class ModuleSubscribeSource : SubscribeSource
    {
        public override string ClassType { get { return nameof(ModuleSubscribeSource); } }

        public override bool IsEmpty()
        {
            return false;
        }
    }
}
