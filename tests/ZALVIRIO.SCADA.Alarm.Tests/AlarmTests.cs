using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Xunit;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using static ZALVIRIO.SCADA.Alarm.Tests.AlarmFixture;

namespace ZALVIRIO.SCADA.Alarm.Tests
{
    /// <summary>
    /// The alarm module as the program joins it: alarm items on Tag-module tags, records pulled
    /// through AlarmCommand as the WebAPI and the data links call it.
    /// </summary>
    public class AlarmTests
    {
        [Fact]
        public void AnalogLimit_TagPastLimit_RaisesActiveRecord_BackInsideRecovers()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();
            var before = DateTime.Now;

            tags.WriteTag("Tag.Demo.Temp", 95.0);
            var record = WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.TempHigh"));
            Assert.NotNull(record);
            Assert.Equal(95.0, Convert.ToDouble(record.AlarmValue));
            Assert.Equal(90.0, Convert.ToDouble(record.LimitValue));
            Assert.Equal(Interface.AlarmLevel.Major, record.AlarmLevel);
            Assert.Equal(AlarmRuleType.AnalogLimit, record.AlarmRuleType);
            Assert.Equal("too high", record.AlarmContent);
            Assert.Equal("Tag.Demo.Temp", record.LinkTagFullName);
            Assert.InRange(record.TriggerTime, before.AddSeconds(-1), DateTime.Now);
            Assert.Equal(1, alarms.GetAlarmCount());

            // A higher value inside the same band raises nothing new.
            tags.WriteTag("Tag.Demo.Temp", 97.0);
            tags.WriteTag("Tag.Demo.Temp", 80.0);
            var recovered = WaitRecord(alarms, sub, seen, r => Recovered(r, "Alarm.TempHigh"));
            Assert.NotNull(recovered);
            Assert.Equal(80.0, Convert.ToDouble(recovered.RecoveryValue));
            Assert.Single(seen, r => Active(r, "Alarm.TempHigh"));
            Assert.Equal(0, alarms.GetAlarmCount());
            project.Stop();
        }

        [Fact]
        public void AnalogLimitWithDelay_ShortExcursionRaisesNothing_LongerOneRaises()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();

            // Back inside before the 1 s delay: the buffered alarm is dropped unseen.
            tags.WriteTag("Tag.Demo.Heat", 95.0);
            System.Threading.Thread.Sleep(300);
            tags.WriteTag("Tag.Demo.Heat", 80.0);
            System.Threading.Thread.Sleep(1500);
            seen.AddRange(alarms.GetAllAlarmRecords(sub));
            Assert.DoesNotContain(seen, r => r.LinkAlarmPath == "Alarm.HeatHigh");

