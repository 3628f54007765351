/*
 * Adds a single state code string to the base request; it is null until set.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class CheckStateTaxRequest : RequestBase
    {
        public string StateCode { get; set; }

    }
}
