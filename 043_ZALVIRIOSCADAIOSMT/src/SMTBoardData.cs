using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SMT
{
    /// <summary>
    /// One board (or one log record) of a placement machine: quantity, program, time totals and the
    /// per-feeder pick-up details; published whole as the value of the "生产过程数据" tag.
    /// </summary>
    public class SMTBoardData
    {
        public string DeviceId { get; set; }

        public string BoardId { get; set; }

        public string Barcode { get; set; }

        public string ProgramName { get; set; }

        public int Qty { get; set; }

        public DateTime TimeStamp { get; set; }

        public double RunTime { get; set; }

        public double WaitTime { get; set; }

        public double StopTime { get; set; }

        public double OtherTime { get; set; }

        public double TotalRunTime { get; set; }

        public double TotalWaitTime { get; set; }

        public double TotalStopTime { get; set; }

        public double TotalOtherTime { get; set; }

        public List<SMTPickUpInfo> PickUpDtlInfos { get; set; } = new List<SMTPickUpInfo>();
    }

    /// <summary>
    /// Pick-up counts of one feeder slot: the quantities since the last record and the machine totals.
    /// </summary>
    public class SMTPickUpInfo
    {
        public string BoardId { get; set; }

        public string LenaName { get; set; }

        public string FeederId { get; set; }

        public string PN { get; set; }

        public string Placholder { get; set; }

        public DateTime DrawDate { get; set; }

        public int PickUpQty { get; set; }

        public int LostQty { get; set; }

        public int TotalPickUpQty { get; set; }

        public int TotalLostQty { get; set; }
    }
}
