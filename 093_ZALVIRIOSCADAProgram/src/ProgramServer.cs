/*
 * Hosts the user programs as a runnable server. It loads the ProgramGroup from a JSON file, and
 * Start brings up the script pool, then the group, then the expression rule manager; Stop shuts
 * them down in reverse order. The pool is started first, and ProgramItem.Start looks up this
 * server and registers a dispatcher in its pool. The JsonIgnore members are runtime-only objects
 * that are created lazily when first used.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Program.ScriptPools;
using ZALVIRIO.SCADA.Server;

namespace ZALVIRIO.SCADA.Program
{
    public class ProgramServer : Runner
    {
        private ProgramGroup _programGroup;
        [Script]
        public ProgramGroup ProgramGroup
        {
            // Lazily creates an empty group named "Program", which is used when no file has been
            // loaded.
            get => _programGroup ?? (_programGroup = new ProgramGroup { Name = "Program" });
            set => _programGroup = value;
        }

        private ScriptPoolManager _scriptPoolManager;

        [JsonIgnore]
        public ScriptPoolManager ScriptPoolManager
        {
            get => _scriptPoolManager ?? (_scriptPoolManager = new ScriptPoolManager());
        }

        private ExpressionScriptRuleManager _expressionScriptRuleManager;

        [JsonIgnore]
        public ExpressionScriptRuleManager ExpressionScriptRuleManager
        {
            get => _expressionScriptRuleManager ?? (_expressionScriptRuleManager = new ExpressionScriptRuleManager());
        }


        private ProgramCommand _programCommand;
        [JsonIgnore]
        public override IBaseCommand Command
        {
            get => ProgramCommand;
            // Command is an alias for ProgramCommand. Assigning a different command type stores
            // null, and the getter then replaces it with a fresh ProgramCommand.
            set => ProgramCommand = value as ProgramCommand;
        }

        [Script(ScriptType = ScriptType.Method, VisibleLevel = VisibleLevel.User)]
        [JsonIgnore]
        public ProgramCommand ProgramCommand
        {
            get => _programCommand ?? (_programCommand = new ProgramCommand(this, "ProgramCommand"));
            set => _programCommand = value;
        }

        [JsonIgnore]
        public IProgramService ProgramService { get; set; }

        public override string ClassType
        {
            get => typeof(ProgramServer).FullName + ","+ typeof(ProgramServer).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// Stops the server only if it is running, and always reports success.
        /// </summary>
        public override bool Exit()
        {
            if (IsRunning)
            {
                Stop();
            }
            return true;
        }

        public override bool Init()
        {
            Status = ControllerStatus.None;
            // Resets the status and replaces any existing command with a new one bound to this
            // server.
            ProgramCommand = new ProgramCommand(this, "ProgramCommand");
            return true;
        }

        /// <summary>
        /// Paths are normalised to forward slashes on Linux before the existence check and the
        /// repository load; a missing file keeps the default empty group.
        /// </summary>
        public override bool Load(string fileName)
        {
            FileName = fileName;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                FileName = fileName.Replace("\\", "/");
            }
            if (File.Exists(FileName))
            {
                Repository = new JsonRepository(FileName);
                Repository.Load(typeof(ProgramGroup));
                // The as-cast gives null if the loaded model is not a ProgramGroup, and the lazy
                // getter then supplies an empty group.
                ProgramGroup = Repository.Model as ProgramGroup;
            }

            return true;
        }

        public override bool SaveAs(string fileName)
        {

            // Saves the current group, which the lazy getter keeps non-null.
            return Save(fileName, ProgramGroup);
        }

        public override bool Start()
        {
            // A repeated Start returns false with no side effects, so the group is not started
            // twice.
            if (IsRunning) return false;
            IsRunning = true;

            Status = ControllerStatus.Starting;
            
            ScriptPoolManager.Start();
            ProgramGroup.Start();
            ExpressionScriptRuleManager.Start();

            Status = ControllerStatus.Running;
            return true;
        }

        public override bool Stop()
        {
            if (!IsRunning) return false;
            
            // Shuts down in the reverse of Start's order, so the pool stops after the programs
            // that queue into it.
            ExpressionScriptRuleManager.Stop();
            ProgramGroup.Stop();
            ScriptPoolManager.Stop();

            IsRunning = false;
            Status = ControllerStatus.None;
            return true;
        }
    }
}
