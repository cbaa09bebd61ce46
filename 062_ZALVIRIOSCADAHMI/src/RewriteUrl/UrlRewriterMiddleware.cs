/*
 * Adds URL rewriting to an OWIN pipeline. Each extension overload wraps its rules and server
 * config in UrlRewriterOptions and registers UrlRewriterMiddleware by type. OWIN then constructs
 * the middleware with the next component and those options.
 */
using Microsoft.Owin;
using Owin;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.HMI.RewriteUrl
{
    using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

    /// <summary>
    /// app中间件方法
    /// </summary>
    internal static class UrlRewriterExtensions
    {
        public static IAppBuilder UrlRewriter(this IAppBuilder builder, UrlRewriterOptions options)
        {
            return builder.Use(typeof(UrlRewriterMiddleware), options);
        }

        public static IAppBuilder UrlRewriter(this IAppBuilder builder, string[] rules, HMIServerConfig config)
        {
            return builder.Use(typeof(UrlRewriterMiddleware), new UrlRewriterOptions(rules, config));
        }
        /// <summary>
        /// Single-rule shortcut used by StartupServer; the rule becomes a one-element array.
        /// </summary>
        public static IAppBuilder UrlRewriter(this IAppBuilder builder, string rule, HMIServerConfig config)
        {
            return builder.Use(typeof(UrlRewriterMiddleware), new UrlRewriterOptions(new string[] { rule }, config));
        }
    }

    /// <summary>
    /// 配置信息
    /// </summary>
    public class UrlRewriterOptions
    {
        /// <summary>
        /// Default options carry an empty rule array rather than null, and no config.
        /// </summary>
        public UrlRewriterOptions() : this(new string[0], null)
        {
        }

        public UrlRewriterOptions(string[] rewriteRules, HMIServerConfig config)
        {
            RewriteRules = rewriteRules;
            Config = config;
        }

        /// <summary>
        /// Rules are fixed at construction; only Config can be replaced later.
        /// </summary>
        public string[] RewriteRules { get; private set; }
        public HMIServerConfig Config { get; set; }
    }
}
