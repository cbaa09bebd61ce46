/*
 * Carries the publish/subscribe client manager's state as a service. An image read serialises the
 * manager's subscription clients and its counter, keyed by the manager's Name. Null clients, those
 * flagged by IsMELLARIASubscribe, and push clients in Wait mode are left out. An image apply adds
 * the received clients and moves the counter forward. Subscribe and UnSubscribe attach a handler
 * to the manager's message cache, which queues received messages for GetSubscribedMessage to
 * drain. IsSystemServiceMsg and ResolveSubscribedMessage route messages under the manager's name
 * to the manager's own objects.
 */
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.BLL;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.RDDC.Interface;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.RDDC.BLL.Services
{
    class SystemService : ServiceController, ISystemService
    {
        public override string RootName => "SystemService";
        public override bool ImageEnabled { get; set; } = true;
        public override string ServiceName { get; set; } = "SystemService";

        public SystemService(IContainer container) : base(false, null, container)
        {
            // The Name is read once at construction. The cast requires the client manager to be a
            // PubSubNotifyCollection. Every key and name check in this class derives from this
            // value.
            _publishSubscribeManager_String = ((PubSubNotifyCollection)_container.Project.PubSubManager.GetSubClientManager()).Name;
        }

        public override object GetPopulatedObject(bool image)
        {
            return base.GetPopulatedObject(image);
        }

        public override List<string> GetSubscribedServices()
        {
            return new List<string> { _publishSubscribeManager_String + "*", "_publishSubscribeManager_String" };
        }

        public override object ReadChanged()
        {
            return base.ReadChanged();
        }

        public override object ReadImage()
        {
            var dic = new Dictionary<string, object>();
            var manager = _container.Project.PubSubManager.GetSubClientManager();
            // Where is lazy, so the filter runs when TransferSerial enumerates the clients.
            var values = manager.GetValues().Where(client =>
            {
                if (client == null || client.SubscribeSetting == null)
                {
                    return false;
                }
                if (client.SubscribeSetting.IsMELLARIASubscribe())
                {
                    return false;
                }
                if (client.SubscribeSetting is PushSubSetting pushSet && pushSet.PublishMode == PublishMode.Wait)
                {
                    return false;
                }
                return true;
            });
            // With a manager Name of "PS", the image holds the keys "PS" (clients) and "PS-id"
            // (counter).
            dic.Add(_publishSubscribeManager_String, EngineHelper.TransferSerial(values));
            dic.Add(_publishSubscribeManager_String + "-id", manager.GetCounterCurrentValue());
            return dic;
        }

        public override void ResolveChanged(object changed)
        {
            base.ResolveChanged(changed);
        }

        public override void ResolveImage(object image)
        {
            // The image arrives as text from the package. A null or empty dictionary leaves the
            // manager unchanged.
            var dic = JsonHelper.JsonDeserialize<Dictionary<string, object>>(image.ToString());
            if (dic == null || dic.Count == 0)
            {
                return;
            }
            object value;
            if (dic.TryGetValue(_publishSubscribeManager_String, out value))
            {
                var clients = JsonHelper.JsonDeserialize<List<SubClient>>(value?.ToString());
                var cm = _container.Project.PubSubManager.GetSubClientManager();
                foreach (var client in clients)
                {
                    cm.Add(client);
                }
            }

            object valueChangeCounter;
            if (dic.TryGetValue(_publishSubscribeManager_String + "-id", out valueChangeCounter))
            {
                if (valueChangeCounter != null)
                {
                    var sss = Convert.ToString(valueChangeCounter);
                    int iVal;
                    // Applied only when the value parses as an int greater than 0. "17" calls
                    // ChangeCounter(17), while "0" or non-numeric text is ignored. The counter is
                    // recorded before and after the change.
                    if (int.TryParse(sss, out iVal))
                    {
                        if (iVal > 0)
                        {
                            var cm = _container.Project.PubSubManager.GetSubClientManager();
                            _container.Monitor.Record($"change-counter-begin {cm.GetCounterCurrentValue()} {iVal}");
                            cm.ChangeCounter(iVal);
                            _container.Monitor.Record($"change-counter-end {cm.GetCounterCurrentValue()} {iVal}");
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }


        #region subscribe
        public void Subscribe()
        {
            var msgCache = _container.Project.PubSubManager.GetSubClientManager().MsgCache;
            if (msgCache != null)
            {
                // A fresh queue drops anything queued by an earlier subscription. Removing the
                // handler before adding it stops repeated Subscribe calls from attaching it twice.
                _msgs = new ConcurrentQueue<Msg>();
                msgCache.MsgReceived -= MsgCache_MsgReceived;
                msgCache.MsgReceived += MsgCache_MsgReceived;
                msgCache.MsgCacheConfig.EnableListen = true;
                msgCache.Reset();
            }
        }

        /// <summary>
        /// Runs on the cache's event thread. The concurrent queue lets GetSubscribedMessage drain
        /// at the same time. ?. covers UnSubscribe having just cleared the queue.
        /// </summary>
        private void MsgCache_MsgReceived(object sender, MsgEventArgs e)
        {
            if (e.Msg is TimeDataMsg)
            {
                return;
            }
            _msgs?.Enqueue(e.Msg);
        }

        private string _publishSubscribeManager_String;
        private ConcurrentQueue<Msg> _msgs;
        public void UnSubscribe()
        {
            var msgCache = _container.Project.PubSubManager.GetSubClientManager().MsgCache;
            if (msgCache != null)
            {
                // Clearing the queue makes GetSubscribedMessage return null. Null means not
                // subscribed, while an empty list means nothing was received.
                _msgs = null;
                msgCache.MsgReceived -= MsgCache_MsgReceived;
                msgCache.MsgCacheConfig.EnableListen = false;
            }
        }
        public List<Msg> GetSubscribedMessage()
        {
            // A local copy keeps draining on one queue even if UnSubscribe clears the field
            // mid-loop.
            var msgs = _msgs;
            if (msgs == null)
            {
                return null;
            }
            var ms = new List<Msg>();
            Msg msg;
            while (msgs.TryDequeue(out msg))
            {
                ms.Add(msg);
            }
            return ms;
        }

        /// <summary>
        /// With Name "PS", both "PS" and "PS.x" match but "PSX" does not.
        /// </summary>
        public bool IsSystemServiceMsg(Msg msg)
        {
            return msg.FullName == _publishSubscribeManager_String || msg.FullName.StartsWith(_publishSubscribeManager_String + ".");
        }

        /// <summary>
        /// Resolves against the manager's Objects rather than the project's, with the same
        /// MsgResolve rules.
        /// </summary>
        public void ResolveSubscribedMessage(Msg msg)
        {
            var bs = _container.Project.PubSubManager.GetSubClientManager().Objects;
            MsgResolve.Resolve(msg, bs);
        }

        #endregion subscriberd

    }
}
