/*
 * Marks Linux command classes with the distribution names they apply to, and supplies the
 * implementation for Ubuntu and Debian. That implementation runs shell commands through the
 * inherited ScriptExecute and reads their text output. CommandAttribute keeps whatever names it is
 * given as MatchFields, and UbuntuCommand carries "Ubuntu" and "Debian GNU/Linux". Each override
 * builds one command string, runs it, and writes the command and its output to the trace log. It
 * then either parses that output or drops it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Helper.OS
{
    /// <summary>
    /// 特性： 用于修饰对应命令的处理类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandAttribute : Attribute
    {
        /// <summary>
        /// The names are stored exactly as passed. With no arguments, params gives MatchFields an
        /// empty array, not null.
        /// </summary>
        public CommandAttribute(params string[] matchFields)
        {
            this.MatchFields = matchFields;
        }

        /// <summary>
        /// 匹配字段
        /// </summary>
        public string[] MatchFields { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; private set; }
    }

    [Command("Ubuntu", "Debian GNU/Linux")]
    public class UbuntuCommand : LinuxCommand
    {
        public UbuntuCommand()
        {
        }

        /// <summary>
        /// 探测debian Linux系统是否安装了对应的软件 使用dpkg -l
        /// </summary>
        /// <param name="debName"></param>
        /// <returns></returns>
        private string DetectDebInstalledCommand(string debName)
        {
            // grep prints every package-list line containing debName anywhere. A package whose
            // line only contains the name as part of a longer name still produces output.
            string command = $"dpkg -l | grep \"{debName}\"";

            return command;
        }

        public override bool IsSupportIPManager()
        {
            string command = this.DetectDebInstalledCommand("network-manager");
            string result = this.ScriptExecute(command);

            Logger.Trace($"{command}{Environment.NewLine}{result}");

            // Any non-blank output counts as installed. An empty result, or one that is only
            // whitespace, means not installed.
            return !string.IsNullOrWhiteSpace(result);
        }

        public override FunctionState GetSSHServerState()
        {
            string command = "systemctl status ssh";
            string result = ScriptExecute(command);
            Logger.Trace($"{command}{Environment.NewLine}{result}");

            // Only non-empty lines are kept, and the third of them (index 2) is read as the status
            // line. "dead" is checked before "running". A result with fewer than three lines, or
            // whose third line has neither word, gives NotFound.
            var resultArray = result.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            if (resultArray.Length >= 3 && resultArray[2].Contains("dead"))
            {
                return FunctionState.NotStart;
            }
            else if (resultArray.Length >= 3 && resultArray[2].Contains("running"))
            {
                return FunctionState.Running;
            }
            else
            {
                return FunctionState.NotFound;
            }
        }

        public override void RestartSSHServer()
        {
            // The output is only logged. The caller learns nothing about whether the restart
            // worked.
            string command = "systemctl restart ssh";
            string result = ScriptExecute(command);
            Logger.Trace($"{command}{Environment.NewLine}{result}");
        }
    }
}
