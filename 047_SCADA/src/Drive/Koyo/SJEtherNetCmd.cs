/*
 * A base command that adds only a settable integer CommandIndex.
 */
namespace SCADA.Drive.Koyo
{
    public class SJEtherNetCmd : BaseCmd
    {
        public int CommandIndex { get; set; }
    }
}
