/*
 * Drives the detail page for one statement-of-work requisition. It loads the requisition header,
 * builds a label grid and footer buttons from it, and swaps the detail area between that grid and
 * other views chosen from a tab list. The constructor starts the header request and shows the
 * grid's scroll view at once; that same scroll view instance is filled when the reply arrives, and
 * the tab list is built then as well, while the footer buttons are built only after a successful
 * reply. Approve sends one request and shows a result popup. Decline first fetches reasons; when
 * reasons exist, a popup lets each requisition get a reason from a selection page before the
 * decline request goes out. Every service call here sets and clears IsBusy, and each command
 * property's can-execute check returns false while IsBusy is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

using CalbeNex.Common.Enums;
using Enums = CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using System.Linq;

namespace CalbeNex.ViewModels
{
    /// <seealso cref="CalbeNex.ViewModels.BaseDetailViewModel" />
    public class SowRequisitionDetailPageViewModel : BaseDetailViewModel
    {
        #region Private Fields

        /// <summary>
        /// The tab last opened from the More list. NavigateToMoreInfoPageCommand compares against
        /// it to skip reloading the tab already shown, and LoadMoreInfoData keeps it as the
        /// secondary tab when the tab list is rebuilt.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Fallback tab for SecondaryTabCommand when no tab has been opened yet; LoadMoreInfoData
        /// sets it to currentTab, or to the first tab in the list. It stays null until the header
        /// reply has been handled.
        /// </summary>
        private MoreInfoTab secondaryTab;
        /// <summary>
        /// Set to true by CallApprovePopup as soon as the service reply lists any succeeded or
        /// failed requisition; CloseActionPopupCommand reads it to decide whether to leave this
        /// page and reload the list. It is only ever set to true in this class.
        /// </summary>
        private bool isBackToList;

        /// <summary>
        /// Backing field for CustomFieldsVM, created on first read and then reused for every
        /// custom-field load.
        /// </summary>
        private UDFListPageViewModel _customFieldsVM;
        private string _division;
        private string _primaryManager;
        /// <summary>
        /// The list item passed to the constructor; every service request on this page takes its
        /// ReqID and RequisitionTypeID from it.
        /// </summary>
        private RequisitionInfo _selectedSowRequisitionItem;
        private string _requisitionName;
        /// <summary>
        /// Holds the header reply once GetRequisitionDetails succeeds; read by the grid builder and
        /// by the Notes tab.
        /// </summary>
        private SowRequisitionHeaderResponse _sowRequisitionHeaderDetails;
        private Grid _footerButtonsContent;

        private Grid _sowReqDetailsGrid;
        private StackLayout _sowReqDetailsStackLayout;
        private ContentView _sowReqDetailsContent;
        /// <summary>
        /// Created eagerly, so the popup code can assign Content without a null check; closing a
        /// popup puts an empty ContentView here instead of null.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        /// <summary>
        /// Backing field for CancelNote, the note copied from the decline reasons and checked
        /// before a decline is sent.
        /// </summary>
        private string _cancelnote;
        private ScrollView _sowReqDetailsContentScrollview;
        private DeclineReason _selectedDeclineItem;
        /// <summary>
        /// Backing field for the requisitions currently being approved or declined.
        /// </summary>
        private ObservableCollection<ApproveOrDeclineSOWRequisition> _selectedApproveOrDeclineSOWReq;

        #endregion

        #region Command

        /// <summary>
        /// Each command field below is filled on the first read of its property and then returned
        /// unchanged, unless a caller replaces it through the setter.
        /// </summary>
        private ICommand _navigateToMoreInfoPageCommand;
        private ICommand _primaryTabCommand;
        private ICommand _secondaryTabCommand;
        private ICommand _moreTabsCloseCommand;
        private ICommand _moreTabsOpenCommand;
        private ICommand _openDeclinePopupCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _declineCommand;
        private ICommand _approveCommand;
        private ICommand _declineProcessCommand;
        private ICommand _declineReasonTappedCommand;
        private ICommand _selectedItemCommand;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SowRequisitionDetailPageViewModel"/> class.
        /// </summary>
        /// <param name="requisitionInfo">The requisition information.</param>
        public SowRequisitionDetailPageViewModel(RequisitionInfo requisitionInfo)
        {
            // Any exception in these steps, such as a null requisitionInfo reaching
            // GetRequisitionDetails, is logged, and the view model is left only partly set up.
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Statement_of_Work");
                // The item must be stored before GetRequisitionDetails runs, because that method
                // and the request it builds read every value from SelectedSowRequisitionItem.
                SelectedSowRequisitionItem = requisitionInfo;
                IsFooterButtonsVisible = true;
                IsBottomMoreInfoPopupVisible = false;
                // Called before LoadNMIOptionsData: that call places the lazily created scroll
                // view into DetailContentView right away, and LoadSOWReqDetailsGrid later fills
                // the same scroll view instance once the header reply arrives.
                GetRequisitionDetails();
                LoadNMIOptionsData((int)DetailNeedMoreInfoType.DetailGrid);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Public Properties


        public UDFListPageViewModel CustomFieldsVM
        {
            // Created on first read and kept, so each custom-field reply only replaces the
            // collection and flags on the same instance.
            get => _customFieldsVM ?? (_customFieldsVM = new UDFListPageViewModel());
            set => SetProperty(ref _customFieldsVM, value);
        }
        /// <summary>
        /// Gets or sets the division.
        /// </summary>
        /// <value>
        /// The division.
        /// </value>
        public string Division
        {
            get => _division;
            set => SetProperty(ref _division, value);
        }

        /// <summary>
        /// Gets or sets the primary manager.
        /// </summary>
        /// <value>
        /// The primary manager.
        /// </value>
        public string PrimaryManager
        {
            get => _primaryManager;
            set => SetProperty(ref _primaryManager, value);
        }

        /// <summary>
        /// Gets or sets the selected SOW requisition item.
        /// </summary>
        /// <value>
        /// The selected SOW requisition item.
        /// </value>
        public RequisitionInfo SelectedSowRequisitionItem
        {
            get => _selectedSowRequisitionItem;
            set => SetProperty(ref _selectedSowRequisitionItem, value);
        }

        /// <summary>
        /// Gets or sets the name of the requisition.
        /// </summary>
        /// <value>
        /// The name of the requisition.
        /// </value>
        public string RequisitionName
        {
            get => _requisitionName;
            set => SetProperty(ref _requisitionName, value);
        }

        /// <summary>
        /// Gets or sets the SOW requisition header details.
        /// </summary>
        /// <value>
        /// The sow requisition header details.
        /// </value>
        public SowRequisitionHeaderResponse SowRequisitionHeaderDetails
        {
            // Returns an empty header object until the service reply is stored, so the grid
            // builder and the Notes tab can read its fields without a null check.
            get => _sowRequisitionHeaderDetails ?? (_sowRequisitionHeaderDetails = new SowRequisitionHeaderResponse());
            set => SetProperty(ref _sowRequisitionHeaderDetails, value);
        }

        /// <summary>
        /// Gets or sets the footer buttons content.
        /// </summary>
        /// <value>
        /// The footer buttons content.
        /// </value>
        public Grid FooterButtonsContent
        {
            // An empty grid until LoadFooterButton replaces it with the Cancel, Decline and
            // Approve buttons.
            get => _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            set => SetProperty(ref _footerButtonsContent, value);
        }

        /// <summary>
        /// Gets or sets the SOW requisition details grid.
        /// </summary>
        /// <value>
        /// The SOW requisition details grid.
        /// </value>
        public Grid SOWReqDetailsGrid
        {
            get => _sowReqDetailsGrid;
            set => SetProperty(ref _sowReqDetailsGrid, value);
        }

        /// <summary>
        /// Gets or sets the SOW requisition details stack layout.
        /// </summary>
        /// <value>
        /// The SOW requisition details stack layout.
        /// </value>
        public StackLayout SOWReqDetailsStackLayout
        {
            get => _sowReqDetailsStackLayout;
            set => SetProperty(ref _sowReqDetailsStackLayout, value);
        }

        /// <summary>
        /// Gets or sets the SOW requisition details content.
        /// </summary>
        /// <value>
        /// The SOW requisition details content.
        /// </value>
        public ContentView SOWReqDetailsContent
        {
            get => _sowReqDetailsContent;
            set => SetProperty(ref _sowReqDetailsContent, value);
        }

        /// <summary>
        /// After DeclineProcessCommand runs, this holds the note of the last decline reason that
        /// matched an order; CallApproveDeclineServices refuses a decline while it is empty and
        /// decline reasons were loaded.
        /// </summary>
        public string CancelNote
        {
            get => _cancelnote;
            set => SetProperty(ref _cancelnote, value);
        }
        /// <summary>
        /// Host view for whichever popup is shown: the decline-reason popup from CallDeclineProcess
        /// or the result popup from CallApprovePopup.
        /// </summary>
        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set => SetProperty(ref _approvePopOverConentview, value);
        }

        /// <summary>
        /// Gets or sets the SOW requisition details content scrollview.
        /// </summary>
        /// <value>
        /// The SOW requisition details content scrollview.
        /// </value>
        public ScrollView SOWReqDetailsContentScrollview
        {
            // Created on first read; this is the instance that the DetailGrid tab shows and that
            // LoadSOWReqDetailsGrid fills.
            get => _sowReqDetailsContentScrollview ?? (_sowReqDetailsContentScrollview = new ScrollView());
            set
            {
                // A null assignment is ignored, so the scroll view already placed in
                // DetailContentView is never dropped.
                if (value != null)
                {
                    SetProperty(ref _sowReqDetailsContentScrollview, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected decline item.
        /// </summary>
        /// <value>
        /// The selected decline item.
        /// </value>
        public DeclineReason SelectedDeclineItem
        {
            // Created on first read, so SelectedItemCommand can write ReasonID and ReasonText even
            // before any reason row has been tapped.
            get => _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
            set
            {
                // A null assignment is ignored; a tap whose parameter is not a DeclineReason
                // therefore keeps the previous selection.
                if (value != null)
                {
                    SetProperty(ref _selectedDeclineItem, value);
                }
            }
        }
        public ObservableCollection<ApproveOrDeclineSOWRequisition> SelectedApproveOrDeclineSOWReq
        {
            // Built on first read. From this page it holds one entry at most, added by
            // ApproveOrDeclineSOWRequisition, and it is cleared at the start of each action and
            // when the popup closes.
            get => _selectedApproveOrDeclineSOWReq ?? (_selectedApproveOrDeclineSOWReq = new ObservableCollection<ApproveOrDeclineSOWRequisition>());
            set => SetProperty(ref _selectedApproveOrDeclineSOWReq, value);
        }
        #endregion

        #region Public Commands

        /// <summary>
        /// Gets or sets the navigate to more information page command.
        /// </summary>
        /// <value>
        /// The navigate to more information page command.
        /// </value>
        public ICommand NavigateToMoreInfoPageCommand
        {
            // Runs when a tab is picked from the More list; the parameter is the MoreInfoTab that
            // was tapped.
            get => _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>(
                        selectedTab =>
                        {
                            try
                            {
                                // The view is loaded only on the first pick or when the tab
                                // differs from currentTab; picking the open tab again only closes
                                // the list.
                                if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                                {
                                    LoadNMIOptionsData(selectedTab.TabID);
                                    // Remembered so SecondaryTabCommand can return to this tab and
                                    // LoadMoreInfoData keeps it when the tabs are rebuilt.
                                    currentTab = selectedTab;
                                    SecondaryCaption = selectedTab.TabCaption;
                                    SecondaryClicked = true;
                                }
                                // The More list closes whether or not a new view was loaded.
                                IsMoreInfoPopupVisible = false;
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _navigateToMoreInfoPageCommand = value;
        }
        /// <summary>
        /// Gets or sets the primary tab command.
        /// </summary>
        /// <value>
        /// The primary tab command.
        /// </value>
        public ICommand PrimaryTabCommand
        {
            get => _primaryTabCommand ?? (_primaryTabCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // Switching back to the grid also clears SecondaryClicked inside
                                // the DetailGrid case.
                                LoadNMIOptionsData((int)DetailNeedMoreInfoType.DetailGrid);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _primaryTabCommand = value;
        }

        /// <summary>
        /// Gets or sets the secondary tab command.
        /// </summary>
        /// <value>
        /// The secondary tab command.
        /// </value>
        public ICommand SecondaryTabCommand
        {
            get => _secondaryTabCommand ?? (_secondaryTabCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // Before any tab is picked, the secondary tab set by
                                // LoadMoreInfoData is used and adopted as the current tab. Before
                                // the header reply both are null, and the command does nothing.
                                if (currentTab == null)
                                {
                                    currentTab = secondaryTab;
                                }
                                // A zero or negative TabID is not loaded, so no view is swapped in
                                // for a tab without a positive ID.
                                if (currentTab != null && currentTab.TabID > 0)
                                {
                                    LoadNMIOptionsData(currentTab.TabID);
                                    SecondaryClicked = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));

            set => _secondaryTabCommand = value;
        }

        /// <summary>
        /// Gets or sets the more tabs close command.
        /// </summary>
        /// <value>
        /// The more tabs close command.
        /// </value>
        public ICommand MoreTabsCloseCommand
        {
            // Only hides the More list; the view in the detail area stays as it is.
            get => _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command(
                        obj => { IsMoreInfoPopupVisible = false; },
                        _ => !IsBusy));
            set => _moreTabsCloseCommand = value;
        }

        /// <summary>
        /// Gets or sets the more tabs open command.
        /// </summary>
        /// <value>
        /// The more tabs open command.
        /// </value>
        public ICommand MoreTabsOpenCommand
        {
            // Only shows the More list; the tabs it lists come from LoadMoreInfoData.
            get => _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command(
                        obj => { IsMoreInfoPopupVisible = true; },
                        _ => !IsBusy));
            set => _moreTabsOpenCommand = value;
        }

        /// <summary>
        /// Gets or sets the open decline popup command.
        /// </summary>
        /// <value>
        /// The open decline popup command.
        /// </value>
        public ICommand OpenDeclinePopupCommand
        {
            get => _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // Runs the decline-reason fetch again, which rebuilds the reason
                                // list and, when reasons exist, the decline popup.
                                GetDeclineReason();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _openDeclinePopupCommand = value;
        }

        /// <summary>
        /// Gets or sets the close action popup command.
        /// </summary>
        /// <value>
        /// The close action popup command.
        /// </value>
        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // The popup is hidden, the selection is cleared and the host is
                                // emptied first, so a later action starts from an empty list and a
                                // blank popup.
                                IsApprovePopupVisible = false;
                                SelectedApproveOrDeclineSOWReq.Clear();
                                ApprovePopOverConentview.Content = new ContentView();
                                // Only after a result popup that listed outcomes does closing
                                // leave this page and refresh the list.
                                if (isBackToList)
                                {
                                    // Navigation back happens before the list page's view model is
                                    // looked up, then it is flagged and asked to reload with
                                    // false.
                                    AppNavigationService.GoBack();
                                    ApproveSOWRequisitionListPageViewModel SOWRequisitionListPageViewModel = AppNavigationService.GetCurrentPage("approvesowrequisition").BindingContext as ApproveSOWRequisitionListPageViewModel;
                                    SOWRequisitionListPageViewModel.IsFromFilter = true;
                                    SOWRequisitionListPageViewModel.IsReloadRequired = true;
                                    SOWRequisitionListPageViewModel.LoadApproveSOWRequisition(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _closeActionPopupCommand = value;
        }

        /// <summary>
        /// Gets or sets the decline command.
        /// </summary>
        /// <value>
        /// The decline command.
        /// </value>
        public ICommand DeclineCommand
        {
            get => _declineCommand ?? (_declineCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // The decline button starts the decline flow, which fetches
                                // reasons before anything is sent.
                                ApproveOrDeclineSOWRequisition((int)Enums.ApprovalActionType.Decline);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _declineCommand = value;
        }
        /// <summary>
        /// Gets or sets the approve command.
        /// </summary>
        /// <value>
        /// The approve command.
        /// </value>
        public ICommand ApproveCommand
        {
            get => _approveCommand ?? (_approveCommand = new Command(
                        obj =>
                        {
                            try
                            {
                                // The approve button sends the approval right away and shows the
                                // result popup.
                                ApproveOrDeclineSOWRequisition((int)Enums.ApprovalActionType.Approve);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                        _ => !IsBusy));
            set => _approveCommand = value;
        }

        /// <summary>
        /// Gets or sets the decline process command.
        /// </summary>
        /// <value>
        /// The decline process command.
        /// </value>
        public ICommand DeclineProcessCommand
        {
            get => _declineProcessCommand ?? (_declineProcessCommand = new Command(
                 obj =>
                 {
                     try
                     {
                         // Only entries marked Decline are sent; with the single entry this page
                         // builds, the list has one item or none.
                         List<ApproveOrDeclineSOWRequisition> approveDeclineOrders = SelectedApproveOrDeclineSOWReq.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
                         // Each decline reason is matched to its order through PkID, which
                         // CallDeclineProcess set to the RequisitionID. For example, the reason
                         // with PkID 42 copies its ReasonID and Note onto the order with
                         // RequisitionID 42.
                         foreach (DeclineReason DeclineItem in DeclineReasons)
                         {
                             foreach (ApproveOrDeclineSOWRequisition order in approveDeclineOrders)
                             {
                                 if (order.RequisitionID == DeclineItem.PkID)
                                 {
                                     order.DeclineReasonID = DeclineItem.ReasonID;
                                     order.Note = DeclineItem.Note;
                                     // CancelNote ends as the note of the last reason that
                                     // matched, in DeclineReasons order; if that note is empty,
                                     // the validation in CallApproveDeclineServices stops the
                                     // request.
                                     CancelNote = DeclineItem.Note;
                                 }
                             }
                         }
                         // The callback clears IsBusy before the result popup is built;
                         // CallApproveDeclineServices clears it again in its finally block.
                         CallApproveDeclineServices(approveDeclineOrders, (int)Enums.ApprovalActionType.Decline, result =>
                         {
                             IsBusy = false;
                             CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                         });
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex);
                     }
                 },
                 _ => !IsBusy));
            set => _declineProcessCommand = value;
        }

        /// <summary>
        /// Gets or sets the decline reason tapped command.
        /// </summary>
        /// <value>
        /// The decline reason tapped command.
        /// </value>
        public ICommand DeclineReasonTappedCommand
        {
            get => _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<object>(
                obj =>
                {
                    try
                    {
                        // The tapped row's DeclineReason object is kept, so SelectedItemCommand
                        // later writes the chosen reason straight into the same row shown by the
                        // decline popup.
                        SelectedDeclineItem = obj as DeclineReason;
                        // The selection page lists the reasons loaded by GetDeclineReason;
                        // TitleName becomes its heading.
                        SelectionList = CancelReasons.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                        // This view model is passed as the selection page's binding context, so
                        // the page's choice comes back through SelectedItem and
                        // SelectedItemCommand.
                        AppNavigationService.NavigateTo<SowRequisitionDetailPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                _ => !IsBusy));
            set => _declineReasonTappedCommand = value;
        }

        /// <summary>
        /// Gets or sets the selected item command.
        /// </summary>
        /// <value>
        /// The selected item command.
        /// </value>
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command(
                obj =>
                {
                    try
                    {
                        // A selection that is not a DropDownItem yields null here through the as
                        // cast.
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        // The DropDownItem Value holds the reason value from the service,
                        // converted to the integer ReasonID that DeclineProcessCommand copies onto
                        // the order.
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;

                        // Returns from the selection page to the decline popup, which still shows
                        // the updated reason row.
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


        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the decline reason.
        /// </summary>
        private void GetDeclineReason()
        {
            try
            {
                // Set before the request; the finally block in the reply handler clears it again.
                IsBusy = true;

                var request = new SOWRequisitionDeclineReasonsRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<SOWRequisitionDeclineReasonsRequest, SOWRequisitionDeclineReasonsResponse>
                (request, "GetSOWRequisitionDeclineReasonsRequest",
                    response =>
                    {
                        try
                        {

                            // With reasons, the user must choose one per requisition through the
                            // popup; without any, the decline is sent at once with no reason.
                            if (response.DeclineReasons.Any())
                            {
                                // The list is rebuilt on every fetch, so reasons from an earlier
                                // open do not pile up. Each service reason becomes a DropDownItem,
                                // with Text as its Name and its Value kept as is.
                                CancelReasons = new List<DropDownItem>();
                                foreach (var item in response.DeclineReasons)
                                {
                                    CancelReasons.Add(new DropDownItem()
                                    {
                                        Name = item.Text,
                                        Value = item.Value
                                    });
                                }
                                // Builds and shows the decline popup; the request itself is sent
                                // later by DeclineProcessCommand.
                                CallDeclineProcess();
                            }
                            else
                            {
                                // No reasons were returned, so the declined entries are sent
                                // directly and the result popup opens without a reason being
                                // chosen.
                                List<ApproveOrDeclineSOWRequisition> approveDeclineSOWReq = SelectedApproveOrDeclineSOWReq.Where(item => item.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
                                CallApproveDeclineServices(approveDeclineSOWReq, (int)Enums.ApprovalActionType.Decline, result =>
                                {
                                    CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Runs even when the handler throws, so a failed reply does not leave
                            // every command disabled.
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Calls the decline process.
        /// </summary>
        private void CallDeclineProcess()
        {
            // Only entries marked Decline get a reason row; when there are none, no popup is
            // shown.
            List<ApproveOrDeclineSOWRequisition> approveSOWReq = SelectedApproveOrDeclineSOWReq.Where(x => x.SelectedActionType == Enums.ApprovalActionType.Decline).ToList();
            if (approveSOWReq.Any())
            {
                // A new collection on each call, one DeclineReason per declined requisition.
                DeclineReasons = new ObservableCollection<DeclineReason>();

                foreach (var item in approveSOWReq)
                {
                    // PkID ties the row back to its order in DeclineProcessCommand. The title
                    // joins name and ID; for example, ReqName Design with RequisitionID 42 gives
                    // "Design .. 42". ReasonText starts as the localized select-reason prompt
                    // until a reason is picked.
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = item.RequisitionID,
                        Title = item.ReqName + " .. " + item.RequisitionID,
                        ReasonText = CultureUtility.GetResxNameByValue("Select_Reason")
                    });
                }
                if (DeclineReasons.Any())
                {
                    // The popup host is made visible before its content is set.
                    IsApprovePopupVisible = true;
                    // The popup receives the shared command instances, so tapping a row, sending
                    // and closing all run through the handlers in this class.
                    TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(true)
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
        /// Approves the or decline sow requisition.
        /// </summary>
        /// <param name="actionTypeID">The action type identifier.</param>
        private void ApproveOrDeclineSOWRequisition(int actionTypeID)
        {
            try
            {
                // The previous selection is dropped, so each action carries only the requisition
                // shown on this page.
                SelectedApproveOrDeclineSOWReq.Clear();
                // The entry copies the list item's fields; a missing ApprovalStepId becomes 0
                // through GetValueOrDefault.
                SelectedApproveOrDeclineSOWReq.Add(new ApproveOrDeclineSOWRequisition()
                {
                    ReasonNotes = string.Empty,
                    RequisitionID = SelectedSowRequisitionItem.ReqID,
                    ReqStartDate = Convert.ToDateTime(SelectedSowRequisitionItem.ReqStartDate),
                    ReqEndDate = Convert.ToDateTime(SelectedSowRequisitionItem.ReqEndDate),
                    ReqName = SelectedSowRequisitionItem.ReqName,
                    ApprovalStepID = SelectedSowRequisitionItem.ApprovalStepId.GetValueOrDefault(),
                    SelectedActionType = actionTypeID == 1 ? Enums.ApprovalActionType.Approve : Enums.ApprovalActionType.Decline
                });
                // Approve goes straight to the service, while any other action fetches decline
                // reasons first through GetDeclineReason.
                if (actionTypeID == 1)
                {
                    // The result popup is built with hasDeclines false and ISApproveMessage true,
                    // so it lists only the entries marked Approve.
                    CallApproveDeclineServices(SelectedApproveOrDeclineSOWReq.ToList(), (int)Enums.ApprovalActionType.Approve, result =>
                    {
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
                    });
                }
                else
                {
                    GetDeclineReason();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Calls the approve pop.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="title">The title.</param>
        /// <param name="hasDeclines">Determines whether popup has any Decline.</param>
        /// <param name="ISApproveMessage">if set to <c>true</c> [is approve].</param>
        private void CallApprovePopup(ApproveOrDeclineSOWRequisitionResponse response, string title, bool hasDeclines = false, bool ISApproveMessage = true)
        {
            // Both lists are replaced by the reply's lists on the next two lines, so the outcome
            // comes only from the response.
            List<SuccessFailSOWRequisition> arrSuccess = new List<SuccessFailSOWRequisition>();
            List<SuccessFailSOWRequisition> arrFail = new List<SuccessFailSOWRequisition>();
            arrSuccess = response.SuccessSOWReq;
            arrFail = response.FailedSOWReq;
            // Keeps the entries whose action matches the popup type: Approve when ISApproveMessage
            // is true, Decline otherwise.
            List<ApproveOrDeclineSOWRequisition> approveOrders = SelectedApproveOrDeclineSOWReq.Where(item => (int)item.SelectedActionType == (ISApproveMessage ? (int)Enums.ApprovalActionType.Approve : (int)Enums.ApprovalActionType.Decline)).ToList();
            // The popup gets its header text here; the decline-reopen command is attached only
            // when hasDeclines is true.
            TelnotraApprovalPopup telnotraApprovalPopup = new TelnotraApprovalPopup(hasDeclines, false)
            {
                HeaderCaption = title
            };
            if (hasDeclines)
            {
                telnotraApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            telnotraApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            // The host is shown and given the popup before any messages are filled in.
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = telnotraApprovalPopup;

            List<MessageApprove> listMessageApprove = new List<MessageApprove>();
            // With no succeeded requisitions but some result messages, the popup shows those
            // messages as errors and returns, so isBackToList is not set and closing stays on this
            // page.
            if (arrSuccess.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var message in response.ResultMessages)
                {
                    MessageApprove obj = new MessageApprove();
                    {
                        obj.Title = message.Message.ToString();
                        obj.IsSuccess = false;
                    }
                    listMessageApprove.Add(obj);
                }
                telnotraApprovalPopup.ErrorMessages = listMessageApprove;
                return;
            }
            // Each order gets one message row, keyed by its RequisitionID and marked failed until
            // a success entry matches it.
            foreach (var item in approveOrders)
            {
                MessageApprove messageApporve = new MessageApprove()
                {
                    PkID = item.RequisitionID.ToString(),
                    IsSuccess = false
                };
                // isBackToList becomes true as soon as either reply list has any entry, even when
                // no entry matches this order.
                foreach (var itemSucess in arrSuccess)
                {
                    isBackToList = true;
                    if (itemSucess.RequisitionID == item.RequisitionID)
                    {
                        messageApporve.IsSuccess = true;
                        // The title uses the engagement name when one is present. For example,
                        // EngagementName Alpha, RequisitionID 42 and UpdatedDate D give "Alpha ..
                        // 42 (D)."; an empty name gives just "42".
                        messageApporve.Title = string.IsNullOrEmpty(itemSucess.EngagementName) ? itemSucess.RequisitionID.ToString() : itemSucess.EngagementName + " .. " + itemSucess.RequisitionID + " (" + itemSucess.UpdatedDate + ").";
                    }
                }
                // The failure list is checked after the success list, so an ID found in both ends
                // up marked failed, with the failure's title.
                foreach (var itemFail in arrFail)
                {
                    isBackToList = true;
                    if (itemFail.RequisitionID == item.RequisitionID)
                    {
                        messageApporve.IsSuccess = false;
                        messageApporve.Title = string.IsNullOrEmpty(itemFail.EngagementName) ? itemFail.RequisitionID.ToString() : itemFail.EngagementName + " .. " + itemFail.RequisitionID + " (" + itemFail.UpdatedDate + ").";
                    }
                }
                listMessageApprove.Add(messageApporve);
            }
            // Rows for orders found in neither list keep IsSuccess false and have no title set
            // here.
            telnotraApprovalPopup.SuccessMessages = listMessageApprove;
        }

        /// <summary>
        /// Calls the approve decline services.
        /// </summary>
        /// <param name="approveDeclineList">The approve decline list.</param>
        /// <param name="actionTypeID">The action type identifier.</param>
        /// <param name="callback">The callback.</param>
        private void CallApproveDeclineServices(List<ApproveOrDeclineSOWRequisition> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWRequisitionResponse> callback)
        {
            // A decline is refused when reasons were loaded and CancelNote is empty; the error
            // dialog is shown, and neither the request nor the callback runs, and IsBusy is left
            // as it was.
            if (CancelReasons.Any() && actionTypeID == (int)Enums.ApprovalActionType.Decline && string.IsNullOrEmpty(CancelNote))
            {
                DialogService.ShowError(CultureUtility.GetResxNameByValue("Validation_Necessary_Comments"), "");
                return;
            }
            // Set only after validation passes; the finally block in the reply handler clears it.
            IsBusy = true;

            var request = new ApproveOrDeclineSOWRequisitionRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                ActionTypeID = actionTypeID,
                SOWRequisitions = approveDeclineList
            };
            // Select is lazy, so ToList is what makes it run; the list it returns is discarded,
            // and the only effect is that each sent item gets its ReqName as EngagementName.
            request.SOWRequisitions.Select(c =>
            {
                c.EngagementName = c.ReqName;
                return c;
            }).ToList();
            ServiceCaller.CallHostService<
            ApproveOrDeclineSOWRequisitionRequest, ApproveOrDeclineSOWRequisitionResponse>
            (request, "ApproveOrDeclineSOWRequisitionRequest",
            r =>
            {
                try
                {
                    // The caller's callback builds the result popup; an exception there is logged
                    // rather than passed on.
                    callback(r);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Always cleared after the reply, even when the callback throws, so the
                    // commands can run again.
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Loads the sow req details grid.
        /// </summary>
        private void LoadSOWReqDetailsGrid()
        {
            // A new ContentView each time, placed inside the shared scroll view so the DetailGrid
            // tab picks up the new content.
            SOWReqDetailsContent = new ContentView();
            SOWReqDetailsContentScrollview.Content = SOWReqDetailsContent;
            // The scroll view's style comes from the application resource dictionary; a missing
            // key would throw on this lookup.
            SOWReqDetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            // The nesting is scroll view, content view, stack layout, then grid.
            SOWReqDetailsStackLayout = new StackLayout();
            int detailsRow = 0;

            // Zero padding and row spacing leave the labels to size and space themselves.
            SOWReqDetailsGrid = new Grid()
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // Row Definitions
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // One Auto row for each label below: 14 rows for 14 labels, rows 0 through 13. A new
            // field needs both an extra row definition and its own row index.
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SOWReqDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Divsion
            var lblSOWReqDivisionValue = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Division"),
                AutomationId = "ReqDetailPageDivisionValue",
                Text = Division
            };
            // detailsRow is raised after each label, so the order of the blocks below is the order
            // shown on screen.
            Grid.SetRow(lblSOWReqDivisionValue, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqDivisionValue);
            detailsRow += 1;

            // BusinessUnit
            var lblSOWReqBusinessUnitWELNEVIK = new WELNEVIKLabel()
            {
                WELNEVIKData = SowRequisitionHeaderDetails.BusinessUnit,
                AutomationId = "SowReqDetailPageBusinessUnitWELNEVIKLable",
                PageType = "Detail"
            };
            // The WELNEVIKLabel fields take their data from the header reply, while the division,
            // requisition name and primary manager come from the list item.
            Grid.SetRow(lblSOWReqBusinessUnitWELNEVIK, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqBusinessUnitWELNEVIK);
            detailsRow += 1;

            // Requisition Name 
            var lblSOWReqNameValue = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Requisition"),
                AutomationId = "ReqDetailPageReqNameValue",
                Text = RequisitionName
            };
            Grid.SetRow(lblSOWReqNameValue, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqNameValue);
            detailsRow += 1;

            // Requisition Status
            var lblSOWReqStatusValue = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Requisition_Status"),
                AutomationId = "ReqDetailPageReqStatusValue",
                Text = SowRequisitionHeaderDetails.RequisitionStatus
            };
            Grid.SetRow(lblSOWReqStatusValue, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqStatusValue);
            detailsRow += 1;

            // EngagementName
            var lblSOWReqEngagementName = new WELNEVIKLabel()
            {
                WELNEVIKData = SowRequisitionHeaderDetails.EngagementName,
                AutomationId = "SowReqDetailPageEngagementNameWELNEVIKLable",
                PageType = "Detail"
            };
            Grid.SetRow(lblSOWReqEngagementName, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqEngagementName);
            detailsRow += 1;

            // Service Class Label
            var lblSOWReqServiceClassLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Service_Class"),
                AutomationId = "SowReqDetailPageServiceClassLabel",
                Text = SowRequisitionHeaderDetails.ServiceClass
            };
            Grid.SetRow(lblSOWReqServiceClassLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqServiceClassLabel);
            detailsRow += 1;

            // Service Provider Label
            var lblSOWReqServiceProviderLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Service_Provider"),
                AutomationId = "SowReqDetailPageServiceProviderLabel",
                Text = SowRequisitionHeaderDetails.ServiceProviderName
            };
            Grid.SetRow(lblSOWReqServiceProviderLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqServiceProviderLabel);
            detailsRow += 1;


            // Primary Manager
            var lblSOWReqPrimaryManagerLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Primary_Manager"),
                AutomationId = "SowReqDetailPagePrimaryManagerLabel",
                Text = PrimaryManager
            };
            Grid.SetRow(lblSOWReqPrimaryManagerLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqPrimaryManagerLabel);
            detailsRow += 1;

            // Estimated Cost WELNEVIK
            var lblSOWReqEstimatedCostWELNEVIK = new WELNEVIKLabel()
            {
                WELNEVIKData = SowRequisitionHeaderDetails.EstimatedCost,
                AutomationId = "SowReqDetailPageEstimatedCostWELNEVIK",
                PageType = "Detail"
            };
            Grid.SetRow(lblSOWReqEstimatedCostWELNEVIK, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqEstimatedCostWELNEVIK);
            detailsRow += 1;

            // ReqStart Date
            var lblSOWReqReqStartLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Starts"),
                AutomationId = "SowReqDetailPageReqStartLabel",
                Text = SowRequisitionHeaderDetails.ReqStartDate
            };
            Grid.SetRow(lblSOWReqReqStartLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqReqStartLabel);
            detailsRow += 1;

            // ReqEnd
            var lblSOWReqReqEndLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("End"),
                AutomationId = "SowReqDetailPageReqEndLabel",
                Text = SowRequisitionHeaderDetails.ReqEndDate
            };
            Grid.SetRow(lblSOWReqReqEndLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqReqEndLabel);
            detailsRow += 1;

            // Location
            var lblSOWReqLocationLabel = new SmartContentPageLabel()
            {
                Caption = CultureUtility.GetResxNameByValue("Location_of_Project"),
                AutomationId = "SowReqDetailPageLocationLabel",
                Text = SowRequisitionHeaderDetails.Location
            };
            Grid.SetRow(lblSOWReqLocationLabel, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqLocationLabel);
            detailsRow += 1;

            // VelvaNix Contact
            var lblSOWReqVelvaNixContact = new WELNEVIKLabel()
            {
                WELNEVIKData = SowRequisitionHeaderDetails.VelvaNixContact,
                AutomationId = "SowReqDetailPageVelvaNixContactWELNEVIKLable",
                PageType = "Detail"
            };
            Grid.SetRow(lblSOWReqVelvaNixContact, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqVelvaNixContact);
            detailsRow += 1;

            // Price List WELNEVIK
            var lblSOWReqPriceListWELNEVIK = new WELNEVIKLabel()
            {
                WELNEVIKData = SowRequisitionHeaderDetails.SOWReqPriceList,
                AutomationId = "SowReqDetailPageSOWReqPriceListWELNEVIK",
                PageType = "Detail"
            };
            Grid.SetRow(lblSOWReqPriceListWELNEVIK, detailsRow);
            SOWReqDetailsGrid.Children.Add(lblSOWReqPriceListWELNEVIK);
            detailsRow += 1;

            // Add grid to Stack Layout
            SOWReqDetailsStackLayout.Children.Add(SOWReqDetailsGrid);
            // The finished stack layout becomes the content that the shared scroll view shows.
            SOWReqDetailsContent.Content = SOWReqDetailsStackLayout;

            // The footer buttons are built only here, so they exist only after a successful header
            // reply.
            LoadFooterButton();
        }

        /// <summary>
        /// Gets the requisition details.
        /// </summary>
        private void GetRequisitionDetails()
        {
            // Set before the request; the reply handler's finally block clears it.
            IsBusy = true;
            // A list item with no requisition type, below 1, takes the type selected in the
            // session when that has a value; otherwise it keeps its own value.
            if (this.SelectedSowRequisitionItem != null && this.SelectedSowRequisitionItem.RequisitionTypeID < 1)
            {
                // The session value is a string and is parsed with Convert.ToInt32.
                if (App.UserSession.SelectedRequisionType != null && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value))
                {
                    SelectedSowRequisitionItem.RequisitionTypeID = Convert.ToInt32(App.UserSession.SelectedRequisionType.Value);
                }
            }
            // These three display values come from the list item, not from the header reply, so
            // they show even if the header call fails.
            PrimaryManager = this.SelectedSowRequisitionItem.PrimaryManager;
            Division = this.SelectedSowRequisitionItem.Division;
            RequisitionName = this.SelectedSowRequisitionItem.ReqName;
            // The request sends the requisition ID, the possibly updated type ID and the current
            // user's client and contact IDs.
            var request = new SowRequisitionHeaderRequest()
            {
                ReqID = this.SelectedSowRequisitionItem.ReqID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                requisitionTypeID = this.SelectedSowRequisitionItem.RequisitionTypeID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SowRequisitionHeaderRequest, SowRequisitionHeaderResponse>
                (request, "GetSOWRequisitionDetailsRequest",
                    response =>
                    {
                        try
                        {
                            // Only a successful reply is stored and turned into the grid; a failed
                            // one is shown as a dialog, and the grid stays empty.
                            if (response.ResultSuccess)
                            {
                                SowRequisitionHeaderDetails = response;
                                LoadSOWReqDetailsGrid();
                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
                            }
                            // The tab list is built whether or not the header call succeeded, so
                            // the More options are available in both cases.
                            LoadMoreInfoData();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Runs even if building the grid throws, so the page does not stay
                            // busy.
                            IsBusy = false;
                        }
                    });
        }

        /// <summary>
        /// Loads the nmi options data.
        /// </summary>
        /// <param name="nmiOption">The nmi option.</param>
        private void LoadNMIOptionsData(int nmiOption)
        {
            // Footer content buttons are hidden whenever the detail area changes.
            IsFooterContentButtonsVisible = false;

            // The tab ID is cast to DetailNeedMoreInfoType. The TabID numbers in LoadMoreInfoData must
            // match these cases, and any ID without a case falls through to default.
            switch ((DetailNeedMoreInfoType)nmiOption)
            {
                case DetailNeedMoreInfoType.DetailGrid:
                    // Shows the shared scroll view, whose content LoadSOWReqDetailsGrid fills, and
                    // marks the secondary tab as not selected.
                    DetailContentView.Content = SOWReqDetailsContentScrollview;
                    SecondaryClicked = false;
                    break;
                case DetailNeedMoreInfoType.EngagementDetails:
                    // The following tabs create a new view model for the requisition ID each time
                    // they are opened, so their data is loaded again on every switch.
                    DetailContentView.Content = AppNavigationService.GetContentView(new SOWRequisitionEngagementDetailPageViewModel(SelectedSowRequisitionItem.ReqID));
                    break;
                case DetailNeedMoreInfoType.CustomFields:
                    // The custom-field tab fetches its data first; its reply replaces
                    // DetailContentView itself, while the other cases set
                    // DetailContentView.Content.
                    GetSOWRequisitionCustomFields();
                    break;
                case DetailNeedMoreInfoType.Managers:
                    DetailContentView.Content = AppNavigationService.GetContentView(new SowRequisitionAssignedManagersListPageViewModel(SelectedSowRequisitionItem.ReqID));
                    break;
                case DetailNeedMoreInfoType.TrackCodes:
                    DetailContentView.Content = AppNavigationService.GetContentView(new SowTrackCodeListPageViewModel(SelectedSowRequisitionItem.ReqID));
                    break;
                case DetailNeedMoreInfoType.ServiceProvider:
                    DetailContentView.Content = AppNavigationService.GetContentView(new SOWRequisitionServiceProvidersPageViewModel(SelectedSowRequisitionItem.ReqID));
                    break;
                case DetailNeedMoreInfoType.Attachments:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionAttachmentsPageViewModel(SelectedSowRequisitionItem.ReqID, 0));
                    break;
                case DetailNeedMoreInfoType.ApprovalHistory:
                    DetailContentView.Content = AppNavigationService.GetContentView(new ApprovalHistoryPageViewModel((int)Enums.ApprovalTypeID.SOWRequisition, SelectedSowRequisitionItem.ReqID));
                    break;
                case DetailNeedMoreInfoType.WorkLocation:
                    DetailContentView.Content = AppNavigationService.GetContentView(new RequisitionWorkLocationPageViewModel(SelectedSowRequisitionItem.ReqID, 1));
                    break;
                case DetailNeedMoreInfoType.NoteGrid:
                    // The Note is placed in App.ApplicationDataViewModel first, so it is already
                    // there when the notes view model and its view are created. Its status and
                    // pre-identified values come from the header reply, and are empty defaults if
                    // the reply has not been stored.
                    App.ApplicationDataViewModel = new Note()
                    {
                        ObjectID = (int)Enums.ObjectType.SOWRequisition,
                        PKID = SelectedSowRequisitionItem.ReqID,
                        RequisitionTypeID = SelectedSowRequisitionItem.RequisitionTypeID,
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        IsPIReq = SowRequisitionHeaderDetails.PreIdentifiedReq,
                        IsSOWRequisition = true,
                        ObjectSubtypeID = (int)Enums.ObjectSubtypeIDs.AGING_EDIT,
                        ObjectStatusID = SowRequisitionHeaderDetails.ReqStatusID,
                        NotesTitle = CultureUtility.GetResxNameByValue("Requisition_Notes"),
                        ShowAddNoteButton = true
                    };
                    DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                    break;
                // An ID with no case leaves the current content in place.
                default:
                    IsFooterContentButtonsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the more information data.
        /// </summary>
        private void LoadMoreInfoData()
        {
            // Rebuilt in full on each call, in a fixed order: four tabs always, two more depending
            // on permissions, then three more always, so the list holds seven to nine tabs.
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab()
                {
                    // Each TabID is passed to LoadNMIOptionsData as a DetailNeedMoreInfoType value, so
                    // changing a number here changes which view the tab opens.
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Engagement_Details"),
                    TabID = (int)DetailNeedMoreInfoType.EngagementDetails
                },
                new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Custom_Fields"),
                    TabID = (int)DetailNeedMoreInfoType.CustomFields
                },
                new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Managers"),
                    TabID = (int)DetailNeedMoreInfoType.Managers
                },
                new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("View_Track_Code"),
                    TabID = (int)DetailNeedMoreInfoType.TrackCodes
                }
            };
            // The service-provider tab is added only when this permission check, for the
            // requisition's type and the SOW requisitions module, returns true.
            if (PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictserviceprovider", SelectedSowRequisitionItem.RequisitionTypeID, (int)Enums.Module.SOWRequisitions, false))
            {
                MoreInfoOptions.Add(new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Service_Provider"),
                    TabID = (int)DetailNeedMoreInfoType.ServiceProvider
                });
            }
            // The attachments tab is added under the same kind of check with its own permission
            // key.
            if (PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictattachment", SelectedSowRequisitionItem.RequisitionTypeID, (int)Enums.Module.SOWRequisitions, false))
            {

                MoreInfoOptions.Add(new MoreInfoTab()
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Attachments"),
                    TabID = (int)DetailNeedMoreInfoType.Attachments
                });
            }

            MoreInfoOptions.Add(new MoreInfoTab()
            {
                IsSelectedTab = false,
                TabCaption = CultureUtility.GetResxNameByValue("Approvals"),
                TabID = (int)DetailNeedMoreInfoType.ApprovalHistory
            });
            MoreInfoOptions.Add(new MoreInfoTab()
            {
                IsSelectedTab = false,
                TabCaption = CultureUtility.GetResxNameByValue("Work_Location"),
                TabID = (int)DetailNeedMoreInfoType.WorkLocation

            });
            MoreInfoOptions.Add(new MoreInfoTab()
            {
                IsSelectedTab = false,
                TabCaption = CultureUtility.GetResxNameByValue("Notes"),
                TabID = (int)DetailNeedMoreInfoType.NoteGrid
            });
            // A tab picked earlier stays the secondary tab after a rebuild; otherwise the first
            // tab, Engagement Details, is used.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                // The list always holds the four fixed tabs here, so the first one is set, and its
                // caption becomes the secondary caption.
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }
        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadFooterButton()
        {
            try
            {
                // A new grid replaces the old footer, so building it again does not add duplicate
                // buttons.
                FooterButtonsContent = new Grid();
                FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                // One Auto row; the column index passed to each setter sets the order: Cancel,
                // Decline, then Approve.
                FooterButtonsContent.ColumnSpacing = 16;

                SetCancelButton(0);
                SetDeclineButton(1);
                SetApproveButton(2);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the cancel button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetCancelButton(int col)
        {
            try
            {
                // Cancel only navigates back; it has no busy check and does not touch the popups
                // or the selection.
                var button = new Button
                {
                    Style = (Style)Application.Current.Resources["formPage_button"],
                    AutomationId = "RequisitionDetailCancelButton",
                    Command = new Command(() =>
                    {
                        AppNavigationService.GoBack();
                    }),
                    Text = CultureUtility.GetResxNameByValue("Cancel")
                };
                Grid.SetColumn(button, col);
                FooterButtonsContent.Children.Add(button);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the decline button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetDeclineButton(int col)
        {
            try
            {
                // Decline uses the shared DeclineCommand, so the button follows its IsBusy
                // can-execute check.
                var button = new Button
                {
                    Style = (Style)Application.Current.Resources["formPage_button"],
                    Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                    Command = DeclineCommand,
                    AutomationId = "RequisitionDetailDeclineButton",
                    IsEnabled = true
                };
                Grid.SetColumn(button, col);
                FooterButtonsContent.Children.Add(button);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the approve button.
        /// </summary>
        /// <param name="col">The col.</param>
        private void SetApproveButton(int col)
        {
            try
            {
                // Approve uses the primary button style and the shared ApproveCommand.
                var button = new Button
                {
                    Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                    Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                    Command = ApproveCommand,
                    AutomationId = "RequisitionDetailApproveButton",
                    IsEnabled = true
                };
                Grid.SetColumn(button, col);
                FooterButtonsContent.Children.Add(button);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Gets the sow requisition custom fields.
        /// </summary>
        private void GetSOWRequisitionCustomFields()
        {
            try
            {
                // If another request holds IsBusy, the call returns and the detail area is left as
                // it was, even though the tab was already marked as current.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                // The request uses the same requisition ID and type ID as the header request.
                var request = new SowRequisitionUDFfieldRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ReqID = SelectedSowRequisitionItem.ReqID,
                    RequisitionTypeID = SelectedSowRequisitionItem.RequisitionTypeID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<SowRequisitionUDFfieldRequest, SowRequisitionUDFfieldResponse>(request, "GetSOWRequisitionUDFRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The fields go into the shared CustomFieldsVM; with an empty
                                // list, the no-records flag is set instead.
                                CustomFieldsVM.CustomFields = response.RequisitionCustomFields.ToObservableCollection();
                                CustomFieldsVM.IsVisibleNoRecords = response.RequisitionCustomFields.Count == 0;
                                // The list view is shown and the edit view hidden, so this tab is
                                // read-only.
                                CustomFieldsVM.IsUdfEditVisible = false;
                                CustomFieldsVM.IsUdfListVisible = true;
                                // DetailContentView is replaced by a view built for CustomFieldsVM
                                // with this view model passed along, unlike the other tabs, which
                                // set only its Content.
                                DetailContentView = AppNavigationService.GetContentView(this, CustomFieldsVM);
                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Always cleared after the reply, so a failed load does not leave the
                            // commands disabled.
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
