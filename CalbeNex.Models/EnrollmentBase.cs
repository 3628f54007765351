/*
 * Base request adding an enrollment ID and an enrollment client ID; both default to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class EnrollmentBase : RequestBase
    {        
        public int EnrollmentID { get; set; }
        public int EnrollmentClientID { get; set; }        
    }
}
