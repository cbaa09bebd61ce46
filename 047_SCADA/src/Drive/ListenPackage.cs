/*
 * Describes one block of consecutive registers that is read as a unit. It holds where the block
 * starts, how many registers to read, which registers it covers, and the outcome of the latest
 * scan. ScanPeriod, LastScanTime, LastDataDic and ErrorMsg raise change notifications through the
 * base class, and only when the new value differs. ContinuousNG and IsGood are plain
 * auto-properties that notify nobody.
 */
using System;
using System.Collections.Generic;

namespace SCADA.Drive {
    public class ListenPackage : BaseNotifyPropertyChanged {

        private int _ScanPrireo;

        private DateTime _LastScanTime;

        private Dictionary<string, RegInfo> _LastDataDic;
        private string _ErrorMsg;

        /// <summary>
        /// Key built from the start register and the read length. For example, StartReg "100" with
        /// ReadLength 10 gives "100,10". It follows both inputs but raises no change notification
        /// of its own.
        /// </summary>
        public string PackageName {
            get {
                return string.Format("{0},{1}", StartReg, ReadLength);
            }
        }

        /// <summary>
        /// 监控起始寄存器
        /// </summary>
        public string StartReg { get; set; }

        public RegArea RegArea { get; set; }

        /// <summary>
        /// 读取长度
        /// </summary>
        public int ReadLength { get; set; }

        /// <summary>
        /// 连续读取失败次数
        /// </summary>
        public int ContinuousNG { get; set; } = 0;

        /// <summary>
        /// 包照成员列表
        /// </summary>
        public List<RegInfo> Regs { get; set; }

        public List<RegInfo> ChildRegs { get; set; }

        /// <summary>
        /// 扫描周期
        /// </summary>
        public int ScanPeriod {
            get {
                return _ScanPrireo;
            }
            set {
                if (value != _ScanPrireo) {
                    _ScanPrireo = value;
                    OnPropertyChanged("ScanPeriod");
                }
            }
        }

        /// <summary>
        /// 最后一次扫描时间
        /// </summary>
        public DateTime LastScanTime {
            get {
                return _LastScanTime;
            }
            set {
                if (value != _LastScanTime) {
                    _LastScanTime = value;
                    OnPropertyChanged("LastScanTime");
                }
            }
        }

        /// <summary>
        /// 最后一次扫描获取的结果
        /// </summary>
        public Dictionary<string, RegInfo> LastDataDic {
            get {
                return _LastDataDic;
            }
            set {
                // The comparison is by reference, so filling or editing the same dictionary in
                // place raises nothing. Listeners only see new results when a different dictionary
                // instance is assigned.
                if (value != _LastDataDic) {
                    _LastDataDic = value;
                    OnPropertyChanged("LastDataDic");
                }
            }
        }

        public string ErrorMsg {
            get {
                return _ErrorMsg;
            }
            set {
                if (value != _ErrorMsg) {
                    _ErrorMsg = value;
                    OnPropertyChanged("ErrorMsg");
                }
            }
        }

        public bool IsGood { get; set; } = false;

        /// <summary>
        /// Begins with PackageName, so the start register and the length each appear twice in the
        /// result.
        /// </summary>
        public override string ToString() {
            return string.Format("{0},{1},{2},{3}", PackageName, RegArea, StartReg, ReadLength);
        }
    }
}
