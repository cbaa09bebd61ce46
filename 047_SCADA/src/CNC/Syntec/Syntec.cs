/*
 * Reads a Syntec CNC controller over the network by loading a version-specific remote library at
 * run time and calling it through a dynamic object, then copying the results into the ListenReg
 * registers on each scan. The constructor loads the assembly from a folder named after the version
 * and creates the remote object with the socket's IP address. OnScan then calls five READ_ methods
 * in a fixed order, and each call sets its own register group's values, timestamps and a shared
 * Good/Bad state. When the controller is disconnected or any exception occurs, every register goes
 * Bad and ConnectState becomes UnConnect. SynTecV2 and SynTecV4 only fix the version and default
 * to TCP on port 5566.
 */
using Newtonsoft.Json.Linq;
using SCADA.Common;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Json;

namespace SCADA.CNC.Syntec
{
    /// <summary>
    /// Syntec CNC
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntec CNC类型包含：{V2、V4}。
    /// </para>
    /// </remarks>
    public abstract class Syntec : BaseCNCDevice
    {
        /// <summary>
        /// Calls on this object bind at run time, so a wrong method name or out-parameter type
        /// fails only when OnScan makes the call, where the catch turns it into an all-Bad scan.
        /// </summary>
        dynamic cnc { get; set; }
        /// <summary>
        /// Syntec CNC
        /// </summary>
        /// <param name="comm">通信</param>
        /// <param name="version">协议版本</param>
        /// <param name="addr">设备地址</param>
        public Syntec(IComm comm, SyntecVersion version, int addr) : base(comm)
        {
            // Only a BaseSocketComm is accepted because its IPAddress is the one value handed to
            // the remote object; any other IComm throws here.
            if (comm is BaseSocketComm sock)
            {
                // The folder name comes from the enum name, so SyntecVersion.V2 loads
                // "SyntecLib_V2\Syntec.RemoteCNC.dll", a path relative to the process's working
                // directory.
                var cyretix = System.Reflection.Assembly.LoadFrom($"SyntecLib_{version}\\Syntec.RemoteCNC.dll");
                // GetType returns null when the type is not in the assembly, and CreateInstance
                // then throws, so construction fails instead of leaving cnc unset.
                var type = cyretix.GetType("Syntec.Remote.SyntecRemoteCNC");
                this.cnc = Activator.CreateInstance(type, sock.IPAddress);
            }
            else { throw new Exception("Syntec CNC 只支持网络通信"); }
        }

        /// <summary>
        /// int.Parse runs while the chained arguments are evaluated, so a non-numeric addr throws
        /// FormatException before any constructor body runs.
        /// </summary>
        public Syntec(IComm comm, SyntecVersion version, string addr) : this(comm, version, int.Parse(addr))
        {

        }

