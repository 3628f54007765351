/*
 * Lets a user pick a timesheet end date for a project and resource, then opens a new timesheet for
 * it. LoadEndDates fetches selectable dates from the host, merges them into EndDatesList and
 * mirrors them into the SelectionList dropdown; it runs at construction and again through
 * ItemTresholdReachedCommand. Running NextPageCommand with an item chosen calls
 * LoadCreateTimesheet, which requests the project's settings for that date.
 * NavigateTimesheetDetailPage then builds the timesheet view model from both responses and
 * navigates once its copy-timesheet callbacks finish. IsBusy is held from that request until
 * navigation or failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
	public class EndDateSelectionViewModel : BaseListViewModel
	{
		#region Properties

		public AgreementLevelPermissionsResponse AgreementLevelPermission { get; set; }

		/// <summary>
		/// Result of the latest end-date request, stored even when it failed; LoadCreateTimesheet
		/// reads its EnforceSequentialTime and EndDateList, and NavigateTimesheetDetailPage its
		/// ProjectName.
		/// </summary>
		public EndDatesResponse EndDatesResponse { get; set; }
		
		/// <summary>
		/// Project settings for the chosen end date, set only on success just before navigating.
		/// </summary>
		public EndDatesResponse ProjectEndDatesResponse { get; set; }
		
		private ObservableCollection<EndDates> _endDatesList;

		public ObservableCollection<EndDates> EndDatesList
		{
			// Created on first read, so callers never get null.
			get => _endDatesList ?? (_endDatesList = new ObservableCollection<EndDates>());
			set => SetProperty(ref _endDatesList, value);
		}

		public Resource SelectedResource { get; set; }

		public Project SelectedProject { get; set; }

		private EndDates _selectedEndDate;

		/// <summary>
		/// Rebuilt from the chosen dropdown item by LoadCreateTimesheet, not taken from
		/// EndDatesList.
		/// </summary>
		public EndDates SelectedEndDate
		{
			get => _selectedEndDate;
			set => SetProperty(ref _selectedEndDate, value);
		}

		#endregion

		#region Commands
		/// <summary>
		/// Assigned after the first LoadEndDates call; it can execute only while not busy.
		/// </summary>
		public ICommand ItemTresholdReachedCommand { get; set; }

		private ICommand _nextPageCommand;
		public ICommand NextPageCommand
		{
			get
			{
				return _nextPageCommand ?? (_nextPageCommand = new Command(() =>
				{
                    try
                    {
                        // SelectedItem is cleared after the call even when LoadCreateTimesheet
                        // returned early because a request was running, so the user must pick
                        // again.
                        if (SelectedItem != null)
                        {
                            LoadCreateTimesheet();
                            SelectedItem = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
				}));
			}
			set { _nextPageCommand = value; }
		}
		#endregion

		#region "Constructor"
		public EndDateSelectionViewModel(Resource selectedResource, Project selectedProject)
		{
			try
			{
				TitleName = CultureUtility.GetResxNameByValue("Select_End_Date");
				SelectedResource = selectedResource;
				SelectedProject = selectedProject;
				
				LoadEndDates();
				// The !IsBusy can-execute check keeps threshold hits from starting a request while
				// one is running.
				ItemTresholdReachedCommand = new Command((obj) => LoadEndDates(), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
		}
        #endregion
        #region member functions 

        /// <summary>
        /// Load End dates list from service
        /// </summary>
        void LoadEndDates()
        {
            IsBusy = true;

            // Check if all EndDates already loaded then stop filling records
            if (EndDatesList.Any() && EndDatesList.Count >= RecordCount)
            {
                // Every date is already held, so ItemTreshold of -1 stops further threshold loads.
                // Example: RecordCount 12 with 12 items ends loading.
                IsBusy = false;
                ItemTreshold = -1;
            }
            else
            {
                // To load Selectable End Dates from Server
                if (EndDatesList.Count <= 0 || EndDatesList.Count < RecordCount)
                {
                    // A missing resource is sent as ResourceID 0.
                    var endDateRequest = new TimeSheetEndDatesRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        ProjectID = SelectedProject.ProjectID,
                        ResourceID = SelectedResource != null ? SelectedResource.ResourceID : 0
                    };

                    ServiceCaller.CallHostService<TimeSheetEndDatesRequest, EndDatesResponse>(endDateRequest, HostServices.TIMESHEET_ENDDATES_REQUEST, (response) =>
                   {
                       try
                       {
                           // Stored before the success check, so a failed response also replaces
                           // the previous one.
                           EndDatesResponse = response;
                           if (response.ResultSuccess)
                           {
                               // The server's total drives the stop check at the top of this
                               // method.
                               RecordCount = response.RecordCount;
                               foreach (var item in response.EndDateList)
                               {
                                   // Dates are de-duplicated by display text, so one already held
                                   // from an earlier load is skipped, and two dates sharing an
                                   // EndDateDisp keep only the first.
                                   if (!EndDatesList.Any(p => p.EndDateDisp == item.EndDateDisp))
                                       EndDatesList.Add(item);
                               }

                               // To set Dropdown items
                               SelectionList = EndDatesList.Select(x => new DropDownItem
                               {
                                   Name = x.EndDateDisp,
                                   Value = Convert.ToString(x.EndDateValue)
                               }).ToObservableCollection();

                               // To automatically select to first item in list when only one record is available
                               if (response.RecordCount == 1)
                               {
                                   // Auto-selects only when the server reports exactly one record
                                   // in total, not when a single load happens to return one item.
                                   SelectedItem = SelectionList.FirstOrDefault();
                               }

                               // Display/Hide no record text
                               IsVisibleNoRecords = RecordCount == 0;
                           }
                           else
                           {
                               DialogService.ShowMessage(response);
                           }
                           // Cleared on both outcomes; a null response throws into the catch,
                           // which clears it too.
                           IsBusy = false;
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                           IsBusy = false;
                       }
                   });
                }
            }
        }


        void LoadCreateTimesheet()
        {
            // Repeated taps are ignored while a request is running. IsBusy is cleared again in
            // the navigation callback, or when the request fails.
            if (IsBusy) return;

            IsBusy = true;

            // The dropdown Value holds the date written by Convert.ToString in LoadEndDates and is
            // parsed back by Convert.ToDateTime; both use the current culture.
            SelectedEndDate = new EndDates
            {
                EndDateValue = Convert.ToDateTime(((DropDownItem)SelectedItem).Value),
                EndDateDisp = ((DropDownItem)SelectedItem).Name
            };

            // EnforceSequentialTime is sent as false when the end-date response left it null.
            var getEndDate = new ProjectByProjectIDTimesheetEndDateRequest
            {
                ProjectID = SelectedProject.ProjectID,
                TimeSheetEnding = SelectedEndDate.EndDateValue,
                EnforceSequentialTime = EndDatesResponse.EnforceSequentialTime ?? false,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ProjectByProjectIDTimesheetEndDateRequest, EndDatesResponse>(getEndDate, HostServices.PROJECT_BY_PROJECTID_TIMESHEET_ENDDATE_REQUEST, (response) =>
           {
               try
               {
                   if (response.ResultSuccess)
                   {
                       // The end-date list from the earlier request replaces whatever list this
                       // response carried before it is kept.
                       response.EndDateList = EndDatesResponse.EndDateList;
                       ProjectEndDatesResponse = response;
                       NavigateTimesheetDetailPage();
                   }
                   else
                   {
                       DialogService.ShowMessage(response);
                       // Cleared only on failure; on success it stays set until the navigation
                       // callback in NavigateTimesheetDetailPage.
                       IsBusy = false;
                   }
               }
               catch (Exception ex)
               {
                   LoggerService.LogException(ex);
                   IsBusy = false;
               }
           });
        }

        void NavigateTimesheetDetailPage()
        {
            try
            {

                // Header fields mix sources: ProjectName comes from the end-date response, the
                // date from the earlier selection, and project settings from
                // ProjectEndDatesResponse. IsCANV.Value throws when that response left it null,
                // which lands in the catch below.
                var timesheetDetailVM = new TimesheetDetailPageViewModel(new Timesheet(), false, true)
                {
                    TimesheetDetailData = new TimesheetDetailsResponse
                    {
                        ProjectID = ProjectEndDatesResponse.ProjectID,
                        EndDt = SelectedEndDate.EndDateValue,
                        ProjName = EndDatesResponse.ProjectName,
                        EndDtDisp = SelectedEndDate.EndDateDisp,
                        ResourceFullName = SelectedResource?.ResourceName,
                        ProjectPONumber = ProjectEndDatesResponse.ProjPONum,

                        HasTrackCode = ProjectEndDatesResponse.HasTrackCode,
                        HasAssignTrackcodePermission = ProjectEndDatesResponse.HasAssignTrackcodePermission,
                        EnableTimesheetAttachment = ProjectEndDatesResponse.EnableTimesheetAttachment,
                        HasAddTrackcodePermission = ProjectEndDatesResponse.HasAddTrackcodePermission,
                        ManagerAddTime = ProjectEndDatesResponse.ManagerAddTime,
                        ManagerSubmitTime = ProjectEndDatesResponse.ManagerSubmitTime,

                        TimesheetCustomFields = ProjectEndDatesResponse.TimesheetCustomFields,
                        TimeDetailCustomFields = ProjectEndDatesResponse.TimeDetailCustomFields,
                        TimesheetTypeName = ProjectEndDatesResponse.TimesheetTypeName,
                        TimesheetTypeID = ProjectEndDatesResponse.TimesheetTypeID,
                        TimeSheetApprovalRequired = ProjectEndDatesResponse.TimeSheetApprovalRequired,
                        TimeSheetEntryList = new List<TimesheetEntry>(),
                        UnitsHeader = ProjectEndDatesResponse.UnitsHeader,
                        IsCANV = ProjectEndDatesResponse.IsCANV.Value,
                        ResourceID = SelectedResource != null ? SelectedResource.ResourceID : 0,
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,

                        TimesheetControlProperties = ProjectEndDatesResponse.TimesheetControlProperties,
                        Exempt = ProjectEndDatesResponse.exempt
                    }
                };

                // The as cast gives null when the application data is not an agreement permission
                // response, and that value is passed to CreateCopyTimesheet.
                var aggrementPermission = App.ApplicationDataViewModel as AgreementLevelPermissionsResponse;
                // Navigation waits for two nested callbacks, that of ShowHideCopyTimesheet and
                // then that of CreateCopyTimesheet, which clears IsBusy and opens the page.
                timesheetDetailVM.ShowHideCopyTimesheet(() =>
                {
                    timesheetDetailVM.CreateCopyTimesheet(() =>
                    {
                        IsBusy = false;
                        AppNavigationService.NavigateTo(timesheetDetailVM, new TimesheetDetailPageViewModel());
                    }, aggrementPermission);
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
