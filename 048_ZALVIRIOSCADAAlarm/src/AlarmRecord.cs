/*
 * Holds one alarm occurrence: its rule type, level, status, values, text fields and its trigger,
 * ack and recovery times. The alarm's path is kept both whole, as LinkAlarmPath, and split into
 * ParentPath and Name, and the path property derives one form from the other so that either can be
 * set. Clone and GetPropertyValue are what AlarmRecordCollection uses to hand snapshots to events
 * and the trigger queue and to match records against name/value filters. SetPropertyValue is the
 * string-keyed counterpart for writing, and TimeStamp is a second name for TriggerTime.
 */
using ZALVIRIO.SCADA.Common.Interfaces;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Interfaces;
using System;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警记录
    /// </summary>
    public class AlarmRecord : IAlarmRecord, IDisposable, ITimeData, IQueryData
    {
        /// <summary>
        /// Backing store for LinkAlarmPath; stays null until it is set or until the getter first
        /// builds it from ParentPath and Name.
        /// </summary>
        private string _linkAlarmPath;
        [DbColumn(IsIndex=true)]
        public AlarmRuleType AlarmRuleType { get; set; }

        [DbColumn(IsIgnore=true)]
        public long AlarmID { get; set; } 

        /// <summary>
        /// The whole dotted path is flagged IsIgnore while its two parts, ParentPath and Name, are
        /// flagged IsIndex; the getter and setter keep the three in step.
        /// </summary>
        [DbColumn(IsIgnore = true)]
        public string LinkAlarmPath {
            get {
                // Built lazily and cached, only when nothing is stored yet and both parts are
                // non-empty: ParentPath "Area1.Pump" and Name "HighTemp" give
                // "Area1.Pump.HighTemp". Once cached, later changes to Name or ParentPath are not
                // reflected, and with either part empty the stored value (possibly null) is
                // returned.
                if (string.IsNullOrEmpty(_linkAlarmPath) && !string.IsNullOrEmpty(ParentPath) &&
                    !string.IsNullOrEmpty(Name))
                {
                    _linkAlarmPath = ParentPath + "." + Name;
                }

                return _linkAlarmPath;
            }
            set {
                // A null or empty value is stored and leaves Name and ParentPath untouched, so the
                // next get rebuilds the path from them if both are set.
                _linkAlarmPath = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Splits at the last dot: "Area1.Pump.HighTemp" gives ParentPath "Area1.Pump"
                    // and Name "HighTemp". With no dot, a leading dot (i == 0) or a trailing dot,
                    // the whole string becomes Name and ParentPath keeps its previous value.
                    int i = value.LastIndexOf('.');
                    if (i > 0 && i < value.Length - 1)
                    {
                        Name = value.Substring(i + 1);
                        ParentPath = value.Substring(0, i);
                    }
                    else Name = value;
                    
                }
                
            }
        }

        public string LinkTagFullName { get; set; }

        /// <summary>
        /// Excluded from Newtonsoft JSON output; a deserialized record gets it back when the JSON's
        /// LinkAlarmPath is assigned through the setter above.
        /// </summary>
        [DbColumn(IsIndex = true)]
        [JsonIgnore]
        public string ParentPath { get; set; }

        [DbColumn(IsIndex = true)]
        public string Name { get; set; }

        [DbColumn(IsIndex = true)]
        public string AlarmType { get; set; }


        /// <summary>
        /// Typed as object, like LimitValue and RecoveryValue, so it can hold any boxed value;
        /// Clone and SetPropertyValue assign these by reference with no conversion.
        /// </summary>
        public object AlarmValue { get; set; }

        public string AlarmChildrenValue { get; set; }

        public string AssetsCode { get; set; }

        public object LimitValue { get; set; }
        public object RecoveryValue { get; set; }


        [DbColumn(IsIndex = true)] 
        public AlarmLevel AlarmLevel { get; set; } = AlarmLevel.Info;

        public AlarmStatus AlarmStatus { get; set; }


        public string AlarmSource { get; set; }

        public string AlarmContent { get; set; }
        public string AlarmReason { get; set; }

        /// <summary>
        /// Flagged IsIgnore, while TimeStamp, which reads and writes this same value, is flagged
        /// IsPrimaryKey.
        /// </summary>
        [Obsolete]
        [DbColumn(IsIgnore = true)] 
        public DateTime TriggerTime { get; set; }

        public DateTime AckedTime { get; set; }
        public DateTime RecoveryTime { get; set; }
        public string AckReason { get; set; }
        public string AckSource { get; set; }
        public string ImproveStrategy { get; set; }
        public string Remark { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// A fresh GUID string per instance; Clone does not copy it, so every clone gets its own
        /// Uid.
        /// </summary>
        [DbColumn(IsIgnore = true)]
        public string Uid { get; set; } = $"{Guid.NewGuid()}";

        /// <summary>
        /// Alias for TriggerTime: setting either one changes both.
        /// </summary>
        [DbColumn(IsPrimaryKey = true)] public DateTime TimeStamp { get => TriggerTime; set => TriggerTime = value; }

        public AlarmRecord()
        {
        }

        /// <summary>
        /// Builds a new record field by field; object-typed values are shared by reference, not
        /// deep-copied. Name and ParentPath are not assigned directly but come from the
        /// LinkAlarmPath setter splitting the source's path, so a source path with no dot yields a
        /// clone whose Name is the whole path and whose ParentPath is null. Reading LinkAlarmPath
        /// here may also cache the built path on the source.
        /// </summary>
        public IAlarmRecord Clone()
        {
            return new AlarmRecord()
            {
                AlarmID = AlarmID,
                LinkAlarmPath = LinkAlarmPath,
                AlarmRuleType = AlarmRuleType,
                AlarmType = AlarmType,
                AlarmStatus = AlarmStatus,
                AlarmLevel = AlarmLevel,
                AlarmValue = AlarmValue,
                AlarmChildrenValue = AlarmChildrenValue,
                LimitValue = LimitValue,


                AlarmSource = AlarmSource,
                AlarmContent = AlarmContent,
                TriggerTime = TriggerTime,
                RecoveryValue = RecoveryValue,
                RecoveryTime = RecoveryTime,
                AckedTime = AckedTime,

                Description = Description,
                AlarmReason = AlarmReason,
                AckReason = AckReason,
                AckSource = AckSource,
                ImproveStrategy = ImproveStrategy,
                Remark = Remark,
                

                LinkTagFullName = LinkTagFullName,
                AssetsCode = AssetsCode
            };
        }

        /// <summary>
        /// Holds no resources; calling Dispose leaves the record fully usable.
        /// </summary>
        public void Dispose()
        {

        }

        public override string ToString()
        {

            // Placeholders are numbered by argument position, not by order in the text: {13} is
            // LinkAlarmPath, {15} LinkTagFullName, {16} AlarmChildrenValue. A new field needs its
            // argument appended and index {17}; AlarmReason, AckReason, AckSource and Remark are
            // not printed.
            return string.Format("AlarmID:{0},LinkAlarmPath: {13},LinkTagFullName:{15}, AlarmRuleType:{1}, AlarmType:{2}, AlarmStatus: {11}, AlarmLevel:{3} ," 
                + "AlarmValue:{4}, LimitValue:{5}, RecoveryValue:{6},ChildrenValue:{16}, AlarmContent:{7}, TriggerTime: {8}, AckedTime:{9}, RecoveryTime:{10},AlarmSource:{14} "
                + "Description:{12}",
                AlarmID, AlarmRuleType, AlarmType, AlarmLevel, AlarmValue, LimitValue, RecoveryValue, AlarmContent,
                TriggerTime, AckedTime, RecoveryTime, AlarmStatus, Description, LinkAlarmPath, AlarmSource, LinkTagFullName, AlarmChildrenValue);
        }


        /// <summary>
        /// Maps an exact, case-sensitive property name to its current value, boxed for value types.
        /// Returns null both for an unlisted name and for a property whose value is null; the
        /// matcher in AlarmRecordCollection treats either as a failed match. Uid, TimeStamp and
        /// AlarmChildrenValue have no case.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            switch (propertyName)
            {
                case "AlarmID":
                    return AlarmID;
                case "LinkAlarmPath":
                    return LinkAlarmPath;
                case "AlarmRuleType":
                    return AlarmRuleType;
                case "AlarmType":
                    return AlarmType;
                case "AlarmLevel":
                    return AlarmLevel;
                case "AlarmValue":
                    return AlarmValue;
                case "LimitValue":
                    return LimitValue;
                case "RecoveryValue":
                    return RecoveryValue;
                case "AlarmStatus":
                    return AlarmStatus;
                case "AlarmSource":
                    return AlarmSource;
                case "AlarmContent":
                    return AlarmContent;
                case "AlarmReason":
                    return AlarmReason;
                case "TriggerTime":
                    return TriggerTime;
                case "RecoveryTime":
                    return RecoveryTime;
                case "AckedTime":
                    return AckedTime;
                case "AckReason":
                    return AckReason;
                case "AckSource":
                    return AckSource;
                case "ImproveStrategy":
                    return ImproveStrategy;
                case "Remark":
                    return Remark;
                case "Description":
                    return Description;
                case "Name":
                    return Name;
                case "ParentPath":
                    return ParentPath;
                case "LinkTagFullName":
                    return LinkTagFullName;
                case "AssetsCode":
                    return AssetsCode;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns true when the name is known and the value converts; returns false for an unknown
        /// name (AlarmRuleType included) or when conversion throws.
        /// </summary>
        public bool SetPropertyValue(string propertyName, object value)
        {
            try
            {
                switch (propertyName)
                {
                    case "AlarmID":
                        // Convert.ToInt64 turns a null value into 0 rather than throwing.
                        AlarmID = Convert.ToInt64(value);
                        return true;
                    case "LinkAlarmPath":
                        // Goes through the path setter, so Name and ParentPath are re-derived too.
                        // A null value throws on ToString and lands in the catch, as it does for
                        // every ToString case below.
                        LinkAlarmPath = value.ToString();
                        return true;
                    case "AlarmType":
                        AlarmType = value.ToString();
                        return true;
                    case "AlarmLevel":
                        // Enum.Parse accepts either a member name or its numeric text; an unknown
                        // name throws and yields false.
                        AlarmLevel = (AlarmLevel)Enum.Parse(typeof(AlarmLevel), value.ToString());
                        return true;
                    case "AlarmValue":
                        AlarmValue = value;
                        return true;
                    case "LimitValue":
                        LimitValue = value;
                        return true;
                    case "RecoveryValue":
                        RecoveryValue = value;
                        return true;
                    case "AlarmStatus":
                        AlarmStatus = (AlarmStatus) Enum.Parse(typeof(AlarmStatus), value.ToString());
                        return true;
                    case "AlarmSource":
                        AlarmSource = value.ToString();
                        return true;
                    case "AlarmContent":
                        AlarmContent = value.ToString();
                        return true;
                    case "AlarmReason":
                        AlarmReason = value.ToString();
                        return true;
                    case "TriggerTime":
                        // Convert.ToDateTime parses strings with the current culture and turns a
                        // null value into DateTime.MinValue.
                        TriggerTime = Convert.ToDateTime(value);
                        return true;
                    case "RecoveryTime":
                        RecoveryTime = Convert.ToDateTime(value);
                        return true;
                    case "AckedTime":
                        AckedTime = Convert.ToDateTime(value);
                        return true;
                    case "AckReason":
                        AckReason = value.ToString();
                        return true;
                    case "AckSource":
                        AckSource = value.ToString();
                        return true;
                    case "ImproveStrategy":
                        ImproveStrategy = value.ToString();
                        return true;
                    case "Remark":
                        Remark = value.ToString();
                        return true;
                    case "Description":
                        Description = value.ToString();
                        return true;
                    case "Name":
                        Name = value.ToString();
                        return true;
                    case "ParentPath":
                        ParentPath = value.ToString();
                        return true;
                    case "LinkTagFullName":
                        LinkTagFullName = value.ToString();
                        return true;
                    case "AssetsCode":
                        AssetsCode = value.ToString();
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                // The record is left unchanged on failure, because each case converts fully before
                // its single assignment.
                return false;
            }
        }
    }
}
