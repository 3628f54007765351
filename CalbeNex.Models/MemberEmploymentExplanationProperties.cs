/*
 * Records a resource's employment-history explanation and satisfactory flag with creating and
 * modifying user IDs and timestamps; both DateTime values are DateTime.MinValue until set.
 */
using System;

namespace CalbeNex.Models
{
   public class MemberEmploymentExplanationProperties
    {
       public int MemberEmploymentExplanationID { get; set; }

       public int ResourceID { get; set; }

       public bool IsEmpHistorySatisfactory { get; set; }

       public string EmpHistoryExplanation { get; set; }

       public int CreatedByID { get; set; }

       public DateTime CreatedDateTime { get; set; }

       public int ModififedByID { get; set; }

       public DateTime ModifiedDateTime { get; set; }


    }
}
