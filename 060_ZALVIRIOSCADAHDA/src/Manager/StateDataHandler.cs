/*
 * Tracks the latest state of each device tag and turns it into Point records that it hands to a
 * SubscribeWorker. DeviceStateRecord keys each entry by parent path plus name. The first value for
 * a path is stored and saved. Later values extend its end time, and a changed value also saves the
 * closing record and then a new one. Start runs a background loop that, every UpdateInterval
 * milliseconds, sets every entry's end time to now and resends it. Both paths lock the same
 * dictionary.
 */
namespace ZALVIRIO.SCADA.HDA.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using ZALVIRIO.SCADA.Common.Diapatcher;
    using ZALVIRIO.SCADA.DataHelper.Entities;

    public class StateDataHandler
    {
        private bool _isRunning;

        /// <summary>
        /// Milliseconds passed to Thread.Sleep between refresh passes; the default 10000 is 10
        /// seconds, and a new value takes effect after the current sleep.
        /// </summary>
        public int UpdateInterval { get; set; } = 10000;

        /// <summary>
        /// Holds one mutable record per "ParentPath.Name" key; entries are added but never removed
        /// here.
        /// </summary>
        private Dictionary<string, DeviceStateData> DeviceState_Dic
            = new Dictionary<string, DeviceStateData>();

        private SubscribeWorker _subscribeWorker;

        public const string StateRecordTableName = "StateRecord";

        public StateDataHandler(SubscribeWorker subscribeWorker)
        {
            _subscribeWorker = subscribeWorker;
        }

        private void Init()
        {
        }

        public void UserStateRecord(DispatchValue tagChangedDispatcher)
        {
        }

        public void DeviceStateRecord(DispatchValue obj)
        {
            // Values not flagged for state recording, and values that are not
            // TagChangedDispatcherValue, are ignored.
            if (obj.IsStateRecord)
            {
                lock (DeviceState_Dic)
                if (obj is TagChangedDispatcherValue tagValue)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append(tagValue.ParentPath);
                    stringBuilder.Append(".");
                    stringBuilder.Append(tagValue.Name);
                    // For example, ParentPath "Line1" and Name "Pump" give the key "Line1.Pump".
                    string path2 = stringBuilder.ToString();
                    if (!DeviceState_Dic.ContainsKey(path2)) //record first state, add it to dictionary.
                    {
                        string measurementName = StateRecordTableName;

                        // The first record leaves EndTimeStamp at its default; a null value stays
                        // null.
                        DeviceStateData deviceStateData = new DeviceStateData
                        {
                            ParentPath = tagValue.ParentPath,
                            Name = tagValue.Name,
                            TimeStamp = obj.TriggerTime,// take trigger time
                            Value = obj.Vale?.ToString(),
                            MeasurementName = measurementName
                        };

                        DeviceState_Dic.Add(path2, deviceStateData);
                        SaveDeviceRecord(deviceStateData);
                    }
                    else
                    {
                        DeviceStateData deviceData = DeviceState_Dic[path2];
                        // The end time is extended before the comparison, so the record saved for
                        // the old value closes at this trigger time in UTC.
                        deviceData.EndTimeStamp = obj.TriggerTime.ToUniversalTime();

                        // Compares stored string to the new value's string; a null value is
                        // kept as null, as in the first record.
                        if (!string.Equals(deviceData.Value, tagValue.Vale?.ToString()))// value change
                        {
                            // The old value is saved first with its closing end time, then the
                            // same object is switched to the new start time and value and saved
                            // again.
                            SaveDeviceRecord(deviceData);

                            deviceData.TimeStamp = obj.TriggerTime;
                            deviceData.Value = tagValue.Vale?.ToString();
                            deviceData.EndTimeStamp = DateTime.UtcNow;

                            SaveDeviceRecord(deviceData);
                        }
                        else
                        {
                            // An unchanged value resends the segment with a later end time; its
                            // timestamp and tags are unchanged, so its key matches earlier points
                            // for that segment.
                            SaveDeviceRecord(deviceData);
                        }
                    }

                }
            }
        }

        private void SaveDeviceRecord(DeviceStateData deviceStateData)
        {
            Point point = new Point
            {
                Measurement = deviceStateData.MeasurementName,
                Timestamp = deviceStateData.TimeStamp,
            };
            point.Tags.Add("Name", deviceStateData.Name);
            point.Tags.Add("ParentPath", deviceStateData.ParentPath);

            // With a null value, neither the Value nor the EndTimeStamp field is written.
            if (deviceStateData.Value != null)
            {
                point.Fields.Add("Value", deviceStateData.Value);
                point.Fields.Add("EndTimeStamp", deviceStateData.EndTimeStamp);
            }

            // The key depends only on the start timestamp and the tags, so every save of one
            // segment gets the same key.
            point.Key = Point.GetKey(point.Timestamp, point.Tags);

            _subscribeWorker.AddData(point);
        }

        public void Record(DispatchValue dispatcherValue, StateRecordDelegate recordDelegate)
        {
            // The caller chooses the handler, for example DeviceStateRecord.
            recordDelegate(dispatcherValue);
        }

        public void Start()
        {
            _isRunning = true;
            Thread thread = new Thread(HandleStateInterval);
            // As a background thread, the loop does not keep the process alive.
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            _isRunning = false;
            // This runs one final pass so end times reflect the stop; the loop thread may still
            // finish its sleep and exit on its next check.
            UpdateStateInterval();
        }

        private void HandleStateInterval()
        {
            while (_isRunning)
            {
                UpdateStateInterval();
                Thread.Sleep(UpdateInterval);
            }
        }

        /// <summary>
        /// Runs on the background thread while DeviceStateRecord may add entries on the caller's
        /// thread; both lock the dictionary, so an add cannot happen during this loop.
        /// </summary>
        private void UpdateStateInterval()
        {
            lock (DeviceState_Dic)
            foreach (var item in DeviceState_Dic)
            {
                var item_Value = item.Value;

                // A steady state keeps its start time while its end time moves forward on each
                // pass.
                item_Value.EndTimeStamp = DateTime.UtcNow;// update latest endtimestamp

                Point point = new Point
                {
                    Measurement = item_Value.MeasurementName,
                    Timestamp = item_Value.TimeStamp,
                };

                point.Tags.Add("Name", item_Value.Name);
                point.Tags.Add("ParentPath", item_Value.ParentPath);

                if (item_Value.Value != null)
                {
                    var valueStr = item_Value.Value.ToString();

                    point.Fields.Add("Value", valueStr);
                    point.Fields.Add("EndTimeStamp", item_Value.EndTimeStamp);
                }

                point.Key = Point.GetKey(point.Timestamp, point.Tags);

                _subscribeWorker.AddData(point);
            }
        }
    }
}
