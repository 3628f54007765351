/*
 * Loads and shows the adjustment records attached to one timesheet or expense document, twenty at
 * a time, and opens the detail page for a tapped record. The constructor stores the document ID,
 * the project ID and the document type, then requests the first page from the host service at
 * once. The response callback gives each record a caption and a display value, then appends it to
 * AdjustmentTractList. IsBusy is raised before the request and lowered in the callback's finally
 * block, and the RecordCount taken from the response is what the early-exit check compares the
 * list size against. Tapping a record stores it as the selection and pushes an
 * AdjustmentDetailPageViewModel for it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using CalbeNex.Views;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Plugin.DeviceInfo;
using static Plugin.DeviceInfo.CrossDeviceInfo;

namespace CalbeNex.ViewModels
{
    public class AdjustmentTrackPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Holds the ID of the document whose adjustments are listed; despite the name,
        /// LoadAdjustmentTrack sends it as the expense ID when the document type is "E".
        /// </summary>
        private int TimesheetID { get; set; }

        private int projectID { get; set; }
        /// <summary>
        /// Document type code: "T" routes TimesheetID into AdjTimesheetID and "E" routes it into
        /// AdjExpenseID; any other value sends 0 for both, along with the raw code as
        /// AdjDocumentType.
        /// </summary>
        private string adjDocumentTypeValue;
        /// <summary>
        /// Starts true, so the bill display is on until a response says otherwise; only an "E"
        /// document can turn it off.
        /// </summary>
        bool _dispManagerBill = true;
        public AdjustmentTrackPageViewModel(int timesheetID, int projId, string adjDocumentType = "T")
        {
            try
            {
                TimesheetID = timesheetID;
                projectID = projId;
                adjDocumentTypeValue = adjDocumentType;
                // The three fields must be set before this call because the first request is built
                // from them.
                LoadAdjustmentTrack();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ObservableCollection<TimeSheetAdjustment> _adjustmentTractList;
        public ObservableCollection<TimeSheetAdjustment> AdjustmentTractList
        {
            get
            {
                // Lazily created so the count checks in LoadAdjustmentTrack never see null; the
                // setter ignores null for the same reason.
                return _adjustmentTractList ?? (_adjustmentTractList = new ObservableCollection<TimeSheetAdjustment>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _adjustmentTractList, value);
            }
        }

        private TimeSheetAdjustment _selectedAdjustmentTrack;
        public TimeSheetAdjustment SelectedAdjustmentTrack
        {
            get
            {
                // Never returns null: an empty TimeSheetAdjustment is created on first read, so
                // NavigateToAdjustmentTrackDetailsPage can read its fields without a null check.
                return _selectedAdjustmentTrack ?? (_selectedAdjustmentTrack = new TimeSheetAdjustment());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedAdjustmentTrack, value);
                }
            }
        }
        bool _isLoading;
        private Command<TimeSheetAdjustment> _adjustmentTrackDetailPageCommand;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public Command<TimeSheetAdjustment> AdjustmentTrackDetailPageCommand
        {
            get
            {
                return _adjustmentTrackDetailPageCommand ?? (_adjustmentTrackDetailPageCommand = new Command<TimeSheetAdjustment>((TimeSheetAdjustment selectedItem) =>
                {
                    try
                    {
                        // Writes the backing field rather than the property, so no change
                        // notification fires; NavigateToAdjustmentTrackDetailsPage reads the value
                        // back through the getter.
                        _selectedAdjustmentTrack = selectedItem;
                        NavigateToAdjustmentTrackDetailsPage();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _adjustmentTrackDetailPageCommand = value; }
        }


        public bool DispManagerBill
        {
            get { return _dispManagerBill; }
            set { SetProperty(ref _dispManagerBill, value); }
        }

        private void LoadAdjustmentTrack()
        {
            try
            {
                // Raised before the guard; the early return lowers it itself, while the request
                // path leaves that to the callback's finally block.
                IsBusy = true;
                // Everything the server reported is already loaded, so ItemTreshold is set to -1
                // and no request is sent. On a new instance the list is empty, so this never
                // triggers from the constructor.
                if (AdjustmentTractList.Any() && AdjustmentTractList.Count >= RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // Holds whenever the guard above did not return, since the list is then either
                // empty or shorter than RecordCount.
                if (AdjustmentTractList.Count <= 0 || AdjustmentTractList.Count < RecordCount)
                {
                    // Offset is the number of records already held, so the next page continues
                    // where the list ends; with 20 loaded, the request asks for 20 more starting
                    // at offset 20.
                    var request = new AdjustmentTracksForTimesheetRequest
                    {
                        AdjTimesheetID = adjDocumentTypeValue == "T" ? TimesheetID : 0,
                        AdjExpenseID = adjDocumentTypeValue == "E" ? TimesheetID : 0,
                        AdjDocumentType = adjDocumentTypeValue,
                        ProjectID = projectID,
                        Offset = AdjustmentTractList.Count,
                        PageSize = 20,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    // All list updates, the flags and the IsBusy reset happen inside this
                    // callback, once the service has answered.
                    ServiceCaller.CallHostService<AdjustmentTracksForTimesheetRequest, AdjustmentTracksForTimesheetResponse>(request, "GetAdjustmentTracksForTimesheetRequest", response =>
                    {
                        try
                        {
                            // Read before ResultSuccess is checked, so the count in a failed
                            // response still decides the no-records flag below.
                            RecordCount = response.RecordCount;
                            if (response.ResultSuccess)
                            {
                                // Timesheet pages always show the bill display; only expense pages
                                // follow the server's flag.
                                if (adjDocumentTypeValue == "E")
                                {
                                    DispManagerBill = response.DispManagerBill;
                                }
                                else
                                {
                                    DispManagerBill = true;
                                }

                                foreach (var item in response.TimeSheetAdjustments)
                                {
                                    if (item.DocType == "E")
                                    {
                                        // Tests the response flag rather than DispManagerBill, so
                                        // an expense record on a timesheet page also follows the
                                        // server; when the flag is false the record keeps its own
                                        // caption and value.
                                        if (response.DispManagerBill)
                                        {
                                            item.TotalHours_BillTotal_DisplayCaption = CultureUtility.GetResxNameByValue("COM_BILLAMOUNT");
                                            // Rounded to two decimals and formatted in the current
                                            // culture, so 12.3456 becomes "12.35", or "12,35"
                                            // under a comma-decimal culture.
                                            item.TotalHours_BillTotal_DisplayValue = Convert.ToString(Math.Round(item.BillTotal, 2));
                                        }
                                    }
                                    else
                                    {
                                        item.TotalHours_BillTotal_DisplayCaption = CultureUtility.GetResxNameByValue("Hours");
                                        // Every record that is not "E" shows its hours, unrounded.
                                        item.TotalHours_BillTotal_DisplayValue = Convert.ToString(item.TotalHours);
                                    }

                                    AdjustmentTractList.Add(item);
                                }
                                // Cleared only on success; a failed response leaves IsLoading as
                                // it was.
                                IsLoading = false;
                            }
                            else
                                DialogService.ShowMessage(response);

                            // Runs for failed responses too, using the count read at the top of
                            // the callback.
                            if (RecordCount == 0) { IsVisibleNoRecords = true; }
                            else
                            {
                                IsVisibleNoRecords = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Lowers the busy flag whether the response succeeded, failed or
                            // threw.
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void NavigateToAdjustmentTrackDetailsPage()
        {
            try
            {
                // Only the selection's ID and document type are handed to the detail page.
                var adjustmentInfo = new AdjustmentInfo()
                {
                    AdjustmentID = SelectedAdjustmentTrack.AdjustmentID,
                    DocumentType = SelectedAdjustmentTrack.DocType
                };
                // Every section of the detail page is left visible.
                var adjustmentProps = new AdjustmentProperties
                {
                    HideResource = false,
                    HideProject = false,
                    HideEngagement = false,
                    HideProjectEngagement = false,
                    HideSupplier = false,
                    HideServiceProvider = false,
                    HideSupplierServiceProvider = false
                };
                AppNavigationService.NavigateTo(new AdjustmentDetailPageViewModel(adjustmentInfo, false, false, adjustmentProps));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region CommandMethods
        /// <summary>
        /// Performs the same handling as the inline callback in LoadAdjustmentTrack; a change to
        /// one needs the matching change in the other.
        /// </summary>
        void LoadAjustmentTrackResponseMethod(AdjustmentTracksForTimesheetResponse response)
        {
            try
            {
                RecordCount = response.RecordCount;
                if (response.ResultSuccess)
                {
                    // Same outcome as the if/else in LoadAdjustmentTrack: the server flag for
                    // expense documents, true otherwise.
                    DispManagerBill = adjDocumentTypeValue == "E" ? response.DispManagerBill : true;
                    foreach (var item in response.TimeSheetAdjustments)
                    {
                        if (item.DocType == "E")
                        {
                            if (response.DispManagerBill)
                            {
                                item.TotalHours_BillTotal_DisplayCaption = CultureUtility.GetResxNameByValue("COM_BILLAMOUNT");
                                item.TotalHours_BillTotal_DisplayValue = Convert.ToString(Math.Round(item.BillTotal, 2));
                            }
                        }
                        else
                        {
                            item.TotalHours_BillTotal_DisplayCaption = CultureUtility.GetResxNameByValue("Hours");
                            item.TotalHours_BillTotal_DisplayValue = Convert.ToString(item.TotalHours);
                        }

                        AdjustmentTractList.Add(item);
                    }
                    IsLoading = false;
                }
                else
                    DialogService.ShowMessage(response);

                if (RecordCount == 0) { IsVisibleNoRecords = true; }
                else
                {
                    IsVisibleNoRecords = false;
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
        }
        #endregion
    }
}
