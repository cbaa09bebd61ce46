/*
 * Runs the alarm subsystem as a controllable runner. Load gets an AlarmManager from a JSON file,
 * or builds an empty one, or wraps an older file whose root is a bare AlarmGroup. Init then
 * creates the command object and the condition script manager and registers alarm events. Start
 * and Stop drive the manager and the script manager in opposite orders. ReadImage and ResolveImage
 * turn active alarms, temporary alarms and client subscriptions into a dictionary of JSON strings
 * and back, for replication. Load must come before Init, and Init before Start, because each step
 * uses objects the previous one sets up.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Alarm.Conditions;
using ZALVIRIO.SCADA.Alarm.Helper;
using System.Linq;

namespace ZALVIRIO.SCADA.Alarm
{
    public class AlarmServer : Runner, IRemote, IRDDCNotify
    {

        public override string ClassType
        {
            get
            {
                // The string is the full type name, a comma, then the assembly's module file name.
                // The setter discards whatever is assigned, so a deserialized value never replaces
                // it.
                return typeof(AlarmServer).FullName + "," + typeof(AlarmServer).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        #region 实现"IRun"接口
        [JsonIgnore]
        public override IBaseCommand Command { get => AlarmCommand; set => AlarmCommand = value as AlarmCommand; }

        [Script(ScriptType = ScriptType.Command, VisibleLevel = VisibleLevel.Public)]
        [JsonIgnore]
        public AlarmCommand AlarmCommand { get; set; }

        #endregion

        #region 实现"交换平台服务"接口

        public AlarmManager AlarmManager { get; set; }

        [JsonIgnore]
        public IRDDCNotifyManager RDDCNotifyManager { get; set; }
        #endregion
        #region 属性
        public string RootName
        {
            get
            {
                return "Alarm";
            }
        }

        [JsonIgnore]
        public AlarmGroup RootGroup => AlarmManager?.RootGroup;

        [JsonIgnore]
        public AlarmTemplate AlarmTemplate => AlarmManager?.AlarmTemplate;

        [JsonIgnore]
        public AlarmConditionScriptManager AlarmConditionScriptManager { get; set; }

        public override bool Exit()
        {
            // Exit stops only a running server, and it reports success either way.
            if (IsRunning)
            {
                Stop();
            }
            return true;
        }

        public object GetPopulatedObject(bool image)
        {
            return null;
        }

        public List<string> GetSubscribedServices()
        {
            // A single wildcard pattern covers every service name under the "Alarm." prefix.
            return new List<string>() { "Alarm.*" };
        }

        public override bool Init()
        {
            Status = ControllerStatus.Initing;
            // AlarmManager comes from Load, so calling Init before Load fails here with a null
            // reference.
            AlarmManager.Init();
            AlarmCommand = new AlarmCommand(this, nameof(AlarmCommand));
            // The Command setter casts back to the same AlarmCommand instance, so both properties
            // refer to one object.
            Command = AlarmCommand;
            AlarmConditionScriptManager = new AlarmConditionScriptManager();
            AlarmEventHelper.RegisterEvent();
            return true;
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            // A missing file gives an empty manager, and Repository is not created in this branch.
            if (!File.Exists(fileName))
            {
                AlarmManager = new AlarmManager
                {
                    Name = nameof(AlarmManager),
                };
            }
            else
            {
                Repository = new JsonRepository(FileName);
                Repository.Load(typeof(AlarmManager));
                AlarmManager = Repository.Model as AlarmManager;
                // When the file's root does not deserialize as a manager with the expected name,
                // the same file is read again as a bare AlarmGroup. That group becomes the root of
                // a fresh manager.
                if (AlarmManager == null || AlarmManager.Name != nameof(AlarmManager))
                {
                    AlarmManager = new AlarmManager
                    {
                        Name = nameof(AlarmManager),
                    };
                    Repository.Load(typeof(AlarmGroup));
                    if (Repository.Model is AlarmGroup alarmGroup)
                    {
                        AlarmManager.RootGroup = alarmGroup;
                        alarmGroup.Parent = AlarmManager;
                        // Save runs right after the conversion, and only when the old group format
                        // was recognised.
                        Save();
                    }
                }
            }
            // The parent link is set in every branch, including when the file was missing.
            AlarmManager.Parent = this;
            return true;
        }



        public void Notify(IRDDCNotifyInfo info)
        {
            RDDCNotifyManager?.NotifySwitch(info);
        }

        public object ReadChanged()
        {
            return null;
        }


        public object ReadImage()
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // Each collection is serialized to its own string, so the image holds JSON text
                // rather than objects. ResolveImage parses each string back.
                string jsonAlarmCollection = JsonHelper.JsonSerialize(AlarmManager.AlarmRecordCollection.AlarmCollection);
                string jsonTempCollection = JsonHelper.JsonSerialize(AlarmManager.AlarmRecordCollection.AlarmTempCollection);

                dic.Add("AlarmCollection", jsonAlarmCollection);
                dic.Add("AlarmTempCollection", jsonTempCollection);

                // 订阅数据
                string jsonSubscribeCollection = JsonHelper.JsonSerialize(AlarmManager.AlarmSubscribeManager.AlarmSubscribeCollection.Select(kv => kv.Value).ToArray());
                dic.Add(AlarmManager.AlarmSubscribeManager.Name, jsonSubscribeCollection);
                return dic;
            }
            catch (Exception e)
            {
                // Any failure is logged and returns null, never a partly filled dictionary.
                Logger.Warn(e.ToString());
                return null;
            }
        }


        public void ResolveChanged(object changed)
        {

        }

        public void ResolveImage(object image)
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The image is expected as the JSON text of a dictionary shaped like the one
                // ReadImage returns.
                dic = JsonHelper.JsonDeserialize<Dictionary<string, object>>(image.ToString());
                if (dic == null || dic.Count == 0)
                {
                    return;
                }

                // 报警数据
                string cname = "AlarmCollection";
                // Indexing by key throws when either alarm key is missing. The catch below then
                // logs it and nothing further is applied. The subscription key, by contrast, is
                // optional.
                List<AlarmRecord> alarmCollection = JsonHelper.JsonDeserialize<List<AlarmRecord>>(dic[cname].ToString());
                string tname = "AlarmTempCollection";
                List<AlarmRecord> alarmTempCollection = JsonHelper.JsonDeserialize<List<AlarmRecord>>(dic[tname].ToString());

                // A null or empty list leaves the local collection as it is. An image with zero
                // alarms therefore does not clear the existing records.
                if (alarmCollection != null && alarmCollection?.Count > 0)
                {
                    this.AlarmManager.AlarmRecordCollection.AlarmCollection.Clear();
                    foreach (var col in alarmCollection)
                    {
                        this.AlarmManager.AlarmRecordCollection.AlarmCollection.Add(col);
                    }
                }

                if (alarmTempCollection != null && alarmTempCollection?.Count > 0)
                {
                    this.AlarmManager.AlarmRecordCollection.AlarmTempCollection.Clear();
                    foreach (var col in alarmTempCollection)
                    {
                        this.AlarmManager.AlarmRecordCollection.AlarmTempCollection.Add(col);
                    }
                }

                // 订阅数据
                if (dic.TryGetValue(AlarmManager.AlarmSubscribeManager.Name, out var subData) && subData != null)
                {
                    List<AlarmSubCollection> alarmSubscribeCollection = JsonHelper.JsonDeserialize<List<AlarmSubCollection>>(subData.ToString());
                    if (alarmSubscribeCollection != null)
                    {
                        foreach (var col in alarmSubscribeCollection)
                        {
                            this.AlarmManager.AlarmSubscribeManager.Add(col);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Warn(e.ToString());
                return;
            }

        }
        public override bool SaveAs(string fileName)
        {
            return Save(fileName, AlarmManager);
        }

        public override bool Start()
        {
            // A second Start returns false. IsRunning is set before the managers start.
            if (IsRunning)
            {
                return false;
            }
            IsRunning = true;
            Status = ControllerStatus.Starting;
            // The manager starts before the condition scripts, and Stop shuts them down in
            // reverse.
            AlarmManager.Start();
            AlarmConditionScriptManager.Start();
            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            AlarmConditionScriptManager.Stop();
            AlarmManager.Stop();
            IsRunning = false;
            // After Stop the status returns to Initing, not a separate stopped state, so Start can
            // run again without another Init.
            Status = ControllerStatus.Initing;
            return true;
        }

        #endregion
    }
}
