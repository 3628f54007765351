/*
 * Holds the filter values for an expense-approval list and drives the picker pages that fill some
 * of them. The constructor loads the division choices and shows the division filter only for
 * client users who have more than one division. Most commands either fetch data from the host
 * service (resources, business units, sort columns), store it on this instance and navigate to a
 * picker, or, from a picker, copy the choice and go back. IsBusy is shared state: every command
 * except ClearCommand checks it in can-execute, and the two fetch methods set it before calling
 * the service and clear it in the response. HandleClearCommand resets one filter field, chosen by
 * a string key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterApproveExpensePageViewModel : BaseListViewModel
    {
        #region Properties

        private bool _isDivision;
        private string _expenseID;
        private string _resourceCode;
        private string _projectVersion;
        private string _willPayAmount;
        private List<string> _resourceList;
        private DropDownItem _selectedDivision;
        private string _resourceName;
        private string _division;
        private string _description;
        private string _minSubmitStartDate;
        private string _maxSubmitStartDate;
        private string _projectName;
        private string _businessUnit;
        private BusinessUnit _selectedBusinessUnit;
        private bool _isBubbleCountVisible;
        private string _sortColumnName;
        private List<BusinessUnit> _businessUnitList;
        /// <summary>
        /// Command fields are created lazily by their getters, so each command keeps one instance
        /// unless a setter replaces it.
        /// </summary>
        private ICommand _getResourceCommand;
        private ICommand _getBusinessUnitCommand;
        private ICommand _selectedItemCommand;
        private ICommand _divisionCommand;
        private ICommand _sortByCommand;
        private ICommand _clearCommand;
        private ICommand _selectResourceTappedCommand;
        private ICommand _selectBusinessCommand;

        #endregion

        #region Constructor

        public FilterApproveExpensePageViewModel()
        {
            try
            {
                // Division choices come from the current user's session. If the session data is
                // missing, the exception is logged and IsDivision stays false.
                SelectionList = App.UserSession.CurrentUserInfo.DivisionDropDownItems.ToObservableCollection();
                // The filter shows only for a Client user type with more than one division. For
                // example, a client with one division gets false.
                IsDivision = App.UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Client && SelectionList.Count > 1;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Binding Properties

        public bool IsDivision
        {
            get => _isDivision;
            set { SetProperty(ref _isDivision, value); }
        }

        public string ExpenseID
        {
            get => _expenseID;
            // Input is passed through AllowNumeric before it is stored, so the stored ID is that
            // method's output rather than the raw text.
            set { SetNumericProperty(ref _expenseID, EntryTextValidation.AllowNumeric(value)); }
        }

        public string ResourceCode
        {
            get => _resourceCode;
            set { SetProperty(ref _resourceCode, value); }
        }

        public string ProjectVersion
        {
            get => _projectVersion;
            set { SetProperty(ref _projectVersion, value); }
        }

        public string WillPayAmount
        {
            get => _willPayAmount;
            set { SetProperty(ref _willPayAmount, value); }
        }

        public List<string> ResourceList
        {
            // The getter creates an empty list on first read, so bindings never get null. The
            // setter assigns the field directly rather than through SetProperty.
            get => _resourceList ?? (_resourceList = new List<string>());
            set => _resourceList = value;
        }

        public DropDownItem SelectedDivision
        {
            get => _selectedDivision;
            set
            {
                // A non-null division also copies its Name into the Division text. Setting null
                // leaves Division as it was.
                SetProperty(ref _selectedDivision, value);
                if (value != null)
                {
                    Division = value.Name;
                }
            }
        }

        public string ResourceName
        {
            get => _resourceName;
            set { SetProperty(ref _resourceName, value); }
        }

        public string Division
        {
            get => _division;
            set { SetProperty(ref _division, value); }
        }

        public string Description
        {
            get => _description;
            set { SetProperty(ref _description, value); }
        }

        public string MinSubmitStartDate
        {
            get => _minSubmitStartDate;
            set { SetProperty(ref _minSubmitStartDate, value); }
        }

        public string MaxSubmitStartDate
        {
            get => _maxSubmitStartDate;
            set { SetProperty(ref _maxSubmitStartDate, value); }
        }

        public string ProjectName
        {
            get => _projectName;
            set { SetProperty(ref _projectName, value); }
        }

        public string BusinessUnit
        {
            get => _businessUnit;
            set { SetProperty(ref _businessUnit, value); }
        }

        public BusinessUnit SelectedBusinessUnit
        {
            get => _selectedBusinessUnit;
            set
            {
                // A non-null unit copies its OrgLevelName into the BusinessUnit text. Setting null
                // leaves that text unchanged.
                SetProperty(ref _selectedBusinessUnit, value);
                if (value != null)
                {
                    BusinessUnit = value.OrgLevelName;
                }
            }
        }

        public bool IsBubbleCountVisible
        {
            get => _isBubbleCountVisible;
            set { SetProperty(ref _isBubbleCountVisible, value); }
        }

        public string SortColumnName
        {
            get => _sortColumnName;
            set { SetProperty(ref _sortColumnName, value); }
        }

        public List<BusinessUnit> BusinessUnitList
        {
            get => _businessUnitList;
            set { SetProperty(ref _businessUnitList, value); }
        }

        #endregion

        #region Commands

        public ICommand GetResourceCommand
        {
            get => _getResourceCommand ?? (_getResourceCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // GetResourceList sets and clears IsBusy itself around the service
                               // call.
                               GetResourceList();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _getResourceCommand = value;
        }

        public ICommand GetBusinessUnitCommand
        {
            get => _getBusinessUnitCommand ?? (_getBusinessUnitCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // GetBusinessUnit also returns early when IsBusy is set, as a
                               // second guard beside can-execute.
                               GetBusinessUnit();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _getBusinessUnitCommand = value;
        }

        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // SelectedItem is cast to DropDownItem, and any other type yields
                               // null. A null leaves Division unchanged, and the page goes back
                               // either way.
                               SelectedDivision = SelectedItem as DropDownItem;
                               AppNavigationService.GoBack();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _selectedItemCommand = value;
        }

        public ICommand DivisionCommand
        {
            get => _divisionCommand ?? (_divisionCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // TitleName is set before navigating. Each picker navigation in
                               // this class follows this pattern, using a localized resource key.
                               TitleName = CultureUtility.GetResxNameByValue("Division");
                               AppNavigationService.NavigateTo<FilterApproveExpensePageViewModel>(new SelectionPage(), this, false);
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _divisionCommand = value;
        }

        //SortByCommand
        public ICommand SortByCommand { get => _sortByCommand ?? (_sortByCommand = new Command(
            obj =>
            {
                try
                {
                    // The list is rebuilt on every tap, so repeated use does not duplicate the
                    // sort entries.
                    SortByList = new List<ColumnNamesToSort>();
                    var request =
                        new GetAllCandidatesColumnsToSortRequest
                        {
                            LoggedonUser = App.UserSession.LoggedonUser
                        };

                    // The operation name is given here as a string literal rather than a Constants
                    // entry.
                    ServiceCaller.CallHostService<GetAllCandidatesColumnsToSortRequest,
                        GetMatchingCandidatesColumnsToSortResponse>(
                        request,
                        "GetExpenseColumnsToSortRequest",
                        response =>
                        {
                            if (response.ResultSuccess)
                            {
                                try
                                {
                                    // Each ColumnNames entry becomes one sort option, with the Key
                                    // as SortByName and the Value as SortByValue.
                                    foreach (var item in response.ColumnNames)
                                    {
                                        var sortByItem = new ColumnNamesToSort()
                                        {
                                            SortByName = item.Key,
                                            SortByValue = item.Value
                                        };
                                        SortByList.Add(sortByItem);
                                    }

                                    TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                    // Navigation is queued onto the UI thread with
                                    // Device.BeginInvokeOnMainThread, because the call comes from
                                    // the service response callback.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        AppNavigationService.NavigateTo(this, new SortByPageViewModel(), false);
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                            else
                            {
                                // On failure, the response is shown through DialogService and no
                                // picker opens.
                                DialogService.ShowMessage(response);
                            }
                        });

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // This command never sets IsBusy to true. The finally block runs when
                    // CallHostService returns, whether or not the response callback has run by
                    // then.
                    IsBusy = false;
                }
            },
            _ => !IsBusy)); set => _sortByCommand = value; }

        /// <summary> 
        /// Gets the clear commmand. 
        /// </summary> 
        /// <value>The clear commmand.</value> 
        public ICommand ClearCommand
        {
            // Command<string> passes the bound CommandParameter as the field key. There is no
            // can-execute, so fields can be cleared while a fetch is busy.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        /// <summary> 
        /// Gets the select resource tapped command. 
        /// </summary> 
        /// <value>The select resource tapped command.</value> 
        public ICommand SelectResourceTappedCommand
        {
            get => _selectResourceTappedCommand ?? (_selectResourceTappedCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // This command only returns to the previous page and copies no
                               // value, unlike SelectedItemCommand.
                               AppNavigationService.GoBack();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _selectResourceTappedCommand = value;
        }

        public ICommand SelectBusinessCommand
        {
            get => _selectBusinessCommand ?? (_selectBusinessCommand = new Command(
                       obj =>
                       {
                           try
                           {
                               // Like SelectResourceTappedCommand, this only goes back.
                               // SelectedBusinessUnit is not set here.
                               AppNavigationService.GoBack();
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       },
                      _ => !IsBusy));
            set => _selectBusinessCommand = value;
        }

        #endregion

        #region Private Methods

        private void GetBusinessUnit()
        {
            try
            {
                // The early return keeps a second tap from issuing a duplicate business-unit
                // request while one is pending.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var request = new BusinessUnitRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(
                    request,
                    Constants.BusinessUnitRequest,
                    r =>
                    {
                        if (r.ResultSuccess)
                        {
                            try
                            {
                                // If BusinessUnits is null, this line throws. The exception is
                                // logged, and the finally below still clears IsBusy.
                                RecordCount = r.BusinessUnits.Count;
                                BusinessUnitList = r.BusinessUnits;
                                TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Navigation happens even when the list is empty. In that case
                                    // IsVisibleNoRecords, set below, reports no records.
                                    AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel(), false);
                                });

                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // The success path clears IsBusy here and the failure path clears
                                // it explicitly, so either outcome releases the commands.
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                            IsBusy = false;
                        }

                        // This runs after both branches. On failure, RecordCount keeps its
                        // previous value. For example, 0 units gives IsVisibleNoRecords true and 3
                        // units gives false.
                        IsVisibleNoRecords = RecordCount < 1;
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }



        private void GetResourceList()
        {
            try
            {
                // Unlike GetBusinessUnit, this method has no early return when busy, so the
                // command's can-execute is its only guard.
                IsBusy = true;
                var request = new GetResourcesToFilterExpenseForApprovalRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<GetResourcesToFilterExpenseForApprovalRequest, GetResourcesToFilterExpenseForApprovalResponse>(
                request,
                Constants.GetResourcesToFilterExpenseForApprovalRequest,
                r =>
                {
                    // On failure, no message is shown and no page opens. Only IsBusy is cleared
                    // below.
                    if (r.ResultSuccess)
                    {
                        // The service's ResourceNames replace the whole list. A null value is
                        // masked by the getter, which creates a new empty list.
                        ResourceList = r.ResourceNames;
                        TitleName = CultureUtility.GetResxNameByValue("Resource");
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AppNavigationService.NavigateTo(this, new SelectResourceNamePageViewModel(), false);
                        });
                    }
                    IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary> 
        /// Handles the clear command. 
        /// </summary> 
        /// <param name="fieldName">Name of the field.</param> 
        private void HandleClearCommand(string fieldName)
        {
            try
            {


                // Keys are matched exactly and are lowercase, so they must match the view's
                // CommandParameter. An unknown key, or null, changes nothing. The sortby and
                // sortorder cases reset properties defined outside this class.
                switch (fieldName)
                {
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    case "division":
                        // Setting SelectedDivision to null does not touch Division, because the
                        // setter copies only non-null values. That is why Division is blanked
                        // explicitly.
                        SelectedDivision = null;
                        Division = string.Empty;
                        break;
                    case "projectversion":
                        ProjectVersion = string.Empty;
                        break;
                    case "projectname":
                        ProjectName = string.Empty;
                        break;
                    case "resourcecode":
                        ResourceCode = string.Empty;
                        break;
                    case "expenseid":
                        ExpenseID = string.Empty;
                        break;
                    case "description":
                        Description = string.Empty;
                        break;
                    case "businessunit":
                        // As with division, the null selection leaves the BusinessUnit text alone,
                        // so the text is cleared on the next line.
                        SelectedBusinessUnit = null;
                        BusinessUnit = string.Empty;
                        break;
                    case "resourcename":
                        ResourceName = string.Empty;
                        break;
                    case "willpayamount":
                        WillPayAmount = string.Empty;
                        break;
                    default:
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
