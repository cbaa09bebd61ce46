/*
 * Empty class in the Accomplish namespace; it declares no members.
 */
namespace ZALVIRIO.SCADA.Program.Accomplish
{
    public class AcccomplishRule
    {


    }
}
