/*
 * Response exposing a UserDefinedFields list as RequisitionCustomFields. It has no constructor, so
 * the backing field starts null.
 */
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
  public  class RequisitionCustomFieldsResponse : ResponseBase
    {

        private List<UserDefinedFields> customFields;
        public List<UserDefinedFields> RequisitionCustomFields { get { return customFields; } set { customFields = value; } }

    }
}
