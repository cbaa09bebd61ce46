using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.HDA.Manager
{
    /// <summary>
    /// Takes one DataSource's values and hands them to its StoreWorker as points:
    /// ModuleSubscribeSource stores every change of the module's tags (paths whose first segment
    /// the module name contains, e.g. "Tag." for TagServer) and the records the module fires on
    /// the project (AlarmServer's alarms); ObjectSubscribeSource stores the listed paths as their
    /// DispatcherSetting says. A tag value is measurement TagRecord_ (Alarm_ under "Alarm.") plus
    /// _INT/_FLOAT/_BOOL/_STR, tags Name and ParentPath, fields Value and QualityStamp.
    /// </summary>
    public class SubscribeWorker
    {
        private readonly IProject _project;
        private readonly List<IDispatcher> _dispatchers = new List<IDispatcher>();
        private readonly List<ITag> _tags = new List<ITag>();
        private StateDataHandler _stateDataHandler;
        private volatile bool _paused;
        private bool _running;

        public DataSource DataSource { get; private set; }

        public StoreWorker StoreWorker { get; private set; }

        public SubscribeWorker(DataSource dataSource, StoreWorker storeWorker, IProject project)
        {
            DataSource = dataSource;
            StoreWorker = storeWorker;
            _project = project;
        }

        public void Start()
        {
            if (_running || _project == null)
                return;
            _running = true;
            _stateDataHandler = new StateDataHandler(this);
            _stateDataHandler.Start();
            if (DataSource.SubscribeSource is ObjectSubscribeSource objectSource)
            {
                foreach (var item in objectSource.ObjectSubscribeItems)
                {
                    var setting = item.DispatcherSetting ?? new DispatcherSetting();
                    foreach (var path in item.ObjectPaths.Distinct())
                    {
                        if (setting.DispatcherPattern == DispatcherPattern.None)
                            continue;
                        var dispatcher = DispatcherUtil.GetDispatcher(setting, path, true);
                        Register(dispatcher, setting.DispatcherPattern == DispatcherPattern.Timing);
                        if (setting.DispatcherPattern == DispatcherPattern.All)
                            Register(new TimerDispatcher(setting, path), true);
                    }
                }
            }
            else
            {
                foreach (var tag in _project.Objects.Values.OfType<ITag>().Where(t => IsModuleObject(t.FullName)))
                {
                    tag.ValueChanged += TagValueChanged;
                    _tags.Add(tag);
                }
                _project.NotifyMessage += ProjectNotifyMessage;
            }
        }

        private bool IsModuleObject(string fullName)
        {
            var moduleName = fullName?.Split('.').FirstOrDefault();
            return !string.IsNullOrEmpty(moduleName) && DataSource.ModuleName.Contains(moduleName);
        }

        private void Register(IDispatcher dispatcher, bool atTriggerTime)
        {
            if (dispatcher == null)
                return;
            dispatcher.Register(value => Record(value, atTriggerTime));
            _dispatchers.Add(dispatcher);
        }

        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
            var tag = e.Tag ?? sender as ITag;
            if (tag == null)
                return;
            Record(new DispatchValue
            {
                TagPath = tag.FullName,
                Vale = tag.Value,
                TimeStamp = tag.TimeStamp,
                QualityStamp = tag.QualityStamp,
                TriggerTime = DateTime.Now
            }, false);
        }

        /// <summary>
        /// Stores one dispatched value: at the trigger time for timed dispatches, at the tag's
        /// own time stamp for changes.
        /// </summary>
        private void Record(DispatchValue value, bool atTriggerTime)
        {
            try
            {
                if (value?.TagPath == null)
                    return;
                var index = value.TagPath.LastIndexOf('.');
                var tagValue = new TagChangedDispatcherValue
                {
                    TagPath = value.TagPath,
                    Vale = value.Vale,
                    TimeStamp = value.TimeStamp,
                    QualityStamp = value.QualityStamp,
                    TriggerTime = value.TriggerTime,
                    IsStateRecord = value.IsStateRecord,
                    ParentPath = index > 0 ? value.TagPath.Substring(0, index) : string.Empty,
                    Name = index > 0 ? value.TagPath.Substring(index + 1) : value.TagPath
                };
                _stateDataHandler?.Record(tagValue, _stateDataHandler.DeviceStateRecord);
                if (tagValue.Vale == null)
                    return;
                _project.Objects.TryGetValue(value.TagPath, out var obj);
                var valueType = (obj as ITag)?.ValueType ?? tagValue.Vale.GetType();
                var point = new Point
                {
                    Measurement = (value.TagPath.StartsWith("Alarm.", StringComparison.OrdinalIgnoreCase) ? "Alarm" : "TagRecord")
                        + Suffix(TableNameHelper.GetTableType(valueType)),
                    Timestamp = atTriggerTime || value.TimeStamp == default(DateTime) ? value.TriggerTime : value.TimeStamp
                };
                point.Tags.Add("Name", tagValue.Name);
                point.Tags.Add("ParentPath", tagValue.ParentPath);
                point.Fields.Add("Value", FieldValue(TableNameHelper.GetTableType(valueType), tagValue.Vale));
                point.Fields.Add("QualityStamp", (int)value.QualityStamp);
                AddData(point);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        private static string Suffix(TableType tableType)
        {
            switch (tableType)
            {
                case TableType.Int:
                    return "_INT";
                case TableType.Float:
                    return "_FLOAT";
                case TableType.Boolean:
                    return "_BOOL";
                default:
                    return "_STR";
            }
        }

        private static object FieldValue(TableType tableType, object value)
        {
            switch (tableType)
            {
                case TableType.Int:
                    return Convert.ToInt64(value);
                case TableType.Float:
                    return Convert.ToDouble(value);
                case TableType.Boolean:
                    return Convert.ToBoolean(value);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Records the module fires on the project (TimeDataMsg with this module as source):
        /// alarm records go to Alarm_ + the alarm tag's value suffix, others to their type's table.
        /// </summary>
        private void ProjectNotifyMessage(object sender, MsgEventArgs e)
        {
            try
            {
                if (_paused || !(e?.Msg is TimeDataMsg msg) || msg.TimeData == null || msg.MsgSource != DataSource.ModuleName)
                    return;
                string tableName = null;
                if (msg.FullName != null && msg.FullName.StartsWith("Alarm.", StringComparison.OrdinalIgnoreCase))
                {
                    var valueType = msg.DataType ?? (msg.Object?.GetPropertyValue("Tag") as ITag)?.ValueType;
                    tableName = "Alarm" + Suffix(TableNameHelper.GetTableType(valueType));
                }
                StoreWorker.Insert(msg.TimeData, tableName);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public void AddData(Point point)
        {
            if (_paused)
                return;
            StoreWorker.InsertPoint(point);
        }

        public void Stop()
        {
            if (!_running)
                return;
            _running = false;
            foreach (var dispatcher in _dispatchers)
            {
                dispatcher.Stop();
            }
            _dispatchers.Clear();
            foreach (var tag in _tags)
            {
                tag.ValueChanged -= TagValueChanged;
            }
            _tags.Clear();
            if (_project != null)
                _project.NotifyMessage -= ProjectNotifyMessage;
            _stateDataHandler?.Stop();
        }

        /// <summary>
        /// Redundancy: the standby stops storing, the active one stores again.
        /// </summary>
        public void RddcStart()
        {
            _paused = false;
        }

        public void RddcStop()
        {
            _paused = true;
        }
    }
}
