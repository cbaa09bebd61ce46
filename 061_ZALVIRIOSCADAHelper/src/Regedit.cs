/*
 * Reads and writes named values under HKEY_LOCAL_MACHINE, with key paths given relative to that
 * hive.
 */
using Microsoft.Win32;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 
    /// </summary>
    public class Regedit
    {

        #region WPF读取和设置注册表的键值


        /// <summary>
        /// 读取指定注册表项的键值
        /// </summary>
        /// <param name="path">注册表项</param>
        /// <param name="paramName">注册表键名</param>
        /// <returns></returns>
        public static object GetRegistryValue(string path, string paramName)
        {

            object _result = null;
            // A missing key and a missing value both give null, so callers cannot tell them apart.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(path);
            if (regKey != null)
            {
                _result = regKey.GetValue(paramName, null);
            }

            return _result;
        }

        /// <summary>
        /// 设置注册表项键值
        /// </summary>
        /// <param name="path">注册表项</param>
        /// <param name="paramName">注册表键名</param>
        /// <param name="value">键值</param>
        public static void SetRegistryValue(string path, string paramName, object value)
        {

            // The key is opened writable. When it is absent, CreateSubKey builds the whole path,
            // including missing parent keys, before the value is set. The registry kind follows
            // the runtime type of value.
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(path, true))
            {
                if (regKey == null)
                {
                    using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey(path))
                    {
                        subKey.SetValue(paramName, value);
                    }
                }
                else
                {
                    regKey.SetValue(paramName, value);
                }
            }
        }



        #endregion

    }
}
