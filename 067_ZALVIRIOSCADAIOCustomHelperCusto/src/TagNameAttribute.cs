/*
 * Attribute holding a name and an absolute flag; since it has no AttributeUsage, it may mark any
 * target.
 */
namespace ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute
{
    public class TagNameAttribute : System.Attribute
    {
        /// <summary>
        /// Leaves IsAbsolute false.
        /// </summary>
        public TagNameAttribute(string name)
        {
            Name = name;
        }

        public TagNameAttribute(string name, bool isAbsolute)
        {
            Name = name;
            IsAbsolute = isAbsolute;
        }

        public string Name { get; set; }

        public bool IsAbsolute { get; set; }
    }
}
