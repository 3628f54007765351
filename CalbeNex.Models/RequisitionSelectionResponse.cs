/*
 * Response returning reqTypes as DropDownItem entries. The nested ReqType class is a separate
 * name-value shape, not the list's element type.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
  public class RequisitionSelectionResponse : ResponseBase
    {
        public List<DropDownItem> reqTypes { get; set; }
        public class ReqType
        {
            public string name { get; set; }
            public int value { get; set; }
        }
    }
}
