// Plain stand-in for the SIPLACE Pro line-control service (a server that commands placement machines, not rebuilt):
// it keeps a run state per line, answers the status from it and records every call. LineServer serves it on port
// 1406 over the stand-ins' plain transport (Cyretix.As.Oib.Common PlainTcp.cs: TCP, one JSON line per call and reply).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Faults;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Service;

namespace Cyretix.As.Oib.SiplacePro.LineControl.StandIn
{
    public class LineControlService : ILineControl
    {
        private readonly ConcurrentDictionary<string, string[]> _stations = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, bool> _stopped = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every call as "Operation line", in order.</summary>
        public ConcurrentQueue<string> Calls { get; } = new ConcurrentQueue<string>();

        public void AddLine(string line, params string[] stations) => _stations[line] = stations;
        public bool IsStopped(string line) => _stopped.TryGetValue(line, out bool s) && s;

        public LineStatus GetLineStatus(string lineFullPath)
        {
            Calls.Enqueue("GetLineStatus " + lineFullPath);
            string[] stations = Stations(lineFullPath);
            string state = IsStopped(lineFullPath) ? "Stopped" : "Running";
            return new LineStatus
            {
                Line = lineFullPath,
                LineControlServerHostName = Environment.MachineName,
                LineControlStationStati = stations.Select(s => new LineControlStationStatus
                {
                    Name = s, HostName = s, ConnectionState = "Connected",
                    RightConveyorStatus = new ConveyorStatus { ProcessState = state },
                    LeftConveyorStatus = new ConveyorStatus { ProcessState = state }
                }).ToArray()
            };
        }

        /// <summary>False when the line is already stopped.</summary>
        public bool StopLine(string lineFullPath)
        {
            Calls.Enqueue("StopLine " + lineFullPath);
            Stations(lineFullPath);
            return _stopped.TryUpdate(lineFullPath, true, false) || _stopped.TryAdd(lineFullPath, true);
        }

        /// <summary>False when the line is not stopped.</summary>
        public bool ContinueLine(string lineFullPath)
        {
            Calls.Enqueue("ContinueLine " + lineFullPath);
            Stations(lineFullPath);
            return _stopped.TryUpdate(lineFullPath, false, true);
        }

        private string[] Stations(string line)
        {
            if (line == null || !_stations.TryGetValue(line, out var stations))
                throw new FaultException<SiplaceProLineControlFault>(new SiplaceProLineControlFault { Message = "Unknown line " + line }, "Unknown line " + line);
            return stations;
        }
    }
}
