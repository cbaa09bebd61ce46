/*
 * Contract for a message template: its kind, its raw and parsed format text, and its variable,
 * key-value and message-split symbols. It also covers start and stop, and Parse and DeParse to
 * build messages or apply them. Serialization goes through ResourceJsonConverter.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    [JsonConverter(typeof(ResourceJsonConverter))]

    public interface IFormat:ITemplateRef
    {
        FormatType FormatType { get; set; }

        string Format { get; set; }

        char VariableSymbol { get; set; }

        char KeyValueSymbol { get; set; }

        char MessageSplitSymbol { get; set; }

        string ParsedFormat { get; set; }

        void Start();

        void Stop();

        string Parse(params object[] objects);

        void DeParse(params object[] objects);
    }
}
