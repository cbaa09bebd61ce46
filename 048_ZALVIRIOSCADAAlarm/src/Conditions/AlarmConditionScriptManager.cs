using System;
using System.Collections.Concurrent;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    /// <summary>
    /// Evaluates the condition expressions of the alarms on one thread, every 100 ms, and hands
    /// each result to its ExpressionCode, which decides whether the condition fires. A code that
    /// was stopped is dropped.
    /// </summary>
    public class AlarmConditionScriptManager
    {
        private const int ScanCycle = 100;
        private readonly ConcurrentDictionary<string, ExpressionCode> _expressionCodes = new ConcurrentDictionary<string, ExpressionCode>();

        public bool IsStarted { get; private set; }

        private Thread _scanThread;

        public void AddExpressionCode(string key, ExpressionCode expressionCode)
        {
            if (string.IsNullOrEmpty(key) || expressionCode == null)
                return;
            _expressionCodes.TryAdd(key, expressionCode);
        }

        public void Start()
        {
            if (IsStarted)
                return;
            IsStarted = true;
            _scanThread = new Thread(Scan) { IsBackground = true, Name = "AlarmConditionScript" };
            _scanThread.Start();
        }

        /// <summary>
        /// Waits for an expression still being run, so none runs on after the project's script
        /// engines are disposed.
        /// </summary>
        public void Stop()
        {
            IsStarted = false;
            if (_scanThread != null && _scanThread != Thread.CurrentThread)
                _scanThread.Join(10000);
            _scanThread = null;
            _expressionCodes.Clear();
        }

        private void Scan()
        {
            while (IsStarted)
            {
                foreach (var item in _expressionCodes)
                {
                    if (!IsStarted)
                        break;
                    var code = item.Value;
                    if (!code.IsStarted)
                    {
                        _expressionCodes.TryRemove(item.Key, out _);
                        continue;
                    }
                    try
                    {
                        code.SetIsConclude(code.ExecuteExpression(code.Expression));
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("alarm condition expression error: " + code.Expression + " " + e.Message);
                    }
                }
                Thread.Sleep(ScanCycle);
            }
        }
    }
}
