/*
 * Starts or stops the container's project on request through EngineHelper.OperateProject, passing
 * the container's work-state tag. Start pairs SwitchProject.Start with ProjectState.Active, and
 * stop pairs SwitchProject.Stop with ProjectState.Standby. Every command, unknown ones included,
 * gets an empty ResponseData, so the caller always receives a reply.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class ProjectOperationHandle : IRequestHandle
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
            get { return HandlerKeys.ProjectOperationInfo_Key; }
        }

        public ProjectOperationHandle(IContainer container)
        {
            this._container = container;
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            var content = messageArgs.AppMessage.Content;
            switch (cmd)
            {
                case HandlerKeys.StartProjectCommand_Key:
                    EngineHelper.OperateProject(_container.Project, SwitchProject.Start,
                        ProjectState.Active, _container.WorkStateTag);
                    break;
                case HandlerKeys.StopProjectCommand_Key:
                    // RddcStopHandle uses the same Stop and Standby pairing, so both paths leave
                    // the project in the same state.
                    EngineHelper.OperateProject(_container.Project, SwitchProject.Stop,
                        ProjectState.Standby, _container.WorkStateTag);
                    break;
            }

            return new ResponseData(null);
        }
    }
}
