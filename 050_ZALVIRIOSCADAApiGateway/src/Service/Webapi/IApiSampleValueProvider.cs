/*
 * Supplies a single value of any type through GetValue.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    public interface IApiSampleValueProvider
    {
        object GetValue();
    }
}
