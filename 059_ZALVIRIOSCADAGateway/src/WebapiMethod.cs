/*
 * Carries an RPC call to an HTTP endpoint built from Host and Url and returns the outcome as a
 * Response<object>. Invoke runs the HTTP request on a task and waits up to 10 seconds for it. If
 * the signal does not arrive in time or no result was set, it returns a failed Response carrying
 * the request id.
 */
using ZALVIRIO.SCADA.Gateway;
using ZALVIRIO.SCADA.SuperSocket.Rpc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.Gateway
{
    public class WebapiMethod : IRemoteMethod
    {
        public string Host { get; set; }

        public string Url { get; set; }

        public string? HttpMethod { get; set; }

        public string? MethodName { get; set; }

        [return: MaybeNull]
        public object Invoke(RpcRequest request)
        {
            // The task writes this result and then signals the waiter. The calling thread reads
            // the result only after the wait.
            Response<object> retVal = null;
            AutoResetEvent waiter = new AutoResetEvent(false);

            Task.Factory.StartNew(() =>
            {
                WebApi webApi = new(Host+"/"+Url);

                // For "RpcInvoke" the whole RpcRequest is sent as the body. A successful reply
                // wraps p.Data in a new Response, while a failure returns the reply's Data itself
                // as the result.
                if (MethodName == "RpcInvoke")
                {
                    var p = webApi.Request<Response<object>>(this.HttpMethod ?? "", request, request.RpcPara.Headers);
                    if (p.IsSuccess)
                    {
                        retVal = new Response<object>(p.Data);
                    }
                    else
                    {
                        retVal = p.Data;
                    }
                }
                else
                {
                    // A GET whose first parameter is non-null appends that parameter as the query
                    // string. For example, Host "h", Url "api/x" and parameter "id=5" give
                    // "h/api/x?id=5".
                    if (this.HttpMethod.ToUpper() == "GET")
                    {
                        if (request.RpcPara?.Paras?[0] != null)
                        {
                            var p1 = new WebApi($"{Host}/{Url}?{request.RpcPara?.Paras?[0]}");
                            var p = p1.Request<object>(this.HttpMethod ?? "", null, request.RpcPara.Headers);
                            if (p.IsSuccess)
                            {
                                retVal = new Response<object>() { Data = p.Data };
                            }
                            else
                            {
                                retVal = p;
                            }

                            waiter.Set();
                            return;
                        }
                    }
                    // Other calls send the first element of Paras as the request body.
                    var p2 = webApi.Request<object>(this.HttpMethod ?? "", ((Array)request.RpcPara.Paras)?.GetValue(0), request.RpcPara.Headers);
                    if (p2.IsSuccess)
                    {
                        retVal = new Response<object>() { Data = p2.Data };
                    }
                    else
                    {
                        retVal = p2;
                    }
                }

                waiter.Set();
            });

            // If the task throws before Set, the event is never signalled, and the caller gets the
            // timeout response after 10 seconds.
            if (waiter.WaitOne(10000) && null != retVal)
            {
                return retVal;
            }


            return new Response<object>
            {
                IsSuccess = false,
                RequestId = request.RequestId,
                Error = new SuperSocket.Error("WebApi Request Timeout")
            };
        }
    }
}
