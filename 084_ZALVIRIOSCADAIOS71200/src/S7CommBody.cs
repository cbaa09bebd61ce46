/*
 * Serializes a request body as header, parameter bytes and data item bytes, and writes the
 * measured lengths into the header first.
 */
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.S71200
{
    class S7CommBody
    {

        public S7CommCmdHeader Header { get; set; }

        public S7CommParameter Parameter { get; set; }

        public List<S7CommDataItem> DataItems { get; set; } = new List<S7CommDataItem>();


        public List<byte> Encoding()
        {
            var byteBody = new List<byte>();
            var parameterByte = Parameter.Encoding();
            // Both lengths must be set before Header.Encoding runs, because the header writes
            // them. With no data items, DataLength is 0.
            Header.ParameterLength = parameterByte.Count;
            var dataByte = new List<byte>();
            DataItems.ForEach(t =>
            {
                dataByte.AddRange(t.Encoding());
            });
            Header.DataLength = dataByte.Count;


            byteBody.AddRange(Header.Encoding());
            byteBody.AddRange(parameterByte);
            byteBody.AddRange(dataByte);
            return byteBody;
        }
    }
}
