/*
 * Records one change of a register value: when it happened, and the old and new integer values,
 * either of which may be null. Each setter raises a change notification only when the value
 * differs. The ReadOnly and DisplayName attributes mark the properties as view-only with captions
 * for editors that honour them, such as a property grid.
 */
using System;
using System.ComponentModel;

namespace SCADA.Drive {
    public class RegHistoryValue : BaseNotifyPropertyChanged {
        private DateTime _TimeSanp;
        private int? _OldValue;
        private int? _NewValue;

        [DisplayName("时间戳")]
        [ReadOnly(true)]
        public DateTime TimeStamp {
            get {
                return _TimeSanp;
            }
            set {
                if (value != _TimeSanp) {
                    _TimeSanp = value;
                    OnPropertyChanged("TimeStamp");
                }
            }
        }

        [DisplayName("旧值")]
        [ReadOnly(true)]
        public int? OldValue {
            get {
                return _OldValue;
            }
            set {
                if (value != _OldValue) {
                    _OldValue = value;
                    OnPropertyChanged("OldValue");
                }
            }
        }

        [DisplayName("新值")]
        [ReadOnly(true)]
        public int? NewValue {
            get {
                return _NewValue;
            }
            set {
                if (value != _NewValue) {
                    _NewValue = value;
                    OnPropertyChanged("NewValue");
                }
            }
        }
    }
}
