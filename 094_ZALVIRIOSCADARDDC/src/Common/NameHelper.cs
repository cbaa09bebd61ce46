/*
 * Defines the string constants used as header keys, handler keys, commands and reply values in
 * RDDC messages, plus small tests on reply strings.
 */
namespace ZALVIRIO.SCADA.RDDC.Common
{
    public static class NameHelper
    {
        public const string PRIMARYSERVICETEST = "PrimaryServiceTest";
        /// <summary>
        /// AsyncCommand writes this as the Base header value on Operation commands.
        /// </summary>
        public const string GRUBTEST = "GrubTest";
        public const string ACK = "ACK";
        public const string LOCAL = "Local";
        public const string REMOTE = "Remote";
        public const string IMAGESYNCCOMPLETED = "ImageSyncCompleted";
        public const string LOCK_1 = "LOCK_1";
        public const string ERROR = "ERROR";
        public const string OK = "OK";
        public const string LocalIP = "LocalIP";

        /// <summary>
        /// Base, Handler and Command are the header keys that EngineHelper's builders and tests
        /// read and write.
        /// </summary>
        public const string Base = "Base";
        public const string Handler = "Handler";
        public const string Command = "Command";
        /// <summary>
        /// Header that AsyncCommand watches for on Operation commands; its first arrival switches
        /// the deadline to OperationTimeout.
        /// </summary>
        public const string Base_ACK = "Base_ACK";
        public const string Operation = "Operation";
        public const string PrimaryService = "PrimaryService";
        public const string CALLSERVICE_HANDLE = "CALLSERVICE_HANDLE";
        public const string READIMAGE_COMMAND = "READIMAGE_COMMAND";
        public const string CALLSERVICE_COMMAND = "CALLSERVICE_COMMAND";

        /// <summary>
        /// Handler keys are followed by their commands; for example, SubscribeHandle's Key equals
        /// PUB_SUBSCRIBE_HANDLE and it switches on the three commands listed under it.
        /// </summary>
        public const string HAND_SHAKE_HANDLE = "Hand_Shake_Handle";
        public const string DEFAULT_PRIMARY_COMMAND = "Default_Primary_Command";
        public const string PROJECT_STATE_COMMAND = "Project_State_Command";
        public const string SESSIONSTOP_COMMAND = "SessionStop_Command";
        public const string REMOTE_HOSTNAME_COMMAND = "Remote_HostName_Command";
        public const string HAND_SHAKE_INFO = "Hand_Shake_Info";

        public const string PROJECTOPERATION_HANDLE = "ProjectOperation_Handle";
        public const string STARTPROJECT_COMMAND = "StartProject_Command";
        public const string STOPPROJECT_COMMAND = "StopProject_Command";

        public const string RDDCLOCK_HANDLE = "RddcLock_Handle";
        public const string RDDCLOCK_CLEAR = "RDDCLock_Clear";
        public const string TRYACQUIRELOCK = "TryAcquireLock";
        public const string RELEASELOCK = "ReleaseLock";

        public const string SERVICEMANAGER_HANDLE = "ServiceManager_Handle";
        public const string STARTSERVICE_COMMAND = "StartService_Command";
        public const string STOPSERVICE_COMMAND = "StopService_Command";
        public const string STARTASSERVICE_COMMAND = "StartAsService_Command";
        public const string SWITCHNEWSERVICES_COMMAND = "SwitchNewServices_Command";
        public const string INTERNALSWITCHSERVICE_COMMAND = "InternalSwitchService_Command";
        public const string RDDC_START = "RDDC_START";
        public const string RDDC_STOP = "RDDC_STOP";

        public const string PUB_SUBSCRIBE_HANDLE = "PUB_SUBSCRIBE_Handle";
        public const string SUBSCRIBE_COMMAND = "Subscribe_Command";
        public const string UNSUBSCRIBE_COMMAND = "UnSubscribe_Command";
        public const string GETSUBSCRIBEDMESSAGE_COMMAND = "GetSubscribedMessage_Command";

        /// <summary>
        /// Exact, case-sensitive comparison, so "ok" or "OK " is not OK.
        /// </summary>
        public static bool IsOk(this string name)
        {
            return name == NameHelper.OK;
        }

        public static bool isError(this string name)
        {
            return name == NameHelper.ERROR;
        }

        /// <summary>
        /// bool.TryParse ignores case and surrounding whitespace: " TRUE " gives true, while "yes",
        /// "1" or null give false.
        /// </summary>
        public static bool IsTrue(this string name)
        {
            bool.TryParse(name, out bool result);
            return result;
        }

        /// <summary>
        /// True only for a parseable "false"; null or other text is neither IsTrue nor IsFalse.
        /// </summary>
        public static bool IsFalse(this string name)
        {
            return bool.TryParse(name,out bool result) && result == false;
        }
    }
}
