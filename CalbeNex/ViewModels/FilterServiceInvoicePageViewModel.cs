/*
 * Holds the search form for the service-invoice list: typed filter values and sort choices that
 * ViewServiceInvoiceListPageViewModel reads when it builds its next request. The list view model
 * keeps one instance of this class and navigates to it. That way, values entered here stay in
 * place between visits until the list replaces the instance. The three ID-style fields go through
 * a numeric filter on every assignment, while the text fields are stored as given. Sort choices
 * are filled in by a separate sort page that reuses this object, and a per-field clear command
 * resets any single entry.
 */
#region ~~~~~~~~~~~~~~~~~~~~ Name Spaces ~~~~~~~~~~~~~~~~~~~~
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
#endregion

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Sort state (SortBy, SelectedSortBy, SortOrderByText, SortByList and similar) comes from
    /// BaseListViewModel; this class adds only the invoice-specific fields and commands.
    /// </summary>
    public class FilterServiceInvoicePageViewModel : BaseListViewModel
    {
        #region  ~~~~~~~~~~~~~~~~~~~~ Constructor ~~~~~~~~~~~~~~~~~~~~
        public FilterServiceInvoicePageViewModel()
        {
            
        }
        #endregion

        #region  ~~~~~~~~~~~~~~~~~~~~ Properties ~~~~~~~~~~~~~~~~~~~~
        string _selectedInvoiceID;
        /// <summary>
        /// The list view model turns this text into an int with int.TryParse, so an empty or
        /// unparsable value is sent as 0. For example, "42" becomes 42 and "" becomes 0.
        /// </summary>
        public string SelectedInvoiceID
        {
            get
            {
                return _selectedInvoiceID;
            }
            set
            {
                // The incoming text is passed through EntryTextValidation.AllowNumeric before
                // SetNumericProperty stores it and raises the change for SelectedInvoiceID.
                SetNumericProperty(ref _selectedInvoiceID, EntryTextValidation.AllowNumeric(value), nameof(SelectedInvoiceID));
            }
        }

        string _selectedInvoiceNumber;
        /// <summary>
        /// Unlike the ID fields, the invoice number is free text and reaches
        /// FilterData.InvoiceNumber exactly as typed.
        /// </summary>
        public string SelectedInvoiceNumber
        {
            get
            {
                return _selectedInvoiceNumber;
            }
            set
            {
                SetProperty(ref _selectedInvoiceNumber, value, nameof(SelectedInvoiceNumber));
            }
        }

        string _selectedEngagementItemId;
        /// <summary>
        /// Follows the same numeric path as SelectedInvoiceID, and is sent as
        /// FilterData.EngagementItemId, with 0 when the text is empty or does not parse.
        /// </summary>
        public string SelectedEngagementItemId
        {
            get
            {
                return _selectedEngagementItemId;
            }
            set
            {
                SetNumericProperty(ref _selectedEngagementItemId, EntryTextValidation.AllowNumeric(value), nameof(SelectedEngagementItemId));
            }
        }

        string _selectedTitle;
        /// <summary>
        /// Title and description are passed to the request unchanged, including null after a clear.
        /// </summary>
        public string SelectedTitle
        {
            get
            {
                return _selectedTitle;
            }
            set
            {
                SetProperty(ref _selectedTitle, value, nameof(SelectedTitle));
            }
        }

        string _selectedDescription;
        public string SelectedDescription
        {
            get
            {
                return _selectedDescription;
            }
            set
            {
                SetProperty(ref _selectedDescription, value, nameof(SelectedDescription));
            }
        }
        #endregion

        #region  ~~~~~~~~~~~~~~~~~~~~ Commands ~~~~~~~~~~~~~~~~~~~~
        ICommand _sortByCommand = null;
        /// <summary>
        /// Lazily created once and cached. It runs only while IsBusy is false, and its finally
        /// block clears IsBusy even when building the list or navigating throws.
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command((obj) =>
                {
                    try
                    {
                        // Each entry pairs a label looked up through
                        // CultureUtility.GetResxNameByValue with the column name that ends up in
                        // SortBy. The nine columns are replaced with a fresh list on every
                        // invocation.
                        SortByList = new List<ColumnNamesToSort>
                        {
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("ID"), SortByValue = "ServiceInvoiceID" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Invoice_Amount"), SortByValue = "TotalAmount" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Approved_Amount"), SortByValue = "ApprovedAmount" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Status"), SortByValue = "ServiceInvoiceStatusName" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Adjustments"), SortByValue = "AdjustedAmt" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Line_Item_Vetos"), SortByValue = "LineItemVeto" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Final_Invoice_Sort_Field"), SortByValue = "IsFinalInvoice" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Invoice_Number"), SortByValue = "ServiceProviderInvNum" },
                            new ColumnNamesToSort(){SortByName = CultureUtility.GetResxNameByValue("Milestone_ID"), SortByValue = "PurchaseOrderID" },
                        };
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                        // This view model is handed to the sort page as the source, so the choice
                        // made there lands on this instance's inherited sort properties.
                        AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _sortByCommand = value;
            }
        }

        ICommand _clearCommand = null;
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter is the field key, so each clear button in the view passes
                // its own lowercase name.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }
        /// <summary>
        /// Matching is exact and case-sensitive; a key not listed here falls through the switch and
        /// changes nothing.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        // Both the selected object and its text are reset, so the sort column sent
                        // in the next request becomes an empty string.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    case "invoiceid":
                        // Assigning null still goes through the numeric setter path above.
                        SelectedInvoiceID = null;
                        break;
                    case "invoicenumber":
                        SelectedInvoiceNumber = null;
                        break;
                    case "engagementitemid":
                        SelectedEngagementItemId = null;
                        break;
                    case "title":
                        SelectedTitle = null;
                        break;
                    case "description":
                        SelectedDescription = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
