/*
 * Holds diversity answers as CustomizedFields, with a select list of choices each for gender,
 * veteran status, disability and ethnic origin. The constructor creates the four lists empty, but
 * the five answer fields stay null until a caller assigns them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class DiversityInfo
    {
        public CustomizedField Gender { get; set; }
        public CustomizedField VeteranID { get; set; }
        public CustomizedField EthnicOriginID { get; set; }
        /// <summary>
        /// The one answer field with no choices list of its own.
        /// </summary>
        public CustomizedField EthnicOriginOther { get; set; }
        public CustomizedField DisabilityID { get; set; }

        public List<SelectListItem> GenderList { get; set; }

        public List<SelectListItem> VeteranList { get; set; }

        public List<SelectListItem> DisabilityList { get; set; }

        public List<SelectListItem> EthnicOriginList { get; set; }

        public DiversityInfo()
        {
            GenderList = new List<SelectListItem>();
            VeteranList = new List<SelectListItem>();
            DisabilityList = new List<SelectListItem>();
            EthnicOriginList = new List<SelectListItem>();
        }

        public bool IsDiversityInfoFilled { get; set; }

        public string DiveristyIframeLink { get; set; }

        public int ReqSubId { get; set; }

        /// <summary>
        /// Nullable, so null means no class is set, unlike ReqSubId, which defaults to 0.
        /// </summary>
        public int? EmpClassId { get; set; }

        public bool IsDiversityConfigured { get; set; }
    }
}
