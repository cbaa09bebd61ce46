using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Database.Utilities
{
    /// <summary>
    /// The Name and ParentPath tags a stored object path is written with.
    /// </summary>
    public class PointTag
    {
        public string Name { get; set; }

        public string ParentPath { get; set; }
    }

    public static class ObjPathHelper
    {
        /// <summary>
        /// "Tag.G1.T1" gives Name "T1" and ParentPath "Tag.G1", the same split the clients query
        /// with.
        /// </summary>
        public static PointTag GetPointTag(string objPath)
        {
            var name = objPath.Split('.').Last();
            var parent = objPath.Length > name.Length ? objPath.Substring(0, objPath.Length - name.Length - 1) : "";
            return new PointTag { Name = name, ParentPath = parent };
        }

        public static List<PointTag> GetPointTag(List<string> objPaths)
        {
            return (objPaths ?? new List<string>()).Select(GetPointTag).ToList();
        }
    }
}
