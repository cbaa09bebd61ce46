/*
 * Formats one request line: "REQ_", the four-digit index, the request type name and, except for
 * CONNECT, the quoted job file path with a closing semicolon.
 */
namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    internal class Eu63Req
    {
        private Eu63RequestType EU63RequestType { get; set; }
        private int RequestIndex { get; set; }
        private string JobFilePath { get; set; }

        public Eu63Req(int requestIndex, Eu63RequestType requestType, string jobFilePath)
        {
            this.RequestIndex = requestIndex;
            this.EU63RequestType = requestType;
            this.JobFilePath = jobFilePath;
        }

        public override string ToString()
        {
            if (EU63RequestType == Eu63RequestType.CONNECT)
            {
                // Index 3 with CONNECT gives "REQ_0003 CONNECT;", and the job file path is
                // ignored.
                return string.Format("REQ_{0} {1};", this.RequestIndex.ToString("D4"), this.EU63RequestType);
            }
            // The enum value prints as its name, and the path is wrapped in double quotes without
            // escaping.
            return string.Format("REQ_{0} {1} \"{2}\";", this.RequestIndex.ToString("D4"), this.EU63RequestType, this.JobFilePath);
        }
    }
}
