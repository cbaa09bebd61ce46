/*
 * Forwards monitoring messages to LoggerHelper. Record, Debug and Trace stamp each message with
 * the local time to milliseconds and an optional tag, then log at the matching level.
 * RecordWithStackTrace also appends the current call stack. Clear, ProvidedServiceTrace and Reset
 * do nothing. The timestamp properties are plain storage for other code to fill.
 */
using System;
using System.Linq;
using System.Net;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class Monitor : IMonitor
    {
        private readonly IContainer _container;

        public string LocalHostName { get; set; }
        public string RemoteHostName { get; set; }

        public string DefaultPrimary { get; set; }
        public DateTime ServiceRequest { get; set; }
        public DateTime SubscribeRequest { get; set; }
        public DateTime ServiceResponse { get; set; }
        public DateTime SubscribeResponse { get; set; }
        public DateTime HeartBeat { get; set; }
        public ServicesMonitor ServicesMonitor { get; set; }
        public Monitor(IContainer container)
        {
            _container = container;
            DefaultPrimary = container.Settings.ProvidedServices.DefaultPrimary.ToString();
            // Filled from the DNS host name once. RemoteHostName starts null, and RddcSession.Stop
            // sets it back to null.
            LocalHostName = Dns.GetHostName();
        }

        public void Clear() { }

        public void ProvidedServiceTrace(string name)
        {
        }

        public void Record(string message, string tag = null)
        {
            LoggerHelper.Info(Decorate(message, tag));
        }

        /// <summary>
        /// Example: message "x" with tag "A" at 09:05:03.120 gives "09:05:03.120 Tag:A x". With a
        /// null tag the empty part still sits in the join, giving "09:05:03.120  x" with two
        /// spaces.
        /// </summary>
        private string Decorate(string message, string tag)
        {
            var t = tag == null ? string.Empty : "Tag:" + tag;
            return string.Join(" ", DateTime.Now.ToString("HH:mm:ss.fff"), t, message);
        }

        /// <summary>
        /// The values are joined by single spaces after the timestamp. The stack trace starts on
        /// the next line and includes this method's own frame.
        /// </summary>
        public void RecordWithStackTrace(params string[] recordValue)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(DateTime.Now.ToString("HH:mm:ss.fff") + " ");
            sb.Append(string.Join(" ", recordValue));
            sb.AppendLine();

            var s = new System.Diagnostics.StackTrace().ToString();
            sb.Append(s);
            LoggerHelper.Info(sb.ToString());
        }

        public void Reset()
        {
        }

        public void Debug(string message, string tag = null)
        {
            LoggerHelper.Debug(Decorate(message, tag));
        }

        public void Trace(string message, string tag = null)
        {
            LoggerHelper.Trace(Decorate(message, tag));
        }
    }
}
