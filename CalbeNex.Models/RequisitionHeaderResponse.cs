/*
 * Response that carries the header of one requisition. Most shown values are CustomizedField
 * entries, while status and submission IDs, section visibility and requirement flags use plain
 * types. Six DropDownItem lists supply choices, and a WorkLocation groups six address parts, each
 * a CustomizedField. No constructor is declared, so every list, every CustomizedField and the
 * WorkLocation stay null until assigned.
 */
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class RequisitionHeaderResponse : ResponseBase
    {
        /// <summary>
        /// The field has no access modifier, so it is private by default. The property only passes
        /// values through.
        /// </summary>
        CustomizedField _bussinessUnitID;
        public CustomizedField BussinessUnitID { get => _bussinessUnitID; set => _bussinessUnitID = value; }
         

        /// <summary>
        /// None of the six dropdown backing fields is initialized, so each property returns null
        /// until its setter runs. Readers must check for null.
        /// </summary>
        private List<DropDownItem> _educationDropDown;
        private List<DropDownItem> _statusDropDown;
        private List<DropDownItem> _serviceGroupTypeDropDown;
        private List<DropDownItem> _subDeclineReasonDropDown;
        private List<DropDownItem> _subRecindOfferReasonDropDown;
        private List<DropDownItem> _categoryDropDown;


        public CustomizedField Summary { get; set; }
        public CustomizedField ReqName { get; set; }
        public CustomizedField PrimaryManager { get; set; }
        public CustomizedField VelvanixContactName { get; set; }
        public CustomizedField SubmitDate { get; set; }
        public CustomizedField ReqStartDate { get; set; }
        public CustomizedField ReqEndDate { get; set; }
        public CustomizedField MaxBillRate { get; set; }
        /// <summary>
        /// ReqID is a CustomizedField here, whereas the requests and list rows carry the
        /// requisition ID as a plain int or string.
        /// </summary>
        public CustomizedField ReqID { get; set; }
        public CustomizedField JobClass { get; set; }
        public CustomizedField CategoryName { get; set; }
        /// <summary>
        /// Requested, Submits and OfferAccepted are CustomizedField values here, while the header
        /// request sends them as nullable ints.
        /// </summary>
        public CustomizedField Requested { get; set; }
        public CustomizedField ReqEstimatedSpend { get; set; }
        public CustomizedField Submits { get; set; }
        public CustomizedField OfferAccepted { get; set; }
        /// <summary>
        /// Backed by _workLocation, which is declared further down. C# allows a field to be
        /// declared after its use within a class.
        /// </summary>
        public WorkLocation WorkLocation { get => _workLocation; set => _workLocation = value; }
        public List<DropDownItem> EducationDropDown { get { return _educationDropDown; } set { _educationDropDown = value; } }
        public List<DropDownItem> StatusDropDown { get { return _statusDropDown; } set { _statusDropDown = value; } }
        public List<DropDownItem> ServiceGroupTypeDropDown { get { return _serviceGroupTypeDropDown; } set { _serviceGroupTypeDropDown = value; } }

        public List<DropDownItem> SubDeclineReasonDropDown { get { return _subDeclineReasonDropDown; } set { _subDeclineReasonDropDown = value; } }
        public List<DropDownItem> CategoryDropDown { get { return _categoryDropDown; } set { _categoryDropDown = value; } }

        public List<DropDownItem> SubRecindOfferReasonDropDown { get { return _subRecindOfferReasonDropDown; } set { _subRecindOfferReasonDropDown = value; } }
        private WorkLocation _workLocation;

        public bool SubmittalsSectionVisibility { get; set; }
        public string Division { get; set; }
        public string StatusName { get; set; }
        public CustomizedField PreIdentifiedReq { get; set; }
        public ManagedProject ManagedProject { get; set; }
        /// <summary>
        /// These IDs are plain ints, so a header without a submission yields 0 rather than null.
        /// </summary>
        public int ReqStatusID { get; set; }
        public int ReqSubID { get; set; }
        public int ReqSubStatusID { get; set; }
        public bool UseCompetency { get; set; }
        public bool ResumeRequired { get; set; }
        public bool UseCertification { get; set; }
    }
    /// <summary>
    /// Groups six address parts, each a CustomizedField. It repeats the fields of the work location
    /// responses but shares no type with them.
    /// </summary>
    public class WorkLocation
        {
        /// <summary>
        /// Gets or sets the address line1.
        /// </summary>
        /// <value>The address line1.</value>
        public CustomizedField AddressLine1 { get; set; }
        /// <summary>
        /// Gets or sets the address line2.
        /// </summary>
        /// <value>The address line2.</value>
        public CustomizedField AddressLine2 { get; set; }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public CustomizedField City { get; set; }
        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public CustomizedField Country { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public CustomizedField State { get; set; }
        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public CustomizedField PostalCode { get; set; }

    }
}
