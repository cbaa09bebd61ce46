/*
 * User identity with an identifier of a caller-chosen type and a user name.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Model
{
    public interface IUser<T>
    {
        T UserId { get; set; }

        string UserName { get; set; }

    }
}
