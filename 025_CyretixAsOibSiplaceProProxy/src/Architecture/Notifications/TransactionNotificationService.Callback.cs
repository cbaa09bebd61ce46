using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications
{
    /// <summary>Starting and stopping the delivery of transaction notifications to this session.</summary>
    public partial class TransactionNotificationService
    {
        /// <summary>Hosts the callback, subscribes it at the server and starts processing the packets.</summary>
        public void Enable()
        {
            _bStarted = true;
            InitializeCallbackService();
            _timerProcessPackets.Enabled = true;
        }

        internal void InitializeCallbackService()
        {
            _strUri = _session.CallbackEndpointBase + "/TransactionNotificationService/" + _session.SessionId;
            _callbackThreadId = ThreadedCallbackHost.StartCallback(_strUri, new TransactionNotificationServiceCallback());
            GetProxy().Subscribe(_strUri);
        }

        /// <param name="bUnsubscribe">True to also tell the server to stop sending.</param>
        private void InternalDisable(bool bUnsubscribe)
        {
            if (_timerProcessPackets != null)
                _timerProcessPackets.Enabled = false;
            if (bUnsubscribe && _strUri != null)
                GetProxy().Unsubscribe(_strUri);
            if (_callbackThreadId != -1)
            {
                ThreadedCallbackHost.StopCallback(_callbackThreadId);
                _callbackThreadId = -1;
            }
            _bStarted = false;
        }
    }
}
