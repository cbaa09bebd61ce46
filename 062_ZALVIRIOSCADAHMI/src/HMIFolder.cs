/*
 * A directory node in the view tree, holding subfolders and files and resolving its path by
 * walking up Parent links to a root that is anchored at the server's project directory.
 * GetAllHMIFiles collects matching files recursively.
 */
using System.Collections.Generic;
using System.IO;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.HMI
{
    public class HMIFolder
    {
        public HMIFolder Parent { get; set; }

        public HMIConfig HMIConfig { get; set; }

        public string FolderName { get; set; }

        public List<HMIFolder> SubFolders { get; set; }
        public List<HMIFile> SubFiles { get; set; }

        public string FullPath
        {
            get
            {
                // A root folder needs HMIConfig set and HMIConfig.Parent to be an HMIServer;
                // otherwise the cast yields null and the dereference throws. Example: root "Views"
                // under project dir D combines D with Views, and child "a" then adds "a" to that
                // path.
                if (Parent == null)
                {
                    return Path.Combine((this.HMIConfig.Parent as HMIServer).ModuleContext.Host.ProjectDir, this.FolderName);
                }
                return Path.Combine(Parent.FullPath, FolderName);
            }
        }

        public HMIFolder()
        {
            SubFiles = new List<HMIFile>();
            SubFolders = new List<HMIFolder>();
        }

        public HMIFolder(string name):this()
        {
            FolderName = name;
        }
        /// <summary>
        /// 获取全部的目标文件类型的文件
        /// </summary>
        /// <param name="hmiFileType"></param>
        /// <returns></returns>
        public List<HMIFile> GetAllHMIFiles(HMIFileType hmiFileType)
        {
            // The current folder's files come first, then each subfolder's files in list order,
            // depth first.
            var hmiFiles = GetCurrentDirHMIFiles(hmiFileType);
            if (SubFolders != null)
            {
                foreach (var subFolder in SubFolders)
                {
                    hmiFiles.AddRange(subFolder.GetAllHMIFiles(hmiFileType));
                }
            }
            return hmiFiles;
        }
        /// <summary>
        /// 获取当前目录的目标文件类型的文件
        /// </summary>
        /// <param name="hmiFileType"></param>
        /// <returns></returns>
        private List<HMIFile> GetCurrentDirHMIFiles(HMIFileType hmiFileType)
        {
            var files = new List<HMIFile>();

            if (SubFiles == null)
            {
                return files;
            }
            foreach (var subFile in SubFiles)
            {
                // A file matches when its type and the requested type share a set bit.
                if ((subFile.FileType & hmiFileType) > 0)
                {
                    files.Add(subFile);
                }
            }
            return files;
        }
    }
}
