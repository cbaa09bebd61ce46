namespace ZALVIRIO.SCADA.IOTService
{
    /// <summary>
    /// A property of an IOT platform entity (EntityEto.Properties, PropertyResponseDto).
    /// </summary>
    public class Property
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A service of an IOT platform entity (EntityEto.Services).
    /// </summary>
    public class Service
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
