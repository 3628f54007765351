/*
 * Holds the filters for a supplier pay history list: check date and amount ranges, check number, a
 * vendor agreement and the sort column. Choosing an agreement copies its vendor name and ID into
 * VendorAgreement and VendorAgreementID, which ClearData resets under the "agreement" key.
 * GetAgreementsCommand calls the host for the user's vendor contacts, stores them in AgreementList
 * and opens the agreement page, while SelectAgreementCommand just navigates back. SortByCommand
 * fetches the sortable supplier payment columns through the inherited SortColumnMethod before
 * opening the sort page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterSupplierPayHistoryPageViewModel : BaseListViewModel
    {

        #region Private Fields

        /// <summary>
        /// This field is set through SelectedAgreement, and VendorAgreement and VendorAgreementID
        /// hold copies of its name and ID.
        /// </summary>
        private VendorDetails _selectedAgreement;
        private string _sortColumnName;
        private string _minCheckDate;
        private string _maxCheckDate;
        private string _checkAmount;
        private string _minCheckAmount;
        private string _maxCheckAmount;
        private string _checkNumber;
        private int _vendorAgreementID;
        private string _vendorAgreement;

        private ICommand _selectAgreementCommand;
        private ICommand _getAgreementsCommand;
        private ICommand _sortByCommand;
        private Xamarin.Forms.Command<string> _clearCommand;


        #endregion Private Fields
        #region Public Properties

        public VendorDetails SelectedAgreement
        {
            get => _selectedAgreement;
            set
            {
                // Null is stored as the selection, but the name and ID copies are only updated for
                // a non-null value. Setting null alone therefore leaves the last vendor's name and
                // ID in place.
                SetProperty(ref _selectedAgreement, value);
                if (value != null)
                {
                    VendorAgreement = value.VendorName;
                    VendorAgreementID = value.VendorID;
                }
            }
        }

        public string SortColumnName
        {
            get { return _sortColumnName; }
            set
            {
                // Unlike the resource pay history filter, this setter stores empty and null column
                // names.
                SetProperty(ref _sortColumnName, value);
            }
        }

        public string MinCheckDate
        {
            get { return _minCheckDate; }
            set
            {
                SetProperty(ref _minCheckDate, value);
            }
        }

        public string MaxCheckDate
        {
            get { return _maxCheckDate; }
            set
            {
                SetProperty(ref _maxCheckDate, value);
            }
        }

        public string CheckAmount
        {
            get { return _checkAmount; }
            set
            {
                // The check amount is stored as typed, without the numeric filter used by the min
                // and max amounts.
                SetProperty(ref _checkAmount, value);
            }
        }

        public string MinCheckAmount
        {
            get { return _minCheckAmount; }
            set
            {
                // The typed text goes through EntryTextValidation.AllowNumeric before the
                // inherited SetNumericProperty stores it, and MaxCheckAmount does the same.
                SetNumericProperty(ref _minCheckAmount, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string MaxCheckAmount
        {
            get { return _maxCheckAmount; }
            set
            {
                SetNumericProperty(ref _maxCheckAmount, EntryTextValidation.AllowNumeric(value));
            }
        }

        public string CheckNumber
        {
            get { return _checkNumber; }
            set
            {
                SetProperty(ref _checkNumber, value);
            }
        }

        public int VendorAgreementID
        {
            get => _vendorAgreementID;
            set
            {
                // ClearData writes 0 here to mean no agreement is chosen.
                SetProperty(ref _vendorAgreementID, value);
            }
        }

        public string VendorAgreement
        {
            get => _vendorAgreement;
            set
            {
                SetProperty(ref _vendorAgreement, value);
            }
        }

        #endregion Public Properties

        #region Service Properties

        /// <summary>
        /// GetAgreementList fills this list from a successful response. As an auto-property, it
        /// raises no change notification when assigned.
        /// </summary>
        public List<VendorDetails> AgreementList { get; set; }

        #endregion Service Properties

        #region Constructor

        /// <summary>
        /// Nothing is loaded here; agreements are fetched only when GetAgreementsCommand runs.
        /// </summary>
        public FilterSupplierPayHistoryPageViewModel()
        {
        }

        #endregion Constructors

        #region Commands

        public ICommand SelectAgreementCommand
        {
            get
            {
                return _selectAgreementCommand ?? (_selectAgreementCommand = new Command((obj) =>
                {
                    try
                    {
                        // This command only returns to the previous page; it does not read obj or
                        // change SelectedAgreement.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy));
            }
            set { _selectAgreementCommand = value; }
        }

        public ICommand GetAgreementsCommand
        {
            get
            {
                return _getAgreementsCommand ?? (_getAgreementsCommand = new Command((obj) =>
                {
                    try
                    {
                        // GetAgreementList returns at once if IsBusy is already true.
                        GetAgreementList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => !IsBusy));
            }
            set { _getAgreementsCommand = value; }
        }

        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Xamarin.Forms.Command((obj) =>
                {
                    // This request name selects the supplier payment columns. The callback ignores
                    // response, sets the title, opens the sort page and clears IsBusy in finally.
                    SortColumnMethod("GetSupplierPaymentColumnsToSortRequest", (response) =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By");

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                }, (_) => !IsBusy));
            }
            set { _sortByCommand = value; }
        }

        public Xamarin.Forms.Command<string> ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Xamarin.Forms.Command<string>(ClearData));
            }
            set { _clearCommand = value; }
        }

        #endregion Commands

        #region Private Methods

        /// <summary>
        /// Resets the one filter field named by a lowercase key. An unknown or null key changes
        /// nothing, and errors are logged rather than thrown.
        /// </summary>
        private void ClearData(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "checknumber":
                        CheckNumber = string.Empty;
                        break;
                    case "mincheckamount":
                        MinCheckAmount = string.Empty;
                        break;
                    case "maxcheckamount":
                        MaxCheckAmount = string.Empty;
                        break;
                    case "agreement":
                        // The display name, VendorAgreementID and SelectedAgreement are all cleared.
                        SelectedAgreement = null;
                        VendorAgreementID = 0;
                        VendorAgreement = string.Empty;
                        break;
                    // The sort keys clear the base class's selection and text fields for the sort
                    // column and the sort order.
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        SortColumnText = string.Empty;
                        break;

                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;

                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        private void GetAgreementList()
        {
            // IsBusy blocks a second request while one is running. It is set before the host call
            // and cleared in the callback's finally.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The request identifies the signed-in contact and user from App.UserSession.
            var args = new VendorContactsByContactIDRequest
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<VendorContactsByContactIDRequest, VendorContactsByContactIDResponse>(args, "GetVendorContactsByContactIDRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The list is stored before navigation is queued, so it is already set
                        // when the agreement page's view model is pushed.
                        AgreementList = r.VendorContacts;
                        // The title and navigation run later on the UI thread, while the finally
                        // block below resets IsBusy as soon as this work is queued, not once the
                        // page has opened.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Agreement");
                            AppNavigationService.NavigateTo(this, new SelectAgreementPageViewModel());
                        });
                    }
                    else
                    {
                        // A failed result is shown to the user from the response, and
                        // AgreementList keeps its earlier value.
                        DialogService.ShowMessage(r);
                    }

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #endregion             
    }
}
