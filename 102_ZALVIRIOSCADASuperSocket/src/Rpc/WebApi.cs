using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.SuperSocket.Rpc
{
    /// <summary>
    /// Calls one HTTP URL with a JSON body and reads the JSON answer into a Response.
    /// </summary>
    public class WebApi
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        public string Url { get; }

        public WebApi(string url)
        {
            Url = url;
        }

        public Response<T> GET<T>(Dictionary<string, string> headers)
        {
            return Request<T>("GET", null, headers);
        }

        public Response<object> POST(object body, Dictionary<string, string> headers = null)
        {
            return Request<object>("POST", body, headers);
        }

        /// <summary>
        /// Sends the body as JSON with the given method (POST when none is given). IsSuccess
        /// follows the HTTP status; Data is the answer read as T, also on a failure status when
        /// the answer can be read so.
        /// </summary>
        public Response<T> Request<T>(string method, object body, Dictionary<string, string> headers)
        {
            var response = new Response<T>();
            try
            {
                var httpMethod = new HttpMethod(string.IsNullOrEmpty(method) ? "POST" : method.ToUpperInvariant());
                using (var request = new HttpRequestMessage(httpMethod, Url))
                {
                    if (headers != null)
                    {
                        foreach (var header in headers)
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    if (body != null && httpMethod != HttpMethod.Get)
                    {
                        request.Content = new StringContent(JsonHelper.JsonSerialize(body), Encoding.UTF8, "application/json");
                    }

                    using (var httpResponse = HttpClient.Send(request))
                    {
                        var text = httpResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        try
                        {
                            response.Data = typeof(T) == typeof(string) ? (T)(object)text : JsonHelper.JsonDeserialize<T>(text);
                        }
                        catch (JsonException) when (!httpResponse.IsSuccessStatusCode)
                        {
                        }

                        if (!httpResponse.IsSuccessStatusCode)
                        {
                            response.Error = new Error($"{(int)httpResponse.StatusCode} {httpResponse.ReasonPhrase}", (int)httpResponse.StatusCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                response.Error = new Error(ex.Message);
            }
            return response;
        }
    }
}
