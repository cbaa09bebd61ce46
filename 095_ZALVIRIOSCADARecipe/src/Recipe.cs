/*
 * Holds a recipe as a table in which elements are typed columns and records are named rows, and
 * name lookups search elements before records. The add, insert and delete methods keep each record
 * holding a slot for each element, work while the project message cache tags the thread, and then
 * send one CollectionMsg through OnNotifyMessage. Resolve applies such messages, and PropertyMsg
 * current-record changes, when they arrive. SetValues and UpdateFromTag change a record and raise
 * ValueChanged. LoadToTag writes a record into its linked tags, then a background thread polls
 * those tags until they confirm and raises RecipeDownloaded.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.Recipe
{
    public class Recipe : BaseObjCollection<IBaseObject>, IMsgResolver
    {
        /// <summary>
        /// The confirmation poll checks this field on each pass and stops once it points at another
        /// thread or at null, so replacing or clearing it ends the old poll.
        /// </summary>
        private Thread _loadTagThread;
        private ObjectCollection<Recipe, Element> _elements;
        private ObjectCollection<Recipe, Record> _records;
        /// <summary>
        /// LoadToTag resets this to false, and the poll sets it once every linked tag confirms.
        /// </summary>
        internal bool IsLoadSuccess { get; set; }
        public ObjectCollection<Recipe, Element> Elements
        {
            get { return _elements ?? (_elements = new ObjectCollection<Recipe, Element>(this)); }
            set { _elements = value; }
        }
        public ObjectCollection<Recipe, Record> Records
        {
            get { return _records ?? (_records = new ObjectCollection<Recipe, Record>(this)); }
            set { _records = value; }
        }
        private Record _currentRecord;
        public Record CurrentRecord
        {
            get { return _currentRecord; }
            set
            {
                // Null and the record that is already current are ignored, so the current record
                // can be changed but not cleared.
                if (value != _currentRecord && value != null)
                {
                    _currentRecord = value;
                    PropertyMsg msg = new PropertyMsg()
                    {
                        FullName = FullName,
                        MsgSource = nameof(CurrentRecord),
                        Value = _currentRecord.Name
                    };
                }
            }
        }

        /// <summary>
        /// A name found among the elements shadows a record with the same name.
        /// </summary>
        public override IBaseObject this[string name]
        {
            get
            {
                var item = Elements[name];
                return item == null ? (IBaseObject)Records[name] : item;
            }
        }
        /// <summary>
        /// Keys come back with element names first, then record names.
        /// </summary>
        public override List<string> GetKeys()
        {
            var keys = Elements.Keys;
            keys.AddRange(Records.Keys);
            return keys;
        }

        public override List<IBaseObject> GetValues()
        {
            var values = Elements.Values.OfType<IBaseObject>().ToList();
            values.AddRange(Records.Values.OfType<IBaseObject>().ToList());
            return values;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // A parent whose Identity is long.MinValue makes this recipe check the name against
            // both its elements and its records, so an element and a record cannot share a name.
            if (parent != null &&
                parent.Identity == long.MinValue)
            {
                return (Elements[name] == null &&
                        Records[name] == null);
            }
            // Any other parent is asked instead, given a throwaway Recipe carrying the marker
            // Identity; with no parent, every name counts as unique.
            if (parent != null)
            {
                return parent.IsUniqueName(name, new Recipe() { Identity = long.MinValue });
            }
            return true;
        }
        public bool AddRecipeElement(Element element)
        {
            // Only element names are checked for duplicates here, and an empty or null name is
            // refused.
            if (string.IsNullOrEmpty(element.Name) || (Elements[element.Name] != null)) return false;
            // The thread is tagged (its changes send no message) while the collections change and
            // untagged before the single Add message is sent, so only that one message comes out.
            var cache = ServerHostManager.GetServerHost().Project.MsgCache;
            cache.TagCurrentThread();
            // The element is bound to this recipe before it is added, and each existing record
            // then gets a slot for it.
            element.Recipe = this;
            Elements.Add(element);
            foreach (var item in Records)
            {
                item.AddElement(element);
            }
            cache.UnTagCurrentThread();
            CollectionMsg msg = new CollectionMsg()
            {
                MsgSource = nameof(Elements),
                FullName = this.FullName,
                EventName = @"Add",
                Item = element
            };
            OnNotifyMessage(msg);
            return true;
        }

        public bool AddRecipeElement(string name, Type type)
        {
            Element newElement = new Element(this) { Name = name, DataType = type };
            return AddRecipeElement(newElement);
        }
        public bool AddRecipeElement(string name, Type type, string tagName, string description = "")
        {
            // DataType is assigned before LinkTagFullName, so the tag check in the DataType setter
            // runs while the name is still unset, and the given tag name is kept as passed.
            Element newElement = new Element(this) { Name = name, DataType = type, LinkTagFullName = tagName, Description = description };
            return AddRecipeElement(newElement);
        }
        public bool AddRecipeRecord(string name, string description = "")
        {
            Record newRecord = new Record(this) { Name = name, Description = description };
            return AddRecipeRecord(newRecord);
        }
        public bool AddRecipeRecord(string name, ICollection<object> values, string description = "")
        {
            Record newRecord = new Record(this) { Name = name, Description = description };
            bool success = AddRecipeRecord(newRecord);
            // Values are applied only after the record was added, and an empty collection leaves
            // the record's values untouched.
            if (success && values.Count > 0)
            {
                newRecord.Values = values.ToArray();
            }
            return success;
        }
        public bool AddRecipeRecord(Record record)
        {
            // Only record names are checked for duplicates; after the add, the record gets a slot
            // for each element.
            if (Records[record.Name] != null) return false;
            var cache = ServerHostManager.GetServerHost().Project.MsgCache;
            cache.TagCurrentThread();
            record.Recipe = this;
            Records.Add(record);
            foreach (var item in Elements)
            {
                record.AddElement(item);
            }
            cache.UnTagCurrentThread();
            CollectionMsg msg = new CollectionMsg()
            {
                MsgSource = nameof(Records),
                FullName = this.FullName,
                EventName = @"Add",
                Item = record
            };
            OnNotifyMessage(msg);
            return true;
        }
        public bool InsertRecord(Record record, int index)
        {
            // index may equal Records.Count, which places the record at the end; a larger index or
            // a duplicate name is refused.
            if (Records[record.Name] != null || Records.Count < index) return false;
            var cache = ServerHostManager.GetServerHost().Project.MsgCache;
            cache.TagCurrentThread();
            Records.Insert(index, record);
            foreach (var item in Elements)
            {
                record.AddElement(item);
            }
            cache.UnTagCurrentThread();
            // The index travels in MsgSource after a semicolon, as in "Records;2", which Resolve
            // splits to repeat the insert at position 2.
            CollectionMsg msg = new CollectionMsg()
            {
                MsgSource = $"{nameof(Records)};{index}",
                FullName = this.FullName,
                EventName = @"Insert",
                Item = record
            };
            OnNotifyMessage(msg);
            return true;
        }
        public bool DeleteRecipeElement(Element element)
        {
            if ((element == null) || !Elements.Contains(element)) return false;
            var cache = ServerHostManager.GetServerHost().Project.MsgCache;
            cache.TagCurrentThread();
            Elements.Remove(element);
            // Each record also drops its value for the removed element, keeping records and
            // elements aligned column by column.
            foreach (var item in Records)
            {
                item.RemoveElement(element);
            }
            cache.UnTagCurrentThread();
            CollectionMsg msg = new CollectionMsg()
            {
                MsgSource = nameof(Elements),
                FullName = this.FullName,
                EventName = @"Remove",
                Item = element
            };
            OnNotifyMessage(msg);
            return true;
        }
        public bool DeleteRecipeElement(string name)
        {
            return DeleteRecipeElement(Elements[name]);
        }

        public bool DeleteRecipeRecord(string name)
        {
            return DeleteRecipeRecord(Records[name]);
        }
        public bool DeleteRecipeRecord(Record record)
        {
            if ((record == null) || !Records.Contains(record)) return false;
            var cache = ServerHostManager.GetServerHost().Project.MsgCache;
            cache.TagCurrentThread();
            // Removing a record needs no per-element work, because Element keeps no per-record
            // values of its own.
            Records.Remove(record);

            cache.UnTagCurrentThread();
            CollectionMsg msg = new CollectionMsg()
            {
                MsgSource = nameof(Records),
                FullName = this.FullName,
                EventName = @"Remove",
                Item = record
            };
            OnNotifyMessage(msg);
            return true;
        }
        public bool SetValues(string recordName, object[] values)
        {
            // The record must exist and the values must pass CheckRecordValueValidity before
            // anything is written; only then is ValueChanged raised with the old and new arrays.
            if (Records[recordName] == null) return false;
            if (!CheckRecordValueValidity(values)) return false;
            try
            {
                var setRecord = Records[recordName];
                var oldValue = setRecord.Values;
                setRecord.Values = values;
                IEventInfo evtInfo = new EventInfo { ModuleName = "Recipe", EventName = "ValueChanged" };
                EventValueArg evtArgs = new EventValueArg
                {
                    FullName = setRecord.FullName,
                    Value = setRecord.Values,
                    OldValue = oldValue,
                    ValueType = typeof(object[]).FullName,
                };
                ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(evtInfo, evtArgs);
                return true;
            }
            catch (Exception ex)
            {
                // A failure while writing the values or raising the event is logged and reported
                // as false.
                Logger.Warn($"recipe:{FullName} set value fail,record{recordName}, reason:{ex}");
                return false;
            }
        }
        private bool CheckRecordValueValidity(object[] values)
        {
            if (values == null)
            {
                return false;
            }
            // There must be exactly one value per element, in element order.
            if (values.Length != Elements.Count)
            {
                return false;
            }
            bool checkResult;
            object valueItem = null;
            Type dateType = null;
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // valueItem and dateType are kept outside the loop so the catch can log which
                    // value and target type failed.
                    valueItem = values[i];
                    dateType = Elements[i].DataType;
                    // Each value is only test-converted, and the result is discarded, so SetValues
                    // stores the values as given. A null for a string element makes ChangeType
                    // return null and fails here, while a null or "abc" for an int element throws
                    // and fails in the catch.
                    if (Convert.ChangeType(values[i], Elements[i].DataType) == null)
                    {
                        return false;
                    }
                }
                checkResult = true;
            }
            catch (Exception ex)
            {
                Logger.Warn($"数据格式不匹配：当前值:{valueItem},目标类型:{dateType},{ex}");
                checkResult = false;
            }
            return checkResult;
        }

        public bool UpdateFromTag(string recordName)
        {
            var record = Records[recordName];
            if (record == null)
            {
                return false;
            }
            var oldValue = record.Values;
            foreach (Element element in Elements)
            {
                // Elements whose linked name is not in the project, or whose object is not an
                // ITag, keep their record value.
                if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(element.LinkTagFullName))
                {
                    var tag = ServerHostManager.GetServerHost().Project.Objects[element.LinkTagFullName] as ITag;
                    if (tag != null)
                        element[recordName] = tag.Value;
                }
            }

            // ValueChanged is raised whenever the record exists, even if no element was linked.
            IEventInfo evtInfo = new EventInfo { ModuleName = "Recipe", EventName = "ValueChanged" };
            EventValueArg evtArgs = new EventValueArg
            {
                FullName = record.FullName,
                Value = record.Values,
                OldValue = oldValue,
                ValueType = typeof(object[]).FullName,
            };
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(evtInfo, evtArgs);
            return true;

        }


        public bool CheckCurrentRecordIsSameForTag()
        {
            if (CurrentRecord == null)
            {
                return false;
            }
            bool containSameValue = true;
            // Unlinked elements and tags the project lacks are skipped, so false comes only from a
            // missing current record or a mismatch.
            foreach (Element element in Elements)
            {
                if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(element.LinkTagFullName))
                {
                    var tag = ServerHostManager.GetServerHost().Project.Objects[element.LinkTagFullName] as ITag;
                    // Values are compared with object.Equals on the boxed values, so a tag holding
                    // long 5 and a record holding int 5 count as different.
                    if (tag != null && !Equals(tag.Value, element[CurrentRecord]))
                    {
                        containSameValue = false;
                        break;
                    }
                }
            }
            return containSameValue;
        }

        public bool LoadToTag(string recordName)
        {
            if (Records[recordName] == null)
            {
                return false;
            }

            // A linked tag the project does not hold fails the download before anything is
            // written, and is reported by the RecipeDownloadFailed event.
            var missingTags = Elements.Values.Where(e => !string.IsNullOrEmpty(e.LinkTagFullName) &&
                !(ServerHostManager.GetServerHost().Project.Objects.TryGetValue(e.LinkTagFullName, out var o) && o is ITag))
                .Select(e => e.LinkTagFullName).ToList();
            if (missingTags.Count > 0)
            {
                Logger.Warn($"recipe:{FullName} download of {recordName} failed, tags not found: {string.Join(",", missingTags)}");
                ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                    new EventInfo { ModuleName = "Recipe", EventName = "RecipeDownloadFailed" },
                    new EventValueArg { FullName = FullName, Value = string.Join(",", missingTags), ValueType = typeof(string).FullName });
                return false;
            }

            // Each linked tag receives the record's value for its element.
            foreach (Element element in Elements)
            {
                if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(element.LinkTagFullName))
                {
                    var tag = ServerHostManager.GetServerHost().Project.Objects[element.LinkTagFullName] as ITag;
                    if (tag != null)
                    {
                        tag.Value = element[recordName];
                    }
                }
            }

            // The record becomes current and IsLoadSuccess is cleared before the poll starts,
            // because the poll reads both.
            CurrentRecord = Records[recordName];
            IsLoadSuccess = false;
            if (_loadTagThread == null)
            {
                _loadTagThread = new Thread(CheckLoadTagIsSuccess);
            }

            // A poll still running for an earlier download is stopped and replaced by a fresh
            // thread, so only the newest download gets confirmed.
            if (_loadTagThread.ThreadState == System.Threading.ThreadState.Running)
            {
                StopThread();
            }
            _loadTagThread = new Thread(CheckLoadTagIsSuccess);
            _loadTagThread.Start();
            return true;
        }

        public bool ClearRecipe()
        {
            // Both collections are emptied directly, so no CollectionMsg is sent and the message
            // cache does not tag the thread.
            Elements?.Clear();
            Records?.Clear();
            return true;
        }

        public bool Resolve(Msg msg)
        {
            bool resolveSuccessfully = true;
            var collMsg = msg as CollectionMsg;
            object[] values = null;
            // An element or record from the partner arrives as JSON: a removed one is this recipe's
            // of that name, an added one is made here and the record then takes its values.
            if (collMsg?.Item is JObject item)
            {
                // A missing or unsupported DataType in the JSON leaves the new element as int,
                // because the DataType setter ignores it.
                var name = item.Value<string>("Name");
                var description = item.Value<string>("Description") ?? "";
                values = item["Values"]?.ToObject<object[]>();
                // For Remove, the item becomes this recipe's own object of that name, with
                // elements searched first, or null when the name is unknown, and the type checks
                // below then pass it over.
                collMsg.Item = collMsg.EventName == "Remove" ? this[name]
                    : collMsg.MsgSource == nameof(Elements) ? new Element(this) { Name = name, DataType = item["DataType"]?.ToObject<Type>(), LinkTagFullName = item.Value<string>("LinkTagFullName"), Description = description }
                    : new Record(this) { Name = name, Description = description };
            }
            if (collMsg != null)
            {
                // Each branch checks both MsgSource and the item's type, so an item of the wrong
                // kind is ignored while the result stays true.
                if (collMsg.EventName == "Add")
                {
                    if (collMsg.MsgSource == @"Elements" && (collMsg.Item is Element))
                    {
                        AddRecipeElement((Element)collMsg.Item);
                        return resolveSuccessfully;
                    }
                    if (collMsg.MsgSource == @"Records" && (collMsg.Item is Record))
                    {
                        // Values from the JSON are applied only when the record was actually
                        // added.
                        if (AddRecipeRecord((Record)collMsg.Item) && values != null)
                        {
                            ((Record)collMsg.Item).Values = values;
                        }
                        return resolveSuccessfully;
                    }
                }
                else if (collMsg.EventName == "Remove")
                {
                    if (collMsg.MsgSource == @"Elements" && (collMsg.Item is Element))
                    {
                        DeleteRecipeElement((Element)collMsg.Item);
                        return resolveSuccessfully;
                    }
                    if (collMsg.MsgSource == @"Records" && (collMsg.Item is Record))
                    {
                        DeleteRecipeRecord((Record)collMsg.Item);
                        return resolveSuccessfully;
                    }
                }
                else if (collMsg.EventName == "Insert")
                {
                    // Here MsgSource has the form "Records;index", and an index that fails to
                    // parse skips the insert without changing the result.
                    var s = collMsg.MsgSource.Split(';');
                    var source = s[0];
                    if (int.TryParse(s[1], out int index) && source == @"Records" && (collMsg.Item is Record))
                    {
                        InsertRecord((Record)collMsg.Item, index);
                    }
                }
            }
            else
            {
                //收到需要载入的记录的名称
                var propertyMsg = msg as PropertyMsg;
                if (propertyMsg != null)
                {
                    if (msg.MsgSource == nameof(CurrentRecord))
                    {
                        // The named record becomes current; an unknown name yields null, which the
                        // CurrentRecord setter ignores.
                        CurrentRecord = Records[propertyMsg.Value.ToString()];
                    }
                }
                else
                {
                    // Only a message that is neither a CollectionMsg nor a PropertyMsg is reported
                    // as unresolved.
                    resolveSuccessfully = false;
                }
            }

            return resolveSuccessfully;
        }

        internal void Start()
        {
            // This only creates the thread object and does not run it; LoadToTag is what starts
            // the poll.
            if (_loadTagThread == null)
            {
                _loadTagThread = new Thread(CheckLoadTagIsSuccess);
            }
        }

        private void CheckLoadTagIsSuccess(object obj)
        {
            // Thread.Abort does nothing on .NET Core: a check whose thread was stopped or replaced
            // ends at its next pass.
            while (!IsLoadSuccess && _loadTagThread == Thread.CurrentThread)
            {
                // With no current record there is nothing to confirm, so the poll ends.
                if (CurrentRecord == null) break;
                bool allTagIsConfirmed = true;
                IProject project = ServerHostManager.GetServerHost().Project;
                foreach (Element element in Elements)
                {
                    // Elements with no linked name, or whose tag the project lacks, are not waited
                    // on.
                    if (!string.IsNullOrEmpty(element.LinkTagFullName) && project != null &&
                        project.Objects.ContainsKey(element.LinkTagFullName))
                    {
                        var ioTag = project.Objects[element.LinkTagFullName] as IIOTag;
                        if (ioTag != null)
                        {
                            // An IO tag counts as confirmed only when its last write succeeded;
                            // any other status ends this pass, and the poll tries again after 100
                            // ms.
                            if (ioTag.WriteValueStatus == WriteValueStatus.Success)
                            {
                                continue;
                            }
                            allTagIsConfirmed = false;
                            break;
                        }
                        // A tag that is not an IO tag counts as confirmed when its quality is
                        // Good.
                        var tag = project.Objects[element.LinkTagFullName] as ITag;
                        if (tag != null)
                        {
                            if (tag.QualityStamp != (ushort)DataQuality.Good)
                            {
                                allTagIsConfirmed = false;
                                break;
                            }
                        }
                    }
                }

                IsLoadSuccess = allTagIsConfirmed;
                if (IsLoadSuccess)
                {
                    // Success raises RecipeDownloaded once, carrying the current record's name,
                    // and ends the thread.
                    IEventInfo evtInfo = new EventInfo { ModuleName = "Recipe", EventName = "RecipeDownloaded" };
                    EventValueArg evtArgs = new EventValueArg
                    {
                        FullName = this.FullName,
                        Value = CurrentRecord?.Name,
                        ValueType = typeof(string).FullName,
                    };
                    ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(evtInfo, evtArgs);
                    return;
                }
                Thread.Sleep(100);
            }
        }

        internal void Stop()
        {
            StopThread();
        }

        private void StopThread()
        {
            try
            {
                // The exception Abort throws is swallowed; setting the field to null is what makes
                // a running poll see that it is no longer current and exit.
                _loadTagThread?.Abort();
            }
            catch
            {
                // ignored
            }
            _loadTagThread = null;
        }
    }
}
