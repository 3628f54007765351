/*
 * Holds the search criteria for the expense list and drives the pickers that fill them. Text
 * fields are bound directly, while division, agreement and status each pair a selected object with
 * a display string: the setters copy the object's name into the string. Statuses and agreements
 * are first loaded from the host service, and then a selection page is opened with this same
 * instance; divisions come from the user's list, which the constructor copies into SelectionList.
 * IsBusy guards the CanExecute of every command but ClearCommand and both service calls, and each
 * service callback clears it. The constructor reads the current user's type from the session to
 * decide which fields show and what starts selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterViewExpensePageViewModel : BaseListViewModel
    {
        #region Private properties
        /// <summary>
        /// The division chosen on the selection page; Division holds its name for display.
        /// </summary>
        private DropDownItem _selectedDivision;
        private string _resourceName;
        private string _division;
        private string _status;
        private ObservableCollection<DropDownItem> _divisions;
        private bool _isDivision, _isVendorDisplay;
        private int _vendorAgreementID;
        private string _vendorAgreement;
        private string _descp;
        private ObservableCollection<ExpenseStatus> _statusList;
        private ExpenseStatus _selectedStatus;
        private string _minSubmitStartDate;
        private string _maxSubmitStartDate;
        private string _projectName;
        private string _businessUnit;
        private bool _isVisibleResourceName;
        private bool _isVisibleManagerField;
        private bool _isBubbleCountVisible;
        private string _sortColumnName;
        #endregion
        #region Public properties
        /// <summary>
        /// Stores the item and then copies its Name into Division; a null value leaves Division as
        /// it was, which is why clearing the division also empties Division explicitly.
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                SetProperty(ref _selectedDivision, value);
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }

        public string ResourceName
        {
            get { return _resourceName; }
            set { SetProperty(ref _resourceName, value); }
        }

        public string Division
        {
            get { return _division; }
            set
            {
                SetProperty(ref _division, value);
            }
        }


        public string Status
        {
            get { return _status; }
            set
            {
                SetProperty(ref _status, value);
            }
        }

        /// <summary>
        /// Created empty on first read so bindings never see null; the constructor fills the base
        /// SelectionList, not this collection.
        /// </summary>
        public ObservableCollection<DropDownItem> Divisions
        {
            get { return _divisions ?? (_divisions = new ObservableCollection<DropDownItem>()); }
            set { SetProperty(ref _divisions, value); }
        }

        public bool IsDivision
        {
            get { return _isDivision; }
            set { SetProperty(ref _isDivision, value); }
        }

        public bool IsVendorDisplay
        {
            get { return _isVendorDisplay; }
            set { SetProperty(ref _isVendorDisplay, value); }
        }

        public int VendorAgreementID
        {
            get { return _vendorAgreementID; }
            set { SetProperty(ref _vendorAgreementID, value); }
        }

        public string VendorAgreement
        {
            get { return _vendorAgreement; }
            set { SetProperty(ref _vendorAgreement, value); }
        }

        /// <summary>
        /// Filled from the vendor-contacts response in GetAgreements before the agreement page is
        /// queued; null until then.
        /// </summary>
        public List<VendorDetails> AgreementList { get; set; }
        /// <summary>
        /// Like SelectedDivision, a non-null value copies VendorName and VendorID into
        /// VendorAgreement and VendorAgreementID; null leaves both alone.
        /// </summary>
        public VendorDetails SelectedAgreement
        {
            get
            {
                return _SelectedAgreement;
            }
            set
            {
                SetProperty(ref _SelectedAgreement, value);
                if (value != null)
                {
                    VendorAgreement = value.VendorName;
                    VendorAgreementID = value.VendorID;
                }
            }
        }
        /// <summary>
        /// Initialized from the session's vendor contact for every user type; writing the field
        /// directly skips the setter, so VendorAgreement and VendorAgreementID stay unset until a
        /// value is assigned through the property.
        /// </summary>
        VendorDetails _SelectedAgreement = App.UserSession.VendorContatcs;

        public string Descp
        {
            get { return _descp; }
            set { SetProperty(ref _descp, value); }
        }

        public ObservableCollection<ExpenseStatus> StatusList
        {
            get { return _statusList ?? (_statusList = new ObservableCollection<ExpenseStatus>()); }
            set { SetProperty(ref _statusList, value); }
        }

        /// <summary>
        /// The getter creates an empty ExpenseStatus when the field is null, so it never returns
        /// null, even right after the clear command assigns null; a non-null value copies
        /// StatusName into Status.
        /// </summary>
        public ExpenseStatus SelectedStatus
        {
            get { return _selectedStatus ?? (_selectedStatus = new ExpenseStatus()); }
            set
            {
                SetProperty(ref _selectedStatus, value);
                if (value != null)
                {
                    Status = value.StatusName;
                }
            }
        }

        /// <summary>
        /// Dates are kept as display strings; the expense list parses them with
        /// CultureUtility.GetDateValueInEnglish when validating and when building its request.
        /// </summary>
        public string MinSubmitStartDate
        {
            get { return _minSubmitStartDate; }
            set { SetProperty(ref _minSubmitStartDate, value); }
        }

        public string MaxSubmitStartDate
        {
            get { return _maxSubmitStartDate; }
            set { SetProperty(ref _maxSubmitStartDate, value); }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set { SetProperty(ref _projectName, value); }
        }

        public string BusinessUnit
        {
            get { return _businessUnit; }
            set { SetProperty(ref _businessUnit, value); }
        }

        public bool IsVisibleResourceName
        {
            get { return _isVisibleResourceName; }
            set { SetProperty(ref _isVisibleResourceName, value); }
        }

        public bool IsVisibleManagerField
        {
            get { return _isVisibleManagerField; }
            set { SetProperty(ref _isVisibleManagerField, value); }
        }

        public bool IsBubbleCountVisible
        {
            get { return _isBubbleCountVisible; }
            set { SetProperty(ref _isBubbleCountVisible, value); }
        }

        public string SortColumnName
        {
            get { return _sortColumnName; }
            set { SetProperty(ref _sortColumnName, value); }
        }
        #region Public Commands
        /// <summary>
        /// Runs GetStatuses, which loads the statuses and then navigates to the status picker.
        /// </summary>
        public System.Windows.Input.ICommand StatusCommand
        {
            get => _statusCommand ?? (_statusCommand = new Command(obj => { GetStatuses(); },
                       _ => !IsBusy));
            set { _statusCommand = value; }
        }
        private System.Windows.Input.ICommand _statusCommand;

        /// <summary>
        /// Takes the base SelectedItem picked on the selection page and navigates back; an item
        /// that isn't a DropDownItem becomes null through 'as', and the setter then leaves Division
        /// unchanged.
        /// </summary>
        public System.Windows.Input.ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
            {
                try
                {
                    SelectedDivision = SelectedItem as DropDownItem;
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
                       _ => !IsBusy));
            set { _selectedItemCommand = value; }
        }
        private System.Windows.Input.ICommand _selectedItemCommand;

        /// <summary>
        /// Only navigates back and assigns nothing itself.
        /// </summary>
        public System.Windows.Input.ICommand SelectStatusCommand
        {
            get => _selectedStatusCommand ?? (_selectedStatusCommand = new Command(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
                         _ => !IsBusy));
            set
            {
                _selectedStatusCommand = value;
            }
        }
        private System.Windows.Input.ICommand _selectedStatusCommand;

        /// <summary>
        /// Sets the title text first and then opens a SelectionPage with this instance, whose
        /// SelectionList was filled from the user's divisions in the constructor.
        /// </summary>
        public System.Windows.Input.ICommand DivisionCommand
        {
            get => _divisionCommand ?? (_divisionCommand = new Command(obj =>
            {
                try
                {
                    TitleName = CultureUtility.GetResxNameByValue("Division");
                    AppNavigationService.NavigateTo<FilterViewExpensePageViewModel>(new SelectionPage(), this, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
                       _ => !IsBusy));
            set { _divisionCommand = value; }
        }
        private System.Windows.Input.ICommand _divisionCommand;

        /// <summary>
        /// Hands SortColumnMethod the request name for the expense search's sortable columns; its
        /// callback sets the title and opens the sort page on the main thread.
        /// </summary>
        public System.Windows.Input.ICommand SortByCommand
        {
            get => _sortByCommand ?? (_sortByCommand = new Command(obj =>
            {
                SortColumnMethod("GetExpenseSearchColumnsToSortRequest", (response) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in finally so IsBusy is false again even when setting the title
                        // or queuing the navigation throws.
                        IsBusy = false;
                    }
                });
            },
           _ => !IsBusy));
            set
            {
                _sortByCommand = value;
            }
        }
        private System.Windows.Input.ICommand _sortByCommand;

        public System.Windows.Input.ICommand ClearCommand
        {
            // The command parameter is the field name passed to HandleClearCommand; it has no
            // CanExecute, so clearing works while a service call is in flight.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set { _clearCommand = value; }
        }
        private System.Windows.Input.ICommand _clearCommand;

        /// <summary>
        /// Wraps GetAgreements, which has its own IsBusy guard in addition to this CanExecute.
        /// </summary>
        public System.Windows.Input.ICommand AgreementCommand
        {
            get => _agreementCommand ?? (_agreementCommand = new Command(obj =>
            {
                try
                {
                    GetAgreements();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);

                }
            },
                      _ => !IsBusy));
            set { _agreementCommand = value; }
        }

        /// <summary>
        /// Like the status picker's command, only navigates back.
        /// </summary>
        public System.Windows.Input.ICommand SelectAgreementCommand
        {
            get => _selectAgreementCommand ?? (_selectAgreementCommand = new Command(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);

                }
            },
                       _ => !IsBusy));
            set
            {
                _selectAgreementCommand = value;
            }
        }
        #endregion
        private System.Windows.Input.ICommand _agreementCommand;
        private System.Windows.Input.ICommand _selectAgreementCommand; 
        #endregion
        /// <summary>
        /// Reads the current user's type several times; a missing session object throws into the
        /// catch, leaving the settings after it at their defaults.
        /// </summary>
        public FilterViewExpensePageViewModel()
        {
            try
            {
                SelectionList = App.UserSession.CurrentUserInfo.DivisionDropDownItems.ToObservableCollection();
                IsVendorDisplay = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor;
                // Only a vendor sees the agreement field, so only a vendor starts with it filled.
                if (IsVendorDisplay)
                {
                    // Assigned through the property so VendorAgreement and VendorAgreementID are
                    // filled from the contact as well.
                    SelectedAgreement = App.UserSession.VendorContatcs;
                }
                // Resource users don't see the resource-name field, and client managers don't see
                // the manager field.
                IsVisibleResourceName = !(App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource);
                IsVisibleManagerField = !(App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ClientManager);
                // Division picking is offered only to client managers with more than one division;
                // with a single division, Count 1, IsDivision is false.
                IsDivision = App.UserSession.LoggedonUser.UserType == (int)UserType.ClientManager && SelectionList.Count > 1;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the vendor contacts for the current contact, stores them in AgreementList and
        /// opens the agreement picker. The IsBusy check and set make a second call return at once
        /// until the callback clears IsBusy.
        /// </summary>
        void GetAgreements()
        {
            if (IsBusy) return;
            IsBusy = true;
            var request = new VendorContactsByContactIDRequest
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<VendorContactsByContactIDRequest, VendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", (r) =>
            {
                // IsBusy is reset on both the success and the failure path.
                if (r.ResultSuccess)
                {
                    // Set outside the try, so the list is in place before the picker page is
                    // queued.
                    AgreementList = r.VendorContacts;


                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
   {
       TitleName = CultureUtility.GetResxNameByValue("Agreement");
       AppNavigationService.NavigateTo(this, new SelectAgreementPageViewModel(), false);
   });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);

                    }
                    finally
                    {
                        // BeginInvokeOnMainThread only queues the navigation, so this runs before
                        // the page may have opened.
                        IsBusy = false;
                    }
                }
                else
                {
                    // A failed response clears IsBusy without showing a message, unlike
                    // GetStatuses.
                    IsBusy = false;
                }
            });
        }


        #region Method
        /// <summary>
        /// Resets one filter by its lowercase key; a key not listed, or null, matches no case and
        /// changes nothing. For division, agreement and status the selected object is cleared and
        /// the display text is emptied separately, because their setters ignore null. The sort-by
        /// and sort-order members come from the base class.
        /// </summary>
        void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "resource":
                        ResourceName = string.Empty;
                        break;
                    case "description":
                        Descp = string.Empty;
                        break;
                    case "projectname":
                        ProjectName = string.Empty;
                        break;
                    case "division":
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "agreement":
                        SelectedAgreement = null;
                        VendorAgreement = string.Empty;
                        VendorAgreementID = 0;
                        break;
                    case "status":
                        // After this, the SelectedStatus getter hands back a fresh empty
                        // ExpenseStatus, not null.
                        SelectedStatus = null;
                        Status = string.Empty;
                        break;
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the statuses allowed for filtering and opens the status picker on the main thread;
        /// a failed response is shown through DialogService instead. The outer try covers building
        /// and sending the request, the inner one the callback, whose finally clears IsBusy.
        /// </summary>
        public void GetStatuses()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                var request = new RequestBase
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<RequestBase, ExpenseStatusesToFilterResponse>(request, "GetExpenseStatusesToFilterRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            StatusList = response.ExpenseStatuses.ToObservableCollection();
                            // IsVisibleNoRecords is true for an empty list, yet navigation to the
                            // picker still follows in that case.
                            IsVisibleNoRecords = StatusList.Count == 0;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Status");
                                AppNavigationService.NavigateTo(this, new SelectStatusPageViewModel(), false);
                            });
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
