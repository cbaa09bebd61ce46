/*
 * Attaches display text to enum members and reads it back, falling back to the member name when a
 * member has no attribute.
 */
using System;
using System.Reflection;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            this.Description = description;
        }

        public string Description { get; }

        public static string GetEnumDescription(Enum enumObj)
        {
            // The field is found by the value's ToString name, so this expects a value equal to
            // exactly one declared member.
            FieldInfo fi = enumObj.GetType().GetField(enumObj.ToString());
            var attributes = (EnumDescriptionAttribute[])fi.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : enumObj.ToString();
        }
    }
}
