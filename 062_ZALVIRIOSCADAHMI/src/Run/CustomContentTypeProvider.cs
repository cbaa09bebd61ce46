using Microsoft.AspNetCore.StaticFiles;

namespace ZALVIRIO.SCADA.HMI.Run
{
    /// <summary>
    /// ASP.NET Core form of the provider in StartupServer.cs (Owin, out of the build): .json and
    /// .meta are served as application/json. The base mappings already hold .json, so both are set
    /// through the indexer.
    /// </summary>
    public class CustomContentTypeProvider : FileExtensionContentTypeProvider
    {
        public CustomContentTypeProvider()
        {
            Mappings[".json"] = "application/json";
            Mappings[".meta"] = "application/json";
        }
    }
}
