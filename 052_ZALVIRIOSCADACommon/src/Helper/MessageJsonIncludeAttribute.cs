/*
 * Marks a field or property that LimitPropsContractResolver always serializes, overriding ignores.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Helper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class MessageJsonIncludeAttribute : Attribute
    {

    }
}
