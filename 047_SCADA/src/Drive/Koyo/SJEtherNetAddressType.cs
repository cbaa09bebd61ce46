/*
 * Declares an empty SJ Ethernet address-type class with no members.
 */
namespace SCADA.Drive.Koyo
{
    class SJEthernetAddressType
    {
    }
}
