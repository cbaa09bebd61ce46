namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects
{
    public partial class ActiveSegment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Point3 { get; set; }
        public int OID { get; set; }
    }
    public partial class AdditionalOperationInformation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic ValidPlacementOptions { get; set; }
        public dynamic ObjectType { get; set; }
    }
    public partial class AdjustableNozzleMagazine : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Type { get; set; }
        public dynamic Nozzles { get; set; }
        public bool Fixed { get; set; }
        public int OID { get; set; }
    }
    public partial class AdvancedNozzleSettings : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic SessionInstance { get; set; }
        public bool DeactivateExternalAirBlastRemoval { get; set; }
        public bool DeactivateMechanicalCentering { get; set; }
        public bool OverwriteComponentPlaceWaitingTime { get; set; }
        public bool OverwriteComponentPickupWaitingTime { get; set; }
        public bool OverwriteComponentPresenceCheckMode { get; set; }
        public bool OverwriteComponentAbsenceCheckMode { get; set; }
        public bool HasAdvancedComponentSensorSettings { get; set; }
        public int ComponentPlaceWaitingTime { get; set; }
        public int ComponentPickupWaitingTime { get; set; }
        public int ComponentAbsenceCheckMode { get; set; }
        public int ComponentPresenceCheckMode { get; set; }
        public bool DisableAutomaticNozzleChange { get; set; }
        public bool ReducedDurationPlaceDown { get; set; }
        public double ReferenceRunAngle { get; set; }
        public double DeltaZHeight { get; set; }
        public dynamic ServerParentNamed { get; set; }
        public dynamic RollbackManager { get; set; }
        public dynamic ServerObjectId { get; set; }
        public dynamic ParentId { get; set; }
        public void ValidateObjectSessionInstances(dynamic p0) { }
        public bool IsLoaded { get; set; }
        public void OnLoadDataComplete(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings p0) { }
        public void UpdateObjectType(dynamic p0) { }
        public dynamic AdvancedComponentSensorSettings { get; set; }
        public void SetOid(dynamic p0) { }
        public void SetParentsAfterDeserialization() { }
        public void SetSessionInstance(dynamic p0) { }
        public dynamic ObjectType { get; set; }
        public void AddToServerObjectSubObjectCache(dynamic p0) { }
        public void SetParent(dynamic p0, bool p1) { }
        public bool IsNamedObject { get; set; }
        public bool IsResourceObject { get; set; }
    }
    public partial class AlternativeComponent : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool TeachPosition { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset PlacementOffset { get; set; }
        public int Component { get; set; }
        public dynamic DefaultReserveType { get; set; }
        public dynamic DefaultFeederType { get; set; }
        public int OID { get; set; }
    }
    public partial class AlternativeComponentShapeDefinitions : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool UseAlternatives { get; set; }
        public dynamic AlternativeSelectionMode_Int { get; set; }
        public dynamic AlternativeComponentShapes { get; set; }
    }
    public partial class AlternativeComponentShapeDescription : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic SelectionRules { get; set; }
        public int OID { get; set; }
    }
    public partial class AlternativeComponentShapeSelectionRule : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string Value { get; set; }
        public dynamic Tag_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class AttachableHead : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int StaticAttachableHead { get; set; }
        public dynamic Segments { get; set; }
        public bool OmitHead { get; set; }
        public int HeadPositionIndex { get; set; }
        public int OID { get; set; }
    }
    public partial class AttachableHeadType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic MaxNozzleAcceleration { get; set; }
        public dynamic StaticSegments { get; set; }
        public dynamic HeadGeomRestrictions { get; set; }
        public dynamic AllowedNozzleChangerTypes_Int { get; set; }
        public dynamic AllowedCameraTypes_Int { get; set; }
        public dynamic AllowedNozzleTypes_Int { get; set; }
        public int PrecisionCapabilities { get; set; }
        public double MaximumPlacementForce { get; set; }
        public double ParkPosMin1SegmentZ { get; set; }
        public double NormalParkPosZ { get; set; }
        public double MaxDiagonal { get; set; }
        public double Radius { get; set; }
        public dynamic ID_Int { get; set; }
        public dynamic FunctionPrinciple_Int { get; set; }
        public int OID { get; set; }
        public dynamic ActiveSegments { get; set; }
    }
    public partial class Barcode : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string BarcodeString { get; set; }
        public string BarcodeRangeEnd { get; set; }
        public string Filter { get; set; }
        public int OID { get; set; }
    }
    public partial class BillOfMaterialsFormat : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic MappingRules { get; set; }
        public string ListDelimiter { get; set; }
        public string FieldDelimiter { get; set; }
        public string ComponentShapeTargetFolder { get; set; }
        public string ComponentShapeSourceFolder { get; set; }
        public string ComponentTargetFolder { get; set; }
        public string ComponentSourceFolder { get; set; }
        public string ComponentNameRangeIndicator { get; set; }
        public string RefDesignatorRangeIndicator { get; set; }
        public int MappingColumnIndex { get; set; }
        public int ComponentShapeColumnIndex { get; set; }
        public int ComponentColumnIndex { get; set; }
        public int RefDesignatorColumnIndex { get; set; }
        public bool TreatConsecutiveDelimitersAsOne { get; set; }
        public int OID { get; set; }
    }
    public partial class Blob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string DefaultApplication { get; set; }
        public string CustomVersion { get; set; }
        public string CustomFormat { get; set; }
        public dynamic Type_Int { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class Board : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool AllowReducedFiducialMeasurementSteps { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic BottomSide { get; set; }
        public dynamic TopSide { get; set; }
        public dynamic EnforcedFiducialCount_Int { get; set; }
        public bool RequiresPCBBarcodeForTraceability { get; set; }
        public bool RequiresTraceInformation { get; set; }
        public bool UsePanelOffsetForInkspots { get; set; }
        public bool IsWorkHoldingDevice { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
    }
    public partial class BoardDIB : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper XMLBoardDIBParams { get; set; }
        public int Blob { get; set; }
        public string OriginalFileName { get; set; }
        public double ImageOffsetY { get; set; }
        public double ImageOffsetX { get; set; }
        public double Rotate { get; set; }
        public double ScaleY { get; set; }
        public double ScaleX { get; set; }
        public double ShearY { get; set; }
        public double ShearX { get; set; }
    }
    public partial class BoardElement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PlacingAreaSpecificConfigurations { get; set; }
        public int Board { get; set; }
        public int SubLaneId_Int { get; set; }
        public int BoardElementOffsetMode_Int { get; set; }
        public double ExplicitOffsetZ { get; set; }
        public double ExplicitOffsetY { get; set; }
        public double ExplicitOffsetX { get; set; }
        public int BoardOrientation_Int { get; set; }
        public int BoardSideProduced_Int { get; set; }
    }
    public partial class BoardSide : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int PlacementList { get; set; }
        public dynamic VacuumToolList { get; set; }
        public dynamic HeightMeasurementPoints { get; set; }
        public dynamic ProcessAttributes { get; set; }
        public int SupportPinList { get; set; }
        public dynamic GerberData { get; set; }
        public dynamic Barcodes { get; set; }
        public dynamic InkSpotList { get; set; }
        public dynamic FiducialList { get; set; }
        public dynamic ChildPanels { get; set; }
        public dynamic BoardDIB { get; set; }
        public string Name { get; set; }
        public bool EnforceMeasureOfHeightMeasurementPoints { get; set; }
        public bool BarcodeLocatedOnTheOtherSide { get; set; }
        public int FiducialMeasurementExpirationTime { get; set; }
        public int BoardWeightClass_Int { get; set; }
        public bool CountAsAssembledPCB { get; set; }
        public int ProductionSequence_Int { get; set; }
        public int CorrectionMethod_Int { get; set; }
        public string GroupGuid { get; set; }
        public string ProductGroupName { get; set; }
        public bool BoardGrouping { get; set; }
        public bool ComponentShortageTracking { get; set; }
        public double WarpageMaximum { get; set; }
        public bool WarpageMode { get; set; }
        public bool UseExtendedFiducialSet { get; set; }
        public double InterferingEdgeZ { get; set; }
        public string GlobalDetectionInkSpotRef { get; set; }
        public int DefaultBoardOrientation_Int { get; set; }
        public bool Transparent { get; set; }
        public string GlobalInkSpotRef { get; set; }
        public double PrintRearLimit { get; set; }
        public double PrintFrontLimit { get; set; }
        public double Standoff { get; set; }
        public int CoordSys_Int { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public bool Omit { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public dynamic OID { get; set; }
        public static dynamic Top { get; set; }
        public static dynamic Bottom { get; set; }
        public dynamic BarcodeFiducialList { get; set; }
        public string GlobalBarcodeFiducialRef { get; set; }
        public dynamic DefaultBoardOrientation { get; set; }
        public dynamic CoordSys { get; set; }
        public static dynamic Undefined { get; set; }
        public bool HasValue { get; set; }
        public dynamic Value { get; set; }
    }
    public partial class BoardWidthRestriction : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double MaximumWidth { get; set; }
        public double MinimumWidth { get; set; }
    }
    public partial class BodyHCyl : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Diameter { get; set; }
        public double Length { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
        public int OID { get; set; }
    }
    public partial class BodyPolygon : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PolygonPoints { get; set; }
        public double Height { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
        public int OID { get; set; }
    }
    public partial class BodyRect : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Length { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
        public int OID { get; set; }
    }
    public partial class BodyVCyl : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public double Diameter { get; set; }
        public double Height { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
    }
    public partial class CadImportMappingRule : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Stream { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
    }
    public partial class CadWizardFormat : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic MappingRules { get; set; }
        public dynamic SystemIllegalChars_CR { get; set; }
        public dynamic IllegalChars_CR { get; set; }
        public bool MatchComponentShapesRecursively { get; set; }
        public bool MatchComponentsRecursively { get; set; }
        public double TopOffsetY { get; set; }
        public double TopOffsetX { get; set; }
        public int MappingDataPos { get; set; }
        public int TransparentPos { get; set; }
        public int Barcode6Pos { get; set; }
        public int Barcode5Pos { get; set; }
        public int Barcode4Pos { get; set; }
        public int Barcode3Pos { get; set; }
        public int Barcode2Pos { get; set; }
        public int Barcode1Pos { get; set; }
        public int ExlusivePos { get; set; }
        public int OmitPos { get; set; }
        public int LevelPos { get; set; }
        public int ComponentDescriptionPos { get; set; }
        public int CADDescriptionPos { get; set; }
        public int CADShapePos { get; set; }
        public string ComponentDescription { get; set; }
        public string CADDescription { get; set; }
        public string CADShape { get; set; }
        public string ComponentShapeReadFolder { get; set; }
        public string ComponentReadFolder { get; set; }
        public string PackageFormFolder { get; set; }
        public string ComponentFolder { get; set; }
        public string FieldDelimiter { get; set; }
        public bool TCDAO { get; set; }
        public int BottomSideOrient { get; set; }
        public int TopSideOrient { get; set; }
        public double BottomAngleOffset { get; set; }
        public double TopAngleOffset { get; set; }
        public dynamic BottomRotateDirection_Int { get; set; }
        public dynamic TopRotateDirection_Int { get; set; }
        public string BottomName { get; set; }
        public string TopName { get; set; }
        public int CommentPos { get; set; }
        public int SidePos { get; set; }
        public int AnglePosition { get; set; }
        public int YPosition { get; set; }
        public int XPosition { get; set; }
        public int PackageFormPos { get; set; }
        public int ComponentPos { get; set; }
        public int RefDesPos { get; set; }
        public int Radix { get; set; }
        public string CommentLine { get; set; }
        public string LegalChars { get; set; }
        public dynamic CreatePackageForm { get; set; }
        public dynamic CreateComponent { get; set; }
        public dynamic UnitMultiplier { get; set; }
        public dynamic UnitType { get; set; }
        public dynamic BottomOffsetY { get; set; }
        public dynamic BottomOffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class Camera : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int StaticCamera { get; set; }
        public int OID { get; set; }
    }
    public partial class CameraBlob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper Stream { get; set; }
        public double TimeStamp { get; set; }
        public int Type_Int { get; set; }
        public global::System.DateTime Created { get; set; }
        public double MeasureTimeOnStation { get; set; }
        public dynamic _session { get; set; }
        public bool IsResourceObject { get; set; }
    }
    public partial class CameraBlobContainer : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic CameraBlobs_Int { get; set; }
        public dynamic StationCameraBlobs_Int { get; set; }
        public dynamic LineCameraBlobs_Int { get; set; }
    }
    public partial class ConveyorSystemType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase
    {
    }
    public partial class CameraType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int SupportedPrecisionClass { get; set; }
        public bool Supports03015 { get; set; }
        public double BodyOffsetY { get; set; }
        public double BodyOffsetX { get; set; }
        public double BodySizeY { get; set; }
        public double BodySizeX { get; set; }
        public bool Supports01005 { get; set; }
        public double MinLeadPitch { get; set; }
        public double MinBallPitch { get; set; }
        public double MinLeadWidth { get; set; }
        public double MinBallSize { get; set; }
        public double ResolutionY { get; set; }
        public double ResolutionX { get; set; }
        public dynamic CameraSpecies_Int { get; set; }
        public double FocusHeight { get; set; }
        public double FieldOfViewZOffset { get; set; }
        public bool Supports0201 { get; set; }
        public double FieldOfViewZ { get; set; }
        public dynamic AssemblyPosition_Int { get; set; }
        public double MinPitch { get; set; }
        public double MaxSizeY { get; set; }
        public double MaxSizeX { get; set; }
        public double FieldOfViewY { get; set; }
        public double FieldOfViewX { get; set; }
        public dynamic ID_Int { get; set; }
        public int OID { get; set; }
        public static dynamic PcbCam_2000 { get; set; }
        public static dynamic LpMvs { get; set; }
        public static dynamic Undefined { get; set; }
    }
    public partial class Carrier : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic TrayReserves { get; set; }
        public int ConveyorTrayPositionRelativeToBoard_Int { get; set; }
        public int ConveyorTrayLane_Int { get; set; }
        public bool OmitLevel { get; set; }
    }
    public partial class CarrierType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ReceptacleLocations { get; set; }
        public double StaticHeightRestriction { get; set; }
        public dynamic TrayReferenceCorner_Int { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public int MaxReserveCount { get; set; }
        public int OID { get; set; }
    }
    public partial class ClusterJob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic Restriction { get; set; }
        public dynamic Inventory { get; set; }
        public dynamic TableFolder { get; set; }
        public dynamic SetupFolder { get; set; }
        public dynamic RecipeFolder { get; set; }
        public dynamic JobFolder { get; set; }
        public dynamic RecipesExclusive { get; set; }
        public dynamic RecipesInclusive { get; set; }
        public dynamic RecipesInAllClusters { get; set; }
        public dynamic ClusterRecipes { get; set; }
        public dynamic XMLClusterKeyData { get; set; }
        public dynamic XMLClusterParams { get; set; }
        public dynamic CompMaxSetupCounts { get; set; }
        public dynamic Jobs_CR { get; set; }
        public dynamic SetupRef { get; set; }
        public dynamic SplitTableModeSetting_Int { get; set; }
        public string OptimizerId { get; set; }
    }
    public partial class ClusterRecipe : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Board2Ref { get; set; }
        public int BoardRef { get; set; }
        public dynamic LotSizeCountUnit_Int { get; set; }
        public bool Omit { get; set; }
        public double CombinedBoardWidth { get; set; }
        public double CombinedBoardLength { get; set; }
        public int ConveyorLane_Int { get; set; }
        public string Name { get; set; }
        public int LotSize { get; set; }
        public int Board2Side_Int { get; set; }
        public int BoardSide_Int { get; set; }
        public int Board2Orientation_Int { get; set; }
        public int BoardOrientation_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class ClusterRecipeList : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ClusterRecipes { get; set; }
        public string Name { get; set; }
        public int OID { get; set; }
    }
    public partial class CommentManager : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool OnInternalIsReferencedInHierarchy(int p0) { return default; }
        public int OID { get; set; }
        public void OnInternalGetChildSubObjects(dynamic p0) { }
        public void OnInternalGetChildServerObjects(bool p0, int p1, dynamic p2) { }
        public dynamic OnInternalFindServerObject(int p0) { return default; }
        public dynamic OnInternalFindObjectDeep(int p0) { return default; }
        public dynamic InternalFindSubObject(int p0) { return default; }
        public object OnCustomUndo(dynamic p0, object p1) { return default; }
        public void OnCustomProcessUpdateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket p0) { }
        public bool OnCustomProcessDeleteSubObjectNotification(int p0) { return default; }
        public void OnCustomProcessCreateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject p0) { }
        public dynamic SessionInstance { get; set; }
        public bool IsLoaded { get; set; }
        public void OnLoadDataComplete(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager p0) { }
        public dynamic CommentTypes_CR { get; set; }
        public bool IsResourceObject { get; set; }
        public void SetOid(dynamic p0) { }
    }
    public partial class Component : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionObjectBase
    {
        public dynamic DefaultFeederType { get; set; }
        public dynamic EffectiveDefaultFeederType { get; set; }
        public dynamic EffectiveDefaultReserveType { get; set; }
        public dynamic ComponentShape { get; set; }
        public dynamic AlternativeComponentShapeDefinitions { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic DefaultReserveType { get; set; }
        public dynamic ReserveTypes { get; set; }
        public dynamic Barcodes { get; set; }
        public bool ScanIndividualBarcode { get; set; }
        public bool MeasurePickupPositionPerPick { get; set; }
        public bool OrientationCheckByOperator { get; set; }
        public bool ShortageTracking { get; set; }
        public dynamic ComponentType_Int { get; set; }
        public int Pitch { get; set; }
        public int NumberOfRepicks { get; set; }
        public bool DippingActive { get; set; }
        public bool RejectFeeder { get; set; }
        public dynamic ValidationMode_Int { get; set; }
        public int ComponentsPerReel { get; set; }
        public int MaxSetupCount { get; set; }
        public int ActionProperties { get; set; }
        public int OID { get; set; }
    }
    public partial class ComponentMaxSetupCount : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool Ignore { get; set; }
        public int MaxSetupCount { get; set; }
        public int OID { get; set; }
    }
    public partial class ComponentPackage : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic BarcodeFiducialType { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic FiducialType { get; set; }
        public dynamic DefaultFeederType { get; set; }
        public int WaitTime { get; set; }
        public int Pitch { get; set; }
        public int XFeederTravelProfile { get; set; }
        public bool CustomWaitingTime { get; set; }
        public int BulkFeederXParameterIndex { get; set; }
        public double OffsetBarcodeFiducialY { get; set; }
        public double OffsetBarcodeFiducialX { get; set; }
        public double OffsetFiducialY { get; set; }
        public double OffsetFiducialX { get; set; }
        public double ToleranceAngle { get; set; }
        public double ToleranceZ { get; set; }
        public double ToleranceY { get; set; }
        public double ToleranceX { get; set; }
        public double Angle { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
    }
    public partial class ComponentPlacement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public bool IsNamedObject { get; set; }
        public bool IsResourceObject { get; set; }
        public void AddToServerObjectSubObjectCache(dynamic p0) { }
        public void SetParent(dynamic p0, bool p1) { }
        public void RemoveFromSubObjectCacheAndSetParentNull() { }
        public dynamic ServerParent { get; set; }
        public void SetParent(dynamic p0) { }
        public dynamic InspectionTypes_Int { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset PlacementOffset { get; set; }
        public dynamic AlternativeComponents { get; set; }
        public int Component { get; set; }
        public string RefDesignator { get; set; }
        public bool Exclusive { get; set; }
        public bool Omit { get; set; }
        public bool OpticalCenteringOfTopSide { get; set; }
        public bool Glue { get; set; }
        public bool TeachPosition { get; set; }
        public int TransparencyLevel { get; set; }
        public bool Transparent { get; set; }
        public string ComponentDescription { get; set; }
        public string CADDescription { get; set; }
        public string CADShape { get; set; }
        public int Level { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }
    public partial class ComponentSensorSettings : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool DeactivateComponentSensorDriftCompensation { get; set; }
        public dynamic ComponentSensorHeightTriggerLevel_Int { get; set; }
        public dynamic ComponentSensorHeightClass_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class ComponentShape : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionObjectBase
    {
        public dynamic DefaultFeederType { get; set; }
        public dynamic BarcodeFiducialType { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic GlueHandlingInfo { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic DefaultReserveType { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo DipHandlingInfo { get; set; }
        public dynamic MTCAccel { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCameraRel NozzleCameraRel { get; set; }
        public dynamic ReserveTypes { get; set; }
        public dynamic DIPF { get; set; }
        public double Force { get; set; }
        public double PickupForce { get; set; }
        public int LRUNumber { get; set; }
        public double TouchlessPlacementZDistance { get; set; }
        public double SnapInCheckZThreshold { get; set; }
        public bool CheckBoardLockSnapIn { get; set; }
        public bool EnableOddShapedHandling { get; set; }
        public int PlacementAccuracy { get; set; }
        public double BarcodeFiducialAngle { get; set; }
        public double OffsetBarcodeFiducialY { get; set; }
        public double OffsetBarcodeFiducialX { get; set; }
        public bool RequiresPin1Check { get; set; }
        public double CompressionDistance { get; set; }
        public bool PickupWithLowForce { get; set; }
        public bool CheckForUprightPickedComponents { get; set; }
        public double CreepDistanceZ { get; set; }
        public int Pitch { get; set; }
        public bool CheckLeadWidth { get; set; }
        public bool CheckLeadLength { get; set; }
        public bool CheckColinearity { get; set; }
        public bool UseCustomMassDefinition { get; set; }
        public double CustomMass { get; set; }
        public bool DoNotReject3DCoplanarity { get; set; }
        public double CoplanarityTolerance { get; set; }
        public bool SuppressLimitCheck { get; set; }
        public double VacuumLeackage { get; set; }
        public double Weight { get; set; }
        public bool DoFaceDownRecognition { get; set; }
        public bool DoInspection { get; set; }
        public bool StopAfterPickupError { get; set; }
        public bool RejectFeeder { get; set; }
        public double ThicknessTolerance { get; set; }
        public double Thickness { get; set; }
        public int PlaceWaitingTime { get; set; }
        public int BlastAirPutdown { get; set; }
        public int PickupWaitingTime { get; set; }
        public int BlastAirPlacement { get; set; }
        public int ComponentsPerReel { get; set; }
        public int HandlingInfo { get; set; }
        public dynamic PlacementForceSetting_Int { get; set; }
        public dynamic PlacementAccuracyStandardDeviation_Int { get; set; }
        public dynamic NozzleOrientation_Int { get; set; }
        public dynamic RequiredPrecisionClass_Int { get; set; }
        public dynamic SpecialPlacementProcess_Int { get; set; }
        public dynamic VisionCompatibility_Int { get; set; }
        public dynamic TestModeAfterPickup_Int { get; set; }
        public dynamic TestModeBeforePlacement_Int { get; set; }
        public dynamic VACSwitchMode_Int { get; set; }
        public dynamic PickupMode_Int { get; set; }
        public int OID { get; set; }
        public int TravelProfilePlaceRaise { get; set; }
        public int TravelProfilePlaceLower { get; set; }
        public int TravelProfilePickupRaise { get; set; }
        public int TravelProfilePickupLower { get; set; }
        public bool VerticalNozzle { get; set; }
    }
    public partial class ConveyorExtension : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double ExtensionLength { get; set; }
        public int SubID { get; set; }
    }
    public partial class ConveyorLaneAssignment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int SectionLaneId { get; set; }
        public int DeviceLaneId { get; set; }
    }
    public partial class ConveyorShuttleOption : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool UseLaneSettingsOfNeighbourDevice { get; set; }
        public int StaticShuttleOption { get; set; }
        public int OID { get; set; }
        public dynamic LaneSettings { get; set; }
    }
    public partial class CustomDataExtension : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Checksum { get; set; }
        public string Value { get; set; }
        public int DisplayTextType_Int { get; set; }
        public string DisplayText { get; set; }
    }
    public partial class DeviceConnectionInfo : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string MachineID { get; set; }
        public string LineControlServerIdent { get; set; }
        public global::System.DateTime LastConnect { get; set; }
        public int OID { get; set; }
    }
    public partial class DIPF : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PlacementOffset { get; set; }
        public dynamic GroupsSIPLACEVision { get; set; }
        public dynamic Groups { get; set; }
        public dynamic PickupLocation { get; set; }
        public dynamic PolarityMark { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase Body { get; set; }
        public bool HasDifferentGroupCollection { get; set; }
        public double LengthICOS { get; set; }
        public double WidthICOS { get; set; }
        public bool GeometryIncomplete { get; set; }
        public int DIPFSymmetry_Int { get; set; }
        public int CSDIPFType_Int { get; set; }
        public dynamic BodyType_Int { get; set; }
        public int Version { get; set; }
        public double OrthogonalLimitError { get; set; }
        public double SizeTolZ { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public int OID { get; set; }
        public dynamic DIPFSymmetry { get; set; }
        public dynamic CSDIPFType { get; set; }
    }
    public partial class DipFluxDivision : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int FluxMaterial { get; set; }
        public int FluxThickness { get; set; }
    }
    public partial class DipFluxMaterialParameters : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int CuringTime { get; set; }
        public int CicatrizationTime { get; set; }
    }
    public partial class DIPFPlacementOffset : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class DipHandlingInfo : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ObjectType { get; set; }
        public int OID { get; set; }
        public bool IsNamedObject { get; set; }
        public bool IsResourceObject { get; set; }
        public int AssignedFluxMaterial { get; set; }
        public int AxisTravelSpeedUpPercentage { get; set; }
        public int AxisTravelSpeedDownPercentage { get; set; }
        public double Force { get; set; }
        public dynamic DippingForceSetting_Int { get; set; }
        public double CreepDistanceZ { get; set; }
        public bool CustomDippingCreepDistanceSettings { get; set; }
        public int FluxThickness { get; set; }
        public bool InspectAfterDipping { get; set; }
        public int DwellTime { get; set; }
        public int Mode_Int { get; set; }
        public bool UseLowForce { get; set; }
        public bool UseStandardForce { get; set; }
    }
    public partial class DownloadData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData LastDownloadSetupData { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData LastDownloadRecipeData2 { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData LastDownloadRecipeData1 { get; set; }
        public int OID { get; set; }
    }
    public partial class ExternalLink : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string ExternalReference { get; set; }
        public string Description { get; set; }
        public int OID { get; set; }
        public dynamic this[int i0] { get => default; set { } }
        public bool ContainsKey(int p0) { return default; }
    }
    public partial class FeederInventory : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FeederInventoryData { get; set; }
    }
    public partial class FeederInventoryData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType FeederType { get; set; }
        public bool UseAsAlternativeFeederType { get; set; }
        public int Quantity { get; set; }
    }
    public partial class FeederOffset : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int BarcodeFiducialType { get; set; }
        public int FiducialType { get; set; }
        public int WaitTime { get; set; }
        public double Angle { get; set; }
        public double PackYTolerance { get; set; }
        public double PackXTolerance { get; set; }
        public int Pitch { get; set; }
        public int XFeederTravelProfile { get; set; }
        public bool CustomWaitingTime { get; set; }
        public int BulkFeederXParameterIndex { get; set; }
        public double OffsetBarcodeFiducialY { get; set; }
        public double OffsetBarcodeFiducialX { get; set; }
        public int UserDefinedTapeFeederPickUpPosition { get; set; }
        public int ComponentChangingTime { get; set; }
        public double OffsetFiducialY { get; set; }
        public double OffsetFiducialX { get; set; }
        public int ComponentCutOffCount { get; set; }
        public double ComponentLocationZ { get; set; }
        public double ComponentLocationY { get; set; }
        public double ComponentLocationX { get; set; }
        public double PackAngleTolerance { get; set; }
        public int OID { get; set; }
        public int ObjectType_Int { get; set; }
    }
    public partial class FeederSetupRule : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double MountOffsetY { get; set; }
        public double MountOffsetX { get; set; }
        public int EndTrack { get; set; }
        public int StartTrack { get; set; }
        public string StationSoftwareVersion { get; set; }
        public dynamic RuleType_Int { get; set; }
    }
    public partial class FeederSetupRuleList : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FeederSetupRules { get; set; }
        public int OID { get; set; }
    }
    public partial class FeederSpeedProfileSettings : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FeederCycleTimes_CR { get; set; }
    }
    public partial class FidShapeBarcode : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic BarcodeFilters { get; set; }
        public string Reserved { get; set; }
        public string OutputFormat { get; set; }
        public string Type { get; set; }
        public double ModuleSize { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public int OID { get; set; }
    }
    public partial class FidShapeCross : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double ExtensionTol { get; set; }
        public double Extension { get; set; }
        public double StrokeWidthTol { get; set; }
        public double StrokeWidth { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ThicknessTol { get; set; }
        public double Thickness { get; set; }
        public bool Open { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public bool FeatureIsBright { get; set; }
        public int OID { get; set; }
    }
    public partial class FidShapeDiamond : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic ObjectTypeName { get; set; }
        public dynamic ServerObjectId { get; set; }
        public dynamic ParentId { get; set; }
        public bool IsLoaded { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ThicknessTol { get; set; }
        public double Thickness { get; set; }
        public bool Open { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public bool FeatureIsBright { get; set; }
        public dynamic _aid { get; set; }
        public void SetParentsAfterDeserialization() { }
        public dynamic _session { get; set; }
        public void SetSessionInstance(dynamic p0) { }
    }
    public partial class FidShapeEllipse : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public void SetVersionAndUpdate(dynamic p0, int p1, ref object p2, dynamic p3) { }
        public bool CheckFiducialInnerCircle { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ThicknessTol { get; set; }
        public double Thickness { get; set; }
        public bool Open { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public bool FeatureIsBright { get; set; }
        public int OID { get; set; }
    }
    public partial class FidShapeRectangle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool Notch { get; set; }
        public double Rounding { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ThicknessTol { get; set; }
        public double Thickness { get; set; }
        public bool Open { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public bool FeatureIsBright { get; set; }
        public int OID { get; set; }
    }
    public partial class Fiducial : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Type { get; set; }
        public int ToleranceMode_Int { get; set; }
        public double PositionTolerance { get; set; }
        public bool Omit { get; set; }
        public double Angle { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class FiducialBarcodeFilter : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Length { get; set; }
        public int Offset { get; set; }
        public string Stop { get; set; }
        public string Start { get; set; }
    }
    public partial class FiducialDIPF : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FidShape { get; set; }
        public int EvaluationMode_Int { get; set; }
        public bool PlaceWhenPresent { get; set; }
        public bool IsComplete { get; set; }
        public dynamic FidShapeType_Int { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
    }
    public partial class FiducialLink : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FiducialPlacement { get; set; }
        public int PanelLinkIndex { get; set; }
        public dynamic Flags_Int { get; set; }
        public double Angle { get; set; }
        public int FiducialFunction { get; set; }
        public int FiducialTypeNumber { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int Index { get; set; }
        public bool IsResourceObject { get; set; }
        public bool Persistible { get; set; }
    }
    public partial class FiducialList : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FiducialPlacements { get; set; }
        public double AlignWeightY { get; set; }
        public double AlignWeightX { get; set; }
        public double AlignWeight { get; set; }
        public int OID { get; set; }
    }
    public partial class FiducialPlacement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int FiducialType { get; set; }
        public string RefDesignator { get; set; }
        public bool TeachPosition { get; set; }
        public bool PreselectForInitialPositionRecognition { get; set; }
        public double PositionTolerance { get; set; }
        public bool PrintOnly { get; set; }
        public double Angle { get; set; }
        public bool LocalFid { get; set; }
        public bool Omit { get; set; }
        public bool PanelFid { get; set; }
        public string FiducialDesignator { get; set; }
        public int OID { get; set; }
        public bool UseMaxFieldOfView { get; set; }
    }
    public partial class FiducialType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic FiducialDIPF { get; set; }
        public dynamic FIDDIPFType_Int { get; set; }
        public int MCNumber { get; set; }
        public bool SuppressLimitCheck { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
    }
    public partial class FixedProcessingFeederDivision : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::System.Drawing.Color Color { get; set; }
        public int Shape_Int { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int ID { get; set; }
    }
    public partial class Folder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ParentId { get; set; }
        public string Name { get; set; }
        public dynamic SecurityInfo_CR { get; set; }
        public dynamic TypeOfFolder_Int { get; set; }
        public dynamic SecurityInfo { get; set; }
    }
    public partial class Gantry : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic SupportPinPickers { get; set; }
        public dynamic StaticCameras { get; set; }
        public dynamic Locations { get; set; }
        public int StationPositionId { get; set; }
        public int MaxHeadCount { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class GenericDeviceInLine : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public int Device { get; set; }
        public int ConveyorLaneCount { get; set; }
        public bool InvertedOrientationInLine { get; set; }
    }
    public partial class GenericLineDevice : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic CustomProperties { get; set; }
        public dynamic DrawPoints { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public dynamic DeviceType_Int { get; set; }
        public string SoftwareVersion { get; set; }
        public int IPAddress { get; set; }
        public string IPName { get; set; }
    }
    public partial class GerberData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic GerberFiles { get; set; }
        public int OID { get; set; }
    }
    public partial class GerberFile : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic GerberLayerDisplaySettings { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper RawGerberData { get; set; }
        public bool ConsiderBoardSideCoordSysUponRendering { get; set; }
        public int CoordSys_Int { get; set; }
        public double Angle { get; set; }
        public double Scale { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public string OriginalFileName { get; set; }
        public int OID { get; set; }
    }
    public partial class GerberLayerDisplaySetting : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int GerberLayerTypeDisplaySetting { get; set; }
        public int ZOrder { get; set; }
        public bool Visible { get; set; }
        public int OID { get; set; }
    }
    public partial class GerberLayerTypeDisplaySetting : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Comments_CR { get; set; }
        public global::System.Drawing.Color Color { get; set; }
    }
    public partial class GlueDivision : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public int GlueMaterial { get; set; }
    }
    public partial class GlueDot : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double TargetRectangleSizeY { get; set; }
        public double TargetRectangleSizeX { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double DiameterTol { get; set; }
        public double Diameter { get; set; }
        public bool Inspect { get; set; }
    }
    public partial class GlueHandlingInfo : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic GlueDots { get; set; }
        public bool DoInspection { get; set; }
        public int OID { get; set; }
    }
    public partial class GlueMaterialParameters : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
    }
    public partial class GridBoard : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic VacuumToolList { get; set; }
        public dynamic HeightMeasurementPoints { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic GridPanels { get; set; }
        public dynamic GridPanelTypes { get; set; }
        public dynamic Fiducials { get; set; }
        public bool EnforceMeasureOfHeightMeasurementPoints { get; set; }
        public int FiducialMeasurementExpirationTime { get; set; }
        public dynamic BoardWeightClass_Int { get; set; }
        public bool UseExtendedFiducialSet { get; set; }
        public dynamic EnforcedFiducialCount_Int { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public dynamic CorrectionMethod_Int { get; set; }
        public int TransparencyLevel { get; set; }
        public dynamic DefaultBoardOrientation_Int { get; set; }
        public bool Transparent { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public bool RequiresPCBBarcodeForTraceability { get; set; }
        public bool RequiresTraceInformation { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
    }
    public partial class GridPackageMap : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class GridPackageType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int PlacementList { get; set; }
        public bool Omit { get; set; }
        public int TransparencyLevel { get; set; }
        public bool Transparent { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double Angle { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public string Name { get; set; }
        public dynamic OID { get; set; }
    }
    public partial class GridPanel : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Inkspot { get; set; }
        public int PanelType { get; set; }
        public double OffsetZ { get; set; }
        public bool CountAsAssembledPCB { get; set; }
        public bool Omit { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public int Inkspot_ServerOID { get; set; }
        public int PanelType_ServerOID { get; set; }
    }
    public partial class GridPanelType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic HeightMeasurementPoints { get; set; }
        public dynamic PackageArray { get; set; }
        public dynamic PackageTypes { get; set; }
        public dynamic Fiducials { get; set; }
        public double PackageArrayOffsetY { get; set; }
        public double PackageArrayOffsetX { get; set; }
        public double OutlineSizeY { get; set; }
        public double OutlineSizeX { get; set; }
        public int Shape_Int { get; set; }
        public int TransparencyLevel { get; set; }
        public bool Transparent { get; set; }
        public int CorrectionMethod_Int { get; set; }
        public double PackageSizeY { get; set; }
        public double PackageSizeX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ColumnPitch { get; set; }
        public double RowPitch { get; set; }
    }
    public partial class Group : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase Lead { get; set; }
        public double OffsetZ { get; set; }
        public int LeadType_Int { get; set; }
        public int Alignment { get; set; }
        public double PitchLimitErrorY { get; set; }
        public bool SymetricalPitchLimits { get; set; }
        public double ColinearityTolerance { get; set; }
        public double PitchLimitError { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public double Pitch { get; set; }
        public int NumberOfLeads { get; set; }
        public int OID { get; set; }
    }
    public partial class GroupGrid : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase Lead { get; set; }
        public dynamic GroupGridsMissing { get; set; }
        public int LeadType_Int { get; set; }
        public int Alignment { get; set; }
        public bool SymetricalPitchLimits { get; set; }
        public double PitchLimitErrorY { get; set; }
        public double OffsetZ { get; set; }
        public double PitchLimitError { get; set; }
        public double Pitch { get; set; }
        public double GroupPitch { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public int OID { get; set; }
        public dynamic LeadType { get; set; }
    }
    public partial class GroupGridMissing : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int NumberOfColumns { get; set; }
        public int FirstColumn { get; set; }
        public int NumberOfRows { get; set; }
        public int FirstRow { get; set; }
    }
    public partial class GroupType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase Group { get; set; }
        public dynamic Type_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class HardwareConfiguration : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic StationHardwareConfigurationType_Int { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class HeadPosition : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic GlobalHeadPositionId_Int { get; set; }
        public int SubId { get; set; }
        public double WaitPositionY { get; set; }
        public double WaitPositionX { get; set; }
        public double ParkPosMin1Segment { get; set; }
        public double ParkPosition { get; set; }
        public double COClearance { get; set; }
        public double NominalHeadHeight { get; set; }
        public int OID { get; set; }
        public dynamic SpatialCubes2_Int { get; set; }
        public dynamic SpatialCubes { get; set; }
    }
    public partial class Inventory : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic FeederInventory { get; set; }
        public int OID { get; set; }
    }
    public partial class Job : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic Restriction { get; set; }
        public dynamic Inventory { get; set; }
        public dynamic CompMaxSetupCounts { get; set; }
        public dynamic Setup { get; set; }
        public dynamic Recipes { get; set; }
        public int LineControlDownloadSettings { get; set; }
        public global::System.DateTime OptDate { get; set; }
        public string OptimizerID { get; set; }
    }
    public partial class LastDownloadRecipeData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int DownloadMode_Int { get; set; }
        public int TeachMode_Int { get; set; }
        public int ConveyorMode_Int { get; set; }
        public bool IsDeactivated { get; set; }
        public bool IsStopped { get; set; }
        public string LineJobGUID { get; set; }
        public string DownloadableDeviceDataGUID { get; set; }
        public string LineDisplayName { get; set; }
        public string JobDisplayName { get; set; }
        public string ProductionScheduleElementID { get; set; }
        public string ProductionScheduleDisplayName { get; set; }
        public double RecipeTimeStamp { get; set; }
        public global::System.DateTime DownloadTimeStamp { get; set; }
        public string RecipeDisplayPath { get; set; }
        public int OID { get; set; }
    }
    public partial class LastDownloadSetupData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string DeviceSetupFullyTypedDisplayPath { get; set; }
        public string DownloadableDeviceDataGUID { get; set; }
        public string LineControlServerIdent { get; set; }
        public double LatestTimeStampOfVisionBlobs { get; set; }
        public double LineTimeStamp { get; set; }
        public global::System.DateTime DownloadTimeStamp { get; set; }
        public string MachineID { get; set; }
        public double SetupTimeStamp { get; set; }
        public string LineDisplayPath { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadBallCircle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool FeatureIsBright { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double DiameterTol { get; set; }
        public double Diameter { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadBlob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool FeatureIsBright { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadCenteringPin : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::System.Drawing.Color Color { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadColumn : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double DiameterTol { get; set; }
        public double Diameter { get; set; }
        public bool FeatureIsBright { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadCorner : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic EndPoint { get; set; }
        public dynamic CornerPoint2 { get; set; }
        public dynamic CornerPoint1 { get; set; }
        public dynamic StartPoint { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadGullwing : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double NotchWidth { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double ContactX { get; set; }
        public double ContactY { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public int Reflectivity { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadJBend : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Length { get; set; }
        public double Width { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadPinRectangle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public void SetVersionAndUpdate<T0>(dynamic p0, int p1, ref object p2, dynamic p3) { }
        public global::System.Drawing.Color Color { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public bool FeatureIsBright { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadPinRound : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class LeadPolygonCircle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::System.Drawing.Color Color { get; set; }
        public double DiameterTol { get; set; }
        public double Diameter { get; set; }
        public bool FeatureIsBright { get; set; }
        public int OID { get; set; }
    }
    public partial class LeadRectangle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic ObjectTypeName { get; set; }
        public void SetVersionAndUpdate(dynamic p0, int p1, ref object p2, dynamic p3) { }
        public dynamic ServerObjectId { get; set; }
        public dynamic ParentId { get; set; }
        public dynamic RollbackManager { get; set; }
        public bool IsLoaded { get; set; }
        public void OnLoadDataComplete(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle p0) { }
        public void UpdateObjectType(dynamic p0) { }
        public bool IsResourceObject { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public bool FeatureIsBright { get; set; }
        public void SetOid(dynamic p0) { }
        public void SetParentsAfterDeserialization() { }
        public dynamic _session { get; set; }
        public void SetSessionInstance(dynamic p0) { }
    }
    public partial class LeadWraparound : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool FeatureIsBright { get; set; }
        public double NotchWidth { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double SizeTolY { get; set; }
        public double SizeTolX { get; set; }
        public int Reflectivity { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
    }
    public partial class Line : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Topology { get; set; }
        public dynamic GenericDevicesInLine { get; set; }
        public dynamic PrintersInLine { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic BoardWidthRestriction { get; set; }
        public dynamic ProcessAttributes { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic StationInLines { get; set; }
        public dynamic LineHandlingOptions_Int { get; set; }
        public dynamic StationInLineOptions_Int { get; set; }
    }
    public partial class LinearFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder
    {
        public int Type { get; set; }
        public dynamic LinearReserves { get; set; }
        public dynamic Species_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool Fixed { get; set; }
        public int StartTrack { get; set; }
        public int OID { get; set; }
    }
    public partial class LinearFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType
    {
        public dynamic LinearFixedReserves { get; set; }
        public dynamic AllowedLinearReserveTypes { get; set; }
        public dynamic ReserveLocations { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public double ValidReserveWidth { get; set; }
        public double OffsetTrayTeachingToolY { get; set; }
        public int ReserveResources { get; set; }
        public int OID { get; set; }
    }
    public partial class LinearFixedReserve : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic SessionInstance { get; set; }
        public dynamic ServerObjectId { get; set; }
        public dynamic ParentId { get; set; }
        public int OID { get; set; }
        public dynamic DefaultPickupOffset { get; set; }
        public dynamic Fiducials { get; set; }
        public dynamic TypeRef { get; set; }
        public void SetAsResourceObject() { }
        public global::System.Drawing.Color Color { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int HeadWaitTime { get; set; }
        public int CycleTime { get; set; }
        public bool ComponentIsFixed { get; set; }
        public int ID { get; set; }
        public dynamic LockObject { get; set; }
        public void AddToServerObjectSubObjectCache(dynamic p0) { }
        public void SetParent(dynamic p0, bool p1) { }
        public bool IsLoaded { get; set; }
        public bool IsResourceObject { get; set; }
    }
    public partial class LinearReserve : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int ID { get; set; }
        public int OID { get; set; }
    }
    public partial class LinearReserveType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PickUpPlaceYRules_Int { get; set; }
        public dynamic Receptacle { get; set; }
        public dynamic ReceptacleLocations { get; set; }
        public dynamic PickUpPlaceX_Int { get; set; }
        public int DefaultFeederSpeedProfile { get; set; }
        public bool ConsiderComponentHeight { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int HeadWaitTime { get; set; }
        public int CycleTime { get; set; }
        public dynamic PickUpPlaceY_Int { get; set; }
        public dynamic Species_Int { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public int ReserveWidth { get; set; }
        public int OID { get; set; }
        public dynamic FeederSpeedProfiles { get; set; }
    }
    public partial class LineControlData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ConnectionInformation { get; set; }
        public dynamic NextManufacturedData { get; set; }
        public dynamic DownloadData { get; set; }
        public int OID { get; set; }
    }
    public partial class LineDevice : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int GenericDeviceInLineRef { get; set; }
        public int PrinterInLineRef { get; set; }
        public int StationInLineRef { get; set; }
        public dynamic ConveyorLaneAssignments { get; set; }
        public int DeviceInLineSpecies_Int { get; set; }
        public int GenericDeviceInLineRef_ServerOID { get; set; }
        public int PrinterInLineRef_ServerOID { get; set; }
        public int StationInLineRef_ServerOID { get; set; }
    }
    public partial class LineSection : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic LineSlots { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int OID { get; set; }
    }
    public partial class LineSlot : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic LineDevices { get; set; }
        public int OID { get; set; }
    }
    public partial class LineTopology : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic LineSections { get; set; }
    }
    public partial class Location : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic StaticNozzleChangers2 { get; set; }
        public dynamic StaticAttachableHeads { get; set; }
        public dynamic StaticNozzleChangers { get; set; }
        public dynamic StaticCameras { get; set; }
        public dynamic StaticTables { get; set; }
        public bool SupportsTableDeconfiguration { get; set; }
        public dynamic LocationType_Int { get; set; }
        public int SubID { get; set; }
        public int MCLocationID { get; set; }
        public static dynamic FrontLeft { get; set; }
    }
    public partial class LocationPcbCycle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic NozzleOnSegments { get; set; }
        public dynamic PcbTransportMode { get; set; }
        public int SequenceOrder { get; set; }
        public int BuildTime { get; set; }
        public int PCBCycle { get; set; }
        public int LocationNumber { get; set; }
        public string StationName { get; set; }
    }
    public partial class MachineNozzleAcceleration : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic NozzleAcceleration { get; set; }
        public bool UseMaxStar { get; set; }
        public bool UseMaxDP { get; set; }
        public bool UseMaxZDown { get; set; }
        public bool UseMaxZUp { get; set; }
        public bool UseMaxY { get; set; }
        public bool UseMaxX { get; set; }
    }
    public partial class MatrixTrayFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder
    {
        public int Type { get; set; }
        public dynamic Tower2Carriers { get; set; }
        public dynamic Tower1Carriers { get; set; }
        public dynamic Species_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool Fixed { get; set; }
        public int StartTrack { get; set; }
        public bool MultipleTraysPerLevel { get; set; }
        public double AccelerationY { get; set; }
        public double AccelerationZ { get; set; }
        public int OID { get; set; }
    }
    public partial class MatrixTrayFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType
    {
        public dynamic Tower2CarrierTypes { get; set; }
        public dynamic Tower1CarrierTypes { get; set; }
        public dynamic Fiducials { get; set; }
        public double MaxComponentAndTrayHeight { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public double CarrierTravelDistanceY2 { get; set; }
        public double CarrierTravelDistanceY { get; set; }
        public double VelocityZ2 { get; set; }
        public double VelocityY2 { get; set; }
        public bool SupportsIdenticalTowerSetup { get; set; }
        public double VelocityZ { get; set; }
        public double VelocityY { get; set; }
        public int MaxCarriersPerBoxCount2 { get; set; }
        public int MaxCarriersCount2 { get; set; }
        public int ChangeTimeOneCarrier2 { get; set; }
        public double UsableCarrierHeadRoom2 { get; set; }
        public double DistanceCarrierToCarrier2 { get; set; }
        public double DefaultZAcceleration2 { get; set; }
        public double DefaultYAcceleration2 { get; set; }
        public double CarrierOffsetZ2 { get; set; }
        public double CarrierOffsetY2 { get; set; }
        public double CarrierOffsetX2 { get; set; }
        public double CarrierOffsetZ1 { get; set; }
        public double CarrierOffsetY1 { get; set; }
        public double CarrierOffsetX1 { get; set; }
        public double UsableCarrierHeadRoom { get; set; }
        public double DistanceCarrierToCarrier { get; set; }
        public double DefaultZAcceleration { get; set; }
        public double DefaultYAcceleration { get; set; }
        public int TowerCount { get; set; }
        public int ChangeTimeOneCarrier { get; set; }
        public int MaxCarriersPerBoxCount { get; set; }
        public int MaxCarriersCount { get; set; }
        public int OID { get; set; }
    }
    public partial class MTCAcceleration : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double MaxCarrierZAccel { get; set; }
        public double MaxCarrierYAccel { get; set; }
        public int OID { get; set; }
    }
    public partial class MultiLineJob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic ReferencedFolders { get; set; }
        public dynamic ReferencedObjects { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic OptimizerStream { get; set; }
    }
    public partial class NextManufacturedBoardArrayData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int BoardSideProduced_Int { get; set; }
        public string BoardDisplayPath { get; set; }
        public int OID { get; set; }
    }
    public partial class NextManufacturedData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData NextManufacturedJobData { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData NextManufacturedProdScheduleData2 { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData NextManufacturedProdScheduleData { get; set; }
        public int OID { get; set; }
    }
    public partial class NextManufacturedJobData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic NextManufacturedJobDataCol { get; set; }
        public string JobDisplayPath { get; set; }
    }
    public partial class NextManufacturedProductionScheduleData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic NextManufacturedRecipes { get; set; }
        public string ProductionScheduleDisplayPath { get; set; }
    }
    public partial class NextManufacturedRecipeDataJob : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Board2Array { get; set; }
        public dynamic BoardArray { get; set; }
        public string SetupDisplayPath { get; set; }
        public int ReasonForRecipeSelection { get; set; }
        public string RecipeDisplayPath { get; set; }
        public int OID { get; set; }
    }
    public partial class NextManufacturedRecipeDataPS : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic _aid { get; set; }
        public dynamic SessionInstance { get; set; }
        public dynamic Board2Array { get; set; }
        public bool IsResourceObject { get; set; }
        public dynamic BoardArray { get; set; }
        public string SetupDisplayPath { get; set; }
        public int ReasonForRecipeSelection { get; set; }
        public string ProductionScheduleElementID { get; set; }
        public string RecipeDisplayPath { get; set; }
    }
    public partial class Nozzle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Type { get; set; }
        public int OID { get; set; }
    }
    public partial class NozzleAcceleration : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double ReducedYAccel { get; set; }
        public double ReducedStarAccel { get; set; }
        public double ReducedDPDAccel { get; set; }
        public double ReducedZAccelDown { get; set; }
        public double ReducedZAccelUp { get; set; }
        public double ReducedXAccel { get; set; }
        public int OID { get; set; }
    }
    public partial class NozzleCameraRel : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ObjectType { get; set; }
        public int OID { get; set; }
        public bool IsNamedObject { get; set; }
        public bool IsResourceObject { get; set; }
        public dynamic Cameras_CR { get; set; }
        public dynamic Cameras { get; set; }
        public dynamic NozzleAccelerations { get; set; }
    }
    public partial class NozzleChanger : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ServerObjectId { get; set; }
        public dynamic ParentId { get; set; }
        public int OID { get; set; }
        public dynamic AdjustableNozzleMagazines { get; set; }
        public bool Frozen { get; set; }
        public bool NozzlePerReceptacle { get; set; }
        public dynamic StaticNozzleChanger { get; set; }
        public void AddToServerObjectSubObjectCache(dynamic p0) { }
        public void SetParent(dynamic p0, bool p1) { }
    }
    public partial class NozzleChangerPosition : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public int SubID { get; set; }
    }
    public partial class NozzleChangerType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic MagazineLocationOffsets { get; set; }
        public dynamic AllowedNozzleMagazineTypes { get; set; }
        public dynamic DrawPoints { get; set; }
        public dynamic NozzleMagazines { get; set; }
        public int StationDeviceId { get; set; }
        public bool FixedMagazineConfiguration { get; set; }
        public bool NozzlePerReceptacle { get; set; }
        public int PossibleNozzleSort { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public int SysTypeTime { get; set; }
        public int HeadWaitTime { get; set; }
        public dynamic ID_Int { get; set; }
        public static dynamic Undefined { get; set; }
    }
    public partial class NozzleCrossSection : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int SeparationNumber { get; set; }
        public double OuterLength { get; set; }
        public double OuterWidth { get; set; }
        public double InnerLength { get; set; }
        public double InnerWidth { get; set; }
        public int Shape_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class NozzleLocation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int NozzleType { get; set; }
        public bool Fixed { get; set; }
        public int OID { get; set; }
    }
    public partial class NozzleMagazine : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type { get; set; }
        public int MagazineNumberOnStation { get; set; }
    }
    public partial class NozzleMagazineType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ReceptacleNCs { get; set; }
        public dynamic DrawPoints { get; set; }
        public dynamic Fiducial { get; set; }
        public int MCNumber { get; set; }
        public bool NozzlePerReceptacle { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public dynamic NozzleSort_Int { get; set; }
    }
    public partial class NozzleOnSegment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int SequenceOrder { get; set; }
        public int SegmentNumber { get; set; }
        public int NozzleType { get; set; }
    }
    public partial class NozzleType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings AdvancedSettings { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic InterferingOutline { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic CrossSection { get; set; }
        public bool RejectPossible { get; set; }
        public dynamic NozzleMeasureModeHeight_Int { get; set; }
        public dynamic NozzleMeasureModeVacuum_Int { get; set; }
        public double NominalHeight { get; set; }
        public bool IsMechanicalGripper { get; set; }
        public bool HasAdvancedSettings { get; set; }
        public bool Supports03015 { get; set; }
        public int ScanId { get; set; }
        public bool IdScan { get; set; }
        public dynamic RotationSymetryAxisAngle_Int { get; set; }
        public double DpMomentOfInertia { get; set; }
        public double ComponentAdhesionCoefficient { get; set; }
        public double Mass { get; set; }
        public bool Supports01005 { get; set; }
        public bool ForceContactlessPickup { get; set; }
        public bool IsLowForce { get; set; }
        public bool CanHandleSmallForces { get; set; }
        public double RealHeight { get; set; }
        public double MaxDiameter { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public bool Supports0201 { get; set; }
        public int VacTolDirty { get; set; }
        public int VacTolLeaky { get; set; }
        public int NonCubicVac { get; set; }
        public int CubicVac { get; set; }
        public int MinVacDiff { get; set; }
        public int MaxVacOpen { get; set; }
        public int MCNumber { get; set; }
        public double VacuumCrossSection { get; set; }
        public double FlatDiameter { get; set; }
        public double ConcaveWidth { get; set; }
        public double ConcaveDiameter { get; set; }
        public bool Concave { get; set; }
        public dynamic Material_Int { get; set; }
        public global::System.Drawing.Color SortRingColor { get; set; }
        public global::System.Drawing.Color TypeRingColor { get; set; }
        public dynamic Sort_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class OptimizationLinks : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic LocationPcbCycles { get; set; }
        public global::System.Collections.Generic.List<PickupLink> PickupLinks { get; set; }
        public global::System.Collections.Generic.List<FiducialLink> FiducialLinks { get; set; }
        public global::System.Collections.Generic.List<PlacementLink> PlacementLinks { get; set; }
        public global::System.Collections.Generic.List<PanelLink> PanelLinks { get; set; }
    }
    /// <summary>Optimizer links of a recipe: their common values only.</summary>
    public partial class PanelLink : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class PlacementLink : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class PickupLink : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class OptimizerData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic RecipesLastOptimized_CR { get; set; }
        public int OID { get; set; }
    }
    public partial class Option : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int SubID { get; set; }
        public int StationOptions { get; set; }
        public int OptionID { get; set; }
        public int OID { get; set; }
    }
    public partial class OptRestrictionRule : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionObjectBase RestrictionObjectExt { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionTargetBase RestrictionTargetExt { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionTargetBase OptRestrictionTarget { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IRestrictionObjectBase OptRestrictionObject { get; set; }
        public int RuleNoRef { get; set; }
        public int SubTarget_Int { get; set; }
        public int ActionBind_Int { get; set; }
        public int RestrictionObjectExtRef { get; set; }
        public int OptRestrictionObjectRef { get; set; }
    }
    public partial class OptRestrictions : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic OptRestrictionRules { get; set; }
    }
    public partial class Panel : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int PlacementList { get; set; }
        public dynamic HeightMeasurementPoints { get; set; }
        public dynamic PolygonPoints { get; set; }
        public dynamic FiducialList { get; set; }
        public dynamic ChildPanels { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public bool CountAsAssembledPCB { get; set; }
        public int CorrectionMethod_Int { get; set; }
        public int TransparencyLevel { get; set; }
        public bool Transparent { get; set; }
        public double Height { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public int CoordSys_Int { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public int OID { get; set; }
        public bool Trace { get; set; }
        public dynamic CoordSys { get; set; }
    }
    public partial class PanelMatrix : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PanelNames_CR { get; set; }
        public dynamic OmittedPanels_CR { get; set; }
        public dynamic PanelInkSpotReferences_CR { get; set; }
        public dynamic Panel { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int DuplicateId { get; set; }
        public int OriginalPanelPosY { get; set; }
        public int OriginalPanelPosX { get; set; }
        public int Columns { get; set; }
        public int Rows { get; set; }
        public int OID { get; set; }
        public dynamic PanelBarcodeFiducialReferences_CR { get; set; }
    }
    public partial class PatternFeature : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public void SetVersionAndUpdate(dynamic p0, int p1, ref double p2, double p3) { }
        public dynamic Edgels { get; set; }
        public double PointPairDistance { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int OID { get; set; }
    }
    public partial class PatternFeatureEdgel : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double DrawLineLength { get; set; }
        public double DrawLineWidth { get; set; }
        public string VisionInternalProperties { get; set; }
        public double Angle { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
    }
    public partial class PickupLocation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
    }
    public partial class PickupOffset : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Angle { get; set; }
        public double ComponentLocationZ { get; set; }
        public double ComponentLocationY { get; set; }
        public double ComponentLocationX { get; set; }
        public double PackAngleTolerance { get; set; }
        public double PackYTolerance { get; set; }
        public double PackXTolerance { get; set; }
        public int OID { get; set; }
    }
    public partial class PlacementList : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic VariantInformation { get; set; }
        public dynamic Precedences { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic ComponentPlacements { get; set; }
        public int OID { get; set; }
    }
    public partial class PlacementOffset : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Angle { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public int OID { get; set; }
    }
    public partial class PlacementPositionInspection : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic CameraBlobs_Int { get; set; }
        public bool Omit { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int OID { get; set; }
    }
    public partial class PlacementRangeLimit : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double TrailingEdgeOffset { get; set; }
        public double LeadingEdgeOffset { get; set; }
    }
    public partial class PlacingArea : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic CoveyorTypeSpecificDefaultStopperPositionOffsets { get; set; }
        public dynamic PlacementRangeLimits { get; set; }
        public dynamic Gantrys { get; set; }
        public dynamic StopEdges { get; set; }
        public double StaticInterferingEdgeZ { get; set; }
        public int MaxStopEdgeCount { get; set; }
        public bool FixedStopEdges { get; set; }
        public int SubID { get; set; }
        public int PCBChangingTime { get; set; }
        public int PCBPositionRecognitionGantry { get; set; }
        public int OID { get; set; }
    }
    public partial class PlacingAreaSpecificSupportPinPositionConfig : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic SpecificSupportPinPositionConfigurations { get; set; }
    }
    public partial class Point2d : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Y { get; set; }
        public double X { get; set; }
        public int OID { get; set; }
    }
    public partial class Point3d : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Z { get; set; }
        public double Y { get; set; }
        public double X { get; set; }
        public int OID { get; set; }
    }
    public partial class PolarityMark : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int PolarityMarkType_Int { get; set; }
        public int PolarityMarkSide_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class PolygonPoint : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Y { get; set; }
        public double X { get; set; }
        public int OID { get; set; }
    }
    public partial class Position : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double Angle { get; set; }
        public double Z { get; set; }
        public double Y { get; set; }
        public double X { get; set; }
        public int HandCoordSys_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class Precedence : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic SuccessorComponentPlacement { get; set; }
        public dynamic PredecessorComponentPlacement { get; set; }
        public int PrecedenceType { get; set; }
        public int OID { get; set; }
        public dynamic SuccessorComponentPlacement_ServerOID { get; set; }
        public dynamic PredecessorComponentPlacement_ServerOID { get; set; }
    }
    public partial class Printer : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public string SoftwareVersion { get; set; }
        public bool RecipeDownload { get; set; }
        public bool PrinterRecipeDownload { get; set; }
        public int IPAddress { get; set; }
        public string IPName { get; set; }
    }
    public partial class PrinterInLine : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Printer { get; set; }
        public int ConveyorLaneCount { get; set; }
        public bool InvertedOrientationInLine { get; set; }
    }
    public partial class PrinterSetup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic Line { get; set; }
    }
    public partial class PrinterType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic DrawPoints { get; set; }
        public string DefaultSoftwareVersion { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int OID { get; set; }
    }
    public partial class Privilege : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Security_CR { get; set; }
        public int Type_Int { get; set; }
        public string TypeName { get; set; }
    }
    public partial class ProcessAttribute : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int AttributeType_Int { get; set; }
        public int OID { get; set; }
        public dynamic AttributeType { get; set; }
    }
    public partial class ProcessingFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder
    {
        public int Type { get; set; }
        public dynamic ProcessingDivisions { get; set; }
        public dynamic Species_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool Fixed { get; set; }
        public int StartTrack { get; set; }
        public int OID { get; set; }
    }
    public partial class ProcessingFeederDivision : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision GlueDivisionParameters { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipFluxDivision DipFluxDivisionParameters { get; set; }
        public bool Fixed { get; set; }
    }
    public partial class ProcessingFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType
    {
        public dynamic ProcessingDivisions { get; set; }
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
        public dynamic BaseTypeID_Int { get; set; }
        public double OffsetTrayTeachingToolY { get; set; }
        public int SupportedProcessMaterialSubclasses { get; set; }
        public int OID { get; set; }
    }
    public partial class ProcessMaterial : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public global::System.Drawing.Color Color { get; set; }
    }
    public partial class ProductionData : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic RecipeInformation { get; set; }
        public int OID { get; set; }
    }
    public partial class ProductionDataManager : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ProductionData { get; set; }
        public dynamic LineControlData { get; set; }
        public int OID { get; set; }
        public dynamic OptimizerData { get; set; }
    }
    public partial class ProductionSchedule : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic ProductionScheduleElements { get; set; }
        public dynamic Line { get; set; }
        public dynamic RandomFeederSetupMode_Int { get; set; }
        public int LineControlDownloadSettings { get; set; }
    }
    public partial class ProductionScheduleElement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OptimizedTargetSetup { get; set; }
        public int Recipe { get; set; }
        public dynamic Mode_Int { get; set; }
        public bool MarkedForDelete { get; set; }
        public global::System.DateTime DownloadDateTime { get; set; }
        public dynamic LotSizeCountUnit_Int { get; set; }
        public string OrderID2 { get; set; }
        public string OrderID { get; set; }
        public int PSConveyor_Int { get; set; }
        public int ScheduledLotSize { get; set; }
        public dynamic PSConveyor { get; set; }
    }
    public partial class Receptacle : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::System.Drawing.Color Color { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public int OID { get; set; }
    }
    public partial class ReceptacleMatrix : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Receptacles { get; set; }
        public int OID { get; set; }
    }
    public partial class ReceptacleNC : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public double MaximumNozzleLength { get; set; }
        public int SequenceNumber { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double OuterDiameter { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double InnerDiameter { get; set; }
    }
    public partial class Recipe : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PrinterSetup { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic WaferLevelPackageBoardElements { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation AdditionalOperationInformation { get; set; }
        public dynamic Board2Elements { get; set; }
        public dynamic BoardElements { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic Setup { get; set; }
        public bool CheckIntegrityForAllConveyorLanes { get; set; }
        public int FractionCount { get; set; }
        public int FractionNumber { get; set; }
        public dynamic SpecialHandling_Int { get; set; }
        public dynamic LotSizeCountUnit_Int { get; set; }
        public dynamic SplitTableModeSetting_Int { get; set; }
        public bool EnableProxyMode { get; set; }
        public double AverageUtilization { get; set; }
        public bool GenerateTraceInformation { get; set; }
        public int RecipeCycleTime { get; set; }
        public dynamic ConveyorLane_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class RecipeElement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Recipe { get; set; }
        public int Priority { get; set; }
    }
    public partial class RecipeProductionInfo : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::System.DateTime LastPrinterIntegrityCheckDateTime { get; set; }
        public double LastPrinterIntegrityCheckTimeStamp { get; set; }
        public int LastDownloadTeachMode_Int { get; set; }
        public global::System.DateTime DownloadDateTime { get; set; }
        public global::System.DateTime LastOptimizedDateTime { get; set; }
        public double LastOptimizedTimeStamp { get; set; }
    }
    public partial class RotationSymetricInterpolationPoint : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
    }
    public partial class RotationSymetricOutline : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic InterpolationPoints { get; set; }
        public int OID { get; set; }
    }
    public partial class Scanner : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class ScannerType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int MaxBarcodesLength { get; set; }
        public int MaxBarcodesPerComponents { get; set; }
        public bool VerificationDataRequired { get; set; }
    }
    public partial class SecurityManager : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Privileges { get; set; }
        public dynamic CurrentUser { get; set; }
        public dynamic UserGroups { get; set; }
    }
    public partial class Segment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int NozzleType { get; set; }
        public int SegmentIndex { get; set; }
        public int OID { get; set; }
        public int SegmentPosition { get; set; }
        public int SegmentInfo_Int { get; set; }
        public dynamic SegmentInfo { get; set; }
    }
    public partial class Setup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic StationSetups { get; set; }
        public dynamic Line { get; set; }
        public dynamic WhisperDownTheLineMode_Int { get; set; }
        public dynamic ReuseConcept_Int { get; set; }
        public bool ExternalVirtualInkspotHandling { get; set; }
        public dynamic WhisperDownTheLineModeBarcodes_Int { get; set; }
        public bool WhisperPCBBarcodes { get; set; }
        public bool FixAllNozzles { get; set; }
        public int OID { get; set; }
    }
    public partial class ShuttleLaneSetting : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int FixedRailOrientation_Int { get; set; }
        public double FixedRailPosition { get; set; }
    }
    public partial class SpatialCube : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double CornerZ { get; set; }
        public double CornerY { get; set; }
        public double CornerX { get; set; }
        public double DeltaZ { get; set; }
        public double DeltaY { get; set; }
        public double DeltaX { get; set; }
        public int OID { get; set; }
    }
    public partial class SpecificSupportPinPositionConfig : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool Omit { get; set; }
        public int OID { get; set; }
    }
    public partial class SPIPlacingArea : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ConveyorLaneVacuumToolSetup { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementRangeLimit CustomPlacementRangeLimit { get; set; }
        public dynamic StopEdge { get; set; }
        public int PlacementMode_Int { get; set; }
    }
    public partial class StartEndTrackArea : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int EndTrack { get; set; }
        public int StartTrack { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticAttachableHead : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic HeadPositions { get; set; }
        public dynamic MaxNozzleAcceleration { get; set; }
        public dynamic MinNozzleAcceleration { get; set; }
        public dynamic Type { get; set; }
        public double PCBCameraOffsetX { get; set; }
        public double Angle { get; set; }
        public int StationPositionId { get; set; }
        public double PCBCameraOffsetY { get; set; }
        public int SubID { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
    }
    public partial class StaticCamera : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic Type { get; set; }
        public int SubID { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
    }
    public partial class StaticConveyorLaneType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double SubLaneSeperationDistance { get; set; }
        public int SubLaneCount { get; set; }
        public global::System.Drawing.Color ColorDisabledFixedRail { get; set; }
        public global::System.Drawing.Color ColorFixedRail { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double MaximumPositionLeftRail { get; set; }
        public double MinimumPositionLeftRail { get; set; }
        public double MaximumPositionRightRail { get; set; }
        public double MinimumPositionRightRail { get; set; }
        public int ConveyorLaneId { get; set; }
    }
    public partial class StaticConveyorShuttleOption : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double MaxBoardLength { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticNozzleChanger : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic NozzleChangerPositions { get; set; }
        public dynamic Type { get; set; }
        public int RowNumber { get; set; }
        public int SubID { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
    }
    public partial class StaticPlacementRangeLimit : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double TrailingEdgeOffset { get; set; }
        public double LeadingEdgeOffset { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticSegment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Offset { get; set; }
        public int SegmentId { get; set; }
        public int StaticSegmentInfo_Int { get; set; }
        public bool MatrixArranged { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticStationConveyorSystem : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic OptionalOutputConveyorExtension2 { get; set; }
        public dynamic OptionalInputConveyorExtension2 { get; set; }
        public dynamic AllowedConveyorClearanceSettings { get; set; }
        public dynamic DefaultFixedRailPositions { get; set; }
        public dynamic Offset { get; set; }
        public dynamic ConveyorSystemType { get; set; }
        public int StationDeviceId { get; set; }
        public double MaximumConveyorSpeed { get; set; }
        public double MinimumConveyorSpeed { get; set; }
        public double DefaultConveyorSpeed { get; set; }
        public double MaxBoardLengthStandardTransport { get; set; }
        public int SubId { get; set; }
    }
    public partial class StaticSupportPinPicker : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic TravelRangeSelector_Int { get; set; }
        public dynamic SupportPinModuleType_Int { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticTable : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FeederSetupRuleOverrides_Int { get; set; }
        public dynamic Type { get; set; }
        public dynamic HeadTravelRangeSelector_Int { get; set; }
        public int TablePositionId { get; set; }
        public int NozzleChangerPositionIndex { get; set; }
        public dynamic TableInsert_Int { get; set; }
        public int SubID { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public double Angle { get; set; }
        public int OID { get; set; }
    }
    public partial class StaticVisionSystem : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic Type { get; set; }
        public int SubID { get; set; }
    }
    public partial class Station : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic StaticVisionSystem { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic HardwareConfiguration { get; set; }
        public dynamic Comments_CR { get; set; }
        public bool WhisperDownTheLine { get; set; }
        public dynamic DefaultStationTopologyConfiguration_Int { get; set; }
        public string SoftwareVersion { get; set; }
        public bool OddShapedComponentOption { get; set; }
        public bool EnableAlternativeComponents { get; set; }
        public bool TraceabilitySystem { get; set; }
        public int MaxNumberOfPlacementsPerGantry { get; set; }
        public bool Allow407TraceSOKO { get; set; }
        public double FixedConveyorRailDefaultDistanceOffset { get; set; }
        public int IPAddress { get; set; }
        public string IPName { get; set; }
        public dynamic SkipPCB_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool HasPCBBarcodeReadingSystem { get; set; }
        public bool CanScanComponentBarcodes { get; set; }
        public int OID { get; set; }
    }
    public partial class StationConfigurations : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
    }
    public partial class StationConveyorClearanceSetting : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public double ClearanceZRange { get; set; }
        public double ClearanceZSetting { get; set; }
        public bool IsDiscreteSetting { get; set; }
        public int SubId { get; set; }
    }
    public partial class StationConveyorOperationSetting : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ConveyorMode_Int { get; set; }
        public dynamic ConveyorWideness_Int { get; set; }
        public dynamic FixedRailOrientation_Int { get; set; }
        public int SubId { get; set; }
        public int OID { get; set; }
        public dynamic PlacementMode_Int { get; set; }
    }
    public partial class StationConveyorSystem : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int StaticStationConveyorSystem { get; set; }
        public int OutputConveyorExtension { get; set; }
        public int InputConveyorExtension { get; set; }
        public double OutputConveyorSpeed { get; set; }
        public double InputConveyorSpeed { get; set; }
        public int ConveyorMode_Int { get; set; }
        public int ConveyorWideness_Int { get; set; }
        public int FixedRailOrientation_Int { get; set; }
    }
    public partial class StationConveyorSystemSetup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic FixedRailPositions_CR { get; set; }
        public int PlacementMode_Int { get; set; }
        public double ConveyorClearanceUnderBoard { get; set; }
        public int OID { get; set; }
        public bool IsNamedObject { get; set; }
        public bool IsResourceObject { get; set; }
        public dynamic ObjectType { get; set; }
    }
    public partial class StationInLine : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Station { get; set; }
        public dynamic StationConveyorSystem { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption OutputShuttle { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption InputShuttle { get; set; }
        public bool InvertedOrientationInLine { get; set; }
        public bool EndOfSMEMASynchronization { get; set; }
        public bool DisableManualPCBBarcodeInput { get; set; }
        public int RightBarcodeReaderPosition_Int { get; set; }
        public int LeftBarcodeReaderPosition_Int { get; set; }
        public bool IsConveyorMode { get; set; }
        public int Options { get; set; }
    }
    public partial class StationLocation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public int Table { get; set; }
        public dynamic TableInsert { get; set; }
        public dynamic NozzleChangers { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera HeadMountedComponentCamera { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera StationaryComponentCamera { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera ComponentSensor { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera CoplanCamera { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera FlipChipCamera { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead AttachableHead { get; set; }
    }
    public partial class StationSetup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic StationTopologyConfiguration { get; set; }
        public bool IsSupportPinModuleActive { get; set; }
        public dynamic ArbitrarySetupMode { get; set; }
        public string SoftwareVersion { get; set; }
        public bool HeavyBoardConveyorMode { get; set; }
        public bool OmitStation { get; set; }
        public bool SlowConveyorMode { get; set; }
        public bool WhisperDownTheMachine { get; set; }
        public int BarcodeSystem { get; set; }
        public bool EndOfCluster { get; set; }
        public int PCBCamera { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VisionSystem VisionSystem { get; set; }
        public dynamic StationTopologyConfiguration_Int { get; set; }
        public bool ActivatePeriodicFiducialMeasurement { get; set; }
        public dynamic PrePickMode_Int { get; set; }
        public dynamic PlacementDistributionMode_Int { get; set; }
        public dynamic ArbitrarySetupMode_Int { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup StationConveyorSystemSetup { get; set; }
        public dynamic PlacingAreas { get; set; }
        public dynamic StationLocations { get; set; }
        public int OID { get; set; }
    }
    public partial class StationType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic OptionalOutputConveyorShuttle { get; set; }
        public dynamic OptionalInputConveyorShuttle { get; set; }
        public dynamic StaticConveyorSystems { get; set; }
        public dynamic StaticHardwareConfigurations { get; set; }
        public dynamic HTMData { get; set; }
        public dynamic VisionAnalysisTypeHardwareFactors { get; set; }
        public dynamic BarcodeSystems { get; set; }
        public dynamic StaticVisionSystems { get; set; }
        public dynamic DrawPoints { get; set; }
        public dynamic Options { get; set; }
        public dynamic PlacingAreas { get; set; }
        public bool SupportsSetupwiseStationTopologySelection { get; set; }
        public dynamic DefaultStationTopologyConfiguration_Int { get; set; }
        public string DefaultStationSoftwareVersion { get; set; }
        public double OffsetMachineOriginToZeroPointY { get; set; }
        public double OffsetMachineOriginToZeroPointX { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int OID { get; set; }
        public dynamic VersionDependentAllowedFeederTypes { get; set; }
        public dynamic VersionDependentVelocityProfiles { get; set; }
    }
    public partial class StopEdge : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic StopperInfos { get; set; }
        public int SubID { get; set; }
        public int OID { get; set; }
    }
    public partial class StopperInfo : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool ReverseStopper { get; set; }
        public bool IsActive { get; set; }
        public double PositionX { get; set; }
    }
    public partial class StreamWrapper : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class SupportPinList : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic SupportPinPositions { get; set; }
        public dynamic Comments_CR { get; set; }
    }
    public partial class SupportPinPosition : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int PinType { get; set; }
        public bool Required { get; set; }
        public double RadiusTolerance { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class SupportPinType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic RotationSymetricalOutline { get; set; }
        public dynamic Comments_CR { get; set; }
        public int StationDeviceId { get; set; }
        public double MinimumRadiusAccuracy { get; set; }
        public double DefaultRadiusTolerance { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
    }
    public partial class Table : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool AllowRandomSetupDuringOnlinePreparation { get; set; }
        public dynamic Type { get; set; }
        public dynamic ExternalLinks { get; set; }
        public dynamic TrackInformations { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic TrackAreas { get; set; }
        public int SplitLevel { get; set; }
        public bool Frozen { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class TableInsert : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
    }
    public partial class TableLocation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int StationDeviceId { get; set; }
        public bool FixedAssembled { get; set; }
        public dynamic SubType_Int { get; set; }
        public int EndTrack { get; set; }
        public int StartTrack { get; set; }
        public dynamic MCTableType_Int { get; set; }
        public dynamic Number_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class TableType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic AllowedFeederTypes_Int { get; set; }
        public dynamic DrawPoints { get; set; }
        public dynamic TableLocations { get; set; }
        public bool FixedAssembled { get; set; }
        public double OffsetPinToTrackEdge { get; set; }
        public int TrackPinOffset { get; set; }
        public int MinimumFeederTrackStep { get; set; }
        public bool SupportsSplitTableMode { get; set; }
        public int StationDeviceId { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public dynamic SupportedFeederGeneration_Int { get; set; }
        public double OffsetPinOneY { get; set; }
        public double OffsetPinOneX { get; set; }
        public double OffsetZeroPointZ { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeZ { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public dynamic ID_Int { get; set; }
        public int TrackCount { get; set; }
        public int DefaultFeederTracks { get; set; }
        public double PinWidth { get; set; }
        public static dynamic Undefined { get; set; }
    }
    public partial class TapeFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder
    {
        public int Type { get; set; }
        public dynamic TapeReserves { get; set; }
        public dynamic Species_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool Fixed { get; set; }
        public int StartTrack { get; set; }
        public int OID { get; set; }
    }
    public partial class TapeFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType
    {
        public dynamic TapeFixedReserves { get; set; }
        public dynamic ReserveLocations { get; set; }
        public dynamic Fiducials { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public double OffsetTrayTeachingToolY { get; set; }
        public int OID { get; set; }
    }
    public partial class TapeFixedReserve : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int OID { get; set; }
        public dynamic ObjectTypeName { get; set; }
        public dynamic SessionInstance { get; set; }
        public dynamic TypeRef { get; set; }
        public dynamic DefaultPickupOffset { get; set; }
        public dynamic Fiducials { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int HeadWaitTime { get; set; }
        public int CycleTime { get; set; }
        public bool ComponentIsFixed { get; set; }
        public int ID { get; set; }
    }
    public partial class TapeFixedReserveType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic PickUpPlaceYRules_Int { get; set; }
        public dynamic ReceptacleMatrix { get; set; }
        public dynamic PickUpPlaceX_Int { get; set; }
        public int DefaultFeederSpeedProfile { get; set; }
        public bool ConsiderComponentHeight { get; set; }
        public global::System.Drawing.Color Color { get; set; }
        public double OffsetZeroPointY { get; set; }
        public double OffsetZeroPointX { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int HeadWaitTime { get; set; }
        public int CycleTime { get; set; }
        public dynamic PickUpPlaceY_Int { get; set; }
        public dynamic Species_Int { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public int OID { get; set; }
        public dynamic FeederSpeedProfiles { get; set; }
    }
    public partial class TapeReserve : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int TapePitch { get; set; }
    }
    public partial class TrackArea : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder Feeder { get; set; }
        public bool Blocked { get; set; }
        public dynamic Species_Int { get; set; }
        public double TrackLength { get; set; }
        public double TrackWidth { get; set; }
        public bool Loaded { get; set; }
        public int EndTrack { get; set; }
        public int StartTrack { get; set; }
        public int OID { get; set; }
    }
    public partial class TrackInformation : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public bool Frozen { get; set; }
        public int OID { get; set; }
    }
    public partial class TrayFeeder : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder
    {
        public int Type { get; set; }
        public dynamic Carriers { get; set; }
        public dynamic Species_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public bool Fixed { get; set; }
        public int StartTrack { get; set; }
        public double CarrierOffsetY { get; set; }
        public double CarrierOffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class TrayFeederAssignment : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Orientation_Int { get; set; }
        public double OffsetZ { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int OID { get; set; }
    }
    public partial class TrayFeederType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType
    {
        public dynamic CarrierTypes { get; set; }
        public dynamic Fiducials { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public double CarrierOffsetZ { get; set; }
        public double CarrierOffsetY { get; set; }
        public double CarrierOffsetX { get; set; }
        public int CarrierCount { get; set; }
        public double CarrierOffsetZeroPointY { get; set; }
        public double CarrierOffsetZeroPointX { get; set; }
        public double CarrierSizeX { get; set; }
        public double CarrierSizeY { get; set; }
        public global::System.Drawing.Color ColorCarrier { get; set; }
        public double OffsetTrayTeachingToolY { get; set; }
        public int ChangeTimeOneCarrier { get; set; }
        public int CarrierYTime { get; set; }
        public int OID { get; set; }
    }
    public partial class TrayReserve : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int Type { get; set; }
        public double OffsetY { get; set; }
        public double OffsetX { get; set; }
        public int ID { get; set; }
    }
    public partial class TrayReserveType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic AssignedTrayFeederTypes { get; set; }
        public dynamic DefaultFeederType { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic ReceptacleMatrix { get; set; }
        public dynamic Fiducials { get; set; }
        public int MIndexFirstReceptacle { get; set; }
        public int NIndexFirstReceptacle { get; set; }
        public double OverallHeight { get; set; }
        public bool IncompleteTrayDescription { get; set; }
        public dynamic BaseTypeID_Int { get; set; }
        public bool AsymmetricMargins { get; set; }
        public dynamic AsymmetricDefaultMarginY_Int { get; set; }
        public dynamic AsymmetricDefaultMarginX_Int { get; set; }
        public double FirstReceptacleLocationY { get; set; }
        public double FirstReceptacleLocationX { get; set; }
        public dynamic UsersFirstReceptacle_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class User : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Password { get; set; }
        public int OID { get; set; }
    }
    public partial class UserGroup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Users_CR { get; set; }
        public dynamic Users { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
    }
    public partial class VacuumToolSettings : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type { get; set; }
        public int OID { get; set; }
    }
    public partial class VacuumToolSetup : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic Type { get; set; }
    }
    public partial class VacuumToolType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ExternalLinks { get; set; }
        public dynamic Comments_CR { get; set; }
        public dynamic VerificationBarcode { get; set; }
        public double SizeY { get; set; }
        public double SizeX { get; set; }
        public int OID { get; set; }
    }
    public partial class ValidHeadOption : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ValidNozzleTypes { get; set; }
        public int AttachableHeadType { get; set; }
        public double AngleConsumptionOnStarAxis { get; set; }
        public int HeadOperationMode_Int { get; set; }
        public int OID { get; set; }
    }
    public partial class ValidNozzleType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int NozzleType { get; set; }
    }
    public partial class ValidPlacementOption : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic ValidHeadOptions { get; set; }
        public int OID { get; set; }
    }
    public partial class VelocityProfile : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string Description { get; set; }
        public double AdditionalTime { get; set; }
        public int IndexNumber { get; set; }
        public int OID { get; set; }
    }
    public partial class VerificationAttribute : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public string Value { get; set; }
        public int OID { get; set; }
    }
    public partial class VisionDataManager : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public dynamic BlobContainers { get; set; }
    }
    public partial class VisionSystem : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int StaticVisionSystem { get; set; }
        public int OID { get; set; }
    }
    public partial class VisionSystemType : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public static dynamic Undefined { get; set; }
        public static dynamic SiplaceVision { get; set; }
        public dynamic SupportedCameraTypes_Int { get; set; }
        public int VisionCapabilities { get; set; }
        public dynamic VisionSysType_Int { get; set; }
    }
    public partial class WaferLevelPackageBoardElement : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase
    {
        public int GridBoard { get; set; }
        public double MoldingFactorDenominatorY { get; set; }
        public double MoldingFactorNumeratorY { get; set; }
        public double MoldingFactorDenominatorX { get; set; }
        public double MoldingFactorNumeratorX { get; set; }
        public double MoldingCenterOffsetY { get; set; }
        public double MoldingCenterOffsetX { get; set; }
        public double ExplicitOffsetY { get; set; }
        public double ExplicitOffsetX { get; set; }
        public int BoardOrientation_Int { get; set; }
        public int OID { get; set; }
    }
}
