/*
 * Declares the contract for cached items that are keyed by equipment code.
 */
namespace ZALVIRIO.SCADA.Recipe.CacheManager
{
    interface IItem
    {
        /// <summary>
        /// 设备号
        /// </summary>
        string EquipmentCode { get; set; }
    }
}
