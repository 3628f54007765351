/*
 * Assigns a selected track code to a project or unassigns it, depending on the code's current
 * TrackCodeAssigned flag, then returns to the detail page and reloads its track code list. Both
 * the button label and the action branch on that flag. An assigned code goes through a
 * confirmation dialog and an unassign request carrying a one-item list. An unassigned code is sent
 * straight away as an assign request. IsBusy is set before either branch and cleared in the
 * service callback or when the confirmation is cancelled. After a successful call, ReloadTrackCode
 * uses the module passed in to find the expense or timesheet detail view model and reload its list
 * from the start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class AssginedUnAssginedTrackCodePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects which detail page's track code list is refreshed after a successful change.
        /// </summary>
        private CalbeNex.Common.Enums.Module _moduleType;
        public UnAssignedTrackCode SelectedTrackCode { get; set; }
        public int ProjID { get; set; }

        public AssginedUnAssginedTrackCodePageViewModel(UnAssignedTrackCode selectedTrackCode, int projID, CalbeNex.Common.Enums.Module moduleType)
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Assign_Track_Code");
            SelectedTrackCode = selectedTrackCode;
            ProjID = projID;
            _moduleType = moduleType;
            IsFooterButtonsVisible = true;
        }

        /// <summary>
        /// Label for the single action button: the unassign text when the selected code is
        /// currently assigned, otherwise the assign text, matching the branch
        /// AssginedUnassginedTrackCode takes.
        /// </summary>
        public string AssginedUnassginedText
        {
            get
            {
                if (this.SelectedTrackCode.TrackCodeAssigned)
                {
                    return CultureUtility.GetResxNameByValue("btn_Unassign");
                }
                return CultureUtility.GetResxNameByValue("Btn_Assign");
            }
        }

        private ICommand _assginedUnassginedCommand;
        public ICommand AssginedUnassginedCommand
        {
            get
            {
                // Created once and cached; the can-execute check reports false while IsBusy is
                // set, and any exception from starting the action is logged.
                return _assginedUnassginedCommand ?? (_assginedUnassginedCommand = new Xamarin.Forms.Command((obj) =>
                {
                    try
                    {
                        AssginedUnassginedTrackCode();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _assginedUnassginedCommand = value;
            }
        }

        /// <summary>
        /// The re-entry guard returns while a request or confirmation is pending; IsBusy is then
        /// set and later cleared in each callback path.
        /// </summary>
        private void AssginedUnassginedTrackCode()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (this.SelectedTrackCode != null && this.SelectedTrackCode.TrackCodeAssigned)
                {
                    // The unassign request takes a list, here holding only the selected code;
                    // ActiveOnTimeExpense is copied from TrackCodeAssigned, which is true on this
                    // branch.
                    List<AssignedUnAssignedTrackCode> assignedUnassignedTrackCodeList = new List<AssignedUnAssignedTrackCode>();
                    if (this.SelectedTrackCode != null)
                    {
                        assignedUnassignedTrackCodeList.Add(new AssignedUnAssignedTrackCode()
                        {
                            RecID = SelectedTrackCode.RecID,
                            TrackCodeID = this.SelectedTrackCode.TrackCodeID,
                            TrackCodeName = this.SelectedTrackCode.TrackCodeName,
                            ActiveOnTimeExpense = this.SelectedTrackCode.TrackCodeAssigned
                        });
                    }
                    UnAssignTrackCodeToProjectRequest unAssignTrackCodeToProjectRequest = new UnAssignTrackCodeToProjectRequest()
                    {
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        ProjectID = ProjID,
                        TrackCodeList = assignedUnassignedTrackCodeList,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    // The request is built before the user is asked, so the dialog only decides
                    // whether it is sent; choosing cancel clears IsBusy without any service call.
                    DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("trackCodemsg_Unassign"), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (re) =>
                    {
                        if (re)
                        {
                            ServiceCaller.CallHostService<UnAssignTrackCodeToProjectRequest, ResponseBase>(unAssignTrackCodeToProjectRequest, "UnAssignTrackCodeToProjectRequest", res =>
                            {
                                try
                                {
                                    // The service message is shown whether or not the unassign
                                    // succeeded; the list is reloaded only on success.
                                    DialogService.ShowMessage(res);
                                    if (res.ResultSuccess)
                                    {
                                        this.ReloadTrackCode();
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
                        else
                        {
                            IsBusy = false;
                        }
                    });
                }
                else if (this.SelectedTrackCode != null)
                {
                    // Assigning needs no confirmation; IsAssignAction is sent as true because this
                    // branch handles only codes that are not yet assigned.
                    AssignOrDeleteTrackCodeToProjectRequest request = new AssignOrDeleteTrackCodeToProjectRequest()
                    {
                        ProjectID = ProjID,
                        TrackCodeID = SelectedTrackCode.TrackCodeID,
                        RecID = SelectedTrackCode.RecID,
                        IsAssignAction = true,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<AssignOrDeleteTrackCodeToProjectRequest, ResponseBase>(request, "AssignOrDeleteTrackCodeToProjectRequest", (ResponseBase res) =>
                    {
                        try
                        {
                            if (res.ResultSuccess)
                            {
                                // On success a short confirmation built from two resource strings
                                // is shown before reloading; on failure the response is shown and
                                // the page stays open.
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Track_Code") + " " + CultureUtility.GetResxNameByValue("Assigned") + ".", "");
                                this.ReloadTrackCode();
                            }
                            else
                            {
                                DialogService.ShowMessage(res);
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
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Navigates back first, then replaces the detail page's temporary and displayed lists.
        /// This makes LoadTrackCode start at offset zero and keeps it from skipping IDs it already
        /// holds. If no detail view model or track code view model is found, only the back
        /// navigation happens.
        /// </summary>
        private void ReloadTrackCode()
        {
            try
            {
                AppNavigationService.GoBack();
                var viewModel = GetAssocciatedViewModel(_moduleType);
                if (viewModel != null && viewModel.TrackCodeViewModel != null)
                {
                    viewModel.TrackCodeViewModel.TempTrackCodeList = new List<UnAssignedTrackCode>();
                    viewModel.TrackCodeViewModel.TrackCodeList = new System.Collections.ObjectModel.ObservableCollection<UnAssignedTrackCode>();
                    viewModel.TrackCodeViewModel.LoadTrackCode();
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Returns the expense detail view model for Expenses and the timesheet detail view model
        /// for Timesheets; any other module, a type mismatch in the as-cast, or a lookup exception
        /// gives null.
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
