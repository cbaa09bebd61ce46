/*
 * Result envelope for API calls: success flag, message and payload.
 */
namespace ZALVIRIO.EdgeGateway
{
    public class ApiResponse
    {
        public string Message { get; set; }

        public bool IsSuccess { get; set; }

        public object Data { get; set; }
    }
}
