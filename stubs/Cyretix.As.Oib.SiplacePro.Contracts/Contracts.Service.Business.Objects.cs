namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAdditionalOperationInformation
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidPlacementOptionsClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ValidPlacementOptionsRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidPlacementOptionsAdd(dynamic p0, dynamic p1, dynamic p2, int p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAdjustableNozzleMagazine
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void NozzlesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void NozzlesRemove(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void NozzlesAdd(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdjustableNozzleMagazine p0);
        [global::System.ServiceModel.OperationContract] bool SwapMagazines(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool CanSwap(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void PutNozzleType(int p0, int p1, int p2, int? p3, int? p4);
        [global::System.ServiceModel.OperationContract] bool get_Invalid(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_FixedEmpty(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_AssignedNozzleToMagazine(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_AssignedNozzleToMagazineRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType get_AssignedNozzleToMagazineNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_NozzleSortList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_MagazineType(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_MagazineType(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_MagazineTray(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1, int p2, int p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAdvancedNozzleSettings
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AdvancedComponentSensorSettings(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_DeactivateExternalAirBlastRemoval(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_DeactivateMechanicalCentering(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OverwriteComponentPlaceWaitingTime(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OverwriteComponentPickupWaitingTime(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OverwriteComponentPresenceCheckMode(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OverwriteComponentAbsenceCheckMode(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ReferenceRunAngleDegrees(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_ReferenceRunAngleDegrees(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_HasAdvancedComponentSensorSettings(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentPlaceWaitingTime(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentPickupWaitingTime(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentAbsenceCheckMode(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentPresenceCheckMode(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DisableAutomaticNozzleChange(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedDurationPlaceDown(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ReferenceRunAngle(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DeltaZHeight(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAlternativeComponent
    {
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_DefaultTrayReserveTypeName(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ComponentShape(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape get_ComponentShapeNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TeachPosition(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementOffset(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Component(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponent Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAlternativeComponentShapeDefinitions
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool CheckIfNewSelectionRuleIsUnique_Int(dynamic p0, dynamic p1, dynamic p2, int p3, string p4, out global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape p5);
        [global::System.ServiceModel.OperationContract] bool RemoveSelectionRule_Int(dynamic p0, dynamic p1, dynamic p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule AddSelectionRule_Int(dynamic p0, dynamic p1, dynamic p2, int? p3, int p4, string p5);
        [global::System.ServiceModel.OperationContract] bool RemoveAlternative(dynamic p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool AddAlternative2_Int(dynamic p0, dynamic p1, dynamic p2, int? p3, int p4, string p5);
        [global::System.ServiceModel.OperationContract] bool AddAlternative(dynamic p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_UseAlternatives(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_AlternativeSelectionMode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentShapesClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentShapesRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentShapesAdd(dynamic p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAlternativeComponentShapeDescription
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SelectionRulesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void SelectionRulesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void SelectionRulesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SelectionRulesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SelectionRulesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeDescription Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAlternativeComponentShapeSelectionRule
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_TagTranslation(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Value(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Tag_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAttachableHead
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void InitSegments(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void GetTravelRangeSelectors_Int(int p0, int p1, int p2, out int p3, out int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube GetTravelRangeCube(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_IsAnySegmentFixed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsOmit(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OmitHead(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_HeadPositionIndex(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StaticAttachableHead(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticAttachableHeadRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead get_StaticAttachableHeadNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SegmentsMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void SegmentsSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void SegmentsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SegmentsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SegmentsAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IAttachableHeadType
    {
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBarcode
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetFilterInvalidAt(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetFilterValidAt(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetFilterAt(int p0, int p1, int p2, int p3, string p4);
        [global::System.ServiceModel.OperationContract] void GetIfCharUsed(int p0, int p1, int p2, int p3, out string p4);
        [global::System.ServiceModel.OperationContract] void SetValidName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeString(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeRangeEnd(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Filter(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBillOfMaterialsFormat
    {
        [global::System.ServiceModel.OperationContract] void set_UseTwoDotsAsRefDesignatorRangeDesignator(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseTwoDotsAsRefDesignatorRangeDesignator(int p0);
        [global::System.ServiceModel.OperationContract] void set_UseDashAsRefDesignatorRangeDesignator(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseDashAsRefDesignatorRangeDesignator(int p0);
        [global::System.ServiceModel.OperationContract] void set_UseTwoDotsAsComponentNameRangeDesignator(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseTwoDotsAsComponentNameRangeDesignator(int p0);
        [global::System.ServiceModel.OperationContract] void set_UseDashAsComponentNameRangeDesignator(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseDashAsComponentNameRangeDesignator(int p0);
        [global::System.ServiceModel.OperationContract] void set_ListDelimiter(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_FieldDelimiter(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_MappingRules(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_MappingRulesRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeTargetFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeSourceFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentTargetFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentSourceFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentNameRangeIndicator(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_RefDesignatorRangeIndicator(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_MappingColumnIndex(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeColumnIndex(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentColumnIndex(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_RefDesignatorColumnIndex(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TreatConsecutiveDelimitersAsOne(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BillOfMaterialsFormat LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBlob
    {
        [global::System.ServiceModel.OperationContract] void set_String(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_String(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] void set_DefaultApplication(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CustomVersion(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CustomFormat(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_Type_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BaseTypeID_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_StreamIO(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_StreamIO(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Blob LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBoard
    {
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyPanelInkspotPresent(int p0);
        [global::System.ServiceModel.OperationContract] void set_EnforcedFiducialCount_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_RequiresPCBBarcodeForTraceability(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RequiresTraceInformation(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_UsePanelOffsetForInkspots(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_IsWorkHoldingDevice(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_AllowReducedFiducialMeasurementSteps(int p0, bool p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBoardDIB
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardDIB Create();
        [global::System.ServiceModel.OperationContract] void set_OriginalFileName(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ImageOffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ImageOffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Rotate(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ScaleY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ScaleX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ShearY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ShearX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_XMLBoardDIBParams(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Blob(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BlobRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardDIB Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardDIB p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBoardElement
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool get_HasAssembledPCBMarkers(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] int get_AssembledPCBCount(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_AssembledPCBCountString(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_SubLaneId_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_YDimension(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_XDimension(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_OffsetZ(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_OffsetY(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_OffsetX(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_BoardElementOffsetMode_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ExplicitOffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ExplicitOffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ExplicitOffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_BoardOrientation_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardSideProduced_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Board(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BoardRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void PlacingAreaSpecificConfigurationsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void PlacingAreaSpecificConfigurationsRemove(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void PlacingAreaSpecificConfigurationsAdd(int p0, dynamic p1, dynamic p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardElement Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardElement p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBoardSide
    {
        [global::System.ServiceModel.OperationContract] bool get_IsBoardSideHeavy(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_IsBoardSideHeavy(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void VacuumToolListMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void VacuumToolListSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void VacuumToolListClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void VacuumToolListRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void VacuumToolListAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void BarcodesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BarcodesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BarcodesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void BarcodesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void BarcodesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ChildPanelsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Standoff(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CoordSys_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_IsRigidBodyPositionCorrection(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic get_IsRigidBodyPositionCorrection(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_TotalPanelCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducial(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialRef(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement get_BarcodeFiducialNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic get_SubPanelCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_BoardSideType_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InkSpot(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_InkSpotRef(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement get_InkSpotNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InkSpotName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic get_InkSpotName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_InkSpotNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Mirrored(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Mirrored(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_EnforceMeasureOfHeightMeasurementPoints(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeLocatedOnTheOtherSide(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialMeasurementExpirationTime(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardWeightClass_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CountAsAssembledPCB(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ProductionSequence_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CorrectionMethod_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_GroupGuid(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ProductGroupName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_BoardGrouping(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentShortageTracking(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_WarpageMaximum(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void ChildPanelsRemove(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void ChildPanelsAdd(int p0, int p1, int p2, string p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardSide Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardSide p0);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void set_WarpageMode(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SupportPinList(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_SupportPinListRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_UseExtendedFiducialSet(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_InterferingEdgeZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_GlobalDetectionInkSpotRef(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_DefaultBoardOrientation_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Transparent(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_GlobalInkSpotRef(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_PrintRearLimit(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PrintFrontLimit(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] bool IsComponentPlacementOnSide(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool IsPanelInkSpot(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix CreateSubPanel(int p0, int p1, int p2, double p3, double p4, double p5, double p6);
        [global::System.ServiceModel.OperationContract] int CalculateCountOfRepresentativePanels(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement AddNewDetectionInkspot(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool IsLeftCoordSys(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool IsBoardSideEmpty(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement AddNewGlobalInkspot(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement AddNewInkspot(int p0, int p1, int p2, int? p3, string p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement AddNewFiducial(int p0, int p1, int p2, int? p3, string p4);
        [global::System.ServiceModel.OperationContract] void set_PlacementList(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementListRef(int p0, int p1, int p2, int? p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBoardWidthRestriction
    {
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardWidthRestriction p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic MaximumWidthSuggestions_Get(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void MaximumWidth_Set(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void MinimumWidth_Set(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBodyPolygon
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void FindExtrema2(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5, ref double p6, int? p7, double p8, bool p9);
        [global::System.ServiceModel.OperationContract] void FindExtrema(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5, ref double p6);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolygonPoint GetCenter(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SetCenter(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Width(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Length(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void PolygonPointsMove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void PolygonPointsSwap(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void PolygonPointsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PolygonPointsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void PolygonPointsAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyPolygon Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyPolygon p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBodyRect
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBodyVCyl
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Height(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICadImportMappingRule
    {
        [global::System.ServiceModel.OperationContract] string GetMatchedComponentShapeName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] bool PopulateRules(int p0);
        [global::System.ServiceModel.OperationContract] void set_Stream(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICadWizardFormat
    {
        [global::System.ServiceModel.OperationContract] void set_OtherDelimiter(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_OtherDelimiter(int p0);
        [global::System.ServiceModel.OperationContract] string get_FieldDelimiterExt(int p0);
        [global::System.ServiceModel.OperationContract] void set_CommaDelimiter(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_CommaDelimiter(int p0);
        [global::System.ServiceModel.OperationContract] void set_SemiColonDelimiter(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_SemiColonDelimiter(int p0);
        [global::System.ServiceModel.OperationContract] void set_SpaceDelimiter(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_SpaceDelimiter(int p0);
        [global::System.ServiceModel.OperationContract] void set_TabDelimiter(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_TabDelimiter(int p0);
        [global::System.ServiceModel.OperationContract] void set_MatchComponentShapesRecursively(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_MatchComponentsRecursively(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ExlusivePos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OmitPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_LevelPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentDescriptionPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CADDescriptionPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CADShapePos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentDescription(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CADDescription(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CADShape(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeReadFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentReadFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_TopOffsetY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_TopOffsetX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_MappingRules(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_MappingRulesRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MappingDataPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TransparentPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode6Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode5Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode4Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode3Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode2Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Barcode1Pos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TopName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CommentPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SidePos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_AnglePosition(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_YPosition(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_XPosition(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_PackageFormPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_RefDesPos(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Radix(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CommentLine(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_LegalChars(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void set_PackageFormFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentFolder(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_FieldDelimiter(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_TCDAO(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_BottomSideOrient(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TopSideOrient(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BottomAngleOffset(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_TopAngleOffset(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_BottomRotateDirection_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TopRotateDirection_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BottomName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_CreatePackageForm(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CreateComponent(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_UnitMultiplier(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_UnitType(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BottomOffsetY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_BottomOffsetX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void SystemIllegalCharsClear(int p0);
        [global::System.ServiceModel.OperationContract] void SystemIllegalCharsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] int SystemIllegalCharsAdd2(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] void IllegalCharsClear(int p0);
        [global::System.ServiceModel.OperationContract] void IllegalCharsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] int IllegalCharsAdd2(int p0, string p1, string p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICamera
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StaticCamera(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticCameraRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticCamera get_StaticCameraNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICameraBlob
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_CreatedDateString(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Type_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Stream(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Created(dynamic p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_MeasureTimeOnStation(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICameraBlobContainer
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntRemove(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntAdd(int p0, dynamic p1, dynamic p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] void StationCameraBlobs_IntClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void StationCameraBlobs_IntRemove(int p0, dynamic p1, dynamic p2, dynamic p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] void StationCameraBlobs_IntAdd(int p0, dynamic p1, dynamic p2, dynamic p3, int p4, int p5, int p6);
        [global::System.ServiceModel.OperationContract] void LineCameraBlobs_IntClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void LineCameraBlobs_IntRemove(int p0, dynamic p1, dynamic p2, dynamic p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] void LineCameraBlobs_IntAdd(int p0, dynamic p1, dynamic p2, dynamic p3, int p4, int p5, int p6);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlobContainer Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICameraType
    {
        [global::System.ServiceModel.OperationContract] bool SupportsPrecisionClass_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_StationDeviceId(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsFlipChipOrLedSensor(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsLedSensor(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICarrier
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table get_TableOwnerNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType get_CarrierTypeNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] int get_Level(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ConveyorTrayPositionRelativeToBoard_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorTrayLane_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OmitLevel(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void TrayReservesMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void TrayReservesSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void TrayReservesClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void TrayReservesRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void TrayReservesAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Carrier Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Carrier p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICarrierType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IClusterRecipe
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_LotSizeAssembledPCBs(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_LotSizeAssembledPCBs(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_LotSizeBoards(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_LotSizeBoards(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_CombinedBoardWidth(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CombinedBoardLength(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorLane_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Board2Side_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardSide_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Board2Orientation_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardOrientation_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Board2Ref(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_Board2RefRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardRef(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BoardRefRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe p0);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void set_LotSize(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_LotSize(int p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IClusterRecipeList
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICommentManager
    {
        [global::System.ServiceModel.OperationContract] void CommentTypesClear();
        [global::System.ServiceModel.OperationContract] void CommentTypesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentTypesAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponent
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset RetrieveFeederOffsetForAlternativeComponentShape(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] int RetrieveEffectiveTapeFeederPitch(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void ToggleActionPropertyValue_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void UnsetActionPropertyValue_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void SetActionPropertyValue_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShape(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ScanIndividualBarcode(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_MeasurePickupPositionPerPick(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_OrientationCheckByOperator(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ShortageTracking(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentType_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultReserveType(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void set_NumberOfRepicks(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void RemovePackage(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DippingActive(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RejectFeeder(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ValidationMode_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentsPerReel(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MaxSetupCount(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ActionProperties(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void ReserveTypesClear(int p0);
        [global::System.ServiceModel.OperationContract] void ReserveTypesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ReserveTypesAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void BarcodesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BarcodesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BarcodesClear(int p0);
        [global::System.ServiceModel.OperationContract] void BarcodesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void BarcodesAdd(int p0, int p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponentMaxSetupCount
    {
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Ignore(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_MaxSetupCount(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponentPackage
    {
        [global::System.ServiceModel.OperationContract] void CopyDefaults(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void InitializeWith(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_WaitTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_UseDefaultWaitTime(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseDefaultWaitTime(int p0);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_XFeederTravelProfile(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CustomWaitingTime(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_BulkFeederXParameterIndex(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialType(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialTypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_FiducialType(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_FiducialTypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetFiducialY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetFiducialX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultFeederType(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void set_ToleranceAngle(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ToleranceZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ToleranceY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ToleranceX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponentPlacement
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection GetInspectionData_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TeachPlacementAngleDegrees(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TeachPlacementAngleDegrees(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TeachPlacementAngle(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TeachPlacementAngle(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TeachPlacementOffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TeachPlacementOffsetY(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TeachPlacementOffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TeachPlacementOffsetX(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_TopHeight(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_RefDesignator(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string[] get_LocalFiducialList(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_LocalFiducial2(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_LocalFiducial2(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_LocalFiducial(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_LocalFiducial(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Exclusive(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Omit(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentShape(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentShapeRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape get_ComponentShapeNi(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OpticalCenteringOfTopSide(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Glue(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementOffset(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_TeachPosition(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_TransparencyLevel(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Transparent(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentDescription(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_CADDescription(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_CADShape(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Level(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Component(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void InspectionTypes_IntClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void InspectionTypes_IntRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void InspectionTypes_IntAdd(dynamic p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentsMove(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentsSwap(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentsClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentsRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AlternativeComponentsAdd(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponentSensorSettings
    {
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentSensorSettings p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DeactivateComponentSensorDriftCompensation(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentSensorHeightTriggerLevel_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentSensorHeightClass_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentSensorSettings Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IComponentShape
    {
        [global::System.ServiceModel.OperationContract] void set_PickupWithLowForce(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_TravelProfileTypePlaceRaise_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_TravelProfileTypePlaceRaise_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfileTypePlaceLower_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_TravelProfileTypePlaceLower_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfileTypePickupRaise_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_TravelProfileTypePickupRaise_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfileTypePickupLower_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_TravelProfileTypePickupLower_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_CheckForUprightPickedComponents(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CreepDistanceZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CheckLeadWidth(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_PlacementAccuracy(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_PlacementAccuracyStandardDeviation_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialAngle(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialType(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialTypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_RequiresPin1Check(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CompressionDistance(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_NozzleOrientation_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_RequiredPrecisionClass_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic GetAssignedCameras(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfilePlaceRaise(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TravelProfilePlaceRaise(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfilePlaceLower(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TravelProfilePlaceLower(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfilePickupRaise(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TravelProfilePickupRaise(int p0);
        [global::System.ServiceModel.OperationContract] void set_TravelProfilePickupLower(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TravelProfilePickupLower(int p0);
        [global::System.ServiceModel.OperationContract] void set_VerticalNozzle(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_VerticalNozzle(int p0);
        [global::System.ServiceModel.OperationContract] void set_UseStandardForcePlace(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_UseStandardForcePlace(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateECS();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateTantal();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateMelf();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateChip();
        [global::System.ServiceModel.OperationContract] bool GetIfHandlingInfo_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int[] get_PredefindedPlacementAccuracyValues(int p0);
        [global::System.ServiceModel.OperationContract] bool get_NeedsComponentSensor(int p0);
        [global::System.ServiceModel.OperationContract] void set_PlacementForceInteger(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_PlacementForceInteger(int p0);
        [global::System.ServiceModel.OperationContract] void set_PickupMode_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_PlaceWaitingTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BlastAirPutdown(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_PickupWaitingTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BlastAirPlacement(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentsPerReel(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_HandlingInfo(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void ReserveTypesClear(int p0);
        [global::System.ServiceModel.OperationContract] void ReserveTypesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ReserveTypesAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] void set_DoFaceDownRecognition(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_DoInspection(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_StopAfterPickupError(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_TestModeAfterPickup_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TestModeBeforePlacement_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_RejectFeeder(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ThicknessTolerance(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Thickness(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultReserveType(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void set_VACSwitchMode_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CheckLeadLength(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CheckColinearity(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_UseCustomMassDefinition(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CustomMass(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DoNotReject3DCoplanarity(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CoplanarityTolerance(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SpecialPlacementProcess_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_VisionCompatibility_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SuppressLimitCheck(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_VacuumLeackage(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Weight(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_PlacementForceRaw(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_PlacementForceRaw(int p0);
        [global::System.ServiceModel.OperationContract] void set_Force(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_PickupForce(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_Volume(int p0);
        [global::System.ServiceModel.OperationContract] double get_Mass(int p0);
        [global::System.ServiceModel.OperationContract] double get_CalculatedMass(int p0);
        [global::System.ServiceModel.OperationContract] void set_Is0201(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_Is0201(int p0);
        [global::System.ServiceModel.OperationContract] bool get_Is01005(int p0);
        [global::System.ServiceModel.OperationContract] void set_TotalNumberOfBalls(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TotalNumberOfBalls(int p0);
        [global::System.ServiceModel.OperationContract] void set_TotalNumberOfLeads(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_TotalNumberOfLeads(int p0);
        [global::System.ServiceModel.OperationContract] void set_LRUNumber(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_IsCoplanarity(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsCoplanarity(int p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsReduceOpticalWidth(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsReduceOpticalWidth(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsEnableCentering(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsEnableCentering(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsAutoCorrection(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsAutoCorrection(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsVacuumCheckOverPosition(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsVacuumCheckOverPosition(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsVacuumCheck(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsVacuumCheck(int p0);
        [global::System.ServiceModel.OperationContract] void set_PlacementForceSetting_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TouchlessPlacementZDistance(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SnapInCheckZThreshold(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_CheckBoardLockSnapIn(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_EnableOddShapedHandling(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] int RetrieveEffectiveTapeFeederPitch(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void RemovePackage(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] int GetMaxLeadCount(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateBGA();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateLcc4();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreatePlcc4();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateLcc2();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateQFP();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateSO2J();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape CreateSO2();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IConveyorExtension
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IConveyorLaneAssignment
    {
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ParentLineDeviceNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SectionLaneId(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DeviceLaneId(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IConveyorShuttleOption
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_UseLaneSettingsOfNeighbourDevice(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationInLine get_ParentStationInLineNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_StaticShuttleOption(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticShuttleOptionRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption get_StaticShuttleOptionNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void LaneSettingsMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LaneSettingsSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LaneSettingsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void LaneSettingsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void LaneSettingsAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICustomDataExtension
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
        [global::System.ServiceModel.OperationContract] void set_Key(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Key(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Checksum(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Value(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_DisplayTextType_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DisplayText(int p0, int p1, int p2, string p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDeviceConnectionInfo
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_MachineID(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_LineControlServerIdent(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_LastConnect(int p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDIPF
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic NewBodyType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_HeightICOS(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_HeightICOS(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Height(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Width(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Length(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_HasDifferentGroupCollection(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic get_DIPFOffsetICOS(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DIPFOffset(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PolarityMarkSide_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_PolarityMarkSide_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PolarityMarkType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_PolarityMarkType_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Color(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_LengthICOS(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_WidthICOS(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_GeometryIncomplete(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_DIPFSymmetry_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CSDIPFType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Version(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Body(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_OrthogonalLimitError(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void GroupsSIPLACEVisionClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void GroupsSIPLACEVisionRemove(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void GroupsSIPLACEVisionAdd(int p0, dynamic p1, dynamic p2, string p3, int? p4);
        [global::System.ServiceModel.OperationContract] void GroupsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void GroupsRemove(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void GroupsAdd(int p0, dynamic p1, dynamic p2, string p3, int? p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DIPF Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DIPF p0);
        [global::System.ServiceModel.OperationContract] void AdjustOverallDIPFSize(int p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDipFluxDivision
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FluxMaterial(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_FluxMaterialRef(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_FluxThickness(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipFluxDivision Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipFluxDivision p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDipFluxMaterialParameters
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CuringTimeSeconds(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_CuringTimeSeconds(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_CicatrizationTimeSeconds(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_CicatrizationTimeSeconds(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_CuringTime(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CicatrizationTime(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDIPFPlacementOffset
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void OffsetY_ExSet(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void OffsetX_ExSet(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DIPFPlacementOffset p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDipHandlingInfo
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_UseStandardForce(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_UseStandardForce(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_AxisTravelSpeedUpPercentage(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AxisTravelSpeedDownPercentage(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Force(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_UseLowForce(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_UseLowForce(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_DippingForceSetting_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CreepDistanceZ(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CustomDippingCreepDistanceSettings(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_AssignedFluxMaterial(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_AssignedFluxMaterialRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FluxThickness(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_InspectAfterDipping(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_DwellTime(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Mode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IDownloadData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_LastDownloadSetupData(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LastDownloadRecipeData2(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LastDownloadRecipeData1(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IExternalLink
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ExternalReference(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Description(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederInventory
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool IsFeederTypeInInventory(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void FeederInventoryDataMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void FeederInventoryDataSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void FeederInventoryDataClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void FeederInventoryDataRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void FeederInventoryDataAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederInventory Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void CreateInventories(int p0, dynamic p1, dynamic p2, int[] p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederInventoryData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] string ToGroupName(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_Priority(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_Group(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_FeederTypeName(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_UseAsAlternativeFeederType(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_FeederType(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Quantity(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederInventoryData Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederInventoryData CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederInventoryData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederOffset
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetXFeederTravelProfile(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GetFeederPickpoint(int p0, int p1, int p2, int? p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void CalculateFeederTolerances(int p0, int p1, int p2, int? p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void set_UseDefaultWaitTime(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_UseDefaultWaitTime(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_WaitTime(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_AutomaticTapeFeederPickUpPosition(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_TapeFeederPickUpPosition(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_TapeFeederPickUpPosition(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_UseAutomaticTapeFeederPickupPosition(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_UseAutomaticTapeFeederPickupPosition(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_CanOverrideAutomaticTapeFeederPickUpPosition(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PackYTolerance(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PackXTolerance(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_XFeederTravelProfile(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CustomWaitingTime(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_BulkFeederXParameterIndex(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialType(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialTypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetBarcodeFiducialX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_UserDefinedTapeFeederPickUpPosition(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentChangingTime(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialType(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialTypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetFiducialY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetFiducialX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentCutOffCount(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentLocationZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentLocationY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentLocationX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PackAngleTolerance(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] void SetFeederTolerances2(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void SetFeederTolerances(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederSetupRule
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederSetupRuleList
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFeederSpeedProfileSettings
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void FeederCycleTimesClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void FeederCycleTimesRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int FeederCycleTimesAdd2(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSpeedProfileSettings Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFidShapeBarcode
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Reserved(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_OutputFormat(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ModuleSize(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void BarcodeFiltersMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BarcodeFiltersSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BarcodeFiltersClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void BarcodeFiltersRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void BarcodeFiltersAdd(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeBarcode Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeBarcode p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFidShapeCross
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ExtensionTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Extension(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_StrokeWidthTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_StrokeWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ThicknessTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Thickness(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Open(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeCross p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFidShapeEllipse
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CheckFiducialInnerCircle(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ThicknessTol(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Thickness(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Open(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeEllipse Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeEllipse p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFidShapeRectangle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Notch(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Rounding(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ThicknessTol(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Thickness(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Open(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeRectangle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducial
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, dynamic p1, dynamic p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void set_ToleranceMode_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PositionTolerance(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducialBarcodeFilter
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Length(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Offset(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Stop(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Start(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducialDIPF
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase NewFiducialShapeType_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_EvaluationMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PlaceWhenPresent(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_IsComplete(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducialList
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AlignWeightY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_AlignWeightX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_AlignWeight(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void FiducialPlacementsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void FiducialPlacementsRemove(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void FiducialPlacementsAdd(int p0, int p1, int p2, string p3, int? p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialList p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducialPlacement
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PositionToleranceExtDouble(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_PositionToleranceExtDouble(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PositionToleranceExt(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_PositionToleranceExt(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ToleranceMode_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ToleranceMode_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_CalculatedOffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_CalculatedOffsetX(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_CalculatedOffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_CalculatedOffsetY(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_RefDesignator(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_TeachPosition(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialType(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialTypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_OffsetY(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_OffsetX(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_IsInkspot(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_IsBoardOrPanelInkspot(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PanelOffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_PanelOffsetX(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PanelOffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_PanelOffsetY(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_Assignment(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string[] get_PlacementPositionList(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PlacementPositionReference(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_PlacementPositionReference(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PreselectForInitialPositionRecognition(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PositionTolerance(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PrintOnly(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_LocalFid(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PanelFid(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_FiducialDesignator(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void set_UseMaxFieldOfView(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFiducialType
    {
        [global::System.ServiceModel.OperationContract] void RemoveCameraBlob_Int(int p0, int? p1, int p2);
        [global::System.ServiceModel.OperationContract] void PutCameraBlob_Int(int p0, int? p1, int? p2, int p3);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<global::System.Collections.Generic.KeyValuePair<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, int>, global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob> GetCameraTypesAndBlobs_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_FIDDIPFType_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MCNumber(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] void set_SuppressLimitCheck(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_FiducialDIPF(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void set_BaseTypeID_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGantry
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGenericDeviceInLine
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorLaneCount(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_DeviceIPAddress(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_DeviceHostName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_DeviceTypeName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_DeviceSoftwareVersion(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OutputShuttle(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_OutputShuttleRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption get_OutputShuttleNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InputShuttle(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_InputShuttleRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption get_InputShuttleNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DeviceInLineSpecies_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InvertedOrientationInLine(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Device(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_DeviceRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGenericLineDevice
    {
        [global::System.ServiceModel.OperationContract] void SetOffsetZeroPoint(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void SetSize(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void PutIPAddressString(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string GetIPAddressString(int p0);
        [global::System.ServiceModel.OperationContract] string get_DeviceTypeName(int p0);
        [global::System.ServiceModel.OperationContract] void set_OutputConveyorSizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_OutputConveyorSizeX(int p0);
        [global::System.ServiceModel.OperationContract] void set_InputConveyorSizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_InputConveyorSizeX(int p0);
        [global::System.ServiceModel.OperationContract] void set_ConveyorSizeY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_ConveyorSizeY(int p0);
        [global::System.ServiceModel.OperationContract] void set_OverallSizeY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_OverallSizeY(int p0);
        [global::System.ServiceModel.OperationContract] void set_OverallSizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_OverallSizeX(int p0);
        [global::System.ServiceModel.OperationContract] void set_IPAddressString(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_IPAddressString(int p0);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DeviceType_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SoftwareVersion(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_IPAddress(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_IPName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void CustomPropertiesClear(int p0);
        [global::System.ServiceModel.OperationContract] void CustomPropertiesRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void CustomPropertiesAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void DrawPointsClear(int p0);
        [global::System.ServiceModel.OperationContract] void DrawPointsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void DrawPointsAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericLineDevice LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGerberData
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void CleanUp(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string GetLayerName(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void ReInitParser(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_RealWorldExtent(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ConsiderBoardSideCoordSysUponRendering(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ConsiderBoardSideCoordSysUponRendering(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_CoordSys_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_CoordSys_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Angle(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_AngleDegrees(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_AngleDegrees(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Scale(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Scale(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_OffsetY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_OffsetX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void GerberFilesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GerberFilesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GerberFilesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void GerberFilesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GerberFilesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void AddGerberFile(int p0, int p1, int p2, string p3, string p4);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGerberFile
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GerberLayerDisplaySettingsMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GerberLayerDisplaySettingsSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GerberLayerDisplaySettingsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void GerberLayerDisplaySettingsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GerberLayerDisplaySettingsAdd(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ConsiderBoardSideCoordSysUponRendering(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_CoordSys_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Scale(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OriginalFileName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_RawGerberData(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGerberLayerDisplaySetting
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ZOrder(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_GerberLayerTypeDisplaySetting(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_GerberLayerTypeDisplaySettingRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Visible(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerDisplaySetting Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerDisplaySetting CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerDisplaySetting p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGerberLayerTypeDisplaySetting
    {
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberLayerTypeDisplaySetting LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGlueDivision
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_GlueMaterial(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_GlueMaterialRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGlueDot
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TargetRectangleSizeY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_TargetRectangleSizeX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DiameterTol(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Inspect(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDot Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDot p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGlueHandlingInfo
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DoInspection(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void GlueDotsMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GlueDotsSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GlueDotsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void GlueDotsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void GlueDotsAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueHandlingInfo Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueHandlingInfo p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGlueMaterialParameters
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGridBoard
    {
        [global::System.ServiceModel.OperationContract] int GetExclusivePlacementsCount(int p0);
        [global::System.ServiceModel.OperationContract] int CalculateCountOfRepresentativePanels(int p0);
        [global::System.ServiceModel.OperationContract] void set_EnforceMeasureOfHeightMeasurementPoints(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_FiducialMeasurementExpirationTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BoardWeightClass_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_UseExtendedFiducialSet(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_EnforcedFiducialCount_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_CorrectionMethod_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_TransparencyLevel(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultBoardOrientation_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Transparent(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_RequiresPCBBarcodeForTraceability(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RequiresTraceInformation(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void VacuumToolListMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void VacuumToolListSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void VacuumToolListClear(int p0);
        [global::System.ServiceModel.OperationContract] void VacuumToolListRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void VacuumToolListAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void GridPanelsClear(int p0);
        [global::System.ServiceModel.OperationContract] void GridPanelsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void GridPanelsAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void GridPanelTypesClear(int p0);
        [global::System.ServiceModel.OperationContract] void GridPanelTypesRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void GridPanelTypesAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGridPackageMap
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] char[][] GetMap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SetMap(int p0, int p1, int p2, char[][] p3);
        [global::System.ServiceModel.OperationContract] void FillPackageTypeDesignator(int p0, int p1, int p2, int p3, int p4, int p5, int p6, char p7);
        [global::System.ServiceModel.OperationContract] void SetPackageTypeDesignator(int p0, int p1, int p2, int p3, int p4, char p5);
        [global::System.ServiceModel.OperationContract] char GetPackageTypeDesignator(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void ResetMap(int p0, int p1, int p2, int p3, int p4, bool p5);
        [global::System.ServiceModel.OperationContract] string get_UsedPackages(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<char> get_ListUsedPackageTypesDesignators(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_CountTotalFilledSpots(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_CountTotalSpots(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_RowCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_ColumnCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGridPackageType
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AngleDegrees(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_AngleDegrees(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_RefDesignatorCharAsString(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_RefDesignatorCharAsString(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_RefDesignator(int p0, dynamic p1, dynamic p2, char p3);
        [global::System.ServiceModel.OperationContract] char get_RefDesignator(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementList(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementListRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TransparencyLevel(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Transparent(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPackageType Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPackageType p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGridPanel
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] double get_Height(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Inkspot(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_InkspotRef(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement get_InkspotNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_CountAsAssembledPCB(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PanelType(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PanelTypeRef(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPanelType get_PanelTypeNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPanel Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPanel p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGridPanelType
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GetPackage(int p0, int p1, int p2, int p3, int p4, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GridPackageType p5, ref double p6, ref double p7);
        [global::System.ServiceModel.OperationContract] int get_Columns(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_Rows(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_SizeY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_SizeX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PackageArrayOffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PackageArrayOffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OutlineSizeY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OutlineSizeX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Shape_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TransparencyLevel(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Transparent(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_CorrectionMethod_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PackageSizeY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PackageSizeX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ColumnPitch(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_RowPitch(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void PackageTypesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PackageTypesRemove(int p0, int p1, int p2, char p3);
        [global::System.ServiceModel.OperationContract] void PackageTypesAdd(int p0, int p1, int p2, char p3, int p4);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGroup
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Lead(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LeadType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Alignment(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PitchLimitErrorY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SymetricalPitchLimits(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ColinearityTolerance(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PitchLimitError(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_NumberOfLeads(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Group Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Group p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGroupGrid
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase NewLeadType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Lead(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LeadType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_NumberOfGroups(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_NumberOfGroups(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_NumberOfLeads(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_NumberOfLeads(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Alignment(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SymetricalPitchLimits(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PitchLimitErrorY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_PitchLimitError(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Pitch(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_GroupPitch(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void GroupGridsMissingMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GroupGridsMissingSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void GroupGridsMissingClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void GroupGridsMissingRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void GroupGridsMissingAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupGrid Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupGrid p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGroupGridMissing
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NumberOfColumns(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FirstColumn(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NumberOfRows(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FirstRow(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupGridMissing Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupGridMissing p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IGroupType
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase NewGroupType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Group(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupType Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupType p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IHardwareConfiguration
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IHeadPosition
    {
        [global::System.ServiceModel.OperationContract] void GetWaitPosition(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IJob
    {
        [global::System.ServiceModel.OperationContract] void set_SplitTableModeSetting_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_SplitTableModeSetting_Int(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_OptimizerNameList(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Setup get_OptimizedSetupNi(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Line get_InitialLineNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_LineControlDownloadSettings(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Restriction(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_RestrictionRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Inventory(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_InventoryRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OptDate(int p0, global::System.DateTime p1);
        [global::System.ServiceModel.OperationContract] void set_OptimizerID(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_Setup(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_SetupRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void RecipesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void RecipesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void RecipesClear(int p0);
        [global::System.ServiceModel.OperationContract] void RecipesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void RecipesAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Job LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Job CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Job CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Job CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILastDownloadRecipeData
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData p0);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TeachMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_IsDeactivated(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_IsStopped(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_LineJobGUID(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadableDeviceDataGUID(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_LineDisplayName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_JobDisplayName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ProductionScheduleElementID(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ProductionScheduleDisplayName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeTimeStamp(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadTimeStamp(int p0, int p1, int p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeDisplayPath(int p0, int p1, int p2, string p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILastDownloadSetupData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DeviceSetupFullyTypedDisplayPath(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadableDeviceDataGUID(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_LineControlServerIdent(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_LatestTimeStampOfVisionBlobs(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_LineTimeStamp(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadTimeStamp(int p0, int p1, int p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_MachineID(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_SetupTimeStamp(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_LineDisplayPath(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadBallCircle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DiameterTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBallCircle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadBlob
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBlob Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadBlob p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadPinRound
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRound Reload(int p0, int p1, int p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadCenteringPin
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCenteringPin Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadColumn
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DiameterTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadColumn p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadGullwing
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NotchWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ContactX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ContactY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadGullwing p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadJBend
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadJBend Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadJBend p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadPolygonCircle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_DiameterTol(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPolygonCircle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadRectangle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadRectangle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadWraparound
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_NotchWidth(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadWraparound Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadWraparound p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILine
    {
        [global::System.ServiceModel.OperationContract] void Remove(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void SwapLineSlot(int p0, int? p1, int? p2);
        [global::System.ServiceModel.OperationContract] void RemoveDevice3(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void RemoveDevice2(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void RemoveDevice(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] dynamic AddDevice5(int p0, int? p1, int? p2, int? p3);
        [global::System.ServiceModel.OperationContract] dynamic AddDevice4(int p0, int? p1, int? p2, int? p3);
        [global::System.ServiceModel.OperationContract] dynamic AddDevice3(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] dynamic AddDevice2(int p0, int? p1, bool p2);
        [global::System.ServiceModel.OperationContract] dynamic AddDevice(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void Remove2(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void AddStation(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void set_IsBoardWidthRestrictionEnabled(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsBoardWidthRestrictionEnabled(int p0);
        [global::System.ServiceModel.OperationContract] void set_BoardWidthRestriction(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void set_LineHandlingOptions_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_StationInLineOptions_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void GenericDevicesInLineClear(int p0);
        [global::System.ServiceModel.OperationContract] void GenericDevicesInLineRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void GenericDevicesInLineAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void PrintersInLineClear(int p0);
        [global::System.ServiceModel.OperationContract] void PrintersInLineRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void PrintersInLineAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesClear(int p0);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ProcessAttributesAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void StationInLinesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void StationInLinesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void StationInLinesClear(int p0);
        [global::System.ServiceModel.OperationContract] void StationInLinesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void StationInLinesAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILinearFeeder
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void CopyComponents(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void PutFeederType(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, dynamic p1, dynamic p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, out double p3, out double p4, out double p5);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeeder p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILinearFeederType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetHole1Hole2(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] bool HasCombinableReserves(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILinearFixedReserve
    {
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, out double p3, out double p4, out double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILinearReserve
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int GetPUPValue(dynamic p0, dynamic p1, dynamic p2, int p3, int? p4, double p5);
        [global::System.ServiceModel.OperationContract] bool AssignComponentAndOffset(dynamic p0, dynamic p1, dynamic p2, int? p3, int? p4, bool p5);
        [global::System.ServiceModel.OperationContract] void SetOffset(dynamic p0, dynamic p1, dynamic p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetOffset(dynamic p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void set_ComponentObject(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentObjectRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Component get_ComponentObjectNi(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_HeadWaitTime(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CycleTime(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentIsFixed(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ID(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntAdd(dynamic p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILinearReserveType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, out double p1, out double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, out double p1, out double p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILineControlData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ConnectionInformationClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ConnectionInformationRemove(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void ConnectionInformationAdd(int p0, dynamic p1, dynamic p2, dynamic p3, int p4);
        [global::System.ServiceModel.OperationContract] void NextManufacturedDataClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void NextManufacturedDataRemove(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void NextManufacturedDataAdd(int p0, dynamic p1, dynamic p2, dynamic p3, int p4);
        [global::System.ServiceModel.OperationContract] void DownloadDataClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void DownloadDataRemove(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void DownloadDataAdd(int p0, dynamic p1, dynamic p2, dynamic p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineControlData Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILineDevice
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetLaneAssignmentOfFirstDeviceLane(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_LowestLaneID(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot get_ParentSlotNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_GenericDeviceInLineRef(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_GenericDeviceInLineRefRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine get_GenericDeviceInLineRefNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PrinterInLineRef(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PrinterInLineRefRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PrinterInLine get_PrinterInLineRefNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_StationInLineRef(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StationInLineRefRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationInLine get_StationInLineRefNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_DeviceInLineSpecies_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneAssignmentsMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneAssignmentsSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneAssignmentsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneAssignmentsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneAssignmentsAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineDevice Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineDevice p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILineSection
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Description(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void LineSlotsMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineSlotsSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineSlotsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void LineSlotsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void LineSlotsAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILineSlot
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic MoveDeviceLane2(int p0, int p1, int p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] dynamic MoveDeviceLane(int p0, int p1, int p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] bool get_ContainsStationInLine(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void LineDevicesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineDevicesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineDevicesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void LineDevicesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void LineDevicesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILineTopology
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_DeviceCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection get_FirstProductionLineSectionNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void LineSectionsMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineSectionsSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void LineSectionsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void LineSectionsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void LineSectionsAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILocation
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IMachineNozzleAcceleration
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxStar(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxDP(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxZDown(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxZUp(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxY(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_UseMaxX(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MachineNozzleAcceleration p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IMatrixTrayFeeder
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool AddTrayReserve2(int p0, int p1, int p2, int? p3, int p4, int p5, bool p6);
        [global::System.ServiceModel.OperationContract] int GetLevel2(int p0, int p1, int p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] int GetLevel(int p0, int p1, int p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] bool MoveTrayToLevel(int p0, int p1, int p2, int? p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] void CopyComponents(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void PutFeederType(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, int p1, int p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] bool AssignComponent(int p0, int p1, int p2, int p3, int p4, int? p5, int? p6);
        [global::System.ServiceModel.OperationContract] bool RemoveTrayReserveFromLevelIndex(int p0, int p1, int p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] bool RemoveTrayReserve(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool AddTrayReserve(int p0, int p1, int p2, int? p3, int p4, int p5, bool p6);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_MultipleTraysPerLevel(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_AccelerationY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_AccelerationZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void Tower2CarriersMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Tower2CarriersSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Tower2CarriersClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void Tower2CarriersRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void Tower2CarriersAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void Tower1CarriersMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Tower1CarriersSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Tower1CarriersClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void Tower1CarriersRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void Tower1CarriersAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeeder p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IMatrixTrayFeederType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetHole1Hole2(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetCarrierOffset2(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetCarrierOffset1(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IMTCAcceleration
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_MaxCarrierZAccel(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MaxCarrierYAccel(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MTCAcceleration p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IMultiLineJob
    {
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ReferencedFoldersClear(int p0);
        [global::System.ServiceModel.OperationContract] void ReferencedFoldersRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void ReferencedFoldersAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void ReferencedObjectsClear(int p0);
        [global::System.ServiceModel.OperationContract] void ReferencedObjectsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void ReferencedObjectsAdd(int p0, string p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedBoardArrayData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TypeOfBoard_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TypeOfBoard_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_BoardSideProduced_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BoardDisplayPath(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NextManufacturedJobData(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_NextManufacturedProdScheduleData2(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_NextManufacturedProdScheduleData(dynamic p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedJobData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_JobDisplayPath(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void NextManufacturedJobDataColClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void NextManufacturedJobDataColRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void NextManufacturedJobDataColAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedProductionScheduleData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ProductionScheduleDisplayPath(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void NextManufacturedRecipesClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void NextManufacturedRecipesRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void NextManufacturedRecipesAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedRecipeDataJob
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SetupDisplayPath(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ReasonForRecipeSelection(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeDisplayPath(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void Board2ArrayMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Board2ArraySwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Board2ArrayClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void Board2ArrayRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void Board2ArrayAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void BoardArrayMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BoardArraySwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BoardArrayClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BoardArrayRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void BoardArrayAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INextManufacturedRecipeDataPS
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SetupDisplayPath(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_ReasonForRecipeSelection(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ProductionScheduleElementID(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeDisplayPath(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void Board2ArrayMove(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Board2ArraySwap(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void Board2ArrayClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void Board2ArrayRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void Board2ArrayAdd(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void BoardArrayMove(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BoardArraySwap(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void BoardArrayClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BoardArrayRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void BoardArrayAdd(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleAcceleration
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_SuggestedReducedDPDAccel(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_SuggestedReducedYAccel(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_SuggestedReducedXAccel(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ReducedYAccel(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedStarAccel(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedDPDAccel(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedZAccelDown(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedZAccelUp(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ReducedXAccel(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleCameraRel
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool AddComponentSensors(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool HasAtLeastOneComponentSensorConfigured(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void CamerasClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void CamerasRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int CamerasAdd2(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void NozzleAccelerationsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void NozzleAccelerationsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void NozzleAccelerationsAdd(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCameraRel Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleChangerPosition
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleChangerType
    {
        [global::System.ServiceModel.OperationContract] void GetTrayAndPocket(int p0, int p1, int p2, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleMagazine p3, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC p4);
        [global::System.ServiceModel.OperationContract] void GetTrayAndPocketIndex(int p0, int? p1, int? p2, ref int p3, ref int p4);
        [global::System.ServiceModel.OperationContract] void GetTrayAndPocketCount(int p0, ref int p1, ref int p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChangerType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleCrossSection
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCrossSection Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCrossSection p0);
        [global::System.ServiceModel.OperationContract] void set_SeparationNumber(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OuterLength(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OuterWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_InnerLength(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_InnerWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Shape_Int(int p0, int p1, int p2, int p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleLocation
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NozzleType(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_NozzleTypeRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleLocation p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleMagazine
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleMagazineType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, out double p1, out double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, out double p1, out double p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleType
    {
        [global::System.ServiceModel.OperationContract] string AlternateToString(int p0);
        [global::System.ServiceModel.OperationContract] bool IsCustom(int p0);
        [global::System.ServiceModel.OperationContract] void CopyDefaults(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void set_HasAdvancedSettings(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Supports03015(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ScanId(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_IdScan(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RotationSymetryAxisAngle_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DpMomentOfInertia(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ComponentAdhesionCoefficient(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Mass(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Supports01005(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_ForceContactlessPickup(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_IsLowForce(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CanHandleSmallForces(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RealHeight(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_MaxDiameter(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_BaseTypeID_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Supports0201(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_VacTolDirty(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_VacTolLeaky(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_NonCubicVac(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SortRingColor(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_TypeRingColor(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_Sort_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void set_AdvancedSettings(int p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType CreateCustomNozzleType(int? p0, int? p1, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity p2);
        [global::System.ServiceModel.OperationContract] void set_RejectPossible(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_NozzleMeasureModeHeight_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_NozzleMeasureModeVacuum_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool get_IsHeavyGripper(int p0);
        [global::System.ServiceModel.OperationContract] void set_NominalHeight(int p0, double p1);
        [global::System.ServiceModel.OperationContract] int get_DefaultMCNumber(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_MCNumberList(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsMechanicalGripper(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CubicVac(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MinVacDiff(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MaxVacOpen(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MCNumber(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_VacuumCrossSection(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_FlatDiameter(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ConcaveWidth(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_ConcaveDiameter(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Concave(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Material_Int(int p0, int p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IOptimizerData
    {
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void RecipesLastOptimizedClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void RecipesLastOptimizedRemove(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] int RecipesLastOptimizedAdd2(int p0, dynamic p1, dynamic p2, dynamic p3, double p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.OptimizerData Reload(int p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IOptRestrictionRule
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_RestrictionObjectExt(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_RestrictionTargetExt(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] string[] get_SubTargetList(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_SubTargetExt(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_SubTargetExt(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_ConflictNumber(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] int get_RowNumber(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_RestrictionTargetType_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_RestrictionObjectType_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_StatusExt_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_RuleNoRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Status_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Status_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_SubTarget_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OptRestrictionTarget(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_ActionBind_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OptRestrictionObject(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.OptRestrictionRule Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.OptRestrictionRule p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IOptRestrictions
    {
        [global::System.ServiceModel.OperationContract] bool get_HasConflicts(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void OptRestrictionRulesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void OptRestrictionRulesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void OptRestrictionRulesClear(int p0);
        [global::System.ServiceModel.OperationContract] void OptRestrictionRulesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void OptRestrictionRulesAdd(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPanel
    {
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void set_InkSpot(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_InkSpotRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_InkSpotNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InkSpotName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_InkSpotName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_Omit(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_MatrixColumnDisplay(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_MatrixRowDisplay(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_MatrixColumn(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_MatrixColumn(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void RotateOrigin(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void RotateCenter(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix CreateSubPanel(int p0, int p1, int p2, double p3, double p4, double p5, double p6);
        [global::System.ServiceModel.OperationContract] string GetFullName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool IsLeftCoordSys(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void Mirror(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] double GetMaxThicknessOfPanels(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void UpdateInkspotsFromMatrixDimensionChange(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FiducialPlacement AddNewFiducial(int p0, int p1, int p2, int? p3, string p4);
        [global::System.ServiceModel.OperationContract] string GetNameAt(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void SetNameAt(int p0, int p1, int p2, string p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] void PolygonPointsMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void PolygonPointsSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void PolygonPointsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PolygonPointsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void PolygonPointsAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ChildPanelsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ChildPanelsRemove(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void ChildPanelsAdd(int p0, int p1, int p2, string p3, int p4);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PlacementList(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementListRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_IsRigidBodyPositionCorrection(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsRigidBodyPositionCorrection(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducial(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeFiducialRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_BarcodeFiducialNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_InkSpotNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Mirrored(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_Mirrored(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Size(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_SizeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_SizeNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SizeY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SizeX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CountAsAssembledPCB(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_CorrectionMethod_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TransparencyLevel(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Transparent(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CoordSys_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_MatrixRow(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_MatrixRow(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Panel p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPanelMatrix
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix Duplicate(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PlaceAllPanels(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void OmitPanel(int p0, int p1, int p2, int p3, int p4, bool p5);
        [global::System.ServiceModel.OperationContract] void OmitAllPanels(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string GetName(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position GetMatrixPanelOffsets(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, int p1, int p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void SetMatrixSize(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void GetMatrixSize(int p0, int p1, int p2, ref int p3, ref int p4);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Name(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ColumnsWithNameUpdate(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_ColumnsWithNameUpdate(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_RowsWithNameUpdate(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_RowsWithNameUpdate(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_DuplicateId(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OriginalPanelPosY(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OriginalPanelPosX(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Columns(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Rows(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void PanelNamesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PanelNamesRemove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] int PanelNamesAdd2(int p0, int p1, int p2, int p3, int p4, string p5);
        [global::System.ServiceModel.OperationContract] void OmittedPanelsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void OmittedPanelsRemove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] int OmittedPanelsAdd2(int p0, int p1, int p2, int p3, int p4, bool p5);
        [global::System.ServiceModel.OperationContract] void PanelInkSpotReferencesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PanelInkSpotReferencesRemove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] int PanelInkSpotReferencesAdd2(int p0, int p1, int p2, int p3, int p4, string p5);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void PanelBarcodeFiducialReferencesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void PanelBarcodeFiducialReferencesRemove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] int PanelBarcodeFiducialReferencesAdd2(int p0, int p1, int p2, int p3, int p4, string p5);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PanelMatrix p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPatternFeature
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PointPairDistance(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void EdgelsMove(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void EdgelsSwap(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void EdgelsClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void EdgelsRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void EdgelsAdd(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PatternFeature p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPatternFeatureEdgel
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DrawLineLength(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_DrawLineWidth(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_VisionInternalProperties(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PatternFeatureEdgel Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PatternFeatureEdgel p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPickupLocation
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPickupOffset
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacementList
    {
        [global::System.ServiceModel.OperationContract] void FillExclusivePlacementCountFromPlacementList(int p0, int p1, ref int p2);
        [global::System.ServiceModel.OperationContract] bool IsAnyPlacementExclusive(int p0);
        [global::System.ServiceModel.OperationContract] void set_CurrentBoardSideTemp(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_CurrentBoardSideTempRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BoardSide get_CurrentBoardSideTempNi(int p0);
        [global::System.ServiceModel.OperationContract] int get_NumberOfPlacements(int p0);
        [global::System.ServiceModel.OperationContract] void set_VariantInformation(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_VariantInformationRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void PrecedencesMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void PrecedencesSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void PrecedencesClear(int p0);
        [global::System.ServiceModel.OperationContract] void PrecedencesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void PrecedencesAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void ComponentPlacementsClear(int p0);
        [global::System.ServiceModel.OperationContract] void ComponentPlacementsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void ComponentPlacementsAdd(int p0, string p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementList LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacementOffset
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacementPositionInspection
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DisplayWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_DisplayWidth(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_DisplayLength(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_DisplayLength(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntRemove(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void CameraBlobs_IntAdd(int p0, int p1, int p2, int p3, int p4, dynamic p5);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementPositionInspection p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacementRangeLimit
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_TrailingEdgeSuggestions(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_LeadingEdgeSuggestions(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TrailingEdgeOffsetPlacementOrigin(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TrailingEdgeOffsetPlacementOrigin(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_LeadingEdgeOffsetPlacementOrigin(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_LeadingEdgeOffsetPlacementOrigin(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TrailingEdgeOffset(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_LeadingEdgeOffset(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementRangeLimit Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementRangeLimit p0);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacingArea
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPlacingAreaSpecificSupportPinPositionConfig
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SpecificSupportPinPositionConfigurationsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SpecificSupportPinPositionConfigurationsRemove(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void SpecificSupportPinPositionConfigurationsAdd(int p0, dynamic p1, dynamic p2, string p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPoint2d
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Y(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_X(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point2d Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point2d p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPoint3d
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetXYZ(int p0, dynamic p1, dynamic p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetXYZ(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void set_Z(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Y(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_X(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPolarityMark
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PolarityMarkType_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PolarityMarkSide_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPolygonPoint
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Y(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_X(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolygonPoint Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolygonPoint p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPosition
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void Translate(int p0, int p1, int p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void Clear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void Rotate(int p0, int p1, int p2, double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void set_Angle(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Z(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Y(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_X(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_HandCoordSys_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrinter
    {
        [global::System.ServiceModel.OperationContract] void PutIPAddressString(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string GetIPAddressString(int p0);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SoftwareVersion(int p0, string p1);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_SoftwareVersions(int p0);
        [global::System.ServiceModel.OperationContract] void set_IPAddressString(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_IPAddressString(int p0);
        [global::System.ServiceModel.OperationContract] void set_PrinterRecipeDownload(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_IPAddress(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_IPName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Printer LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName_Int(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText_Int(int p0, int p1, string p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder_Int(int p0, int p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrinterInLine
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorLaneCount(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] string get_PrinterIPAddress(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_PrinterHostName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_PrinterTypeName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_PrinterSoftwareVersion(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Printer(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PrinterRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OutputShuttle(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_OutputShuttleRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption get_OutputShuttleNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InputShuttle(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_InputShuttleRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption get_InputShuttleNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DeviceInLineSpecies_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_InvertedOrientationInLine(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrinterSetup
    {
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PrinterSetup LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrinterType
    {
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrivilege
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool get_IsObjectTypePrivilege(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Type_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_TypeName(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void SecurityClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SecurityRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int SecurityAdd2(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Privilege Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Privilege p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProcessAttribute
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_UseForLineBinding(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_UseForLineBinding(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Tag(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_Tag(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_AttributeType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessAttribute p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProcessingFeeder
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void CopyFeederDivisions(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederDivision ProcessingDivisionByIndex(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void CopyComponents(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllUnFixed(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void PutFeederType(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, dynamic p1, dynamic p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, out double p3, out double p4, out double p5);
        [global::System.ServiceModel.OperationContract] void ProcessingDivisionsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ProcessingDivisionsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ProcessingDivisionsAdd(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder p0);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table get_TableOwnerNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, dynamic p1, dynamic p2, int p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProcessingFeederDivision
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeeder GetParentProcessingFeederNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetGlueDivisionParameters(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void SetDipFluxDivisionParameters(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void SetFixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederDivision p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProcessingFeederType
    {
        [global::System.ServiceModel.OperationContract] bool FitPinToHole_Int(int p0, double p1, double p2, out int p3);
        [global::System.ServiceModel.OperationContract] void SetOffsetZeroPoint(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, out double p1, out double p2, out double p3);
        [global::System.ServiceModel.OperationContract] void SetOffsetHole1Hole2(int p0, double p1, double p2);
        [global::System.ServiceModel.OperationContract] void GetOffsetHole1Hole2(int p0, out double p1, out double p2);
        [global::System.ServiceModel.OperationContract] void SetSize(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, out double p1, out double p2, out double p3);
        [global::System.ServiceModel.OperationContract] dynamic BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProcessMaterial
    {
        [global::System.ServiceModel.OperationContract] void set_GlueParameters(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_GlueParametersRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters get_GlueParametersNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_DipFluxParameters(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_DipFluxParametersRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipFluxMaterialParameters get_DipFluxParametersNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_SubClass_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_SubClass_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessMaterial LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProductionData
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void RecipeInformationClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void RecipeInformationRemove(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void RecipeInformationAdd(int p0, int p1, int p2, int? p3, int? p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionData Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProductionDataManager
    {
        [global::System.ServiceModel.OperationContract] bool GetOptimizedRecipe(int? p0, ref double p1);
        [global::System.ServiceModel.OperationContract] void PutOptimizedRecipe(int? p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(int p0);
        [global::System.ServiceModel.OperationContract] bool GetLastDownloadSetup(dynamic p0, ref global::System.DateTime p1, ref string p2, ref string p3, ref double p4, ref string p5, ref double p6, ref double p7, ref string p8, ref string p9);
        [global::System.ServiceModel.OperationContract] bool GetLastDownloadRecipe5(dynamic p0, int p1, ref global::System.DateTime p2, ref string p3, ref double p4, ref string p5, ref string p6, ref string p7, ref string p8, ref string p9, ref string p10, ref bool p11, ref bool p12, ref int p13, ref int p14, ref int p15);
        [global::System.ServiceModel.OperationContract] bool GetLastDownloadRecipe4(dynamic p0, int p1, ref global::System.DateTime p2, ref string p3, ref double p4, ref string p5, ref string p6, ref string p7, ref string p8, ref string p9, ref string p10, ref bool p11, ref bool p12, ref int p13, ref int p14);
        [global::System.ServiceModel.OperationContract] bool GetLastDownloadRecipe3_Int(dynamic p0, int p1, ref global::System.DateTime p2, ref string p3, ref double p4, ref string p5, ref string p6, ref string p7, ref string p8, ref string p9, ref string p10, ref bool p11, ref bool p12, ref int p13);
        [global::System.ServiceModel.OperationContract] bool GetLastDownloadRecipe_Int(dynamic p0, int p1, ref global::System.DateTime p2, ref string p3, ref double p4, ref string p5, ref string p6, ref string p7, ref string p8, ref string p9);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProductionSchedule
    {
        [global::System.ServiceModel.OperationContract] void set_RandomFeederSetupMode_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_LineControlDownloadSettings(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Line(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_LineRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void ProductionScheduleElementsMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ProductionScheduleElementsSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ProductionScheduleElementsClear(int p0);
        [global::System.ServiceModel.OperationContract] void ProductionScheduleElementsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ProductionScheduleElementsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionSchedule LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IProductionScheduleElement
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ScheduledLotSizeAssembledPCBs(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_ScheduledLotSizeAssembledPCBs(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ScheduledLotSizeBoards(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_ScheduledLotSizeBoards(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Mode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_MarkedForDelete(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadDateTime(dynamic p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_OptimizedTargetSetup(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_OptimizedTargetSetupRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OrderID2(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_OrderID(dynamic p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_PSConveyor_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Recipe(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void set_ScheduledLotSize(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_ScheduledLotSize(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_ID(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IReceptacle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetSize(int p0, int p1, int p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void SetOffsetZeroPoint(int p0, int p1, int p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SizeZ(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SizeY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SizeX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IReceptacleMatrix
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetMatrixSize(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void GetMatrixSize(int p0, int p1, int p2, out int p3, out int p4);
        [global::System.ServiceModel.OperationContract] void SetSeparationDistance(int p0, int p1, int p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetSeparationDistance(int p0, int p1, int p2, out double p3, out double p4);
        [global::System.ServiceModel.OperationContract] void set_Columns(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_Columns(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Rows(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_Rows(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_NumberOfReceptacles(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SeparationDistanceY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SeparationDistanceY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SeparationDistanceX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_SeparationDistanceX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleMatrix Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IReceptacleNC
    {
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IRecipe
    {
        [global::System.ServiceModel.OperationContract] void set_AverageUtilization(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_GenerateTraceInformation(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_RecipeCycleTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Setup(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_SetupRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ConveyorLane_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void WaferLevelPackageBoardElementsMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void WaferLevelPackageBoardElementsSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void WaferLevelPackageBoardElementsClear(int p0);
        [global::System.ServiceModel.OperationContract] void WaferLevelPackageBoardElementsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void WaferLevelPackageBoardElementsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void Board2ElementsMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void Board2ElementsSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void Board2ElementsClear(int p0);
        [global::System.ServiceModel.OperationContract] void Board2ElementsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void Board2ElementsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void BoardElementsMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BoardElementsSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void BoardElementsClear(int p0);
        [global::System.ServiceModel.OperationContract] void BoardElementsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool DoesPCBCountMatch(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CalculateLotsizeBoardFromAssembledPCBs(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CalculateLotsizeAssembledPCBsFromBoard(int p0, int p1);
        [global::System.ServiceModel.OperationContract] double GetCombinedBoardLength(int p0);
        [global::System.ServiceModel.OperationContract] double GetCombinedBoardWidth(int p0);
        [global::System.ServiceModel.OperationContract] void SetAllUnFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] void GetPCBOffsetToPlacementNest(int p0, bool p1, ref double p2, ref double p3, ref double p4, ref bool p5);
        [global::System.ServiceModel.OperationContract] double GetPlacementRate(int p0);
        [global::System.ServiceModel.OperationContract] double GetProductionTime(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyPanelCountZero(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsMatchingPanelCount(int p0);
        [global::System.ServiceModel.OperationContract] void set_LotSizeAssembledPCBs(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_LotSizeAssembledPCBs(int p0);
        [global::System.ServiceModel.OperationContract] void set_LotSizeBoards(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_LotSizeBoards(int p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.OptimizationLinks GetNormalizedBoardContent(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_ConveyorLane2_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_QuantityUnlimited(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_QuantityUnlimited(int p0);
        [global::System.ServiceModel.OperationContract] void set_CheckIntegrityForAllConveyorLanes(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_PrinterSetup(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_PrinterSetupRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_FractionCount(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_FractionNumber(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SpecialHandling_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_SplitTableModeSetting_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_EnableProxyMode(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void BoardElementsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Recipe LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IRecipeElement
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Setup(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_SetupRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Setup get_SetupNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ConveyorLane_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ConveyorLane_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Quantity(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_Quantity(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Priority(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Recipe(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_RecipeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IRecipeProductionInfo
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_LastPrinterIntegrityCheckDateTime(int p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_LastPrinterIntegrityCheckTimeStamp(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_LastDownloadTeachMode_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DownloadDateTime(int p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_LastOptimizedDateTime(int p0, dynamic p1, dynamic p2, global::System.DateTime p3);
        [global::System.ServiceModel.OperationContract] void set_LastOptimizedTimeStamp(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RecipeProductionInfo Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RecipeProductionInfo p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IRotationSymetricInterpolationPoint
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Radius(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_Radius(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_Length(int p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IRotationSymetricOutline
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] double GetOutlineRadius(int p0, int p1, int p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] double GetRadius(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double GetMaxLength(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] double GetMinLength(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void InterpolationPointsMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void InterpolationPointsSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void InterpolationPointsClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void InterpolationPointsRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void InterpolationPointsAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IScanner
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IScannerType
    {
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISecurityManager
    {
        [global::System.ServiceModel.OperationContract] bool IsPrivilegeGrantedForUser_Int(int p0, int p1, int? p2, string p3, string p4);
        [global::System.ServiceModel.OperationContract] bool IsPrivilegeGranted_Int(int p0, int p1, int? p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.UserGroup CreateUserGroup(string p0);
        [global::System.ServiceModel.OperationContract] bool LogonUser(string p0, string p1, bool p2);
        [global::System.ServiceModel.OperationContract] void PrivilegesMove(dynamic p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void PrivilegesSwap(dynamic p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void PrivilegesClear();
        [global::System.ServiceModel.OperationContract] void PrivilegesRemove(int p0);
        [global::System.ServiceModel.OperationContract] void PrivilegesAdd(int p0);
        [global::System.ServiceModel.OperationContract] void UserGroupsMove(dynamic p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void UserGroupsSwap(dynamic p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] void UserGroupsClear();
        [global::System.ServiceModel.OperationContract] void UserGroupsRemove(int p0);
        [global::System.ServiceModel.OperationContract] void UserGroupsAdd(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SecurityManager LoadNi(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISegment
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SegmentInfo_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_SegmentInfo_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_NozzleType(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_NozzleTypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SegmentIndex(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISetup
    {
        [global::System.ServiceModel.OperationContract] void SynchronizeMTCMultipleTraysPerLevel(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] string GetAbbreviatedLocationString(int p0, int? p1, int? p2);
        [global::System.ServiceModel.OperationContract] void DeleteUnusedChildTables(int p0);
        [global::System.ServiceModel.OperationContract] int GetLocationNumberForStation(int p0, int? p1, int? p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllUnFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] bool GetTableFromFeeder(int p0, int? p1, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table p2);
        [global::System.ServiceModel.OperationContract] bool AssignLine(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void set_WhisperDownTheLineMode_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_DoesAnyStationSupportSPS(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_SupportsAlternativeComponents(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_IsPCBBarcodeWDTLCapable(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_TotalAvailablePlacingAreas(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_IsMixed705(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_IsWDTLCapable(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_LocationNameList(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_StationNameList(int p0);
        [global::System.ServiceModel.OperationContract] void set_ReuseConcept_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ExternalVirtualInkspotHandling(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_WhisperDownTheLineModeBarcodes_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_WhisperPCBBarcodes(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_FixAllNozzles(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Setup LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void set_AllowRandomSetupForAllTables_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_AllowRandomSetupForAllTables_Int(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IShuttleLaneSetting
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_LaneID(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_FixedRailOrientation_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FixedRailPosition(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISpatialCube
    {
        [global::System.ServiceModel.OperationContract] void GetCube(int p0, int p1, int p2, out double p3, out double p4, out double p5, out double p6, out double p7, out double p8);
        [global::System.ServiceModel.OperationContract] void GetCorner(int p0, int p1, int p2, out double p3, out double p4, out double p5);
        [global::System.ServiceModel.OperationContract] void GetDelta(int p0, int p1, int p2, out double p3, out double p4, out double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISpecificSupportPinPositionConfig
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Omit(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISPIPlacingArea
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CustomPlacementRangeLimit(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneVacuumToolSetupClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneVacuumToolSetupRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ConveyorLaneVacuumToolSetupAdd(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticAttachableHead
    {
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, out double p3, out double p4, out double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticCamera
    {
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticConveyorLaneType
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticConveyorShuttleOption
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticNozzleChanger
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticPlacementRangeLimit
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticSegment
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SegmentId(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StaticSegmentInfo_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_MatrixArranged(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticStationConveyorSystem
    {
        [global::System.ServiceModel.OperationContract] bool RetrieveFixedRailSetting2_Int(int p0, dynamic p1, dynamic p2, int p3, int p4, int p5, int p6, ref double p7);
        [global::System.ServiceModel.OperationContract] bool RetrieveFixedRailSetting_Int(int p0, dynamic p1, dynamic p2, int p3, int p4, int p5, int p6, int p7, ref double p8);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticSupportPinPicker
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticTable
    {
        [global::System.ServiceModel.OperationContract] bool IsFeederTypeAllowed(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList GetFeederSetupRuleList(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, out double p3, out double p4, out double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStaticVisionSystem
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStation
    {
        [global::System.ServiceModel.OperationContract] void set_EnableAlternativeComponents(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_HardwareConfiguration(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_HardwareConfigurationRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.HardwareConfiguration get_HardwareConfigurationNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_TraceabilitySystem(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_MaxNumberOfPlacementsPerGantry(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Allow407TraceSOKO(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_FixedConveyorRailDefaultDistanceOffset(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_IPAddress(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_IPName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_SkipPCB_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_HasPCBBarcodeReadingSystem(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_CanScanComponentBarcodes(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Station LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] object Supports2_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<int, int>> GetStationRestrictions_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, out double p1, out double p2, out double p3);
        [global::System.ServiceModel.OperationContract] bool DefaultTopologySupports2_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool DefaultTopologySupports_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int GetConfiguredType2_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int GetConfiguredType_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName_Int(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText_Int(int p0, int p1, string p2, string p3);
        [global::System.ServiceModel.OperationContract] bool get_SupportsPCBBarcode(int p0);
        [global::System.ServiceModel.OperationContract] bool get_SupportsWisperingDownTheLine(int p0);
        [global::System.ServiceModel.OperationContract] void set_WhisperDownTheLine(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_AllowPerPocketRev12NozzleChanger(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_AllowPerPocketRev12NozzleChanger(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAlternativeComponentsOptionSupported(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsLongBoardOptionSupported(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAlwaysRev12NozzleChangerPerPocket(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsOptionalRev12NozzleChangerPerPocket(int p0);
        [global::System.ServiceModel.OperationContract] void set_IPAddressString(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_IPAddressString(int p0);
        [global::System.ServiceModel.OperationContract] void set_DefaultStationTopologyConfiguration_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_SoftwareVersions(int p0);
        [global::System.ServiceModel.OperationContract] void set_SoftwareVersion(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic get_SoftwarePlatform_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_OddShapedComponentOption(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool ConfiguredFor_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_NumericalSoftwareVersion(int p0);
        [global::System.ServiceModel.OperationContract] void set_HardwareVersion(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_HardwareVersion(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_HardwareVersions(int p0);
        [global::System.ServiceModel.OperationContract] void set_VisionHardwareConfiguration(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_VisionHardwareConfiguration(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_VisionHardwareConfigurationList(int p0);
        [global::System.ServiceModel.OperationContract] void set_VisionSystemType_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_VisionSystemType_Int(int p0);
        [global::System.ServiceModel.OperationContract] void set_StaticVisionSystem(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_StaticVisionSystemRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic get_StaticVisionSystemNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_VisionAnalysisType(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_VisionAnalysisType(int p0);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType get_TypeNi(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationConfigurations
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationConveyorClearanceSetting
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationConveyorOperationSetting
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationConveyorSystem
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool IsConveyorLaneActive_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StaticStationConveyorSystem(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticStationConveyorSystemRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticStationConveyorSystem get_StaticStationConveyorSystemNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_OutputConveyorSpeed(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_InputConveyorSpeed(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OutputConveyorExtension(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_OutputConveyorExtensionRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorExtension get_OutputConveyorExtensionNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_InputConveyorExtension(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_InputConveyorExtensionRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorExtension get_InputConveyorExtensionNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ConveyorMode_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorWideness_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_FixedRailOrientation_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystem p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationConveyorSystemSetup
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_BackPlacingAreaPlacementMode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_BackPlacingAreaPlacementMode_Int(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_FrontPlacingAreaPlacementMode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_FrontPlacingAreaPlacementMode_Int(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_PlacementMode_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConveyorClearanceUnderBoard(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void FixedRailPositionsClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void FixedRailPositionsRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int FixedRailPositionsAdd2(dynamic p0, dynamic p1, dynamic p2, int p3, double p4);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorSystemSetup p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationInLine
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] bool get_IsSuccessorSiplaceStation(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_IsPredecessorSiplaceStation(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_IsOutputConveyorShuttleConfigured(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsOutputConveyorShuttleConfigured(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_IsInputConveyorShuttleConfigured(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsInputConveyorShuttleConfigured(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsOutputConveyorShuttle(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsInputConveyorShuttle(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_IsOutputConveyorConfigured(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsOutputConveyorConfigured(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsOutputConveyorExtension(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsInputConveyorExtension(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsSMEMASynchronization(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_IsUserDefinedConveyorWideness(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ConveyorWidenessValue_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ConveyorWidenessValue_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_StationSoftwareVersion(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_PCBBarcodeEnabledAtStation(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_StationPathNameReadOnly(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_StationIPAddress(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_StationHostName(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string[] get_RightBarcodeReaderPositionList(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string[] get_LeftBarcodeReaderPositionList(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] string get_StationTypeName(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_BarcodeMode(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_BarcodeMode(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_SupportLongBoards(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_SupportLongBoards(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DeviceInLineSpecies_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_InvertedOrientationInLine(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_EndOfSMEMASynchronization(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_DisableManualPCBBarcodeInput(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_RightBarcodeReaderPosition_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OutputShuttle(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_InputShuttle(int p0, dynamic p1, dynamic p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LeftBarcodeReaderPosition_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_IsConveyorMode(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_Options(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationInLine Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] bool GetMaxBoardWidthForDefaultFixedRailPositions_Int(int p0, dynamic p1, dynamic p2, int p3, int p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void set_IsOutputConveyorConfigued(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsOutputConveyorConfigued(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_IsInputConveyorConfigued(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsInputConveyorConfigued(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Station(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StationRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationInLine p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationLocation
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker GetStaticSupportPinPicker(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void AssignTable(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool IsFeederAllowed(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point2d GetFeederTableSpecificMountOffset(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic RemoveInvalidNozzleChangers(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void RemoveNozzleChangerOnRow(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool get_SupportsTableDeconfiguration(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Table(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TableRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool get_EnablePerPocketNozzleChanger(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_NozzlePerReceptacle2(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_NozzlePerReceptacle2(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_NozzlePerReceptacle(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_NozzlePerReceptacle(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry get_AssignedGantryNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_Number(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_HeadMountedComponentCamera(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_StationaryComponentCamera(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentSensor(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_CoplanCamera(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_FlipChipCamera(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_AttachableHead(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void NozzleChangersClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void NozzleChangersRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void NozzleChangersAdd(int p0, int p1, int p2, int p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationSetup
    {
        [global::System.ServiceModel.OperationContract] dynamic get_FixedConveyorRailDistance(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_LocationNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_StopperInfoArea2Reverse(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_StopperInfoArea2Reverse(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_StopperInfoArea1Reverse(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_StopperInfoArea1Reverse(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_StopperInfo22(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_StopperInfo22(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_StopperInfo12(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_StopperInfo12(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOptReverseArea2(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOptReverseArea2(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOptReverseArea1(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOptReverseArea1(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOpt22(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOpt22(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOpt21(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOpt21(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool IsPCBAtReverseStopper_Int(int p0, int p1, int p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] int GetConfiguredType_Int(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] bool Supports2_Int(int p0, int p1, int p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] bool Supports_Int(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void set_IsCustomPlacementRangeEnabled(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomPlacementRangeEnabled(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SupportPinModuleType_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_SupportPinModuleType_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int[] get_AllowedSupportPinModuleTypes_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsArbitraySetupOfTrayFeeders(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsArbitraySetup(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_VisionAnalysisType(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_VisionAnalysisType(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsPeriodicFiducialMeasurement(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsOmit(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_SupportsPrePickConfiguration(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_ViPlacementIsAllowed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LongBoardStopperOffsetFront(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LongBoardStopperOffsetFront(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PCBTransport(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_PCBTransport(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_PCBTransportList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_BarcodeSystemTypeName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_BarcodeSystemTypeName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_BarcodeSystemTypeNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PCBCameraTypeName(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_PCBCameraTypeName(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_PCBCameraTypeNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType get_StationTypeNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ActivatePeriodicFiducialMeasurement(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PrePickMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_PlacementDistributionMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_IsSupportPinModuleActive(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_ArbitrarySetupMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SoftwareVersion(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_HeavyBoardConveyorMode(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OmitStation(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SlowConveyorMode(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_WhisperDownTheMachine(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeSystem(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_BarcodeSystemRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_BarcodeSystemNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_EndOfCluster(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationSetup p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit GetStaticPlacementRangeLimit(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] object get_VisionSystemTypeNameList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_StationTopologyConfiguration_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] bool get_IPlacementIsAllowed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_APlacementIsAllowed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PlacementModeAreaRear_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_PlacementModeAreaRear_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PlacementModeAreaFront_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_PlacementModeAreaFront_Int(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_MaxBoardWidthLeftConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DefaultMaxBoardWidthLeftConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_FixedRailPositionLeftConveyorLaneEnabled(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DefaultFixedRailPositionLeftConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_FixedRailPositionLeftConveyorLane(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_FixedRailPositionLeftConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_MaxBoardWidthRightConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DefaultMaxBoardWidthRightConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool get_FixedRailPositionRightConveyorLaneEnabled(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_DefaultFixedRailPositionRightConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_FixedRailPositionRightConveyorLane(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic get_FixedRailPositionRightConveyorLane(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationSetup Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PCBCamera(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PCBCameraRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_VisionSystem(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOpt12(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOpt12(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOUseOpt11(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool get_LBOUseOpt11(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPositionReverseArea2(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPositionReverseArea2(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPositionReverseArea1(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPositionReverseArea1(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPosition22(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPosition22(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPosition21(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPosition21(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPosition12(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPosition12(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LBOPosition11(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LBOPosition11(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LongBoardStopperOffsetRear(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_LongBoardStopperOffsetRear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool GetFixedConveyorRailPosition(int p0, int p1, int p2, int p3, out double p4);
        [global::System.ServiceModel.OperationContract] bool IsConveyorLaneSettingValid(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d GetPCBStopEdge2_Int(int p0, int p1, int p2, int p3, int p4, int p5);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d GetPCBStopEdge_Int(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] double GetMaxBoardWidth_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void GetNonLBOStopperRange(int p0, int p1, int p2, int p3, out double p4, out double p5);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStationType
    {
        [global::System.ServiceModel.OperationContract] int GetConveyorWideness_Int(int p0, int p1, int p2, int p3, double p4, bool p5, bool p6);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Option GetSupportPinModuleOption_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void GetOffsetMachineOriginToZeroPoint(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.Dictionary<int, int>>>> GetStationConfigurations_Int(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStopperInfo
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ReverseStopper(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_IsActive(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_PositionX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopperInfo p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStreamWrapper
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISupportPinList
    {
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void SupportPinPositionsClear(int p0);
        [global::System.ServiceModel.OperationContract] void SupportPinPositionsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void SupportPinPositionsAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISupportPinPosition
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StatusExt(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_StatusExt(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PinType(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PinTypeRef(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Priority(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_RefDesignator(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic get_RefDesignator(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_CalculatedTotalRadiusTolerance(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic get_CalculatedTotalDiameterTolerance(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_Required(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_RadiusTolerance(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SupportPinPosition p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISupportPinType
    {
        [global::System.ServiceModel.OperationContract] dynamic get_MaximumInterferingRadius(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_PinTipRadius(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] void set_StationDeviceId(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_MinimumRadiusAccuracy(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultRadiusTolerance(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_BaseTypeID_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITable
    {
        [global::System.ServiceModel.OperationContract] bool get_IsAnyFeederUnfixed(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyFeederFixed(int p0);
        [global::System.ServiceModel.OperationContract] int get_CountOfFeedersOnTable(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyFeederOnBlockedTrack(int p0);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool get_HasTrayFeeders(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsConstant(int p0);
        [global::System.ServiceModel.OperationContract] void set_IsInSplitMode(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_IsInSplitMode(int p0);
        [global::System.ServiceModel.OperationContract] void set_SplitLevel(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Frozen(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName_Int(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText_Int(int p0, int p1, string p2, string p3);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] object GetPUPValue(int p0, int p1, int? p2, double p3);
        [global::System.ServiceModel.OperationContract] bool InsertTrackArea(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void set_StationLocationContext(int p0, object p1);
        [global::System.ServiceModel.OperationContract] void set_StationLocationContextRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation get_StationLocationContextNi(int p0);
        [global::System.ServiceModel.OperationContract] void set_AllowRandomSetupDuringOnlinePreparation(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool RemoveFeeder(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool RemoveTrayReserve(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] bool HasFeeder(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool GetFeederTrack(int p0, int p1, ref int p2);
        [global::System.ServiceModel.OperationContract] bool RemoveFeederFromTrack(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool LoadFeeder(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, double p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] bool IsFeederAllowed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int GetTrackCount(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int GetEndTrackWithOutAdditionalBlockedTracks(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int GetEndTrack(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void FixFeedersAndComponents(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] bool ShiftFeedersFromBlockedTracks(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyComponentUnfixed(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsAnyComponentFixed(int p0);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void TrackInformationsClear(int p0);
        [global::System.ServiceModel.OperationContract] void TrackInformationsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void TrackInformationsAdd(int p0, int p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] bool AcceptFeederType(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool IsFeederTypeAllowed(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool LoadFeederOnFirstAvailableTrack2(int p0, int p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeeder LoadFeederOnFirstAvailableTrack(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool LoadFeeder2(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] bool GetFirstPossibleStartTrack2(int p0, int p1, ref int p2);
        [global::System.ServiceModel.OperationContract] bool AssignFeeder(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void SetAllUnFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, bool p1, bool p2);
        [global::System.ServiceModel.OperationContract] bool GetFirstPossibleStartTrack(int p0, int p1, ref int p2);
        [global::System.ServiceModel.OperationContract] bool ChangeFeeder(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] bool GetEmptyTrackArea(int p0, int p1, ref global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITableInsert
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AssignTable(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable GetStaticTable(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Table(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TableRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table get_TableNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_TableInsertType_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_TableInsertType_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableInsert Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITableLocation
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITableType
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TableType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] bool IsFeederTypeAllowed(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int GetEffectiveTrackStep(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool AcceptStartTrack(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int PinToTrack(int p0, int p1);
        [global::System.ServiceModel.OperationContract] bool GetNearestPin(int p0, int p1, out int p2);
        [global::System.ServiceModel.OperationContract] double GetTrackWidth(int p0);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, out double p1, out double p2, out double p3);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, out double p1, out double p2, out double p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITapeFeeder
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void CopyComponents(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllUnFixed(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void PutFeederType(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, dynamic p1, dynamic p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeeder p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITapeFeederType
    {
        [global::System.ServiceModel.OperationContract] int GetPUPValue(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetHole1Hole2(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITapeFixedReserve
    {
        [global::System.ServiceModel.OperationContract] void GetOffset(dynamic p0, dynamic p1, dynamic p2, out double p3, out double p4, out double p5);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType get_typeNi(dynamic p0, dynamic p1, dynamic p2);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITapeFixedReserveType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] int GetFeederCycleTime(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int GetDefaultPitch(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double GetPUPYOffset(int p0, double p1);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_SupportedPickUpPositionValues(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] int GetPUPValue(int p0, double p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITapeReserve
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] object GetPUPValue(int p0, dynamic p1, dynamic p2, int p3, int? p4, double p5);
        [global::System.ServiceModel.OperationContract] int GetCalculatedPUPValue(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ResetUserDefinedPickupPosition(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool AssignComponentAndOffset(int p0, dynamic p1, dynamic p2, int? p3, int? p4, bool p5);
        [global::System.ServiceModel.OperationContract] double GetPUPYOffset(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_SupportedPickUpPositionValues(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_CanOverrideAutomaticTapeFeederPickUpPosition(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] bool get_HasUserDefinedPickupPosition(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ComponentObject(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentObjectRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_ComponentObjectNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_HeadWaitTime(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CycleTime(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentIsFixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_TapePitch(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntAdd(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeReserve Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeReserve p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrackArea
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetTrackSize(int p0, int p1, int p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetTrackSize(int p0, int p1, int p2, out double p3, out double p4);
        [global::System.ServiceModel.OperationContract] bool Fit(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] int CountTracks(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SetTracks(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] void set_Blocked(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_TrackLength(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_TrackWidth(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Feeder(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] void set_Loaded(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_EndTrack(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackArea p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrackInformation
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation p0);
        [global::System.ServiceModel.OperationContract] void set_Frozen(dynamic p0, dynamic p1, dynamic p2, bool p3);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrayFeeder
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] bool AddTrayReserve2(int p0, int p1, int p2, int? p3, int p4, bool p5);
        [global::System.ServiceModel.OperationContract] bool MoveTrayToLevel(int p0, int p1, int p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] int GetLevel2(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] int GetLevel(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void CopyComponents(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void PutFeederType(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void SetAllFixed(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, int p1, int p2, double p3, double p4, double p5);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, int p1, int p2, ref double p3, ref double p4, ref double p5);
        [global::System.ServiceModel.OperationContract] bool AssignComponent(int p0, int p1, int p2, int p3, int? p4, int? p5);
        [global::System.ServiceModel.OperationContract] bool RemoveTrayReserveFromLevelIndex(int p0, int p1, int p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] bool RemoveTrayReserve(int p0, int p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] bool AddTrayReserve(int p0, int p1, int p2, int? p3, int p4, bool p5);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Fixed(int p0, int p1, int p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_StartTrack(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CarrierOffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_CarrierOffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void CarriersMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void CarriersSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void CarriersClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void CarriersRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void CarriersAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeeder p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrayFeederAssignment
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Orientation_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederAssignment p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrayFeederType
    {
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetOffsetHole1Hole2(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetCarrierOffset(int p0, ref double p1, ref double p2, ref double p3);
        [global::System.ServiceModel.OperationContract] void GetCarrierOffsetZeroPoint(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void GetCarrierSize(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] bool get_IsArbitraryCarrier(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType LoadNi(dynamic p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrayReserve
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int GetPUPValue(int p0, dynamic p1, dynamic p2, int p3, int? p4, double p5);
        [global::System.ServiceModel.OperationContract] bool AssignComponentAndOffset(int p0, dynamic p1, dynamic p2, int? p3, int? p4, bool p5);
        [global::System.ServiceModel.OperationContract] void SetVirtualOffsetVectorY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double GetVirtualOffsetVectorY(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetVirtualOffsetVectorX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] double GetVirtualOffsetVectorX(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void SetVirtualOffsetVector(int p0, dynamic p1, dynamic p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetVirtualOffsetVector(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void PutFeederOffset(int p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void SetOffset(int p0, dynamic p1, dynamic p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void GetOffset(int p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] void set_Orientation_Int(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_Orientation_Int(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_ComponentObject(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentObjectRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Component get_ComponentObjectNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_HeadWaitTime(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_CycleTime(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ComponentIsFixed(int p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ID(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void VerificationAttributes_IntAdd(int p0, dynamic p1, dynamic p2, int p3, int p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserve Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create(int p0);
        [global::System.ServiceModel.OperationContract(Name = "Create_1")] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserve p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITrayReserveType
    {
        [global::System.ServiceModel.OperationContract] void set_Height(int p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic get_Height(int p0);
        [global::System.ServiceModel.OperationContract] void set_Width(int p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic get_Width(int p0);
        [global::System.ServiceModel.OperationContract] void set_Length(int p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic get_Length(int p0);
        [global::System.ServiceModel.OperationContract] dynamic get_BaseResourceObjectId_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsCustomObject(int p0);
        [global::System.ServiceModel.OperationContract] void set_PickUpPlaceX_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultFeederSpeedProfile(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_ConsiderComponentHeight(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, global::System.Drawing.Color p1);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultFeederType(int p0, int? p1);
        [global::System.ServiceModel.OperationContract] void set_BaseTypeID_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_AsymmetricMargins(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] void set_AsymmetricDefaultMarginY_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_AsymmetricDefaultMarginX_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_BottomMargin(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_BottomMargin(int p0);
        [global::System.ServiceModel.OperationContract] void set_TopMargin(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_TopMargin(int p0);
        [global::System.ServiceModel.OperationContract] void set_RightMargin(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_RightMargin(int p0);
        [global::System.ServiceModel.OperationContract] void SetSize(int p0, double p1, double p2);
        [global::System.ServiceModel.OperationContract] void GetSize(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] dynamic get_ReserveFormat_Int(int p0);
        [global::System.ServiceModel.OperationContract] bool get_IsFlipChipWafer(int p0);
        [global::System.ServiceModel.OperationContract] void set_MIndexFirstReceptacle(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_NIndexFirstReceptacle(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_DefaultFeederName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_DefaultFeederName(int p0);
        [global::System.ServiceModel.OperationContract] void set_DefaultFeederShortName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_DefaultFeederShortName(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_TrayFeederListShortName(int p0);
        [global::System.ServiceModel.OperationContract] void set_BottomMarginEx(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_BottomMarginEx(int p0);
        [global::System.ServiceModel.OperationContract] void set_TopMarginEx(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_TopMarginEx(int p0);
        [global::System.ServiceModel.OperationContract] void set_RightMarginEx(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_RightMarginEx(int p0);
        [global::System.ServiceModel.OperationContract] void CalculateMargins(int p0);
        [global::System.ServiceModel.OperationContract] void SetOffsetZeroPoint(int p0, double p1, double p2);
        [global::System.ServiceModel.OperationContract] void GetOffsetZeroPoint(int p0, ref double p1, ref double p2);
        [global::System.ServiceModel.OperationContract] void set_LeftMargin(int p0, double p1);
        [global::System.ServiceModel.OperationContract] dynamic get_LeftMargin(int p0);
        [global::System.ServiceModel.OperationContract] void set_FirstReceptacleLocationY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_FirstReceptacleLocationX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_UsersFirstReceptacle_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void PickUpPlaceYRules_IntClear(int p0);
        [global::System.ServiceModel.OperationContract] void PickUpPlaceYRules_IntRemove(int p0, int p1, double p2);
        [global::System.ServiceModel.OperationContract] int PickUpPlaceYRules_IntAdd2(int p0, int p1, double p2, double p3);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void AssignedTrayFeederTypesClear(int p0);
        [global::System.ServiceModel.OperationContract] void AssignedTrayFeederTypesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void AssignedTrayFeederTypesAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void FiducialsMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void FiducialsSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void FiducialsClear(int p0);
        [global::System.ServiceModel.OperationContract] void FiducialsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void FiducialsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] void FeederSpeedProfilesClear(int p0);
        [global::System.ServiceModel.OperationContract] void FeederSpeedProfilesRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int FeederSpeedProfilesAdd2(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_LeftMarginEx(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_LeftMarginEx(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.ArrayList get_TrayFeederList(int p0);
        [global::System.ServiceModel.OperationContract] void set_SymmetricMargins(int p0, bool p1);
        [global::System.ServiceModel.OperationContract] bool get_SymmetricMargins(int p0);
        [global::System.ServiceModel.OperationContract] void set_PocketLength(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_PocketLength(int p0);
        [global::System.ServiceModel.OperationContract] void set_PocketWidth(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_PocketWidth(int p0);
        [global::System.ServiceModel.OperationContract] void set_SeperationDistanceY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_SeperationDistanceY(int p0);
        [global::System.ServiceModel.OperationContract] void set_SeperationDistanceX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] double get_SeperationDistanceX(int p0);
        [global::System.ServiceModel.OperationContract] void set_Rows(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_Rows(int p0);
        [global::System.ServiceModel.OperationContract] void set_Columns(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int get_Columns(int p0);
        [global::System.ServiceModel.OperationContract] void set_OffsetZeroPointX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_HeadWaitTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_CycleTime(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_PickUpPlaceY_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Species_Int(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_OverallHeight(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_IncompleteTrayDescription(int p0, bool p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IUser
    {
        [global::System.ServiceModel.OperationContract] string ReadSettings(int p0, string p1);
        [global::System.ServiceModel.OperationContract] bool SaveSettings(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] bool get_CanChangePassword(int p0);
        [global::System.ServiceModel.OperationContract] void set_LastName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_FirstName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_Password(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void set_UserID(int p0, string p1);
        [global::System.ServiceModel.OperationContract] string get_UserID(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IUserGroup
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void set_Comment(int p0, dynamic p1, dynamic p2, string p3);
        [global::System.ServiceModel.OperationContract] void UsersClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void UsersRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] int UsersAdd2(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.UserGroup Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.UserGroup p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVacuumToolSettings
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolSettings Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVacuumToolSetup
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Type(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_TypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVacuumToolType
    {
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, double p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IValidHeadOption
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidHeadOption Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AngleConsumptionOnStarAxis(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_HeadOperationMode_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_AttachableHeadType(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_AttachableHeadTypeRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidNozzleTypesMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ValidNozzleTypesSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ValidNozzleTypesClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ValidNozzleTypesRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidNozzleTypesAdd(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidHeadOption Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidHeadOption p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IValidNozzleType
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_NozzleType(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_NozzleTypeRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidNozzleType Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidNozzleType p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IValidPlacementOption
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidHeadOptionsMove(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ValidHeadOptionsSwap(int p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void ValidHeadOptionsClear(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ValidHeadOptionsRemove(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void ValidHeadOptionsAdd(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption Create();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVelocityProfile
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVerificationAttribute
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Value(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVisionDataManager
    {
        [global::System.ServiceModel.OperationContract] dynamic GetSystemDefaults_Int(int? p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob GetEffectiveVisionData_Int(int? p0, int? p1, int? p2, int? p3, int p4, out int p5);
        [global::System.ServiceModel.OperationContract] void PutStationDefault_Int(int? p0, int? p1, int? p2, int p3, int? p4);
        [global::System.ServiceModel.OperationContract] void PutLineDefault_Int(int? p0, int? p1, int? p2, int p3, int? p4);
        [global::System.ServiceModel.OperationContract] void PutSystemDefault_Int(int? p0, int? p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] int FindStationDefault_Int(int? p0, int? p1, int? p2, out global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType p3);
        [global::System.ServiceModel.OperationContract] int FindLineDefault_Int(int? p0, int? p1, int? p2, out global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType p3);
        [global::System.ServiceModel.OperationContract] int FindSystemDefault_Int(int? p0, int? p1, out global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType p2);
        [global::System.ServiceModel.OperationContract] void MakeStationDefault_Int(int? p0, int? p1, int? p2, int p3, int? p4);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob GetVisionData_Int(int? p0, int? p1, int? p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] void RemoveBlob_Int(int? p0, int? p1, int? p2, int? p3, int p4);
        [global::System.ServiceModel.OperationContract] void MakeSystemDefault_Int(int? p0, int? p1, int p2, int? p3);
        [global::System.ServiceModel.OperationContract] void MakeLineDefault_Int(int? p0, int? p1, int? p2, int p3, int? p4);
        [global::System.ServiceModel.OperationContract] void PutVisionData_Int(int? p0, int? p1, int? p2, int? p3, int p4, int? p5);
        [global::System.ServiceModel.OperationContract] void BlobContainersClear();
        [global::System.ServiceModel.OperationContract] void BlobContainersRemove(dynamic p0);
        [global::System.ServiceModel.OperationContract] void BlobContainersAdd(dynamic p0, int p1);
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVisionSystem
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_StaticVisionSystem(int p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticVisionSystemRef(int p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem get_StaticVisionSystemNi(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VisionSystem Reload(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VisionSystem p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IWaferLevelPackageBoardElement
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Recipe get_RecipeNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_AssembledPCBCountString(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorNumeratorYMicroMeter(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_MoldingFactorNumeratorYMicroMeter(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorNumeratorXMicroMeter(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_MoldingFactorNumeratorXMicroMeter(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_MoldingFactorY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] int get_MoldingFactorX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] double get_OffsetY(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] double get_OffsetX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorDenominatorY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorNumeratorY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorDenominatorX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MoldingFactorNumeratorX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MoldingCenterOffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_MoldingCenterOffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ExplicitOffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_ExplicitOffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_BoardOrientation_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_GridBoard(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_GridBoardRef(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement p0);
    }
}
namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IClusterJob
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterJob LoadNi(int p0);
        [global::System.ServiceModel.OperationContract(Name = "LoadNiByPath")] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterJob LoadNi(string p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterJob CreateFromFolder(int p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterJob CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterJob CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] void JobsAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void JobsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void JobsClear(int p0);
        [global::System.ServiceModel.OperationContract] void JobsSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void JobsMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void RecipesInAllClustersAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void RecipesInAllClustersRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void RecipesInAllClustersClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsAdd(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CompMaxSetupCountsClear(int p0);
        [global::System.ServiceModel.OperationContract] void XMLClusterParamsAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void XMLClusterParamsRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void XMLClusterParamsClear(int p0);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void ClusterRecipesClear(int p0);
        [global::System.ServiceModel.OperationContract] void RecipesInclusiveAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void RecipesInclusiveRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void RecipesInclusiveClear(int p0);
        [global::System.ServiceModel.OperationContract] void RecipesExclusiveAdd(int p0, string p1, int p2);
        [global::System.ServiceModel.OperationContract] void RecipesExclusiveRemove(int p0, string p1);
        [global::System.ServiceModel.OperationContract] void RecipesExclusiveClear(int p0);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
    }
}
namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFixedProcessingFeederDivision
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision p0);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FixedProcessingFeederDivision Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(int p0, int p1, int p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ID(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetZ(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Shape_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SizeX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeY(int p0, int p1, int p2, double p3);
    }
}
