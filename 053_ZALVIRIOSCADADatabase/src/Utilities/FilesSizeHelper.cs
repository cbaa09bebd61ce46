using System.IO;
using System.Linq;

namespace ZALVIRIO.SCADA.Database.Utilities
{
    public class DiskSizeInfo
    {
        public long TotalSize { get; set; }

        public long FreeSize { get; set; }
    }

    public static class FilesSizeHelper
    {
        /// <summary>
        /// The mount point (Linux) or drive root (Windows) that holds dir: the longest drive root
        /// the full path starts with.
        /// </summary>
        public static string GetDirDriveRootName(string dir)
        {
            var fullPath = Path.GetFullPath(dir);
            return DriveInfo.GetDrives()
                .Select(d => d.RootDirectory.FullName)
                .Where(root => fullPath.StartsWith(root))
                .OrderByDescending(root => root.Length)
                .FirstOrDefault() ?? Path.GetPathRoot(fullPath);
        }

        /// <summary>
        /// Size and space available to this user on the drive holding path.
        /// </summary>
        public static DiskSizeInfo GetDiskSizeInfo(string path)
        {
            var drive = new DriveInfo(GetDirDriveRootName(path));
            return new DiskSizeInfo { TotalSize = drive.TotalSize, FreeSize = drive.AvailableFreeSpace };
        }
    }
}
