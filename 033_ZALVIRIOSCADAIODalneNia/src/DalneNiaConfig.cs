/*
 * Holds DalneNiaDevice's protocol settings: the one-byte DeviceNo that becomes the address byte of
 * its read request, plus a ClassType string whose setter discards input.
 */
namespace ZALVIRIO.SCADA.IO.DalneNia
{
    using ZALVIRIO.SCADA.IOCore.Device;

    public class DalneNiaConfig : ProtocolConfig
    {
        public override string ClassType
        {
            get => typeof(DalneNiaConfig).FullName + "," + typeof(DalneNiaConfig).Assembly.ManifestModule.Name;
            set
            {

            }
        }

        /// <summary>
        /// 设备编号
        /// </summary>
        public byte DeviceNo { get; set; }
        public override string ToString()
        {
            return string.Format("{0}", DeviceNo);
        }
    }
}
