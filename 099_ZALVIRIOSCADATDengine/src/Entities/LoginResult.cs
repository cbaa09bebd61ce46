/*
 * Data holder for a status text, a numeric code, a description and a token string, with no
 * behavior of its own.
 */
namespace ZALVIRIO.SCADA.TDengine.Entities
{
    public class LoginResult
    {
        public string? status { get; set; } = default!;
        public int code { get; set; } = default!;
        public string? desc { get; set; } = default!;
        public string? token { get; set; } = default!;
    }
}
