/*
 * Keeps named locks that coordinate sentinels on this host with the peer. Entries live in a
 * dictionary guarded by _lockObj and expire 100 seconds after they are taken. A local acquisition
 * registers the entry and then, except for the passive switch sentinel, asks the peer to agree.
 * The entry is rolled back if the peer refuses. Requests from the peer only register the entry if
 * the name is free. Local releases and clears are mirrored to the peer, and Dispose just makes
 * later acquisitions fail.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class RddcLock : IRddcLock, IDisposable
    {
        /// <summary>
        /// Serialized by ToString. Source and Sentinel are written even when they hold default
        /// values.
        /// </summary>
        private class LockInfo
        {
            public string Name { get; set; }

            public DateTime Timeout { get; set; }

            public int ThreadId { get; set; }

            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
            public string Source { get; set; }

            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
            public Sentinel Sentinel { get; set; }
        }

        /// <summary>
        /// Seconds, applied with AddSeconds. A lock taken at 12:00:00 counts as expired after
        /// 12:01:40.
        /// </summary>
        const int Timeout = 100;
        private bool _disposed;
        private readonly object _lockObj = new object();
        private readonly Dictionary<string, LockInfo> _lockDic = new Dictionary<string, LockInfo>();
        private readonly IClientGrub _clientGrub;
        private readonly IContainer _container;

        public RddcLock(IClientGrub clientGrub, IContainer container)
        {
            _clientGrub = clientGrub;
            _container = container;
        }

        /// <summary>
        /// Local clears are forwarded to the peer as RDDCLock_Clear, so both sides end up empty. A
        /// clear made with fromLocal false is not sent back, which prevents a ping-pong.
        /// </summary>
        public void Clear(bool fromLocal)
        {
            _container.Monitor.Record($"RddcLock Clear {fromLocal}");
            lock (_lockObj)
            {
                _lockDic.Clear();

                if (fromLocal)
                    _clientGrub.Send(
                        EngineHelper.CreateHandlerHeaders("RddcLock_Handle", "RDDCLock_Clear"),
                        string.Empty, AsyncCommandAction.Operation);
            }
        }


        /// <summary>
        /// An unknown name is a no-op and sends nothing. The peer is told only for local releases
        /// of non-passive locks, because passive locks never reached the peer.
        /// </summary>
        public void ReleaseLock(string name, bool fromLocal)
        {
            _container.Monitor.Record($"RddcLock ReleaseLock {name} {fromLocal} 1");

            lock (_lockObj)
            {
                if (_lockDic.TryGetValue(name, out var info))
                {
                    _container.Monitor.Record($"RddcLock ReleaseLock {name} {fromLocal} 2");
                    _lockDic.Remove(name);

                    if (fromLocal && info.Sentinel != Sentinel.PassiveSwitchSentinel)
                        _clientGrub.Send(EngineHelper.CreateHandlerHeaders("RddcLock_Handle", "ReleaseLock"),
                            name, AsyncCommandAction.Operation);
                }
            }
        }

        /// <summary>
        /// Callers must hold _lockObj. Removing an expired entry lets the next attempt take the
        /// name.
        /// </summary>
        void CheckTimeout(string name)
        {
            if (_lockDic.TryGetValue(name, out var info))
            {
                //超时
                if ((DateTime.Now - info.Timeout).TotalMilliseconds > 0)
                {
                    _container.Monitor.Record("冗余锁" + name + "超时", null);
                    _lockDic.Remove(name);
                }
            }
        }

        public bool TryAcquireLock(string name, bool fromLocal, Sentinel sentinel)
        {
            _container.Monitor.Record($"RddcLock {nameof(TryAcquireLock)} {name} {fromLocal}");
            if (_disposed)
            {
                _container.Monitor.Record($"冗余锁已被释放");
                return false;
            }

            if (fromLocal)
            {
                // Loops until the lock is won or refused. A foreign holder is waited on in 500 ms
                // steps, with _lockObj released during each wait.
                while (true)
                {
                    lock (_lockObj)
                    {
                        // Expiry is checked again on every pass, so a holder older than 100
                        // seconds is evicted even while this loop waits.
                        CheckTimeout(name);
                        if (_lockDic.TryGetValue(name, out var li))
                        {
                            // A second reconnect or manual sentinel fails at once instead of
                            // waiting behind one of its own kind. Every other mix of kinds waits.
                            if (sentinel == Sentinel.ReconnectSentinel &&
                                li.Sentinel == Sentinel.ReconnectSentinel)
                                return false;
                            else if (sentinel == Sentinel.ManualSwitchSentinel &&
                                     li.Sentinel == Sentinel.ManualSwitchSentinel)
                                return false;
                            System.Threading.Monitor.Wait(_lockObj, 500);
                            continue;
                        }
                        else
                        {
                            var lockInfo = new LockInfo
                            {
                                Name = name,
                                Timeout = DateTime.Now.AddSeconds(Timeout),
                                Source = "Local",
                                ThreadId = Thread.CurrentThread.ManagedThreadId,
                                Sentinel = sentinel,
                            };
                            _lockDic.Add(name, lockInfo);
                        }
                    }

                    // The passive sentinel is never negotiated with the peer, so it succeeds
                    // without the link.
                    if (sentinel == Sentinel.PassiveSwitchSentinel)
                        return true;
                    if (!_clientGrub.IsConnected())
                    {
                        lock (_lockObj)
                        {
                            _lockDic.Remove(name);
                        }

                        return false;
                    }

                    _container.Monitor.Record($"RddcLock TryAcquireLock 1");
                    var headers = EngineHelper.CreateHandlerHeaders("RddcLock_Handle", "TryAcquireLock");
                    // The body is the name and the integer value of the sentinel, separated by one
                    // space. WaitResult blocks this thread until the peer answers.
                    var acquiredResult = _container.CreateAsyncCommand(_clientGrub).Execute(headers,
                        $"{name} {(int)sentinel}",
                        AsyncCommandAction.Operation).WaitResult();

                    if (acquiredResult.IsNormalCommunication() &&
                        NameHelper.IsTrue(acquiredResult.Result.Content))
                    {
                        _container.Monitor.Record($"RddcLock {nameof(TryAcquireLock)} 2 {acquiredResult.Status}");
                        return true;
                    }
                    else
                    {
                        _container.Monitor.Record($"RddcLock {nameof(TryAcquireLock)} 3 {acquiredResult.Status}");
                        lock (_lockObj)
                        {
                            _lockDic.Remove(name);
                        }
                    }

                    // When the peer refuses, the loop sleeps a random 0 to 999 ms and retries. It
                    // keeps retrying as long as the link stays up and the peer keeps refusing.
                    Thread.Sleep(new Random().Next(0, 1000));
                }
            }
            else
            {
                // Requests from the peer never wait and skip the same-kind rule. Any live entry
                // under the name makes them return false.
                lock (_lockObj)
                {
                    CheckTimeout(name);
                    if (!_lockDic.ContainsKey(name))
                    {
                        var lockInfo = new LockInfo
                        {
                            Name = name,
                            Timeout = DateTime.Now.AddSeconds(Timeout),
                            Source = "Remote",
                            ThreadId = Thread.CurrentThread.ManagedThreadId,
                            Sentinel = sentinel,
                        };
                        _lockDic.Add(name, lockInfo);
                        return true;
                    }
                    else
                        return false;
                }
            }
        }

        public bool HasLocked(string name, out Sentinel sentinel)
        {
            lock (_lockObj)
            {
                if (_lockDic.TryGetValue(name, out var info))
                {
                    sentinel = info.Sentinel;
                    return true;
                }
            }

            // Filler value only. The out value means something only when the method returns true.
            sentinel = Sentinel.ManualSwitchSentinel;
            return false;
        }

        /// <summary>
        /// Only blocks new attempts. Existing entries stay in place, releases still work, and a
        /// local acquire loop that is already running does not check this flag.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }

        public override string ToString()
        {
            lock (_lockObj)
            {
                // The JSON is followed directly by True or False, with no separator.
                return JsonHelper.JsonSerialize(_lockDic) + Convert.ToString(_disposed);
            }
        }
    }
}
