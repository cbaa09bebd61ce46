using System;
using System.IO;

namespace MELLARIAUpdateCore.Helper
{
    public static partial class UpgradeHelper
    {
        /// <summary>
        /// 安装完成之后，把程序文件交给目标文件夹所在目录的用户，并赋予执行权限
        /// </summary>
        public static void ChmodUser()
        {
            if (OperatingSystem.IsWindows() || !Directory.Exists(targetPath)) return;
            var parent = Path.GetDirectoryName(targetPath);
            var result = HttpHelper.Execute(targetPath, $"chown -R --reference='{parent}' '{targetPath}'; chmod -R 755 '{targetPath}'");
            LogHelper.Info("切换用户：" + targetPath + " " + result);
        }
    }
}
