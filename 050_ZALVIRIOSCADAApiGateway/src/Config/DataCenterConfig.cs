/*
 * Data center connection settings: the shared endpoint fields plus a cache path and credentials.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class DataCenterConfig : BaseConfig
    {
        public string CachePath { get; set; }

        public string UserName { get; set; }

        public string Psw { get; set; }
    }
}
