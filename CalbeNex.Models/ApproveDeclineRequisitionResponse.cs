/*
 * Response returning integer IDs in a list the constructor creates empty, so it reads as empty
 * rather than null unless the setter replaces it.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveDeclineRequisitionResponse : ResponseBase
    {

        private List<int> successIds;
        public List<int> SuccessIds { get { return successIds; } set { successIds = value; } }

        public ApproveDeclineRequisitionResponse()
        {
            successIds = new List<int>();
        }

    }
}
