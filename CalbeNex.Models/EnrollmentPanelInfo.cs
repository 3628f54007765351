/*
 * Describes one panel of an enrollment step, with its order, default flag, visibility and field
 * list. EnrollmentStepID is nullable, so a panel can have no step; the field list is null until
 * assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class EnrollmentPanelInfo
    {
        public int EnrollmentPanelID { get; set; }
        public int? EnrollmentStepID { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public short Order { get; set; }
        public bool IsDefault { get; set; }
        public string AvailableToken { get; set; }
        
        public List<EnrollmentFieldInfo> EnrollmentFieldInfoList { get; set; }

        public bool Visible { get; set; }
    }
}
