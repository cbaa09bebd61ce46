// Stand-in for the NLog.Targets.Loki package (not served here): a target that pushes each log
// event to a Loki server's push API (POST <Endpoint>/loki/api/v1/push), with the given labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using NLog.Layouts;
using NLog.Targets;

namespace NLog.Loki
{
    public class LokiTargetLabel
    {
        public string Name { get; set; }
        public Layout Layout { get; set; }
    }

    [Target("loki")]
    public class LokiTarget : TargetWithLayout
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public Layout Endpoint { get; set; }
        public IList<LokiTargetLabel> Labels { get; } = new List<LokiTargetLabel>();

        protected override void Write(LogEventInfo logEvent)
        {
            var endpoint = Endpoint?.Render(logEvent);
            if (string.IsNullOrEmpty(endpoint))
                return;
            var stream = Labels.ToDictionary(l => l.Name, l => l.Layout?.Render(logEvent) ?? "");
            var ns = ((logEvent.TimeStamp.ToUniversalTime().Ticks - DateTime.UnixEpoch.Ticks) * 100).ToString(CultureInfo.InvariantCulture);
            var body = JsonConvert.SerializeObject(new
            {
                streams = new[] { new { stream, values = new[] { new[] { ns, RenderLogEvent(Layout, logEvent) } } } }
            });
            Client.PostAsync(endpoint.TrimEnd('/') + "/loki/api/v1/push",
                new StringContent(body, Encoding.UTF8, "application/json")).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }
    }
}
