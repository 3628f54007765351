namespace CalbeNex.Models
{
    /// <summary>
    /// Project Customized Info
    /// </summary>
    public class ProjectCustomizedInfo
    {
        /// <summary>
        /// Gets/sets ProjectName
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets/sets ResourceName
        /// </summary>
        private CustomizedFieldInfo _resourceName;
        /// <summary>
        /// Created on first read, so bindings on Caption or FieldValue never hit a null even when
        /// the payload omits this field.
        /// </summary>
        public CustomizedFieldInfo ResourceName
        {
            // Assigning null through the setter is undone here: the next read creates a fresh,
            // fully visible CustomizedFieldInfo again.
            get { return _resourceName ?? (_resourceName = new CustomizedFieldInfo()); }
            set { _resourceName = value; }
        }

        /// <summary>
        /// Gets/sets EstimatedSpend
        /// </summary>
        public string EstimatedSpend { get; set; }

        /// <summary>
        /// Gets/sets PayRate
        /// </summary>
        private CustomizedFieldInfo _payRate;
        /// <summary>
        /// Same lazy default as ResourceName, so the pay rate field is never null when read.
        /// </summary>
        public CustomizedFieldInfo PayRate
        {
            get { return _payRate ?? (_payRate = new CustomizedFieldInfo()); }
            set { _payRate = value; }
        }

        /// <summary>
        /// Gets/sets StartDate
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets/sets AmmendmentType
        /// </summary>
        public string AmmendmentType { get; set; }

        /// <summary>
        /// Gets/sets Status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets/sets ProjectID
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Gets/sets EndDate
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Gets/sets ResourceID
        /// </summary>
        private CustomizedFieldInfo _resourceID;
        /// <summary>
        /// Lazy default like the other customized fields; note the ID travels as a
        /// CustomizedFieldInfo with a string FieldValue, not as an int.
        /// </summary>
        public CustomizedFieldInfo ResourceID
        {
            get { return _resourceID ?? (_resourceID = new CustomizedFieldInfo()); }
            set { _resourceID = value; }
        }

        /// <summary>
        /// Gets/sets BillRate
        /// </summary>
        public string BillRate { get; set; }

        /// <summary>
        /// Gets/sets BillCurrencyCode
        /// </summary>
        public string BillCurrencyCode { get; set; }

        /// <summary>
        /// Gets/sets PayCurrencyCode
        /// </summary>
        public string PayCurrencyCode { get; set; }

        /// <summary>
        /// Gets/sets ClientID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets Division
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Gets/sets ProjectVersion
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Gets/sets ResourceCode
        /// </summary>
        public string ResourceCode { get; set; }

        /// <summary>
        /// Gets/sets RequisitionTypeID
        /// </summary>
        public int RequisitionTypeID { get; set; }
    }

    /// <summary>
    /// Customized Field Info
    /// </summary>
    public class CustomizedFieldInfo
    {
        /// <summary>
        /// Gets/sets Caption
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets/sets FieldValue
        /// </summary>
        public string FieldValue { get; set; }

        /// <summary>
        /// Gets/sets FieldName
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Every flag here starts as true, so a field the payload leaves out is treated as visible,
        /// editable and required by default.
        /// </summary>
        public bool IsVisible = true;

        public bool IsVisibleToAdmin = true;

        public bool IsVisibleToManager = true;

        public bool IsVisibleToSupplier = true;

        public bool IsVisibleToResource = true;

        public bool IsModify = true;

        /// <summary>
        /// Also true by default, so a missing flag makes the field required rather than optional.
        /// </summary>
        public bool IsRequired = true;
        public bool IsDefault = true;
    }
}
