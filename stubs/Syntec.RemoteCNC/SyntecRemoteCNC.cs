// Stand-in for Syntec's remote CNC client (Syntec.RemoteCNC.dll), with only the calls the Syntec
// driver (004) makes through dynamic. It reaches no controller: every READ_/WRITE_ call answers
// the non-zero code NoConnection with its out values left empty, isUSBExist answers false and the
// alarm reads report no success. Nothing it returns is machine data.
using System;

namespace Syntec.Remote
{
    public class SyntecRemoteCNC
    {
        public const short NoConnection = -1;

        public string Host { get; }

        public SyntecRemoteCNC(string host)
        {
            Host = host;
        }

        public bool isConnected() => false;

        public bool isUSBExist() => false;

        public short READ_information(out short Axes, out string CncType, out short MaxAxes, out string Series, out string Nc_Ver, out string[] SoftSpec)
        {
            Axes = 0; CncType = null; MaxAxes = 0; Series = null; Nc_Ver = null; SoftSpec = new string[0];
            return NoConnection;
        }

        public short READ_status(out string MainProg, out string CurProg, out int CurSeq, out string Mode, out string Status, out string Alarm, out string EMG)
        {
            MainProg = null; CurProg = null; CurSeq = 0; Mode = null; Status = null; Alarm = null; EMG = null;
            return NoConnection;
        }

        public short READ_spindle(out float OvFeed, out float OvSpindle, out float ActFeed, out int ActSpindle)
        {
            OvFeed = 0; OvSpindle = 0; ActFeed = 0; ActSpindle = 0;
            return NoConnection;
        }

        public short READ_time(out int PowerOnTime, out int AccCuttingTime, out int CuttingTime, out int WorkTime)
        {
            PowerOnTime = 0; AccCuttingTime = 0; CuttingTime = 0; WorkTime = 0;
            return NoConnection;
        }

        public short READ_part_count(out int PartCount, out int RequirePartCount, out int TotalPartCount)
        {
            PartCount = 0; RequirePartCount = 0; TotalPartCount = 0;
            return NoConnection;
        }

        public short WRITE_nc_main(string MainProg) => NoConnection;

        public short READ_nc_mem_list(out string[][] FileList)
        {
            FileList = new string[0][];
            return NoConnection;
        }

        public short READ_alm_current(out bool isAlarm, out string[] AlmMsg, out DateTime[] AlmTime)
        {
            isAlarm = false; AlmMsg = new string[0]; AlmTime = new DateTime[0];
            return NoConnection;
        }

        public short READ_alm_history(out string[] AlmMsg, out DateTime[] AlmTime)
        {
            AlmMsg = new string[0]; AlmTime = new DateTime[0];
            return NoConnection;
        }
    }
}
