/*
 * Marks a method for ApiInvoke to register. Visible false keeps the method out of the table, Name
 * replaces the method name in the lookup key, and Description is only stored. Every constructor
 * except the bool overload leaves Visible true.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using System;

    /// <summary>
    /// 服务特性.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ApiServiceAttribute : Attribute
    {
        public bool Visible { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public ApiServiceAttribute()
        {
            Visible = true;
        }

        public ApiServiceAttribute(bool visible)
        {
            Visible = visible;
        }

        public ApiServiceAttribute(string description)
        {
            Visible = true;
            Description = description;
        }
    }
}
