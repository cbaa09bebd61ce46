/*
 * Keeps the thresholds of one analog limit rule in two sorted lists and decides which threshold is
 * active for each alarm. MorethanList holds the "more" items in ascending order of Value, with
 * MinMore and MaxMore as its ends. LessthanList holds the "less" items in descending order, with
 * MaxLess and MinLess as its ends. Check first re-checks the item active for an alarm, keyed by
 * alarm.FullName, and searches a list again only on the side where that item no longer holds.
 * GetMaxLimitValue and GetMinLimitValue read neighbouring entries to give an item the band in
 * which its alarm stays active.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    public class AnalogLimitRuleSection : IDisposable
    {
        /// <summary>
        /// Ascending by Value: registering 80, then 90, then 70 gives [70, 80, 90], with MinMore 70
        /// and MaxMore 90.
        /// </summary>
        internal List<AnalogCalculatorRuleItem> MorethanList { get; set; } = new List<AnalogCalculatorRuleItem>();
        /// <summary>
        /// Descending by Value, so the first entry is the highest low limit: registering 20, then
        /// 10, then 30 gives [30, 20, 10], with MaxLess 30 and MinLess 10.
        /// </summary>
        internal List<AnalogCalculatorRuleItem> LessthanList { get; set; } = new List<AnalogCalculatorRuleItem>();
        internal double MinLess { get; set; }
        internal double MaxLess { get; set; }
        internal double MinMore { get; set; }
        internal double MaxMore { get; set; }

        /// <summary>
        /// Maps alarm.FullName to the "more" item currently holding that alarm, so there is at most
        /// one active item per alarm on each side.
        /// </summary>
        private Dictionary<string, AnalogCalculatorRuleItem> _currentMoreRuleItem;
        internal Dictionary<string, AnalogCalculatorRuleItem> CurrentMoreRuleItem =>
            _currentMoreRuleItem ?? (_currentMoreRuleItem = new Dictionary<string, AnalogCalculatorRuleItem>());

        private Dictionary<string, AnalogCalculatorRuleItem> _currentLessRuleItem;
        internal Dictionary<string, AnalogCalculatorRuleItem> CurrentLessRuleItem =>
            _currentLessRuleItem ?? (_currentLessRuleItem = new Dictionary<string, AnalogCalculatorRuleItem>());

        /// <summary>
        /// Items whose CalculationType is Morethan or MoreOrEqual go to MorethanList, and every
        /// other type goes to LessthanList. A new extreme is appended or prepended and updates the
        /// cached bound. A value equal to the current top of its list is placed at that end as
        /// well.
        /// </summary>
        internal void RegisterRuleItem(AnalogCalculatorRuleItem item)
        {
            if (item.CalculationType == CalculationType.Morethan || item.CalculationType == CalculationType.MoreOrEqual)
            {
                if (MorethanList.Count == 0)
                {
                    MorethanList.Add(item);
                    MaxMore = item.Value;
                    MinMore = item.Value;
                }
                else
                {
                    if (item.Value >= MaxMore)
                    {
                        MorethanList.Add(item);
                        MaxMore = item.Value;
                    }
                    else if (item.Value <= MinMore)
                    {
                        MorethanList.Insert(0, item);
                        MinMore = item.Value;
                    }
                    else
                    {
                        // Inserts before the first larger entry: for [70, 90] and a new 80 the
                        // loop stops at index 1, which gives [70, 80, 90].
                        var index = 0;
                        for (var i = 0; i < MorethanList.Count; i++)
                        {
                            if (item.Value < MorethanList[i].Value)
                            {
                                index = i;
                                break;
                            }
                        }

                        MorethanList.Insert(index, item);
                    }
                }
            }
            else
            {
                if (LessthanList.Count == 0)
                {
                    LessthanList.Add(item);
                    MaxLess = item.Value;
                    MinLess = item.Value;
                }
                else
                {
                    if (item.Value >= MaxLess)
                    {
                        LessthanList.Insert(0, item);
                        MaxLess = item.Value;
                    }
                    else if (item.Value <= MinLess)
                    {
                        LessthanList.Add(item);
                        MinLess = item.Value;
                    }
                    else
                    {
                        // Inserts before the first entry not above the new value: for [30, 10] and
                        // a new 20 the loop stops at index 1, which gives [30, 20, 10].
                        var index = 0;
                        for (var i = 0; i < LessthanList.Count; i++)
                        {
                            if (item.Value >= LessthanList[i].Value)
                            {
                                index = i;
                                break;
                            }
                        }

                        LessthanList.Insert(index, item);
                    }
                }
            }
        }

        /// <summary>
        /// Only UpdataWhenLimitChanged takes this lock.
        /// </summary>
        private object obj = new object();
        /// <summary>
        /// Re-sorts an item after its Value changed: it is removed, the cached ends are refreshed
        /// from the remaining entries, and RegisterRuleItem inserts it again. When the list becomes
        /// empty, RegisterRuleItem resets the bounds because Count is then zero. Disabled items are
        /// ignored.
        /// </summary>
        internal void UpdataWhenLimitChanged(AnalogCalculatorRuleItem item)
        {
            if (!item.Enable)
                return;
            lock (obj)
            {
                if (item.CalculationType == CalculationType.Morethan || item.CalculationType == CalculationType.MoreOrEqual)
                {
                    if (MorethanList.Contains(item))
                    {
                        MorethanList.Remove(item);
                        if (MorethanList.Count > 0)
                        {
                            MinMore = MorethanList[0].Value;
                            MaxMore = MorethanList[MorethanList.Count - 1].Value;
                        }
                    }

                    RegisterRuleItem(item);
                }
                else
                {
                    if (LessthanList.Contains(item))
                    {
                        LessthanList.Remove(item);
                        if (LessthanList.Count > 0)
                        {
                            MaxLess = LessthanList[0].Value;
                            MinLess = LessthanList[LessthanList.Count - 1].Value;
                        }
                    }

                    RegisterRuleItem(item);
                }
            }


        }

        /// <summary>
        /// For a "more" item the upper bound is the next higher threshold, or double.MaxValue for
        /// the highest; with [70, 80, 90], 80 gives 90 and 90 gives MaxValue. For a "less" item it
        /// is its own Value plus deadBand, so 20 with a dead band of 2 gives 22.
        /// </summary>
        internal double GetMaxLimitValue(AnalogCalculatorRuleItem item, double deadBand)
        {
            if (item.CalculationType == CalculationType.Morethan || item.CalculationType == CalculationType.MoreOrEqual)
            {
                var index = MorethanList.IndexOf(item) + 1;
                return item.Value != MaxMore ? MorethanList[index].Value : double.MaxValue;
            }
            return item.Value + deadBand;
        }

        /// <summary>
        /// Mirrors GetMaxLimitValue. A "more" item gets Value minus deadBand, so 80 with a dead
        /// band of 2 gives 78. A "less" item gets the next lower threshold, or double.MinValue for
        /// the lowest; with [30, 20, 10], 20 gives 10.
        /// </summary>
        internal double GetMinLimitValue(AnalogCalculatorRuleItem item, double deadBand)
        {
            if (item.CalculationType == CalculationType.Morethan || item.CalculationType == CalculationType.MoreOrEqual)
            {
                return item.Value - deadBand;
            }

            var index = LessthanList.IndexOf(item) + 1;
            return item.Value != MinLess ? LessthanList[index].Value : double.MinValue;
        }

        /// <summary>
        /// Returns true while either side holds an active item for the alarm. An active item whose
        /// own Check still passes stays and blocks a new search on its side. When its Check fails,
        /// the item is dropped and CheckMore or CheckLess picks a new one from the current value.
        /// </summary>
        internal bool Check(ValueChangedMsg value, AlarmItem alarm)
        {
            var morehAlarm = false;
            var lessAlarm = false;

            if (CurrentMoreRuleItem.ContainsKey(alarm.FullName))
            {
                if (CurrentMoreRuleItem[alarm.FullName].Check(value, alarm))
                {
                    morehAlarm = true;
                }
                else
                {
                    CurrentMoreRuleItem.Remove(alarm.FullName);
                }
            }

            if (CurrentLessRuleItem.ContainsKey(alarm.FullName))
            {
                if (CurrentLessRuleItem[alarm.FullName].Check(value, alarm))
                {
                    lessAlarm = true;
                }
                else
                {
                    CurrentLessRuleItem.Remove(alarm.FullName);
                }
            }

            if (!morehAlarm)
                CheckMore(value, alarm);
            if (!lessAlarm)
                CheckLess(value, alarm);

            return CurrentMoreRuleItem.ContainsKey(alarm.FullName) || CurrentLessRuleItem.ContainsKey(alarm.FullName);
        }

        /// <summary>
        /// Walks MorethanList from the highest threshold down and stops at the first threshold the
        /// value reaches, so only the most severe crossed limit is tried; with [70, 80, 90], a
        /// value of 85 tries 80. If that item's Check fails, lower thresholds are not tried.
        /// Conversion errors are logged and leave the state unchanged.
        /// </summary>
        private void CheckMore(ValueChangedMsg value, AlarmItem alarm)
        {
            try
            {
                if (MorethanList.Count > 0)
                {
                    var v = Convert.ToDouble(value.Value);
                    // A value below the lowest threshold cannot cross any "more" limit, so the
                    // walk is skipped.
                    if (v >= MinMore)
                    {
                        for (var i = MorethanList.Count - 1; i >= 0; i--)
                        {
                            if (v >= MorethanList[i].Value)
                            {
                                if (MorethanList[i].Check(value, alarm))
                                {
                                    if (CurrentMoreRuleItem.ContainsKey(alarm.FullName))
                                    {
                                        CurrentMoreRuleItem[alarm.FullName] = MorethanList[i];
                                    }
                                    else
                                        CurrentMoreRuleItem.Add(alarm.FullName, MorethanList[i]);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }
        /// <summary>
        /// Works like CheckMore on the descending LessthanList: walking from the end visits the
        /// lowest limit first, so with [30, 20, 10] a value of 15 passes 10 and tries 20.
        /// </summary>
        private void CheckLess(ValueChangedMsg value, AlarmItem alarm)
        {
            try
            {
                if (LessthanList.Count > 0)
                {
                    var v = Convert.ToDouble(value.Value);
                    if (v <= MaxLess)
                    {
                        for (var i = LessthanList.Count - 1; i >= 0; i--)
                        {
                            if (v <= LessthanList[i].Value)
                            {
                                if (LessthanList[i].Check(value, alarm))
                                {
                                    if (CurrentLessRuleItem.ContainsKey(alarm.FullName))
                                    {
                                        CurrentLessRuleItem[alarm.FullName] = LessthanList[i];
                                    }
                                    else
                                        CurrentLessRuleItem.Add(alarm.FullName, LessthanList[i]);
                                }
                                break;
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }
        /// <summary>
        /// Empties both lists and both active maps. The cached bounds keep their values until
        /// RegisterRuleItem resets them on an empty list.
        /// </summary>
        public void Dispose()
        {
            MorethanList.Clear();
            LessthanList.Clear();
            CurrentMoreRuleItem.Clear();
            CurrentLessRuleItem.Clear();
        }
    }

}
