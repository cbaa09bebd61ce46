/*
 * Lets callers set the service endpoint from address and binding strings, or from a named endpoint
 * configuration.
 */
namespace Cyretix.As.Oib.SiplacePro.LineControl.Proxy.Business.Interfaces
{
    public interface IConfigure
    {
        void Configure(string strEndpoint, string strBinding);

        void Configure(string strEndpoinConfigurationName);

        string EndpointAddress
        { get; }

        string SubscriptionManagerEndpoint
        { get; set; }
    }
}
