namespace ZALVIRIO.SCADA.ApiGateway.HMI
{
    using Microsoft.AspNetCore.Builder;
    using ZALVIRIO.SCADA.ApiGateway.Config;

    /// <summary>
    /// Request Url Rewirte中间件.
    /// </summary>
    internal static class RequestUrlRewirteMiddlewareExtensions
    {
        /// <summary>
        /// 启用Request Url Rewirte中间件.
        /// </summary>
        /// <param name="builder">builder.</param>
        /// <returns>app builder.</returns>
        public static IApplicationBuilder UseRequestUrlRewirte(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<RequestUrlRewirteMiddleware>();
        }
    }

    public class RequestUrlRewirteMiddleware
    {
        private readonly Microsoft.AspNetCore.Http.RequestDelegate _next;

        private readonly HMIServerConfig _config;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestUrlRewirteMiddleware"/> class.
        /// </summary>
        /// <param name="next">RequestDelegate.</param>
        /// <param name="config">config.</param>
        public RequestUrlRewirteMiddleware(Microsoft.AspNetCore.Http.RequestDelegate next, HMIServerConfig config)
        {
            _next = next;
            _config = config;
        }

        /// <summary>
        /// 异步执行.
        /// </summary>
        /// <param name="context">context.</param>
        /// <returns> 异步实例.</returns>
        public async System.Threading.Tasks.Task InvokeAsync(Microsoft.AspNetCore.Http.HttpContext context)
        {
            // Whatever this method decides, the request always continues to the next middleware;
            // only its path and status code may change on the way.
            Microsoft.AspNetCore.Http.HttpRequest req = context.Request;
            bool bNextInvoke = true;

            Microsoft.Extensions.Primitives.StringValues headerValues= req.Headers["Accept"];

            if (headerValues.Count > 0)
            {
                if (headerValues != "*/*")
                {
                    string path = req.Path.Value;

                    // Check returns true for paths that must be left alone. Worked example: with
                    // RequestPath "/hmi" and path "/hmi/app/page", Check returns false and the
                    // path becomes "/app/page". The file tested is then the entry assembly's
                    // directory combined with RootDir, with "/app/page" appended.
                    if (!Check(path))
                    {
                        //将path中的前边的文件目录名过滤掉
                        path = "/" + path.Substring(_config.RequestPath.Length).TrimStart('/');
                        //拼接组合后为文件完整路径
                        string filePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), _config.RootDir) + path;

                        // A missing file sends the request to the request path root with status
                        // 200, so the default-file handling downstream serves the configured
                        // default file in place of a 404.
                        if (!System.IO.File.Exists(filePath))
                        {
                            context.Request.Path = _config.RequestPath;
                            context.Response.StatusCode = 200;
                        }
                    }
                }
            }

            if (bNextInvoke)
            {
                await _next.Invoke(context);
            }
        }

        private bool Check(string path)
        {
            HMIServerConfig hmiConfig = _config;

            // With no configuration, nothing is rewritten.
            if (hmiConfig == null) return true;
            
            // The request path itself, and the request path with one trailing slash, are compared
            // case-insensitively and left alone, so the default file is served normally.
            if (hmiConfig.RequestPath.ToLower() == path.ToLower() || (hmiConfig.RequestPath.ToLower() + "/" == path.ToLower())) return true;
 
            // A path that is shorter than the request path, or does not start with it (ignoring
            // case), is outside the HMI area. The prefix test is plain text, so "/hmix" counts as
            // under "/hmi".
            if (hmiConfig.RequestPath.Length > path.Length || !path.StartsWith(hmiConfig.RequestPath, System.StringComparison.OrdinalIgnoreCase)) return true;

            return false;
        }

    }
}
