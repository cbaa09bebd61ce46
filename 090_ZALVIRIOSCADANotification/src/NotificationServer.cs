/*
 * Runner that hosts the notification subsystem. Init registers code-page encodings and creates the
 * script command, and Load reads the group tree from a JSON repository. Start and Stop bring the
 * NotificationManager singleton and every top-level item and group up or down. Start uses whatever
 * tree Load put in place; without Load, it runs an empty default group. Stop gives the manager a
 * bounded time to finish before stopping items and groups.
 */
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Notification.Manager;

namespace ZALVIRIO.SCADA.Notification
{
    public class NotificationServer : Runner
    {
        private NotificationGroup _notificationGroup;

        public override string ClassType
        {
            get => typeof(NotificationServer).FullName + "," + typeof(NotificationServer).Assembly.ManifestModule.Name;
            set
            {
            }
        }

        public NotificationGroup NotificationGroup
        {
            // Creates an empty root named Notification on first read. This is also what gets used
            // when Load's model is not a NotificationGroup, because the as cast then stores null.
            get => _notificationGroup ?? (_notificationGroup = new NotificationGroup {Name = "Notification"});
            set => _notificationGroup = value;
        }

        public override bool Exit()
        {
            // Exit always reports success, stopping first only if the server is running.
            if (IsRunning)
                Stop();
            return true;
        }

        /// <summary>
        /// Assigning any IBaseCommand of another type leaves NotificationCommand null, because the
        /// setter uses an as cast.
        /// </summary>
        [JsonIgnore] public override IBaseCommand Command { get => NotificationCommand; set => NotificationCommand = value as NotificationCommand; }

        [JsonIgnore]
        [Script(ScriptType = ScriptType.RepositoryPropertyScript, VisibleLevel = VisibleLevel.All)]
        public NotificationCommand NotificationCommand { get; set; }

        /// <summary>
        ///     新建控制器时，关联仓储，创建命令
        /// </summary>
        public override bool Init()
        {
            Status = ControllerStatus.Initing;
            // The mail subject (code page 936) and the SMS modem text (gb2312) need the code-page
            // encodings, which .NET only has once this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            NotificationCommand = new NotificationCommand(this);
            return true;
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            Repository = new JsonRepository(FileName);
            Repository.Load(typeof(NotificationGroup));
            NotificationGroup = Repository.Model as NotificationGroup;
            // The Notice group and the Record item are added when they are absent, so every loaded
            // tree contains both.
            if (NotificationGroup.Groups["Notice"] == null)
                NotificationGroup.Groups.Add(new NotificationGroup {Name = "Notice"});
            if (NotificationGroup.Items["Record"] == null)
                NotificationGroup.Items.Add(new RecordNotificationItem {Name = "Record"});
            return true;
        }

        /// <summary>
        ///     另存文件
        /// </summary>
        public override bool SaveAs(string fileName)
        {
            // Repository is replaced, so afterwards it points at the new file.
            Repository = new JsonRepository(fileName);
            Repository.Model = NotificationGroup;
            Repository.Save();
            return true;
        }

        /// <summary>
        ///     运行SCADA引擎的实现
        /// </summary>
        public override bool Start()
        {
            if (IsRunning) return false;
            IsRunning = true;
            Status = ControllerStatus.Starting;
            // The manager is started before any item subscribes to events.
            NotificationManager.GetInstance().Start();
            foreach (BaseNotificationItem item in NotificationGroup.Items)
                item.Start();
            foreach (NotificationGroup group in NotificationGroup.Groups)
                group.Start();
            Status = ControllerStatus.Running;
            return true;
        }

        /// <summary>
        ///     停止SCADA引擎的实现
        /// </summary>
        public override bool Stop()
        {
            // A second Stop, or a Stop before Start, returns false and has no effect.
            if (!IsRunning) return false;
            IsRunning = false;
            Status = ControllerStatus.Stopping;
            //防止stop时队列还有数据
            for (int i = 0; i <= 5; i++)
            {
                // This makes up to six 500 ms waits (i runs from 0 to 5), about 3 seconds in all,
                // and ends early once CheckCanStop reports true. After that, shutdown continues
                // regardless.
                Thread.Sleep(500);
                if (NotificationManager.GetInstance().CheckCanStop())
                    break;
            }
            foreach (BaseNotificationItem item in NotificationGroup.Items)
                item.Stop();
            foreach (NotificationGroup group in NotificationGroup.Groups)
                group.Stop();
            NotificationManager.GetInstance().Stop();
            NotificationManager.ClearInstance();

            // Status returns to Initing, the same state Init sets, so the server is ready for
            // another Start.
            Status = ControllerStatus.Initing;
            return true;
        }
    }
}
