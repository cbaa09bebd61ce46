/*
 * Reads and maintains the list of installed device drivers. GetAllDrives merges the entries in
 * IODrives.syscfg with those in CustomIODrives.syscfg and tags the custom ones. The register,
 * uninstall and refresh routines each edit that merged list and write it back through
 * SaveBuiltInDrives, which keeps the custom entries out of the built-in file. Each entry points to
 * a .dcfg file that LoadDriveInfo or DriveInfo.GetDriveInfo deserializes into a DriveInfo holding
 * the channel type, defaults and register limits. The static IODriveInfo methods reread both files
 * on every call, while DriveInfo caches its list once.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZALVIRIO.SCADA.IOCore.Config
{
    /// <summary>
    /// 驱动信息
    /// </summary>
    public class DriveInfo
    {
        /// <summary>
        /// Filled from GetAllDrives on the first GetDriveInfo call and never refreshed afterwards.
        /// </summary>
        private static List<IODriveInfo> _ioDriveInfos;

        public string Name { get; set; }

        public string RunType { get; set; }

        public string DevType { get; set; }

        /// <summary>
        /// Read by RealDevice.CreateDefalutChannel, which passes this string to
        /// CreateInstanceHelper to create the device's default channel object.
        /// </summary>
        public string ChannelType { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// 设备厂商
        /// </summary>
        public string Manufacture { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string DefaultIp { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int DefaultPort { get; set; }

        /// <summary>
        /// 命令和响应工厂类的类型
        /// </summary>
        public string RegisterDevType { get; set; }

        /// <summary>
        /// 机型
        /// </summary>
        public string Models { get; set; }

        public AddressDisplayInfo Address { get; set; }

        private List<RegisterInfo> _registerInfos;
        public List<RegisterInfo> RegisterInfos
        {
            // Created on first read so callers can add registers without a null check; if null is
            // assigned, the next read replaces it with an empty list.
            get => _registerInfos ?? (_registerInfos = new List<RegisterInfo>());
            set => _registerInfos = value;
        }
        /// <summary>
        /// Looks the driver name up in the cached list and deserializes that entry's file as a
        /// DriveInfo. Unlike LoadDriveInfo, it checks neither that the file exists nor its
        /// extension, and it caches no result, so each call reads the file again.
        /// </summary>
        public static DriveInfo GetDriveInfo(string driveName)
        {
            if (_ioDriveInfos == null)
                _ioDriveInfos = IODriveInfo.GetAllDrives();
            // The name comparison is exact and case-sensitive, and Find takes the first matching
            // entry, which is a built-in one when a custom entry has the same name.
            JsonRepository jsonOperator = new JsonRepository(_ioDriveInfos.Find(m => m.Name == driveName).FilePath);
            jsonOperator.Load(typeof(DriveInfo));
            // The as cast yields null instead of throwing when the loaded model is not a
            // DriveInfo.
            return jsonOperator.Model as DriveInfo;
        }
    }

    public class AddressDisplayInfo
    {
        public string Register { get; set; }

        public string RegNo { get; set; }

        public string DataType { get; set; }

        public string BitNo { get; set; }

        public string Length { get; set; }

        public string RwMode { get; set; }

        public string Cycle { get; set; }

        public string ExAddress { get; set; }

        public string ExType { get; set; }

        public string FilterString { get; set; }

        public string RefreshModel { get; set; }

        public string TimeStampColumn { get; set; }

        public string Unit { get; set; }

    }

    /// <summary>
    /// One entry in the driver list: the driver name, vendor, category, the path of its .dcfg
    /// description and the files it installed, which the uninstall methods delete.
    /// </summary>
    public class IODriveInfo
    {
        /// <summary>
        /// Cache for LoadDriveInfo; it stays null while the file is missing or has another
        /// extension.
        /// </summary>
        private DriveInfo _driveInfo;

        private List<string> _files;

        /// <summary>
        /// Starts false, and only GetAllDrives sets it, for the entries read from the custom file;
        /// SaveBuiltInDrives filters on it.
        /// </summary>
        private bool _isCustom;

        /// <summary>
        /// 驱动名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 厂商名称
        /// </summary>
        public string Manufacture { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 安装日期
        /// </summary>
        public DateTime InstallDateTime { get; set; }

        /// <summary>
        /// 记录与其共享相同dll的驱动名字
        /// </summary>
        public string ShareDllNames { get; set; }

        /// <summary>
        /// 驱动描述，多语言
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 是否可以卸载(动态扩展产品不可卸载，否则会出现问题)
        /// </summary>
        public bool CanUninstall { get; set; } = true;

        /// <summary>
        /// 驱动包含的文件列表
        /// </summary>
        public List<string> Files
        {
            get => _files ?? (_files = new List<string>());
            set => _files = value;
        }

        /// <summary>
        /// 加载详细的设备驱动信息
        /// </summary>
        /// <returns></returns>
        public DriveInfo LoadDriveInfo()
        {
            // Only a successful load is cached. A missing file or a wrong extension leaves the
            // field null, returns null, and is checked again on the next call.
            if (_driveInfo == null)
            {
                // A relative FilePath resolves against the process's current directory.
                string fullPath = Path.GetFullPath(FilePath);
                // The extension check is case-sensitive, so a file named drive.DCFG is not loaded.
                if (File.Exists(fullPath) && Path.GetExtension(fullPath) == ".dcfg")
                {
                    JsonRepository jsonOperator = new JsonRepository(fullPath);
                    jsonOperator.Load(typeof(DriveInfo));
                    _driveInfo = jsonOperator.Model as DriveInfo;
                }
            }
            return _driveInfo;
        }
        /// <summary>
        /// 安装设备驱动（待实现）
        /// </summary>
        /// <param name="filePath">驱动路径，dpkg后缀</param>
        /// <returns></returns>
        public static bool InstallDrive(string filePath)
        {
            // The extension check is case-sensitive: a path ending in .DPKG returns false here, as
            // does a null or empty path.
            if (string.IsNullOrEmpty(filePath) || Path.GetExtension(filePath) != ".dpkg")
                return false;
            throw new NotImplementedException();
        }

        /// <summary>
        /// 扫描并注册设备驱动
        /// </summary>
        /// <param name="driveName">驱动名称</param>
        /// <param name="driveInfoPath">驱动路径</param>
        /// <param name="manufacture">厂商</param>
        /// <param name="category">产品类型</param>
        /// <param name="description">描述</param>
        /// <param name="files">驱动依赖文件</param>
        /// <returns></returns>
        public static bool RegisterDrive(string driveName,
            string driveInfoPath,
            string manufacture,
            string category,
            string description,
            List<string> files)
        {
            // A duplicate name returns false before anything is written, and the check covers
            // custom entries too, because GetAllDrives merges both files.
            List<IODriveInfo> iODrivers = GetAllDrives();
            if (iODrivers.FirstOrDefault(m => m.Name == driveName) != null)
                return false;
            // The new entry is not flagged custom, so SaveBuiltInDrives writes it to
            // IODrives.syscfg with the other built-in entries.
            iODrivers.Add(new IODriveInfo()
            {
                Name = driveName,
                Category = category,
                Manufacture = manufacture,
                FilePath = driveInfoPath,
                Description = description,
                Files = files
            });
            return SaveBuiltInDrives(iODrivers);
        }

        /// <summary>
        /// Writes IODrives.syscfg. The entries read from CustomIODrives.syscfg are left out of it.
        /// </summary>
        private static bool SaveBuiltInDrives(List<IODriveInfo> iODrivers)
        {
            // The filter runs on the merged list, so custom entries loaded along with the rest
            // remain in memory but are dropped from what is saved.
            JsonRepository jsonOperator = new JsonRepository("IODrives.syscfg", iODrivers.Where(m => !m._isCustom).ToList(), false);
            // Any exception from saving becomes a plain false, and the caller gets no message.
            try
            {
                jsonOperator.Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 卸载设备驱动
        /// </summary>
        /// <param name="driveName">驱动名称</param>
        /// <returns></returns>
        public static bool UnInstallDrive(string driveName)
        {
            // For a matching entry, each listed file is resolved against the current directory and
            // deleted if present, then the entry is taken out of the list before the list is
            // saved.
            List<IODriveInfo> iODrivers = GetAllDrives();
            for (int i = 0; i < iODrivers.Count; i++)
            {
                if (iODrivers[i].Name == driveName)
                {
                    foreach (var file in iODrivers[i].Files)
                    {
                        // Path.Combine returns file unchanged when it is already absolute, so an
                        // absolute entry is deleted at its own location.
                        string absfile = Path.Combine(Directory.GetCurrentDirectory(), file);
                        if (File.Exists(absfile))
                            File.Delete(absfile);
                    }
                    iODrivers.Remove(iODrivers[i]);
                }
            }
            return SaveBuiltInDrives(iODrivers);
        }
        /// <summary>
        /// 获取已安装的设备驱动列表
        /// </summary>
        /// <returns></returns>
        public static List<IODriveInfo> GetAllDrives()
        {
            // Each of the two files is looked for in the current directory first and, if it is
            // absent there, in the parent directory.
            JsonRepository jsonOperator = new JsonRepository("CustomIODrives.syscfg");
            if (!File.Exists(jsonOperator.FilePath))
                jsonOperator.FilePath = ".." + Path.DirectorySeparatorChar + "CustomIODrives.syscfg";
            List<IODriveInfo> customIoDrivers = new List<IODriveInfo>();
            // A missing custom file is normal and simply yields no custom entries.
            if (File.Exists(jsonOperator.FilePath))
            {
                jsonOperator.Load(typeof(List<IODriveInfo>));
                customIoDrivers = jsonOperator.Model as List<IODriveInfo> ?? new List<IODriveInfo>();
            }
            JsonRepository jsonOperator1 = new JsonRepository("IODrives.syscfg");
            if (!File.Exists(jsonOperator1.FilePath))
                jsonOperator1.FilePath = ".." + Path.DirectorySeparatorChar + "IODrives.syscfg";
            jsonOperator1.Load(typeof(List<IODriveInfo>));
            // When the loaded model is not a List<IODriveInfo>, the built-in part falls back to an
            // empty list.
            var dic = jsonOperator1.Model as List<IODriveInfo> ?? new List<IODriveInfo>();
            // Flags are set before the merge, and built-in entries come first, so name searches
            // such as FirstOrDefault find a built-in entry ahead of a custom one with the same
            // name.
            customIoDrivers.ForEach(m => m._isCustom = true);
            dic.AddRange(customIoDrivers);
            return dic;
        }
        /// <summary>
        /// 判断项目中的设备是否都安装了驱动程序
        /// </summary>
        /// <returns></returns>
        public static List<string> JudugProjectDriversLegal(string IOLinkPath)
        {
            // A missing project file gives null, whereas an empty list means every device type was
            // found.
            if (!File.Exists(IOLinkPath))
                return null;
            List<IODriveInfo> ioDriveInfos = new List<IODriveInfo>();
            List<string> driveNames = new List<string>();
            List<string> NotInstallDrive = new List<string>();
            ioDriveInfos = GetAllDrives();
            using (StreamReader sr = File.OpenText(IOLinkPath))
            {
                // Reads the file's top-level JSON object and takes the DeviceType string of each
                // element in its Devices array; a file without Devices yields an empty result.
                if (((JObject)JObject.ReadFrom(new Newtonsoft.Json.JsonTextReader(sr))).TryGetValue("Devices", out JToken jToken))
                {
                    foreach (var item in jToken as JArray)
                    {
                        var driveTyepe = (item as JObject)["DeviceType"].ToString();
                        driveNames.Add(driveTyepe);
                    }
                }
            }

            // Each device's type is checked against all driver names, and the result has one entry
            // per device, not per type: two devices of one unregistered type put that name in the
            // list twice.
            for (int i = 0; i < driveNames.Count; i++)
            {
                bool jugb = false;
                for (int j = 0; j < ioDriveInfos.Count; j++)
                {
                    if (ioDriveInfos[j].Name == driveNames[i])
                        jugb = true;
                }
                if (jugb == false)
                {
                    NotInstallDrive.Add(driveNames[i]);
                }
            }

            return NotInstallDrive;
        }

        /// <summary>
        /// 判断当前应用中的设备驱动是否安装
        /// </summary>
        /// <param name="driverName"></param>
        /// <returns></returns>
        public static bool JudgeDriverExist(string driverName)
        {
            List<IODriveInfo> ioDrivers = GetAllDrives();
            if (ioDrivers.FirstOrDefault(m => m.Name == driverName) == null)
                return false;
            return true;
        }

        /// <summary>
        /// 刷新设备驱动的DLL共享驱动
        /// </summary>
        /// <returns></returns>
        public static bool RefreshShadedDllNames()
        {
            // Recomputes ShareDllNames for each entry as the union, over its files, of the names
            // of all drivers that list each file, itself included. For example, drivers A and B
            // that both list x.dll both get "A,B". A driver with an empty file list keeps its
            // previous value.
            List<IODriveInfo> iODrivers = GetAllDrives();
            foreach (var drive in iODrivers)
            {
                var names = new List<string>();
                foreach (var file in drive.Files)
                {
                    // Each call rereads both list files, so the number of reads grows with the
                    // total number of files across all drivers.
                    var list = GetShadedDllNames(file);
                    // Each pass adds the names for this file, so all files of a driver decide
                    // ShareDllNames.
                    names = names.Union(list).ToList();
                    drive.ShareDllNames = string.Join(",", names.ToArray());
                }
            }
            return SaveBuiltInDrives(iODrivers);
        }
        /// <summary>
        /// 获取DLL文件共享的驱动
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static List<string> GetShadedDllNames(string file)
        {
            // Matching is exact string equality on the stored paths, and each driver name is added
            // at most once, even if that driver lists the file twice.
            List<string> drives = new List<string>();
            var ios = GetAllDrives();
            foreach (var drive in ios)
            {
                foreach (var i in drive.Files)
                {
                    if (i == file && !drives.Contains(drive.Name))
                        drives.Add(drive.Name);
                }
            }
            return drives;
        }

        /// <summary>
        /// 卸载Drive
        /// </summary>
        /// <param name="driveName"></param>
        /// <returns></returns>
        public static bool UnInstallDriveWithShanded(string driveName)
        {
            // For the matching entry, deletes its .dcfg file and each listed file for which
            // DeleteDllFiles returns true, then takes the entry out of the list and saves the
            // list.
            List<IODriveInfo> iODrivers = GetAllDrives();
            for (int i = 0; i < iODrivers.Count; i++)
            {
                if (iODrivers[i].Name == driveName)
                {
                    foreach (var file in iODrivers[i].Files)
                    {
                        if (File.Exists(iODrivers[i].FilePath))
                        {
                            File.Delete(iODrivers[i].FilePath);
                        }
                        if (DeleteDllFiles(iODrivers[i], file))
                        {
                            // Joined with a backslash, unlike the Path.Combine used in
                            // UnInstallDrive.
                            string absfile = Directory.GetCurrentDirectory() + "\\" + file;
                            if (File.Exists(absfile))
                                File.Delete(absfile);
                        }
                    }
                    iODrivers.Remove(iODrivers[i]);
                }
            }
            return SaveBuiltInDrives(iODrivers);
        }

        /// <summary>
        /// 删除Dll文件
        /// </summary>
        /// <returns></returns>
        public static bool DeleteDllFiles(IODriveInfo driveInfo, string file)
        {
            var result = true;
            // The list of sharing drivers comes from the stored comma-separated ShareDllNames when
            // it is set, and otherwise from a fresh GetShadedDllNames lookup.
            var drives = new List<string>(driveInfo.ShareDllNames?.Split(',') ?? GetShadedDllNames(file).ToArray());
            // A list of one name returns true at once; for example, ShareDllNames "A" for driver A
            // allows the file to be deleted.
            if (drives.Count == 1)
                return result;
            else if (drives.Count >= 1 && drives != null)
            {
                // With two or more names, the result turns false as soon as any named driver still
                // in the list has the file in its Files; names no longer registered are skipped.
                // For example, "A,B" where B still lists x.dll gives false, so x.dll stays.
                // GetAllDrives is reread for every name.
                foreach (var drive in drives)
                {
                    var drives2 = GetAllDrives();
                    var ioDriveInfo = drives2.FirstOrDefault(m => m.Name == drive);
                    if (ioDriveInfo == null)
                        continue;
                    foreach (var i in ioDriveInfo.Files)
                    {
                        if (i == file)
                            result = false;
                    }
                }
            }
            else
                return result;
            return result;
        }
    }
}
