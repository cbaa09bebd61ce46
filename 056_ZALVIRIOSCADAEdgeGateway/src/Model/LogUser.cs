namespace ZALVIRIO.SCADA.EdgeGateway.Model
{
    /// <summary>
    /// Login body for a service node (POST /apigateway/Login).
    /// </summary>
    public class LogUser
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