        /// <summary>
        /// 系统扫描
        /// </summary>
        /// <returns></returns>
        protected override bool OnScan()
        {
            try
            {
                // Every read below depends on this check, and a false result falls through to the
                // all-Bad handling at the end.
                if (cnc.isConnected())
                {
                    // One timestamp is taken per scan, so all registers updated in this pass share
                    // the same LastUpdateTime.
                    DateTime time = DateTime.Now;
                    this.ConnectState = ConnectStates.Connected;
                    // SeriesNo is written before any status check, and unlike the other registers
                    // it gets no timestamp or State here.
                    this.ListenReg[SeriesNo].StringValue = cnc.SeriesNo;
                    // The state variable is reused by every read group, and each group reassigns
                    // it before use, so this initial Bad is always overwritten.
                    RegState state = RegState.Bad;

                    short status;
                    string series, cncType, version;
                    short maxAxes;
                    short axes; string[] axisName;
                    //获取硬件信息
                    status = cnc.READ_information(out axes, out series, out maxAxes, out cncType, out version, out axisName);
                    // A return value of 0 is treated as success, and any other value marks the
                    // whole hardware group Bad while keeping its previous values.
                    if (status == 0)
                    {
                        state = RegState.Good;
                        this.ListenReg[Axes].Value = axes;
                        this.ListenReg[Axes].LastUpdateTime = time;
                        this.ListenReg[CncType].StringValue = cncType;
                        this.ListenReg[CncType].LastUpdateTime = time;
                        this.ListenReg[MaxAxes].Value = maxAxes;
                        this.ListenReg[MaxAxes].LastUpdateTime = time;
                        this.ListenReg[Series].StringValue = series;
                        this.ListenReg[Series].LastUpdateTime = time;
                        this.ListenReg[Version].StringValue = version;
                        this.ListenReg[Version].LastUpdateTime = time;
                        // Axis registers are looked up by generated keys, so three axis names
                        // write "AxisName[0]", "AxisName[1]" and "AxisName[2]".
                        for (int i = 0; i < axisName.Length; i++)
                        {
                            this.ListenReg[$"AxisName[{i}]"].StringValue = axisName[i];
                            this.ListenReg[$"AxisName[{i}]"].LastUpdateTime = time;
                        }
                    }
                    else
                    {
                        state = RegState.Bad;
                    }
                    this.ListenReg[Axes].State = state;
                    this.ListenReg[CncType].State = state;
                    this.ListenReg[MaxAxes].State = state;
                    this.ListenReg[Series].State = state;
                    this.ListenReg[Version].State = state;
                    // The state loop walks the same axisName array as the value loop, so each axis
                    // register that got a name also gets this scan's state.
                    for (int i = 0; i < axisName.Length; i++)
                    {
                        this.ListenReg[$"AxisName[{i}]"].State = state;
                    }

                    //获取状态信息
                    short operationStatus;//操作状态
                    string mainProgram;   //主程序
                    string runProgram;    //当前程序
                    int runMode;          //运动模式
                    string curMode;       //当前运动模式
                    string status_;       //运行状态
                    string alarm_;        //警报状态
                    string emgencyStop;   //急停
                    // The return value goes into its own variable but is tested against 0 in the
                    // same way as the other reads.
                    operationStatus = cnc.READ_status(out mainProgram, out runProgram, out runMode, out curMode, out status_, out alarm_, out emgencyStop);
                    if (operationStatus == 0)
                    {
                        state = RegState.Good;
                        this.ListenReg[MainProgram].StringValue = mainProgram;
                        this.ListenReg[MainProgram].LastUpdateTime = time;
                        this.ListenReg[CurrentProgram].StringValue = runProgram;
                        this.ListenReg[CurrentProgram].LastUpdateTime = time;
                        this.ListenReg[CurrentRunMode].StringValue = curMode;
                        this.ListenReg[CurrentRunMode].LastUpdateTime = time;
                        this.ListenReg[Status].StringValue = status_;
                        this.ListenReg[Status].LastUpdateTime = time;
                        this.ListenReg[Alarm].StringValue = alarm_;
                        this.ListenReg[Alarm].LastUpdateTime = time;
                        // The stop flag becomes a number: the exact string "EMG" stores 0, and
                        // anything else, including an empty string, stores 1.
                        this.ListenReg[Emergency].Value = emgencyStop == "EMG" ? 0 : 1;
                        this.ListenReg[Emergency].LastUpdateTime = time;
                    }
                    else
                    {
                        state = RegState.Bad;
                    }
                    // CurrentRunMode gets a value, a timestamp and a quality flag in this block.
                    this.ListenReg[MainProgram].State = state;
                    this.ListenReg[CurrentRunMode].State = state;
                    this.ListenReg[CurrentProgram].State = state;
                    this.ListenReg[Status].State = state;
                    this.ListenReg[Alarm].State = state;
                    this.ListenReg[Emergency].State = state;


                    //获取倍率
                    float feedRateOverride;     //进给率倍率
                    float spindleSpeedOverride; //主轴转速倍率
                    float actualFeedRate;       //实际进给速度
                    int actualSpindleSpeed;     //实际主轴转速
                    // Both overrides and the actual feed rate are written as Float, and the
                    // spindle speed as Int32, matching the out parameter types.
                    status = cnc.READ_spindle(out feedRateOverride, out spindleSpeedOverride, out actualFeedRate, out actualSpindleSpeed);
                    if (status == 0)
                    {
                        state = RegState.Good;
                        this.ListenReg[OvFeedRate].Float = feedRateOverride;
                        this.ListenReg[OvFeedRate].LastUpdateTime = time;
                        this.ListenReg[OvSpindleSpeed].Float = spindleSpeedOverride;
                        this.ListenReg[OvSpindleSpeed].LastUpdateTime = time;
                        this.ListenReg[ActFeedRate].Float = actualFeedRate;
                        this.ListenReg[ActFeedRate].LastUpdateTime = time;
                        this.ListenReg[ActSpindleSpeed].Int32 = actualSpindleSpeed;
                        this.ListenReg[ActSpindleSpeed].LastUpdateTime = time;
                    }
                    else
                    {
                        state = RegState.Bad;
                    }
                    this.ListenReg[OvFeedRate].State = state;
                    this.ListenReg[OvSpindleSpeed].State = state;
                    this.ListenReg[ActFeedRate].State = state;
                    this.ListenReg[ActSpindleSpeed].State = state;

                    //获取工作时间
                    int powerOnTime;        //开机时间
                    int accumulateCutTime;  //切削累计时间
                    int cycleCutTime;       //本次循环切削时间
                    int workTime;           //工作时间
                    // The four time counters are stored as raw Int32 values, with no unit
                    // conversion.
                    status = cnc.READ_time(out powerOnTime, out accumulateCutTime, out cycleCutTime, out workTime);
                    if (status == 0)
                    {
                        state = RegState.Good;
                        this.ListenReg[PowerOnTime].Int32 = powerOnTime;
                        this.ListenReg[PowerOnTime].LastUpdateTime = time;
                        this.ListenReg[AccumulateCuttingTime].Int32 = accumulateCutTime;
                        this.ListenReg[AccumulateCuttingTime].LastUpdateTime = time;
                        this.ListenReg[CuttingTimePerCycle].Int32 = cycleCutTime;
                        this.ListenReg[CuttingTimePerCycle].LastUpdateTime = time;
                        this.ListenReg[WorkTime].Int32 = workTime;
                        this.ListenReg[WorkTime].LastUpdateTime = time;
                    }
                    else
                    {
                        state = RegState.Bad;
                    }
                    this.ListenReg[PowerOnTime].State = state;
                    this.ListenReg[AccumulateCuttingTime].State = state;
                    this.ListenReg[CuttingTimePerCycle].State = state;
                    this.ListenReg[WorkTime].State = state;

                    //零件计数
                    int partsCount;         //执行过的零件数
                    int demandedPartsCount; //需求的零件数
                    int totalParts;         //累计产量
                    // The three part counters go to their registers unchanged, and a nonzero
                    // status marks all three Bad together.
                    status = cnc.READ_part_count(out partsCount, out demandedPartsCount, out totalParts);
                    if (status == 0)
                    {
                        state = RegState.Good;
                        this.ListenReg[PartCount].Int32 = partsCount;
                        this.ListenReg[PartCount].LastUpdateTime = time;
                        this.ListenReg[RequirePartCount].Int32 = demandedPartsCount;
                        this.ListenReg[RequirePartCount].LastUpdateTime = time;
                        this.ListenReg[TotalpartCount].Int32 = totalParts;
                        this.ListenReg[TotalpartCount].LastUpdateTime = time;
                    }
                    else
                    {
                        state = RegState.Bad;
                    }
                    this.ListenReg[PartCount].State = state;
                    this.ListenReg[RequirePartCount].State = state;
                    this.ListenReg[TotalpartCount].State = state;
                    // True is returned once all five groups have run, even if some failed, and
                    // ConnectState stays Connected; a failed group shows only in its registers'
                    // State.
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Reached when disconnected or on any exception; both mark every register bad and set
            // ConnectState to UnConnect. Writes through the indexer by key rather than through the
            // enumerated item, so only the register state changes and the collection itself is
            // not modified.
            foreach (var reg in this.ListenReg)
            {
                this.ListenReg[reg.Key].State = RegState.Bad;
            }
            this.ConnectState = ConnectStates.UnConnect;
            return false;
        }

        /// <summary>
        /// The base cleanup runs first, and then the remote object is closed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // The field is copied to a local so that the null check and the Close call use the
            // same reference.
            var c = cnc;
            if (c == null) { return; }
            c.Close();
        }
    }

