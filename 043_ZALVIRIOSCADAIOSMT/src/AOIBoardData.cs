using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SMT
{
    /// <summary>
    /// One board inspected by an AOI/SPI machine: the machine result, the operator's re-check result
    /// (null while none was made) and the inspected parts; published whole as the value of the
    /// "生产过程数据" tag.
    /// </summary>
    public class AOIBoardData
    {
        public string DeviceId { get; set; }

        public string Barcode { get; set; }

        public string ProgramName { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool TestResult { get; set; }

        public bool? ReviseResult { get; set; }

        public List<PartDetectionInfo> PartDetectionInfos { get; set; } = new List<PartDetectionInfo>();
    }

    /// <summary>
    /// One inspected part (or pad) of a board. Reslut is the final verdict: the re-check result where
    /// one was made, else the machine's.
    /// </summary>
    public class PartDetectionInfo
    {
        public string Barcode { get; set; }

        public string BoardIndex { get; set; }

        public string BothSideCode { get; set; }

        public string PartsName { get; set; }

        public DateTime CreateDate { get; set; }

        public bool TestResult { get; set; }

        public string FaultCode { get; set; }

        public bool? ReviseResult { get; set; }

        public string RevisedFaultCode { get; set; }

        public DateTime? ReviseEndDate { get; set; }

        public bool Reslut { get; set; }

        public string ImageUrl { get; set; }

        public string ImageFileName { get; set; }
    }
}
