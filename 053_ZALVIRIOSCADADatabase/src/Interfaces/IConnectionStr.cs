namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// The "Type,File.dll" provider strings a client is created from.
    /// </summary>
    public interface IConnectionStr
    {
        string ClientProviderString { get; set; }
        string ConfigProviderString { get; set; }
        string LogProviderString { get; set; }
    }

    /// <summary>
    /// How a connection logs in; no client reads it yet.
    /// </summary>
    public enum LoginMode
    {
    }
}
