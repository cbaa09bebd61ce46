using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// One network card as GetNetworkInfo reports it and SetIp takes it back (EditIpv4 is the new
    /// address of the card now at Ipv4).
    /// </summary>
    public class NetworkInfo
    {
        /// <summary>
        /// NetworkMessage.Success, or Failed when no card was found.
        /// </summary>
        public string Message { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string PhysicalAddress { get; set; }

        public string Status { get; set; }

        public string Ipv4 { get; set; }

        public string EditIpv4 { get; set; }

        public string SubnetMask { get; set; }

        public string Ipv6 { get; set; }

        public string GatewayAddresses { get; set; }

        public bool IsDHCP { get; set; }

        public bool DnsAuto { get; set; }

        public List<string> Dns { get; set; } = new List<string>();
    }
}
