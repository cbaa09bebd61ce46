/*
 * Applies an incoming message to the object registered under the message's full name. Resolve
 * ignores two fixed tag names and names with no object. It lets an object that implements
 * IMsgResolver claim the message first. Otherwise it dispatches on the message type: value and
 * property messages convert their payload and set a property, and collection messages call the
 * matching ICollectionNotify operation. Any exception is caught and logged together with the
 * message name.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.RDDC.Common;

using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using System.Reflection.Emit;

namespace ZALVIRIO.SCADA.RDDC.BLL
{
    internal static class MsgResolve
    {
        /// <summary>
        /// nameof yields the literal "Value", so the converted payload is written to the object's
        /// Value property.
        /// </summary>
        private static void ResolveValueMsg(ValueMsg valueMsg, IBaseObject value)
        {
            object v = ObjectConvertHelper.ChangeType(valueMsg.Value, valueMsg.ValueType);
            value.SetPropertyValue(nameof(valueMsg.Value), v);
        }
        /// <summary>
        /// Converts to the declared ValueType before setting, so the property receives a typed
        /// value rather than the raw payload.
        /// </summary>
        private static void ResolvePropertyMsg(PropertyMsg propertyMsg, IBaseObject value)
        {
            object v = ObjectConvertHelper.ChangeType(propertyMsg.Value, propertyMsg.ValueType);
            value.SetPropertyValue(propertyMsg.PropertyName, v);
        }
        private static void ResolveEventMsg(EventMsg eventMsg, IBaseObject value)
        {
        }

        /// <summary>
        /// Resolves each argument's type from its ValueType string and converts the value to it.
        /// The method is then found by name among public instance methods whose parameter types
        /// match exactly, in argument order.
        /// </summary>
        private static void ExecuteMethod(EventMsg eventMsg, IBaseObject value)
        {
            List<Type> types = new List<Type>();
            List<object> args = new List<object>();
            if (eventMsg.Args != null)
            {
                foreach (var item in eventMsg.Args)
                {
                    var t = Type.GetType(item.ValueType, false);
                    object v = ObjectConvertHelper.ChangeType(item.Value, t);
                    types.Add(t);
                    args.Add(v);
                }
            }

            var methodInfo = value.GetType().GetMethod(eventMsg.EventName, BindingFlags.Instance | BindingFlags.Public, null, types.ToArray(), null);
            var invoker = DynamicEmitCalls.GetMethodInvoker(methodInfo);
            invoker.Invoke(value, args.ToArray());
        }

        private static void ResolveCollectionMsg(CollectionMsg collectionMsg, IBaseObject value)
        {
            // Objects that are not ICollectionNotify are ignored without a log. Unknown event
            // names on a collection are logged.
            if (value is ICollectionNotify collection)
            {
                switch (collectionMsg.EventName)
                {
                    case "Add":
                        collection.Add(collectionMsg.Item);
                        break;
                    case "Remove":
                        collection.Remove(collectionMsg.Item);
                        break;
                    case "Replace":
                        collection.Replace(collectionMsg.Item);
                        break;
                    case "Clear":
                        collection.Clear();
                        break;
                    default:
                        Logger.Warn("Rddc not find EventName " + collectionMsg.EventName);
                        break;
                }
            }
        }

        public static void Resolve(Msg msg, ConcurrentDictionary<string, IBaseObject> objects)
        {
            try
            {
                // These two names return before lookup, so received messages never overwrite them.
                if (msg?.FullName == "Tag.WorkState" || msg?.FullName == "Tag.IsRddcConnected")
                {
                    return;
                }

                IBaseObject value;
                if (!objects.TryGetValue(msg.FullName, out value))
                {
                    return;
                }

                // A resolver returning true means it handled the message. False falls through to
                // the default handling by type.
                if (value is IMsgResolver resolver && resolver.Resolve(msg))
                {
                    return;
                }

                if (msg is ValueMsg valueMsg)
                {
                    ResolveValueMsg(valueMsg, value);
                }
                else if (msg is PropertyMsg propertyMsg)
                {
                    ResolvePropertyMsg(propertyMsg, value);
                }
                else if (msg is CollectionMsg collectionMsg)
                {
                    ResolveCollectionMsg(collectionMsg, value);
                }
                else if (msg is EventMsg eventMsg)
                {
                    ResolveEventMsg(eventMsg, value);
                }
            }
            catch (Exception e)
            {
                LoggerHelper.Warn(string.Join(Environment.NewLine, msg.FullName, e.ToString()));
            }
        }
    }
}
