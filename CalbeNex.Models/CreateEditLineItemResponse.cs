/*
 * Returns a line item's fields with track-code and tax-track-code choice lists, and the ID
 * selected in each list.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class CreateEditLineItemResponse : ResponseBase
    {
        public MilestoneLineItemField PoLineItems { get; set; }

        public List<DropDownItem> TrackCodeSelectList { get; set; }

        public List<DropDownItem> TaxTrackCodeSelectList { get; set; }
        public int SelectedTrackCodeId { get; set; }

        public int SelectedTaxTrackCodeId { get; set; }
    }
}
