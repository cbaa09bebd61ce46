using System;
using System.Collections.Concurrent;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警处理队列: tag values queued by the alarm items, checked against their rules one at a time
    /// on one thread, in the order they came in.
    /// </summary>
    public class AlarmHandleCollection
    {
        private BlockingCollection<Tuple<ValueChangedMsg, AlarmItem>> _queue = new BlockingCollection<Tuple<ValueChangedMsg, AlarmItem>>();
        private CancellationTokenSource _cancel;
        private Thread _thread;

        public void Add(ValueChangedMsg msg, AlarmItem alarm)
        {
            if (msg == null || alarm == null)
                return;
            _queue.Add(Tuple.Create(msg, alarm));
        }

        public void Start()
        {
            if (_thread != null)
                return;
            _cancel = new CancellationTokenSource();
            var token = _cancel.Token;
            _thread = new Thread(() => Handle(token)) { IsBackground = true, Name = "AlarmHandle" };
            _thread.Start();
        }

        private void Handle(CancellationToken token)
        {
            try
            {
                foreach (var item in _queue.GetConsumingEnumerable(token))
                {
                    try
                    {
                        item.Item2.Check(item.Item1);
                    }
                    catch (Exception e)
                    {
                        Logger.WarnException(e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void Stop()
        {
            _cancel?.Cancel();
            _thread = null;
            // Values still queued belong to the stopped run and are dropped.
            _queue = new BlockingCollection<Tuple<ValueChangedMsg, AlarmItem>>();
        }
    }
}
