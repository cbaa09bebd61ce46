/*
 * Plain data holder for one startup command with its parameter, remark and delay.
 */
namespace ZALVIRIO.SCADA.IO.SECS
{
    public class SecsStartSetupItem
    {
        public string CommandName { get; set; }
        public string Parameter { get; set; }
        public string Remark { get; set; }
        public int ExcuteDelay { get; set; } = 50;

    }
}
