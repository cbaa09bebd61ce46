namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces
{
    public partial class IFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int ObjectType_Int { get; set; }
    }
    public partial class IFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool Supports03015 { get; set; }
        public int BlockedTracksRight { get; set; }
        public bool Supports01005 { get; set; }
        public bool AllowSetupByOptimizer { get; set; }
        public double StaticCollisionBorderZ { get; set; }
        public dynamic FeederGeneration_Int { get; set; }
        public dynamic DeviceSpecies_Int { get; set; }
        public int FeederGroup { get; set; }
        public bool Supports0201 { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public bool HasTrackStep { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double OffsetHole1Hole2Y { get; set; }
        public double OffsetHole1Hole2X { get; set; }
        public int TrackCount { get; set; }
        public int TrackStep { get; set; }
        public int Code { get; set; }
        public dynamic Subclass_Int { get; set; }
        public dynamic Species_Int { get; set; }
        public int ObjectType_Int { get; set; }
        public int OID { get; set; }
    }
    public partial interface IReferableNamedObjectData
    {
        int ObjectType_Int { get; set; }
        int OID { get; set; }
    }
    public partial interface IReserve
    {
        dynamic ReserveType { get; }
        dynamic VerificationAttributes_Int { get; set; }
        dynamic Component { get; }
        dynamic FeederOffset { get; }
        int HeadWaitTime { get; set; }
        int CycleTime { get; set; }
        bool ComponentIsFixed { get; set; }
    }
    public partial interface IReserveType
    {
        dynamic PickUpPlaceYRules_Int_CR { get; set; }
        dynamic PickUpPlaceX_Int { get; set; }
        int DefaultFeederSpeedProfile { get; set; }
        bool ConsiderComponentHeight { get; set; }
        global::System.Drawing.Color Color { get; set; }
        double OffsetZeroPointY { get; set; }
        double OffsetZeroPointX { get; set; }
        double SizeY { get; set; }
        double SizeX { get; set; }
        int HeadWaitTime { get; set; }
        int CycleTime { get; set; }
        dynamic PickUpPlaceY_Int { get; set; }
        dynamic Species_Int { get; set; }
        dynamic FeederSpeedProfiles_CR { get; set; }
    }
    public partial class IRestrictionObjectBase : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int ObjectType_Int { get; set; }
    }
    public partial interface IRestrictionTargetBase
    {
    }
}
