/*
 * Choices for caching subscription data: latest data, process data, none, or Sub.
 */
namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public enum DataCacheMode
    {
        LatestData,
        ProcessData,
        None,
        Sub
    }
}
