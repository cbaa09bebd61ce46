/*
 * Sends JSON POST requests over HTTP and turns each JSON reply into an object of type T. The three
 * Post methods differ only in the URL path they build and in their timeout, and they share one
 * flow: serialize paras with JsonHelper, write the UTF-8 bytes as the body, read the reply through
 * GetResponse, then deserialize it. Any exception is logged as a warning and becomes default(T),
 * so callers cannot tell a failure apart from an empty reply.
 */
using ZALVIRIO.SCADA.ApiCommon;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    class PostHelper
    {
        ILog Logger;
        public PostHelper(ILog log)
        {
            Logger = log;
        }

        public T Post<T>(string service, string methodName, Object paras, string ip = "127.0.0.1", int port = 9003, int timeout = 5000)
        {
            try
            {
                var url = string.Format("http://" + ip + ":" + port + "/apigateway/" + service + "/" + methodName);
                // A null or empty service drops that path segment, giving the same URL the
                // two-argument overload builds.
                if (string.IsNullOrEmpty(service))
                {
                    url = string.Format("http://" + ip + ":" + port + "/apigateway/" + methodName);
                }
                Logger.Info(url);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentType = "application/json";
                // The timeout is in milliseconds, so the default of 5000 allows five seconds.
                request.Timeout = timeout;
                string s = JsonHelper.JsonSerialize(paras);
                byte[] buffer = Encoding.UTF8.GetBytes(s);
                // ContentLength is the UTF-8 byte count rather than the string length, so
                // multibyte characters are counted correctly; "é" is one character but two bytes.
                request.ContentLength = buffer.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(buffer, 0, buffer.Length);
                // Closing the request stream completes the body, which has to happen before the
                // response is requested.
                newStream.Close();

                string Content;
                using (StreamReader streamReader = new StreamReader(GetResponse(request).GetResponseStream()))
                {
                    Content = streamReader.ReadToEnd();
                }
                Logger.Trace("Api Post:" + url);
                var res = JsonHelper.JsonDeserialize<T>(Content);
                return res;
            }
            catch (Exception e)
            {
                // Network errors, timeouts, HTTP error statuses and JSON failures all end here,
                // logging only the message text; the method then returns null for reference types
                // and zero or false for value types.
                Logger.Warn(e.Message);
            }
            return default(T);
        }


        /// <summary>
        /// Follows the same flow as the overload above, but always targets /apigateway/{methodName}
        /// and does not log the URL at Info level before sending.
        /// </summary>
        public T Post<T>(string methodName, Object paras, string ip = "127.0.0.1", int port = 9003, int timeout = 5000)
        {
            try
            {
                var url = string.Format("http://" + ip + ":" + port + "/apigateway/" + methodName);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentType = "application/json";
                request.Timeout = timeout;
                string s = JsonHelper.JsonSerialize(paras);
                byte[] buffer = Encoding.UTF8.GetBytes(s);
                request.ContentLength = buffer.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(buffer, 0, buffer.Length);
                newStream.Close();

                string Content;
                using (StreamReader streamReader = new StreamReader(GetResponse(request).GetResponseStream()))
                {
                    Content = streamReader.ReadToEnd();
                }
                Logger.Trace("Api Post:" + url);
                var res = JsonHelper.JsonDeserialize<T>(Content);
                return res;
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message);
            }
            return default(T);
        }

        /// <summary>
        /// Targets /dataService/webapi/{moduleName}/{methodName}, uses
        /// DefaultPortInfos.DefaultWebApi as its default port and a fixed 5000 ms timeout instead
        /// of a parameter.
        /// </summary>
        public T PostEdge<T>(string moduleName, string methodName, Object paras, string ip = "127.0.0.1", int port = DefaultPortInfos.DefaultWebApi)
        {
            try
            {
                var url = string.Format("http://" + ip + ":" + port + "/dataService/webapi/" + moduleName + "/" + methodName);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "Post";
                request.ContentType = "application/json";
                request.Timeout = 5000;
                string s = JsonHelper.JsonSerialize(paras);
                byte[] buffer = Encoding.UTF8.GetBytes(s);
                request.ContentLength = buffer.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(buffer, 0, buffer.Length);
                newStream.Close();

                string Content;
                using (StreamReader streamReader = new StreamReader(GetResponse(request).GetResponseStream()))
                {
                    Content = streamReader.ReadToEnd();
                }
                Logger.Trace("Api Post:" + url);
                var res = JsonHelper.JsonDeserialize<T>(Content);
                return res;
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message);
            }
            return default(T);
        }

        /// <summary>
        /// An error reply's response is closed before the WebException goes on to the caller.
        /// </summary>
        static WebResponse GetResponse(WebRequest request)
        {
            try
            {
                // GetResponse throws a WebException for non-success HTTP statuses, so error
                // replies arrive in the catch block below.
                return request.GetResponse();
            }
            catch (WebException we)
            {
                if (we.Response != null) we.Response.Close();
                // The bare rethrow keeps the original stack trace, and each Post method's general
                // catch then logs the exception.
                throw;
            }
        }
    }
}
