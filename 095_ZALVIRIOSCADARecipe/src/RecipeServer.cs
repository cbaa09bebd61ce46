/*
 * Hosts the project's recipe tree: a root RecipeGroup holding recipes and subgroups, kept as a
 * JSON file plus one .rp text file per recipe in the same folder. Init creates the command object
 * and registers the module's events, Load and SaveAs move the tree between disk and memory through
 * RecipeHelper, and Start and Stop pass through to the root group. For mirroring, ReadImage packs
 * the group JSON followed by each recipe's text into a string array, and ResolveImage rebuilds the
 * tree from such an array and registers every object again with the host. Record stores one value
 * per Element of its recipe and raises a value message on each write.
 */
using Newtonsoft.Json;

using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Recipe.Helper;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZALVIRIO.SCADA.Recipe
{
    public class RecipeServer : Runner, IRemote, IRDDCNotify
    {
        public string RootName
        {
            get { return "Recipe"; }
        }

        [JsonIgnore]
        public IRDDCNotifyManager RDDCNotifyManager { get; set; }

        public override string ClassType
        {
            get
            {
                // The value is the type's full name plus its assembly's module file name. The
                // setter discards anything assigned to it.
                return typeof(RecipeServer).FullName + "," + typeof(RecipeServer).Assembly.ManifestModule.Name;
            }

            set
            {
            }
        }

        private RecipeGroup _rootGroup;

        [ScriptAttribute(ScriptType = ScriptType.Fun, VisibleLevel = VisibleLevel.Public)]
        [JsonIgnore]
        public RecipeCommand RecipeCommand { get; set; }

        [ScriptAttribute(ScriptType = ScriptType.Field, VisibleLevel = VisibleLevel.Public)]
        public RecipeGroup RootGroup
        {
            // The getter never returns null: while the field is null, a new empty group named by
            // RootName is created and kept.
            get => _rootGroup ?? (_rootGroup = new RecipeGroup() { Name = RootName });
            set => _rootGroup = value;
        }

        #region Base
        public override bool Exit()
        {
            // Stops only a running server and reports true in either case.
            if (IsRunning)
            {
                Stop();
            }
            return true;
        }

        public override bool Init()
        {
            Status = ControllerStatus.Normal;

            // The command object is built around this server before being exposed as the base
            // Command.
            RecipeCommand = new RecipeCommand(this);
            Command = RecipeCommand;

            EventHelper.RegisterEvent();

            return true;
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            Repository = new JsonRepository(FileName);
            // The as cast gives null when the loaded model is not a RecipeGroup, and the next read
            // of RootGroup then creates an empty group.
            Repository.Load(typeof(RecipeGroup));
            RootGroup = Repository.Model as RecipeGroup;

            string dir = Path.GetDirectoryName(FileName);
            // 加载 recipe
            if (Directory.Exists(dir))
            {
                // Each .rp file in the JSON file's folder is parsed into RootGroup. A file whose
                // first line does not start with the root name makes LoadRecipe return false, and
                // that result is not checked here.
                List<string> files = Directory.GetFiles(dir, "*.rp").ToList();
                foreach (string f in files)
                {
                    // LoadRecipe catches its own parse errors, but it opens the file before its
                    // try. This catch therefore also logs failures to open a file and moves on to
                    // the next one.
                    try
                    {
                        RecipeHelper.LoadRecipe(f, RootGroup, out Recipe recipe);
                    }
                    catch (Exception ex)
                    {
                        ZALVIRIO.SCADA.Common.Log.Logger.WarnException(ex);
                    }
                }
            }
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            // If the folder exists, every file in it whose path is not exactly fileName is deleted
            // first, so .rp files of recipes no longer in the tree do not come back on the next
            // Load.
            string dir = Path.GetDirectoryName(fileName);
            // 确保文件夹存在
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            else
            {
                //UI导出Group时要求覆盖
                List<string> files = Directory.GetFiles(dir).ToList();
                foreach (string ff in files)
                {
                    if (!object.Equals(ff, fileName))
                        File.Delete(ff);
                }

            }
            // 保存 recipe
            SaveRecipe(RootGroup, dir);


            // The .rp files are written before the group JSON.
            return base.Save<RecipeGroup>(fileName, RootGroup);
        }

        /// <summary>
        /// Goes depth first through the subgroups, writing every recipe into the same folder. Files
        /// are told apart only by the underscored full name.
        /// </summary>
        private void SaveRecipe(RecipeGroup rootGroup, string dir)
        {
            foreach (Recipe r in rootGroup.Recipes)
            {
                RecipeHelper.SaveRecipe(r, dir);
            }
            foreach (RecipeGroup rg in rootGroup.RecipeGroups)
            {
                SaveRecipe(rg, dir);
            }

        }

        public override bool Start()
        {
            if (IsRunning)
            {
                return false;
            }
            // IsRunning is set before the root group starts. Status goes from Starting to Running
            // around that call, and a second Start returns false.
            IsRunning = true;
            Status = ControllerStatus.Starting;
            RootGroup.Start();
            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            // The root group is stopped before the flags are cleared, and Stop on a server that is
            // not running returns false.
            RootGroup.Stop();
            IsRunning = false;
            Status = ControllerStatus.Normal;
            return true;
        }
        #endregion

        #region IRemote
        /// <summary>
        /// 远端镜像的数据对象
        /// </summary>
        public object GetPopulatedObject(bool image)
        {
            return null;
        }

        public List<string> GetSubscribedServices()
        {
            return new List<string>() { "Recipe.*" };
        }
        #endregion

        #region IRDDCNotify
        /// <summary>
        /// IRDDCNotify实现,这个方法是服务器用来主动通知远端client
        /// </summary>
        public void Notify(IRDDCNotifyInfo info)
        {
            // Does nothing until a notify manager has been set.
            RDDCNotifyManager?.NotifySwitch(info);
        }
        #endregion
        #region IRDDC
        /// <summary>
        /// 服务端需要等变化的数据
        /// </summary>
        public object ReadChanged()
        {
            return null;
        }
        /// <summary>
        /// 客户端需要镜像的数据
        /// </summary>
        public object ReadImage()
        {
            // Entry 0 is the group JSON, and entries 1 onward are recipe texts in depth-first
            // order. ResolveImage reads them back by the same positions.
            List<string> s = new List<string>();
            s.Add(JsonHelper.JsonSerialize(RootGroup));

            ReSolveRecipe(s, RootGroup);

            return s.ToArray();
        }

        private void ReSolveRecipe(List<string> list, RecipeGroup group)
        {
            // A group's own recipes are added before those of its subgroups.
            foreach (Recipe item in group.Recipes)
            {
                list.Add(RecipeHelper.GetRecipeCSV(item));
            }
            foreach (RecipeGroup item in group.RecipeGroups)
            {
                ReSolveRecipe(list, item);
            }
        }

        /// <summary>
        /// 客户端接收到服务端传过来的数据进行处理
        /// </summary>
        public void ResolveChanged(object changed)
        {
        }
        /// <summary>
        /// 镜像数据
        /// </summary>
        /// <param name="image"></param>
        public void ResolveImage(object image)
        {
            // The partner's image arrives as the JSON text of the string array ReadImage returns.
            if (image is string text)
            {
                image = JsonHelper.JsonDeserialize<string[]>(text);
            }
            // Any other image type leaves RootGroup as it was and registers nothing.
            if (image is string[] recipeGroupStrs)
            {
                // An empty array keeps the current root but still registers it below. A single
                // entry is a tree without recipe texts.
                if (recipeGroupStrs.Length == 1)
                {
                    RootGroup = Common.Helper.JsonHelper.JsonDeserialize<RecipeGroup>(recipeGroupStrs[0]);
                }
                else if (recipeGroupStrs.Length > 1)
                {
                    RootGroup = Common.Helper.JsonHelper.JsonDeserialize<RecipeGroup>(recipeGroupStrs[0]);

                    for (int i = 1; i < recipeGroupStrs.Length; i++)
                    {
                        // Each text is read from memory because isContent is true. Its result is
                        // not checked, so a text whose first line does not match the new root's
                        // name adds nothing.
                        RecipeHelper.LoadRecipe(recipeGroupStrs[i], RootGroup, out Recipe recipe, true);
                    }
                }
                // The project's objects under the root now name the image's, so the changes that
                // follow reach them.
                Register(RootGroup);
            }
        }

        /// <summary>
        /// Puts the object into the host's object table under its full name, replacing any earlier
        /// entry, and listens to it again in the message cache. Its children from GetValues are
        /// then handled the same way; an object that is not a collection has no children.
        /// </summary>
        private void Register(IBaseObject obj)
        {
            ModuleContext.Host.Objects[obj.FullName] = obj;
            ModuleContext.Host.MsgCache.UnListen(obj);
            ModuleContext.Host.MsgCache.Listen(obj);
            foreach (var child in (obj as IObjCollection)?.GetValues() ?? new List<IBaseObject>())
            {
                Register(child);
            }
        }
        #endregion
    }

    /// <summary>
    /// Recipe参数数据对象
    /// </summary>
    public class Record : Common.Object.BaseObject, IMsgResolver
    {
        /// <summary>
        /// The int and string indexers look up Recipe.Elements, so they need this to be set. The
        /// parameterless constructor leaves it null.
        /// </summary>
        internal Recipe Recipe { get; set; }

        /// <summary>
        /// Keys are the Element objects themselves, not their names, so a value belongs to that
        /// exact Element instance.
        /// </summary>
        private Hashtable _values;

        public Record() : this(null) { }

        public Record(Recipe recipe)
        {
            _values = new Hashtable();
            Recipe = recipe;
        }

        /// <summary>
        /// Element数据值，以Element为索引
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public object this[int index]
        {
            get
            {
                if (Recipe.Elements.Count < index)
                {
                    throw new IndexOutOfRangeException("recipe Name " + Recipe.Name);
                }
                // Resolves the position to an Element and reads through the Element indexer.
                return this[Recipe.Elements[index]];
            }
            set
            {
                this[Recipe.Elements[index]] = value;
            }
        }

        /// <summary>
        /// Element数据值，以Element名为索引
        /// </summary>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public object this[string elementName]
        {
            get
            {
                // An unknown name returns null instead of throwing.
                Element e = Recipe.Elements[elementName];
                if (e != null)
                {
                    return this[e];
                }
                return null;
            }
            set
            {
                this[Recipe.Elements[elementName]] = value;
            }
        }

        /// <summary>
        /// Element数据值，以element为索引
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public object this[Element element]
        {
            get
            {
                return _values.ContainsKey(element) ? _values[element] : null;
            }
            set
            {
                // Every write, including a repeat of the same value, raises a ValueMsg carrying
                // this record's FullName and the element name. Resolve below takes such messages
                // back by that name.
                _values[element] = value;
                ValueMsg valueMsg = new ValueMsg();
                valueMsg.FullName = FullName;
                valueMsg.MsgSource = element.Name;
                valueMsg.Value = value;
                OnNotifyMessage(valueMsg);
            }
        }

        public object[] Values
        {
            // Returns one entry per element in element order, with null where nothing is stored.
            // For example, elements A and B with only A set to 1 give [1, null]. Returns null when
            // there is no recipe or it has no elements.
            get
            {
                if (Recipe == null || Recipe.Elements.Count == 0)
                {
                    return null;
                }
                List<object> lstValue = new List<object>();
                foreach (Element item in Recipe.Elements)
                {
                    lstValue.Add(this[item]);
                }
                return lstValue.ToArray();
            }
            set
            {
                // Requires exactly one value per element, or it throws. Each value goes through
                // the Element indexer, so one message is raised per element.
                if (value.Length != Recipe.Elements.Count)
                    throw new Exception();
                for (int i = 0; i < value.Length; i++)
                {
                    Element element = Recipe.Elements[i];
                    if (element != null)
                        this[element] = value[i];
                }
            }
        }

        public void RemoveElement(Element element)
        {
            // Drops the stored value of an element that leaves the recipe.
            _values.Remove(element);
        }

        public void AddElement(Element element)
        {
            // Starts the element at its DefaultValue without raising a message. Hashtable.Add
            // throws ArgumentException if the element already has an entry, unlike the indexer
            // setter.
            _values.Add(element, element.DefaultValue);
        }

        public bool Resolve(Msg msg)
        {
            if (msg is ValueMsg valueMsg)
            {
                // Writing through the name indexer stores the value and raises another ValueMsg
                // for the same element. Messages of any other type are accepted and ignored, since
                // true is returned for all.
                this[valueMsg.MsgSource] = valueMsg.Value;
            }
            return true;
        }
    }
}
