/*
 * Adds a Swagger path for each RPC method that carries an APIAttribute, so the RPC calls appear in
 * the OpenAPI document. Apply reads the grouped methods from RpcInvoke.GetAllMethods, builds each
 * path from the module and method names, and gives it a single POST operation. That operation
 * pairs a request body with a 200 response. The request body's schema is a positional array of
 * arguments, and its description lists each parameter's schema as a Markdown list. The response
 * schema comes from the method's return type. All schemas go through the context's schema
 * generator, which registers them in the shared schema repository.
 */
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Writers;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class MELLARIACoreDocumentFilter : IDocumentFilter
    {
        /// <summary>
        /// 根据 返回类型构造 响应模型
        /// </summary>
        private OpenApiResponses GenerateResponses(MethodInvokeInfo methodInvokeInfo, DocumentFilterContext context)
        {
            // Schema generation can throw for return types the generator cannot describe, so the
            // failure is caught here instead of aborting the whole document.
            try
            {
                // 构造响应模型
                OpenApiResponse responses = new OpenApiResponse
                {
                    Description = methodInvokeInfo.OpenAPI?.Returns,
                    Content = Helper.GetRpcSupportContentTypes().ToDictionary(contentType => contentType, contentType => new OpenApiMediaType()
                    { Schema = context.SchemaGenerator.GenerateSchema(methodInvokeInfo.MethodInfo.ReturnType, context.SchemaRepository) }),
                };
                // Only the success code is documented; error results are not described as separate
                // responses.
                return new OpenApiResponses() { { "200", responses } };
            }
            catch (Exception ex)
            {
                // On failure the exception and the offending return type's name go to the console,
                // and the operation is left with no Responses.
                Console.WriteLine(ex.ToString());
                Console.WriteLine(methodInvokeInfo.MethodInfo.ReturnType.FullName);
                return null;
            }

        }

        /// <summary>
        /// 对象序列化
        /// </summary>
        private OpenApiRequestBody GenerateRequestBody(MethodInvokeInfo methodInvokeInfo, DocumentFilterContext context)
        {
            // The body schema is always object[] because arguments are posted as a positional JSON
            // array, not as named fields. Per-parameter types therefore appear only in the
            // Markdown description.
            return new OpenApiRequestBody
            {
                Content = Helper.GetRpcSupportContentTypes().ToDictionary(contentType => contentType, contentType => new OpenApiMediaType()
                { Schema = context.SchemaGenerator.GenerateSchema(typeof(object[]), context.SchemaRepository) }),
                Required = false,
                Description = GenerateRequestBodyMdDesc(methodInvokeInfo, context)
            };
        }

        private string Serial(OpenApiSchema schema)
        {
            // Renders the schema as OpenAPI v3 JSON text with invariant culture, so it can be
            // embedded in a description string.
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                var jsonWriter = new OpenApiJsonWriter(stringWriter);

                schema.SerializeAsV3(jsonWriter);
                return stringWriter.ToString();
            }

        }

        /// <summary>
        /// 生产MD文档
        /// </summary>
        /// <param name="methodInvokeInfo"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private string GenerateRequestBodyMdDesc(MethodInvokeInfo methodInvokeInfo, DocumentFilterContext context)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < methodInvokeInfo.MethodInfo.GetParameters().Length; i++)
            {
                string paraDesc = null;
                // A description is looked up by position. When Params is null or shorter than the
                // parameter list, the remaining parameters get no description text.
                if (methodInvokeInfo.OpenAPI?.Params?.Length >= i + 1)
                {
                    paraDesc = methodInvokeInfo.OpenAPI.Params[i];
                }
                var info = methodInvokeInfo.MethodInfo.GetParameters()[i];
                var schema = context.SchemaGenerator.GenerateSchema(info.ParameterType, context.SchemaRepository);
                // Each line reads, for example, "1. id: {schema json} the tag id". The numbering
                // starts at 1, matching the array position the caller must use.
                builder.Append($"{i + 1}. {info.Name}: {Serial(schema)} {paraDesc}");
                builder.Append("\n");
            }

            return builder.ToString();

        }

        /// <summary>
        /// 各个方法的Get POST操作
        /// </summary>
        private OpenApiOperation GenerateOperation(string tagName, MethodInvokeInfo methodInvokeInfo, DocumentFilterContext context)
        {
            // The method's summary is used twice: once as the operation description and once as
            // the path summary in Apply.
            return new OpenApiOperation
            {
                Description = methodInvokeInfo.OpenAPI?.Summary,
                Tags = new List<OpenApiTag> { new OpenApiTag() { Name = tagName } },
                RequestBody = GenerateRequestBody(methodInvokeInfo, context),
                Responses = GenerateResponses(methodInvokeInfo, context)
            };
        }

        /// <summary>
        /// 生产SwaggerDoc
        /// </summary>
        /// <param name="swaggerDoc"></param>
        /// <param name="context"></param>
        public void Apply(OpenApiDocument swaggerDoc, DocumentFilterContext context)
        {
            // Each group holds the overloads that share one module and method name, as grouped by
            // RpcInvoke.CreateCache.
            foreach (var item in RpcInvoke.GetAllMethods())
            {
                // The group size decides whether overloads need the argument count in their path
                // to stay distinct.
                var gCountLen = item.Count();
                foreach (var method in item)
                {
                    var tn = method.ExecObj.Name;
                    // Strips a trailing "command" in any letter case (7 characters). For example,
                    // "TagCommand" becomes "Tag", giving "/dataService/webapi/Tag/GetValue". The
                    // stripped name also becomes the operation's tag.
                    tn = tn.EndsWith("command", StringComparison.OrdinalIgnoreCase) ? tn.Substring(0, tn.Length - 7) : tn;
                    var path =
                        $"/dataService/webapi/{tn}/{method.MethodInfo.Name}";
                    // With two overloads taking 1 and 2 arguments, the paths become
                    // ".../GetValue/1" and ".../GetValue/2".
                    if (gCountLen > 1)
                    {
                        path += "/" + method.MethodInfo.GetParameters().Length.ToString();
                    }

                    // Two entries can still produce one path, for instance overloads with equal
                    // argument counts. The first one added is kept.
                    if (!swaggerDoc.Paths.ContainsKey(path))
                    {

                        swaggerDoc.Paths.Add(path, new OpenApiPathItem()
                        {
                            Summary = method.OpenAPI?.Summary,
                            Operations = new Dictionary<OperationType, OpenApiOperation> {
                             { OperationType.Post, GenerateOperation(tn, method, context) }
                        }
                        });
                    }
                    else
                    {
                        // The later duplicate is not documented; only a warning is logged.
                        Logger.Warn($"不能添加相同的映射对象 " + path);
                    }

                }
            }
        }
    }
}
