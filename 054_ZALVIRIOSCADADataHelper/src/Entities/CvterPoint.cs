using System.Collections.Generic;

namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    /// <summary>
    /// Points read back from offline cache lines; Result is false when any line failed to parse.
    /// </summary>
    public class CvterPoint
    {
        public bool Result { get; set; }

        public List<Point> Points { get; set; }
    }
}