    /// <summary>
    /// 新代v2系统
    /// </summary>
    /// <remarks>
    /// <para>
    /// 此协议支持新代CNC 10.110.10x以上版本的控制器
    /// </para>
    /// </remarks>
    [DisplayName("新代控制器V2")]
    [Description("此协议支持新代CNC 10.110.10x以上版本的控制器")]
    [Attr.DefaultCommWay(typeof(TcpComm), Port = 5566)]
    public class SynTecV2 : Syntec
    {
        /// <summary>
        /// 新代v2系统
        /// </summary>
        /// <remarks>
        /// <para>
        /// 此协议支持新代CNC 10.110.10x以上版本的控制器
        /// </para>
        /// </remarks>
        /// <param name="comm">通信</param>
        /// <param name="addr">设备地址</param>
        public SynTecV2(IComm comm, int addr) : base(comm, SyntecVersion.V2, addr)
        {
        }

        /// <summary>
        /// The string address is parsed into an integer before the V2 base constructor runs, and a
        /// non-numeric value throws.
        /// </summary>
        public SynTecV2(IComm comm, string addr) : this(comm, int.Parse(addr))
        {

        }
    }

    /// <summary>
    /// 新代v4系统
    /// </summary>
    /// <remarks>
    /// <para>
    /// 此协议支持新代CNC 10.116.10x以上版本的控制器
    /// </para>
    /// </remarks>
    [DisplayName("新代控制器V4")]
    [Description("此协议支持新代CNC 10.116.10x以上版本的控制器")]
    [Attr.DefaultCommWay(typeof(TcpComm), Port = 5566)]
    public class SynTecV4 : Syntec
    {
        /// <summary>
        /// 新代v4系统
        /// </summary>
        /// <remarks>
        /// <para>
        /// 此协议支持新代CNC 10.116.10x以上版本的控制器
        /// </para>
        /// </remarks>
        /// <param name="comm">通信</param>
        /// <param name="addr">设备地址</param>
        public SynTecV4(IComm comm, int addr) : base(comm, SyntecVersion.V4, addr)
        {
        }

        /// <summary>
        /// The string address is parsed into an integer before the V4 base constructor runs, and a
        /// non-numeric value throws.
        /// </summary>
        public SynTecV4(IComm comm, string addr) : this(comm, int.Parse(addr))
        {

        }
    }
}
