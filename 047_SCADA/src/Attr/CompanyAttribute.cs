using System;
using System.IO.Ports;

namespace SCADA.Attr
{
    /// <summary>
    /// 设备厂家: the maker a driver class is listed under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CompanyAttribute : Attribute
    {
        public CompanyAttribute(string companyName)
        {
            CompanyName = companyName;
        }

        public string CompanyName { get; }
    }

    /// <summary>
    /// 默认通讯方式: the channel type a driver class opens by default and its default settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class DefaultCommWayAttribute : Attribute
    {
        public DefaultCommWayAttribute(Type commType)
        {
            CommType = commType;
        }

        public Type CommType { get; }

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public string PortName { get; set; }

        public int BaudRate { get; set; } = 9600;

        public int DataBits { get; set; } = 8;

        public Parity Parity { get; set; } = Parity.None;

        public StopBits StopBits { get; set; } = StopBits.One;

        /// <summary>
        /// Whether several devices may share one channel of this type.
        /// </summary>
        public bool CanShare { get; set; } = true;
    }
}
