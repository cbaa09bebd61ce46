/*
 * Abstract base for CNC machine devices. It fixes the names of a set of monitored registers. The
 * constructor stores the communication channel and adds one entry per name to ListenReg, each with
 * a view type and a Chinese annotation. Derived devices inherit this channel and register table.
 * Writing is refused at this level: WriteReg answers false for any register.
 */
using System;

namespace SCADA.CNC
{
    /// <summary>
    /// CNC基类
    /// </summary>
    public abstract class BaseCNCDevice : VirtualDevice
    {
        #region 监视寄存器

        /// <summary>
        /// Each constant comes from nameof, so its string value is its own identifier. The
        /// ListenReg key and RegName therefore always match, and renaming an identifier also
        /// changes the stored key text.
        /// </summary>
        internal const string SeriesNo = nameof(SeriesNo);
        internal const string MainProgram = nameof(MainProgram);
        internal const string Axes = nameof(Axes);
        internal const string ActFeedRate = nameof(ActFeedRate);
        internal const string MaxAxes = nameof(MaxAxes);
        internal const string Series = nameof(Series);
        internal const string Version = nameof(Version);
        internal const string CncType = nameof(CncType);
        internal const string CurrentProgram = nameof(CurrentProgram);
        internal const string CurrentRunMode = nameof(CurrentRunMode);
        internal const string Status = nameof(Status);
        internal const string Alarm = nameof(Alarm);
        internal const string Emergency = nameof(Emergency);
        internal const string OvFeedRate = nameof(OvFeedRate);
        internal const string OvSpindleSpeed = nameof(OvSpindleSpeed);
        internal const string ActSpindleSpeed = nameof(ActSpindleSpeed);
        internal const string PowerOnTime = nameof(PowerOnTime);
        internal const string AccumulateCuttingTime = nameof(AccumulateCuttingTime);
        internal const string CuttingTimePerCycle = nameof(CuttingTimePerCycle);
        internal const string WorkTime = nameof(WorkTime);
        internal const string PartCount = nameof(PartCount);
        internal const string RequirePartCount = nameof(RequirePartCount);
        /// <summary>
        /// Because of nameof, the key string is exactly "TotalpartCount" as spelled here.
        /// </summary>
        internal const string TotalpartCount = nameof(TotalpartCount);
        internal const string AlarmMessage = nameof(AlarmMessage);
        internal const string ToolNumber = nameof(ToolNumber);
        #endregion


        /// <summary>
        /// CNC基类
        /// </summary>
        /// <param name="comm"></param>
        protected BaseCNCDevice(Comm.IComm comm)
        {
            // The channel is kept on the device before the register table is built; the
            // constructor does nothing else with it.
            Comm = comm;
            // Every entry has the same shape: ListenReg is keyed by the constant, RegName repeats
            // it, Unit is left empty, and ViewType picks how the value is shown. String is used
            // for text such as this serial number.
            ListenReg.Add(SeriesNo, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "序列号" }, RegName = SeriesNo });
            ListenReg.Add(Series, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "系列" }, RegName = Series });
            // The current axis count uses the Default view, while the maximum axis count below
            // uses Int32.
            ListenReg.Add(Axes, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Default, Unit = "", Annotation = "当前控制轴数" }, RegName = Axes });
            ListenReg.Add(CncType, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "机床类型" }, RegName = CncType });
            ListenReg.Add(MaxAxes, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "最大轴数" }, RegName = MaxAxes });
            ListenReg.Add(Version, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "NC版本" }, RegName = Version });
            // Run mode, program name, status and alarm are all declared as String views, so
            // whatever code fills them supplies text, not codes.
            ListenReg.Add(CurrentRunMode, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "当前模式" }, RegName = CurrentRunMode });
            ListenReg.Add(CurrentProgram, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "当前程序名称" }, RegName = CurrentProgram });
            ListenReg.Add(Status, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "运行状态" }, RegName = Status });
            ListenReg.Add(Alarm, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "报警" }, RegName = Alarm });
            // The annotation itself defines the emergency values: 0 normal, 1 emergency stop, 2
            // reset. It is shown with the Default view.
            ListenReg.Add(Emergency, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Default, Unit = "", Annotation = "急停状态 0:正常 1:急停 2:复位" }, RegName = Emergency });
            // Both override values and the actual feed rate are Float views, but actual spindle
            // speed is an Int32 view.
            ListenReg.Add(OvFeedRate, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Unit = "", Annotation = "预设进给率" }, RegName = OvFeedRate });
            ListenReg.Add(OvSpindleSpeed, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Unit = "", Annotation = "预设主轴转速" }, RegName = OvSpindleSpeed });
            ListenReg.Add(ActFeedRate, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Unit = "", Annotation = "实际进给率" }, RegName = ActFeedRate });
            ListenReg.Add(ActSpindleSpeed, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "实际主轴转速" }, RegName = ActSpindleSpeed });
            // These four time registers are Int32 views, and their annotations give the unit as
            // seconds in the text, not in Unit.
            ListenReg.Add(PowerOnTime, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "开机时间(秒)" }, RegName = PowerOnTime });
            ListenReg.Add(AccumulateCuttingTime, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "切削时间(秒)" }, RegName = AccumulateCuttingTime });
            ListenReg.Add(CuttingTimePerCycle, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "Cycle time(秒)" }, RegName = CuttingTimePerCycle });
            ListenReg.Add(WorkTime, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "加工时间(秒)" }, RegName = WorkTime });
            // Current, required and total part counts are all Int32 views.
            ListenReg.Add(PartCount, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "工件数" }, RegName = PartCount });
            ListenReg.Add(RequirePartCount, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "需求工件数" }, RegName = RequirePartCount });
            ListenReg.Add(TotalpartCount, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Int32, Unit = "", Annotation = "总工件数" }, RegName = TotalpartCount });
            // The alarm text is a separate String register next to the Alarm register.
            ListenReg.Add(AlarmMessage, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "报警内容" }, RegName = AlarmMessage });
            ListenReg.Add(ToolNumber, new Drive.RegInfo() { Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Unit = "", Annotation = "当前刀号" }, RegName = ToolNumber });
        }

        /// <summary>
        /// Rejects every write at this level: whatever register name or parameters are given, the
        /// result carries false. A derived device has to override this to support writing.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params Int32[] @params)
        {
            return false;
        }
    }
}
