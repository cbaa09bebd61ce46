/*
 * Runs rule scripts on a tick schedule using two background threads. SleepScan wakes about every
 * 50 ms and increments each registered rule's CycleCount. When a rule reaches its tick threshold,
 * SleepScan queues it in _expressions, keyed by Uuid. ScriptScan wakes about every 100 ms, takes
 * the whole queue and calls Check on each rule in it. Start launches both threads tagged with a
 * fresh run id. Stop clears the started flag and both dictionaries, so rules must be added again
 * after a restart.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Program.ScriptsRule;

namespace ZALVIRIO.SCADA.Program
{
    public class ExpressionScriptRuleManager
    {
        /// <summary>
        /// Length of one SleepScan tick in milliseconds, and the divisor that turns a rule's
        /// ExcuteCycle into a tick count.
        /// </summary>
        int defaultExcuteCycle = 50;
        /// <summary>
        /// Each value is ExcuteCycle / 50 in integer division, e.g. an ExcuteCycle of 1000 gives 20
        /// ticks and 120 gives 2. Any ExcuteCycle below 50 gives 0, so that rule is queued on every
        /// tick in which it is not already waiting.
        /// </summary>
        ConcurrentDictionary<ExpressionCode, int> _expressionCodes = new ConcurrentDictionary<ExpressionCode, int>();    //触发该脚本所需扫描的次数
        /// <summary>
        /// Rules waiting for ScriptScan, keyed by Uuid, so a rule that is still waiting is not
        /// queued a second time.
        /// </summary>
        ConcurrentDictionary<string, ExpressionCode> _expressions = new ConcurrentDictionary<string, ExpressionCode>();

        /// <summary>
        /// Identifies the current pair of scan threads; threads of an earlier Start end on their next pass.
        /// </summary>
        volatile int _runId;

        /// <summary>
        /// 启动
        /// </summary>
        public bool IsStarted { get; set; }

        /// <summary>
        /// 添加规则脚本
        /// </summary>
        /// <param name="expressionCode"></param>
        public void AddExpressionCode(ExpressionCode expressionCode)
        {
            // A rule already present is ignored, so its threshold is fixed by its ExcuteCycle at
            // the time of the first add.
            if (!_expressionCodes.ContainsKey(expressionCode))
                _expressionCodes.TryAdd(expressionCode, expressionCode.ExcuteCycle / defaultExcuteCycle);
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            if (IsStarted) return;
            IsStarted = true;
            // Each thread compares this id with the current _runId on every loop. After a quick
            // Stop and Start, the threads of the earlier run exit instead of scanning alongside
            // the new pair.
            int runId = ++_runId;
            new Thread(new ParameterizedThreadStart(SleepScan)).Start(runId);
            new Thread(new ParameterizedThreadStart(ScriptScan)).Start(runId);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            IsStarted = false;
            _expressionCodes.Clear();
            _expressions.Clear();
        }

        private void SleepScan(Object obj)
        {
            while (IsStarted && (int)obj == _runId)
            {
                try
                {
                    var notMatchScriptRules = new List<ExpressionCode>();
                    foreach (var item in _expressionCodes)
                    {
                        if (!IsStarted)
                        {
                            // A pass that finds the manager stopped marks its rules for removal
                            // instead of counting them.
                            notMatchScriptRules.Add(item.Key);
                            continue;
                        }
                        //脚本周期计算
                        item.Key.CycleCount++;

                        // While a rule is still queued, its CycleCount keeps growing without being
                        // reset. The rule is queued on the first tick after ScriptScan has taken
                        // it.
                        if (item.Key.CycleCount >= item.Value && !_expressions.ContainsKey(item.Key.Uuid))  //触发脚本条件满足
                        {
                            item.Key.CycleCount = 0;
                            _expressions.TryAdd(item.Key.Uuid, item.Key);
                        }                         
                    }
                    //需删除的脚本
                    if (notMatchScriptRules.Count > 0)
                    {
                        foreach (var notMatchRule in notMatchScriptRules)
                        {
                            _expressionCodes.TryRemove(notMatchRule, out int s);
                        }
                    }
                    // Sleeping here, after the pass rather than before it, sets the spacing
                    // between ticks.
                    Thread.Sleep(defaultExcuteCycle);
                }
                catch (Exception exc)
                {
                    Logger.WarnException(exc);
                    // After an unexpected error, the loop waits 2 seconds before trying again
                    // rather than retrying at tick speed.
                    Thread.Sleep(2000);
                }
            }
        }

        private void ScriptScan(Object obj)
        {
            while (IsStarted && (int)obj == _runId)
            {
                try
                {
                    // Swapping in an empty dictionary means SleepScan queues new rules into the
                    // fresh one while this batch is checked. A rule checked here can then be
                    // queued again for the next batch.
                    var expressions = _expressions;
                    _expressions = new ConcurrentDictionary<string, ExpressionCode>();
                    foreach (var script in expressions.Values)
                    {
                        if (!IsStarted)
                            continue;

                        try
                        {
                            script.Check();
                        }
                        catch (Exception excp)
                        {
                            Logger.Warn("script rule error: " + script.Expression);
                            // The error is logged and the rest of this batch is still checked.
                            Logger.WarnException(excp);
                        }
                    }
                    Thread.Sleep(100);
                }
                catch (Exception exc)
                {
                    Logger.WarnException(exc);
                    Thread.Sleep(2000);
                }
            }
        }
    }
}
