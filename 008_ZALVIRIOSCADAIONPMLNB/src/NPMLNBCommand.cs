/*
 * Base class for commands: the constructor names each command after its runtime type, and Encoding
 * assembles an XML tree of a header plus one child element per item in NPMCommand.
 */
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Command;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZALVIRIO.SCADA.IO.NPMLNB
{

    public class NPMLNBCommand : BasePlcCommand
    {
        protected NPMLNBCommand()
        {
            // GetType() returns the most derived type, so a subclass named, say, InterlockCmd gets
            // CommandName "InterlockCmd" without setting it; the protected constructor means only
            // subclasses create instances.
            CommandName = GetType().Name;
        }

        public string CommandName { get; set; }

        public int SeqID { get; set; }

        public List<object> NPMCommand { get; set; }

        public override List<byte> Encoding()
        {
            XElement rootData = new XElement("root");
            rootData.Add(XmlHepler.ToXElement(new Header { CommandName = CommandName, ResultCode = 0 }, null));

            XElement commandElement = new XElement(CommandName);
            // NPMCommand has to be assigned before Encoding is called: a null list throws here,
            // and an empty list yields an empty command element.
            foreach (object item in NPMCommand)
            {
                commandElement.Add(XmlHepler.ToXElement(item, null));
            }

            rootData.Add(commandElement);

            return null;
        }
    }
}
