/*
 * Checks whether a host answers ping and returns a bool, logging through the container's monitor.
 * On Linux it runs the system ping with three probes and counts the host reachable unless the
 * output reports 100% packet loss. Elsewhere it sends one asynchronous Ping and blocks until the
 * completion callback or Cancel signals the wait handle, or the wait runs out.
 */
using System;
using System.Linq;
using ZALVIRIO.SCADA.RDDC.Interface;
using System.Net.NetworkInformation;
using System.Threading;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public class TestHostReachabledCommand : ITestHostReachabledCommand
    {
        public string HostName { get; set; }
        public int Timeout { get; set; }

        private IContainer _container;
        private Ping _pingSender;
        private AutoResetEvent _waiter;

        private bool _result;
        private bool _cancelled;
        
        public TestHostReachabledCommand(IContainer container,string hostName,int timeout = 10000)
        {
            _container = container;
            this.HostName = hostName;
            // Caps the timeout at 30000 ms: 45000 becomes 30000, and smaller values are kept
            // unchanged.
            this.Timeout = timeout > 30000 ? 30000 : timeout;
        }

        public bool Execute()
        {            
            try
            {
                
                if (ScadaEnvironment.IsLinux())
                {
                    // Names that CheckHostName rates Unknown, such as empty or malformed text,
                    // never reach the shell and give false.
                    if (Uri.CheckHostName(HostName) != UriHostNameType.Unknown)
                    {
                        string orginalCommand = $"ping -c 3 {HostName}";
                        var result = ScadaEnvironment.OSCommand.ScriptExecute(orginalCommand);

                        string replayFail = "100% packet loss";
                        // Null output from the command counts as reachable.
                        _result = result == null || !result.Contains(replayFail);
                        Console.WriteLine(result);
                    }
                    else
                    {
                        _result = false;
                    }

                    _container.Monitor.Record($"{nameof(TestHostReachabledCommand)} {nameof(Execute)} LinuxBash {_result}");
                }
                else
                {
                    
                    _waiter = new AutoResetEvent(false);
                    _pingSender = new Ping();
                    _pingSender.PingCompleted += PingCompletedCallback;
                    _pingSender.SendAsync(HostName, Timeout, _waiter);
                
                
                    // Waits Timeout plus 5000 ms, which is 15000 ms with the default. If nothing
                    // signals in time, _result keeps whatever value it already had.
                    _waiter.WaitOne(Timeout + 5000);
                    _pingSender.PingCompleted -= PingCompletedCallback;
                }
            }
            catch(Exception e)
            {
                _container.Monitor.Record(e.ToString());
            }
            return _result;
        }

        private void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            // Success needs a reply status of Success, no cancellation of the ping itself, and no
            // prior Cancel call.
            _result = !e.Cancelled && e.Reply?.Status == IPStatus.Success && !_cancelled;
            if(e.Error != null)
            {
                _container.Monitor.Record("TestHostReachabledCommand PingCompletedCallback " + e.Error?.ToString());
            }
            _container.Monitor.Record($"{nameof(TestHostReachabledCommand)} {nameof(PingCompletedCallback)} HostName:{HostName} Timeout:{Timeout} Cancelled:{e.Cancelled} ReplyStatue:{e.Reply?.Status}");
            ((AutoResetEvent)e.UserState).Set();
        }

        /// <summary>
        /// Wakes the Windows-path wait so Execute returns at once; the flag makes a later callback
        /// report false.
        /// </summary>
        public void Cancel()
        {            
            this._cancelled = true;
            _waiter?.Set();
        }
    }
}
