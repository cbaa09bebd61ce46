/*
 * Marks a field or property that LimitPropsContractResolver leaves out of JSON.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Helper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class MessageJsonIgnoreAttribute : Attribute
    {
    }
}
