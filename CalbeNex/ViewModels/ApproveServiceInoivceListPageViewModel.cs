/*
 * Drives a list of service invoices awaiting approval. It pages invoices in from the host service,
 * ten per request, using criteria held by a separate filter view model. It lets the user mark
 * single rows, or all loaded rows, for approval or decline, then sends those decisions and shows a
 * result popup. FilterApproveServiceInvoice is the only loader: the constructor, the load-more
 * command, the filter Apply command and closing the result popup (when a reload is required) call
 * it, and the flags IsFromFilter and IsReloadRequired decide whether it restarts at offset zero or
 * appends the next page. Pending decisions live in SelectedApproveOrDeclineServiceInvoice, are
 * filled by SelectServiceInvoiceToPerformAction, and are sent by PerformApprovesAndDeclines and
 * CallDeclineProcess through CallApproveDeclineServices. IsBusy is shared by the loader and the
 * decision call: each returns at once while it is set and clears it when its service callback
 * finishes.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeNex.Utilities;
using Command = Xamarin.Forms.Command;

#endregion using

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Represents approve and decline service invoice list page view model
    /// </summary>
    public class ApproveServiceInoivceListPageViewModel: BaseApproveListViewModel
    {
        /// <summary>
        /// Backing field for the list shown to the user; each successful page rebuilds it from
        /// TempServiceInvoiceList, so it holds every page loaded so far.
        /// </summary>
        private ObservableCollection<ServiceInvoice> _serviceInoviceList;
        /// <summary>
        /// Accumulates invoices across pages with repeats removed by ServiceInvoiceID; the visible
        /// list is copied from it, and a filtered restart replaces both with empty collections.
        /// </summary>
        private ObservableCollection<ServiceInvoice> _tempServiceInoviceList;
        private FilterApproveServiceInvoiceListPageViewModel _filterApproveServiceInvoiceVM;

        /// <summary>
        /// Primary managers gathered from every loaded page, merged by the PrimaryManager value and
        /// handed to the filter view model as its choices.
        /// </summary>
        private List<ServicePrimaryManager> _servicePrimaryManager;

        /// <summary>
        /// Default approvers gathered from every loaded page the same way, merged by the
        /// DefaultApprover value.
        /// </summary>
        private List<ServiceDefaultApprover> _serviceDefaultApprover;

        private ServiceInvoice _selectedServiceInvoice;

        /// <summary>
        /// Pending decisions that PerformApprovesAndDeclines and CallDeclineProcess send;
        /// single-row selection updates an existing entry with the same ServiceInvoiceID instead of
        /// adding another.
        /// </summary>
        private List<ApproveOrDeclineOrNMIServiceInvoice> _selectedApproveOrDeclineServiceInvoice;

        /// <summary>
        /// service invoice list
        /// </summary>
        public ObservableCollection<ServiceInvoice> ServiceInvoiceList
        {
            // Lazily creates an empty collection so the loader's Any() and Count checks never meet
            // null, even before the first page arrives.
            get => _serviceInoviceList ?? (_serviceInoviceList = new ObservableCollection<ServiceInvoice>());

            set => SetProperty(ref _serviceInoviceList, value);
        }

        /// <summary>
        /// Temporary service invoice list for item refresh
        /// </summary>
        public  ObservableCollection<ServiceInvoice> TempServiceInvoiceList
        {
            get => _tempServiceInoviceList ?? (_tempServiceInoviceList = new ObservableCollection<ServiceInvoice>());

            // Unlike the other setters this one assigns the field directly instead of going
            // through SetProperty.
            set => _tempServiceInoviceList = value;
        }

        /// <summary>
        ///  Gets or sets Filter View model
        /// </summary>
        public FilterApproveServiceInvoiceListPageViewModel FilterApproveServiceInvoiceVM
        {
            // A filter view model is created on first read; ResetCommand later replaces it with a
            // fresh instance.
            get => _filterApproveServiceInvoiceVM ?? (_filterApproveServiceInvoiceVM = new FilterApproveServiceInvoiceListPageViewModel());

            set => SetProperty(ref _filterApproveServiceInvoiceVM, value);
        }

        /// <summary>
        ///  Gets or sets Service Primary Manager list
        /// </summary>
        public List<ServicePrimaryManager> ServicePrimaryManagers
        {
            get => _servicePrimaryManager ?? (_servicePrimaryManager = new List<ServicePrimaryManager>());
            set => SetProperty(ref _servicePrimaryManager, value);
        }

        /// <summary>
        ///  Gets or sets Service Default Approver list
        /// </summary>
        public List<ServiceDefaultApprover> ServiceDefaultApprovers
        {
            get => _serviceDefaultApprover ?? (_serviceDefaultApprover = new List<ServiceDefaultApprover>());

            set => SetProperty(ref _serviceDefaultApprover, value);
        }

        /// <summary>
        ///  Gets or sets selected service invoice
        /// </summary>
        public ServiceInvoice SelectedServiceInvoice
        {
            // When the field is null a new empty ServiceInvoice is created, so after
            // OpenActionPopupCommand sets it to null the getter returns an empty invoice rather
            // than null.
            get => _selectedServiceInvoice ?? (_selectedServiceInvoice = new ServiceInvoice());
            set => SetProperty(ref _selectedServiceInvoice, value);
        }

        /// <summary>
        ///  Gets or sets ApproveOrDecline service invoice
        /// </summary>
        public List<ApproveOrDeclineOrNMIServiceInvoice> SelectedApproveOrDeclineServiceInvoice
        {
            // Lazily created, so the Clear, Add and Remove calls elsewhere in this class work even
            // after the property was set to null.
            get => _selectedApproveOrDeclineServiceInvoice ?? (_selectedApproveOrDeclineServiceInvoice = new List<ApproveOrDeclineOrNMIServiceInvoice>());

            set => SetProperty(ref _selectedApproveOrDeclineServiceInvoice, value);
        }

        /// <summary>
        /// Command backing fields; each command property below creates its command on first read
        /// and keeps it here for later reads.
        /// </summary>
        private ICommand _searchCommand;

        private ICommand _resetCommand;

        private ICommand _applyCommand;

        private ICommand _detailPageNavigationCommand;

        private ICommand _applyActionDecisionCommand;

        private ICommand _closeActionPopupCommand;

        private ICommand _openDeclinePopupCommand;

        private ICommand _openActionPopupCommand;

        private ICommand _applyActionCommand;

        private ICommand _setDecisionCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        public ApproveServiceInoivceListPageViewModel()
        {
            // Construction itself starts the first page load; any failure during setup is only
            // logged.
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Service_Invoices");
                // The detail section shows only when a permission matrix exists and allows service
                // invoices; the loader uses the same test to decide whether each row gets its own
                // permission check.
                IsDetailSectionVisible = (App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null) && (App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ServiceInvoiceAllowed);
                // Hands the still empty manager and approver lists to the filter view model before
                // the first load fills them.
                BindFilterData();
                FilterApproveServiceInvoice();

                // Load-more passes true so the threshold is left as it is; the offset comes from
                // the current row count, so with 20 rows held the next request starts at offset
                // 20. The command is disabled while IsBusy is set.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    FilterApproveServiceInvoice(true);
                },
                _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// search clicked
        /// </summary>
        public ICommand SearchCommand
        {
            get => _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Navigates with this view model and its FilterApproveServiceInvoiceVM,
                        // whose fields FilterApproveServiceInvoice later reads as query criteria.
                        AppNavigationService.NavigateTo(this, FilterApproveServiceInvoiceVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));

            set => _searchCommand = value;
        }

        /// <summary>
        /// Reset clicked
        /// </summary>
        public ICommand ResetCommand
        {
           get => _resetCommand ?? (_resetCommand = new Command(
                (obj) =>
                    {
                        try
                        {
                            // Clears all criteria by swapping in a new filter view model; rows
                            // already shown are not reloaded here, and BindFilterData gives the
                            // new instance the manager and approver choices gathered so far.
                            FilterApproveServiceInvoiceVM = new FilterApproveServiceInvoiceListPageViewModel();
                            BindFilterData();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

           set => _resetCommand = value;
        }

        /// <summary>
        /// apply clicked for filter
        /// </summary>
        public ICommand ApplyCommand
        {
            get => _applyCommand ?? (_applyCommand = new Command(
                (obj) =>
                    {
                        try
                        {
                            var error = string.Empty;

                            // The min/max amounts and dates are checked first; only a valid filter
                            // triggers a new query.
                            if (CheckValidation(out error))
                            {
                                // IsFromFilter makes the loader restart at offset zero and drop
                                // pending decisions; emptying the list first keeps the loader's
                                // "everything already loaded" early return from firing.
                                IsFromFilter = true;
                                ServiceInvoiceList = new ObservableCollection<ServiceInvoice>();
                                FilterApproveServiceInvoice();
                                // Leaves the filter page right after the request starts; the rows
                                // arrive later through the service callback.
                                AppNavigationService.GoBack();
                            }
                            else
                            {
                                // Shows the message produced by CheckValidation and keeps the
                                // filter page open.
                                DialogService.InfoDailog(error);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

            set => _applyCommand = value;
        }

        /// <summary>
        /// Detail page navigation clicked
        /// </summary>
        public ICommand DetailPageNavigationCommand
        {
            get => _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<ServiceInvoice>(
                (item) =>
                    {
                        try
                        {
                            // Opens the detail page for the tapped row, passing its ID as text,
                            // its primary manager, true, and the row itself.
                            AppNavigationService.NavigateTo(new ServiceInvoiceDetailPageViewModel(item.ServiceInvoiceID.ToString(), item.PrimaryManager, true,item));
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

            set => _detailPageNavigationCommand = value;
        }

        /// <summary>
        ///  Apply two or multiple actions together (approve/decline) at once at same time using this command
        /// </summary>
        public ICommand ApplyActionDecisionCommand
        {
            get => _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command(
                (obj) =>
                    {
                        try
                        {
                            PerformApprovesAndDeclines();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

            set => _applyActionDecisionCommand = value;
        }

        /// <summary>
        /// Close action popup to close popup
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                (obj) =>
                {
                    try
                    {
                        // Resets every popup flag and drops all pending decisions, so closing the
                        // popup discards unsent choices as well as the shown result.
                        IsApprovePopupVisible = false;
                        IsActionPopupVisible = false;
                        IsVisibleApplyDecision = false;
                        SelectedApproveOrDeclineServiceInvoice.Clear();

                        // ToObservableCollection forces the lazy Select to run, which sets each
                        // loaded row's action back to None in place.
                        ServiceInvoiceList.Select((c) =>
                        {
                            c.SelectedActionType = ApprovalActionType.None;
                            return c;
                        }).ToObservableCollection();

                        // CallApprovePopup sets IsReloadRequired when the service reported any
                        // success or failure; with IsFromFilter also set, the loader restarts from
                        // offset zero so processed invoices are refreshed.
                        if (IsReloadRequired)
                        {
                            IsFromFilter = true;
                            FilterApproveServiceInvoice();
                        }

                        // Replacing the popover content with an empty ContentView removes the
                        // result popup that CallApprovePopup placed there.
                        ApprovePopOverConentview.Content = new ContentView();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));

            set => _closeActionPopupCommand = value;
        }

        /// <summary>
        /// Decline command to ask declines
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get => _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(
                (obj) =>
                {
                    try
                    {
                        // Wired to the result popup's decline button when approves and declines
                        // were pending together, so the declines go out as a second request after
                        // the approvals result is shown.
                        CallDeclineProcess();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));

            set => _openDeclinePopupCommand = value;
        }
        /// <summary>
        /// open select action popup to select actions
        /// </summary>
        public ICommand OpenActionPopupCommand
        {
            get => _openActionPopupCommand ?? (_openActionPopupCommand = new Command(
                (obj) =>
                    {
                        try
                        {
                            // Bulk mode: with IsAllSelected true and no selected row, the next
                            // chosen action applies to every loaded row.
                            IsAllSelected = true;
                            SelectedServiceInvoice = null;
                            IsActionPopupVisible = true;
                            ShowActionPopup();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

            set => _openActionPopupCommand = value;
        }

        /// <summary>
        /// selects action to apply loaded from popup inside action popup command
        /// </summary>
        public ICommand ApplyActionCommand
        {
            // Typed as Command<ApprovalActionType>, so the popup must pass an ApprovalActionType
            // as the parameter.
            get => _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>(
                (selectedActionType) =>
                    {
                        try
                        {
                            // Hides the action popup before applying the choice to one row or to
                            // all rows.
                            IsActionPopupVisible = false;

                            SelectServiceInvoiceToPerformAction(selectedActionType);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy));

            set => _applyActionCommand = value;
        }

        /// <summary>
        ///  To set the selected action command
        /// </summary>
        public ICommand SetDecisionCommand
        {
            get => _setDecisionCommand ?? (_setDecisionCommand = new Command<ServiceInvoice>(
                (selectedServiceInvoice) =>
                    {
                        try
                        {
                            // Single-row mode: the chosen action applies only to the invoice
                            // passed as the command parameter.
                            IsAllSelected = false;
                            SelectedServiceInvoice = selectedServiceInvoice;
                            IsActionPopupVisible = true;
                            ShowActionPopup();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));

            set => _setDecisionCommand = value;
        }

        /// <summary>
        /// filter the service invoice list for selected filters
        /// </summary>
        public void FilterApproveServiceInvoice(bool isFromLoadMore = false)
        {
            // Guard shared with CallApproveDeclineServices: while either a load or a decision
            // request is in flight, this returns without doing anything.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            
            // Everything is loaded. For example, with RecordCount 25 and 25 rows held, no request
            // is sent and ItemTreshold -1 stops further load-more; a pending reload skips this
            // branch.
            if (ServiceInvoiceList.Any() && ServiceInvoiceList.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            else if (ServiceInvoiceList.Count > 0 && ServiceInvoiceList.Count >= RecordCount && !IsFromFilter)
            {
                IsBusy = false;
                return;
            }

            // A fresh load puts the threshold back to 1; load-more calls leave it as it is.
            if (!isFromLoadMore)
            {
                ItemTreshold = 1;
            }
            
            // Defaults to the user's own client; the division filter below can replace ClientID.
            var filter = new FilterServiceInvoiceForApprovalRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,
                PageSize = 10
            };

            // A filtered restart empties the visible list, the temp list and the pending
            // decisions, queries from offset 0 and clears both flags, so later load-more calls
            // append again.
            if (IsFromFilter)
            {
                SelectedApproveOrDeclineServiceInvoice.Clear();
                ServiceInvoiceList = new ObservableCollection<ServiceInvoice>();
                TempServiceInvoiceList = new ObservableCollection<ServiceInvoice>();
                filter.Offset = 0;
                IsFromFilter = false;
                IsReloadRequired = false;
            }
            else
            {
                // Paging continues after the rows already held: with 10 rows loaded, Offset is 10
                // and the request asks for the next 10.
                filter.Offset = ServiceInvoiceList.Count;
            }

            // filter for division
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.Division) && FilterApproveServiceInvoiceVM.SelectedDivision != null)
            {
                // The selected division's Value replaces ClientID, but only when the Division text
                // is also non-empty.
                filter.ClientID = Convert.ToInt32(FilterApproveServiceInvoiceVM.SelectedDivision.Value);
            }

            // filter for business unit
            if (FilterApproveServiceInvoiceVM.SelectedBusinessUnit != null)
            {
                filter.OrgLevelID = FilterApproveServiceInvoiceVM.SelectedBusinessUnit.OrgLevelChildID;
            }

            // filter for selected service invoice
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.SelectedServiceInvoiceID))
            {
                // Only a whole number is sent; text such as "12a" is dropped and cleared on the
                // filter view model so it is not tried again.
                if (int.TryParse(FilterApproveServiceInvoiceVM.SelectedServiceInvoiceID, out var invoiceID))
                {
                    filter.ServiceInvoiceID = invoiceID;
                }
                else
                {
                    FilterApproveServiceInvoiceVM.SelectedServiceInvoiceID = null;
                }
            }

            // filter for engagement name
            if (FilterApproveServiceInvoiceVM.SelectedEngagementName != null)
            {
                filter.EngagementName = FilterApproveServiceInvoiceVM.SelectedEngagementName;
            }

            // filter for engagement id
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.SelectedEngagementID))
            {
                // Same rule as the invoice ID: only a whole number is sent, and anything else
                // clears the field.
                if (int.TryParse(FilterApproveServiceInvoiceVM.SelectedEngagementID, out var engagementId))
                {
                    filter.EngagementID = engagementId;
                }
                else
                {
                    FilterApproveServiceInvoiceVM.SelectedEngagementID = null;
                }
            }

            // filter service provider
            if (FilterApproveServiceInvoiceVM.SelectedServiceProvider != null)
            {
                filter.ServiceProvider = FilterApproveServiceInvoiceVM.SelectedServiceProvider;
            }

            // filter service provider invoice number
            if (FilterApproveServiceInvoiceVM.SelectedServiceProviderInvoiceNumber != null)
            {
                filter.ServiceProviderInvoiceID = FilterApproveServiceInvoiceVM.SelectedServiceProviderInvoiceNumber;
            }

            // filter service invoice amount
            if (FilterApproveServiceInvoiceVM.MinServiceInvoiceAmount != null)
            {
                // Amounts are sent as entered; CheckValidation has already compared them when both
                // are filled.
                filter.MinInvoiceAmount = FilterApproveServiceInvoiceVM.MinServiceInvoiceAmount;
            }

            if (FilterApproveServiceInvoiceVM.MaxServiceInvoiceAmount != null)
            {
                filter.MaxInvoiceAmount = FilterApproveServiceInvoiceVM.MaxServiceInvoiceAmount;
            }

            // filter for primary manager
            if (FilterApproveServiceInvoiceVM.SelectedServicePrimaryManager != null)
            {
                filter.PrimaryManager = FilterApproveServiceInvoiceVM.SelectedServicePrimaryManager.PrimaryManager;
            }

            // filter for default approver
            if (FilterApproveServiceInvoiceVM.SelectedServiceDefaultApprover != null)
            {
                filter.DefaultApprover = FilterApproveServiceInvoiceVM.SelectedServiceDefaultApprover.DefaultApprover;
            }

            // filter for minimum updated date
            if (FilterApproveServiceInvoiceVM.MinUpdatedDate != null && !string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MinUpdatedDate))
            {
                // Dates are converted with GetDateValueInEnglish before sending; an empty field
                // sends null.
                filter.MinUpdatedDate = CultureUtility.GetDateValueInEnglish(FilterApproveServiceInvoiceVM.MinUpdatedDate);
            }
            else
            {
                filter.MinUpdatedDate = null;
            }

            // filter for maximum updated date
            if (FilterApproveServiceInvoiceVM.MaxUpdatedDate != null && !string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MaxUpdatedDate))
            {
                filter.MaxUpdatedDate = CultureUtility.GetDateValueInEnglish(FilterApproveServiceInvoiceVM.MaxUpdatedDate);
            }
            else
            {
                filter.MaxUpdatedDate = null;
            }

            // filter for sort by
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.SortColumnText) && FilterApproveServiceInvoiceVM.SortColumnText != CultureUtility.GetResxNameByValue("SelectWithDots"))
            {
                // A sort column is sent only when one is chosen, not when the text is empty or
                // equals the "SelectWithDots" placeholder resource; the direction below is sent
                // either way.
                filter.SortColumnName = FilterApproveServiceInvoiceVM.SortBy;
            }

            filter.IsSortInAscendingOrder = FilterApproveServiceInvoiceVM.IsSortInAscendingOrder;
            // The response is handled in this callback; IsBusy stays set until its finally block
            // runs.
            ServiceCaller.CallHostService<FilterServiceInvoiceForApprovalRequest, FilterServiceInvoiceForApprovalResponse>(filter, "FilterServiceInvoiceForApprovalRequest",
            r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // RecordCount is the server's total for the query, which the early
                            // returns above compare against the rows held.
                            RecordCount = r.RecordCount;
                            IsVisibleNoRecords = RecordCount <= 0;

                            // An empty page turns load-more off; the return still passes through
                            // finally, which clears IsBusy.
                            if (r.ServiceInvoices.Count == 0)
                            {
                                ItemTreshold = -1;
                                return;
                            }

                            foreach (var item in r.ServiceInvoices)
                            {
                                // Detail stays visible unless the user's permission matrix allows
                                // service invoices, in which case the per-row permission check
                                // below decides.
                                item.IsDisplayDetail = true;

                                if (!string.IsNullOrEmpty(item.EngagementName))
                                {
                                    // Display form is the trimmed name followed by the ID, e.g.
                                    // "Name (42)".
                                    item.DisplayEngagementName = item.EngagementName.Trim() + " (" + item.EngagementID.ToString() + ")";
                                }

                                // IsFinalInvoice is compared with the localized "Yes" resource
                                // text; a match appends the localized final-invoice label after
                                // the ID.
                                if (item.IsFinalInvoice == CultureUtility.GetResxNameByValue("Yes"))
                                {
                                    item.ServiceInvoiceIdLabel = item.ServiceInvoiceID.ToString() + " - " + CultureUtility.GetResxNameByValue("final_invoice");
                                }
                                else
                                {
                                    item.ServiceInvoiceIdLabel = item.ServiceInvoiceID.ToString();
                                }

                                if (App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null &&
                                    App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ServiceInvoiceAllowed)
                                {
                                    // Checks the permission against this row's RequisitionTypeId.
                                    item.IsDisplayDetail = PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictserviceinvoice", item.RequisitionTypeId, 1);
                                }

                                // Rows already held, matched by ServiceInvoiceID, are not added
                                // again, so an overlapping page does not duplicate rows.
                                if (!TempServiceInvoiceList.Any(p => p.ServiceInvoiceID == item.ServiceInvoiceID))
                                {
                                    TempServiceInvoiceList.Add(item);
                                }

                                // The visible list is rebuilt from the temp list after each row,
                                // so once the loop ends it shows every page loaded so far.
                                ServiceInvoiceList = TempServiceInvoiceList.ToObservableCollection();
                            }

                            // Managers from this page are merged with earlier ones by
                            // PrimaryManager value and passed to the filter view model, so its
                            // choices grow as pages load.
                            if (r.ServicePrimaryManager != null && r.ServicePrimaryManager.Any())
                            {
                                foreach (var spm in r.ServicePrimaryManager)
                                {
                                    if (!ServicePrimaryManagers.Any(q => q.PrimaryManager == spm.PrimaryManager))
                                    {
                                        ServicePrimaryManagers.Add(spm);
                                    }
                                }

                                FilterApproveServiceInvoiceVM.ServicePrimaryManagers = ServicePrimaryManagers;
                            }

                            // Default approvers are merged by DefaultApprover value and passed on
                            // the same way.
                            if (r.ServiceDefaultApprover != null && r.ServiceDefaultApprover.Any())
                            {
                                foreach (var defApp in r.ServiceDefaultApprover)
                                {
                                    if (!ServiceDefaultApprovers.Any(p => p.DefaultApprover == defApp.DefaultApprover))
                                    {
                                        ServiceDefaultApprovers.Add(defApp);
                                    }
                                }

                                FilterApproveServiceInvoiceVM.ServiceDefaultApprovers = ServiceDefaultApprovers;
                            }
                        }
                        else
                        {
                            // A failed result is shown to the user; RecordCount and the rows
                            // already held stay as they were.
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally 
                    {
                        // Clearing IsBusy here ends the busy state on every path out of the
                        // callback, including the empty-page return and logged exceptions.
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// binds the filter data
        /// </summary>
        private void BindFilterData()
        {
            // Gives the filter view model the manager and approver choices gathered from loaded
            // pages; the constructor and ResetCommand call this.
            FilterApproveServiceInvoiceVM.ServicePrimaryManagers = ServicePrimaryManagers;
            FilterApproveServiceInvoiceVM.ServiceDefaultApprovers = ServiceDefaultApprovers;
        }

        /// <summary>
        /// checks validation for filter data
        /// </summary>
        /// <param name="error">error message</param>
        /// <returns>true or false</returns>
        private bool CheckValidation(out string error)
        {
            // isValid never changes, so the method returns true unless one of the two checks below
            // fails.
            bool isValid = true;
            // Starts empty; when a check fails, ValidateMaxMin supplies the message through the
            // same out parameter.
            error = string.Empty;

            // To check if maximum amount is less than minimum amount
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MinServiceInvoiceAmount) && !string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MaxServiceInvoiceAmount)
                && !EntryTextValidation.ValidateMaxMin(FilterApproveServiceInvoiceVM.MinServiceInvoiceAmount, FilterApproveServiceInvoiceVM.MaxServiceInvoiceAmount, false, out error))
            {
                // Amounts are compared only when both are filled; amounts pass false and dates
                // pass true as ValidateMaxMin's third argument.
                return false;
            }

            // To check if maximum date is less than minimum date
            if (!string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MinUpdatedDate) && !string.IsNullOrEmpty(FilterApproveServiceInvoiceVM.MaxUpdatedDate)
                && !EntryTextValidation.ValidateMaxMin(FilterApproveServiceInvoiceVM.MinUpdatedDate, FilterApproveServiceInvoiceVM.MaxUpdatedDate, true, out error))
            {
                // Dates are compared only when both are filled.
                return false;
            }

            return isValid;
        }

        /// <summary>
        /// handles logic for decline service invoice process
        /// </summary>
        private void CallDeclineProcess()
        {
            // Takes only entries marked Decline from the pending list.
            var declines =
                SelectedApproveOrDeclineServiceInvoice
                    .Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                    .ToList();

            // Sends them with the Decline action ID; the popup gets hasApprovals false so it lists
            // the declined entries, and hasDeclines false so it shows no further decline button.
            CallApproveDeclineServices(declines, Convert.ToInt32(ApprovalActionType.Decline), result =>
                {
                    // IsBusy is cleared before the popup is built, ahead of the finally in
                    // CallApproveDeclineServices that clears it again.
                    IsBusy = false;
                    CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                });
        }

        /// <summary>
        /// performs select service invoice to act
        /// </summary>
        /// <param name="actionType">selected action type</param>
        private void SelectServiceInvoiceToPerformAction(ApprovalActionType actionType)
        {
            if (!IsAllSelected)
            {
                // Single-row path: sets the action on the matching row; ToObservableCollection
                // only forces the Select to run.
                ServiceInvoiceList.Where(x => x.ServiceInvoiceID == SelectedServiceInvoice.ServiceInvoiceID).Select(c =>
                {
                    c.SelectedActionType = actionType;
                    return c;
                }).ToObservableCollection();

                // Looks up any pending decision for this invoice, so a changed choice updates it
                // instead of adding a second entry.
                var modifiedApproveOrDeclineServiceInvoice = SelectedApproveOrDeclineServiceInvoice
                    .FirstOrDefault(x => x.ServiceInvoiceID == SelectedServiceInvoice.ServiceInvoiceID);

                // Example: choosing Approve and then Decline for one row leaves one entry set to
                // Decline; choosing None afterwards removes it.
                if (actionType != ApprovalActionType.None)
                {
                    if (modifiedApproveOrDeclineServiceInvoice == null)
                    {
                        var approveOrDecline = GetApproveOrDeclineServiceInvoice(SelectedServiceInvoice, actionType);

                        SelectedApproveOrDeclineServiceInvoice.Add(approveOrDecline);
                    }
                    else
                    {
                        modifiedApproveOrDeclineServiceInvoice.SelectedActionType = actionType;
                    }
                }
                else
                {
                    if (modifiedApproveOrDeclineServiceInvoice != null)
                    {
                        SelectedApproveOrDeclineServiceInvoice.Remove(modifiedApproveOrDeclineServiceInvoice);
                    }

                    modifiedApproveOrDeclineServiceInvoice = null;
                }
            }
            else
            {
                // Bulk path: every loaded row takes the action, and the pending list is rebuilt
                // from scratch with one entry per loaded row, or left empty when the action is
                // None.
                ServiceInvoiceList.Select(c =>
                {
                    c.SelectedActionType = actionType;
                    return c;
                }).ToObservableCollection();

                SelectedApproveOrDeclineServiceInvoice.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    foreach (var item in ServiceInvoiceList)
                    {
                        SelectedApproveOrDeclineServiceInvoice.Add(GetApproveOrDeclineServiceInvoice(item, actionType));
                    }
                }
                // Bulk mode lasts for one choice only; later choices apply to a single row unless
                // OpenActionPopupCommand turns it on again.
                IsAllSelected = false;
            }

            // IsVisibleApplyDecision follows whether at least one decision is pending.
            IsVisibleApplyDecision = SelectedApproveOrDeclineServiceInvoice.Any();
        }

        /// <summary>
        /// shows the action popup
        /// </summary>
        private void ShowActionPopup()
        {
            // The popup is built once and reused; later calls rely on the calling command having
            // already set IsAllSelected and SelectedServiceInvoice.
            if (ActionSelectionPopupContent == null)
            {
                var actionSelectionPopup = new TelnotraActionSelectionPopup(false, true);
                // Binds the popup's IsAllSelectedProperty to the IsAllSelected path and routes the
                // popup's choice to ApplyActionCommand.
                actionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, nameof(IsAllSelected));
                actionSelectionPopup.ApplyActionCommand = ApplyActionCommand;

                ActionSelectionPopupContent = new ContentView
                {
                    Content = actionSelectionPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
        }

        /// <summary>
        /// performs approved and declines together
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            // Ends bulk mode before sending; with nothing pending the method does nothing else.
            IsAllSelected = false;
            if (SelectedApproveOrDeclineServiceInvoice != null && SelectedApproveOrDeclineServiceInvoice.Any())
            {
                // Entries whose action is neither Approve nor Decline go into neither list and are
                // not sent.
                var approves =
                                    SelectedApproveOrDeclineServiceInvoice
                                        .Where(item => item.SelectedActionType == ApprovalActionType.Approve)
                                        .ToList();

                var declines =
                    SelectedApproveOrDeclineServiceInvoice
                        .Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                        .ToList();

                // Both kinds: approves go first, and the result popup is told declines remain, so
                // its decline button runs OpenDeclinePopupCommand, which sends the declines as a
                // second request.
                if (approves != null && approves.Any() && declines != null && declines.Any())
                {
                    CallApproveDeclineServices(approves, Convert.ToInt32(ApprovalActionType.Approve), result =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), true);
                    });
                }
                else if (approves != null && approves.Any())
                {
                    // Approvals only: the result popup is shown without a decline button.
                    CallApproveDeclineServices(approves, Convert.ToInt32(ApprovalActionType.Approve), result =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"));
                    });
                }
                else if (declines != null && declines.Any())
                {
                    // Declines only: IsBusy is cleared first because CallApproveDeclineServices
                    // returns without sending while it is set.
                    IsBusy = false;
                    CallDeclineProcess();
                }
            }
        }

        /// <summary>
        /// The decision on a service invoice as ApproveOrDeclineOrNMIServiceInvoiceRequest sends it
        /// (the list's rows and the detail page's invoice).
        /// </summary>
        public static ApproveOrDeclineOrNMIServiceInvoice GetApproveOrDeclineServiceInvoice(ServiceInvoice serviceInvoice, ApprovalActionType actionType)
        {
            // UpdatedDate is converted with GetDateValueInEnglish; the other fields are assigned
            // from the invoice and the chosen action is attached.
            return new ApproveOrDeclineOrNMIServiceInvoice
            {
                ApprovalStepID = serviceInvoice.ApprovalStepID,
                ServiceInvoiceID = serviceInvoice.ServiceInvoiceID,
                EngagementName = serviceInvoice.EngagementName,
                UpdatedDate = CultureUtility.GetDateValueInEnglish(serviceInvoice.UpdatedDate),
                BusinessUnit = serviceInvoice.BusinessUnit,
                DefaultApprover = serviceInvoice.DefaultApprover,
                DivisionID = serviceInvoice.DivisionID,
                Division = serviceInvoice.Division,
                EngagementID = serviceInvoice.EngagementID,
                InvoiceAmount = serviceInvoice.InvoiceAmount,
                IsFinalInvoice = serviceInvoice.IsFinalInvoice,
                PrimaryManager = serviceInvoice.PrimaryManager,
                ServiceProviderInvoiceID = serviceInvoice.ServiceProviderInvoiceID,
                ServiceInvoiceStatusID = serviceInvoice.ServiceInvoiceStatusID,
                ServiceProvider = serviceInvoice.ServiceProvider,
                SelectedActionType = actionType
            };
        }

        /// <summary>
        /// calls the approve and decline services
        /// </summary>
        /// <param name="approveDeclines">list of service invoices to process</param>
        /// <param name="actionTypeID">id of action type approved or declined</param>
        /// <param name="callback">returns callback on process completion</param>
        /// <param name="isFromDetailPage">whether the decision was taken on the service invoice detail page</param>
        public void CallApproveDeclineServices(List<ApproveOrDeclineOrNMIServiceInvoice> approveDeclines, int actionTypeID, 
            Action<ApproveOrDeclineOrNMIServiceInvoiceResponse> callback, bool isFromDetailPage = false)
        {
            // While busy, the request is dropped and the callback never runs, so the caller gets
            // no result popup.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // One action ID covers every invoice in the request, which is why approves and
            // declines are sent as separate calls.
            var request = new ApproveOrDeclineOrNMIServiceInvoiceRequest
            {
                ActionTypeID = actionTypeID,
                IsFromDetailPage = isFromDetailPage,
                ServiceInvoices = approveDeclines,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // The callback runs for any response, successful or not; its exceptions are logged and
            // IsBusy is cleared in finally.
            ServiceCaller.CallHostService<ApproveOrDeclineOrNMIServiceInvoiceRequest, ApproveOrDeclineOrNMIServiceInvoiceResponse>(request, "ApproveOrDeclineOrNMIServiceInvoiceRequest", r =>
            {
                try
                {
                    callback.Invoke(r);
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

        /// <summary>
        /// calls the approve popup after approve/decline process
        /// </summary>
        /// <param name="response">approve/decline process response</param>
        /// <param name="title">title of the popup</param>
        /// <param name="hasDeclines">whether contains decline actions</param>
        /// <param name="hasApprovals">whether contains approve actions</param>
        private void CallApprovePopup(ApproveOrDeclineOrNMIServiceInvoiceResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            var successInvoices = new List<SuccessFailServiceInvoice>();
            var failedInvoices = new List<SuccessFailServiceInvoice>();

            successInvoices = response.SuccessInvoices;
            failedInvoices = response.FailedInvoices;

            // Picks the pending entries that match the action just sent: declines when
            // hasApprovals is false, otherwise approves.
            var dataList =
                        SelectedApproveOrDeclineServiceInvoice.Where(
                            item => (int) item.SelectedActionType == (hasApprovals == false ? (int) ApprovalActionType.Decline : (int) ApprovalActionType.Approve)).ToList();

            // Builds the result popup; it receives the decline command only when declines are
            // still waiting to be sent.
            var vm = new TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title
            };

            if (hasDeclines)
            {
                vm.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }

            // Showing the popup sets IsApprovePopupVisible and places it in
            // ApprovePopOverConentview, which CloseActionPopupCommand later empties.
            vm.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = vm;

            List<MessageApprove> dataMessages = new List<MessageApprove>();
            // When nothing succeeded and the service returned messages, those messages are shown
            // as errors instead of a per-invoice list, and IsReloadRequired is not set on this
            // path.
            if (successInvoices.Count == 0 && response.ResultMessages.Count > 0)
            {

                foreach (var data in response.ResultMessages)
                {
                    var messageApprove = new MessageApprove();
                    messageApprove.Title = data.Message.ToString();
                    messageApprove.IsSuccess = false;
                    dataMessages.Add(messageApprove);
                }
                vm.ErrorMessages = dataMessages;
                return;
            }

            // One line per sent invoice, titled "ID .. engagement name" and marked failed until a
            // success entry matches it.
            foreach (var item in dataList)
            {
                var messageApprove = new MessageApprove { PkID = item.ServiceInvoiceID.ToString(), Title = $"{item.ServiceInvoiceID} .. {item.EngagementName}", IsSuccess = false };;

                foreach (var success in successInvoices)
                {
                    // Any entry in either result list marks the list for reload when the popup
                    // closes, whether or not it matches this row.
                    IsReloadRequired = true;
                    if (success.ServiceInvoiceID == item.ServiceInvoiceID)
                    {
                        messageApprove.IsSuccess = true;
                    }
                }

                // Failures are checked after successes, so an ID in both lists ends up failed.
                // Example: sending 101 and 102 with successes [101] and failures [102] shows 101
                // as success and 102 as failure.
                foreach (var failed in failedInvoices)
                {    
                    IsReloadRequired = true;
                    if (failed.ServiceInvoiceID == item.ServiceInvoiceID)
                    {
                        messageApprove.IsSuccess = false;
                    }
                }

                dataMessages.Add(messageApprove);
            }

            vm.SuccessMessages = dataMessages;
        }
    }
}
