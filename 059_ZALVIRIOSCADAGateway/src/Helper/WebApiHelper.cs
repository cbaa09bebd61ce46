/*
 * Sends one HTTP request per call to a fixed URI through HttpWebRequest and returns the raw
 * response body as a string. The POST, GET and PUT wrappers all route through Request, which
 * writes a body only for POST: string parameters are sent as-is and other objects are
 * JSON-serialized. Exceptions are logged with a per-call request id and elapsed time, then turned
 * into null. This includes the WebException that GetResponse raises for error status codes. An
 * empty body also yields null.
 */
namespace ZALVIRIO.SCADA.Gateway.Helper
{
    using ZALVIRIO.SCADA.Common.Helper;
    using ZALVIRIO.SCADA.Common.Log;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>
    /// webapi请求帮助类（请求webapi接口的基类）
    /// </summary>
    public class WebApiHelper
    {
        /// <summary>
        /// Set only by the constructors, so every request from one instance targets the same
        /// address.
        /// </summary>
        public Uri Uri { get; private set; }

        public WebApiHelper(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>
        /// An invalid string throws from the Uri constructor here, at construction time rather than
        /// at request time.
        /// </summary>
        public WebApiHelper(string uriString) : this(new Uri(uriString))
        {
        }

        /// <summary>
        /// 公共请求方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="para"></param>
        /// <param name="method"></param>
        /// <param name="contentType">"application/x-www-form-urlencoded"</param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public string Request<T>(object para, string method, string contentType = "application/json", Dictionary<string, string> headers = null)
        {
            // A new request object is created on each call because an HttpWebRequest can be sent
            // only once.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Uri);
            Stopwatch stopwatch = new Stopwatch();
            // The request id appears only in the error log, where it labels a failed call.
            string requestId = Guid.NewGuid().ToString();
            try
            {
                // 设置请求方式
                request.Method = method;

                //设置同一个HTTP版本,防止请求超时（http1.1和http1.0对Keep-Alive实现方式不同）
                request.KeepAlive = false;
                request.ProtocolVersion = HttpVersion.Version11;

                if (headers?.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kv in headers)
                    {
                        // Restricted headers such as Content-Type make Headers.Add throw an
                        // ArgumentException. That exception is caught below and the call returns
                        // null.
                        request.Headers.Add(kv.Key, kv.Value);
                    }
                }
                HttpWebResponse httpWebResponse;
                stopwatch.Start();
                // The method name is compared in uppercase, so "post" also sends a body. GET and
                // PUT never write para, even when it is non-null.
                if (method.ToUpper() == "POST")
                {
                    if (para != null)
                    {
                        request.ContentType = contentType;
                        string? postStr1 = "";//post数据
                        if (para is string paraStr)//如果已经是字符串则直接加入
                        {
                            postStr1 = paraStr;
                        }
                        else//如果参数为非字符串进行序列化
                        {
                            postStr1 = JsonHelper.JsonSerialize(para);
                        }

                        // If serialization returns null, neither ContentLength nor a body is
                        // written.
                        if (postStr1 != null)
                        {
                            byte[] bytes = Encoding.UTF8.GetBytes(postStr1);
                            // ContentLength has to be set before GetRequestStream is opened.
                            request.ContentLength = bytes.Length;
                            using (Stream stream = request.GetRequestStream())
                            {
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                    else
                    {
                        // A POST with no parameter still declares a zero length, because servers
                        // may reject a POST without Content-Length.
                        request.ContentLength = 0;
                    }
                }

                //发送请求
                using (httpWebResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader readerStream = new StreamReader(stream, Encoding.UTF8))
                        {
                            string srcJsonStr = readerStream.ReadToEnd();//包括异常在json字符串中
                            stopwatch.Stop();
                            // An empty body returns null, the same value as a failure, so callers
                            // cannot tell the two apart.
                            if (srcJsonStr?.Length > 0)
                                return srcJsonStr;
                            else
                                return null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                // The parameter is serialized again just for the log message, which records which
                // payload failed.
                Logger.Error($"webapi响应错误, RequestID:{requestId} 错误信息是{ex.Message},\r\n请求信息是{JsonHelper.JsonSerialize(para)} ,耗时 {stopwatch.ElapsedMilliseconds} ms");
                return null;
            }
        }

        public string POST<T>(object para)
        {
            return Request<T>(para, WebRequestMethods.Http.Post);
        }

        public string GET<T>(object para)
        {
            return Request<T>(para, WebRequestMethods.Http.Get);
        }

        public string PUT<T>(object para)
        {
            return Request<T>(para, WebRequestMethods.Http.Put);
        }
    }
}
