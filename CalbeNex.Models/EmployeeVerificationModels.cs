/*
 * Enrollment request models built on EnrollmentBase, one adding a ResidencyID and one carrying
 * verification details.
 */
namespace CalbeNex.Models
{
	public class EmployeeVerificationRequest : EnrollmentBase
	{
		public int ResidencyID { get; set; }
	}

	public class SaveEmployeeVerificationInfoRequest : EnrollmentBase
	{
		public EmployeeVerificationInfoRequest EmployeeVerificationInfo { get; set; }

		/// <summary>
		/// Starts the details non-null so callers can fill fields directly.
		/// </summary>
		public SaveEmployeeVerificationInfoRequest()
		{
			EmployeeVerificationInfo = new EmployeeVerificationInfoRequest();
		}
	}
}
