/*
 * Holds one vibration waveform record for JSON output: a timestamp and per-axis acceleration
 * series stored as comma-joined strings, with sampleRate defaulting to 6664.
 */
namespace ZALVIRIO.SCADA.IO.VBL10
{
    public class ShakePoint
    {
        public long ts { get; set; }
        public ShakePointValues values { get; set; }

        public ShakePoint()
        {
            values = new ShakePointValues();
        }
    }

    public class ShakePointValues
    {
        public int sampleRate { get; set; } = 6664;
        public string accXs { get; set; }
        public string accYs { get; set; }
        public string accZs { get; set; }
    }
}
