using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Threading.Tasks;


namespace ZALVIRIO.SCADA.HMI.Middleware
{

    internal static class RequestUrlRewirteMiddlewareExtensions
    {
        /// <summary>
        /// Registered before the file server so that the file server sees the rewritten path.
        /// </summary>
        public static IApplicationBuilder UseRequestUrlRewirte(this IApplicationBuilder builder)
        {
          
            return builder.UseMiddleware<RequestUrlRewirteMiddleware>();
        }
    }

    public class RequestUrlRewirteMiddleware
    {
        private readonly RequestDelegate _next;
        private HMIServerConfig _config { get; set; }
        public RequestUrlRewirteMiddleware(RequestDelegate next, HMIServerConfig config)
        {
            _next = next;
            _config = config;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var req = context.Request;
            bool calling = true;
            if (req.Headers["Accept"] != "*/*")
            {
                var path = req.Path.Value;
                if (!Check(path))
                {
                    var tempConf = _config;
                    // With RequestPath "/hmi" and a request for "/hmi/app/page", the prefix is cut
                    // and the leading slashes are reduced to one, giving "/app/page". That string
                    // is appended to the root directory to test whether a real file exists.
                    path = "/" + path.Substring(tempConf.RequestPath.Length).TrimStart('/');
                    var newPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, tempConf.RootDir) + path;
                    if (!System.IO.File.Exists(newPath))
                    {
                        context.Request.Path = _config.RequestPath;
                        context.Response.StatusCode = 200;
                    }
                }
            }
            if (calling)
            {
                await _next(context);
            }
        }
        /// <summary>
        /// Returns true when the path must be left alone: there is no config, the path is
        /// RequestPath itself with or without a trailing slash, or the path is not under
        /// RequestPath. All comparisons ignore case.
        /// </summary>
        private bool Check(string path)
        {
            var tempConf = _config;
            if (tempConf == null)
            {
                return true;
            }
            if (tempConf.RequestPath.ToLower() == path.ToLower() || tempConf.RequestPath.ToLower() + "/" == path.ToLower())
            {
                return true;
            }
            if (tempConf.RequestPath.Length > path.Length || !path.StartsWith(tempConf.RequestPath, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
    }
}
