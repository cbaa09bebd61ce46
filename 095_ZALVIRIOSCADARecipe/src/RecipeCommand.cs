/*
 * Exposes the recipe tree held by a RecipeServer as operations callable from scripts and the API:
 * creating and removing recipes, managing their elements and records, moving values between
 * records and linked tags, and transferring recipe files. Most methods first resolve a
 * dot-separated full name against the server's RootGroup through RecipeHelper.FindRecipe. They
 * return false, null or an empty string when nothing is found. A successful change to the tree is
 * persisted through the server's Save, and creating or removing a recipe also raises an event on
 * the project's event server. The HMI methods turn a recipe into RecipeHMIModel objects and move
 * recipe text in and out.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Recipe.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZALVIRIO.SCADA.Recipe
{
    /**
    * 用于实现配方的对外公共接口
    */
    public class RecipeCommand : BaseObject, IBaseCommand
    {
        // 配方服务器对象
        private RecipeServer _recipeServer;

        // 构造函数
        public RecipeCommand(RecipeServer recipeServer)
        {
            // The RecipeServer passed in supplies the RootGroup every lookup starts from, the Save
            // call that persists changes, and the FileName whose folder holds exported recipe
            // text.
            Name = "RecipeCommand";
            _recipeServer = recipeServer;
        }

        /// <summary>
        ///  创建配方
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="description">配方描述</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "创建配方", "recipeFullName:配方全路径", "description:配方描述", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool CreateRecipe(string recipeFullName, string description = "")
        {
            // Only names under the root group are accepted, so the full name must start with the
            // root's name and a dot; for a root named Recipe, "Recipe.Line1.R1" passes, while
            // "Line1.R1" or a bare "Recipe" returns false.
            if (!recipeFullName.StartsWith(_recipeServer.RootGroup.Name + "."))
            {
                return false;
            }

            // The root prefix and its dot are cut off before generation, so "Recipe.Line1.R1"
            // becomes "Line1.R1" relative to RootGroup; a null result is reported as failure with
            // no save and no event.
            var recipe = RecipeHelper.GenerateRecipe(recipeFullName.Substring(_recipeServer.RootGroup.Name.Length + 1), _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            recipe.Description = description;

            // Saving comes before the event is triggered, so RecipeAdded handlers find the recipe
            // already persisted; the event carries the full name as the caller passed it, root
            // prefix included.
            _recipeServer.Save();
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                new EventInfo() { ModuleName ="Recipe", EventName = "RecipeAdded" },
                new EventArg() { FullName = recipeFullName });
            return true;
        }

        /// <summary>
        ///  删除配方
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "删除配方", "recipeFullName:配方全路径", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool RemoveRecipe(string recipeFullName)
        {
            // Unlike CreateRecipe, no root-prefix check is made here; the name goes straight to
            // FindRecipe, and an unknown name returns false without saving.
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            (recipe.Parent as RecipeGroup).Recipes.Remove(recipe);

            // The recipe has already been detached from its parent group's Recipes collection, so
            // the saved tree no longer holds it; RecipeDeleted then carries the name as given.
            _recipeServer.Save();
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                new EventInfo() { ModuleName ="Recipe", EventName = "RecipeDeleted" },
                new EventArg() { FullName = recipeFullName });
            return true;
        }

        /// <summary>
        ///  获取所有配方路径
        /// </summary>
        /// <returns>所有配方路径</returns>
        [Script(VisibleLevel.Level0, "获取所有配方路径", "返回：所有配方路径（string[]）")]
        [APIAttribute]
        public string[] GetRecipeNames()
        {
            // One list is shared through the recursion and filled depth-first; a group's own
            // recipes come before those of its subgroups, so a root holding R1 and a group G
            // holding R2 lists R1's full name first, then R2's.
            var names = new List<string>();
            FindRecipeNames(_recipeServer.RootGroup, names);
            return names.ToArray();
        }

        /// <summary>
        /// Appends the full name of every recipe in the group, then recurses into each subgroup in
        /// collection order; an empty group adds nothing.
        /// </summary>
        private void FindRecipeNames(RecipeGroup group, List<string> names)
        {
            foreach (var recipe in group.Recipes)
            {
                names.Add(recipe.FullName);
            }

            foreach (var recipeGroup in group.RecipeGroups)
            {
                FindRecipeNames(recipeGroup, names);
            }
        }

        /// <summary>
        ///  导入配方文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "导入配方文件", "filePath:文件路径", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool ImportRecipe(string filePath)
        {
            // A missing file returns false before the loader runs, so nothing is saved.
            if (!File.Exists(filePath))
            {
                return false;
            }

            // The loaded recipe passed out is discarded and the last argument is false, where
            // ImportRecipeFromHMI passes text and true; only a successful load is saved.
            var res = RecipeHelper.LoadRecipe(filePath, _recipeServer.RootGroup, out _, false);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  导出配方文件
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "导出配方文件", "recipeFullName:配方全路径", "filePath:文件路径", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool ExportRecipe(string recipeFullName, string filePath)
        {
            // An unknown name returns false before the helper runs, so no export is attempted.
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            // The helper's result is returned as is, and nothing is saved, since export leaves the
            // tree unchanged.
            return RecipeHelper.ExportRecipe(recipe, filePath);
        }

        /// <summary>
        ///  增加配方成份
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="elementName">成份名称</param>
        /// <param name="typeNum">数据类型代号（0:Boolean , 1:Long , 2:ULong , 3:Double , 4:String , 5:SByte , 6:Byte , 7:Int16 , 8:Uint16 , 9:Int32 , 10:Uint32 , 11:Float , 12:Datetime）</param>
        /// <param name="tagPath">关联变量</param>
        /// <param name="description">描述</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "增加配方成份", "recipeFullName:配方全路径", "elementName:成份名称", "typeNum:数据类型代号（0:Boolean , 1:Long , 2:ULong , 3:Double , 4:String , 5:SByte , 6:Byte , 7:Int16 , 8:Uint16 , 9:Int32 , 10:Uint32 , 11:Float , 12:Datetime）", "tagPath:关联变量", "description:描述", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool AddElement(string recipeFullName, string elementName, int typeNum, string tagPath = "", string description = "")
        {
            Type type = null;
            // Maps the numeric type code documented above to a CLR type, so a script can pick a
            // type with a plain integer; for example, 7 gives short and 11 gives float.
            switch (typeNum)
            {
                case 0:
                    type = typeof(bool);
                    break;
                case 1:
                    type = typeof(long);
                    break;
                case 2:
                    type = typeof(ulong);
                    break;
                case 3:
                    type = typeof(double);
                    break;
                case 4:
                    type = typeof(string);
                    break;
                case 5:
                    type = typeof(sbyte);
                    break;
                case 6:
                    type = typeof(byte);
                    break;
                case 7:
                    type = typeof(short);
                    break;
                case 8:
                    type = typeof(ushort);
                    break;
                case 9:
                    type = typeof(int);
                    break;
                case 10:
                    type = typeof(uint);
                    break;
                case 11:
                    type = typeof(float);
                    break;
                case 12:
                    type = typeof(DateTime);
                    break;
                default:
                    // Any code outside 0 to 12, such as 13 or -1, falls back to long instead of
                    // failing, so the element is still added.
                    type = typeof(long);
                    break;
            }

            // The resolved Type goes to the internal overload, which does the lookup, the add and
            // the save.
            return AddElement(recipeFullName, elementName, type, tagPath, description);
        }

        // Internal: the WebAPI keys methods by name and argument count, so a public overload with
        // five arguments would take the place of the typeNum one its callers use.
        internal bool AddElement(string recipeFullName, string elementName, Type dataType, string tagPath = "", string description = "")
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // The dataType check only matters for direct internal callers, because the switch in
            // the typeNum overload sets a type in every case.
            if (recipe == null || dataType == null)
            {
                return false;
            }

            // AddRecipeElement decides whether the element can be added, and only a true result is
            // saved.
            var res = recipe.AddRecipeElement(elementName, dataType, tagPath, description);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }


        /// <summary>
        ///  删除配方成份
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="elementName">成份名称</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "删除配方成份", "recipeFullName:配方全路径", "elementName:成份名称", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool RemoveElement(string recipeFullName, string elementName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            // Deletion is left to the recipe's DeleteRecipeElement; a false result is returned
            // without saving.
            var res = recipe.DeleteRecipeElement(elementName);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  获取所有配方成份名称
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <returns>所有配方成份名称</returns>
        [Script(VisibleLevel.Level0, "获取所有配方成份名称", "recipeFullName:配方全路径", "返回：所有配方成份名称（string[]）")]
        [APIAttribute]
        public string[] GetElements(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return null;
            }

            // Names come from Elements.Values in that collection's order, and UploadTagsDic pairs
            // them with record values by that order; an unknown recipe yields null rather than an
            // empty array.
            return recipe.Elements.Values.Select(m => m.Name).ToArray();
        }

        /// <summary>
        ///  获取成份关联变量路径
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="elementName">成份名称</param>
        /// <returns>关联变量路径</returns>
        [Script(VisibleLevel.Level0, "获取成份关联变量路径", "recipeFullName:配方全路径", "elementName:成份名称", "返回：关联变量路径（string）")]
        [APIAttribute]
        public string GetElementLinkTag(string recipeFullName, string elementName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // Both the recipe and the element must exist; if either is missing, the result is an
            // empty string, not null.
            if (recipe == null || recipe.Elements[elementName] == null)
            {
                return string.Empty;
            }

            // The element is fetched again through the recipe's indexer and cast to Element to
            // reach LinkTagFullName.
            return (recipe[elementName] as Element).LinkTagFullName;
        }

        /// <summary>
        ///  设置成份关联变量
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="elementName">成份名称</param>
        /// <param name="tagPath">变量路径</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "设置成份关联变量", "recipeFullName:配方全路径", "elementName:成份名称", "tagPath:变量路径", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool SetElementLinkTag(string recipeFullName, string elementName, string tagPath)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // A missing recipe or element returns false, so no link is stored for a name the
            // recipe lacks.
            if (recipe == null || recipe.Elements[elementName] == null)
            {
                return false;
            }

            (recipe[elementName] as Element).LinkTagFullName = tagPath;
            // The tag path is stored without checking that such a tag exists in the project, and
            // the change is saved at once.
            _recipeServer.Save();
            return true;
        }

        /// <summary>
        ///  增加配方条目
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <param name="values">配方条目值组</param>
        /// <param name="description">描述</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "增加配方项", "recipeFullName:配方全路径", "recordName:配方项名称", "values:配方项值组", "description:描述", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool AddRecord(string recipeFullName, string recordName, ICollection<object> values, string description = "")
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            // A null values argument becomes an empty list, so a record can be added with no
            // values and filled later through SetRecordValues.
            if (values == null)
            {
                values = new List<object>();
            }

            // AddRecipeRecord builds and checks the record, and only a true result is saved.
            var res = recipe.AddRecipeRecord(recordName, values, description);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  删除配方条目
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "删除配方项", "recipeFullName:配方全路径", "recordName:配方项名称", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool RemoveRecord(string recipeFullName, string recordName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            // Only a successful delete is saved, so a failed call leaves the persisted recipes as
            // they were.
            var res = recipe.DeleteRecipeRecord(recordName);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  获取所有配方条目名称
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <returns>所有配方条目名称</returns>
        [Script(VisibleLevel.Level0, "获取所有配方项名称", "recipeFullName:配方全路径", "返回：所有配方项名称（string[]）")]
        [APIAttribute]
        public string[] GetRecordNames(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return null;
            }

            // Record names come from the Records keys; an unknown recipe returns null.
            return recipe.Records.Keys.ToArray();
        }

        /// <summary>
        ///  获取配方条目值组
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <returns>配方条目值组</returns>
        [Script(VisibleLevel.Level0, "获取配方项值组", "recipeFullName:配方全路径", "recordName:配方项名称", "返回：配方项值组（object[]）")]
        [APIAttribute]
        public object[] GetRecordValues(string recipeFullName, string recordName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // Both recipe and record are checked before the cast below, so an unknown recipe or
            // record gives null.
            if (recipe == null || recipe.Records[recordName] == null)
            {
                return null;
            }

            // The array is whatever the Record's Values property returns; UploadTagsDic pairs its
            // positions with GetElements names by index.
            return (recipe[recordName] as Record).Values;
        }

        /// <summary>
        ///  设置配方条目值组
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <param name="values">值组</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "设置配方项值组", "recipeFullName:配方全路径", "recordName:配方项名称", "values:值组", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool SetRecordValues(string recipeFullName, string recordName, ICollection<object> values)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // The warning names only the recipe, even when the recipe exists and just the record
            // is missing.
            if (recipe == null || recipe.Records[recordName] == null)
            {
                Logger.Warn("recipe:" + recipeFullName + " not find");
                return false;
            }

            // The collection is copied to an array before SetValues, so values must not be null
            // here, unlike in AddRecord, which substitutes an empty list.
            var res = recipe.SetValues(recordName, values.ToArray());
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  将关联变量值更新到指定配方条目值组中
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "将关联变量值更新到指定配方项值组中", "recipeFullName:配方全路径", "recordName:配方项名称", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool UpdateValueFromTag(string recipeFullName, string recordName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            // The recipe's UpdateFromTag reads the linked tags into the named record, and the
            // change is saved only when it reports success.
            var res = recipe.UpdateFromTag(recordName);
            if (res)
            {
                _recipeServer.Save();
            }

            return res;
        }

        /// <summary>
        ///  将关联变量值更新到指定指定成份中
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <param name="elementName">成份名称</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "将关联变量值更新到指定指定成份中", "recipeFullName:配方全路径", "recordName:配方项名称", "elementName:成份名称", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool UpdateElementValueFromTag(string recipeFullName, string recordName, string elementName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // All three names must resolve before any tag is read.
            if (recipe == null || recipe.Records[recordName] == null || recipe.Elements[elementName] == null)
            {
                return false;
            }

            var element = recipe.Elements[elementName];
            // The linked tag is looked up by its full name among the project's objects; if no
            // object has that name, nothing is written or saved, yet the method still returns
            // true.
            if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(element.LinkTagFullName))
            {
                // If the object is not an ITag, the cast gives null and the value is left
                // unchanged, but the save below still runs.
                var tag = ServerHostManager.GetServerHost().Project.Objects[element.LinkTagFullName] as ITag;
                if (tag != null)
                {
                    // The element's indexer takes the record name, so only this one value of the
                    // record changes.
                    element[recordName] = tag.Value;
                }

                _recipeServer.Save();
            }

            // True means that the recipe, record and element were all found, not that a value was
            // copied.
            return true;
        }

        /// <summary>
        ///  将配方条目值组下载到关联变量中
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="recordName">配方条目名称</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "将配方项值组下载到关联变量中", "recipeFullName:配方全路径", "recordName:配方项名称", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool LoadToTag(string recipeFullName, string recordName)
        {
            var res = false;
            // The lookup runs before the try block, so only exceptions from the download itself
            // are caught.
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            try
            {
                if (recipe == null)
                {
                    return false;
                }
                // A thrown exception is logged as a warning, and the method then returns false,
                // because res keeps its initial value.
                res = recipe.LoadToTag(recordName);
            }
            catch (Exception ex)
            {
                Logger.Warn("LoadToTag 配方下载失败" + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Returns the recipe's IsLoadSuccess flag, or false for an unknown recipe, so a false
        /// result does not tell these two cases apart.
        /// </summary>
        public bool LoadToTagIsSucceed(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }

            return recipe.IsLoadSuccess;
        }

        /// <summary>
        ///  获取配方的当前配方条目名
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <returns>当前配方条目名</returns>
        [Script(VisibleLevel.Level0, "获取配方的当前配方项名", "recipeFullName:配方全路径", "返回：配方项名（string）")]
        [APIAttribute]
        public string GetCurrentRecordName(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            // An unknown recipe and a recipe with no current record both give an empty string.
            if (recipe == null || recipe.CurrentRecord == null)
            {
                return string.Empty;
            }
            else
            {
                return recipe.CurrentRecord.Name;
            }
        }

        /// <summary>
        ///  检查当前配方条目与关联的设备值是否一致
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <returns>是否成功</returns>
        [Script(VisibleLevel.Level0, "检查当前配方项与关联的设备值是否一致", "recipeFullName:配方全路径", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool CheckCurrentRecordIsSameForTag(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return false;
            }
            // The recipe itself compares its current record with the linked tag values; an unknown
            // recipe returns false, the same as a mismatch.
            var res = recipe.CheckCurrentRecordIsSameForTag();

            return res;
        }

        /// <summary>
        /// 上传或下载配方文件
        /// </summary>
        /// <param name="transferFileInfos"></param>
        /// <returns></returns>
        public bool DownOrUploadRecipeFile(List<FilePathInfo> transferFileInfos)
        {
            // A null or empty list returns false, so an empty transfer counts as failure.
            if (transferFileInfos == null || transferFileInfos.Count <= 0)
            {
                return false;
            }

            // Relative local paths below are rebased onto the directory that contains the project
            // file.
            var projectPath = System.IO.Path.GetDirectoryName(ServerHostManager.GetServerHost().Project?.ProjectFullPath);

            foreach (var item in transferFileInfos)
            {
                // Null entries are skipped rather than failing the batch.
                if (item == null)
                    continue;

                // A relative local source has its backslashes turned into forward slashes and is
                // trimmed, then joined to the project folder; for a project in D:\proj,
                // "recipes\a.rp" becomes D:\proj combined with "recipes/a.rp", and rooted paths
                // are left untouched.
                if (item.SourcePathType == PathType.Local && !string.IsNullOrEmpty(item.SourceFileName) && !Path.IsPathRooted(item.SourceFileName))
                {
                    item.SourceFileName = item.SourceFileName.Replace("\\", "/").Trim();
                    item.SourceFileName = Path.Combine(projectPath, item.SourceFileName);
                }

                // A local destination is rebased only when the source is not local; the slash and
                // trim cleanup is used only for the rooted test, and the destination name is
                // combined in its original form.
                if (item.SourcePathType != PathType.Local && item.DestPathType == PathType.Local && !string.IsNullOrEmpty(item.DestFileName) && !Path.IsPathRooted(item.DestFileName.Replace("\\", "/").Trim()))
                {
                    item.DestFileName = Path.Combine(projectPath, item.DestFileName);
                }

                // Items are edited in place, so after the call the caller's list holds the rebased
                // paths; HandleCopyFile does the transfer, and its ErrorMsg is logged on failure.
                if (!item.HandleCopyFile())
                {
                    //  同步上传或下载文件失败
                    Logger.Trace($"transferFileInfos[{transferFileInfos.IndexOf(item)}]:{item.ErrorMsg}");
                    // The loop stops at the first failed item, so earlier items stay transferred
                    // and later ones are not tried; the log entry gives the failed item's index in
                    // the list.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取配方
        /// </summary>
        /// <param name="recipeFullName"></param>
        /// <returns></returns>
        public RecipeHMIModel GetRecipeHMIModel(string recipeFullName)
        {
            var recipe = RecipeHelper.FindRecipe(recipeFullName, _recipeServer.RootGroup);
            if (recipe == null)
            {
                return null;
            }
            // Maps each element type to the display name sent to the HMI, using the same names as
            // the typeNum codes of AddElement; element types must be among these thirteen, because
            // the lookup below uses the dictionary indexer.
            var dict = new Dictionary<Type, string>();
            dict.Add(typeof(bool), "Boolean");
            dict.Add(typeof(long), "Long");
            dict.Add(typeof(ulong), "ULong");
            dict.Add(typeof(double), "Double");
            dict.Add(typeof(string), "String");
            dict.Add(typeof(sbyte), "SByte");
            dict.Add(typeof(byte), "Byte");
            dict.Add(typeof(short), "Int16");
            dict.Add(typeof(ushort), "Uint16");
            dict.Add(typeof(int), "Int32");
            dict.Add(typeof(uint), "Uint32");
            dict.Add(typeof(float), "Float");
            dict.Add(typeof(DateTime), "Datetime");

            var hmiModel = new RecipeHMIModel() 
            { 
                RecipeFullName = recipeFullName, 
                Description = recipe.Description,
            };

            // Builds one HMIERecord per record, each holding one HMIElement per element in the
            // recipe's element order; a recipe with 3 records and 4 elements gives 3 records of 4
            // elements each, lined up by position.
            foreach (var record in recipe.Records)
            {
                hmiModel.RecordNames.Add(record.Name);
                var hmiErecord = new HMIERecord() { RecordName = record.Name, Description = record.Description };
                foreach (var element in recipe.Elements)
                {
                    // Only Value differs between records, read through the element's indexer for
                    // that record; the name, link tag, type name and description repeat in every
                    // record.
                    hmiErecord.Elements.Add(new HMIElement()
                    {
                        Name = element.Name,
                        LinkTag = element.LinkTagFullName,
                        Type = dict[element.DataType],
                        Value = element[record],
                        Description = element.Description
                    });
                }
                hmiModel.Records.Add(hmiErecord);
            }
            return hmiModel;
        }


        /// <summary>
        /// 从配方配置单导入配方
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string ImportRecipeFromHMI(string content)
        {
            try
            {
                // The text itself is passed with the last argument true, where ImportRecipe passes
                // a file path and false; on success the tree is saved and the loaded recipe's full
                // name is returned.
                if (RecipeHelper.LoadRecipe(content, _recipeServer.RootGroup, out Recipe recipe, true))
                {
                    _recipeServer.Save();
                    return recipe.FullName;
                }
                // An empty string means failure, whether the loader returned false or threw;
                // exceptions are logged rather than passed to the caller.
                return "";
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return "";
            }
        }

        /// <summary>
        /// 导出配方配置单
        /// </summary>
        /// <param name="recipeFullName"></param>
        /// <returns></returns>
        public string ExportRecipeToHMI(string recipeFullName)
        {
            try
            {
                // The file name is the full name with dots turned into underscores, plus .rp,
                // placed in the folder of the server's file; "Recipe.Line1.R1" maps to
                // Recipe_Line1_R1.rp.
                var recipeFullPath = Path.Combine(Path.GetDirectoryName(_recipeServer.FileName), recipeFullName.Replace('.', '_') + ".rp");
       
                if (File.Exists(recipeFullPath))
                {
                    // The text comes from the file on disk as is, not from the recipe tree in
                    // memory.
                    return File.ReadAllText(recipeFullPath);
                }

                // A missing file and any exception both give an empty string.
                return "";
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return "";
            }
        }

        [APIAttribute, Script(VisibleLevel.Level0, "获取配方变量的值到词典", "recipeFullName:配方全路径，recordName:配方项名称", "返回：结果词典（Dictionary<string,object>）")]
        public Dictionary<string, object> UploadTagsDic(string recipeName, string recordName)
        {
            // Fills a dictionary keyed by element name with the record's values after refreshing
            // them from the linked tags; if the refresh fails, the dictionary comes back empty.
            Dictionary<string, object> dic = new();
            var elements = GetElements(recipeName);
            if (UpdateValueFromTag(recipeName, recordName))
            {
                var repValues = GetRecordValues(recipeName, recordName);
                if (repValues != null)
                {
                    // Names and values are paired by position; for elements [Speed, Temp] and
                    // values [120, 80.5], the result maps Speed to 120 and Temp to 80.5.
                    for (int i = 0; i < elements.Length; i++)
                    {
                        dic[elements[i]] = repValues[i];
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 比较同一个配方2个配方条目里面的值是否一致
        /// </summary>
        /// <param name="recipeFullName">配方全路径</param>
        /// <param name="srcRecordName">源配方条目名称</param>
        /// <param name="desRecordName">目标配方条目名称</param>
        /// <returns>是否一致</returns>
        [Script(VisibleLevel.Level0, "比较同一个配方2个配方项里面的值是否一致", "recipeFullName:配方全路径，srcRecordName：源配方项名称（string），desRecordName：目标配方项名称（string）", "返回：结果词典（Dictionary<string,object>）")]
        [APIAttribute]
        public bool CompareRecordValues(string recipeFullName, string srcRecordName, string desRecordName)
        {
            try
            {
                //获取配方特定条目集合
                var srcRecordValues = this.GetRecordValues(recipeFullName, srcRecordName);
                // For an unknown recipe or record, GetRecordValues yields null, and that null is
                // passed on to RecipeHelper.Compare; any exception is logged and reported as
                // false.
                var desRecordValues = this.GetRecordValues(recipeFullName, desRecordName);

                return RecipeHelper.Compare(srcRecordValues, desRecordValues);
            }
            catch (Exception ex)
            {
                Logger.Warn("CompareRecordValues error " + ex.Message);
                return false;
            }
        }

    }
}
