using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.HDA.ExtensionData
{
    /// <summary>
    /// The config's group of extension data items (HDAConfig.ExtionItemGroup). No item type is
    /// in this tree, so Start has nothing to run.
    /// </summary>
    public class ExtionItemGroup : BaseObject
    {
        public void Start()
        {
        }
    }
}
