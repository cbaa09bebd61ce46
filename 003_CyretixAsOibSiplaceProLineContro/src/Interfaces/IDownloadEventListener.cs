/*
 * Starts and stops listening for download notifications, optionally at a caller-chosen callback
 * endpoint.
 */
using System;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Proxy.Business.Interfaces
{
    public interface IDownloadEventListener
    {
        void StartListener();

        void StartListener(String strCallbackEndpoint);
        
        void StopListener();
    }
}
