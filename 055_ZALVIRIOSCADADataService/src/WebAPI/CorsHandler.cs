/*
 * Web API message handler that applies a CSRF token check and CORS headers. A GET, PUT, DELETE or
 * POST request that carries the token header has it validated before anything else. An OPTIONS
 * request with an Origin header is answered at once with 200 and the requested origin, method and
 * headers echoed back, without passing further down the pipeline. Other requests with an Origin
 * header pass through and get Access-Control-Allow-Origin added to the response; requests without
 * Origin pass through unchanged.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class CorsHandler : DelegatingHandler
    {
        private const string Origin = "Origin";
        private const string AccessControlRequestMethod = "Access-Control-Request-Method";
        private const string AccessControlRequestHeaders = "Access-Control-Request-Headers";
        private const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";
        private const string AccessControlAllowMethods = "Access-Control-Allow-Methods";
        private const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            bool isCorsRequest = request.Headers.Contains(Origin);
            bool isPreflightRequest = request.Method == HttpMethod.Options;

            //检查CSRFToken
            if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Put || request.Method == HttpMethod.Delete || request.Method == HttpMethod.Post)
            {
                // The check runs synchronously before any CORS handling, so a failed validation
                // throws out of SendAsync instead of returning a response.
                ValidateRequestHeader(request);
            }

            if (isCorsRequest)
            {
                if (isPreflightRequest)
                {
                    // The preflight response is built here, so OPTIONS requests with an Origin
                    // header never reach the inner handler.
                    return Task.Factory.StartNew(() =>
                    {
                        var response = new HttpResponseMessage(HttpStatusCode.OK);
                        // Every Origin value is echoed as the allowed origin.
                        response.Headers.Add(AccessControlAllowOrigin, request.Headers.GetValues(Origin));

                        // HttpHeaders.GetValues throws when the header is missing, so a preflight
                        // without Access-Control-Request-Method faults the returned task.
                        var accessControlRequestMethod = request.Headers.GetValues(AccessControlRequestMethod).First();
                        if (accessControlRequestMethod != null)
                        {
                            response.Headers.Add(AccessControlAllowMethods, accessControlRequestMethod);
                        }

                        // Only the first value of Access-Control-Request-Headers is used,
                        // unchanged; if it is absent or empty, no Allow-Headers header is added.
                        var requestedHeaders = request.Headers.TryGetValues(AccessControlRequestHeaders, out var requestHeaderValues) ? string.Join(", ", requestHeaderValues.First()) : null;
                        if (!string.IsNullOrEmpty(requestedHeaders))
                        {
                            response.Headers.Add(AccessControlAllowHeaders, requestedHeaders);
                        }
                        //检查CSRFToken
                        if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Put || request.Method == HttpMethod.Delete)
                        {
                            ValidateRequestHeader(request);
                        }
                        return response;
                    }, cancellationToken);
                }
                else
                {
                    // After the inner handler responds, the first Origin value is added as the
                    // allowed origin.
                    return base.SendAsync(request, cancellationToken).ContinueWith(t =>
                    {
                        HttpResponseMessage resp = t.Result;
                        resp.Headers.Add(AccessControlAllowOrigin, request.Headers.GetValues(Origin).First());
                        return resp;
                    }, cancellationToken);
                }
            }
            else
            {
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Expects a header value of the form "cookieToken:formToken", so "abc:def" gives "abc" and
        /// "def". A value with no colon or more than one leaves both tokens empty. Requests without
        /// the header are not checked here.
        /// </summary>
        private void ValidateRequestHeader(HttpRequestMessage request)
        {
            string cookieToken = "";
            string headerToken = "";


            if (request.Headers.TryGetValues("A2D-CSRFToken", out var tokens))
            {
                var tokenarray = tokens.First().Split(':');
                if (tokenarray.Length == 2)
                {
                    cookieToken = tokenarray[0].Trim();
                    headerToken = tokenarray[1].Trim();
                }

                // AntiForgery.Validate throws when the pair fails validation, and the exception
                // propagates to the caller of SendAsync.
                System.Web.Helpers.AntiForgery.Validate(cookieToken, headerToken);
            }
        }
    }
}
