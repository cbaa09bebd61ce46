/*
 * Event argument types for asynchronous OPC group operations. CompleteEventArgs carries the group
 * client id and transaction id, and WriteCompleteEventArgs adds an overall error code and a
 * per-item result map.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class CompleteEventArgs : EventArgs
    {
        public int GroupClientId { get; set; }
        public int TranscationId { get; set; }
        public CompleteEventArgs(int groupClientId, int transcationId)
        {
            GroupClientId = groupClientId;
            TranscationId = transcationId;
        }
    }
    public class WriteCompleteEventArgs:CompleteEventArgs
    {
        public int Error { get; set; }
        /// <summary>
        /// The constructor stores the given dictionary reference as is, with int keys and int
        /// values.
        /// </summary>
        public Dictionary<int, int> Results { get; set; }
        public WriteCompleteEventArgs(int groupId,int transactionId,int error,Dictionary<int,int> results):base(groupId,transactionId)
        {
            Error = error;
            Results = results;
        }
    }
}
