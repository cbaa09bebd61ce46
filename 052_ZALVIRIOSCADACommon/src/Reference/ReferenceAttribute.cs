/*
 * Marks properties or classes as referenceable, with a display name, expression flag and converter
 * type; it may be applied several times and is inherited.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Reference
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ReferenceAttribute : Attribute
    {
        public bool IsExpression { get; set; }

        public string DisplayName { get; set; }

        public Type ConvertType { get; set; }

        public ReferenceAttribute(string name, bool isExpression = false)
        {
            DisplayName = name;
            IsExpression = isExpression;
        }

        /// <summary>
        /// This form leaves DisplayName null and IsExpression false.
        /// </summary>
        public ReferenceAttribute()
        {
        }
    }
}
