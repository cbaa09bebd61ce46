/*
 * Describes one alarm entry: when it happened, its reset state, its code and its text. It also
 * serves as a comparer that orders such entries by alarm code. Each setter stores only a value
 * that differs from the current one.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    class Eu63AlarmParameter : IComparer<Eu63AlarmParameter>
    {
        private DateTime _datetime;
        public DateTime Datetime
        {
            get { return _datetime; }
            set
            {
                if (value != _datetime)
                {
                    _datetime = value;
                }
            }
        }
        private int _resetAlarmState;
        public int ResetAlarmState
        {
            get { return _resetAlarmState; }
            set
            {
                if (value != _resetAlarmState)
                {
                    _resetAlarmState = value;
                }
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so Compare can call CompareTo on entries
        /// whose code was never set, unless null is assigned later.
        /// </summary>
        private string _AlarmCode = "";
        public string AlarmCode
        {
            get { return _AlarmCode; }
            set
            {
                if (value != _AlarmCode)
                {
                    _AlarmCode = value;
                }
            }
        }
        private string _AlarmDepict;
        public string AlarmDepict
        {
            get { return _AlarmDepict; }
            set
            {
                if (value != _AlarmDepict)
                {
                    _AlarmDepict = value;
                }
            }
        }

        /// <summary>
        /// Uses culture-sensitive string comparison of AlarmCode. It throws if x, y or x.AlarmCode
        /// is null, while a null y.AlarmCode sorts before any code.
        /// </summary>
        public int Compare(Eu63AlarmParameter x, Eu63AlarmParameter y)
        {
            return (x.AlarmCode.CompareTo(y.AlarmCode));
        }
    }
}
