using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace ZALVIRIO.SCADA.InfluxDB.Utilities
{
    /// <summary>
    /// Status and body of one HTTP call to the server. Success needs a 2xx status and no "error"
    /// in the JSON body, since InfluxDB answers a failed statement with 200 and an error field.
    /// </summary>
    public class InfluxDbApiResponse
    {
        public HttpStatusCode StatusCode { get; }

        public string Body { get; }

        public bool Success { get; }

        public InfluxDbApiResponse(HttpStatusCode statusCode, string body)
        {
            StatusCode = statusCode;
            Body = body;
            Success = (int)statusCode >= 200 && (int)statusCode < 300 && !HasError(body);
        }

        public T ReadAs<T>()
        {
            return JsonConvert.DeserializeObject<T>(Body);
        }

        private static bool HasError(string body)
        {
            if (string.IsNullOrWhiteSpace(body) || !body.TrimStart().StartsWith("{"))
            {
                return false;
            }
            try
            {
                var json = JObject.Parse(body);
                return json["error"] != null || (json["results"] is JArray results && results.Any(r => r["error"] != null));
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }

    public class InfluxDbApiException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public string ResponseBody { get; }

        public InfluxDbApiException(HttpStatusCode statusCode, string responseBody)
            : base($"InfluxDb API responded with status code={statusCode}, response={responseBody}")
        {
            StatusCode = statusCode;
            ResponseBody = responseBody;
        }
    }

    public delegate void ApiResponseErrorHandlingDelegate(InfluxDbApiResponse response);

    public static class ApiResponseErrorHandleFactory
    {
        /// <summary>
        /// A server fault (5xx) is raised as InfluxDbApiException; a refused request (4xx) or a
        /// statement error comes back as a response whose Success is false.
        /// </summary>
        public static ApiResponseErrorHandlingDelegate DefaultHandler => response =>
        {
            if ((int)response.StatusCode >= 500)
            {
                throw new InfluxDbApiException(response.StatusCode, response.Body);
            }
        };
    }

    public class Pong
    {
        public bool Success { get; set; }

        public string Version { get; set; }

        public TimeSpan ResponseTime { get; set; }
    }

    public static class Validate
    {
        public static void NotNull(object value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
        }
    }
}
