/*
 * Collects a new track code's code, name and active flag for a project and sends them to the host
 * service as an add-or-edit request. On success it returns to the previous page and reloads the
 * track code list of the expense or timesheet detail page. The project, permission flag and module
 * come in through the constructor. IsBusy is set before the call and cleared only inside the
 * response callback, so a second tap while a request is pending does nothing.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class AddTrackCodePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Project and permission flag go into the save request unchanged; the module only selects
        /// which detail page is refreshed after a successful save.
        /// </summary>
        private int ProjectID = 0;
        private CalbeNex.Common.Enums.Module _moduleType;
        private bool HasAssignTrackcodePermission;

        private string _trackCode;
        public string TrackCode
        {
            get { return _trackCode; }
            set { SetProperty(ref _trackCode, value, nameof(TrackCode)); }
        }

        private string _trackCodeName;
        public string TrackCodeName
        {
            get { return _trackCodeName; }
            set { SetProperty(ref _trackCodeName, value, nameof(TrackCodeName)); }
        }

        /// <summary>
        /// Starts true, so a new track code is sent as active unless the user turns it off.
        /// </summary>
        private bool _isActive = true;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                SetProperty(ref _isActive, value, nameof(IsActive));
            }
        }

        public AddTrackCodePageViewModel(int projectID, bool hasAssignTrackcodePermission, Module moduleType)
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Add_Track_Code");
            ProjectID = projectID;
            HasAssignTrackcodePermission = hasAssignTrackcodePermission;
            _moduleType = moduleType;
            IsFooterButtonsVisible = true;
        }

        private Command _saveTrackCodeCommand;
        public Command SaveTrackCodeCommand
        {
            get
            {
                // Created on first read and then cached, so the view keeps binding the same
                // Command instance; exceptions thrown while starting the save are logged rather
                // than passed to the UI.
                return _saveTrackCodeCommand ?? (_saveTrackCodeCommand = new Command(() =>
                {
                    try
                    {
                        SaveTrackCode();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set { _saveTrackCodeCommand = value; }
        }

        /// <summary>
        /// Builds the request from the current field values and hands it to the host service; the
        /// result is handled later in the callback.
        /// </summary>
        private void SaveTrackCode()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                AddorEditTrackCodeRequest addorEditTrackCodeRequest = new AddorEditTrackCodeRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    TrackCode = TrackCode,
                    TrackCodeName = TrackCodeName,
                    TrackCodeActive = IsActive,
                    ProjectID = ProjectID,
                    HasAssignTrackcodePermission = HasAssignTrackcodePermission
                };
                ServiceCaller.CallHostService<AddorEditTrackCodeRequest, AddorEditTrackCodeResponse>(addorEditTrackCodeRequest, "AddorEditProjectTrackCodeRequest", SaveTrackCodeResp =>
                {
                    try
                    {
                        if (SaveTrackCodeResp.ResultSuccess)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("cm_Track_Code_added_successfully"), "");
                            AppNavigationService.GoBack();
                            // Back navigation comes first, then the detail page's view model is
                            // looked up; if it or its TrackCodeViewModel is null, or that is not a
                            // TrackCodePageViewModel, nothing is reloaded.
                            var viewModel = GetAssocciatedViewModel(_moduleType);
                            if (viewModel != null && viewModel.TrackCodeViewModel != null)
                            {
                                var trackodePageVM = viewModel.TrackCodeViewModel as TrackCodePageViewModel;
                                if (trackodePageVM != null)
                                {
                                    // Both lists are replaced before reloading because
                                    // LoadTrackCode uses TrackCodeList.Count as the offset, skips
                                    // IDs already in TempTrackCodeList, and returns early when the
                                    // list length equals RecordCount.
                                    trackodePageVM.TempTrackCodeList = new List<UnAssignedTrackCode>();
                                    trackodePageVM.TrackCodeList = new System.Collections.ObjectModel.ObservableCollection<UnAssignedTrackCode>();
                                    trackodePageVM.LoadTrackCode();
                                }
                            }
                        }
                        else
                        {
                            // On failure the response itself goes to the dialog service and the
                            // page stays open.
                            DialogService.ShowMessage(SaveTrackCodeResp);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Maps Expenses to the expense detail page's view model and Timesheets to the timesheet
        /// detail page's view model. Any other module, a view model of another type in the as-cast,
        /// or an exception during lookup gives null.
        /// </summary>
        private BaseDetailViewModel GetAssocciatedViewModel(Module moduleName)
        {
            BaseDetailViewModel viewModelInstance = null;
            try
            {
                switch (moduleName)
                {
                    case Module.Expenses:
                        viewModelInstance = AppNavigationService.GetPageViewModel("expensedetailpage") as ExpenseDetailPageViewModel;
                        break;
                    case Module.Timesheets:
                        viewModelInstance = AppNavigationService.GetPageViewModel("timesheetdetailpage") as TimesheetDetailPageViewModel;
                        break;
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
            return viewModelInstance;
        }
    }
}
