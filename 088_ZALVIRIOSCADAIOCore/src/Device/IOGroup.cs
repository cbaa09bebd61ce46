/*
 * Ties a list of IO packages to their owning device, along with a Cycle value and the time of the
 * last scan. The package list starts empty.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class IOGroup
    {
        public BaseDevice Parent { set; get; }
        public int Cycle { get; set; }
        public DateTime LastScanTime { get; set; }
        public List<IOPackage> IoPackages { get; set; }
        public IOGroup(BaseDevice device)
        {
            Parent = device;
            IoPackages =new List<IOPackage>();
        }
    }
}
