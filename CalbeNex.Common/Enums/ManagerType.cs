/*
 * Codes three manager roles with sparse values 1, 7 and 8.
 */
namespace CalbeNex.Common.Enums
{
    public enum ManagerType
    {
        PrimaryManager = 1,
        Procurementontact = 7,
        SOWSigner = 8
    }
}
