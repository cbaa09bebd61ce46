/*
 * Describes one referenced property of an object, with an optional display name, value, expression
 * flag and converter type.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Reference
{
    public class RefProperty
    {
        /// <summary>
        /// Object
        /// </summary>
        public object Parent { get; set; }

        public string PropertyName { get; set; }

        public string DisplayName { get; set; }

        public object Value { get; set; }

        public bool IsExpression { get; set; }

        public Type ConverterType { get; set; }


        /// <summary>
        /// Builds a dotted path up the parent chain: a parent RefProperty recurses, and an
        /// IRefObject parent gives its FullName. For example, PropertyName Speed with no
        /// DisplayName under an object named M1 gives M1.Speed, and with any other parent it gives
        /// .Speed.
        /// </summary>
        public string FullName
        {
            get
            {
                string parentName = null;
                if (Parent is IRefObject refObj)
                {
                    parentName = refObj.FullName;
                }
                else if (Parent is RefProperty refProperty)
                {
                    parentName = refProperty.FullName;
                }

                return parentName + "." + (DisplayName ?? PropertyName);
            }
        }
    }
}
