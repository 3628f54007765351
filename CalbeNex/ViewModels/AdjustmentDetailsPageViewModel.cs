namespace CalbeNex.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    #endregion Using Directives

    /// <summary>
    /// Class to handle Adjustments
    /// </summary>
    public class AdjustmentDetailsPageViewModel : BaseListViewModel
    {
        #region Private Variable Declaration

        private ObservableCollection<AdjustmentDetails> _adjustmentDetailsList;
        private string _units;
        private string _leftLabel;
        private string _rightLabel;
        private bool _supplierAmountVisibility;
        private bool _customerAmountVisibility;
        private bool _unitsVisibility;
        private bool _rateVisibility;
        private bool _taxAmountVisibility;
        private bool _polTitleVisibility;
        private bool _trackCodeDescVisibility;
        private bool _descriptionVisibility;
        private bool _isHeaderVisible;

        #endregion Private Variable Declaration

        #region Propeties

        private int AdjusmentID { get; set; }
        private string DocType { get; set; }

        /// <summary>
        /// Gets or sets the adjustment details list.
        /// </summary>
        /// <value>
        /// The adjustment details list.
        /// </value>
        public ObservableCollection<AdjustmentDetails> AdjustmentDetailsList
        {
            get
            {
                // Created on first read so bindings and Add calls never see null.
                return _adjustmentDetailsList ?? (_adjustmentDetailsList = new ObservableCollection<AdjustmentDetails>());
            }

            set
            {
                SetProperty(ref _adjustmentDetailsList, value);
            }
        }

        /// <summary>
        /// Gets or sets the Units.
        /// </summary>
        /// <value>
        /// The Units Status. 
        /// </value>
        public string Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value); }
        }

        /// <summary>
        /// Gets or sets the Left Label.
        /// </summary>
        /// <value>
        /// The Left Label. 
        /// </value>
        public string LeftLabel
        {
            get { return _leftLabel; }
            set { SetProperty(ref _leftLabel, value); }
        }

        /// <summary>
        /// Gets or sets the Right Label.
        /// </summary>
        /// <value>
        /// The Right Label. 
        /// </value>
        public string RightLabel
        {
            get { return _rightLabel; }
            set { SetProperty(ref _rightLabel, value); }
        }

        /// <summary>
        /// Gets or sets the Supplier Amount Visibility.
        /// </summary>
        /// <value>
        /// The Supplier Amount Visibility. 
        /// </value>
        public bool SupplierAmountVisibility
        {
            get { return _supplierAmountVisibility; }
            set { SetProperty(ref _supplierAmountVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Customer Amount Visibility.
        /// </summary>
        /// <value>
        /// The Customer Amount Visibility. 
        /// </value>
        public bool CustomerAmountVisibility
        {
            get { return _customerAmountVisibility; }
            set { SetProperty(ref _customerAmountVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Units Visibility.
        /// </summary>
        /// <value>
        /// The Units Visibility. 
        /// </value>
        public bool UnitsVisibility
        {
            get { return _unitsVisibility; }
            set { SetProperty(ref _unitsVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Rate Visibility.
        /// </summary>
        /// <value>
        /// The Rate Visibility. 
        /// </value>
        public bool RateVisibility
        {
            get { return _rateVisibility; }
            set { SetProperty(ref _rateVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Tax Amount Visibility.
        /// </summary>
        /// <value>
        /// The Tax Amount Visibility. 
        /// </value>
        public bool TaxAmountVisibility
        {
            get { return _taxAmountVisibility; }
            set { SetProperty(ref _taxAmountVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Pol Title Visibility.
        /// </summary>
        /// <value>
        /// The Pol Title Visibility. 
        /// </value>
        public bool PolTitleVisibility
        {
            get { return _polTitleVisibility; }
            set { SetProperty(ref _polTitleVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Track Code Desc Visibility.
        /// </summary>
        /// <value>
        /// The Track Code Desc Visibility. 
        /// </value>
        public bool TrackCodeDescVisibility
        {
            get { return _trackCodeDescVisibility; }
            set { SetProperty(ref _trackCodeDescVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Description Visibility.
        /// </summary>
        /// <value>
        /// The Description Visibility. 
        /// </value>
        public bool DescriptionVisibility
        {
            get { return _descriptionVisibility; }
            set { SetProperty(ref _descriptionVisibility, value); }
        }

        /// <summary>
        /// Gets or sets the Is Header Visible.
        /// </summary>
        /// <value>
        /// The Is Header Visible. 
        /// </value>
        public bool IsHeaderVisible
        {
            get { return _isHeaderVisible; }
            set { SetProperty(ref _isHeaderVisible, value); }
        }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentDetailsPageViewModel" /> class.
        /// </summary>
        public AdjustmentDetailsPageViewModel(int adjustmentID, string docType)
        {
            AdjusmentID = adjustmentID;
            DocType = docType;
            // The no-records message and header start hidden until the response arrives.
            IsVisibleNoRecords = false;
            IsHeaderVisible = false;
            // The load starts from the constructor, so the page begins fetching as soon as the
            // view model is created.
            LoadAdjustmentDetails();
        }

        /// <summary>
        /// Loads the lines for AdjusmentID and DocType for the signed-in user, sets which columns
        /// are visible and builds each line's captions, then appends the lines to
        /// AdjustmentDetailsList.
        /// </summary>
        private void LoadAdjustmentDetails()
        {
            try
            {
                // A second load while one is in flight is ignored, so only one request is
                // outstanding per view model.
                if (IsBusy)
                    return;

                // IsBusy is set before the call and cleared in the callback, not in this method,
                // because the service call completes through the callback.
                IsBusy = true;

                AdjustmentDetailsRequest request = new AdjustmentDetailsRequest
                {
                    AdjustmentID = AdjusmentID,
                    DocType = DocType,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<AdjustmentDetailsRequest, AdjustmentDetailsResponse>
                    (request, "GetAdjustmentDetailsRequest", (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Units show for timesheets ("T") and invoices ("I"); the
                                // remaining columns below show only for invoices.
                                UnitsVisibility = DocType == "T" || DocType == "I";
                                SupplierAmountVisibility = DocType == "T";
                                CustomerAmountVisibility = DocType == "T";
                                RateVisibility = DocType == "I";
                                DescriptionVisibility = DocType == "I";
                                TrackCodeDescVisibility = DocType == "I";
                                PolTitleVisibility = DocType == "I";
                                TaxAmountVisibility = DocType == "I";
                                // These two assignments override the DocType-based values set just
                                // above, so supplier and customer amount columns follow the
                                // response flags for every document type, not only "T".
                                SupplierAmountVisibility = response.ShouldDisplayPayRate;
                                CustomerAmountVisibility = response.ShouldDisplayBillRate;

                                foreach (var item in response.AdjustmentDetails)
                                {
                                    // Invoices ("I") show Quantity; timesheets and any other type
                                    // show Units.
                                    item.DisplayUnits = DocType == "I" ? item.Quantity : item.Units;
                                    // "I" picks the invoice type, "T" the pay code, and every
                                    // other DocType, including null or an unknown code, falls
                                    // through to the expense item.
                                    item.LeftHeaderDesc = DocType == "I" ? item.ServiceInvoiceTypeDesc : DocType == "T" ? item.PayCode : item.ExpenseItem;
                                    item.LeftHeaderDescCaption = DocType == "I" ? CultureUtility.GetResxNameByValue("Invoice_Type", false) : DocType == "T" ? CultureUtility.GetResxNameByValue("Pay_Code", false) : CultureUtility.GetResxNameByValue("Expense_Item", false);
                                    // The ": " separator is appended only when a caption was
                                    // found, so an empty caption never shows a stray colon.
                                    if (!string.IsNullOrEmpty(item.LeftHeaderDescCaption))
                                    {
                                        item.LeftHeaderDescCaption = item.LeftHeaderDescCaption + ": ";
                                    }
                                    // Only "I" and "T" have a right-hand header; for any other
                                    // type both value and caption are empty.
                                    item.RightHeaderDesc = DocType == "I" ? item.PayAmount : DocType == "T" ? item.PayUnit : string.Empty;
                                    item.RightHeaderDescCaption = DocType == "I" ? CultureUtility.GetResxNameByValue("Pay_Amount", false) : DocType == "T" ? CultureUtility.GetResxNameByValue("Pay_Unit", false) : string.Empty;
                                    // The right description becomes visible only when a caption
                                    // exists, so for expense lines IsRightDescVisible keeps
                                    // whatever value the item arrived with.
                                    if (!string.IsNullOrEmpty(item.RightHeaderDescCaption))
                                    {
                                        item.IsRightDescVisible = true;
                                        item.RightHeaderDescCaption = item.RightHeaderDescCaption + ": ";
                                    }
                                    // Items are appended to the existing collection rather than
                                    // replacing it, so the bound list updates in place.
                                    AdjustmentDetailsList.Add(item);
                                }
                            }
                            else
                            {
                                // On failure the service response itself is passed to the dialog,
                                // and no rows are added.
                                DialogService.ShowMessage(response, "");
                            }

                            // This runs on both success and failure, so it reads AdjustmentDetails
                            // even when ResultSuccess is false; an exception here is caught below
                            // and logged.
                            IsVisibleNoRecords = response.AdjustmentDetails.Count == 0;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // Clearing IsBusy inside the callback's finally ends the busy state
                            // only after the response is handled, including when handling throws.
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                // This catch covers only building and sending the request; failures while handling
                // the response are logged by the inner catch.
                LoggerService.LogException(ex, true);
            }
        }

        #endregion Constructor

    }
}
