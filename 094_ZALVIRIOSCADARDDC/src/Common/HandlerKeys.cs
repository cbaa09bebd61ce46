namespace ZALVIRIO.SCADA.RDDC.Common
{
    /// <summary>
    /// The handler and command keys under the names the handles use; the values are NameHelper's,
    /// so both partners agree on them.
    /// </summary>
    public static class HandlerKeys
    {
        public const string PrimaryServiceTest_Key = NameHelper.PRIMARYSERVICETEST;
        public const string CallServiceHandle_Key = NameHelper.CALLSERVICE_HANDLE;
        public const string CallServiceCommand_Key = NameHelper.CALLSERVICE_COMMAND;
        public const string ReadImageCommand_Key = NameHelper.READIMAGE_COMMAND;

        public const string HandshakeHandle_Key = NameHelper.HAND_SHAKE_HANDLE;
        public const string DefaultPrimaryCommand_Key = NameHelper.DEFAULT_PRIMARY_COMMAND;
        public const string RemoteHostNameCommand_Key = NameHelper.REMOTE_HOSTNAME_COMMAND;
        public const string HandshakeHandleInfo_Key = NameHelper.HAND_SHAKE_INFO;

        public const string ProjectOperationInfo_Key = NameHelper.PROJECTOPERATION_HANDLE;
        public const string StartProjectCommand_Key = NameHelper.STARTPROJECT_COMMAND;
        public const string StopProjectCommand_Key = NameHelper.STOPPROJECT_COMMAND;

        public const string RddcLock_Handle = NameHelper.RDDCLOCK_HANDLE;
        public const string RddcLockClearCommand_Key = NameHelper.RDDCLOCK_CLEAR;
        public const string TryAcquireLockCommand_Key = NameHelper.TRYACQUIRELOCK;
        public const string ReleaseLockCommand_Key = NameHelper.RELEASELOCK;

        public const string ServiceManager_Handle = NameHelper.SERVICEMANAGER_HANDLE;
        public const string StartServiceCommand_Key = NameHelper.STARTSERVICE_COMMAND;
        public const string StopServiceCommand_Key = NameHelper.STOPSERVICE_COMMAND;
        public const string StartAsServiceCommand_Key = NameHelper.STARTASSERVICE_COMMAND;
        public const string SwitchNewServicesCommand_Key = NameHelper.SWITCHNEWSERVICES_COMMAND;
        public const string InternalSwitchService_Command = NameHelper.INTERNALSWITCHSERVICE_COMMAND;
        public const string SessionStop_Command = NameHelper.SESSIONSTOP_COMMAND;
        public const string RddcStart_Handle = NameHelper.RDDC_START;
        public const string RddcStop_Handle = NameHelper.RDDC_STOP;

        public const string PullSubscribeHandle_Key = NameHelper.PUB_SUBSCRIBE_HANDLE;
        public const string SubscribeCommand_Key = NameHelper.SUBSCRIBE_COMMAND;
        public const string PullSubscribeUnSubscribeCommand_Key = NameHelper.UNSUBSCRIBE_COMMAND;
        public const string PullSubscribeGetSubscribedMessageCommand_Key = NameHelper.GETSUBSCRIBEDMESSAGE_COMMAND;
    }
}
