namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Types
{
    public enum AccessRights {  }
    public enum AlternativeSelectionKeyTag { Extra1 }
    public enum ArbitrarySetupMode { ExactPosition }
    public enum BarcodeReaderPosition { DefinedAtStation }
    public enum BlobType { Blob }
    public enum BlobVisionType { Undefined }
    public enum BoardElementOffsetMode { AutomaticOffsetX }
    public enum BoardOrientation { Value0 }
    public enum BoardSide { Undefined, Bottom, Top }
    public enum BoardSideProductionSequence { Undefined }
    public enum BoardWeightClass { Undefined }
    public enum BodyType { BodyNone, BodyVcyl, BodyRect, BodyPoly, BodyHcyl }
    public enum CameraAssemblyPosition { StationAssembled }
    public enum CameraSpecies { Component, Coplan, FlipChip, CompSensor }
    public enum CameraType { PcbCam_2000, LpMvs, Undefined }
    public enum ComponentPlacementDistributionMode { Undefined }
    public enum ComponentPresenceCheckMode { PresenceOnly }
    public enum ComponentType { Undefined }
    public enum ConfigureType { Undefined, NeverCombined, Never }
    public enum ConveyorFixedRailOrientation { Right }
    public enum ConveyorLaneType { Undefined, RightLane }
    public enum ConveyorMode { Single }
    public enum ConveyorSubLaneType { Undefined }
    public enum ConveyorTrayPosition { Undefined }
    public enum ConveyorWideness { Position_230_0, Undefined }
    public enum CoordSys { Right0, Undefined }
    public enum COProperties {  }
    public enum CSDIPFType { Undefined }
    public enum DeviceInLineSpecies { Undefined }
    public enum DeviceSpecies { Feeder }
    public enum DIPF_Symmetry { None }
    public enum DippingMode { NoDipping }
    public enum EnforcedFiducialCount { Undefined }
    public enum FeederGeneration { Standard }
    public enum FeederSpecies { Undefined, Tape, Linear, Tray, MatrixTray, Processing }
    public enum FeederSubclass { Undefined }
    public enum FIDDIPFType { Undefined }
    public enum FiducialLinkFlags { None }
    public enum FiducialPositionToleranceMode { Undefined, UseFieldOfView }
    public enum FixedConveyorRailOrientation { Right }
    public enum GenericLineDeviceType { Undefined }
    public enum GridOutlineShape { Undefined }
    public enum GroupType { Group }
    public enum Handedness { Right }
    public enum HandlingInfo {  }
    public enum HeadOperationMode { Undefined }
    public enum LeadType {  }
    public enum LineHandlingOptions { UfoMovePcbToOutputConveyor }
    public enum Location { FrontLeft }
    public enum LotSizeCountUnit { CountBoards }
    public enum MarginX { Left }
    public enum MarginY { Top }
    public enum MCTableType { Undefined }
    public enum NozzleChangerType { Undefined }
    public enum NozzleCrossSectionShape { Rectangle }
    public enum NozzleMaterial { Undefined }
    public enum NozzleMeasureMode { Check }
    public enum NozzleSort { Undefined }
    public enum OperatorPickUpPlaceY {  }
    public enum OptRestrictionRuleAction { Bind }
    public enum OptRestrictionRuleStatus { Undefined }
    public enum OptRestrictionRuleSubTarget { All }
    public enum Orientation90Degrees { Value0 }
    public enum PCBTransportMode {  }
    public enum PickupComponentPresenceCheckMode { PresenceOnly }
    public enum PickupMode { WithContact }
    public enum PickUpPlaceX { Normal }
    public enum PickUpPlaceY { Undefined }
    public enum PlacementAreaPlacementMode { Undefined, Alternating }
    public enum PlacementForceSetting { Standard }
    public enum PlacementPositionInspectionType {  }
    public enum PolarityMarkSide { Unused }
    public enum PolarityMarkType { NoMark }
    public enum PositionCorrectionMethod { Undefined }
    public enum PrecisionClass { Undefined }
    public enum PrivilegeType { Undefined, Job, Optimizerrestrictions, Productionschedules, Inventory, Componentpackages, Nozzletypes, Folder, Line, Station, Wafflepacktray, Recipe, Setup, Table, Board, Placementlist, Fiducial, Component, Packageform }
    public enum ProcessAttributeType { Process }
    public enum RecipeDownloadMode { Undefined }
    public enum RecipeDownloadTeachMode { TeachDuringProduction }
    public enum RecipeHandling { None }
    public enum ReserveSpecies { Undefined }
    public enum ResourceIDs { Undefined }
    public enum RotationDirection { Clockwise, Counterclockwise }
    public enum RotationSymetryAxisAngle { Axis_180 }
    public enum SegmentInfo { Undefined }
    public delegate void ServiceReconnectEvent(string p0, string p1);
    public delegate void ServiceReconnectExtendedEvent(object p0, string p1);
    public delegate void ServiceUnreachableEvent(string p0, string p1);
    public delegate void ServiceUnreachableExtendedEvent(object p0, string p1);
    public enum SetupReuseConcept { Undefined }
    public enum Shape2D { Rectangle }
    public enum SkipBoardWithUnknownBarcode { None }
    public enum SpecialPlacementProcess { Standard }
    public enum SplitTableMode { Undefined, IgnoreSplitLevel }
    public enum StandardDeviationClass { Sigma_3 }
    public enum StaticSupportPinPickerTypeTravelRangeSelector { Undefined, Default }
    public enum StaticTableTravelRangeSelector { Undefined, Default }
    public enum StationInLineOptions { Undefined }
    public enum StationPlacementMode { Alternating }
    public enum StationPrePickMode { Default }
    public enum StationRestrictionElements { HardwareConfigurationVersion_4 }
    public enum StationTopologyConfiguration { Standard }
    public enum StreamType { Undefined }
    public enum SupportPinModuleType { None }
    public enum SWPlatform { Undef }
    public enum TableInsertTypeId { Undefined, CotS }
    public enum TableLocationNumber { Undefined }
    public enum TableLocationSubType { Undefined }
    public enum TableType { Undefined }
    public enum TravelProfileTypePickUpMoveDown { Undefined, Standard }
    public enum TravelProfileTypePickUpMoveUp { Undefined, Standard }
    public enum TravelProfileTypePlacementMoveDown { Undefined, Standard }
    public enum TravelProfileTypePlacementMoveUp { Undefined, Standard }
    public enum TrayReferenceCorner { FrontLeft }
    public enum TrayReserveTypeFormat { Undefined }
    public enum TriState { Undefined }
    public enum UsersFirstReceptacle { Undefined }
    public enum VacuumSwitchMode { Vacuum }
    public enum ValidationMode { Check, WithSplicedetect, None, WithTrace, WithTraceAndSplicedetect }
    public enum VelocityProfileType {  }
    public enum VerificationAttributeType {  }
    public enum VisionSystemType { SiplaceVision, Undefined }
    public enum WhisperDownTheLineMode { Disabled }
    public enum WhisperDownTheLineModeBarcodes { Disabled }
}
