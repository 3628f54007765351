/*
 * Holds one job in a member's employment history, with each editable field wrapped in a
 * CustomizedField.
 */
namespace CalbeNex.Models
{
    public class MemberJob
    {
        public int MemberJobId { get; set; }
        public int ResourceID { get; set; }
        public string ResourceCode { get; set; }
        /// <summary>
        /// There is no constructor, so every CustomizedField here starts null and callers must
        /// create it before use.
        /// </summary>
        public CustomizedField Employer { get; set; }
        public CustomizedField Supervisor { get; set; }
        public CustomizedField Title { get; set; }
        public CustomizedField LeaveReason { get; set; }
        public CustomizedField StartDate { get; set; }
        public CustomizedField EndDate { get; set; }
        public CustomizedField Address { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField ZipCode { get; set; }
        public CustomizedField Phone { get; set; }
        public CustomizedField CurrentEmployer { get; set; }
        public CustomizedField ContactAllowed { get; set; }
        public CustomizedField State { get; set; }
        public CustomizedField Country { get; set; }
        public CustomizedField EmailAddress { get; set; }
        /// <summary>
        /// Salary is nullable, so an unknown salary differs from zero; Created is a plain DateTime
        /// and reads as DateTime.MinValue until set.
        /// </summary>
        public decimal? Salary { get; set; }
        public System.DateTime Created { get; set; }
    }
}
