/*
 * Drives a tester over a byte-frame protocol. Each time Comm connects it reads four limit values.
 * Start sends a start frame and, if accepted, hands off to a background task that reads
 * CRLF-terminated text lines until a result line arrives. Stop sends a stop frame. Every exchange
 * runs under a lock on the Comm object, so limit queries, start, stop and the reading task take
 * turns on the line. Received values are published as change-notified properties, as named
 * ListenReg entries and as events, and the ProcessData list collects one run's samples.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.UPTON
{

    [DisplayName("阿普顿(LT_Link)"), Description("此协议支持安普顿F80s,UT811s")]
    [DefaultCommWay(typeof(SerialComm),BaudRate=115200,DataBits=8,Parity=Parity.Even,StopBits=StopBits.One)]
    public class LT_Link : BaseDevice
    {
        /// <summary>
        /// Raised with filled args when a result line is parsed, but with null args when the start
        /// reply is rejected or the reading task throws, so handlers must accept a null e.
        /// </summary>
        public event EventHandler<LT_LinkTestCompletedEventArgs> TestCompleted;
        /// <summary>
        /// Raised before the start frame is sent, so it also fires for starts that then fail.
        /// </summary>
        public event EventHandler<EventArgs> TestStart;
        /// <summary>
        /// Raised once per parsed process line, on the background task's thread rather than the
        /// caller's.
        /// </summary>
        public event EventHandler<LT_LinkProcessDataReceivedEventArgs> ProcessDataReceived;
        /// <summary>
        /// Raised only after all four GetValue reads in QueryParameter succeed.
        /// </summary>
        public event EventHandler ParameterUpdateCompleted;

        /// <summary>
        /// One list is reused across runs: Start clears it in place, and TestCompleted hands out
        /// this same reference, so a later Start also empties a list a handler kept.
        /// </summary>
        List<LT_LinkProcessData> _ProcessData = new List<LT_LinkProcessData>();
        public LT_Link(IComm comm,int addr)
        {
            this.Comm = comm;
            this.DeviceAddress = addr;

            // The limit setters and the reading task look these entries up by the same names, so a
            // renamed key must change in both places.
            ListenReg.Add("FlowLowLimit", new RegInfo() { RegName = "FlowLowLimit", Comment = new RegAnnotation() { ViewType = RegViewType.Float, Annotation = "流量测试下限" } });
            ListenReg.Add("FlowHiLimit", new RegInfo() { RegName = "FlowHiLimit", Comment = new RegAnnotation() { ViewType = RegViewType.Float, Annotation = "流量测试上限" } });
            ListenReg.Add("PressLowLimit", new RegInfo() { RegName = "PressLowLimit", Comment = new RegAnnotation() { ViewType = RegViewType.Float, Annotation = "压力测试下限" } });
            ListenReg.Add("PressHiLimit", new RegInfo() { RegName = "PressHiLimit", Comment = new RegAnnotation() { ViewType = RegViewType.Float, Annotation = "压力测试上限" } });
            ListenReg.Add("CurrentProcessData", new RegInfo() { RegName = "CurrentProcessData", Comment = new RegAnnotation() { ViewType = RegViewType.String, Annotation = "过程数据" } });
            ListenReg.Add("TestResult", new RegInfo() { RegName = "TestResult", Comment = new RegAnnotation() { ViewType = RegViewType.String, Annotation = "测试结果" } });

            // Limits are re-read on every connect, not once at construction.
            comm.Connected += Comm_Connected;
            comm.ConnectStateChanged += Comm_ConnectStateChanged;
        }

        /// <summary>
        /// The address string must parse as an int, or int.Parse throws before any registration
        /// happens.
        /// </summary>
        public LT_Link(IComm comm, string addr) : this(comm, int.Parse(addr))
        {

        }
        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        private void Comm_Connected(object sender, EventArgs e)
        {
            QueryParameter();
        }

        /// <summary>
        /// Only replacing the list raises PropertyChanged; Add and Clear on the existing list do
        /// not.
        /// </summary>
        public List<LT_LinkProcessData> ProcessData
        {
            get
            {
                return _ProcessData;

            }
            set
            {
                if (value != _ProcessData)
                {
                    _ProcessData = value;
                    this.OnPropertyChanged("ProcessData");
                }
            }
        }

        private LT_LinkProcessData _CurrentProcessData;
        public LT_LinkProcessData CurrentProcessData
        {
            get
            {
                return _CurrentProcessData;
            }
            set
            {
                if (value != _CurrentProcessData)
                {
                    _CurrentProcessData = value;
                    OnPropertyChanged("CurrentProcessData");
                }
            }
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return null;
        }


        /// <summary>
        /// 查询测试流量上下限,压力上下限
        /// </summary>
        public void QueryParameter()
        {
            if (Comm != null)
            {
                try
                {
                    // Decimal division keeps the fraction, so a raw reading of 1500 becomes 1.5.
                    FlowLowLimit = GetValue(20000) / 1000;
                    FlowHiLimit = GetValue(20001) / 1000;
                    // Pressure limits are stored as read, with no scaling.
                    PressLowLimit = GetValue(19984);
                    PressHiLimit = GetValue(19985);
                    ParameterUpdateCompleted?.Invoke(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // A failed read or parse lands here, so limits set before the failure keep
                    // their new values, the rest keep old ones, and ParameterUpdateCompleted is
                    // skipped.
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// 停止测试
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // C# locks are re-entrant, so Start can call Stop while it already holds this lock on
            // the same thread.
            lock (Comm)
            {
                List<byte> reqBytes = new List<byte>( new byte[] { 0xaa, 0x00, 0x08, 0x01, 0x00, 0x4f, 0x9f, 0x30, 0xff, 0xff, 0x55 });
                var respBytes = Comm.ReadBytes(reqBytes, CreateLTLinkEndFlag()); 
                if (respBytes != null)
                {
                    // Byte 7 of the reply is the status; zero counts as accepted, and any other
                    // value or no reply returns false.
                    if (respBytes[7] == 0)
                        return true;
                }
            }
            return false;

        }
        /// <summary>
        /// 开始测试
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            lock (Comm)
            {
                // The lock is already held here, so handlers that call GetValue or Stop on this
                // same thread re-enter it rather than block.
                TestStart?.Invoke(this, new EventArgs());
                List<byte> reqBytes = new List<byte>(new byte[] { 0xaa, 0x00, 0x08, 0x01, 0x00, 0x4f, 0x9f, 0x31, 0xff, 0xff, 0x55 });
                Log.Info("启动命令已发送");
                var respBytes = Comm.ReadBytes(reqBytes, CreateLTLinkEndFlag());
                if (respBytes != null)
                {
                    if (respBytes[7] == 0)//启动成功
                    {
                        // Cleared only after the device accepts the start, so a rejected start
                        // leaves the previous run's samples in place.
                        ProcessData.Clear();
                        // The task's first lock attempt waits until Start returns and releases the
                        // outer lock; after that it takes the lock for each line only, so GetValue
                        // or Stop from other threads can interleave between reads.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                
                                while (true)
                                {
                                    List<byte> ret;
                                    lock (Comm)
                                    {
                                        // Reads one text line ending in carriage return and line
                                        // feed.
                                        ret = Comm.ReadBytes(new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0d, 0x0a } });
                                    }
                                    if (ret != null)
                                    {
                                        string line = ret.ListToString().Trim();
                                        if (line.StartsWith("TestResult"))//检测结果
                                        {
                                            // Space-separated fields: 1 group, 2 and 3 date and
                                            // time joined for parsing, 4 a result type name, 6
                                            // pressure and 7 its unit, 8 flow and 9 its unit;
                                            // field 5 is not read. A parse error here escapes to
                                            // the outer catch and ends the task.
                                            string[] data = line.Split(' ');
                                            var result = new LT_LinkTestResult()
                                            {
                                                Group = data[1],
                                                Timestamp = DateTime.Parse(data[2] + " " + data[3]),
                                                ResultType = (LT_LinkResultType)Enum.Parse(typeof(LT_LinkResultType), data[4]),
                                                Press = decimal.Parse(data[6]),
                                                PressUnit = data[7],
                                                Flow = decimal.Parse(data[8]),
                                                FlowUnit = data[9]
                                            };
                                            TestResult = result;
                                            // The final values also become the current sample, so
                                            // bindings to CurrentProcessData show the result
                                            // reading.
                                            CurrentProcessData = new LT_LinkProcessData() { Flow = result.Flow, Press = result.Press, FlowUnit = result.FlowUnit, PressUnit = result.PressUnit };
                                            ListenReg["TestResult"].LastUpdateTime = DateTime.Now;
                                            ListenReg["TestResult"].StringValue = line;
                                            TestCompleted?.Invoke(this, new LT_LinkTestCompletedEventArgs() { Result = TestResult, ProcessData = ProcessData });
                                            Log.Info("检测完成," + line);
                                            // A result line ends the run; no further lines are
                                            // read.
                                            break;
                                        }
                                        else
                                        {
                                            // Process line fields: 1 pressure, 2 unit, 3 flow, 4
                                            // unit, 5 stage, 6 remaining time, 7 test time; field
                                            // 0 is not read.
                                            string[] data = line.Split(' ');
                                            try
                                            {
                                                LT_LinkProcessData d = new LT_LinkProcessData()
                                                {
                                                    Press = decimal.Parse(data[1]),
                                                    PressUnit = data[2],
                                                    Flow = decimal.Parse(data[3]),
                                                    FlowUnit = data[4],
                                                    Stage = data[5],
                                                    TestTime = decimal.Parse(data[7]),
                                                    RemaindTime = decimal.Parse(data[6])
                                                };
                                                ProcessData.Add(d);
                                                CurrentProcessData = d;
                                                ListenReg["CurrentProcessData"].LastUpdateTime = DateTime.Now;
                                                ListenReg["CurrentProcessData"].StringValue = line;
                                                ProcessDataReceived?.Invoke(this, new LT_LinkProcessDataReceivedEventArgs() { ProcessData = d });
                                            }
                                            catch (Exception ex)
                                            {

                                                // A malformed process line is logged and skipped,
                                                // and the loop keeps reading.
                                                Log.Error($"{ex}");
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // No line arrived, so the loop ends.
                                        Log.Error("没有收到检测结果");
                                        break;
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                                // Null args tell handlers the run ended by an exception rather
                                // than with a result.
                                TestCompleted?.Invoke(this, null);
                            }
                        });
                        return true;

                    }
                }
                // Reached when the reply is missing or its status byte is not zero; a stop frame
                // is sent and listeners get TestCompleted with null args before false is returned.
                Log.Error("没有正确的收到启动响应,本次测试无效,执行退出动作");
                Stop();
                TestCompleted?.Invoke(this, null);
            }
            return false;
        }

        /// <summary>
        /// Sends the command number as two bytes and parses the ASCII text in the reply as a
        /// decimal.
        /// </summary>
        public decimal GetValue( int command)
        {
            lock (Comm)
            {
                // The command goes high byte first: 20000 is 0x4E20, so bytes 5 and 6 are 0x4E and
                // 0x20.
                List<byte> reqBytes = new List<byte>(new byte[] { 0xaa, 0x00, 0x07, 0x01, 0x00, (byte)(command >> 8 & 0xff), (byte)(command & 0xff), 0xff, 0xff, 0x55 });
                var respBytes = Comm.ReadBytes(reqBytes, CreateLTLinkEndFlag());
                // Drops the first 8 reply bytes and the last 3, so a 14-byte reply yields bytes 8
                // to 10 as the number's text; text that is not a number throws.
                return decimal.Parse( Encoding.ASCII.GetString(respBytes.Skip(8).Take(respBytes.Count()-8-3).ToArray()));
            }
        }
        /// <summary>
        /// Reply framing shared by Stop, Start and GetValue.
        /// </summary>
        private ResponseInfo CreateLTLinkEndFlag()
        {
            return new ResponseInfo(ResponseType.LengthAndUnknownLength)
            {
                Length = 4,
                ComputeLengthFromData = (byte[] d) =>
                {
                    // Takes byte 2 of the received data, adds 3 and subtracts 4, the same count as
                    // Length; with byte 2 equal to 0x08 it returns 7.
                    return d[2]+3-4;
                }
            };
        }
        private decimal _FlowLowLimit;

        private LT_LinkTestResult _TestResult;
        /// <summary>
        /// 最后一次的测试结果
        /// </summary>
        public LT_LinkTestResult TestResult
        {
            get
            {
                return _TestResult;
            }
            set
            {
                if (value != _TestResult)
                {
                    _TestResult = value;
                    this.OnPropertyChanged("TestResult");
                }
            }
        }

        public decimal FlowLowLimit
        {
            get
            {
                return _FlowLowLimit;
            }
            set
            {
                if (value != _FlowLowLimit)
                {
                    _FlowLowLimit = value;
                    this.OnPropertyChanged("FlowLowLimit");

                    // Mirrored as a float for ListenReg, so decimal digits beyond float precision
                    // are lost there.
                    ListenReg["FlowLowLimit"].Float = (float)value;
                }
            }
        }

        private decimal _FlowHiLimit;
        public decimal FlowHiLimit
        {
            get
            {
                return _FlowHiLimit;
            }
            set
            {
                if (value != _FlowHiLimit)
                {
                    _FlowHiLimit = value;
                    this.OnPropertyChanged("FlowHiLimit");
                    ListenReg["FlowHiLimit"].Float = (float)value;
                }
            }
        }

        private decimal _PressHiLimit;
        public decimal PressHiLimit
        {
            get
            {
                return _PressHiLimit;
            }
            set
            {
                if (value != _PressHiLimit)
                {
                    _PressHiLimit = value;
                    this.OnPropertyChanged("PressHiLimit");
                    ListenReg["PressHiLimit"].Float = (float)value;
                }
            }
        }
        private decimal _PressLowLimit;
        public decimal PressLowLimit
        {
            get
            {
                return _PressLowLimit;
            }
            set
            {
                if (value != _PressLowLimit)
                {
                    _PressLowLimit = value;
                    this.OnPropertyChanged("PressLowLimit");
                    ListenReg["PressLowLimit"].Float = (float)value;
                }
            }
        }
    }
}
