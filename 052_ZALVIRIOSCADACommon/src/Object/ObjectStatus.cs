/*
 * Edit state of an object: normal, new, modified or deleted, numbered 0 to 3.
 */
namespace ZALVIRIO.SCADA.Common.Object
{
    public enum ObjectStatus
    {
        Normal = 0,
        New = 1,
        Modify = 2,
        Delete = 3
    }
}
