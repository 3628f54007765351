/*
 * Numbers six engagement filter fields from 0; BusinessUnit is therefore the type's default.
 */
namespace CalbeNex.Common.Enums
{
    public enum FilterWELNEVIKFieldID
    {
        BusinessUnit = 0,
        EstimatedCost = 1,
        EngagementName = 2,
        EngagementStartDate = 3,
        EngagementEndDate = 4,
        EngagementApprovedBudget = 5
    }
}
