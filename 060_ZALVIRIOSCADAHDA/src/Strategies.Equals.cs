namespace ZALVIRIO.SCADA.HDA
{
    public partial class Strategies
    {
        public bool Equals(Strategies other)
        {
            if (other == null) return false;
            return ElapsedTime == other.ElapsedTime
                && (DiskPercentCheck?.Enable ?? false) == (other.DiskPercentCheck?.Enable ?? false)
                && (DiskPercentCheck?.Percent ?? 0) == (other.DiskPercentCheck?.Percent ?? 0);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Strategies);
        }

        public override int GetHashCode()
        {
            return (ElapsedTime ?? string.Empty).GetHashCode();
        }
    }
}
