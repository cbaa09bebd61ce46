/*
 * Holds two handlers that ignore the command and act only on the project state. RddcStartHandle
 * acts when the project is not Active. It has the ServiceManager switch to services for its
 * current RDDCState, marks switching as manual, then starts whatever Service refers to.
 * RddcStopHandle acts when the project is Active. It moves the project to Standby, then stops the
 * current service. Both reply with an empty ResponseData every time, and neither does anything
 * when the project is already in its target state.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class RddcStartHandle : IRequestHandle
    {
        private readonly IContainer _container;

        public bool Primary
        {
            get { return true; }
        }

        public bool Grub
        {
            get { return true; }
        }

        public string Key
        {
            get { return HandlerKeys.RddcStart_Handle; }
        }

        public RddcStartHandle(IContainer container)
        {
            this._container = container;
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            if (_container.Project.State != ProjectState.Active)
            {
                var sm = (_container.ServiceManager as ServiceManager);
                // Service is read only after SwitchNewServices and the SwitchState change, so
                // Start applies to the service in place after the switch.
                sm.SwitchNewServices(sm.RDDCState);
                sm.SwitchState = SwitchState.Manual;
                sm.Service.Start();
            }

            return new ResponseData(null);
        }
    }

    public class RddcStopHandle : IRequestHandle
    {
        private readonly IContainer _container;

        public bool Primary
        {
            get { return true; }
        }

        public bool Grub
        {
            get { return true; }
        }

        public string Key
        {
            get { return HandlerKeys.RddcStop_Handle; }
        }

        public RddcStopHandle(IContainer container)
        {
            this._container = container;
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            // These trace entries show on the monitor whether a stop request reached the Active
            // branch.
            _container.Monitor.Record("RddcStopHandle HandleRequest 1");
            if (_container.Project.State == ProjectState.Active)
            {
                _container.Monitor.Record("RddcStopHandle HandleRequest 2");
                var sm = (_container.ServiceManager as ServiceManager);
                // The project goes to Standby before the service stops. The service stop is
                // skipped when the container's ServiceManager is not the concrete ServiceManager
                // type.
                EngineHelper.OperateProject(_container.Project, SwitchProject.Stop,
                    ProjectState.Standby, _container.WorkStateTag);
                if (sm != null)
                {
                    sm.Service.Stop();
                }
            }

            return new ResponseData(null);
        }
    }
}
