/*
 * Enable flag, IP and port that every config section derived from BaseConfig inherits, also
 * exposed through IBaseConfig.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public interface IBaseConfig
    {
        bool Enable { get; set; }

        int Port { get; set; }

        string Ip { get; set; }
    }

    public abstract class BaseConfig : IBaseConfig
    {
        public bool Enable { get; set; }

        public int Port { get; set; }

        public string Ip { get; set; }
    }
}
