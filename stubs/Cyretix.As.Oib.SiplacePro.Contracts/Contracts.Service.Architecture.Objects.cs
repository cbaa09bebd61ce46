namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICheckAliveEnhanced
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CheckAliveResponse CheckAliveEnhanced(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CheckAliveRequest p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ICommonQueries
    {
        [global::System.ServiceModel.OperationContract] void Initialize();
        [global::System.ServiceModel.OperationContract] dynamic QueryBoardsForHeightMeasurementPoints();
        [global::System.ServiceModel.OperationContract] dynamic QueryBoardsForVacuumToolType();
        [global::System.ServiceModel.OperationContract] dynamic QueryJobsForPrinterSetup(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryJobsForSetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForPrinterSetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForSetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryJobsForLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForBoardDimensions();
        [global::System.ServiceModel.OperationContract] dynamic QueryForProcessTagsOfLine();
        [global::System.ServiceModel.OperationContract] dynamic QueryForProcessTagsOfBoardTopSide();
        [global::System.ServiceModel.OperationContract] dynamic QueryForProcessTagsOfBoardBottomSide();
        [global::System.ServiceModel.OperationContract] dynamic QueryTraysForFeeder(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryStationsOfSetupsForComponent(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryStationsForLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QuerySetupsForLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QuerySetupsForFeeder(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QuerySetupsForBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForLine2(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForCustomDataExtension(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryRecipesForBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryProductionSchedulesForLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryPlacementListsForComponentShape(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryPlacementListsForComponent(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryNozzlesForComponent(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForTablesNotReferencedBySetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryForRefDesignatorsWithPlaceCoordOfPlaceList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForRefDesignatorsOfComponentOnPlaceList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForQuantityOfComponentOnPlacementList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForPlacementListsOfBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedCompsPerCompTypeOnPlacementList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedCompsPerCompTypeOnBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedAndOmittedComponentsOnPlacementList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNumberOfPlacedAndOmittedComponentsOnBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForNozzlesInNozzleChangersOfSetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryForNozzlesInHeadsOfSetups();
        [global::System.ServiceModel.OperationContract] dynamic QueryForJobsAndProductionSchedulesUsingRecipe(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeedersWithComponentOfSetup(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeederInformationOfComponent(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeederInformationOfAllTrays();
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeederInformationOfAllComponentsWithoutComponentShapes();
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeederInformationOfAllComponentShapes();
        [global::System.ServiceModel.OperationContract] dynamic QueryForFeederInformationOfAllComponents();
        [global::System.ServiceModel.OperationContract] dynamic QueryForCycleTimesOfBoardInLine(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForCycleTimesOfBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForCycleTimeOfRecipe(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsed();
        [global::System.ServiceModel.OperationContract] dynamic QueryForCompShapesWithReducedAcceleration();
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsWithQuantityOnBoard(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsWithComponentShape();
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsUsedOnSeveralBoards(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsOfSetupsWithLocation(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsed(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsOfSetupsNotUsedOnBoards(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsOfSetups(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentsNotUsedOnSeveralBoards(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentShapesWithNozzles();
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentShapesWithCameras();
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentShapesUsedOnSeveralBoards(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentShapesOfSetups(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForComponentShapesNotUsedOnSeveralBoards(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForBoardsUsingPlacementList(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForBoardAttributesOfRecipe(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllCompsWithCompShapeCommentAndDimensions();
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllCompShapesWithDimensions();
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllComponentsWithComponentShapeNotInPlacementLists();
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllComponentShapesWithComments();
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllComponentShapesNotAssignedToComponent();
        [global::System.ServiceModel.OperationContract] dynamic QueryComponentShapesForNozzle(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryComponentShapesForFeeder(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryComponentShapesForCamera(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryComponentsForFeeder(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryComponentsForComponentShape(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryCamerasForComponentShape(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryBoardsForComponent(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryBoardForCompWithCompShapeAndQuantity(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryBoardForComponentsWithCoplanarity(dynamic p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity> QueryAllComponentsHavingBarcode(string p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryForAllComponentsWithAllAlternativeComponentShapes();
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IInventory
    {
        [global::System.ServiceModel.OperationContract] void ExternalLinksMove(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksSwap(int p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void ExternalLinksClear(int p0);
        [global::System.ServiceModel.OperationContract] void ExternalLinksRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void ExternalLinksAdd(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void CommentsClear(int p0);
        [global::System.ServiceModel.OperationContract] void CommentsRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] int CommentsAdd2(int p0, int p1, string p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Inventory LoadNi(dynamic p0);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithName(int p0, string p1);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolderWithNameUserText(int p0, string p1, string p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateFromFolder(int p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrivateHelpers
    {
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<int> QueryRecipesContainingBoardGroupGuid(string p0);
        [global::System.ServiceModel.OperationContract] dynamic QueryAlternativeComponentRuleSets(global::System.Collections.Generic.List<int> p0, dynamic p1);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<int> QueryUsedPlacementListOfRecipes(global::System.Collections.Generic.List<int> p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<int> QueryUsedPlacementListOfAllRecipesUsingSetup(int p0);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<int> QueryUsedPlacementListOfBoards(global::System.Collections.Generic.List<int> p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStartEndTrackArea
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITimeStampManager
    {
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<int, double> GetObjectWithSpecifiedTimeStamps2_Int(dynamic p0, global::System.Collections.Generic.List<int> p1, bool p2, bool p3, out int p4);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.KeyValuePair<double, int>> GetObjectWithSpecifiedTimeStamps3_Int(dynamic p0, global::System.Collections.Generic.List<int> p1, bool p2, out int p3);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<int, double> GetObjectWithSpecifiedTimeStamps_Int(dynamic p0, global::System.Collections.Generic.List<int> p1, bool p2, out int p3);
        [global::System.ServiceModel.OperationContract] double GetObjectWithTimeStamp(dynamic p0, out int p1);
        [global::System.ServiceModel.OperationContract] double GetTrackedTimeStamps(dynamic p0, out double p1);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IXmlExport
    {
    }
}
namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects
{
    /// <summary>The line server's session service: session data, licence queries, identities and folders.</summary>
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISession
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Folder CreateFolder(int nParentFolderOid, string strName);
        [global::System.ServiceModel.OperationContract] void DeleteObject(int nOid);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity> GetObjectsInUse(int nOid, bool bRecursive);
        string DatabaseId { [global::System.ServiceModel.OperationContract] get; }
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Session LoadData();
        [global::System.ServiceModel.OperationContract] bool HasAdapterLicense();
        [global::System.ServiceModel.OperationContract] bool IsLicensed(string licenseModule, out global::System.DateTime expireDate, out bool bLicenseDoesNotExist);
        [global::System.ServiceModel.OperationContract] string GetAdapterTimeZone();
        [global::System.ServiceModel.OperationContract] void SynchronizeLoadedServerObjects(global::System.Collections.Generic.List<int> cachedServerOids);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Folder> GetFolders(string strParams);
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity> GetIdentities(string strParams);
        [global::System.ServiceModel.OperationContract] void StartTransaction();
        [global::System.ServiceModel.OperationContract] void StartBulkTransaction(int bulkTransactionType, bool bKeepObjectsOpen);
        /// <summary>Commits the open transaction; returns temporary OID -> server OID of the objects it created.</summary>
        [global::System.ServiceModel.OperationContract] global::System.Collections.Generic.Dictionary<int, int> Commit();
        [global::System.ServiceModel.OperationContract] void Rollback();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SecurityManager GetSecurityManager();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager GetCommentManager();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VisionDataManager GetVisionDataManager();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager GetProductionDataManager();
    }
}
