/*
 * Adds one flag to the base response; it reads false unless set.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class CheckStateTaxResponse : ResponseBase
    {
        public bool HasStateTax { get; set; }
    }
}
