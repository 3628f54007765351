using System;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="FilterViewAllCandidatePageViewModel" />.
    /// </summary>
    public class FilterViewAllCandidatePageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Defines the _isVisibalMatchingCandidateField.
        /// </summary>
        private bool _isVisibalMatchingCandidateField;

        /// <summary>
        /// Defines the _candidateName.
        /// </summary>
        private string _candidateName;

        /// <summary>
        /// Defines the _maxAvailbaledDate.
        /// </summary>
        private string _maxAvailbaledDate;

        /// <summary>
        /// Defines the _minAvailbaledDate.
        /// </summary>
        private string _minAvailbaledDate;

        /// <summary>
        /// Defines the _location.
        /// </summary>
        private string _location;

        /// <summary>
        /// Defines the _statusList.
        /// </summary>
        private System.Collections.Generic.List<CandidateStatus> _statusList;

        /// <summary>
        /// Defines the _selectedStatus.
        /// </summary>
        private CandidateStatus _selectedStatus;

        /// <summary>
        /// Defines the _desirepay.
        /// </summary>
        private string _desirepay;

        /// <summary>
        /// Defines the _activeSubmits.
        /// </summary>
        private string _activeSubmits;

        /// <summary>
        /// Defines the _acceptedOffers.
        /// </summary>
        private string _acceptedOffers;

        /// <summary>
        /// Defines the <see cref="FilterViewAllCandidatePageViewModel" />.
        /// </summary>
        public FilterViewAllCandidatePageViewModel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsVisibalMatchingCandidateField.
        /// </summary>
        public bool IsVisibalMatchingCandidateField { get => _isVisibalMatchingCandidateField; set => SetProperty(ref _isVisibalMatchingCandidateField, value); }

        /// <summary>
        /// Gets or sets the CandidateName.
        /// </summary>
        public string CandidateName { get => _candidateName; set => SetProperty(ref _candidateName, value); }

        /// <summary>
        /// Gets or sets the MaxAvailbaledDate.
        /// </summary>
        public string MaxAvailbaledDate { get => _maxAvailbaledDate; set => SetProperty(ref _maxAvailbaledDate, value); }

        /// <summary>
        /// Gets or sets the MinAvailbaledDate.
        /// </summary>
        public string MinAvailbaledDate { get => _minAvailbaledDate; set => SetProperty(ref _minAvailbaledDate, value); }

        /// <summary>
        /// Gets or sets the Location.
        /// </summary>
        public string Location { get => _location; set => SetProperty(ref _location, value); }

        /// <summary>
        /// Gets or sets the StatusList.
        /// </summary>
        public System.Collections.Generic.List<CandidateStatus> StatusList { get => _statusList; set => SetProperty(ref _statusList, value); }

        /// <summary>
        /// Gets or sets the SelectedStatus.
        /// </summary>
        public CandidateStatus SelectedStatus { get => _selectedStatus; set => SetProperty(ref _selectedStatus, value); }

        /// <summary>
        /// Gets or sets the Desirepay.
        /// </summary>
        public string Desirepay { get => _desirepay; set => SetProperty(ref _desirepay, value); }

        /// <summary>
        /// Gets or sets the ActiveSubmits.
        /// </summary>
        public string ActiveSubmits { get => _activeSubmits; set => SetProperty(ref _activeSubmits, value); }

        /// <summary>
        /// Gets or sets the AcceptedOffers.
        /// </summary>
        public string AcceptedOffers { get => _acceptedOffers; set => SetProperty(ref _acceptedOffers, value); }

        /// <summary>
        /// Defines the _sortByCommand.
        /// </summary>
        private System.Windows.Input.ICommand _sortByCommand;

        /// <summary>
        /// Defines the _clearCommand.
        /// </summary>
        private Command<string> _clearCommand;

        /// <summary>
        /// Defines the _getStatusCommand.
        /// </summary>
        private ICommand _getStatusCommand;

        /// <summary>
        /// Defines the _selectedStatusCommand.
        /// </summary>
        private ICommand _selectedStatusCommand;

        /// <summary>
        /// Gets or sets the SortByCommand.
        /// </summary>
        public ICommand SortByCommand
        {
            // The sort request name follows the screen mode: matching candidates and all
            // candidates each load their own list of sortable columns. The command is disabled
            // while IsBusy is set, so repeated taps cannot start a second request.
            get => _sortByCommand ??= new Command(obj => SortColumnMethod(IsVisibalMatchingCandidateField ? "GetMatchingCandidatesColumnsToSortRequest" : "GetAllCandidatesColumnsToSortRequest", sortResponse =>
            {
                // This callback runs when the sort-column request completes. It must clear IsBusy
                // in the finally block, because SortByCommand is disabled until IsBusy is false
                // again.
                try
                {
                    TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                    // Navigation is marshalled to the UI thread because this callback can run off
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // This runs even when the title lookup or navigation throws, so the screen
                    // never stays busy.
                    IsBusy = false;
                }
            }), _ => !IsBusy);
            set => _sortByCommand = value;
        }

        /// <summary>
        /// Gets or sets the ClearCommand.
        /// </summary>
        public Command<string> ClearCommand
        {
            // The parameter is a lowercase field key. An unknown key matches no case and changes
            // nothing.
            get => _clearCommand ??= new Command<string>(HandleClearCommand);
            set => _clearCommand = value;
        }

        /// <summary>
        /// Gets or sets the GetStatusCommand.
        /// </summary>
        public ICommand GetStatusCommand
        {
            // Errors are only logged. GetStatusListMethod itself returns early while a request is
            // in flight.
            get => _getStatusCommand ??= new Command(() =>
            {
                try
                {
                    GetStatusListMethod();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            });
            set => _getStatusCommand = value;
        }

        /// <summary>
        /// Gets or sets the SelectStatusCommand.
        /// </summary>
        public ICommand SelectStatusCommand
        {
            // Picking a status only pops the page. SelectedStatus is expected to be bound directly
            // by the picker, so this command does no assignment.
            get => _selectedStatusCommand ??= new Command(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, _ => !IsBusy);
            set => _selectedStatusCommand = value;
        }

        /// <summary>
        /// The HandleClearCommand.
        /// </summary>
        /// <param name="fieldName">The fieldName<see cref="string"/>.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "candidatename":
                        CandidateName = string.Empty;
                        break;
                    // Both the selected item and its display text are reset, so the field shows
                    // empty and no stale sort column is sent.
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;

                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    // Status is cleared to null rather than to an empty value, because it holds an
                    // object, not text.
                    case "selectedstatus":
                        SelectedStatus = null;
                        break;
                    case "location":
                        Location = string.Empty;
                        break;
                    case "desirepay":
                        Desirepay = string.Empty;
                        break;
                    case "activesubmits":
                        ActiveSubmits = string.Empty;
                        break;
                    case "acceptedoffers":
                        AcceptedOffers = string.Empty;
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

        /// <summary>
        /// The GetStatusListMethod.
        /// </summary>
        private void GetStatusListMethod()
        {
            // This guard stops a second status request while one is pending. IsBusy is set before
            // the call and reset in the callback's finally block.
            if (IsBusy)
            {
                return;
            }

            // ClientID comes from the vendor contact on the session, so a session without
            // VendorContatcs throws here. That exception escapes to GetStatusCommand, which logs
            // it, before IsBusy is set.
            var statusRequest = new GetCandidateStatusesToFilterRequest { ClientID = App.UserSession.VendorContatcs.ClientID, LoggedonUser = App.UserSession.LoggedonUser };
            IsBusy = true;
            ServiceCaller.CallHostService<GetCandidateStatusesToFilterRequest, GetCandidateStatusesToFilterResposne>(statusRequest, "GetCandidateStatusesToFilterRequest", r =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // RecordCount is set only on success. On failure it keeps its earlier
                        // value, and the no-records flag below uses that value.
                        RecordCount = r.CandidateStatuses.Count;
                        StatusList = r.CandidateStatuses;

                        // StatusList is assigned before navigation, so the status page finds the
                        // list already filled when it binds.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Status");
                            AppNavigationService.NavigateTo(this, new SelectStatusPageViewModel());
                        });
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }

                    // This is evaluated for both outcomes. With 0 statuses, the no-records text
                    // shows while the picker still opens.
                    IsVisibleNoRecords = RecordCount < 1; // To show No Records found text on UI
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
    }
}
