/*
 * Pairs a legal entity ID with a payroll type ID; both default to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class LegalEntityPayrollType
    {
        public int LegalEntityID { get; set; }
        public int PayrollTypeID { get; set; }       
    }
}
