/*
 * Writes EUROMAP 63 job files into a share folder and reports the file names each job uses. Each
 * Create method sets Job, derives a base name from a fixed prefix plus the session id padded to
 * four digits, and fills a JobFileInfo with the data, log and job file names. It then builds the
 * job text line by line and writes it through WriteFile. The caller uses the returned JobFileInfo
 * to find the response log and any data file. Report, alarm and GETID jobs return null when
 * writing fails; the abort, info, current-alarm and write jobs let the exception reach the caller.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    internal class Eu63Job
    {
        /// <summary>
        /// Holds the type of the most recent Create call only, so one instance reflects only its
        /// last job.
        /// </summary>
        public JobType Job { get; set; }
        private string ShareFolder { get; set; }

        /// <summary>
        /// Leaves ShareFolder null. Path.Combine then throws ArgumentNullException in every Create
        /// method that reaches WriteFile.
        /// </summary>
        public Eu63Job()
        {
        }
        public Eu63Job(string shareFolder)
        {
            ShareFolder = shareFolder;
        }

        /// <summary>
        /// Create job file for cyclic report
        /// </summary>
        public JobFileInfo CreateReportJob(List<string> parameterNames, Int32 cycleTime, int sessionId)
        {
            Job = JobType.REPORT;
            // A sessionId of 7 gives "report0007", so the files are report0007.dat, .log and .job.
            // D4 pads to at least four digits, and longer ids keep all their digits.
            string name = "report" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".dat",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            content.AppendLine("REPORT " + name);
            // REWRITE names the data file that receives the report output; the alarm job uses
            // APPEND instead.
            content.AppendLine("REWRITE " + "\"" + jobFile.DataFile + "\"");
            content.AppendLine("START IMMEDIATE");
            content.AppendLine("STOP NEVER");
            // cycleTime is read as milliseconds and only hours, minutes and seconds are kept. For
            // example, 90000 becomes 00:01:30 and 10 becomes 00:00:00, and a span of a day or more
            // loses its days.
            content.AppendLine("CYCLIC TIME " + TimeSpan.FromMilliseconds(cycleTime).ToString(@"hh\:mm\:ss"));
            content.AppendLine("");
            content.AppendLine("PARAMETERS");
            // Parameters go one per line, and only the last gets the terminating semicolon. With
            // an empty list, the PARAMETERS line stands alone with no semicolon.
            for (int i = 0; i < parameterNames.Count; i++)
            {
                if (i < parameterNames.Count - 1)
                {
                    content.AppendLine(parameterNames[i]);
                }
                else
                {
                    content.AppendLine(parameterNames[i] + ";");
                }
            }
            try
            {
                WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller gets null instead of the exception.
                Logger.Error(ex.Message);
                return null;
            }
            return jobFile;
        }
        /// <summary>
        /// Create job file for alarm events
        /// </summary>
        public JobFileInfo CreateAlarmJob(int sessionId)
        {
            Job = JobType.EVENT;
            // The prefix "alarm" and the .alr extension keep these files apart from the report
            // files of the same session.
            string name = "alarm" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".alr",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            content.AppendLine("");
            // Alarm events use APPEND, unlike the REWRITE in the report and current-alarm jobs.
            content.AppendLine("EVENT " + name + " ALARMS APPEND " + "\"" + jobFile.DataFile + "\"");
            content.AppendLine("");
            content.AppendLine("START IMMEDIATE");
            // Here the statement's semicolon sits on the STOP line, as no PARAMETERS section
            // follows.
            content.AppendLine("STOP NEVER;");
            try
            {
                WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return null;
            }
            return jobFile;
        }

        /// <summary>
        ///  Job file for GETID
        /// </summary>
        public JobFileInfo CreateGetIDJob(int sessionId)
        {
            // GETID reuses JobType.REPORT, so Job cannot tell it apart from a report job
            // afterwards.
            Job = JobType.REPORT;
            string name = "parameterNames" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".dat",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            var content = new StringBuilder();
            // The response goes to the log file, apart from the data file GETID writes its
            // parameter list to.
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            content.AppendLine("GETID " + "\"" + jobFile.DataFile + "\";");
            try
            {
                WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());
            }
            catch
            {
                // The bare catch returns null without logging anything, unlike the report and
                // alarm jobs.
                return null;
            }

            return jobFile;
        }
        public JobFileInfo CreateAbortJob(int sessionId)
        {
            // No DataFile is set, since this job only produces a response log; write errors
            // propagate.
            Job = JobType.ABORT;
            string name = "abort" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            content.AppendLine("ABORT ALL;");
            WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());

            return jobFile;
        }
        public JobFileInfo CreateGetInfoJob(int sessionId)
        {
            Job = JobType.GETINFO;
            string name = "info" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".inf",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            // The doubled space string puts two spaces between GETINFO and the quoted file name.
            content.AppendLine("GETINFO " + " " + "\"" + jobFile.DataFile + "\";");
            // There is no try block here, so an I/O failure reaches the caller instead of becoming
            // null.
            WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());

            return jobFile;
        }
        public JobFileInfo CreteGetCurrentAlarmJob(int sessionId)
        {
            // Shares JobType.EVENT with CreateAlarmJob. Its CURRENT_ALARMS output is rewritten
            // into a .dat file rather than appended.
            Job = JobType.EVENT;
            string name = "currentAlarm" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".dat",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            content.AppendLine("");
            content.AppendLine("EVENT " + name + " CURRENT_ALARMS REWRITE " + "\"" + jobFile.DataFile + "\"");
            content.AppendLine("");
            content.AppendLine("START IMMEDIATE");
            content.AppendLine("STOP NEVER;");
            WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());
            return jobFile;
        }
        /// <summary>
        /// Create job file for set parameter's value
        /// </summary>
        public JobFileInfo CreateWriteJob(int sessionId, IEnumerable<KeyValuePair<string, string>> parameterValues)
        {
            // Null or empty input yields null before any file is written. Count() enumerates the
            // sequence once, and the foreach below enumerates it again.
            if (parameterValues == null || parameterValues.Count() == 0)
            {
                return null;
            }
            Job = JobType.SET;
            // Uses the "write" prefix, so its file names differ from those of CreateAbortJob for
            // the same session id.
            string name = "write" + sessionId.ToString("D4");
            JobFileInfo jobFile = new JobFileInfo()
            {
                JobType = this.Job,
                DataFile = name + ".dat",
                LogFile = name + ".log",
                JobFile = name + ".job",
                ShareFolder = this.ShareFolder
            };
            StringBuilder content = new StringBuilder();
            content.AppendLine("JOB " + name + " RESPONSE " + "\"" + jobFile.LogFile + "\";");
            foreach (var p in parameterValues)
            {
                // Key and value are written verbatim with no quoting, so ("A", "5") gives "SET A
                // 5;".
                content.AppendLine("SET " + p.Key + " " + p.Value + ";");
            }

            WriteFile(Path.Combine(ShareFolder, jobFile.JobFile), content.ToString());
            return jobFile;
        }
        /// <summary>
        /// Write file
        /// </summary>
        private void WriteFile(string filePath, string content)
        {
            // FileMode.Create truncates an existing file of the same name, so reusing a session id
            // replaces the earlier job of that kind. Disposing the writer also closes the stream.
            using (FileStream fo = new FileStream(filePath, FileMode.Create, System.IO.FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fo))
                {
                    sw.Write(content);
                }
            }
        }
    }
}
