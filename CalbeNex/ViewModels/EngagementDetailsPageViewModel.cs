/*
 * Drives an engagement details screen: the constructor stores the engagement's identifiers and
 * starts the inherited GetEngagementDetails load, whose callback builds the footer buttons, the
 * list of "more info" tabs and the detail grid from the returned SOWEngagementDetails. Tab
 * commands route through LoadNMIOptionsData, which usually swaps DetailContentView.Content for a
 * child view model's view but navigates to a separate page for service invoices. currentTab and
 * secondaryTab are shared by the tab commands and the tab builders to remember which secondary tab
 * the secondary button reopens. Closing is a two-step server flow: CloseEngagement asks the host
 * service and may confirm with the user, NavigateToCloseEngagement opens a reason picker bound to
 * this view model, and SubmitCloseReason sends the chosen reason. After a successful close, and on
 * going back from a change-request load, the engagement list page's view model is looked up and
 * reloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Matcha.BackgroundService;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class EngagementDetailsPageViewModel : EngagementDetailsViewModel
    {
        /// <summary>
        /// Tab whose content is currently shown in the secondary area. It is null while the primary
        /// detail grid is shown, and after the service invoice tab, which opens its own page
        /// instead of filling DetailContentView.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Tab that SecondaryTabCommand reopens when currentTab is null. It is set by the tab
        /// builders (to currentTab or the first option) and by NavigateToMoreInfoPageCommand.
        /// </summary>
        private MoreInfoTab secondaryTab;
        /// <summary>
        /// Optional per-user permission matrix. Every test on it is written so that a null matrix
        /// hides nothing: buttons are narrowed only by "matrix != null &amp;&amp; !flag", and
        /// bottom-sheet actions are allowed by "matrix == null || flag".
        /// </summary>
        private CustomPermissionMatrix customPermissionMatrix;
        bool IsModifyEngagement;
        /// <summary>
        /// Stored by LoadEngagementDetails and read by GoBackCommand to decide whether the
        /// engagement list page has to be reloaded after going back.
        /// </summary>
        bool isFromEngChangeRequest;
        /// <summary>
        /// When true, the Attachments tab is opened automatically as soon as the engagement details
        /// have loaded.
        /// </summary>
        private bool _needToPerformActionRequiredActionFromAttachmentTab;
        private List<DropDownItem> _cancelReasonCollection;

        /// <summary>
        /// Close reasons offered on the close-reason page, rebuilt from the server response in
        /// NavigateToCloseEngagement. The getter creates an empty list on first use, so Count,
        /// Clear and Any never see null; the setter raises no change notification.
        /// </summary>
        public List<DropDownItem> CancelReasonCollection
        {
            get
            {
                return _cancelReasonCollection ?? (_cancelReasonCollection = new List<DropDownItem>());
            }
            set
            {
                _cancelReasonCollection = value;
            }
        }

        private string _closeEngagementMessageLable;
        /// <summary>
        /// Message shown on the close-reason page, copied from the server's close response just
        /// before that page is opened.
        /// </summary>
        public string CloseEngagementMessageLable
        {
            get { return _closeEngagementMessageLable; }
            set { SetProperty(ref _closeEngagementMessageLable, value); }
        }

        private CustomizedField _engagementName;
        /// <summary>
        /// Engagement name shown on the close-reason page; NavigateToCloseEngagement copies it from
        /// SOWEngagementDetails before navigating there.
        /// </summary>
        public CustomizedField EngagementName
        {
            get { return _engagementName; }
            set { SetProperty(ref _engagementName, value); }
        }

        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;
        /// <summary>
        /// Entries of the bottom action sheet. The getter creates the collection lazily, and the
        /// setter ignores null so a binding cannot clear it. LoadEngagementActionsBottomPopup
        /// clears and refills the same instance each time the sheet opens.
        /// </summary>
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            get { return _bottomMoreInfoOptions ?? (_bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _bottomMoreInfoOptions, value);
                }
            }
        }

        private ContentView _confirmPopUpContentView;
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set { SetProperty(ref _confirmPopUpContentView, value); }
        }

        /// <summary>
        /// Remembers whether the footer applies to this engagement. Every call to
        /// LoadNMIOptionsData hides the footer first, and only the detail-grid case puts it back
        /// from this field. The field starts true and is only lowered, by the last branch of
        /// LoadFooterButtons.
        /// </summary>
        private bool visibleFooterButtons = true;
        /// <summary>
        /// Copies the arguments into inherited fields before LoadEngagementDetails runs, because
        /// the load callback builds tabs, buttons and permission checks from requisitionTypeID,
        /// clientID, division and engagementID. Any exception is logged instead of thrown, so the
        /// object still exists even if setup failed part-way.
        /// </summary>
        public EngagementDetailsPageViewModel(int engID, string clientName, string serviceProviderName, int clientId, bool isModifyEng, int reqTypeID = 0, bool needToPerformActionRequiredActionFromAttachmentTab = false)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Engagement_Details");
                _needToPerformActionRequiredActionFromAttachmentTab = needToPerformActionRequiredActionFromAttachmentTab;
                // The matrix reference is read once here, so a later change to the session's
                // matrix is not seen by this instance.
                customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null ? App.UserSession.CurrentUserInfo.CustomPermissionMatrix : null;
                division = clientName;
                requisitionTypeID = reqTypeID;
                serviceProvider = serviceProviderName;
                engagementID = engID;
                clientID = clientId;
                IsModifyEngagement = isModifyEng;
                LoadEngagementDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        private Command _closeButtonCommand;
        /// <summary>
        /// Hides the base class command; this version only closes the confirmation popup.
        /// </summary>
        public new Command CloseButtonCommand
        {
            get { return _closeButtonCommand ?? (_closeButtonCommand = new Command(() =>
            {
                try
                {
                    IsConfirmPopupVisible = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            })); }
            set { _closeButtonCommand = value; }
        }

        private ICommand _primaryTabCommand;
        /// <summary>
        /// Shows the detail grid (option 0) and clears currentTab, so the next SecondaryTabCommand
        /// falls back to the remembered secondaryTab instead of a stale tab.
        /// </summary>
        public ICommand PrimaryTabCommand
        {
            get { return _primaryTabCommand ?? (_primaryTabCommand = new Command((obj) =>
            {
                try
                {
                    LoadNMIOptionsData(0);
                    currentTab = null;
                    SecondaryClicked = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, (_) => { return !IsBusy; })); }
            set { _primaryTabCommand = value; }
        }

        private ICommand _secondaryTabCommand;
        /// <summary>
        /// Reopens the remembered secondary tab. After PrimaryTabCommand, currentTab is null, so it
        /// takes secondaryTab; for a client that has not picked anything yet, that is the first
        /// tab, Spend Summary.
        /// </summary>
        public ICommand SecondaryTabCommand
        {
            get { return _secondaryTabCommand ?? (_secondaryTabCommand = new Command((obj) =>
            {
                try
                {
                    if (currentTab == null)
                        currentTab = secondaryTab;

                    // A null tab or a TabID of 0 does nothing. LoadNMIOptionsData treats 0 as the
                    // detail grid, so this keeps the secondary button from acting as the primary
                    // one.
                    if (currentTab != null && currentTab.TabID > 0)
                    {
                        LoadNMIOptionsData(currentTab.TabID);
                        // Service invoice opens a separate page instead of filling the secondary
                        // area, so SecondaryClicked is not raised and currentTab is cleared. The
                        // next secondary click then starts again from secondaryTab.
                        if (currentTab.TabID != (int)DetailNeedMoreInfoType.ServiceInvoice)
                            SecondaryClicked = true;
                        else
                        {
                            currentTab = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, (_) => { return !IsBusy; })); }
            set { _secondaryTabCommand = value; }
        }

        private ICommand _moreTabsOpenCommand;
        /// <summary>
        /// Opens the popup that lists every tab in MoreInfoOptions; NavigateToMoreInfoPageCommand
        /// closes it after a pick.
        /// </summary>
        public ICommand MoreTabsOpenCommand
        {
            get { return _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command((obj) =>
            {
                IsMoreInfoPopupVisible = true;
            }, (_) => { return !IsBusy; })); }
            set { _moreTabsOpenCommand = value; }
        }

        private ICommand _moreTabsCloseCommand;
        public ICommand MoreTabsCloseCommand
        {
            get { return _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command((obj) =>
            {
                IsMoreInfoPopupVisible = false;
            }, (_) => { return !IsBusy; })); }
            set { _moreTabsCloseCommand = value; }
        }

        private ICommand _navigateToMoreInfoPageCommand;
        /// <summary>
        /// Selecting the tab that is already showing does not reload it. Any other tab is loaded
        /// and becomes both currentTab and secondaryTab, and its caption goes on the secondary
        /// button. A null tab throws on TabID, which is caught and logged, and in that case the
        /// popup is not closed.
        /// </summary>
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((MoreInfoTab selectedTab) =>
                {
                    try
                    {
                        if (currentTab == null || (selectedTab.TabID != currentTab.TabID))
                        {
                            LoadNMIOptionsData(selectedTab.TabID);
                            // Setting secondaryTab too makes the secondary button reopen this pick
                            // after the user returns to the primary tab.
                            currentTab = secondaryTab = selectedTab;
                            SecondaryCaption = selectedTab.TabCaption;
                            if (currentTab.TabID != (int)DetailNeedMoreInfoType.ServiceInvoice)
                                SecondaryClicked = true;
                            else
                            {
                                currentTab = null;
                            }
                        }
                        // Runs for repeated picks as well, so choosing the current tab just closes
                        // the popup.
                        IsMoreInfoPopupVisible = false;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }

                }, (_) => { return !IsBusy; }));
            }
            set { _navigateToMoreInfoPageCommand = value; }
        }


        private ICommand _bottomMoreTabsOpenCommand;
        /// <summary>
        /// Rebuilds the action list every time the sheet opens, so the permission checks are re-run
        /// instead of reusing an earlier result.
        /// </summary>
        public ICommand BottomMoreTabsOpenCommand
        {
            get
            {
                return _bottomMoreTabsOpenCommand ?? (_bottomMoreTabsOpenCommand = new Command((obj) =>
                {
                    try
                    {
                        IsBottomMoreInfoPopupVisible = true;
                        LoadEngagementActionsBottomPopup();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _bottomMoreTabsOpenCommand = value; }
        }

        private ICommand _bottomMoreTabsCloseCommand;
        public ICommand BottomMoreTabsCloseCommand
        {
            get
            {
                return _bottomMoreTabsCloseCommand ?? (_bottomMoreTabsCloseCommand = new Command((obj) =>
                {
                    IsBottomMoreInfoPopupVisible = false;
                }, (_) => { return !IsBusy; }));
            }
            set { _bottomMoreTabsCloseCommand = value; }
        }

        private ICommand _bottomMoreInfoPageTappedCommand;
        /// <summary>
        /// Closes the sheet before running the action, because both actions can show dialogs or
        /// navigate to another page.
        /// </summary>
        public ICommand BottomMoreInfoPageTappedCommand
        {
            get
            {
                return _bottomMoreInfoPageTappedCommand ?? (_bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>((BottomMoreInfoOption selectedOption) =>
                {
                    try
                    {
                        IsBottomMoreInfoPopupVisible = false;
                        // The option's ID holds a DetailNeedMoreInfoType value set by
                        // LoadEngagementActionsBottomPopup; PerformEngagementAction maps it back
                        // to an action.
                        PerformEngagementAction(selectedOption.ID);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }

                }, (_) => { return !IsBusy; }));
            }
            set { _bottomMoreInfoPageTappedCommand = value; }
        }


        private ICommand _reviewEngagementCommand;
        /// <summary>
        /// Opens the review page using the loaded engagement's ID and name plus the service
        /// provider name from the constructor; the command parameter is ignored.
        /// </summary>
        public ICommand ReviewEngagementCommand
        {
            get
            {
                return _reviewEngagementCommand ?? (_reviewEngagementCommand = new Command<BottomMoreInfoOption>((BottomMoreInfoOption selectedOption) =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new EngagementReviewPageViewModel(SOWEngagementDetails.EngagementID, SOWEngagementDetails.EngagementName, serviceProvider));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _reviewEngagementCommand = value; }
        }

        private ICommand _closeEngagementCommand;
        /// <summary>
        /// Unlike the tab commands, this has no CanExecute, so it does not depend on IsBusy. It
        /// backs the footer close button; the bottom sheet reaches CloseEngagement through
        /// PerformEngagementAction instead.
        /// </summary>
        public ICommand CloseEngagementCommand
        {
            get
            {
                return _closeEngagementCommand ?? (_closeEngagementCommand = new Command(() =>
                {
                    try {
                        CloseEngagement();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                
                }));
            }
            set { _closeEngagementCommand = value; }
        }

        private ICommand _modifyEngagementCommand;
        public ICommand ModifyEngagementCommand
        {
            get
            {
                return _modifyEngagementCommand ?? (_modifyEngagementCommand = new Command(() =>
                {
                    try
                    {
                        ModifyEngagement(); 
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _modifyEngagementCommand = value; }
        }

        private ICommand _submitCommand;
        /// <summary>
        /// Bound on the close-reason page, which receives this view model; it sends the chosen
        /// reason through SubmitCloseReason.
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new Command(() =>
                {
                    try {
                        SubmitCloseReason();                        
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _submitCommand = value; }
        }

        private ICommand _chooseReasonCommand;
        /// <summary>
        /// Copies the close reasons into the inherited SelectionList and opens the selection page
        /// with this view model. The picked item comes back through SelectedItem, which
        /// ItemSelectedCommand reads.
        /// </summary>
        public ICommand ChooseReasonCommand
        {
            get
            {
                return _chooseReasonCommand ?? (_chooseReasonCommand = new Command(() =>
                {
                    SelectionList = CancelReasonCollection.ToObservableCollection();
                    AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                }));
            }
            set { _chooseReasonCommand = value; }
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command(() =>
                {
                    // The as-cast turns anything that is not a DropDownItem into null, which
                    // becomes the selected cancel reason.
                    DropDownItem item = SelectedItem as DropDownItem;
                    SelectedCancelReason = item;
                }));
            }
            set { _itemSelectedCommand = value; }
        }

        private ICommand _goBackCommand;
        /// <summary>
        /// Also bound to the footer Cancel button. It navigates back first, and then, only when the
        /// details were loaded with isFromEngChangeRequest, reloads the engagement list page that
        /// matches the user type so that list reflects the change request.
        /// </summary>
        public override ICommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new Command((obj) =>
                {
                    try
                    {
                        AppNavigationService.NavigateBack();
                        if (isFromEngChangeRequest)
                        {
                            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                            {
                                // For clients, the list's collection is cleared before
                                // LoadEngagementListData(false), so the reload starts from an
                                // empty list; the supplier branch reloads without clearing.
                                using (var manageEngagementViewModel = AppNavigationService.GetPageViewModel("ManageEngagementList") as ManageEngagementListPageViewModel)
                                {
                                    if (manageEngagementViewModel.SOWManagerEngagements != null)
                                    {
                                        manageEngagementViewModel.SOWManagerEngagements.Clear();
                                    }
                                    manageEngagementViewModel.LoadEngagementListData(false);
                                }
                            }
                            else
                            {
                                using (var manageEngagementViewModel = AppNavigationService.GetPageViewModel("SupplierManageEngagementList") as SupplierManageEngagementListPageViewModel)
                                {
                                    manageEngagementViewModel.LoadEngagementListData(false);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _goBackCommand = value; }
        }

        /// <summary>
        /// Public so it can be called again with flags. The callback order matters:
        /// LoadFooterButtons must run before LoadNMIOptionsData(0), which restores footer
        /// visibility from visibleFooterButtons. LoadMoreInfoData must run before the automatic
        /// navigation, which searches MoreInfoOptions. If both flags are set, Attachments opens
        /// first and the timesheet tab replaces it.
        /// </summary>
        public void LoadEngagementDetails(bool isFromEngChangeRequest = false, bool isFromCreateSowTimesheet = false)
        {
            // Stored before the request, so a call that omits the argument (such as the
            // constructor's) resets the flag to false.
            this.isFromEngChangeRequest = isFromEngChangeRequest;
            GetEngagementDetails((response) =>
            {
                IsBusy = false;
                LoadFooterButtons();
                LoadMoreInfoData();
                LoadNMIOptionsData(0);
                if (_needToPerformActionRequiredActionFromAttachmentTab)
                {
                    // FirstOrDefault gives null when the tab was not added for this user. The
                    // command then throws on the null tab, and that exception is caught and logged
                    // inside the command.
                    MoreInfoTab selectedTab = MoreInfoOptions.Where(item => item.TabID == (int)DetailNeedMoreInfoType.Attachments).FirstOrDefault();
                    NavigateToMoreInfoPageCommand.Execute(selectedTab);
                }
                if (isFromCreateSowTimesheet)
                {
                    MoreInfoTab selectedTab = MoreInfoOptions.Where(item => item.TabID == (int)DetailNeedMoreInfoType.SowTimesheet).FirstOrDefault();
                    NavigateToMoreInfoPageCommand.Execute(selectedTab);
                }
            });
        }

        /// <summary>
        /// Needs the loaded details, because the engagement name and ApprovedBudget.FieldValue come
        /// from SOWEngagementDetails; the IDs come from the constructor.
        /// </summary>
        private void ModifyEngagement()
        {
            AppNavigationService.NavigateTo(new ModifyEngagementPageViewModel(engagementID, clientID, SOWEngagementDetails.EngagementName, SOWEngagementDetails.ApprovedBudget.FieldValue));
        }

        /// <summary>
        /// A reason counts only if its Name is non-empty and its Value is not "0". Otherwise the
        /// message depends on the list: one message when reasons were offered but none chosen,
        /// another when the server gave no reasons at all.
        /// </summary>
        private void SubmitCloseReason()
        {
            if (!String.IsNullOrEmpty(SelectedCancelReason.Name) && SelectedCancelReason.Value != "0")
            {
                IsBusy = true;
                SubmitCloseEngagementRequest closeEngRequest = new SubmitCloseEngagementRequest();
                closeEngRequest.EngagementId = engagementID;
                // The request carries the reason's display Name, not its key;
                // NavigateToCloseEngagement put the server's dictionary value in Name and its key
                // in Value.
                closeEngRequest.CloseEngagementReason = SelectedCancelReason.Name;
                closeEngRequest.LoggedonUser = App.UserSession.LoggedonUser;
                ServiceCaller.CallHostService<SubmitCloseEngagementRequest, SubmitCloseEngagementResponse>((closeEngRequest), "SubmitCloseEngagementRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Two GoBack calls leave the close-reason page, which
                            // NavigateToCloseEngagement pushed on top of this page, and then this
                            // details page.
                            AppNavigationService.GoBack();
                            AppNavigationService.GoBack();
                            // Client users reload the manager engagement list after clearing it;
                            // other users reload the supplier list without clearing it.
                            // GoBackCommand uses the same split.
                            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                            {
                                using (var manageEngagementViewModel = AppNavigationService.GetPageViewModel("ManageEngagementList") as ManageEngagementListPageViewModel)
                                {
                                    if (manageEngagementViewModel.SOWManagerEngagements != null)
                                    {
                                        manageEngagementViewModel.SOWManagerEngagements.Clear();
                                    }
                                    manageEngagementViewModel.LoadEngagementListData(false);
                                }
                            }
                            else
                            {
                                using (var manageEngagementViewModel = AppNavigationService.GetPageViewModel("SupplierManageEngagementList") as SupplierManageEngagementListPageViewModel)
                                {
                                    manageEngagementViewModel.LoadEngagementListData(false);
                                }

                            }
                        }
                        else
                        {
                            // On failure, the response is handed to the dialog service and the
                            // user stays on the close-reason page.
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // Runs after success, failure or an exception, so the busy flag set before
                        // the call is always cleared.
                        IsBusy = false;
                    }
                });
            }
            else if (CancelReasonCollection.Count > 0)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Please_select_reason_for_engagement_closure"), string.Empty);
            }
            else
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("no_reason_for_engagement_closure"), string.Empty);
            }
        }

        /// <summary>
        /// Builds a new footer grid each call with one auto-height row. Branches are tried in
        /// order: modify and close rights, modify only (skipped when StatusID is 6), close only,
        /// review, then no footer. Every branch that shows a footer puts Cancel (go back) in column
        /// 0 and any action in column 1. Example: both rights, no matrix, and one of the two
        /// permission checks passes gives two 0.5* columns, with Cancel and More.
        /// </summary>
        private void LoadFooterButtons()
        {
            FooterButtonsContent = new Grid();
           FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            if (SOWEngagementDetails.HasModifyEngagementRights && SOWEngagementDetails.HasCloseEngagementRights)
            {

                // Here the Cancel button alone takes the full width only if the matrix denies both
                // change request and change status; denying just one still leaves the More sheet,
                // which then offers the other action.
                if (customPermissionMatrix != null && !customPermissionMatrix.EngPermissionMatrix.EngChangeRequest && !customPermissionMatrix.EngPermissionMatrix.EngChangeStatus)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                else
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                    // The More button, which opens the close/modify action sheet, is added only
                    // when at least one of those actions passes its permission check. The same
                    // checks, with the custom matrix's, decide the sheet's entries in
                    // LoadEngagementActionsBottomPopup.
                    if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecancelengagement", requisitionTypeID, (int)Module.Engagements, false)
                        || PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecreatechangerequest", requisitionTypeID, (int)Module.Engagements, false))
                    {
                        FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                        SetMoreButton(1);
                    }
                }
                SetCancelButton(0);
            }
            else if (SOWEngagementDetails.HasModifyEngagementRights && SOWEngagementDetails.StatusID != 6)
            {
                // Clients are limited by the matrix's change-request flag. Service providers are
                // limited instead by the engagement's AllowServiceProviderToModifyEngagement
                // setting and ignore the matrix.
                if (App.UserSession.LoggedonUser.UserType == (int)UserType.Client)
                {
                    if (customPermissionMatrix != null && !customPermissionMatrix.EngPermissionMatrix.EngChangeRequest)
                    {
                        FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    else
                    {
                        // If the permission check below fails, only this 0.3* column exists. A
                        // lone star column still fills the whole grid, so Cancel spans the footer.
                        FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                        if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecreatechangerequest", requisitionTypeID, (int)Module.Engagements, false))
                        {
                            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                            SetChangeRequestButton(1);
                        }
                    }
                }
                else
                {
                    // When the engagement does not allow service providers to modify it, no column
                    // is defined at all. Cancel then sits in the grid's single implicit column,
                    // which is full width.
                    if (SOWEngagementDetails.AllowServiceProviderToModifyEngagement)
                    {
                        FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                        if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecreatechangerequest", requisitionTypeID, (int)Module.Engagements, false))
                        {
                            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                            SetChangeRequestButton(1);
                        }
                    }
                }
                SetCancelButton(0);
            }
            else if (SOWEngagementDetails.HasCloseEngagementRights)
            {
                if (customPermissionMatrix != null && !customPermissionMatrix.EngPermissionMatrix.EngChangeStatus)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                else
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    // The close button appears for the cancel permission only while the engagement
                    // is Open, or for the close permission in any status.
                    if ((PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecancelengagement", requisitionTypeID, (int)Module.Engagements, false) && SOWEngagementDetails.StatusID == (int)EngagementStatusIDEnum.Open)
                        || PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecloseengagement", requisitionTypeID, (int)Module.Engagements, false))
                    {
                        FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                        SetCloseEngButton(1);
                    }
                }
                SetCancelButton(0);
            }
            else if (SOWEngagementDetails.HasEngagegementReview)
            {
                // Adding Cancel before the columns are defined is fine, because the column index
                // is only applied at layout.
                SetCancelButton(0);
                if (customPermissionMatrix != null && !customPermissionMatrix.EngPermissionMatrix.EngagementReview)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                else
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    SetReviewEngButton(1);
                }
            }
            else
            {
                // Stores the decision in the field as well, so switching back to the detail grid
                // through LoadNMIOptionsData(0) keeps the footer hidden.
                IsFooterButtonsVisible = visibleFooterButtons = false;
            }
        }

        /// <summary>
        /// Each Set*Button helper needs FooterButtonsContent to exist already, so it is only called
        /// from LoadFooterButtons. Each one creates a styled button bound to one of this view
        /// model's commands and places it in the given column. The style keys must exist in the
        /// application resources.
        /// </summary>
        private void SetCancelButton(int col)
        {
            var btnCancel = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                AutomationId = "EngagmentDetailsCancelButton",
                Command = GoBackCommand
            };
            Grid.SetColumn(btnCancel, col);
            FooterButtonsContent.Children.Add(btnCancel);
        }

        /// <summary>
        /// The More button opens the bottom action sheet, whose entries are decided again when it
        /// opens.
        /// </summary>
        private void SetMoreButton(int col)
        {
            var btnMore = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("More"),
                AutomationId = "EngagmentDetailsMoreButton",
                Command = BottomMoreTabsOpenCommand
            };
            Grid.SetColumn(btnMore, col);
            FooterButtonsContent.Children.Add(btnMore);
        }

        /// <summary>
        /// Labelled as modify, and it runs ModifyEngagementCommand directly instead of going
        /// through the bottom sheet.
        /// </summary>
        private void SetChangeRequestButton(int col)
        {
            var btnChangeRequest = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Modify_Engagement"),
                AutomationId = "EngagmentDetailsChangeRequestButton",
                Command = ModifyEngagementCommand
            };
            Grid.SetColumn(btnChangeRequest, col);
            FooterButtonsContent.Children.Add(btnChangeRequest);
        }

        /// <summary>
        /// Labelled with the cancel-engagement text but bound to CloseEngagementCommand, so it
        /// starts the same server close flow as the bottom sheet's cancel entry.
        /// </summary>
        private void SetCloseEngButton(int col)
        {
            var btnCloseEngagement = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Text = CultureUtility.GetResxNameByValue("Cancel_Engagement"),
                AutomationId = "EngagmentDetailsCloseEngagementButton",
                Command = CloseEngagementCommand
            };
            Grid.SetColumn(btnCloseEngagement, col);
            FooterButtonsContent.Children.Add(btnCloseEngagement);
        }

        private void SetReviewEngButton(int col)
        {
            var btnReviewEngagement = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Review_Engagement"),
                AutomationId = "EngagmentDetailsReviewEngagementButton",
                Command = ReviewEngagementCommand
            };
            Grid.SetColumn(btnReviewEngagement, col);
            FooterButtonsContent.Children.Add(btnReviewEngagement);
        }

        /// <summary>
        /// Builds the tabs for non-client users: three fixed tabs, then optional tabs driven only
        /// by visibility flags on the loaded details, with no permission checks, in a fixed order
        /// with managed projects last. Because the first tab becomes the default secondary tab,
        /// service providers start on Custom Fields.
        /// </summary>
        private void LoadMoreInfoDataForServiceProvider()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
            {
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Custom_Fields"), TabID = (int)DetailNeedMoreInfoType.CustomFields},
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Spend_Summary"), TabID = (int)DetailNeedMoreInfoType.SpendSummary },
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Service_Provider_Contacts"), TabID = (int)DetailNeedMoreInfoType.ServiceProvider },
            };

            if (SOWEngagementDetails.IsEngagementAttachmentsTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = (int)DetailNeedMoreInfoType.Attachments });
            }
            if (SOWEngagementDetails.IsEngagementApprovalsTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Approvals"), TabID = (int)DetailNeedMoreInfoType.ApprovalHistory });
            }
            if (SOWEngagementDetails.IsChangeRequestDocumentTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Change_Request"), TabID = (int)DetailNeedMoreInfoType.ChangeRequest });
            }
            if (SOWEngagementDetails.IsEngagementNotesTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = (int)DetailNeedMoreInfoType.NoteGrid });
            }
            if (SOWEngagementDetails.IsEngagementMilestonesTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Milestones"), TabID = (int)DetailNeedMoreInfoType.Milestones });
            }
            if (SOWEngagementDetails.IsEngagementOwnersTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Engagement_Owners"), TabID = (int)DetailNeedMoreInfoType.EngagementOwners });
            }
            if (SOWEngagementDetails.IsEngagementWorkerTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("workers"), TabID = (int)DetailNeedMoreInfoType.Workers });
            }
            if (SOWEngagementDetails.IsEngagementTimesheetTabVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("COM_TIMESHEET"), TabID = (int)DetailNeedMoreInfoType.SowTimesheet });
            }
            if (SOWEngagementDetails.IsEngagementServiceInvoiceVisible)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Service_Invoice"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoice });
            }
            if (SOWEngagementDetails.ManagedProject != null && SOWEngagementDetails.ManagedProject.ShowManagedProject)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"), TabID = (int)DetailNeedMoreInfoType.MangedProject });
                
            }
            // Keeps the previously selected tab across rebuilds, but it keeps the old MoreInfoTab
            // object rather than its counterpart in the new collection. Only its ID and caption
            // are used afterwards.
            if(currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                // With no tabs, secondaryTab is null and the caption is empty; SecondaryTabCommand
                // then does nothing.
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }

        /// <summary>
        /// Client tabs: four fixed tabs, Attachments when its permission check passes, and a
        /// further set only while the status is CloseToNewHiring or Active; managed projects are
        /// added in any status. Example: Active, every check passing, worker flag on, track-code,
        /// timesheet and invoice flags off, and no managed project gives 11 tabs in this order:
        /// Spend Summary, Custom Fields, Approvals, Change Request, Attachments, History, Notes,
        /// Milestones, Owners, Workers, Service Provider Contacts.
        /// </summary>
        private void LoadMoreInfoData()
        {
            if (App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Client)
            {
                LoadMoreInfoDataForServiceProvider();
                return;
            }
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>()
            {
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Spend_Summary"), TabID = (int)DetailNeedMoreInfoType.SpendSummary },
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Custom_Fields"), TabID = (int)DetailNeedMoreInfoType.CustomFields},
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Approvals"), TabID = (int)DetailNeedMoreInfoType.ApprovalHistory },
                new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Change_Request"), TabID = (int)DetailNeedMoreInfoType.ChangeRequest },
            };
            if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictattachment", requisitionTypeID, (int)Module.Engagements, false))
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = (int)DetailNeedMoreInfoType.Attachments });
            }

            if (SOWEngagementDetails.StatusID == (int)EngagementStatusIDEnum.CloseToNewHiring || SOWEngagementDetails.StatusID == (int)EngagementStatusIDEnum.Active)
            {
                // Track codes need both the server-side visibility flag and the permission check;
                // Workers and Service Invoice below follow the same rule, while Timesheet needs
                // only its flag.
                if (SOWEngagementDetails.IsEngagementTrackCodeTabVisible && PermissionCheck.HasPermission("evvalor.com/vms/engagement/restricttrackcodes", requisitionTypeID, (int)Module.Engagements, false))
                {
                    MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Track_Codes"), TabID = (int)DetailNeedMoreInfoType.TrackCodes });
                }
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("History"), TabID = (int)DetailNeedMoreInfoType.History });
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = (int)DetailNeedMoreInfoType.NoteGrid });
                if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictmilestone", requisitionTypeID, (int)Module.Engagements, false))
                {
                    MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Milestones"), TabID = (int)DetailNeedMoreInfoType.Milestones });
                }
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Engagement_Owners"), TabID = (int)DetailNeedMoreInfoType.EngagementOwners });
                if (SOWEngagementDetails.IsEngagementWorkerTabVisible && PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictworkers", requisitionTypeID, (int)Module.Engagements, false))
                {
                    MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("workers"), TabID = (int)DetailNeedMoreInfoType.Workers });
                }
                if (SOWEngagementDetails.IsEngagementTimesheetTabVisible)
                {
                    MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("COM_TIMESHEET"), TabID = (int)DetailNeedMoreInfoType.SowTimesheet });
                }
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Service_Provider_Contacts"), TabID = (int)DetailNeedMoreInfoType.ServiceProvider });
                if (SOWEngagementDetails.IsEngagementServiceInvoiceVisible && PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictserviceinvoice", requisitionTypeID, (int)Module.Engagements, false))
                {
                    MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Service_Invoice"), TabID = (int)DetailNeedMoreInfoType.ServiceInvoice });
                }
            }
            if (SOWEngagementDetails.ManagedProject != null && SOWEngagementDetails.ManagedProject.ShowManagedProject)
            {
                MoreInfoOptions.Add(new MoreInfoTab { TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"), TabID = (int)DetailNeedMoreInfoType.MangedProject });
            }

            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                // Clients default to Spend Summary, because it is always the first entry for them.
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }
        /// <summary>
        /// Maps a tab ID to content. Every call hides the footer and clears IsBusy first, and only
        /// the detail grid shows the footer again. Each case creates a new child view model, so
        /// going back to a tab reloads its data. Unknown IDs change nothing except hiding the
        /// footer.
        /// </summary>
        public void LoadNMIOptionsData(int nmiOption)
        {
            IsFooterButtonsVisible = false;
            IsBusy = false;
            switch ((DetailNeedMoreInfoType)nmiOption)
            {
                case DetailNeedMoreInfoType.DetailGrid:
                    // The detail grid reuses the inherited EngagementDetailsContentScrollview
                    // instead of creating a new view.
                    DetailContentView.Content = EngagementDetailsContentScrollview;
                    IsFooterButtonsVisible = visibleFooterButtons;
                    break;
                case DetailNeedMoreInfoType.CustomFields:
                    // Custom fields are fetched by an inherited method instead of a child view
                    // model.
                    GetEngagementCustomFields();                    
                    break;
                case DetailNeedMoreInfoType.Attachments:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementAttachmentsPageViewModel(SOWEngagementDetails.EngagementID, requisitionTypeID, 0));
                    break;
                case DetailNeedMoreInfoType.TrackCodes:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementTrackCodePageViewModel(SOWEngagementDetails.EngagementID, clientID));
                    break;
                case DetailNeedMoreInfoType.NoteGrid:
                    // The notes view gets its context through the app-wide
                    // App.ApplicationDataViewModel rather than a constructor argument, so that
                    // global is assigned before the view model is created. A null
                    // RequisitionTypeID field gives 0, a null FieldValue also converts to 0, and
                    // non-numeric text throws FormatException.
                    App.ApplicationDataViewModel = new Note()
                    {
                        ObjectID = (int)ObjectType.SOWEngagement,                        
                        PKID = SOWEngagementDetails.EngagementID,
                        RequisitionTypeID = SOWEngagementDetails.RequisitionTypeID != null ? Convert.ToInt32(SOWEngagementDetails.RequisitionTypeID.FieldValue) : 0,
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        IsPIReq = false,
                        ObjectStatusID = SOWEngagementDetails.StatusID,
                        NotesTitle = CultureUtility.GetResxNameByValue("Engagement") + " " + CultureUtility.GetResxNameByValue("Notes"),
                        ShowAddNoteButton = true
                    };
                    DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());

                    break;
                case DetailNeedMoreInfoType.ServiceProvider:
                    // Guards against both a null details object and a null RequisitionTypeID
                    // field, and uses "0" for a null FieldValue, so the requisition type sent
                    // falls back to 0.
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementServiceProviderContactsPageViewModel(engagementID, clientID, SOWEngagementDetails != null && SOWEngagementDetails.RequisitionTypeID != null ? Convert.ToInt32(SOWEngagementDetails.RequisitionTypeID.FieldValue ?? "0") : 0));
                    break;
                case DetailNeedMoreInfoType.MangedProject:
                    // Copies the managed project into the inherited property, then creates the
                    // view with this view model, so the managed project page can read that
                    // property.
                    ManagedProject = SOWEngagementDetails.ManagedProject;
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new ManagedProjectPageViewModel());
                    break;
                case DetailNeedMoreInfoType.SpendSummary:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementSpendSummaryPageViewModel(SOWEngagementDetails.EngagementID, clientID));
                    break;
                case DetailNeedMoreInfoType.ApprovalHistory:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementApproveHistoryPageViewModel(SOWEngagementDetails.EngagementID, clientID));
                    break;
                case DetailNeedMoreInfoType.ChangeRequest:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementChangeRequestListPageViewModel(SOWEngagementDetails.EngagementID));
                    break;
                case DetailNeedMoreInfoType.History:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementHistoryPageViewModel(SOWEngagementDetails.EngagementID));
                    break;
                case DetailNeedMoreInfoType.Milestones:
                    // Like notes, milestones rely on App.ApplicationDataViewModel, which here
                    // holds the whole engagement details object.
                    App.ApplicationDataViewModel = SOWEngagementDetails;
                    DetailContentView.Content = AppNavigationService.GetContentView(new MilestoneLineItemListPageViewModel(SOWEngagementDetails.EngagementID, clientID, false, requisitionTypeID));
                    break;
                case DetailNeedMoreInfoType.EngagementOwners:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementOwnersPageViewModel(SOWEngagementDetails.EngagementID, division));
                    break;
                case DetailNeedMoreInfoType.Workers:
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementWorkerPageViewModel(SOWEngagementDetails.EngagementID, clientID, requisitionTypeID));
                    break;
                case DetailNeedMoreInfoType.ServiceInvoice:
                    // Navigates to a separate page instead of setting DetailContentView.Content,
                    // which keeps its previous content. The tab commands clear currentTab after
                    // this case.
                    AppNavigationService.NavigateTo(new ViewServiceInvoicePageViewModel(SOWEngagementDetails.EngagementID, clientID, SOWEngagementDetails.CustomerManager, division, 
                        SOWEngagementDetails.EngagementName.FieldValue, (SOWEngagementDetails != null && SOWEngagementDetails.RequisitionTypeID != null ? Convert.ToInt32(SOWEngagementDetails.RequisitionTypeID.FieldValue ?? "0") : 0)));
                    break;
                case DetailNeedMoreInfoType.SowTimesheet:
                    // The null-conditional gives the timesheet list a null name when the details
                    // carry no engagement name field.
                    DetailContentView.Content = AppNavigationService.GetContentView(new SowTimesheetListPageViewModel(true, SOWEngagementDetails.EngagementID) { EngagementName = SOWEngagementDetails.EngagementName?.FieldValue });
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Each entry needs its permission check to pass and the custom matrix to be absent or
        /// allow the action. Example: a matrix with change status off and change request on, and
        /// both checks passing, leaves only Modify. Entry IDs reuse DetailNeedMoreInfoType values
        /// so that PerformEngagementAction can switch on them.
        /// </summary>
        private void LoadEngagementActionsBottomPopup()
        {
            BottomMoreInfoOptions.Clear();
            if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecancelengagement", requisitionTypeID, (int)Module.Engagements, false)
                && (customPermissionMatrix == null || customPermissionMatrix.EngPermissionMatrix.EngChangeStatus))
            {
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = CultureUtility.GetResxNameByValue("Cancel_Engagement"), ID = (int)DetailNeedMoreInfoType.CancelEngagement });
            }
            if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/hidecreatechangerequest", requisitionTypeID, (int)Module.Engagements, false)
                && (customPermissionMatrix == null || customPermissionMatrix.EngPermissionMatrix.EngChangeRequest))
            {
                BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = CultureUtility.GetResxNameByValue("Modify_Engagement"), ID = (int)DetailNeedMoreInfoType.ModifyEngagement });
            }
        }

        /// <summary>
        /// Any ID other than cancel or modify is ignored.
        /// </summary>
        private void PerformEngagementAction(int action)
        {
            switch ((DetailNeedMoreInfoType)action)
            {
                case DetailNeedMoreInfoType.CancelEngagement:
                    CloseEngagement();
                    break;
                case DetailNeedMoreInfoType.ModifyEngagement:
                    ModifyEngagement();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// First step of closing: it sends the engagement's current status to the host service. If
        /// the server reports a submit, the flow goes straight to the reason page; if not,
        /// ConfirmCloseResult asks the user first; a failed result is shown as a message.
        /// </summary>
        private void CloseEngagement()
        {
            IsBusy = true;
            string errorCode = string.Empty;
            if (string.IsNullOrEmpty(errorCode))
            {
                CloseEngagementRequest closeEngagementRequest = new CloseEngagementRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientId = clientID,
                    EngagementId = engagementID,
                    EngagementStatusID = SOWEngagementDetails.StatusID
                };                

                // The finally block clears IsBusy when this callback returns. ConfirmCloseResult
                // is async void, so its dialog may still be open after the busy flag has been
                // cleared.
                ServiceCaller.CallHostService<CloseEngagementRequest, CloseEngagementResponse>(closeEngagementRequest, "CloseEngagementRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            if(!response.IsSubmit)
                                ConfirmCloseResult(response);
                            else
                                NavigateToCloseEngagement(response);
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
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
            else
            {
                DialogService.ShowError(errorCode, "");
            }
        }       

        /// <summary>
        /// Uses RemainingAmountMessage when it is non-empty, and the close label otherwise. A
        /// pending invoice shows a single OK button and ends the flow there. Otherwise OK continues
        /// to the reason page and Cancel stops.
        /// </summary>
        private async void ConfirmCloseResult(CloseEngagementResponse response)
        {
            var _msg = !string.IsNullOrEmpty(response.RemainingAmountMessage) ? response.RemainingAmountMessage : response.CloseEngagementMessageLable;
            if (response.IsPendingInvoiceExist)
            {
                await DialogService.ShowSingleButtonConfirmationMessage(_msg, string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), null);

            }
            else
            {
                await DialogService.ConfirmDailog(_msg, string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (re) =>
                {
                    if (re)
                    {
                        NavigateToCloseEngagement(response);
                    }
                });
            }
        }

        /// <summary>
        /// Rebuilds the reason list from the server's key/value pairs, with the value as Name and
        /// the key as Value. It sets the no-records flag, the name, the message and the title, then
        /// opens the close-reason page with this view model, so SubmitCommand and
        /// ChooseReasonCommand run here. A null reason list throws inside the loop; the exception
        /// is logged and no navigation happens.
        /// </summary>
        private void NavigateToCloseEngagement(CloseEngagementResponse response)
        {
            try
            {
                CancelReasonCollection.Clear();
                foreach (var item in response.StatusChangeReasonList)
                {
                    CancelReasonCollection.Add(new DropDownItem()
                    {
                        Name = item.Value,
                        Value = item.Key
                    });
                }
                // An empty reason list still opens the page, now showing the no-records state;
                // submitting from it then shows the no-reason message.
                if (CancelReasonCollection.Any())
                {
                    IsVisibleNoRecords = false;
                }
                else
                {
                    IsVisibleNoRecords = true;
                }
                EngagementName =  SOWEngagementDetails.EngagementName;
                CloseEngagementMessageLable = response.CloseEngagementMessageLable;
                TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                AppNavigationService.NavigateTo(this, new CloseEngagementPageViewModel());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
    }
}
