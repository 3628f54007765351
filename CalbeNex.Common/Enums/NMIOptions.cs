/*
 * Numbers twelve NMI sections in declared order, from NMIHeader as 1 to NMIUDF as 12.
 */
namespace CalbeNex.Common.Enums
{
    public enum NMIOptions
    {
        NMIHeader = 1,
        NMIRequirements,
        NMICertificates,
        NMICompetencies,
        NMIPricing,
        NMIWorkLocation,
        NMIWorkSchedule,
        NMIAttachments,
        NMIManagedProject,
        NMINotes,
        NMISubmissions,
        NMIUDF
    }
}
