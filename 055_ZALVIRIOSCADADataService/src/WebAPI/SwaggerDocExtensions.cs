/*
 * Builds the Swagger document from the RPC methods that RpcInvoke.GetAllMethods reports, not from
 * controller routes. Each method becomes one POST path "/dataService/webapi/{tag}/{method}", with
 * the parameter count appended when its group holds more than one method. Each path takes one body
 * parameter, an object array whose description comes from GetMethodSpec, and has a single 200
 * response typed by the method's return type. EnableSwagger2 registers this filter, adds XML
 * comments when the file exists, and injects a stylesheet into the UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Swashbuckle.Application;
using Swashbuckle.Swagger;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    internal partial class MELLARIADocumentFilter : IDocumentFilter
    {
        /// <summary>
        /// 生成数组方法
        /// </summary>
        /// <param name="methodInvokeInfo"></param>
        /// <param name="pairs"></param>
        /// <returns></returns>
        string GenerateArraySpec(MethodInvokeInfo methodInvokeInfo, List<KeyValuePair<string, string>> pairs)
        {
            // Writes one line per parameter pair, preceded by the matching OpenAPI Params text
            // when there is one. For example, pairs (a, int) and (b, string) with Params ["x"]
            // give "[<br>x<br><b>a</b>: int<br><b>b</b>: string<br>]".
            StringBuilder arraySpec = new StringBuilder();
            arraySpec.Append("[");
            arraySpec.Append("<br>");
            int index = 0;
            foreach (var pair in pairs)
            {
                // When Params is null, the lifted comparison with a null int is false, so no
                // description line is written.
                if (methodInvokeInfo.OpenAPI?.Params?.Length >= index + 1)
                {
                    arraySpec.Append($"{methodInvokeInfo.OpenAPI.Params[index]}");
                    arraySpec.Append("<br>");
                }
                arraySpec.Append("<b>" + pair.Key + "</b>" + ": " + pair.Value);
                arraySpec.Append("<br>");
                index++;
            }
            arraySpec.Append("]");
            return arraySpec.ToString();
        }
        /// <summary>
        /// 生成参数方法
        /// </summary>
        /// <param name="methodInvokeInfo"></param>
        /// <param name="schemaRegistry"></param>
        /// <returns></returns>
        private Parameter CreateParameter(MethodInvokeInfo methodInvokeInfo, SchemaRegistry schemaRegistry)
        {
            // All arguments go in the body as one parameter named "value" with an object-array
            // schema.
            Parameter p = new Parameter() { @in = "body", name = "value" };
            Schema schema = schemaRegistry.GetOrRegister(typeof(object[]));
            p.schema = schema;
            p.description = GetMethodSpec(methodInvokeInfo, schemaRegistry);
            return p;
        }
        /// <summary>
        /// 生成返回值方法
        /// </summary>
        /// <param name="methodInvokeInfo"></param>
        /// <param name="schemaRegistry"></param>
        /// <returns></returns>
        private Dictionary<string, Response> CreateResponse(MethodInvokeInfo methodInvokeInfo, SchemaRegistry schemaRegistry)
        {
            // Only "200" is documented; its description is null when the method has no OpenAPI
            // info.
            Dictionary<string, Response> response = new Dictionary<string, Response> { { "200", new Response() { description = methodInvokeInfo.OpenAPI?.Returns, schema = schemaRegistry.GetOrRegister(methodInvokeInfo.MethodInfo.ReturnType) } } };
            return response;
        }
        public void Apply(SwaggerDocument swaggerDoc, SchemaRegistry schemaRegistry, System.Web.Http.Description.IApiExplorer apiExplorer)
        {
            var list = RpcInvoke.GetAllMethods().ToList();
            foreach (var methods in list)
            {
                var count = methods.Count();
                foreach (var item in methods)
                {
                    // Precondition: every ExecObj implements IBaseObject. A trailing "command" of
                    // any case is stripped, so "DeviceCommand" becomes the tag "Device".
                    var tagName = ((IBaseObject)item.ExecObj).Name;
                    tagName = tagName.EndsWith("command", System.StringComparison.OrdinalIgnoreCase) ? tagName.Substring(0, tagName.Length - 7) : tagName;
                    string operationId = "/dataService/webapi/" + tagName + "/" + item.MethodInfo.Name;
                    // When the group holds more than one method, the parameter count keeps the
                    // paths apart; for example, Read(a) and Read(a, b) become ".../Read/1" and
                    // ".../Read/2".
                    if (count > 1)
                    {
                        operationId += "/" + item.MethodInfo.GetParameters().Length;
                    }
                    // A second method mapping to the same path, such as two overloads with equal
                    // parameter counts, is logged and left out of the document.
                    if (!swaggerDoc.paths.ContainsKey(operationId))
                    {
                        Operation operation;
                        operation = new Operation
                        {
                            tags = new[] { tagName },
                            operationId = operationId,
                            summary = item.OpenAPI?.Summary,
                            produces = new string[] { },
                            consumes = Helper.GetRpcSupportContentTypes(),
                            parameters = new List<Parameter> { CreateParameter(item, schemaRegistry) },
                            responses = CreateResponse(item, schemaRegistry)
                        };
                        swaggerDoc.paths.Add(operationId,
                            new PathItem
                            {
                                post = operation
                            }
                            );
                    }
                    else
                    {
                        Logger.Warn("不能添加相同的映射对象 " + operationId);
                    }
                }
            }
        }
        /// <summary>
        /// Serializes contracts without any property named "vendorExtensions".
        /// </summary>
        public class SchemaSerialResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(p => p.PropertyName != "vendorExtensions").ToList();
            }
        }
    }
    public static class Swagger2Extensions
    {
        public static void EnableSwagger2(this HttpConfiguration httpConfig)
        {
            //路由规则注册
            httpConfig.EnableSwagger(c =>
            {
                // The XML comment file is included only if it exists, so a missing file does not
                // stop Swagger from being enabled.
                string xmlPath = Helper.GetXmlCommentFile();
                if (File.Exists(xmlPath))
                {
                    c.IncludeXmlComments(xmlPath);
                }
                c.PrettyPrint();
                c.SingleApiVersion("v1", "MELLARIA");
                c.DocumentFilter<MELLARIADocumentFilter>();
                // The provider function returns the default provider unchanged.
                c.CustomProvider((defaultProvider) => defaultProvider);
            })
            .EnableSwaggerUi(c =>
            {
                // A stylesheet that fails to load is only logged; the Swagger UI is still enabled
                // without it.
                try
                {
                    //注入自定义Css
                    c.InjectStylesheet(Assembly.GetExecutingAssembly(), "ZALVIRIO.SCADA.DataService.WebAPI.Swashbuckle.css");
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });
        }
    }
}
