/*
 * Numbers marital statuses 1 to 12; each name starts with a letter code, but values follow
 * declaration order, not those letters.
 */
namespace CalbeNex.Common.Enums
{
    public enum MaritalStatusType
    {
        C_Common_Law = 1,
        D_Divorced = 2,
        E_Separated = 3,
        H_Head_of_Household = 4,
        L_DissDeclLost_Civil_Partner = 5,
        M_Married = 6,
        P_Civil_Partnership = 7,
        S_Single = 8,
        T_Surviving_Civil_Partner = 9,
        U_Unknown = 10,
        V_Dissolved_Civil_Partnership = 11,
        W_Widowed = 12
    }
}
