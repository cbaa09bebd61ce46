/*
 * Holds the settings that identify an OPC DA server and turns them into a short display string.
 */
namespace SCADA.OpcDa
{
    using System;

    public class OpcDaConfig
    {
        public string ServerHost { get; set; }

        public string Name { get; set; }

        public Guid CLSID { get; set; }

        public string ProgramId { get; set; }

        public override string ToString()
        {
            // With both host and program id set, the text is "Name,ServerHost"; with only
            // ProgramId it shows the name, with only ServerHost it shows the host, and with
            // neither it returns null.
            if (string.IsNullOrEmpty(ServerHost) || string.IsNullOrEmpty(ProgramId))
            {
                if (string.IsNullOrEmpty(ServerHost) && !string.IsNullOrEmpty(ProgramId))
                {
                    return "服务器名:" + Name;
                }
                else if (string.IsNullOrEmpty(ProgramId) && !string.IsNullOrEmpty(ServerHost))
                {
                    return "IP: " + ServerHost;
                }
                else
                {
                    return null;
                }
            }
            return (Name + "," + ServerHost);
        }
    }
}
