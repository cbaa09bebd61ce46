namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.CommonQueries
{
    public partial class CommonQueriesInputMultipleObjects
    {
        public dynamic Identities { get; set; }
        public dynamic AdditionalIdentitiy { get; set; }
    }
    public partial class CommonQueriesInputOneObject
    {
        public dynamic Identity { get; set; }
        public string AdditionalStringParameter { get; set; }
    }
    public partial class QueryBoardForComponentsWithCoplanarityResult
    {
        public QueryBoardForComponentsWithCoplanarityResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryBoardForCompWithCompShapeAndQuantityResult
    {
        public QueryBoardForCompWithCompShapeAndQuantityResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryBoardsForComponentResult
    {
        public QueryBoardsForComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryBoardsForHeightMeasurementPointsResult
    {
        public QueryBoardsForHeightMeasurementPointsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryBoardsForVacuumToolTypeResult
    {
        public QueryBoardsForVacuumToolTypeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryCamerasForComponentShapeResult
    {
        public QueryCamerasForComponentShapeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryComponentsForComponentShapeResult
    {
        public QueryComponentsForComponentShapeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryComponentsForFeederResult
    {
        public QueryComponentsForFeederResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryComponentShapesForCameraResult
    {
        public QueryComponentShapesForCameraResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryComponentShapesForFeederResult
    {
        public QueryComponentShapesForFeederResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryComponentShapesForNozzleResult
    {
        public QueryComponentShapesForNozzleResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllComponentShapesNotAssignedToComponentResult
    {
        public QueryForAllComponentShapesNotAssignedToComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllComponentShapesWithCommentsResult
    {
        public QueryForAllComponentShapesWithCommentsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllComponentsWithAllAlternativeComponentShapesResult
    {
        public QueryForAllComponentsWithAllAlternativeComponentShapesResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllComponentsWithComponentShapeNotInPlacementListsResult
    {
        public QueryForAllComponentsWithComponentShapeNotInPlacementListsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllCompShapesWithDimensionsResult
    {
        public QueryForAllCompShapesWithDimensionsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForAllCompsWithCompShapeCommentAndDimensionsResult
    {
        public QueryForAllCompsWithCompShapeCommentAndDimensionsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForBoardAttributesOfRecipeResult
    {
        public QueryForBoardAttributesOfRecipeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForBoardDimensionsResult
    {
        public QueryForBoardDimensionsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForBoardsUsingPlacementListResult
    {
        public QueryForBoardsUsingPlacementListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentShapesNotUsedOnSeveralBoardsResult
    {
        public QueryForComponentShapesNotUsedOnSeveralBoardsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentShapesOfSetupsResult
    {
        public QueryForComponentShapesOfSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentShapesUsedOnSeveralBoardsResult
    {
        public QueryForComponentShapesUsedOnSeveralBoardsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentShapesWithCamerasResult
    {
        public QueryForComponentShapesWithCamerasResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentShapesWithNozzlesResult
    {
        public QueryForComponentShapesWithNozzlesResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsNotUsedOnSeveralBoardsResult
    {
        public QueryForComponentsNotUsedOnSeveralBoardsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsOfSetupsNotUsedOnBoardsResult
    {
        public QueryForComponentsOfSetupsNotUsedOnBoardsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsOfSetupsResult
    {
        public QueryForComponentsOfSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsedResult
    {
        public QueryForComponentsOfSetupsWithBoardsWhereTheyAreUsedResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsOfSetupsWithLocationResult
    {
        public QueryForComponentsOfSetupsWithLocationResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsUsedOnSeveralBoardsResult
    {
        public QueryForComponentsUsedOnSeveralBoardsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsWithComponentShapeResult
    {
        public QueryForComponentsWithComponentShapeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForComponentsWithQuantityOnBoardResult
    {
        public QueryForComponentsWithQuantityOnBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsedResult
    {
        public QueryForCompShapesWithReducedAccelerationAndWhereTheyAreUsedResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForCompShapesWithReducedAccelerationResult
    {
        public QueryForCompShapesWithReducedAccelerationResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForCycleTimeOfRecipeResult
    {
        public QueryForCycleTimeOfRecipeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForCycleTimesOfBoardInLineResult
    {
        public QueryForCycleTimesOfBoardInLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForCycleTimesOfBoardResult
    {
        public QueryForCycleTimesOfBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeederInformationOfAllComponentShapesResult
    {
        public QueryForFeederInformationOfAllComponentShapesResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeederInformationOfAllComponentsResult
    {
        public QueryForFeederInformationOfAllComponentsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeederInformationOfAllComponentsWithoutComponentShapesResult
    {
        public QueryForFeederInformationOfAllComponentsWithoutComponentShapesResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeederInformationOfAllTraysResult
    {
        public QueryForFeederInformationOfAllTraysResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeederInformationOfComponentResult
    {
        public QueryForFeederInformationOfComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForFeedersWithComponentOfSetupResult
    {
        public QueryForFeedersWithComponentOfSetupResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForJobsAndProductionSchedulesUsingRecipeResult
    {
        public QueryForJobsAndProductionSchedulesUsingRecipeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNozzlesInHeadsOfSetupsResult
    {
        public QueryForNozzlesInHeadsOfSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNozzlesInNozzleChangersOfSetupsResult
    {
        public QueryForNozzlesInNozzleChangersOfSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedAndOmittedComponentsOnBoardResult
    {
        public QueryForNumberOfPlacedAndOmittedComponentsOnBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedAndOmittedComponentsOnPlacementListResult
    {
        public QueryForNumberOfPlacedAndOmittedComponentsOnPlacementListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoardResult
    {
        public QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceListResult
    {
        public QueryForNumberOfPlacedCompShapesPerCompShapeTypeOnPlaceListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedCompsPerCompTypeOnBoardResult
    {
        public QueryForNumberOfPlacedCompsPerCompTypeOnBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForNumberOfPlacedCompsPerCompTypeOnPlacementListResult
    {
        public QueryForNumberOfPlacedCompsPerCompTypeOnPlacementListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoardResult
    {
        public QueryForOverallQuantityOfPlacedAndOmittedComponentsOnBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForPlacementListsOfBoardResult
    {
        public QueryForPlacementListsOfBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForProcessTagsOfBoardBottomSideResult
    {
        public QueryForProcessTagsOfBoardBottomSideResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForProcessTagsOfBoardTopSideResult
    {
        public QueryForProcessTagsOfBoardTopSideResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForProcessTagsOfLineResult
    {
        public QueryForProcessTagsOfLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForQuantityOfComponentOnPlacementListResult
    {
        public QueryForQuantityOfComponentOnPlacementListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForRefDesignatorsOfComponentOnPlaceListResult
    {
        public QueryForRefDesignatorsOfComponentOnPlaceListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceListResult
    {
        public QueryForRefDesignatorsWithPlaceCoordAndAngleOfCompOnPlaceListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForRefDesignatorsWithPlaceCoordOfPlaceListResult
    {
        public QueryForRefDesignatorsWithPlaceCoordOfPlaceListResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryForTablesNotReferencedBySetupsResult
    {
        public QueryForTablesNotReferencedBySetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryJobsForLineResult
    {
        public QueryJobsForLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryJobsForPrinterSetupResult
    {
        public QueryJobsForPrinterSetupResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryJobsForSetupsResult
    {
        public QueryJobsForSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryNozzlesForComponentResult
    {
        public QueryNozzlesForComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryPlacementListsForComponentResult
    {
        public QueryPlacementListsForComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryPlacementListsForComponentShapeResult
    {
        public QueryPlacementListsForComponentShapeResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryProductionSchedulesForLineResult
    {
        public QueryProductionSchedulesForLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForBoardResult
    {
        public QueryRecipesForBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForCustomDataExtensionResult
    {
        public QueryRecipesForCustomDataExtensionResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForLine2Result
    {
        public QueryRecipesForLine2Result(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForLineResult
    {
        public QueryRecipesForLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForPrinterSetupsResult
    {
        public QueryRecipesForPrinterSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryRecipesForSetupsResult
    {
        public QueryRecipesForSetupsResult(dynamic p0, dynamic p1) { }
    }
    public partial class QuerySetupsForBoardResult
    {
        public QuerySetupsForBoardResult(dynamic p0, dynamic p1) { }
    }
    public partial class QuerySetupsForFeederResult
    {
        public QuerySetupsForFeederResult(dynamic p0, dynamic p1) { }
    }
    public partial class QuerySetupsForLineResult
    {
        public QuerySetupsForLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryStationsForLineResult
    {
        public QueryStationsForLineResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryStationsOfSetupsForComponentResult
    {
        public QueryStationsOfSetupsForComponentResult(dynamic p0, dynamic p1) { }
    }
    public partial class QueryTraysForFeederResult
    {
        public QueryTraysForFeederResult(dynamic p0, dynamic p1) { }
    }
}
