/*
 * History tab ids; Notes and NotesCompliance follow Workers implicitly, becoming 4 and 5.
 */
namespace CalbeNex.Common.Enums
{
    public enum RequisitionHistoryTabs
    {
        RequisitionDetails = 1,
        Milestons = 2,
        Workers = 3,
        Notes,
        NotesCompliance,
        ScopeofWork = 19,
        Appendices = 20,
        SupplementalClauses = 21,
    }
}
