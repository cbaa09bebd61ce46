/*
 * Outcome of setting one value by key; starts unsuccessful with an empty failure message.
 */
namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class SetValueResult
    {
        public string Key { get; set; }

        public bool IsSuccess { get; set; }

        public string FailMessage { get; set; }

        public SetValueResult()
        {
            IsSuccess = false;
            FailMessage = string.Empty;
        }
    }
}
