/*
 * Declares an empty internal class with no members.
 */
namespace SCADA.Drive.CIP
{
    class CIPGual
    {
    }
}
