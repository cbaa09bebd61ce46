/*
 * Holds one parameter described by a comma-separated line, and each property raises a change
 * notification when its value changes. Create strips NUL characters, hides commas inside bracketed
 * text behind a placeholder, splits on commas, and puts the commas back in each of the seven
 * fields.
 */
using System;

namespace SCADA.EUROMAP63 {
    public class Eu63Parameter : BaseNotifyPropertyChanged {

        #region 参数列表

        private string? _Name;
        private string? _Type;
        private int _IntergerDigits;
        private int _FractionalDigits;
        private string? _WritePermission;
        private string? _Unit;
        private string? _Description;

        #endregion

        #region 参数解析

        /// <summary>
        /// Each setter here stores and notifies only when the new value differs, so assigning the
        /// same value raises no change event.
        /// </summary>
        public string? Name {
            get { return _Name; }
            set { if (value != _Name) { _Name = value; OnPropertyChanged(nameof(Name)); } }
        }

        public string? Type {
            get { return _Type; }
            set { if (value != _Type) { _Type = value; OnPropertyChanged(nameof(Type)); } }
        }

        public int IntergerDigits {
            get { return _IntergerDigits; }
            set { if (value != _IntergerDigits) { _IntergerDigits = value; OnPropertyChanged(nameof(IntergerDigits)); } }
        }

        public int FractionalDigits {
            get { return _FractionalDigits; }
            set { if (value != _FractionalDigits) { _FractionalDigits = value; OnPropertyChanged(nameof(FractionalDigits)); } }
        }

        public string? WritePermission {
            get { return _WritePermission; }
            set { if (value != _WritePermission) { _WritePermission = value; OnPropertyChanged(nameof(WritePermission)); } }
        }

        public string? Unit {
            get { return _Unit; }
            set { if (value != _Unit) { _Unit = value; OnPropertyChanged(nameof(Unit)); } }
        }

        public string? Description {
            get { return _Description; }
            set { if (value != _Description) { _Description = value; OnPropertyChanged(nameof(Description)); } }
        }

        #endregion

        #region 解释一行

        /// <summary>
        /// Create does not fill Value or DateTime, so they stay null and default until assigned.
        /// </summary>
        private string? _Value;
        public string? Value {
            get => _Value;
            set { if (value != _Value) { _Value = value; OnPropertyChanged(nameof(Value)); } }
        }

        private DateTime _DateTime;
        public DateTime DateTime {
            get => _DateTime;
            set { if (value != _DateTime) { _DateTime = value; OnPropertyChanged(nameof(DateTime)); } }
        }


        #endregion

        #region 静态构造函数

        public static Eu63Parameter? Create(string str) {
            // 把不需要的 "\0" 替换掉
            str = str.Replace("\0", "");
            // 分隔符替换符
            string p1 = "\n.\n";
            // 先解决文本类型中的逗号分隔符问题
            string new_message = System.Text.RegularExpressions.Regex.Replace(str, @"(?<=\[.{1,}),(?=.{1,}\])", p1);
            // 以逗号分隔
            string[] msgs = System.Text.RegularExpressions.Regex.Split(new_message, ",");
            // Exactly seven fields are required, and any other count returns null. A non-numeric
            // digit field makes int.Parse throw rather than return null.
            if (msgs.Length == 7) {
                Eu63Parameter result = new Eu63Parameter() {
                    Name = msgs[0].Replace(p1, ","),
                    Type = msgs[1].Replace(p1, ","),
                    IntergerDigits = int.Parse(msgs[2].Replace(p1, ",")),
                    FractionalDigits = int.Parse(msgs[3].Replace(p1, ",")),
                    WritePermission = msgs[4].Replace(p1, ","),
                    Unit = msgs[5].Replace(p1, ",").Replace("\"", ""),
                    Description = msgs[6].Replace(p1, ",").Replace("\"", ""),
                };
                return result;
            } else
                return null;
        }

        #endregion

    }
}
