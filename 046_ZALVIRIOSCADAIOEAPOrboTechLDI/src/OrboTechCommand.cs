/*
 * Builds one outgoing frame: the 0x02 byte, an 18-character ASCII header, the UTF-8 XML of
 * Message, then the 0x03 byte. The header is "10", then the three-letter MessageType name, the
 * six-digit MessageId and the seven-digit byte length of the XML.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

public class OrboTechCommand
{
    public string Ver { get; set; }

    public OrbotechMessageType MessageType { get; set; }
    public int MessageId { get; set; }

    public Message Message { get; set; }

    public byte[] Enconding()
    {
        var msg_body = System.Text.Encoding.UTF8.GetBytes(ZALVIRIO.SCADA.IO.SMT.XmlHepler.Serializer<ZALVIRIO.SCADA.IO.EAP.OrboTechLDI.Message>(Message, null));
        string header = "10";
        var type = MessageType.ToString();
        var id = MessageId.ToString("D6");
        // The length counts UTF-8 bytes, not characters; with a 250-byte body and id 1 the header
        // reads "10Pri0000010000250".
        var msg_length = msg_body.Length.ToString("D7");
        var m = System.Text.Encoding.UTF8.GetBytes(header + type + id + msg_length);

        List<byte> cmd = new List<byte> { 0x02 };
        cmd.AddRange(m);
        cmd.AddRange(msg_body);
        cmd.Add(0x03);
        return cmd.ToArray();
    }


}
