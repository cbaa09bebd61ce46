/*
 * Builds failed API responses, so callers can return an error with its message in one call.
 */
using ZALVIRIO.SCADA.ApiCommon.Common;
using ZALVIRIO.SCADA.ApiCommon.Info;

namespace ZALVIRIO.SCADA.ApiCommon.Common
{
    public class ApiHelper
    {
        public static ApiResponse ApiErrorInvoke(string message)
        {
            // Data is set to null explicitly, so an error response carries no payload.
            ApiResponse error = new ApiResponse()
            {
                Message = message,
                IsSuccess = false,
                Data = null
            };
            return error;
        }
    }
}
