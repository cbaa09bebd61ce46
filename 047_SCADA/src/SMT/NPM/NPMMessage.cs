/*
 * Decodes an XML reply into a list of command objects whose type is chosen at run time by name.
 */
namespace SCADA.SMT.NPM
{
    using SCADA.Drive;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    public class NPMMessage : BaseMessage
    {
        protected XDocument XmlDocment;

        public NPMMessage() : base(null, null)
        {
        }

        public List<object> NPMCommand { get; set; }

        public override void Decoding(List<byte> responseMsg)
        {
            using (MemoryStream inpStream = new MemoryStream(responseMsg.ToArray()))
            {
                XmlDocment = XDocument.Load(inpStream);
                var root = XmlDocment.Element("root");

                var obj = XmlHelper.Deserialize<Header>(root.Element("Header"));
                var types = Assembly.GetExecutingAssembly().GetTypes();

                // The header's CommandName names both the child of root that holds the Element
                // items and a type in this assembly, so "X" reads root/X/Element into objects of
                // the type named X; a missing type makes First throw.
                var elements = root.Element(obj.CommandName).Elements("Element");
                var type = types.Where(t => t.Name == obj.CommandName).First();
                NPMCommand = elements.Select(p => XmlHelper.Deserialize(p, type, "Element")).ToList();
            }
        }
    }
}
