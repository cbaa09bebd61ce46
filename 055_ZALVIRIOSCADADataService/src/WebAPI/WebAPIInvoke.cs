/*
 * Executes a remote call described by an InvokeMessage against one of the project's command
 * objects, chosen by MethodType. The method is found by reflection from its name and argument
 * count, and the result is written back into the same message object as JSON. A typed wrapper
 * turns that result back into a value.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class WebAPIInvoke
    {
        public InvokeMessage Invoke(InvokeMessage msg)
        {
            // 找到
            var exemethodContainer = GetMethodType(msg.MethodType);//根据不同的类型判断调用的目标类型
            // A missing permission command object is reported as success with a fixed message; any
            // other missing target is a failure.
            if (exemethodContainer == null)
            {
                //权限验证用户名或密码错误返回特殊值
                if (msg.MethodType == MethodType.Permission)
                {
                    msg.ReturnBody = JsonHelper.JsonSerialize(new InvokeResult() { IsSuccess = true, Message = "No Permission Mould" });
                    return msg;
                }
                msg.IsSuccess = false;
                msg.ErrorMsg = "MethodType is null";
                return msg;
            }

            var type = exemethodContainer.GetType();
            try
            {
                // Takes the first public method, in GetMethods order, whose name and parameter
                // count match; same-count overloads are not told apart.
                foreach (var methodInfo in type.GetMethods())
                {
                    if (!Equals(msg.MethodName, methodInfo.Name) ||
                        methodInfo.GetParameters().Length != ((object[])msg.Paras).Length)
                        continue;
                    var testMethod = DynamicEmitCalls.GetMethodInvoker(methodInfo);
                    var paras = methodInfo.GetParameters();
                    for (int i = 0; i < paras.Length; i++)
                    {
                        var tp = paras[i].ParameterType;
                        // An argument whose runtime type differs from its parameter's is
                        // round-tripped through JSON into that type and written back into
                        // msg.Paras; for example, a long 5 for an int parameter becomes the int 5.
                        if (((object[])msg.Paras)[i] != null && ((object[])msg.Paras)[i].GetType() != tp)
                        {
                            //参数类型转换
                            var jsonstr = JsonHelper.JsonSerialize(((object[])msg.Paras)[i]);
                            ((object[])msg.Paras)[i] = JsonHelper.JsonDeserialize(jsonstr, tp);
                        }
                    }
                    var r = testMethod(exemethodContainer, ((object[])msg.Paras));
                    msg.ReturnBody = JsonHelper.JsonSerialize(r);
                    msg.IsSuccess = true;
                    return msg;
                }
            }
            catch (Exception ex)
            {
                msg.IsSuccess = false;
                msg.ErrorMsg = ex.Message;
                return msg;
            }
            msg.IsSuccess = false;
            msg.ErrorMsg = "Can not find MethodName";
            return msg;
        }

        /// <summary>
        /// Returns default(T) on any failure, so a failed call cannot be told apart from a call
        /// that really returned the default value.
        /// </summary>
        public T Invoke<T>(MethodType type, string methodName, params object[] args)
        {
            InvokeMessage msg = new InvokeMessage(type, methodName);
            msg.Paras = args;
            InvokeMessage result = Invoke(msg);
            if (result.IsSuccess)
            {
                return JsonHelper.JsonDeserialize<T>(result.ReturnBody);
            }
            return default(T);
        }

        //依据传入的MethodType返回不同的类型
        private object GetMethodType(MethodType methodType)
        {
            // IO, Tag and Alarm targets use the indexer, while Rddc and Permission use
            // TryGetValue, so those two yield null when they are absent.
            var commonProject = ServerHostManager.GetServerHost().Project;
            switch (methodType)
            {
                case MethodType.IO:
                    return commonProject.Objects["IOCommand"];
                case MethodType.Tag:
                    return commonProject.Objects["TagCommand"];
                case MethodType.Alarm:
                    return commonProject.Objects["AlarmCommand"];
                case MethodType.Rddc:
                    commonProject.Objects.TryGetValue("RddcCommand", out var item);
                    return item;
                case MethodType.Permission:
                    commonProject.Objects.TryGetValue("PermissionManager.PermissionCommand", out var result);
                    return result;
                default:
                    return null;
            }
        }
    }
}
