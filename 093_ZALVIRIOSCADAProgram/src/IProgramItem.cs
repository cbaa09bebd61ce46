/*
 * Contract for one runnable program: its script text, check and accomplish expressions, the
 * strategy deciding when it runs and its retry policy, plus Start, Stop and a flat settings
 * snapshot.
 */
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.IOT;
using System;

namespace ZALVIRIO.SCADA.Program
{
    [Newtonsoft.Json.JsonConverter(typeof(ProgramJsonConverter))]
    public interface IProgramItem : IBaseObject, IJsonSerialize
    {
        string Id { get; set; }

        string Version { get; set; }

        bool Enable { get; set; }

        string ScriptContent { get; set; }

        string ParaCheckExpress { get; set; }

        string AccomplishExpress { get; set; }
        IScriptStrategy ScriptStrategy { get; set; }
        IRetry Retry { get; set; }
        void Start();
        void Stop();

        ProgramInfoModel GetProgramInfoModel();
    }
}
