/*
 * Wraps an optional remote endpoint and forwards each read and apply call to it. With no remote,
 * reads return null and applies do nothing. Every member is virtual so ClockService and
 * SystemService can supply their own behaviour. CanReadChanged returns the flag given at
 * construction.
 */
using System;
using System.Collections.Generic;

using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.RDDC.Common;

namespace ZALVIRIO.SCADA.RDDC.BLL
{
    public class ServiceController : IRemote
    {
        #region Properteis
        bool _canReadChanged;
        protected readonly IContainer _container;
        private IRemote _remote { get; set; }

        /// <summary>
        /// Null when there is no remote, so such controllers get no entry in BusinessHandle's
        /// root-name map.
        /// </summary>
        public virtual string RootName { get { return _remote?.RootName; } }

        public virtual string ServiceName { get; set; }
        public virtual bool ImageEnabled { get; set; }



        #endregion
        public ServiceController(bool canReadChanged, IRemote remote, IContainer container)
        {
            _canReadChanged = canReadChanged;
            _remote = remote;
            _container = container;
        }

        /// <summary>
        /// Records the service name, the failing method name and the exception text on the
        /// container's monitor.
        /// </summary>
        protected void Log(string methodName, Exception ex)
        {
            _container.Monitor.Record(ServiceName + "-" + methodName + Environment.NewLine + ex.ToString());
        }

        public virtual bool CanReadChanged()
        {
            return _canReadChanged;
        }
        public virtual object ReadImage()
        {
            return _remote?.ReadImage();
        }

        public virtual void ResolveImage(object image)
        {
            _remote?.ResolveImage(image);
        }

        public virtual object ReadChanged()
        {
            return _remote?.ReadChanged();
        }
        public virtual void ResolveChanged(object changed)
        {
            _remote?.ResolveChanged(changed);
        }

        public virtual object GetPopulatedObject(bool image)
        {
            return _remote?.GetPopulatedObject(image);
        }

        public virtual List<string> GetSubscribedServices()
        {
            return _remote?.GetSubscribedServices();
        }
    }
}
