/*
 * Drives a screen where a manager pages through rebates that await approval, filters them,
 * downloads a rebate document, and approves or declines rebates one at a time or all at once.
 * LoadRebates asks the host service for ten rebates per request, merges each page into tempRebates
 * and republishes the result as Rebates, with FilterRebateVM supplying the criteria. Chosen
 * actions build up in SelectedApproveOrDeclineRebates; PerformApprovesAndDeclines sends approvals
 * directly, while declines first go through a reason fetch, a decline popup and a selection page
 * before DeclineProcessCommand submits them. CallApprovePopup shows per-rebate results and sets
 * IsReloadRequired, and CloseActionPopupCommand uses that flag to reload the list from the first
 * page. Most commands are disabled while IsBusy is set, and each of the four service callbacks
 * clears IsBusy in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Resx;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ViewModels
{
    public class ApproveRebatePageViewModel : BaseApproveListViewModel
    {
        /// <summary>
        /// Starts false and is set only by DeclineRejectReasonList, when the reasons service
        /// reports that reasons are available. It is then passed to the decline popup and sent with
        /// every approve or decline request, so an approval sent after a reason fetch carries the
        /// fetched value.
        /// </summary>
        private bool isDeclineReasonsAvailable;

        public ApproveRebatePageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue(ResxKeys.Approve_Rebates.ToString());
                FilterRebateVM = new FilterRebatePageViewModel(false);
                // Starts the first page load at once; Rebates is still empty, so the request goes
                // out with offset 0.
                LoadRebates();
                // Infinite-scroll hook: each threshold hit asks for the next page with
                // isFromLoadMore true, which leaves ItemTreshold as it is. The command is disabled
                // while a load is in flight.
                ItemTresholdReachedCommand = new Command((_) => { LoadRebates(true); }, (_) => { return IsBusy == false; });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private FilterRebatePageViewModel _filterRebateVM;
        /// <summary>
        /// Holds the filter criteria that LoadRebates and CheckValidation read; SearchCommand
        /// navigates to it and ResetCommand replaces it with a fresh instance.
        /// </summary>
        public FilterRebatePageViewModel FilterRebateVM
        {
            get { return _filterRebateVM ?? (_filterRebateVM = new FilterRebatePageViewModel(false)); }
            set { SetProperty(ref _filterRebateVM, value); }
        }

        private bool _allSelected;
        public bool AllSelected
        {
            get { return _allSelected; }
            set { SetProperty(ref _allSelected, value); }
        }

        private ObservableCollection<Rebate> _rebates;
        public ObservableCollection<Rebate> Rebates
        {
            get { return _rebates ?? (_rebates = new ObservableCollection<Rebate>()); }
            set { SetProperty(ref _rebates, value); }
        }

        private Rebate _selectedRebate;
        public Rebate SelectedRebate
        {
            // Never returns null: after OpenActionPopupCommand clears it, the next read creates an
            // empty Rebate, so reads of SelectedRebate.RebateID still get a value.
            get { return _selectedRebate ?? (_selectedRebate = new Rebate()); }
            set { SetProperty(ref _selectedRebate, value); }
        }

        private DeclineReason _selectedDeclineItem;
        public DeclineReason SelectedDeclineItem
        {
            get { return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason()); }
            set
            {
                // Null is ignored, so when the cast in DeclineReasonTappedCommand fails, the
                // previously tapped reason stays the target that SelectedItemCommand writes to.
                if (value != null)
                    SetProperty(ref _selectedDeclineItem, value);
            }
        }

        private ObservableCollection<ManagerApprovalRebate> _selectedApproveOrDeclineRebates;
        /// <summary>
        /// Queue of pending decisions. SelectRebateToPerformAction fills it, and in single mode it
        /// updates an existing entry instead of adding a second one. PerformApprovesAndDeclines
        /// splits it by action type, and closing the popups, applying a filter or choosing
        /// select-all clears it.
        /// </summary>
        public ObservableCollection<ManagerApprovalRebate> SelectedApproveOrDeclineRebates
        {
            get { return _selectedApproveOrDeclineRebates ?? (_selectedApproveOrDeclineRebates = new ObservableCollection<ManagerApprovalRebate>()); }
            set { SetProperty(ref _selectedApproveOrDeclineRebates, value); }
        }

        private ICommand _downloadRebatesCommand;
        public ICommand DownloadRebatesCommand
        {
            get
            {
                return _downloadRebatesCommand ?? (_downloadRebatesCommand = new Command<Models.Rebate>((Rebate) =>
                {
                    // The downloaded file is named after the rebate's plan name plus a .pdf
                    // extension; DownloadRebates passes that name through FileNameValidator before
                    // writing the file.
                    DownloadRebates(Rebate.RebateID, Rebate.RebatePlanMasterName + ".pdf");
                }));
            }
            set { _downloadRebatesCommand = value; }
        }

        private ICommand _applyActionDecisionCommand;
        public ICommand ApplyActionDecisionCommand
        {
            get
            {
                return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command((_) =>
                {
                    try
                    {
                        // Submits the queued decisions: approvals go to the service right away,
                        // while declines take the detour through the reason popup.
                        PerformApprovesAndDeclines();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _applyActionDecisionCommand = value; }
        }

        private ICommand _openActionPopupCommand;
        /// <summary>
        /// To show the action popup to perform multple actions - Approve, Decline or Send back
        /// </summary>
        public ICommand OpenActionPopupCommand
        {
            get
            {
                return _openActionPopupCommand ?? (_openActionPopupCommand = new Command((_) =>
                {
                    try
                    {
                        // Select-all mode: the next action chosen in the popup applies to every
                        // loaded rebate. Clearing SelectedRebate makes its getter hand back an
                        // empty Rebate until one is tapped.
                        IsAllSelected = true;
                        SelectedRebate = null;
                        IsActionPopupVisible = true;
                        // ShowActionPopup builds the popup content only on its first call; later
                        // calls reuse it, and only the visibility flag set above changes.
                        ShowActionPopup();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _openActionPopupCommand = value; }
        }

        private ICommand _applyActionCommand;
        /// <summary>
        /// Mark an action type (Approve or Decline or Send Back) on selected Rebate or on All 
        /// </summary>
        public ICommand ApplyActionCommand
        {
            get
            {
                return _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>((ApprovalActionType selectedActionType) =>
                {
                    try
                    {
                        // Hides the action popup, then records the chosen action either for the
                        // tapped rebate or for all rebates, depending on IsAllSelected.
                        IsActionPopupVisible = false;
                        SelectRebateToPerformAction(selectedActionType);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _applyActionCommand = value; }
        }

        private ICommand _setDecisionCommand;
        /// <summary>
        /// To show the action popup to perform - Approve, Decline or Send back on single selected Rebate
        /// </summary>
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ?? (_setDecisionCommand = new Command<Rebate>((Rebate selectedDoc) =>
                {
                    // Single mode: SelectRebateToPerformAction will only touch the rebate tapped
                    // here, found by its RebateID.
                    IsAllSelected = false;
                    SelectedRebate = selectedDoc;
                    IsActionPopupVisible = true;
                    ShowActionPopup();
                }, (_) => { return IsBusy == false; }));
            }
            set { _setDecisionCommand = value; }
        }

        private ICommand _openDeclinePopupCommand;
        /// <summary>
        /// Get the Decline Reasons List to decline rebate
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((_) =>
                {
                    try
                    {
                        // Reached from the results popup after a mixed submission. It fetches the
                        // reasons list and then opens the decline popup for the queued declines.
                        DeclineRejectReasonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _openDeclinePopupCommand = value; }
        }

        private ICommand _closeActionPopupCommand;
        /// <summary>
        /// To hide all popup and to clear all selection 
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((_) =>
                {
                    try
                    {
                        // Closing resets the whole decision state: every popup is hidden, the
                        // apply button is hidden and every queued decision is dropped.
                        IsApprovePopupVisible = false;
                        IsActionPopupVisible = false;
                        IsVisibleApplyDecision = false;
                        SelectedApproveOrDeclineRebates.Clear();
                        // ToObservableCollection forces the lazy Select to run, so each rebate's
                        // action icon is reset to None; the returned collection itself is not
                        // kept.
                        Rebates.Select(c =>
                        {
                            c.SelectedImageSource = ApprovalActionType.None; ;
                            return c;
                        }).ToObservableCollection();
                        //Notify the parent page if any updates or approves completed can refresh the data
                        if (IsReloadRequired)
                        {
                            // IsFromFilter makes LoadRebates discard the loaded pages and ask
                            // again from offset 0, so the list is rebuilt from the first page
                            // after decision results were shown.
                            IsFromFilter = true;
                            LoadRebates();
                        }
                        // Putting an empty view in the overlay removes whichever results or
                        // decline popup it was showing.
                        ApprovePopOverConentview.Content = new ContentView();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _closeActionPopupCommand = value; }
        }

        private ICommand _declineProcessCommand;
        /// <summary>
        /// Proceed with Decline Reasons selection with Done button action in Decline Reasons popup 
        /// </summary>
        public ICommand DeclineProcessCommand
        {
            get
            {
                return _declineProcessCommand ?? (_declineProcessCommand = new Command((_) =>
                {
                    try
                    {
                        //Checking the item has any decline items
                        var declinedItems = SelectedApproveOrDeclineRebates.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                        // Each reason row was created in CallDeclineProcess with PkID equal to a
                        // RebateID, so matching on it copies the chosen reason onto that declined
                        // rebate. The text sent is the row's Note and the ID is the ReasonID that
                        // SelectedItemCommand wrote. Rows where no reason was picked copy whatever
                        // values they hold.
                        foreach (var item in DeclineReasons)
                            foreach (var itm in declinedItems)
                                if (itm.RebateID == item.PkID)
                                {
                                    itm.ReasonText = item.Note;
                                    itm.ReasonsID = item.ReasonID;
                                }
                        // Declines go out with action type 2. The results popup is built with
                        // hasApprovals false, so it lists only the decline entries, and with
                        // hasDeclines false, so it offers no further decline step.
                        CallApproveDeclineServices(declinedItems, 2, result =>
                        {
                            IsBusy = false;
                            CallApprovePopup(result, CultureUtility.GetResxNameByValue(ResxKeys.Btn_Decline.ToString()), false, false);
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _declineProcessCommand = value; }
        }

        private Command<object> _declineReasonTappedCommand;
        /// <summary>
        /// To navigate to decline reasons page and to choose the decline reason
        /// </summary>
        public Command<object> DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<object>(selectedDeclineItem =>
                {
                    try
                    {
                        // When the command parameter is a row from DeclineReasons,
                        // SelectedItemCommand's later writes to SelectedDeclineItem land on that
                        // row directly.
                        SelectedDeclineItem = selectedDeclineItem as DeclineReason;
                        // This view model is passed to the selection page together with the list;
                        // CancelReasons holds the reasons from the last DeclineRejectReasonList
                        // response that had any.
                        SelectionList = CancelReasons.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue(ResxKeys.Decline_Reason.ToString());
                        AppNavigationService.NavigateTo<ApproveRebatePageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _declineReasonTappedCommand = value; }
        }

        private ICommand _selectedItemCommand;
        /// <summary>
        /// To select the decline reason
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((_) =>
                {
                    try
                    {
                        // Writes the picked reason's value, converted with Convert.ToInt32, and
                        // its name onto the reason row being edited, then navigates back.
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _selectedItemCommand = value; }
        }

        private Command _searchCommand;
        /// <summary>
        /// To navigate to filter page
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Opens the filter page on FilterRebateVM. Unlike most commands here, this
                        // one has no busy check, so the filter page can be opened during a load.
                        AppNavigationService.NavigateTo(this, FilterRebateVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }

        private ICommand _resetCommand;
        /// <summary>
        /// To reset all filter details
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((_) =>
                {
                    try
                    {
                        // A new instance replaces all criteria at once; the list is not reloaded
                        // until ApplyCommand runs.
                        FilterRebateVM = new FilterRebatePageViewModel(true);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => { return IsBusy == false; }));
            }
            set { _resetCommand = value; }
        }

        private ICommand _applyCommand;
        /// <summary>
        /// To apply all details from filter page
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((_) =>
                {
                    try
                    {
                        string errorStr = string.Empty;
                        // When a range is invalid, the filter page stays open and the message from
                        // CheckValidation is shown.
                        bool isValid = CheckValidation(out errorStr);
                        if (isValid)
                        {
                            IsFromFilter = true;
                            // Emptying Rebates first gets past LoadRebates' all-records-loaded
                            // shortcut. IsFromFilter forces offset 0 and resets tempRebates and
                            // the queued decisions.
                            Rebates = new ObservableCollection<Rebate>();
                            LoadRebates();
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(errorStr);
                        }                       
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => { return IsBusy == false; }));
            }
            set { _applyCommand = value; }
        }

        /// <summary>
        /// Every rebate loaded so far across pages, used to skip duplicates. Rebates is republished
        /// from it after each page, and it is reset whenever a filter or reload starts over.
        /// </summary>
        List<Rebate> tempRebates = new List<Rebate>();
        /// <summary>
        /// To get list of rebates by pagination
        /// </summary>
        /// <param name="isFromLoadMore">To call the service with Offset</param>
        public void LoadRebates(bool isFromLoadMore = false)
        {
            // Only one load runs at a time; a threshold hit during a load is dropped, not queued.
            if (IsBusy) return;
            IsBusy = true;

            //To avoid calling service if reach all records count
            if (Rebates.Any() && Rebates.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // Loads when the list is empty, still short of RecordCount, or starting over from a
            // filter or reload; otherwise the else branch only releases the busy flag.
            if (Rebates.Count <= 0 || Rebates.Count < RecordCount || IsFromFilter)
            {
                if(!isFromLoadMore)
                {
                    // A fresh load re-arms the load-more threshold that the shortcut above may
                    // have set to -1.
                    ItemTreshold = 1;
                }
                // Example: with 20 rebates loaded and RecordCount 35, a load-more sends PageSize
                // 10 and Offset 20; after a filter or reload the Offset is 0.
                FilterRebateApprovalRequest request = new FilterRebateApprovalRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    PageSize = 10,
                    Offset = IsFromFilter ? 0 : Rebates.Count,
                };
               
                // The restart state is reset before the request, so the response is merged into an
                // empty tempRebates, and decisions queued against the old list are dropped.
                if (IsFromFilter)
                {
                    SelectedApproveOrDeclineRebates.Clear();
                    Rebates = new ObservableCollection<Rebate>();
                    tempRebates = new List<Rebate>();
                    IsFromFilter = false;
                }
                //Filter Parameters
                if (FilterRebateVM.MinStartDate != null && !string.IsNullOrEmpty(FilterRebateVM.MinStartDate))
                {
                    request.MinStartDate = CultureUtility.GetDateValueInEnglish(FilterRebateVM.MinStartDate);
                }
                else
                {
                    request.MinStartDate = null;
                }

                if (FilterRebateVM.MaxStartDate != null && !string.IsNullOrEmpty(FilterRebateVM.MaxStartDate))
                {
                    request.MaxStartDate = CultureUtility.GetDateValueInEnglish(FilterRebateVM.MaxStartDate);
                }
                else
                {
                    request.MaxStartDate = null;
                }

                if (FilterRebateVM.MinEndDate != null && !string.IsNullOrEmpty(FilterRebateVM.MinEndDate))
                {
                    request.MinEndDate = CultureUtility.GetDateValueInEnglish(FilterRebateVM.MinEndDate);
                }
                else
                {
                    request.MinEndDate = null;
                }

                if (FilterRebateVM.MaxEndDate != null && !string.IsNullOrEmpty(FilterRebateVM.MaxEndDate))
                {
                    request.MaxEndDate = CultureUtility.GetDateValueInEnglish(FilterRebateVM.MaxEndDate);
                }
                else
                {
                    request.MaxEndDate = null;
                }

                // Amount and agreement bounds are parsed from text with Convert, which uses the
                // current culture; entries that are only whitespace count as unset and are sent as
                // null.
                if (FilterRebateVM != null && !string.IsNullOrWhiteSpace(FilterRebateVM.MinTotalAmount))
                {
                    request.MinTotalAmount = Convert.ToDecimal(FilterRebateVM.MinTotalAmount);
                }
                else
                {
                    request.MinTotalAmount = null;
                }

                if (FilterRebateVM != null && !string.IsNullOrWhiteSpace(FilterRebateVM.MaxTotalAmount))
                {
                    request.MaxTotalAmount = Convert.ToDecimal(FilterRebateVM.MaxTotalAmount);
                }
                else
                {
                    request.MaxTotalAmount = null;
                }

                if (FilterRebateVM != null && !string.IsNullOrWhiteSpace(FilterRebateVM.MaxTotalAgreements))
                {
                    request.MaxTotalAgreements = Convert.ToInt32(FilterRebateVM.MaxTotalAgreements);
                }
                else
                {
                    request.MaxTotalAgreements = null;
                }

                if (FilterRebateVM != null && !string.IsNullOrWhiteSpace(FilterRebateVM.MinTotalAgreements))
                {
                    request.MinTotalAgreements = Convert.ToInt32(FilterRebateVM.MinTotalAgreements);
                }
                else
                {
                    request.MinTotalAgreements = null;
                }

                // Unlike the range bounds, ID and plan name are assigned only when present, so
                // otherwise the request keeps its default values for them.
                if ((!string.IsNullOrEmpty(FilterRebateVM.RebateIDValue)))
                {
                    request.RebateID = FilterRebateVM.RebateIDValue;
                }
                if ((!string.IsNullOrEmpty(FilterRebateVM.RebatePlanValue)))
                {
                    request.RebatePlanMasterName = FilterRebateVM.RebatePlanValue;
                }
                
                //For sorting the rebates list
                request.SortColumnName = string.IsNullOrEmpty(FilterRebateVM.SortBy) ? RebateConstants.RebateID : FilterRebateVM.SortBy ?? string.Empty;
                request.IsSortInAscendingOrder = FilterRebateVM.IsSortInAscendingOrder;

                // The callback stores RecordCount, merges the page, and clears IsBusy in finally,
                // even when the response reports failure or the handling throws.
                ServiceCaller.CallHostService<FilterRebateApprovalRequest, RebateApprovalResponse>(request, "FilterRebateApprovalRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            RecordCount = response.RecordCount;
                            // Runs only if IsFromFilter was set again after the request was built,
                            // because the restart branch above already cleared it.
                            if (IsFromFilter)
                            {
                                IsFromFilter = false;
                                tempRebates = new List<Rebate>();
                                Rebates.Clear();
                                IsVisibleApplyDecision = false; //To Hide the apply actions button and selection image
                            }

                            //Remove the duplicate rebates from the list and add only novel items
                            foreach (var item in response.Rebates)
                            {
                                //if duplicate is there skip them
                                if (tempRebates.Any(p => p.RebateID == item.RebateID))
                                    continue;
                                else tempRebates.Add(item);
                            }

                            // Example: if tempRebates holds IDs 1 to 10 and the page returns 10 to
                            // 19, ID 10 is skipped and Rebates is replaced by a new collection of
                            // 19 items. Bindings therefore see a new list, not appended items.
                            Rebates = tempRebates.ToObservableCollection();
                            
                            // Cleared only after a successful load, so a failed reload leaves it
                            // set for the next close of the popups to try again.
                            IsReloadRequired = false; //To stop reaload all after perform action performs only once

                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                        // Also runs after a failed response, using the RecordCount from the last
                        // successful one.
                        IsVisibleNoRecords = RecordCount == 0;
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
            else
            {
                IsBusy = false;
            }
        }

        private void DownloadRebates(int rebateID, string rebateName)
        {
            try
            {
                // Ignored while another operation is busy; the service callback releases IsBusy in
                // finally.
                if (IsBusy) return;
                IsBusy = true;
                DownloadRebateRequest request = new DownloadRebateRequest();
                request.LoggedonUser = App.UserSession.LoggedonUser;
                request.RebateId = rebateID;
                ServiceCaller.CallHostService<DownloadRebateRequest, DownloadAttachmentResponse>(request, "DownloadRebateRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // When the response lacks a MIME type or content, nothing is saved or
                            // shown and no message appears.
                            if (response.MimeType != null && response.FileContent != null)
                            {
                                FileHelper fileHelper = new FileHelper();
                                string validFileName = FileNameValidator.GetValidFileName(rebateName);
                                // The attachment page opens only if the file was written, and it
                                // receives the cleaned file name, not the raw plan name.
                                bool isPdfSaved = fileHelper.WriteText(validFileName, response.FileContent, response.MimeType);
                                if (isPdfSaved)
                                {
                                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(validFileName, nameof(ResxKeys.LBL_Document)));
                                }
                            }                                
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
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

        #region Approve Decline Methods
        /// <summary>
        /// Marks the chosen action type on the selected Rebate or on all Rebates
        /// </summary>
        /// <param name="actionType"></param>
        private void SelectRebateToPerformAction(ApprovalActionType actionType)
        {
            //If action type applyed for a single element 
            if (!IsAllSelected)
            {
                //For UI purpose to select selected image type
                Rebates.Where(x => x.RebateID == SelectedRebate.RebateID).Select(c =>
                {
                    c.SelectedImageSource = actionType;
                    return c;
                }).ToObservableCollection();

                // Example: choosing Approve on rebate 42 adds one entry; choosing Decline on 42
                // later changes that entry's action; choosing None removes it. The queue thus
                // holds at most one entry per rebate in this mode.
                var approveRebate = SelectedApproveOrDeclineRebates.Where(x => x.RebateID == SelectedRebate.RebateID).FirstOrDefault();
                if (actionType != ApprovalActionType.None)
                {
                    //To add only REbate with action type to send for update actions
                    if (approveRebate == null)
                    {
                        // Single-mode entries carry the plan name, a start date formatted
                        // dd-MMM-yyyy, and a Title made of the plan name, " .. " and the ID, which
                        // the results popup later shows.
                        SelectedApproveOrDeclineRebates.Add(new ManagerApprovalRebate
                        {
                            RebateID = SelectedRebate.RebateID,
                            SelectedActionType = actionType,
                            ApprovalStepID = SelectedRebate.ApprovalStepID,
                            RebatePlanMasterName = SelectedRebate.RebatePlanMasterName,
                            FormattedStartDate = String.Format("{0:dd-MMM-yyyy}", SelectedRebate.StartDate),
                            Title = SelectedRebate.RebatePlanMasterName + " .. " + SelectedRebate.RebateID.ToString()
                        });
                    }
                    else
                    {
                        approveRebate.SelectedActionType = actionType;
                    }
                }
                else
                {
                    //To remove Rebate from the list when the action type set to none
                    if (approveRebate != null)
                    {
                        SelectedApproveOrDeclineRebates.Remove(approveRebate);
                    }
                    approveRebate = null;
                }
            }
            else
            {
                //For UI purpose to select selected image type
                Rebates.Select(c =>
                {
                    c.SelectedImageSource = actionType;
                    return c;
                }).ToObservableCollection();

                // Select-all replaces any earlier single choices; choosing None here empties the
                // queue and resets every icon.
                SelectedApproveOrDeclineRebates.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    //To add only Rebates with action type to send for update actions
                    foreach (var rebate in Rebates)
                    {
                        // Entries built in select-all mode carry only the approval step, ID,
                        // action and title, with no plan name or start date.
                        SelectedApproveOrDeclineRebates.Add(new ManagerApprovalRebate
                        {
                            ApprovalStepID = rebate.ApprovalStepID,
                            RebateID = rebate.RebateID,
                            SelectedActionType = actionType,
                            Title = rebate.RebatePlanMasterName + " .. " + rebate.RebateID.ToString()
                        });
                    }
                }
                // Select-all applies once: IsAllSelected returns to false after the marks are
                // made.
                IsAllSelected = false;
            }

            //To show the Apply actions button if anything selected with action type
            IsVisibleApplyDecision = SelectedApproveOrDeclineRebates.Any();
        }

        /// <summary>
        /// To show the action popup for multiple select or single decision
        /// </summary>
        private void ShowActionPopup()
        {
            // The popup is built once and cached in ActionSelectionPopupContent. Its IsAllSelected
            // is a path binding resolved against the popup's binding context, and the action
            // chosen in it goes to ApplyActionCommand.
            if (ActionSelectionPopupContent == null)
            {
                TelnotraActionSelectionPopup actionSelectionPopup = new TelnotraActionSelectionPopup(false);
                actionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected"));
                actionSelectionPopup.ApplyActionCommand = ApplyActionCommand;
                var actionPopup = new ContentView() { Content = actionSelectionPopup };
                actionPopup.VerticalOptions = LayoutOptions.Center;
                actionPopup.HorizontalOptions = LayoutOptions.FillAndExpand;
                ActionSelectionPopupContent = actionPopup;
            }
        }

        /// <summary>
        /// Method to call apply actions service and with the update in status change show approve decline popup with message 
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            try
            {
                // The busy flag is raised before the queue is split, so other busy-guarded
                // commands cannot start while the service calls are arranged.
                IsBusy = true;
                if (SelectedApproveOrDeclineRebates != null && SelectedApproveOrDeclineRebates.Count > 0)
                {
                    //Grabs from selected Rebates to process the decline or approves
                    var approves = SelectedApproveOrDeclineRebates.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var declines = SelectedApproveOrDeclineRebates.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                    // Mixed queue: only the approvals are sent now. The results popup gets
                    // hasDeclines true, which hands it OpenDeclinePopupCommand so the declines can
                    // follow with reasons.
                    if (approves != null && approves.Any() && declines != null && declines.Any())
                    {
                        CallApproveDeclineServices(approves, 1, result =>
                        {
                            try
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue(ResxKeys.Btn_Approve.ToString()), true);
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
                    else if (approves != null && approves.Count > 0)
                    {
                        // Approvals only: the results popup has no decline step.
                        CallApproveDeclineServices(approves, 1, result =>
                        {
                            try
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue(ResxKeys.Btn_Approve.ToString()));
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
                    else if (declines != null && declines.Any())
                    {
                        // Declines only: nothing is sent here. Reasons must be fetched and picked
                        // first, and DeclineProcessCommand then submits the declines.
                        IsBusy = false;
                        DeclineRejectReasonList();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// To call Approve Decline services 
        /// </summary>
        /// <param name="approveDeclineList"></param>
        /// <param name="actionTypeID"></param>
        /// <param name="callback"></param>
        private void CallApproveDeclineServices(List<ManagerApprovalRebate> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineManagerRebatesResponse> callback)
        {
            // Raised here as well as by the callers; the callback's finally clears it after the
            // caller's handler has run.
            IsBusy = true;
            // The callers shown pass ActionTypeID 1 for approvals and 2 for declines. The list is
            // copied with ToList, so later additions to or removals from the caller's list do not
            // change the request.
            ApproveOrDeclineManagerRebatesRequest request = new ApproveOrDeclineManagerRebatesRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                ActionTypeID = actionTypeID,
                Rebates = approveDeclineList.ToList(),
                IsDeclineReasonsAvailable = isDeclineReasonsAvailable,
            };
            ServiceCaller.CallHostService<ApproveOrDeclineManagerRebatesRequest, ApproveOrDeclineManagerRebatesResponse>(request, "ApproveOrDeclineManagerRebatesRequest",
                (ApproveOrDeclineManagerRebatesResponse r) =>
                {
                    try
                    {
                        callback(r);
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
            );
        }

        /// <summary>
        /// Shows the Approve Decline Popup 
        /// </summary>
        /// <param name="response"></param>
        /// <param name="title"></param>
        /// <param name="hasDeclines"></param>
        /// <param name="hasApprovals"></param>
        private void CallApprovePopup(ApproveOrDeclineManagerRebatesResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            #region "Approve Decline Popup"
            List<SuccessFailRebate> successRebates = new List<SuccessFailRebate>();
            List<SuccessFailRebate> failedRebates = new List<SuccessFailRebate>();

            // Both result lists come straight from the response and hold RebateIDs as strings,
            // which is why the matches below compare against RebateID.ToString().
            successRebates = response.SuccessRebates;
            failedRebates = response.FailedRebates;

            // Picks the queued entries the popup reports on: approvals by default, declines when
            // hasApprovals is false.
            var selectedList = SelectedApproveOrDeclineRebates.Where(item => (int)item.SelectedActionType == (hasApprovals ? (int)ApprovalActionType.Approve : (int)ApprovalActionType.Decline)).ToList();

            // The popup replaces whatever the overlay showed; hasDeclines decides whether it can
            // open the decline flow.
            TelnotraApprovalPopup approvalPopup = new TelnotraApprovalPopup(hasDeclines);
            approvalPopup.HeaderCaption = title;
            if (hasDeclines)
            {
                approvalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            approvalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvalPopup;
            List<MessageApprove> messageApproves = new List<MessageApprove>();

            //Success Rebate Logic
            if (successRebates.Count == 0 && response.ResultMessages.Count > 0)
            {
                // When nothing succeeded and the service sent messages, those messages are shown
                // as failures in place of per-rebate rows.
                foreach (var message in response.ResultMessages)
                {
                    MessageApprove msg = new MessageApprove();
                    msg.Title = message.Message.ToString();
                    msg.IsSuccess = false;
                    messageApproves.Add(msg);
                }
                approvalPopup.ErrorMessages = messageApproves;
            }
            else
            {
                // Example: for queued rebate 42 titled "Plan .. 42", a success entry "42" marks it
                // succeeded. A failure entry "42" with message "Expired" overrides that, giving
                // "Plan .. 42 : Expired" marked failed.
                foreach (ManagerApprovalRebate ap in selectedList)
                {
                    MessageApprove message = new MessageApprove();
                    message.PkID = ap.RebateID.ToString();
                    // Commas in the title are shown as the same " .. " separator that was used
                    // when the title was built.
                    message.Title = ap.Title.Replace(",", " .. ");
                    message.IsSuccess = false;
                    foreach (SuccessFailRebate success in successRebates)
                    {
                        // IsReloadRequired becomes true whenever either result list has an entry
                        // and at least one rebate is listed, whether or not the IDs match. Closing
                        // the popup then reloads the list.
                        IsReloadRequired = true;
                        if (success.RebateID == ap.RebateID.ToString())
                        {
                            message.IsSuccess = true;
                        }
                    }
                    foreach (SuccessFailRebate fail in failedRebates)
                    {
                        IsReloadRequired = true;
                        if (fail.RebateID == ap.RebateID.ToString())
                        {
                            message.IsSuccess = false;
                            message.Title = message.Title + " : " + fail.ErrorMessage;
                        }
                    }
                    messageApproves.Add(message);
                }

                approvalPopup.SuccessMessages = messageApproves;
            }
            #endregion
        }

        /// <summary>
        /// Calls Decline Process from decline reasons popup to decline the selected Rebates
        /// </summary>
        private void CallDeclineProcess()
        {
            // Rebuilds the reason rows from scratch on each call, one per queued decline, each
            // starting with the localised select-reason prompt, so reasons picked in an earlier
            // pass are not kept.
            var items = SelectedApproveOrDeclineRebates.Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();

            //Grabs from selected Rebates to process the decline
            if (items.Any())
            {
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var item in items)
                {
                    DeclineReasons.Add(new DeclineReason
                    {
                        PkID = item.RebateID,
                        Title = item.Title.ToString(),
                        ReasonText = CultureUtility.GetResxNameByValue(ResxKeys.Select_Reason.ToString())
                    });
                }

                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;
                    // The popup is told whether reasons exist and is wired to the tap, done and
                    // close commands defined above.
                    TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(isDeclineReasonsAvailable)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = declinePopup;
                }
            }
        }

        /// <summary>
        /// To call Decline Reasons List service to get decline reasons list
        /// </summary>
        private void DeclineRejectReasonList()
        {
            try
            {
                // The busy flag covers the reason fetch; the callback clears it in finally.
                IsBusy = true;
                DeclineReasonsManagerRebatesRequest request = new DeclineReasonsManagerRebatesRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<DeclineReasonsManagerRebatesRequest, DeclineReasonsManagerRebatesResponse>(request, "DeclineReasonsManagerRebatesRequest", (response) =>
                {
                    try
                    {
                        //To check the response is not null and DeclinereasonsAvailable

                        if (response != null && response.IsDeclineReasonsAvailable)
                        {
                            if (response.DeclineReasonsDropDown.DropDownItemList.Any())
                            {
                                CancelReasons = new List<DropDownItem>();
                                foreach (var item in response.DeclineReasonsDropDown.DropDownItemList)
                                {
                                    CancelReasons.Add(new DropDownItem
                                    {
                                        Name = item.Name,
                                        Value = item.Value,
                                    });
                                }
                            }
                            isDeclineReasonsAvailable = response.IsDeclineReasonsAvailable;
                        }
                        // The decline popup is built after every response, including a null one or
                        // one without reasons.
                        CallDeclineProcess();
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


        #region PRIVATE_METHODS
        private bool CheckValidation(out string error)
        {
            var isValid = true;
            string errorStr = string.Empty;
            try
            {
                // Each range is checked only when both of its bounds are filled; the date ranges
                // pass true to ValidateMaxMin, and the agreement and amount ranges pass false.
                if (!string.IsNullOrEmpty(this.FilterRebateVM.MinStartDate) && !string.IsNullOrEmpty(this.FilterRebateVM.MaxStartDate))
                {
                    EntryTextValidation.ValidateMaxMin(this.FilterRebateVM.MinStartDate, this.FilterRebateVM.MaxStartDate, true, out errorStr);
                }
                if (!string.IsNullOrEmpty(this.FilterRebateVM.MinEndDate) && !string.IsNullOrEmpty(this.FilterRebateVM.MaxEndDate))
                {
                    EntryTextValidation.ValidateMaxMin(this.FilterRebateVM.MinEndDate, this.FilterRebateVM.MaxEndDate, true, out errorStr);
                }
                if (!string.IsNullOrEmpty(this.FilterRebateVM.MinTotalAgreements) && !string.IsNullOrEmpty(this.FilterRebateVM.MaxTotalAgreements))
                {
                    EntryTextValidation.ValidateMaxMin(this.FilterRebateVM.MinTotalAgreements, this.FilterRebateVM.MaxTotalAgreements, false, out errorStr);
                }
                if (!string.IsNullOrEmpty(this.FilterRebateVM.MinTotalAmount) && !string.IsNullOrEmpty(this.FilterRebateVM.MaxTotalAmount))
                {
                    EntryTextValidation.ValidateMaxMin(this.FilterRebateVM.MinTotalAmount, this.FilterRebateVM.MaxTotalAmount, false, out errorStr);
                }

            }
            catch (Exception ex)
            {
                // An exception is logged and does not by itself fail validation.
                LoggerService.LogException(ex);
            }
            // Validity depends only on the final errorStr. The checks run in the order start
            // dates, end dates, agreements, amounts, and each one writes to that same variable.
            error = errorStr;
            if (!string.IsNullOrEmpty(error))
            {
                isValid = false;
            }
            return isValid;
        }
        #endregion
    }
}
