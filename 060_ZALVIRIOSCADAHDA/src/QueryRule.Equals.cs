using System.Linq;

namespace ZALVIRIO.SCADA.HDA
{
    /// <summary>
    /// Two rules are the same continuous query when name, source, destination, policy, intervals,
    /// resampling, paths, fill and aggregates all match.
    /// </summary>
    public partial class QueryRule
    {
        public bool Equals(QueryRule other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Name == other.Name
                && DestinationMearsuremnt == other.DestinationMearsuremnt
                && SourceMearsuremnt == other.SourceMearsuremnt
                && RetentionPolicy?.Name == other.RetentionPolicy?.Name
                && RetentionPolicy?.Day == other.RetentionPolicy?.Day
                && StatisticsInterval?.Stuff == other.StatisticsInterval?.Stuff
                && EveryInterval?.Stuff == other.EveryInterval?.Stuff
                && ForInterval?.Stuff == other.ForInterval?.Stuff
                && Resample == other.Resample
                && FillType == other.FillType
                && (Path ?? new System.Collections.Generic.List<string>()).SequenceEqual(other.Path ?? new System.Collections.Generic.List<string>())
                && (AggregateEnum ?? new System.Collections.Generic.List<string>()).SequenceEqual(other.AggregateEnum ?? new System.Collections.Generic.List<string>());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as QueryRule);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode();
        }
    }
}
