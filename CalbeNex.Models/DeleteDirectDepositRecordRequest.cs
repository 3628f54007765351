/*
 * Names the direct deposit record to delete by its DirDepID, within the enrollment EnrollmentBase
 * identifies.
 */
namespace CalbeNex.Models
{
   public class DeleteDirectDepositRecordRequest : EnrollmentBase
   {
            public int DirDepID { get; set; }
    }
}
