/*
 * Drives the engagement change request detail page. On construction it fetches the change request
 * for the engagement held in App.ApplicationDataViewModel. From the reply it builds a grid of
 * detail labels, the Cancel/Decline/Approve footer and the list of more-info tabs. Tab commands
 * route through LoadNMIOptionsData, which swaps DetailContentView.Content between the detail
 * scroll view and per-tab views, while currentTab and secondaryTab track the secondary tab.
 * Approve and Decline send a single entry to the host service and show a result popup; closing a
 * popup that showed per-engagement results goes back and reloads the approval list. Every
 * command's CanExecute returns false while IsBusy is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using CalbeNex.Models;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    public class EngagementChangeRequestPageViewModel : EngagementDetailsViewModel
    {
        /// <summary>
        /// Set to true by CallApprovePopup only when it shows per-engagement results.
        /// CloseActionPopupCommand reads it to decide whether to leave the page.
        /// </summary>
        bool isBackToList;

        /// <summary>
        /// The secondary tab now on screen. PrimaryTabCommand sets it to null, so the next
        /// SecondaryTabCommand falls back to secondaryTab.
        /// </summary>
        MoreInfoTab currentTab;
        /// <summary>
        /// The tab the secondary button reopens. LoadMoreInfoData sets it to the first option or to
        /// the current tab, and NavigateToMoreInfoPageCommand sets it to the picked tab.
        /// </summary>
        MoreInfoTab secondaryTab;

        private StackLayout _engagementChangeRequestDetailContent;
        private ScrollView _detailsContentScrollview;

        /// <summary>
        /// The getter creates an empty response when this is null, so the label bindings below
        /// never receive a null details object, even before the service replies.
        /// </summary>
        private GetEngagementChangeRequestDetailsResponse _engagementChangeRequestDetails;

        /// <summary>
        /// Holds the one entry being approved or declined. CallApproveDeclineServices sends its
        /// contents, and CallApprovePopup filters it to build result rows. It is cleared before
        /// each action and when the popup closes.
        /// </summary>
        private ObservableCollection<ApproveOrDeclineSOWEngagement> _selectedApproveOrDeclineSOWEngChangeRequest;

        /// <summary>
        /// Host for the result popup. CloseActionPopupCommand replaces its content with an empty
        /// ContentView.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();

        private ICommand _primaryTabCommand;
        private ICommand _secondaryTabCommand;
        private ICommand _moreTabsOpenCommand;
        private ICommand _moreTabsCloseCommand;
        private ICommand _navigateToMoreInfoPageCommand;

        private ICommand _approveEngagmentChangerequestCommand;
        private ICommand _declineEngagmentChangerequestCommand;
        private ICommand _closeActionPopupCommand;

        public StackLayout EngagementChangeRequestDetailContent
        {
            get { return this._engagementChangeRequestDetailContent; }
            set
            {
                SetProperty(ref this._engagementChangeRequestDetailContent, value);
            }
        }
        public ScrollView DetailsContentScrollview
        {
            // Created lazily, so BindEngagmentChangeRequestData and case 0 of LoadNMIOptionsData
            // work on the same instance.
            get { return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView()); }
            set
            {
                // Null assignments are ignored, so the getter's instance is kept rather than
                // replaced with nothing.
                if (value != null)
                {
                    SetProperty(ref this._detailsContentScrollview, value);
                }
            }
        }

        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set
            {
                SetProperty(ref this._approvePopOverConentview, value);
            }
        }

        /// <summary>
        /// Filled from App.ApplicationDataViewModel in GetEngagementChangeRequestDetails. It
        /// supplies the IDs for every service request, tab view model and approval entry in this
        /// class.
        /// </summary>
        public SOWEngagementInfo SelectedEngagement { get; set; }

        public GetEngagementChangeRequestDetailsResponse EngagementChangeRequestDetails
        {
            get { return _engagementChangeRequestDetails ?? (_engagementChangeRequestDetails = new GetEngagementChangeRequestDetailsResponse()); }
            set
            {
                SetProperty(ref this._engagementChangeRequestDetails, value);
            }
        }

        public ObservableCollection<ApproveOrDeclineSOWEngagement> SelectedApproveOrDeclineSOWEngChangeRequest
        {
            get { return _selectedApproveOrDeclineSOWEngChangeRequest ?? (_selectedApproveOrDeclineSOWEngChangeRequest = new ObservableCollection<ApproveOrDeclineSOWEngagement>()); }
            set
            {
                SetProperty(ref this._selectedApproveOrDeclineSOWEngChangeRequest, value);
            }
        }
        /// <summary>
        /// Sets the header, keeps requisitionTypeID for the permission check, the milestone view
        /// and notes, then starts the async detail load. Any exception is logged, so the page can
        /// still open with empty details.
        /// </summary>
        public EngagementChangeRequestPageViewModel(int requisitionTypeID)
        {
            try
            {
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("Engagement_Change_Request");
                this.requisitionTypeID = requisitionTypeID;
                GetEngagementChangeRequestDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region - Commands -

        /// <summary>
        /// Returns to the detail view with option 0, which also re-shows the footer buttons. It
        /// clears currentTab and SecondaryClicked so the secondary button is no longer marked
        /// active.
        /// </summary>
        public ICommand PrimaryTabCommand
        {
            get { return _primaryTabCommand ?? (_primaryTabCommand = new Command((obj) => { try { this.LoadNMIOptionsData(0); this.currentTab = null; this.SecondaryClicked = false; } catch (Exception exc) { LoggerService.LogException(exc); } }, (_) => { return !IsBusy; })); }
            set { _primaryTabCommand = value; }
        }

        /// <summary>
        /// With no current tab, it reuses secondaryTab, which after loading is the first more-info
        /// option. Content loads only for a TabID above zero, because 0 is reserved for the detail
        /// page in LoadNMIOptionsData.
        /// </summary>
        public ICommand SecondaryTabCommand
        {
            get { return _secondaryTabCommand ?? (_secondaryTabCommand = new Command((obj) => { try { if (this.currentTab == null) this.currentTab = secondaryTab; if (this.currentTab != null && this.currentTab.TabID > 0) { this.LoadNMIOptionsData(this.currentTab.TabID); this.SecondaryClicked = true; } } catch (Exception exc) { LoggerService.LogException(exc); } }, (_) => { return !IsBusy; })); }
            set { _secondaryTabCommand = value; }
        }

        /// <summary>
        /// Only sets the popup flag; the popup's tab choices arrive through
        /// NavigateToMoreInfoPageCommand.
        /// </summary>
        public ICommand MoreTabsOpenCommand
        {
            get { return _moreTabsOpenCommand ?? (_moreTabsOpenCommand = new Command((obj) => { this.IsMoreInfoPopupVisible = true; }, (_) => { return !IsBusy; })); }
            set { _moreTabsOpenCommand = value; }
        }

        public ICommand MoreTabsCloseCommand
        {
            get { return _moreTabsCloseCommand ?? (_moreTabsCloseCommand = new Command((obj) => { this.IsMoreInfoPopupVisible = false; }, (_) => { return !IsBusy; })); }
            set { _moreTabsCloseCommand = value; }
        }

        /// <summary>
        /// Reloads content only when the picked tab differs from the one shown, so picking the same
        /// tab again just closes the popup. It sets both currentTab and secondaryTab, so the
        /// secondary button then shows and reopens this tab's caption.
        /// </summary>
        public ICommand NavigateToMoreInfoPageCommand
        {
            get
            {
                return _navigateToMoreInfoPageCommand ?? (_navigateToMoreInfoPageCommand = new Command<MoreInfoTab>((MoreInfoTab selectedTab) =>
                {
                    try
                    {
                        if (currentTab == null || selectedTab.TabID != currentTab.TabID)
                        {
                            this.LoadNMIOptionsData(selectedTab.TabID);
                            this.currentTab = this.secondaryTab = selectedTab;
                            this.SecondaryCaption = selectedTab.TabCaption;
                            this.SecondaryClicked = true;
                        }
                        this.IsMoreInfoPopupVisible = false;
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _navigateToMoreInfoPageCommand = value; }
        }

        /// <summary>
        /// Passes 1. ApproveOrDeclineEngagmentChangeRequest treats 1 as approve and any other value
        /// as decline.
        /// </summary>
        public ICommand ApproveEngagmentChangerequestCommand
        {
            get { return _approveEngagmentChangerequestCommand ?? (_approveEngagmentChangerequestCommand = new Command((obj) => { this.ApproveOrDeclineEngagmentChangeRequest(1); }, (_) => { return !IsBusy; })); }
            set { _approveEngagmentChangerequestCommand = value; }
        }

        /// <summary>
        /// Passes 2, which takes the decline branch of ApproveOrDeclineEngagmentChangeRequest.
        /// </summary>
        public ICommand DeclineEngagmentChangerequestCommand
        {
            get { return _declineEngagmentChangerequestCommand ?? (_declineEngagmentChangerequestCommand = new Command((obj) => { this.ApproveOrDeclineEngagmentChangeRequest(2); }, (_) => { return !IsBusy; })); }
            set { _declineEngagmentChangerequestCommand = value; }
        }

        /// <summary>
        /// Hides the popup, clears the selection and blanks the popup host. After per-engagement
        /// results were shown, it goes back and makes the list page's view model, found under the
        /// key "approveengagmentlist", run a filtered reload with IsFromFilter and IsReloadRequired
        /// set.
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        this.IsApprovePopupVisible = false;
                        this.SelectedApproveOrDeclineSOWEngChangeRequest.Clear();
                        this.ApprovePopOverConentview.Content = new ContentView();
                        if (isBackToList)
                        {
                            AppNavigationService.GoBack();
                            ApproveEngagementListPageViewModel approveEngagementListPage = AppNavigationService.GetCurrentPage("approveengagmentlist").BindingContext as ApproveEngagementListPageViewModel;
                            approveEngagementListPage.IsFromFilter = true;
                            approveEngagementListPage.IsReloadRequired = true;
                            approveEngagementListPage.FilterApproveEngagement(false);
                        }
                    }
                    catch (Exception exc)
                    {
                        LoggerService.LogException(exc);
                    }
                }, (_) => { return !IsBusy; }));
            }
            set { _closeActionPopupCommand = value; }
        }

        #endregion

        #region - Engagement Change Request Detail Page -

        /// <summary>
        /// The IsBusy check keeps a second load from starting while one is pending. The service
        /// callback builds the page, and IsBusy is cleared in its finally block.
        /// </summary>
        private void GetEngagementChangeRequestDetails()
        {
            if (IsBusy == true)
                return;

            IsBusy = true;

            // An as-cast, so it yields null when the shared object is not a SOWEngagementInfo. The
            // request below then throws, and the constructor's catch logs it.
            SelectedEngagement = App.ApplicationDataViewModel as SOWEngagementInfo;

            GetEngagementChangeRequestDetailsRequest request = new GetEngagementChangeRequestDetailsRequest()
            {
                EngagementID = (int)SelectedEngagement.EngagementID,
                ClientID = (int)SelectedEngagement.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // Runs when the host service replies. Building the view, footer and tabs happens only
            // on ResultSuccess.
            ServiceCaller.CallHostService<GetEngagementChangeRequestDetailsRequest, GetEngagementChangeRequestDetailsResponse>(request, "GetEngagementChangeRequestDetailsRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // After taking the response, the name, division, status, provider and
                        // budget shown on the page are overwritten with the values from
                        // SelectedEngagement.
                        EngagementChangeRequestDetails = response;
                        EngagementChangeRequestDetails.EngagementName = SelectedEngagement.EngagementName;
                        EngagementChangeRequestDetails.Division = SelectedEngagement.Division;
                        EngagementChangeRequestDetails.Status = SelectedEngagement.Status;
                        EngagementChangeRequestDetails.ServiceProviderName = SelectedEngagement.ServiceProviderName;
                        EngagementChangeRequestDetails.ApprovedBudget = SelectedEngagement.ApprovedBudget;

                        // Dates flow the other way: the response's start and end strings go into
                        // SelectedEngagement, which is stored back in App.ApplicationDataViewModel
                        // for other pages that read that shared object.
                        SelectedEngagement.EndDate = response.EngagementEndDateString;
                        SelectedEngagement.StartDate = response.EngagementStartDateString;
                        App.ApplicationDataViewModel = SelectedEngagement;

                        // Must run before LoadNMIOptionsData(0), because case 0 places
                        // DetailsContentScrollview, whose content is built here.
                        BindEngagmentChangeRequestData();

                        IsBusy = false;
                        LoadFooterButtons();
                        LoadNMIOptionsData(0);

                        // Runs after the details are stored, because the Managed_Projects tab
                        // depends on EngagementChangeRequestDetails.ManagedProject.
                        LoadMoreInfoData();
                    }
                    else
                    {
                        // On failure only the service message is shown. No detail grid, footer or
                        // tab list is built.
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception exc)
                {
                    LoggerService.LogException(exc);
                }
                finally { IsBusy = false; }
            });
        }


        /// <summary>
        /// Builds the detail view as a single-column grid of 15 auto-height rows, one label per
        /// row, placed top to bottom by counterRow. The grid sits in DetailsStackLayout inside
        /// DetailsContent, which is the content of DetailsContentScrollview.
        /// </summary>
        private void BindEngagmentChangeRequestData()
        {
            // Incremented after each label is added, so it ends at 15. Adding a label needs a
            // matching row definition below.
            int counterRow = 0;

            #region - Setting details content -


            // Fresh containers on each call, so a rebind replaces the earlier content instead of
            // adding to it.
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];

            DetailsStackLayout = new StackLayout();
            DetailsGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // Fifteen rows, matching the fifteen labels below. Keep the two counts equal when
            // adding or removing a field.
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });


            // WELNEVIKLabel items get their caption and value from the WELNEVIKData field object, while
            // SmartContentPageLabel items take their caption from resources.
            WELNEVIKLabel welneVikLabelEngagementName = new WELNEVIKLabel { WELNEVIKData = EngagementChangeRequestDetails?.EngagementName, AutomationId = "EngagementChangeRequestEngagementNameLabel", PageType = "Detail" };
            Grid.SetRow(welneVikLabelEngagementName, counterRow);
            DetailsGrid.Children.Add(welneVikLabelEngagementName);
            counterRow++;

            // Empty when the response has no EngagementID; otherwise the text comes from
            // SelectedEngagement.EngagementID, not from the response.
            SmartContentPageLabel labelEngagementID = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Engagement_ID"),
                AutomationId = "EngagementChangeRequestEngagementIDLabel",
                Text = EngagementChangeRequestDetails?.EngagementID == null ? string.Empty : Convert.ToString(SelectedEngagement.EngagementID)
            };
            Grid.SetRow(labelEngagementID, counterRow);
            DetailsGrid.Children.Add(labelEngagementID);
            counterRow++;

            // Direct member access is safe here because the property getter always returns an
            // object, creating an empty response when the field is null.
            SmartContentPageLabel labelDivision = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Division"),
                AutomationId = "EngagementChangeRequestDivisionLabel",
                Text = EngagementChangeRequestDetails.Division
            };
            Grid.SetRow(labelDivision, counterRow);
            DetailsGrid.Children.Add(labelDivision);
            counterRow++;

            WELNEVIKLabel welneVikLabelBusinessUnit= new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = EngagementChangeRequestDetails?.BusinessUnit, AutomationId = "EngagementChangeRequestBusinessUnitLabel" };
            Grid.SetRow(welneVikLabelBusinessUnit, counterRow);
            DetailsGrid.Children.Add(welneVikLabelBusinessUnit);
            counterRow++;

            SmartContentPageLabel labelStatus = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Engagement_Status"),
                AutomationId = "EngagementChangeRequestDetailStatusLabel",
                Text = EngagementChangeRequestDetails != null ? EngagementChangeRequestDetails.Status : string.Empty
            };
            Grid.SetRow(labelStatus, counterRow);
            DetailsGrid.Children.Add(labelStatus);
            counterRow++;

            SmartContentPageLabel serviceProvider = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider"), Text = EngagementChangeRequestDetails.ServiceProviderName, AutomationId = "EngagementChangeRequestServiceProvider" };
            Grid.SetRow(serviceProvider, counterRow);
            DetailsGrid.Children.Add(serviceProvider);
            counterRow++;

            WELNEVIKLabel labelStartDate = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = EngagementChangeRequestDetails?.EngagementStartDateString, AutomationId = "EngagementChangeRequestStartDateLabel" };
            Grid.SetRow(labelStartDate, counterRow);
            DetailsGrid.Children.Add(labelStartDate);
            counterRow++;

            WELNEVIKLabel labelEndDate = new WELNEVIKLabel
            {
                PageType = "Detail",
                WELNEVIKData = EngagementChangeRequestDetails?.EngagementEndDateString,
                AutomationId = "EngagementChangeRequestEndDateLabel"
            };
            Grid.SetRow(labelEndDate, counterRow);
            DetailsGrid.Children.Add(labelEndDate);
            counterRow++;

            // Shows the response string as given; the "days" unit comes only from the caption
            // resource.
            SmartContentPageLabel labelIncreaseDuration = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Increase_in_Engagement_Duration_days"), Text = EngagementChangeRequestDetails.EngagementDuration ,AutomationId = "EngagementChangeRequestIncreaseDuratioinLabel" };
            Grid.SetRow(labelIncreaseDuration, counterRow);
            DetailsGrid.Children.Add(labelIncreaseDuration);
            counterRow++;

            SmartContentPageLabel labelAdditional = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Additional_Funds_Requested"), Text = EngagementChangeRequestDetails.AdditionalFundRequested, AutomationId = "EngagementChangeRequestAdditionalFundLabel" };
            Grid.SetRow(labelAdditional, counterRow);
            DetailsGrid.Children.Add(labelAdditional);
            counterRow++;

            SmartContentPageLabel labelTootal = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Per_of_Total_Spend"), Text = EngagementChangeRequestDetails.TotalSpendPercent, AutomationId = "EngagementChangeRequestTotalSpendLabel" };
            Grid.SetRow(labelTootal, counterRow);
            DetailsGrid.Children.Add(labelTootal);
            counterRow++;

            SmartContentPageLabel labelJustification = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Justification"), Text = EngagementChangeRequestDetails.JustificationForChange, AutomationId = "EngagementChangeRequestJustificationLabel" };
            Grid.SetRow(labelJustification, counterRow);
            DetailsGrid.Children.Add(labelJustification);
            counterRow++;

            SmartContentPageLabel labelOriginalEndDate = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Original_End_Date"), Text = EngagementChangeRequestDetails.OriginalEndDate, AutomationId = "EngagementChangeRequestOriginalEndDateLabel" };
            Grid.SetRow(labelOriginalEndDate, counterRow);
            DetailsGrid.Children.Add(labelOriginalEndDate);
            counterRow++;

            WELNEVIKLabel labelApprovedBudget = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = EngagementChangeRequestDetails?.ApprovedBudget, AutomationId = "EngagementChangeRequestApprovedBudgetLabel" };
            Grid.SetRow(labelApprovedBudget, counterRow);
            DetailsGrid.Children.Add(labelApprovedBudget);
            counterRow++;

            SmartContentPageLabel lbladditionalExpenseCapFund = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("LBL_ADDITIONAL_EXPENSE_FUNDS"), Text = EngagementChangeRequestDetails.AdditionalExpenseCap,AutomationId = "EngagementChangeRequestAdditionalExpenseCapFundLabel" };
            Grid.SetRow(lbladditionalExpenseCapFund, counterRow);
            DetailsGrid.Children.Add(lbladditionalExpenseCapFund);
            counterRow++;

            
            // Wraps the finished grid and makes it the scroll view's content, through
            // DetailsContent.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
            #endregion - Setting details content -
        }

        /// <summary>
        /// Rebuilds the tab list in a fixed order: five fixed tabs, then Milestones only with
        /// permission, then History and Notes, then Managed_Projects only when the response enables
        /// it. Afterwards it picks the tab the secondary button shows.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Engagement_Details"), TabID = (int)DetailNeedMoreInfoType.EngagementDetails },
                new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Spend_Summary"), TabID = (int)DetailNeedMoreInfoType.SpendSummary },
                new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Custom_Fields"), TabID = (int)DetailNeedMoreInfoType.CustomFields },
                new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Engagement_Owners"), TabID = (int)DetailNeedMoreInfoType.EngagementOwners },
                new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Approvals"), TabID = (int)DetailNeedMoreInfoType.ApprovalHistory },
            };


            // The milestone tab depends on a permission checked for this requisition type within
            // the Engagements module.
            if (PermissionCheck.HasPermission("evvalor.com/vms/engagement/restrictmilestone", requisitionTypeID, (int)Module.Engagements))
            {
                MoreInfoOptions.Add(new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Milestones"), TabID = (int)DetailNeedMoreInfoType.Milestones });
            }
            


            MoreInfoOptions.Add(new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("History"), TabID = (int)DetailNeedMoreInfoType.History });

            MoreInfoOptions.Add(new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = (int)DetailNeedMoreInfoType.ViewRequisitionNotes });


            // The null check comes first, so ShowManagedProject is read only when ManagedProject
            // exists.
            if (EngagementChangeRequestDetails.ManagedProject!=null && EngagementChangeRequestDetails.ManagedProject.ShowManagedProject == true)
            {
                MoreInfoOptions.Add(new MoreInfoTab() { TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"), TabID = (int)DetailNeedMoreInfoType.MangedProject });
            }

            // A tab already on screen stays the secondary tab after a rebuild; otherwise the first
            // option is used. The list always has at least the seven unconditional entries, so the
            // Count check never picks the empty caption here.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }
        }


        /// <summary>
        /// Hides the footer first. Only option 0 turns it back on, so every more-info tab, and any
        /// unknown ID, leaves Approve and Decline hidden. Each case puts its own view into
        /// DetailContentView.Content.
        /// </summary>
        private void LoadNMIOptionsData(int nmiOption)
        {
            IsFooterButtonsVisible = false;

            switch (nmiOption)
            {
                case 0:     // Engagement Change Request Detail Page
                    DetailContentView.Content = DetailsContentScrollview;
                    IsFooterButtonsVisible = true;
                    break;
                // Engagement details are fetched once. When the cached scroll view has no content,
                // the IDs are copied into the base class fields and the view is placed when
                // GetEngagementDetails calls back; later visits reuse the cached view.
                case (int)DetailNeedMoreInfoType.EngagementDetails:     
                    if (EngagementDetailsContentScrollview.Content == null)
                    {
                        this.engagementID = SelectedEngagement.EngagementID;
                        this.division = SelectedEngagement.Division;
                        this.serviceProvider = SelectedEngagement.ServiceProviderName;
                        this.clientID = (int)SelectedEngagement.ClientID;

                        GetEngagementDetails((response) =>
                        {
                            DetailContentView.Content = EngagementDetailsContentScrollview;
                        });
                    }
                    else
                        DetailContentView.Content = EngagementDetailsContentScrollview;
                    break;
                // This case and the ones below it create a new view model each time, so those tabs
                // reload on every selection.
                case (int)DetailNeedMoreInfoType.SpendSummary:    
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementSpendSummaryPageViewModel(SelectedEngagement.EngagementID, (int)SelectedEngagement.ClientID));
                    break;
                // This case does not set DetailContentView.Content itself; that is left to
                // GetEngagementCustomFields.
                case (int)DetailNeedMoreInfoType.CustomFields:    
                    GetEngagementCustomFields();
                    break;
                case (int)DetailNeedMoreInfoType.EngagementOwners:    
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementOwnersPageViewModel(SelectedEngagement.EngagementID, SelectedEngagement.Division));
                    break;
                case (int)DetailNeedMoreInfoType.ApprovalHistory:     
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementApproveHistoryPageViewModel(SelectedEngagement.EngagementID, SelectedEngagement.ClientID));
                    break;
                // Stores the engagement in the shared App.ApplicationDataViewModel before building
                // the milestone view, passing requisitionTypeID along.
                case (int)DetailNeedMoreInfoType.Milestones:
                    App.ApplicationDataViewModel = SelectedEngagement;
                    DetailContentView.Content = AppNavigationService.GetContentView(new MilestoneLineItemListPageViewModel(SelectedEngagement.EngagementID, (int)SelectedEngagement.ClientID, true, requisitionTypeID));
                    break;
                case (int)DetailNeedMoreInfoType.History:    
                    DetailContentView.Content = AppNavigationService.GetContentView(new EngagementHistoryPageViewModel(SelectedEngagement.EngagementID));
                    break;
                // Notes settings travel through App.ApplicationDataViewModel as a Note, because
                // NotesListContentPageViewModel is created without arguments. After this the
                // shared object holds the Note, not the engagement.
                case (int)DetailNeedMoreInfoType.ViewRequisitionNotes:   
                    App.ApplicationDataViewModel = new Note
                    {
                        ObjectID = (int)ObjectType.SOWEngagement,
                        PKID = (int)SelectedEngagement.EngagementID,
                        RequisitionTypeID = requisitionTypeID,
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        IsPIReq = false,
                        ObjectStatusID = SelectedEngagement.EngagementStatusID,
                        NotesTitle = CultureUtility.GetResxNameByValue("Engagement") + " " + CultureUtility.GetResxNameByValue("Notes"),
                        ShowAddNoteButton=true
                    };
                    DetailContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
                    break;
                // Copies the response's managed project into the base class property, then builds
                // the view with this view model passed alongside the new one.
                case (int)DetailNeedMoreInfoType.MangedProject:    
                    ManagedProject = EngagementChangeRequestDetails.ManagedProject;
                    DetailContentView.Content = AppNavigationService.GetContentView(this, new ManagedProjectPageViewModel());
                    break;
                // Unknown IDs leave the content unchanged, but the footer stays hidden because of
                // the first line of this method.
                default:
                    break;
            }
        }
        #endregion - Engagement Change Request Detail Page -

        #region - Footer Buttons -

        /// <summary>
        /// One auto-height row, with Cancel, Decline and Approve in columns 0, 1 and 2. No column
        /// definitions are added, so the grid supplies the columns from the indexes, spaced 16
        /// apart.
        /// </summary>
        private void LoadFooterButtons()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            FooterButtonsContent.ColumnSpacing = 16;


            SetCancelButton(0);
            SetDeclineButton(1);
            SetApproveButton(2);
        }

        private void SetCancelButton(int col)
        {
            // Cancel uses the base class GoBackCommand and sends nothing to the service.
            Button cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Cancel") ,
                AutomationId = "EngagmentChangerequestCancelButton",
                IsEnabled = true,
                Command = GoBackCommand
            };

            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        private void SetDeclineButton(int col)
        {
            Button cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                Command = DeclineEngagmentChangerequestCommand,
                AutomationId = "EngagmentChangerequestDeclineButton",
                IsEnabled = true
            };
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        private void SetApproveButton(int col)
        {
            // Only Approve uses the primary button style.
            Button cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                Command = ApproveEngagmentChangerequestCommand,
                AutomationId = "EngagmentChangerequestApproveButton",
                IsEnabled = true
            };
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        #endregion - Footer Buttons -

        #region - Approve Or Decline Engagment ChangeRequest -

        /// <summary>
        /// Clears the selection and builds a single entry from SelectedEngagement, including the
        /// engagement name's FieldValue, the change request ID, its date and the approval step. It
        /// tags the entry Approve when actionTypeID is 1 and Decline for any other value, sends it,
        /// and then shows a popup titled with that button's caption.
        /// </summary>
        private void ApproveOrDeclineEngagmentChangeRequest(int actionTypeID)
        {
            try
            {
                this.SelectedApproveOrDeclineSOWEngChangeRequest.Clear();

                ApproveOrDeclineSOWEngagement selectedEngagement = new ApproveOrDeclineSOWEngagement()
                {
                    EngagementID = SelectedEngagement.EngagementID,
                    EngagementName = SelectedEngagement.EngagementName.FieldValue,
                    EngagementChangeRequestID = SelectedEngagement.EngagementChangeRequestID,
                    ModifiedDate = SelectedEngagement.ChangeRequestDate,
                    ApprovalStepID = SelectedEngagement.ApprovalStepID,
                };

                if (actionTypeID == 1)
                {
                    selectedEngagement.SelectedActionType = ApprovalActionType.Approve;
                    // The entry must be in the collection before the call, because
                    // CallApproveDeclineServices builds the request from this property.
                    SelectedApproveOrDeclineSOWEngChangeRequest.Add(selectedEngagement);

                    this.CallApproveDeclineServices(this.SelectedApproveOrDeclineSOWEngChangeRequest.ToList(), 1, (result) =>
                    {
                        this.CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), hasDeclines: false, hasApprovals: true);
                    });
                }
                else
                {
                    selectedEngagement.SelectedActionType = ApprovalActionType.Decline;
                    SelectedApproveOrDeclineSOWEngChangeRequest.Add(selectedEngagement);

                    this.CallApproveDeclineServices(this.SelectedApproveOrDeclineSOWEngChangeRequest.ToList(), 2, (result) =>
                    {
                        IsBusy = false;
                        // With hasApprovals false, CallApprovePopup filters the collection for
                        // Decline entries, so the declined engagement gets its result row.
                        this.CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), hasDeclines: false, hasApprovals: false);
                    });
                }
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc);
            }

        }
        /// <summary>
        /// Sets IsBusy, then sends the current user's ContactID, the action type and the collection
        /// contents as SOWEngagements. The callback runs inside the try, so a popup error is
        /// logged, and IsBusy is cleared in finally only after the callback returns.
        /// </summary>
        private void CallApproveDeclineServices(List<ApproveOrDeclineSOWEngagement> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWEngagementResponse> callback)
        {
            IsBusy = true;
            ApproveOrDeclineSOWEngagementRequest request = new ApproveOrDeclineSOWEngagementRequest();
            request.ContactID = App.UserSession.CurrentUserInfo.ContactID;
            request.ActionTypeID = actionTypeID;
            request.LoggedonUser = App.UserSession.LoggedonUser;
            request.SOWEngagements = this.SelectedApproveOrDeclineSOWEngChangeRequest.ToList();

            ServiceCaller.CallHostService<ApproveOrDeclineSOWEngagementRequest, ApproveOrDeclineSOWEngagementResponse>(request, "ApproveOrDeclineSOWEngagementRequest", (response) =>
            {
                try
                {
                    // Both outcomes reach the callback, so CallApprovePopup decides how to show a
                    // failed reply.
                    if (response.ResultSuccess)
                    {
                        callback(response);
                    }
                    else
                    {
                        callback(response);
                    }
                }
                catch (Exception exc)
                {
                    LoggerService.LogException(exc);
                }
                finally { this.IsBusy = false; }
            });
        }

        /// <summary>
        /// Fills the popup in one of two modes. With no success entries and at least one result
        /// message, it lists those messages as errors and leaves isBackToList alone, so closing
        /// keeps the page open. Otherwise it builds one row per selected entry of the matching
        /// action type and sets isBackToList.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineSOWEngagementResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            List<SuccessFailSOWEngagement> successMessages = new List<SuccessFailSOWEngagement>();
            List<SuccessFailSOWEngagement> failMessages = new List<SuccessFailSOWEngagement>();

            successMessages = response.SuccessSOWEngagement;
            failMessages = response.FailedSOWEngagement;

            // hasApprovals picks the action type to match: true keeps Approve entries, false keeps
            // Decline entries.
            var approvedRequest = (from item in this.SelectedApproveOrDeclineSOWEngChangeRequest where item.SelectedActionType == (hasApprovals ? ApprovalActionType.Approve : ApprovalActionType.Decline) select item).ToList();

            // Closing is wired to this view model's CloseActionPopupCommand, so closing always
            // runs that command's cleanup and any navigation.
            TelnotraApprovalPopup approvePopup = new TelnotraApprovalPopup(hasDeclines, false)
            {
                HeaderCaption = title,
                CloseActionPopupCommand = this.CloseActionPopupCommand
            };

            // The popup is shown before its rows are filled; the lists are assigned to it at the
            // end of each branch.
            this.IsApprovePopupVisible = true;

            ApprovePopOverConentview.Content = approvePopup;
            List<MessageApprove> successFailMessagesList = new List<MessageApprove>();

            // Example: a reply with an empty SuccessSOWEngagement and two ResultMessages produces
            // two red rows holding the message text.
            if (successMessages.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var msg in response.ResultMessages)
                {
                    MessageApprove messageApprove = new MessageApprove()
                    {
                        Title = msg.Message.ToString(),
                        IsSuccess = false
                    };

                    successFailMessagesList.Add(messageApprove);
                }


                approvePopup.ErrorMessages = successFailMessagesList;
            }
            else
            {
                foreach (var request in approvedRequest)
                {
                    MessageApprove messageApprove = new MessageApprove()
                    {
                        PkID = (request.EngagementID).ToString(),
                        Title = request.EngagementName.Replace(",", " .. "),
                        IsSuccess = false
                    };

                    // A row starts as failed and turns successful when its EngagementID is in the
                    // success list. Example: ID 42 in the success list only gives success, while
                    // ID 42 in both lists ends as failed, because the failed list is checked
                    // second.
                    foreach (var approvedResponse in successMessages)
                    {
                        if (approvedResponse.EngagementID == request.EngagementID)
                        {
                            messageApprove.IsSuccess = true;
                        }
                    }

                    foreach (var declinedResponse in failMessages)
                    {
                        if (declinedResponse.EngagementID == request.EngagementID)
                        {
                            messageApprove.IsSuccess = false;
                            messageApprove.Title = messageApprove.Title;
                        }
                    }

                    successFailMessagesList.Add(messageApprove);
                }
                approvePopup.SuccessMessages = successFailMessagesList;

                // Set only here, so closing a popup that showed per-engagement results returns to
                // the approval list.
                isBackToList = true;
            }
        }

        #endregion - Approve Or Decline Engagment ChangeRequest -



    }
}
