/*
 * Provides support for the script engine: a static edit-mode flag, the folder holding engine
 * assemblies, and instance conversion helpers for Python scripts that wrap System.Convert.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class PythonScriptHelper
    {
        public const string ScriptDllPath = "ScriptDll";
        /// <summary>
        /// 是否编辑状态
        /// </summary>
        public static bool IsScriptEditMode;
        /// <summary>
        /// 获取Python引擎Dll路径
        /// </summary>
        /// <returns></returns>
        public static List<string> GetScriptDllPath()
        {
            // Returns a one-element list holding the ScriptDll folder under the process's current
            // directory. The result follows any later change of the current directory.
            List<string> paths = new List<string>() { Path.Combine(Environment.CurrentDirectory, ScriptDllPath) };
            return paths;
        }

        #region Python编写脚本辅助方法
        /// <summary>
        /// 将value转换成Double类型-对应AppDev中系统类型的Cdbl类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double ConvertToDouble(object value)
        {
            return Convert.ToDouble(value);
        }
        /// <summary>
        /// 将value转换成Int32类型-对应AppDev中系统类型的CInt类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ConvertToInt(object value)
        {
            // Convert.ToInt32 rounds fractional values to the nearest even integer (2.5 gives 2,
            // 3.5 gives 4) and returns 0 for null. It throws on unparsable text or out-of-range
            // values.
            return Convert.ToInt32(value);
        }
        /// <summary>
        /// 将value转换成Int64类型-对应AppDev中系统类型的CLng类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public long ConvertToLong(object value)
        {
            return Convert.ToInt64(value);
        }
        #endregion
    }
}