            var before = DateTime.Now;
            tags.WriteTag("Tag.Demo.Heat", 95.0);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.HeatHigh")));
            Assert.True(DateTime.Now - before >= TimeSpan.FromSeconds(1));
            project.Stop();
        }

        [Fact]
        public void DigitalStringDeviationAndRateRules_RaiseAndRecover()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();

            void RaiseAndRecover(string path, Action raise, Action recover)
            {
                raise();
                Assert.True(WaitRecord(alarms, sub, seen, r => Active(r, path)) != null, path + " raised");
                recover();
                Assert.True(WaitRecord(alarms, sub, seen, r => Recovered(r, path)) != null, path + " recovered");
            }

            // DigitalPreset "On": alarm while true.
            RaiseAndRecover("Alarm.DoorOpen", () => tags.WriteTag("Tag.Demo.Door", true), () => tags.WriteTag("Tag.Demo.Door", false));
            // StringPreset: alarm while the text is the preset.
            RaiseAndRecover("Alarm.ModeFault", () => tags.WriteTag("Tag.Demo.Mode", "FAULT"), () => tags.WriteTag("Tag.Demo.Mode", "RUN"));
            // StringChanged: every change raises; the next change recovers it and raises anew.
            RaiseAndRecover("Alarm.BatchChanged", () => tags.WriteTag("Tag.Demo.Batch", "B2"), () => tags.WriteTag("Tag.Demo.Batch", "B3"));
            Assert.Equal(2, seen.Count(r => Active(r, "Alarm.BatchChanged")));
            // AnalogDeviation 50 ± 5, dead band 1: 56 deviates, 50 is back inside.
            RaiseAndRecover("Alarm.FlowDeviation", () => tags.WriteTag("Tag.Demo.Flow", 56.0), () => tags.WriteTag("Tag.Demo.Flow", 50.0));
            // AnalogRate, one-way rising, absolute limit 5: a rise of 2 is too slow, one of 18 is not.
            // Its no-change limit names a tag, not yet known while the alarm file is read.
            RaiseAndRecover("Alarm.LevelSlow", () => { tags.WriteTag("Tag.Demo.Level", 10.0); tags.WriteTag("Tag.Demo.Level", 12.0); },
                () => tags.WriteTag("Tag.Demo.Level", 30.0));
            Assert.Single(seen, r => Active(r, "Alarm.LevelSlow"));
            Assert.Equal(12.0, Convert.ToDouble(seen.First(r => Active(r, "Alarm.LevelSlow")).AlarmValue));
            project.Stop();
        }

        [Fact]
        public void DigitalPreset_SameValueWrittenAgain_KeepsTheOneActiveRecord()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();

            tags.WriteTag("Tag.Demo.Door", true);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.DoorOpen")));
            tags.WriteTag("Tag.Demo.Door", true);
            tags.WriteTag("Tag.Demo.Door", true);
            System.Threading.Thread.Sleep(1500);
            seen.AddRange(alarms.GetAllAlarmRecords(sub));
            Assert.DoesNotContain(seen, r => Recovered(r, "Alarm.DoorOpen"));
            Assert.Single(seen, r => Active(r, "Alarm.DoorOpen"));
            Assert.Equal(1, alarms.GetAlarmCount());
            project.Stop();
        }

        [Fact]
        public void AnalogLimit_RuleWithItsOwnName_RecoversWhenBackInside()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();

            tags.WriteTag("Tag.Demo.Oven", 95.0);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.OvenHigh")));
            tags.WriteTag("Tag.Demo.Oven", 80.0);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Recovered(r, "Alarm.OvenHigh")));
            Assert.Equal(0, alarms.GetAlarmCount());
            project.Stop();
        }

        [Fact]
        public void ExpressionCondition_GatesTheAlarm()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();

            // Gate false: past the limit, but no alarm.
            tags.WriteTag("Tag.Demo.Press", 95.0);
            System.Threading.Thread.Sleep(1500);
            seen.AddRange(alarms.GetAllAlarmRecords(sub));
            Assert.DoesNotContain(seen, r => r.LinkAlarmPath == "Alarm.PressHigh");

            // The gate opens: the present value is checked again and alarms.
            tags.WriteTag("Tag.Demo.Gate", true);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.PressHigh")));
            // It closes again: IsRecoveryAlarm recovers the alarm.
            tags.WriteTag("Tag.Demo.Gate", false);
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Recovered(r, "Alarm.PressHigh")));
            project.Stop();
        }

        [Fact]
        public void SubscriptionOverWebApi_GetsActiveAlarmsThenNewOnes_UnsubscribedAndIdleSubscribersAreDropped()
        {
            var port = FreePort();
            var project = Start(port);
            var tags = Tags(project);
            using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(20) };
            JToken Post(string method, string body)
            {
                var response = http.PostAsync("dataService/webapi/Alarm/" + method, new StringContent(body, Encoding.UTF8, "application/json")).Result;
                Assert.True(response.IsSuccessStatusCode, method + " " + response.StatusCode);
                var text = response.Content.ReadAsStringAsync().Result;
                return string.IsNullOrEmpty(text) ? JValue.CreateNull() : JToken.Parse(text);
            }
            List<AlarmRecord> Pull(long id) => Post("GetAllAlarmRecords", $"[{id}]").ToObject<List<AlarmRecord>>();
            Assert.True(WaitFor(() =>
            {
                try { return Post("GetAlarmCount", "[]").Value<int>() == 0; }
                catch (Exception) { return false; }
            }), "the WebAPI link answers");

            var first = Post("SubscribeAlarm", "[]").Value<long>();
            var seen = new List<AlarmRecord>();
            tags.WriteTag("Tag.Demo.Temp", 95.0);
            Assert.True(WaitFor(() => { seen.AddRange(Pull(first) ?? new List<AlarmRecord>()); return seen.Any(r => Active(r, "Alarm.TempHigh")); }));
            Assert.Equal(1, Post("GetAlarmCount", "[]").Value<int>());

            // A later subscriber first receives the alarms already active.
            var second = Post("SubscribeAlarm", "[]").Value<long>();
            Assert.NotEqual(first, second);
            Assert.Contains(Pull(second), r => Active(r, "Alarm.TempHigh"));

            Assert.True(Post("UnsubscribeAlarm", $"[{first}]").Value<bool>());
            Assert.Null(Pull(first));

            // A subscriber that has not pulled for 10 minutes is dropped by its timeout check
            // (made here without HTTP so the age is set before the check's first tick at 1 s, and
            // waited for without pulling, since a pull keeps it alive).
            var idle = Alarms(project).SubscribeAlarm();
            var subscribeManager = ((AlarmServer)project.Objects["AlarmServer"]).AlarmManager.AlarmSubscribeManager;
            typeof(AlarmSubCollection).GetField("_lastPullTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(subscribeManager.GetValues().First(s => s.ID == idle), DateTime.Now.AddMinutes(-11));
            Assert.True(WaitFor(() => subscribeManager.GetValues().All(s => s.ID != idle), 5000));
            Assert.Null(Pull(idle));
            Assert.NotNull(Pull(second));
            project.Stop();
        }

        [Fact]
        public void TriggerAckAndRecovery_RaiseBusEventsBoundByEventItems()
        {
            var project = Start();
            var alarms = Alarms(project);
            var tags = Tags(project);
            var events = new List<(string, AlarmEventArg)>();
            foreach (var name in new[] { "Event.AlarmOn", "Event.AlarmAck", "Event.AlarmOff" })
            {
                ((EventItem)project.Objects[name]).Notices.Add((item, data) =>
                {
                    lock (events) events.Add((item.Name, data as AlarmEventArg));
                });
            }
            AlarmEventArg Got(string item) { lock (events) return events.FirstOrDefault(e => e.Item1 == item && e.Item2?.FullName == "Alarm.TempHigh").Item2; }

            tags.WriteTag("Tag.Demo.Temp", 95.0);
            Assert.True(WaitFor(() => Got("AlarmOn") != null));
            Assert.Equal(AlarmStatus.Alarm, (AlarmStatus)Got("AlarmOn").AlarmRecord.GetPropertyValue("AlarmStatus"));

            Assert.False(alarms.AckAlarm(new Dictionary<string, object> { ["LinkAlarmPath"] = "Alarm.NoSuchAlarm" }, "op", "seen"));
            Assert.True(alarms.AckAlarm(new Dictionary<string, object> { ["LinkAlarmPath"] = "Alarm.TempHigh" }, "op", "seen"));
            Assert.True(WaitFor(() => Got("AlarmAck") != null));
            var acked = Got("AlarmAck").AlarmRecord;
            Assert.Equal(AlarmStatus.AlarmAcked, (AlarmStatus)acked.GetPropertyValue("AlarmStatus"));
            Assert.Equal("op", acked.GetPropertyValue("AckSource"));

            tags.WriteTag("Tag.Demo.Temp", 20.0);
            Assert.True(WaitFor(() => Got("AlarmOff") != null));
            Assert.Equal(AlarmStatus.AlarmAckedRecovery, (AlarmStatus)Got("AlarmOff").AlarmRecord.GetPropertyValue("AlarmStatus"));
            project.Stop();
        }

        [Fact]
        public void DriverAlarmsByProperties_AddAndRecover()
        {
            var project = Start();
            var alarms = Alarms(project);
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();
            // As the SECS/EUROMAP drivers call it by reflection.
            Assert.True(alarms.AddAlarm(new Dictionary<string, object>
            {
                ["AlarmType"] = "17", ["AlarmLevel"] = "Info", ["AlarmValue"] = 0, ["LimitValue"] = 0,
                ["AlarmSource"] = Environment.MachineName, ["AlarmContent"] = "paper jam", ["LinkAlarmPath"] = "Alarm.IO.Printer1"
            }));
            var record = WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.IO.Printer1"));
            Assert.Equal("paper jam", record.AlarmContent);
            Assert.Equal(1, alarms.GetAlarmCount());
            Assert.False(alarms.RecoveryAlarm(new Dictionary<string, object> { ["AlarmType"] = "18", ["LinkAlarmPath"] = "Alarm.IO.Printer1" }, 0));
            Assert.True(alarms.RecoveryAlarm(new Dictionary<string, object> { ["AlarmType"] = "17", ["LinkAlarmPath"] = "Alarm.IO.Printer1" }, 0));
            Assert.NotNull(WaitRecord(alarms, sub, seen, r => Recovered(r, "Alarm.IO.Printer1")));
            Assert.Equal(0, alarms.GetAlarmCount());
            project.Stop();
        }

        [Fact]
        public void RedundancyImage_RoundTripsRecordsAndSubscriptions()
        {
            var project = Start();
            var alarms = Alarms(project);
            var server = (AlarmServer)project.Objects["AlarmServer"];
            var sub = alarms.SubscribeAlarm();
            var seen = new List<AlarmRecord>();
            Tags(project).WriteTag("Tag.Demo.Temp", 95.0);
            var active = WaitRecord(alarms, sub, seen, r => Active(r, "Alarm.TempHigh"));

            // The image travels to the peer as JSON.
            var image = JsonConvert.SerializeObject(server.ReadImage());
            Assert.True(alarms.RecoveryAlarm(new Dictionary<string, object> { ["LinkAlarmPath"] = "Alarm.TempHigh" }, 0));
            Assert.True(alarms.UnsubscribeAlarm(sub));
            Assert.Equal(0, alarms.GetAlarmCount());

            server.ResolveImage(image);
            Assert.Equal(1, alarms.GetAlarmCount());
            Assert.NotNull(alarms.GetAllAlarmRecords(sub));
            var restored = alarms.GetAllAlarmRecords(alarms.SubscribeAlarm()).Single(r => r.LinkAlarmPath == "Alarm.TempHigh");
            Assert.Equal(active.TriggerTime, restored.TriggerTime);
            Assert.Equal(95.0, Convert.ToDouble(restored.AlarmValue));
            Assert.Equal(AlarmStatus.Alarm, restored.AlarmStatus);
            project.Stop();
        }
    }
}
