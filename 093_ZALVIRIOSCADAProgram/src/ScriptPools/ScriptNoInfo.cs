/*
 * Live status of one dispatcher: Update marks a run as started, End marks it finished, logs runs
 * over 10 seconds and reports the outcome to the program service, and Get adds queue length and
 * elapsed time.
 */
using System;

namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    public class ScriptNoInfo
    {
        private const long TiksUtc1970 = 621355968000000000;
        /// <summary>
        /// Looked up once when the object is made, so a ProgramServer must already be in the
        /// project's objects by then.
        /// </summary>
        private readonly ProgramServer _server = (Common.ServerHostManager.GetServerHost().Project.Objects["ProgramServer"] as ProgramServer);
        public int ID { get; set; }
        public string Status { get; set; } = "waiting";
        public int? QueueNum { get; set; }
        public string EventSender { get; set; }
        public DateTime StartTime { get; set; }

        public double DispatcherTime { get; set; }

        public void Update(string sender)
        {
            Status = "running";
            EventSender = sender;
            StartTime = DateTime.Now;
        }
        public void End(ProgramItem item, string msg)
        {
            Status = "waiting";
            var end = DateTime.Now;
            var time = (end - StartTime).TotalSeconds;
            if (time > 10)
            {
                Common.Log.Logger.Info($"#Program ID:{ID} excute time:{time} Event:{EventSender}");
            }
            _server.ProgramService?.Trigger(new ProgramExecuteResult()
            {
                ProgramId = item.Id,
                Ts = ToTs(end),
                Name = item.Name,
                FullPath = item.FullName,
                StartTs = ToTs(StartTime),
                StopTs = ToTs(end),
                Result = string.IsNullOrEmpty(msg) ? "1" : "2",
                Msg = msg
            });
        }

        public long ToTs(DateTime dateTime, bool millisecond = true)
        {
            // 10,000 ticks per millisecond or 10,000,000 per second, with integer division: 1.5 s
            // after the epoch gives 1500, or 1 in seconds.
            var tik = millisecond ? 10000 : 10000000;
            return (dateTime.ToUniversalTime().Ticks - TiksUtc1970) / tik;
        }

        public ScriptNoInfo Get(int? num)
        {
            QueueNum = num;
            if (Status == "running")
            {
                // Only updated while running; while waiting it keeps the value from the last call
                // made during a run.
                DispatcherTime = (DateTime.Now-StartTime).TotalMilliseconds;
            }
            return this;
        }
    }
}
