/*
 * Command object owned by a ProgramServer. It exposes script-callable helpers: running a program
 * item by full name, logging, JSON conversion, Unix timestamp conversion, and thread info from the
 * server's script pool. It also handles create-or-update, delete and enable/disable of program
 * items in the server's group tree. ExcuteScript and the parent lookup in UpdateProgram go through
 * the project's object map. Finding an existing item uses a recursive depth-first search from
 * _server.ProgramGroup, matching by Id or by full name.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.Program.IOT;
using ZALVIRIO.SCADA.Program.ScriptPools;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Program
{
    public class ProgramCommand : BaseObject, IBaseCommand
    {
        private ProgramServer _server;
        /// <summary>
        /// The project is read from the server host once, when the command object is created.
        /// </summary>
        private IProject _project = ServerHostManager.GetServerHost().Project;



        public ProgramCommand(ProgramServer server, string name)
        {
            Parent = server;
            _server = server;
            Name = name;
        }

        [Script(VisibleLevel.UserLevel, "执行指定脚本", "fullName:脚本的全路径名（string）", "返回：执行结果（boolean）")]
        [APIAttribute]
        public bool ExcuteScript(string fullName)
        {
            // Returns false when the found object is not a ProgramItem or the lookup yields null.
            // Otherwise it returns true once ExecuteScript has returned, whatever the script
            // itself did.
            var scriptRule = _project.Objects[fullName] as ProgramItem;
            if (scriptRule == null)
                return false;
            scriptRule.ExecuteScript(null);
            return true;
        }

        [Script(VisibleLevel.UserLevel, "日志记录", "fullName:脚本的全路径名（string）", "Level:日志等级", "content:日志内容", "返回：void")]
        [APIAttribute]
        public void Log(string fullName, string Level, object content)
        {
            CommonLog(fullName, Level, content);
        }

        /// <summary>
        /// Level must match exactly and is case-sensitive. Any other value writes nothing.
        /// </summary>
        private void CommonLog(string fullName, string level, object content)
        {
            switch (level)
            {
                case "Info":
                    // Every level writes the same message shape, e.g. fullName "Program.A" and
                    // content 5 give "Sript:Program.A,Content:5".
                    Logger.Info(string.Format("Sript:{0},Content:{1}", fullName, content));
                    break;
                case "Warn":
                    Logger.Warn(string.Format("Sript:{0},Content:{1}", fullName, content));
                    break;
                case "Trace":
                    Logger.Trace(string.Format("Sript:{0},Content:{1}", fullName, content));
                    break;
                case "Error":
                    Logger.Error(string.Format("Sript:{0},Content:{1}", fullName, content));
                    break;
                case "Debug":
                    Logger.Debug(string.Format("Sript:{0},Content:{1}", fullName, content));
                    break;
                default:
                    break;
            }
        }

        [Script(VisibleLevel.UserLevel, "把对象转换成字典，可通过字典获取对象的值", "strContent:需转换的对象（string）", "返回：字典（Dictionary<string,object>）")]
        [APIAttribute]
        public Dictionary<string, object> JsonStrToDic(string strContent)
        {
            // Null or empty text returns an empty dictionary instead of being handed to the
            // deserializer.
            if (string.IsNullOrEmpty(strContent))
                return new Dictionary<string, object>();
            return JsonHelper.JsonDeserialize<Dictionary<string, object>>(strContent);
        }

        [Script(VisibleLevel.UserLevel, "把对象转换成Json字符串", "obj:需序列化的对象", "返回：json字符串")]
        [APIAttribute]
        public string ConvertToJson(object obj)
        {
            return JsonHelper.JsonSerialize(obj);
        }

        [Script(VisibleLevel.UserLevel, "把时间戳转换成时间", "ts:时间戳（long），millisecond：是否是毫秒级(bool)", "返回：Datetime")]
        [APIAttribute]
        public DateTime TimestampToDatetime(long ts, bool millisecond)
        {
            // DateTime ticks are 100 ns units, and 621355968000000000 is the tick count of the
            // Unix epoch. A millisecond is 10,000 ticks and a second is 10,000,000 ticks, so ts =
            // 1500 with millisecond true lands 1.5 seconds after the epoch.
            long time;
            if (millisecond)
                time = ts * 10000 + 621355968000000000;
            else
                time = ts * 10000000 + 621355968000000000;
            // The computed ticks are taken as UTC and then converted to the server's local time
            // zone.
            return new DateTime(time, DateTimeKind.Utc).ToLocalTime();
        }

        [Script(VisibleLevel.UserLevel, "获取事件参数", "content:事件内容文本", "返回：事件参数对象")]
        public BaseEventData GetEventData(string content)
        {
            return JsonHelper.JsonDeserialize<BaseEventData>(content);
        }

        [ZALVIRIO.SCADA.Common.Attributes.API("获取线程脚本运行信息", "returns:脚本线程状态列表", "nos:脚本线程号集合")]
        public List<ScriptNoInfo> GetScriptNoInfos(List<int> nos)
        {
            // The script pool manager does the work: these three methods only pass through to
            // _server.ScriptPoolManager.
            return _server.ScriptPoolManager.GetScriptNoInfo(nos);
        }

        [ZALVIRIO.SCADA.Common.Attributes.API("获取所有线程脚本运行信息", "returns:脚本线程状态列表")]
        public List<ScriptNoInfo> GetAllScriptNoInfos()
        {
            return _server.ScriptPoolManager.GetAllScriptNoInfo();
        }

        [ZALVIRIO.SCADA.Common.Attributes.API("强制停止当前正在运行的线程", "void", "no:脚本线程号")]
        public void StopCurrentScript(int no)
        {
            _server.ScriptPoolManager.StopCurrentScript(no);
        }
        #region 用户编程对象管理
        /// <summary>
        /// An existing item matched by Id, or by the full name ParentPath + "." + Name, is
        /// hot-updated in place. Otherwise a new item is created. It goes under ParentPath when
        /// that path names a ProgramGroup in the project, and that branch rejects a name already
        /// used there. Failing that, ParentPath must start with "Program." and any missing groups
        /// along it are created.
        /// </summary>
        public ProgramInfoModel UpdateProgram(ProgramInfoModel programInfoModel)
        {
            Logger.Info("#Program 开始更新用户编程：" + Newtonsoft.Json.JsonConvert.SerializeObject(programInfoModel));
            if (!NameValidationHelper.IsValidName(programInfoModel.Name))
            {  
                throw new Exception("用户编程名称" + programInfoModel.Name + " 不合法");
            }
            if (HasExistProgramItem(programInfoModel, out ProgramItem item))
            {
                item.HotUpdate(programInfoModel);
                return item.GetProgramInfoModel();
            }

            else
            {
                ProgramItem programItem = new ProgramItem();
                programItem.Name = programInfoModel.Name;
                // Reached only when no item matched by Id or full name anywhere in the tree.
                if (_project.Objects.ContainsKey(programInfoModel.ParentPath))
                {
                    ProgramGroup programGroup = _project.Objects[programInfoModel.ParentPath] as ProgramGroup;
                    if (programGroup != null)
                    {
                        if (programGroup[programInfoModel.Name] != null)
                        {
                            throw new Exception("已存在用户编程名称:" + programInfoModel.Name + ",更新失败");
                        }
                        programGroup.Programs.Add(programItem);
                        programItem.HotUpdate(programInfoModel);
                        return programItem.GetProgramInfoModel();
                    }
                }
                // The path must start with "Program.", because its first segment stands for the
                // server's root group and GetProgramGroup skips it.
                if (!programInfoModel.ParentPath.StartsWith("Program."))
                {
                    throw new Exception("ParentPath:" + programInfoModel.ParentPath + " 不合法");
                }
                // Starting at index 1 skips the "Program" segment, which corresponds to
                // _server.ProgramGroup itself.
                var prGroup = GetProgramGroup(_server.ProgramGroup, programInfoModel.ParentPath, 1);
                prGroup.Programs.Add(programItem);
                programItem.HotUpdate(programInfoModel);
                return programItem.GetProgramInfoModel();
            }

        }

        /// <summary>
        /// Walks the dot-separated path, creating missing groups on the way. For "Program.A.B" the
        /// segments are [Program, A, B]. Index 1 finds or creates A under the root, index 2 finds
        /// or creates B under A, and index 3 equals the length, so B is returned.
        /// </summary>
        private ProgramGroup GetProgramGroup(ProgramGroup programGroup, string parentPath, int index)
        {
            var path = parentPath.Split('.');
            if (path.Length == index)
                return programGroup;
            var name = path[index];
            // Relies on the collection indexer returning null for a name it does not hold.
            if (programGroup.ProgramGroups[name] == null)
            {
                var sub = new ProgramGroup() { Name = name };
                programGroup.ProgramGroups.Add(sub);
            }

            // The argument passed is index + 1, so each call moves one segment deeper.
            return GetProgramGroup(programGroup.ProgramGroups[name], parentPath, index += 1);
        }
        /// <summary>
        /// 查找编程单元
        /// </summary>
        /// <param name="programInfoModel"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool HasExistProgramItem(ProgramInfoModel programInfoModel, out ProgramItem item)
        {
            return CycleProgramItem(_server.ProgramGroup, programInfoModel, out item);
        }

        private bool CycleProgramItem(ProgramGroup programGroup, ProgramInfoModel programInfoModel, out ProgramItem item)
        {
            foreach (IProgramItem programObj in programGroup.Programs)
            {
                // Programs in this group are checked before its subgroups, and the first item
                // matching either the Id or the full name wins.
                if (programObj.Id == programInfoModel.Id || programObj.FullName == programInfoModel.ParentPath + "." + programInfoModel.Name)
                {
                    item = programObj as ProgramItem;
                    return true;
                }
            }
            foreach (ProgramGroup programGroupTemp in programGroup.ProgramGroups)
            {
                if (CycleProgramItem(programGroupTemp, programInfoModel, out item))
                {
                    return true;
                }
            }
            item = null;
            return false;
        }
        /// <summary>
        /// Looks the item up the same way as UpdateProgram, stops it, then detaches it from its
        /// parent group. An unknown item throws rather than being ignored.
        /// </summary>
        public void DeleteProgram(ProgramInfoModel programInfoModel)
        {
            Logger.Info("#Program 开始删除用户编程：" + programInfoModel.Id);
            //1、获取编程对象
            if (HasExistProgramItem(programInfoModel, out ProgramItem item))
            {
                //2、删除从分组中移除
                item.Stop();

                (item.Parent as ProgramGroup).Programs.Remove(item);
            }
            else
            {
                throw new Exception("未找到用户编程id:" + programInfoModel.Id);
            }
        }

        /// <summary>
        /// Acts only when the requested state differs from the item's current Enable. Enabling sets
        /// Enable before Start, and disabling calls Stop before clearing Enable. An unknown item
        /// throws.
        /// </summary>
        public void EnableProgram(ProgramInfoModel programInfoModel)
        {
            Logger.Info($"#Program 开始启停用户编程：{programInfoModel.Id}:{programInfoModel.Enable}");
            //1、获取编程对象
            if (HasExistProgramItem(programInfoModel, out ProgramItem item))
            {
                //2、编程对象启停
                if (programInfoModel.Enable)
                {
                    if (!item.Enable)
                    {
                        item.Enable = true;
                        item.Start();
                    }
                }
                else
                {
                    if (item.Enable)
                    {
                        item.Stop();
                        item.Enable = false;
                    }
                }
            }
            else
            {
                throw new Exception("未找到用户编程id:" + programInfoModel.Id);
            }
        }
        #endregion
    }
}
