/*
 * Returns what a modify-engagement form needs: the engagement's current values, choice lists for
 * job class, org level, country, state, approvers and prices, the change-request attachment and
 * signature rules, and the attachment display setup. The same file holds a request and response
 * for an engagement's service classifications, and the ID-and-name type that response lists. None
 * of the response properties have initialisers, so each stays null or zero until set.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWEngagementModifyResponse:ResponseBase
    {
        public int EngagementID { get; set; }
        public string EngagementName { get; set; }
        public string AdditionalFundRequested { get; set; }
        public string ServiceClassification { get; set; }
        public int JobClassId { get; set; }
        public string JustificationForChange { get; set; }
        public bool hasModifyEngagementRights { get; set; }
        public string CountyCode { get; set; }
        public int OrgLevelID { get; set; }
        /// <summary>
        /// StateCode is an int, while CountyCode above is a string, so the two codes cannot be
        /// handled alike.
        /// </summary>
        public int StateCode { get; set; }
        public int EngagementStatusID { get; set; }
        public CustomizedField StartDate { get; set; }
        public CustomizedField EndDate { get; set; }
        public CustomizedField Address1 { get; set; }
        public CustomizedField Address2 { get; set; }

        public CustomizedField BusinessUnit { get; set; }
        public CustomizedField CountryName { get; set; }

        public CustomizedField StateName { get; set; }

        public int RequisitionTypeID { get; set; }

        public int? AdditionalApproverId { get; set; }

        public CustomizedField AdditionalApproverName { get; set; }

        /// <summary>
        /// This is a List, while the other choice lists are IEnumerable, so only the approver list
        /// can be added to in place.
        /// </summary>
        public List<DropDownItem> AdditionalApproverList { get; set; }

        public IEnumerable<DropDownItem> JobClassSelectList { get; set; }

        public IEnumerable<DropDownItem> OrgLevelSelectList { get; set; }

        #region Country/State Dropdown

        public IEnumerable<DropDownItem> CountrySelectList { get; set; }

        public IEnumerable<DropDownItem> StateSelectList { get; set; }
        #endregion
        public bool RequireChangeRequestAttachment { get; set; }
        /// <summary>
        /// These two signature rules are ints, while the attachment rule and the MSP signature rule
        /// beside them are bools.
        /// </summary>
        public int RequireChangeRequestAttachmentSignature { get; set; }
        public int RequireServiceProviderChangeRequestSignature { get; set; }
        public bool RequireChangeRequestAttachmentMSPSingature { get; set; }
        public bool UseChangeRequestNegotiation { get; set; }
        public bool SOWUseRateCards { get; set; }
        public IEnumerable<DropDownOptionItem> PriceDropdownList { get; set; }
        public int? PriceListID { get; set; }
        public int? SOWMasterRateCardID { get; set; }
        public bool OnlyNullPriceListValid { get; set; }
        public CustomizedField PostalCode { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField ExpenseCap { get; set; }
        /// <summary>
        /// Null until assigned, so callers must check it before reading its display flags.
        /// </summary>
        public EngagementAttachmentMetaData EngagementAttachmentMetaData { get; set; }
    }

    /// <summary>
    /// Defines the setup for attachment display and actions
    /// </summary>
    public class EngagementAttachmentMetaData
    {
        public bool ReloadAttachments { get; set; }
        //Display Add Link
        public bool DisplayAddLink { get; set; }
        //Display Remove Link
        public bool DisplayDeleteLink { get; set; }
        //Display decription field 
        public bool DisplayDescription { get; set; }
        //Display VisibleBySP field
        public bool DisplayVisibleBySP { get; set; }
        /// <summary>
        /// All allowed extensions arrive as one string; this type does not split or check them.
        /// </summary>
        public string AllowedFileExtensionsForDocusignAttachment { get; set; }
    }
    /// <summary>
    /// Asks for the service classifications of one engagement under one client.
    /// </summary>
    public class ServiceClassificationRequest : RequestBase
    {
        public int ClientID { get; set; }

        public int EngagementID { get; set; }

    }

    public class ServiceClassificationResponse:ResponseBase
    {
        List<ServiceClassification> _ServiceClassification;

        public List<ServiceClassification> ServiceClassification
        {
            // Creates the list on first read, so this getter never returns null, even after null
            // is assigned.
            get { return _ServiceClassification ?? (_ServiceClassification = new List<ServiceClassification>()); }
            set { _ServiceClassification = value; }
        }

    }



    /// <summary>
    /// An ID and display name pair for one service classification.
    /// </summary>
    public class ServiceClassification 
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
