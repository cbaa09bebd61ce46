/*
 * Turns a frame body into command objects by parsing it as XML under a "root" element and reading
 * its Header. It then takes, from the executing assembly, the type whose simple name equals the
 * header's CommandName. Each "Element" child of the element bearing that name is deserialized into
 * that type.
 */
using ZALVIRIO.SCADA.IO.SMT;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
namespace ZALVIRIO.SCADA.IO.NPMLNB
{

    public class NPMMessage
    {
        protected XDocument XmlDocment;
        public NPMMessage()
        {

        }
        public List<Object> NPMCommand { get; set; }
        public void Decoding(List<byte> responseMsg)
        {
            using (MemoryStream ms = new MemoryStream(responseMsg.ToArray()))
            {
                XmlDocment = XDocument.Load(ms);
                var xml = XmlDocment.Element("root");

                var header = XmlHepler.Deserialize<Header>(xml.Element("Header"));//文件头
                var types = Assembly.GetExecutingAssembly().GetTypes();
                var xmls = xml.Element(header.CommandName).Elements("Element");//所有消息体
                // First throws when no type matches; when several match, the first found is used.
                var type = types.Where(t => t.Name == header.CommandName).First();//当前消息体的类
                NPMCommand = xmls.Select(p => XmlHepler.Deserialize(p, type, "Element")).ToList();

            }
        }
    }
}
