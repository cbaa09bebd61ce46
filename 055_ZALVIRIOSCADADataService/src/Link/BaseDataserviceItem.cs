using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// One item of a group link: the tag it carries (FullTagPath), when its value goes out
    /// (DispatcherConfig) and the dead band for values coming in.
    /// </summary>
    public abstract class BaseDataserviceItem : BaseObject
    {
        /// <summary>
        /// Full path of the bound tag.
        /// </summary>
        public string FullTagPath { get; set; }

        public DispatcherSetting DispatcherConfig { get; set; } = new DispatcherSetting();

        /// <summary>
        /// A received number closer than this to a real tag's value is not written.
        /// </summary>
        public double ConsumerDeadBand { get; set; }

        /// <summary>
        /// The dispatchers that publish this item's tag while the link runs; Dispose stops them.
        /// </summary>
        [JsonIgnore]
        internal List<IDispatcher> Dispatchers { get; set; } = new List<IDispatcher>();

        internal abstract void Init(DataLink link);

        internal abstract void Start(DataLink link);

        internal abstract void Stop();

        public override void Dispose()
        {
            foreach (var dispatcher in Dispatchers)
            {
                dispatcher.Stop();
            }
            Dispatchers.Clear();
            base.Dispose();
        }
    }
}
