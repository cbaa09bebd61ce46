/*
 * Class-only attribute holding one name; derived classes inherit it, and a class can carry at most
 * one.
 */
using System;

namespace ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute
{
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = false, Inherited = true)]
    public class TagRegisterAttribute : Attribute
    {
        public TagRegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        
    }
}
