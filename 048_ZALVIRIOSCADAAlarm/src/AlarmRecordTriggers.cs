/*
 * Queues alarm records and publishes them on a background loop. Add enqueues a clone, so each
 * published record reflects its state at enqueue time. Start runs Triggers repeatedly on an
 * AdvancedThread: each run takes one record, or sleeps 100 ms if the queue is empty.
 * FireAlarmRecord then raises a project event for the record and hands it to the manager's
 * subscription manager.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警触发器
    /// </summary>

    public class AlarmRecordTriggers : IDisposable
    {
        /// <summary>
        /// 当前报警管理器
        /// </summary>
        private readonly AlarmManager _manager;
        /// <summary>
        /// Read from the server host when the object is built, so the host's project must already
        /// exist.
        /// </summary>
        private readonly IProject _project;

        private BlockingCollection<AlarmRecord> _alarmRecordCollection;

        /// <summary>
        /// 报警记录触发器
        /// </summary>
        internal BlockingCollection<AlarmRecord> AlarmRecordCollection
        {
            // Created lazily; after Dispose sets it to null, the next access builds a fresh empty
            // queue.
            get => _alarmRecordCollection ?? (_alarmRecordCollection = new BlockingCollection<AlarmRecord>());
            private set => _alarmRecordCollection = value;
        }

        internal bool IsStarted { get; private set; }

        protected AdvancedThread ThreadTriggers { get; set; }


        /// <summary>
        /// 报警触发器
        /// </summary>
        /// <param name="manager"></param>
        public AlarmRecordTriggers(AlarmManager manager)
        {
            _manager = manager;
            _project = ServerHostManager.GetServerHost().Project;
        }

        public void Start()
        {
            if (IsStarted) return;
            IsStarted = true;
            ThreadTriggers = new AdvancedThread(Triggers, 0, 10);
            ThreadTriggers.Start();
        }

        private void Triggers()
        {
            try
            {
                // Warns only when the pending count is an exact multiple of 10000 at the moment of
                // the check, such as 10000 or 20000.
                if (AlarmRecordCollection.Count > 0 && AlarmRecordCollection.Count % 10000 == 0)
                {
                    Logger.Warn($"AlarmRecord Collection Count:{AlarmRecordCollection.Count}");
                }

                // TryTake with no timeout returns at once, and the sleep keeps an empty queue from
                // spinning.
                if (AlarmRecordCollection.TryTake(out var msg))
                {
                    FireAlarmRecord(msg);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
            
        }

        private void FireAlarmRecord(AlarmRecord msg)
        {
            // Records with no path are dropped with no log entry and nothing published.
            if (msg != null && !string.IsNullOrEmpty(msg.LinkAlarmPath))
            {
                Logger.Info($"#Alarm# {msg}");

                // A path that names an AlarmItem in the project's objects is published with that
                // object; any other path is published with no object, the value's type and the
                // path.
                if (_project.Objects.TryGetValue(msg.LinkAlarmPath, out var obj) && obj is AlarmItem)
                {
                    _project.FireEventChanged(obj, msg, "AlarmServer", null, null);
                }
                else
                {
                    if (!msg.LinkAlarmPath.StartsWith("Alarm."))
                    {
                        // Only the queued clone changes; through the LinkAlarmPath setter,
                        // "Pump.HighTemp" becomes "Alarm.Pump.HighTemp" with ParentPath
                        // "Alarm.Pump".
                        msg.LinkAlarmPath = "Alarm." + msg.LinkAlarmPath;
                    }
                    _project.FireEventChanged(null, msg, "AlarmServer", msg.AlarmValue?.GetType(), msg.LinkAlarmPath);
                }

                _manager.AlarmSubscribeManager.AddAlarm(msg);
            }

        }

        public void Stop()
        {
            try
            {
                IsStarted = false;
                // The thread is aborted before the queue is disposed, so records still queued are
                // never published.
                ThreadTriggers.Abort();
                ThreadTriggers = null;
                Dispose();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                IsStarted = false;
            }
        }

        public void Add(AlarmRecord msg)
        {
            this.AlarmRecordCollection.Add(msg.Clone() as AlarmRecord);
        }

        public void Dispose()
        {
            this.AlarmRecordCollection?.Dispose();
            this.AlarmRecordCollection = null;
        }
    }
}
