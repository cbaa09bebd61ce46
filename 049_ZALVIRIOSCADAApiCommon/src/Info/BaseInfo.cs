/*
 * Base for info records, giving each one a Name and implementing IData.
 */
namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class BaseInfo : IData
    {
        public string Name { get; set; }

        public BaseInfo()
        {
        }
    }
}
