/*
 * Fetches one engagement's details and custom fields from the host service and builds the detail
 * screen's view tree in code. GetEngagementDetails sends the engagement, client and requisition
 * type IDs held in the public fields and stores the response in SOWEngagementDetails. It then
 * rebuilds a grid of label rows inside EngagementDetailsContentScrollview, choosing the
 * service-provider or customer layout by the current user's type. GetEngagementCustomFields loads
 * the engagement's custom fields into CustomFieldsVM and makes their view the DetailContentView.
 * The two loads share the IsBusy flag, so a call made while the other is pending returns without
 * doing anything.
 */
using System;
using Xamarin.Forms;
using Matcha.BackgroundService;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The detail views are built in code and exposed as properties; each details load replaces
    /// DetailsContent, DetailsStackLayout and DetailsGrid with fresh instances instead of editing
    /// the old ones, so repeated loads never stack rows on top of earlier ones.
    /// </summary>
    public class EngagementDetailsViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Shown as is in the third row of both layouts, not taken from the response, so the caller
        /// must set it before the details load or that row shows null text.
        /// </summary>
        public string division;
        /// <summary>
        /// Scratch reference reused for every SmartContentPageLabel row; reassigning it does not
        /// remove earlier labels, because the grid keeps its own reference to each one.
        /// </summary>
        SmartContentPageLabel smartContentPageLabel;
        /// <summary>
        /// Scratch reference reused for every WELNEVIKLabel row in the customer layout, in the same
        /// way as smartContentPageLabel.
        /// </summary>
        WELNEVIKLabel welneVikLabel;
        /// <summary>
        /// Next grid row to fill, shared by both Bind methods; each resets it to 0 first, so a
        /// second load starts at the top rather than after the previous load's last row.
        /// </summary>
        int rowCount;
        /// <summary>
        /// Sent in both the details request and the custom-field request; it stays 0 unless the
        /// caller sets it.
        /// </summary>
        public int engagementID;
        public int clientID;
        /// <summary>
        /// Fallback requisition type, sent only when the session has no selected requisition type.
        /// </summary>
        public int requisitionTypeID { get; set; }
        /// <summary>
        /// Shown as is in the Service Provider row of both layouts; like division, it does not come
        /// from the response.
        /// </summary>
        public string serviceProvider;

        private SOWEngagementDetailsResponse _sowEngagementDetails;
        /// <summary>
        /// Assigned only from a successful details response, and before binding, because both Bind
        /// methods read this property rather than the response parameter.
        /// </summary>
        public SOWEngagementDetailsResponse SOWEngagementDetails
        {
            get { return _sowEngagementDetails; }
            set
            {
                SetProperty(ref _sowEngagementDetails, value);
            }
        }

        private ScrollView _engagementDetailsContentScrollview;
        public ScrollView EngagementDetailsContentScrollview
        {
            // Created on first read, so the Bind methods can set Content and Style without a null
            // check.
            get { return _engagementDetailsContentScrollview ?? (_engagementDetailsContentScrollview = new ScrollView()); }
            set
            {
                // A null assignment is dropped, so the current scroll view and its content stay in
                // place.
                if (value != null)
                    SetProperty(ref _engagementDetailsContentScrollview, value);
            }
        }

        private ContentView _detailsContent;
        /// <summary>
        /// A new ContentView is made on each details load; it becomes the scroll view's content and
        /// receives the stack layout as the last step of binding.
        /// </summary>
        public ContentView DetailsContent
        {
            get { return _detailsContent; }
            set
            {
                SetProperty(ref _detailsContent, value);
            }
        }

        private StackLayout _detailsStackLayout;
        public StackLayout DetailsStackLayout
        {
            get { return _detailsStackLayout; }
            set
            {
                SetProperty(ref _detailsStackLayout, value);
            }
        }

        private Grid _detailsGrid;
        public Grid DetailsGrid
        {
            get { return _detailsGrid; }
            set
            {
                SetProperty(ref _detailsGrid, value);
            }
        }

        private UDFListPageViewModel _customFieldsVM;
        public UDFListPageViewModel CustomFieldsVM
        {
            // Created on first read, so GetEngagementCustomFields can fill it without a null
            // check; the same instance is reused across reloads unless it is replaced through the
            // setter.
            get { return _customFieldsVM ?? (_customFieldsVM = new UDFListPageViewModel()); }
            set
            {
                SetProperty(ref _customFieldsVM, value);
            }
        }

        private ManagedProject _managedProject;
        public ManagedProject ManagedProject
        {
            get { return _managedProject ?? (_managedProject = new ManagedProject()); }
            set
            {
                SetProperty(ref _managedProject, value);
            }
        }

        private Grid _footerButtonsContent;
        public Grid FooterButtonsContent
        {
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }


        public EngagementDetailsViewModel()
        {
        }

        /// <summary>
        /// Sends the details request and, on success, stores the response, rebuilds the view for
        /// the current user type, then calls callback with the response. On a failed result it
        /// shows the response through DialogService and never calls callback; if binding or the
        /// callback throws, the exception is logged and not rethrown.
        /// </summary>
        public void GetEngagementDetails(Action<SOWEngagementDetailsResponse> callback)
        {
            // Returns silently while any load is pending, including GetEngagementCustomFields;
            // callback is not called in that case.
            if (IsBusy)
                return;

            IsBusy = true;

            // The session's selected requisition type takes precedence over the field: its Value
            // goes through Convert.ToInt32, so a Value of "3" sends 3, and requisitionTypeID is
            // sent only when nothing is selected.
            var engagementRequest = new SOWEngagementDetailsRequest
            {
                ClientID = clientID,
                RequisitionTypeID = App.UserSession.SelectedRequisionType != null ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value) : requisitionTypeID,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                EngagementID = engagementID,
                LoggedonUser = App.UserSession.LoggedonUser,
            };

            // Everything after the request, including clearing IsBusy, happens inside this
            // response handler, so IsBusy stays set until the handler runs.
            ServiceCaller.CallHostService<SOWEngagementDetailsRequest, SOWEngagementDetailsResponse>(engagementRequest, "GetSOWEngagementDetailsRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        SOWEngagementDetails = response;

                        // Any user type other than Client gets the service-provider
                        // layout, so a new user type falls into that branch unless it is added
                        // here.
                        if (App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Client)
                            BindEngagementDetailsForServiceProvider();
                        else
                            BindEngagementDetails();

                        // Called only after the new layout is built, so the caller's code runs
                        // with the rebuilt grid already in the scroll view.
                        callback(response);
                    }
                    else
                    {
                        // The callback is skipped on this path, so a caller that waits on it to
                        // continue will not continue after a failed result.
                        DialogService.ShowMessage(response);
                    }
                }

                catch (Exception ex)
                {
                    // Exceptions from reading the response, from either Bind method or from the
                    // caller's callback end here and are only logged, so the screen keeps whatever
                    // content it had.
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Cleared whether the result succeeded, failed or threw; without it every
                    // later load of either kind would stop at the busy check.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Loads the engagement's custom fields and, on success, switches DetailContentView to the
        /// custom-field list view. It shares IsBusy with GetEngagementDetails, so a call made while
        /// details are loading does nothing, and it gives the caller no callback.
        /// </summary>
        public void GetEngagementCustomFields()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            var customFieldRequest = new EngagementCustomFieldRequest()
            {
                EngagementID = engagementID,
                ClientID = clientID,
                LoggedonUser = App.UserSession.LoggedonUser,
            };

            ServiceCaller.CallHostService<EngagementCustomFieldRequest, EngagementCustomFieldResponse>(customFieldRequest, "GetEngagementCustomFieldRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The fields are copied into an ObservableCollection for CustomFieldsVM's
                        // list.
                        CustomFieldsVM.CustomFields = r.SOWEngagementCustomFields.ToObservableCollection();
                        // A count of 0 turns on the no-records state, so an engagement without
                        // custom fields shows that state instead of an empty list.
                        CustomFieldsVM.IsVisibleNoRecords = r.SOWEngagementCustomFields.Count == 0;
                        // Edit is hidden and the list shown, putting the custom-field view into
                        // read-only list mode on every load.
                        CustomFieldsVM.IsUdfEditVisible = false;
                        CustomFieldsVM.IsUdfListVisible = true;

                        // Built after CustomFieldsVM is filled, so the view is created over the
                        // loaded data; it replaces whatever DetailContentView held before.
                        DetailContentView = AppNavigationService.GetContentView(this, CustomFieldsVM);
                    }
                    else
                    {
                        // On a failed result the previous DetailContentView stays in place.
                        DialogService.ShowMessage(r);
                    }
                }

                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Cleared on every outcome, as in GetEngagementDetails, so the next load of
                    // either kind can proceed.
                    IsBusy = false;
                }
            });
        }

        #region private methods
        /// <summary>
        /// Rebuilds the detail grid for any non-client user: 18 rows, each a SmartContentPageLabel
        /// with a localized caption and plain text. Field objects from the response are shown by
        /// their FieldValue, falling back to an empty string when either the response or the field
        /// is null.
        /// </summary>
        private void BindEngagementDetailsForServiceProvider()
        {
            // Reset first, because rowCount keeps its value from the previous load.
            rowCount = 0;
            DetailsContent = new ContentView();
            // The new ContentView is placed in the scroll view before it is filled; the stack
            // layout is attached only at the end, so the grid is complete when it joins the scroll
            // view's tree.
            EngagementDetailsContentScrollview.Content = DetailsContent;
            // Both layouts take the same scroll view style from the application resources.
            EngagementDetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            DetailsStackLayout = new StackLayout();
            DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };

            // One Auto row definition per label: 18 definitions for the 18 labels placed at rows 0
            // to 17. Adding or removing a label here means adding or removing a definition too, to
            // keep the two in step.
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Row 0. Every row follows the same steps: build the label, set its Grid row from
            // rowCount, add it to the grid, then advance rowCount.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Engagement", false), AutomationId = "EngagmentDetailsEngagementNameLabel", Text = SOWEngagementDetails?.EngagementName?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Integer IDs are turned into text with Convert.ToString, so an EngagementID of 1042
            // is shown as "1042".
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Engagement_ID", false), AutomationId = "EngagmentDetailsEngagementIDLabel", Text = SOWEngagementDetails != null ? Convert.ToString(SOWEngagementDetails.EngagementID) : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // The caption reads Customer here, while the customer layout shows the same division
            // value under Division.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Customer", false), AutomationId = "EngagmentDetailsCustomerLabel", Text = division };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Business_Unit", false), AutomationId = "EngagmentDetailsBusinessUnitLabel", Text = SOWEngagementDetails?.BusinessUnit?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Status, Description and CustomerManager are used directly, so a null value in the
            // response reaches Text as null rather than as an empty string.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Status", false), AutomationId = "EngagmentDetailsStatusLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.Status : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Description", false), AutomationId = "EngagmentDetailsDescriptionLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.Description : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Customer_Manager", false), AutomationId = "EngagmentDetailsCustomMangerLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.CustomerManager : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Classification", false), AutomationId = "EngagmentDetailsJobClassNameLabel", Text = SOWEngagementDetails?.JobClassName?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Row 8 shows the caller-set serviceProvider field, not a value from the response.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider", false), AutomationId = "EngagmentDetailsServiceProviderLabel", Text = serviceProvider };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider_Contact", false), AutomationId = "EngagmentDetailsServiceProviderContactLabel", Text = SOWEngagementDetails?.ServiceProviderContact?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Dates and the budget are shown as the FieldValue text of the response's field
            // objects, with no formatting applied here.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Start_Date", false), AutomationId = "EngagmentDetailsStartDateLabel", Text = SOWEngagementDetails?.StartDate?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("End_Date", false), AutomationId = "EngagmentDetailsEndDateLabel", Text = SOWEngagementDetails?.EndDate?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Approved_Budget", false), AutomationId = "EngagmentDetailsApprovedBudgetLabel", Text = SOWEngagementDetails?.ApprovedBudget?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("City", false), AutomationId = "EngagmentDetailsCityLabel", Text = SOWEngagementDetails?.City?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Country", false), AutomationId = "EngagmentDetailsCountryNameLabel", Text = SOWEngagementDetails?.CountryName?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("State", false), AutomationId = "EngagmentDetailsStateNameLabel", Text = SOWEngagementDetails?.StateName?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Postal_Code", false), AutomationId = "EngagmentDetailsPostalCodeLabel", Text = SOWEngagementDetails?.PostalCode?.FieldValue ?? string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Last row, row 17; rowCount is not advanced after it, so it ends at 17, and nothing
            // later in this method reads it.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Requisition_ID", false), AutomationId = "EngagmentDetailsReqIDLabel", Text = SOWEngagementDetails != null ? Convert.ToString(SOWEngagementDetails.RequisitionID) : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);

            // The finished grid is wrapped in the stack layout and attached last, completing the
            // tree under the scroll view.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
        }

        /// <summary>
        /// Customer layout: most fields go through WELNEVIKLabel, which takes the whole field object
        /// from the response rather than a caption and text, and it adds Track Code and Expense Cap
        /// that the service-provider layout does not show.
        /// </summary>
        private void BindEngagementDetails()
        {
            // Reset for the same reason as in the service-provider layout, since rowCount is
            // shared between the two.
            rowCount = 0;
            DetailsContent = new ContentView();
            EngagementDetailsContentScrollview.Content = DetailsContent;
            // Same scroll view style as the service-provider layout, so only the rows differ
            // between the two.
            EngagementDetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            DetailsStackLayout = new StackLayout();
            DetailsGrid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };

            // 20 Auto row definitions match the 20 rows placed below, rows 0 through 19, two more
            // than the service-provider layout.
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            DetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // WELNEVIKData may be null when the response lacks the field; WELNEVIKLabel receives it as is,
            // unlike the SmartContentPageLabel rows, which fall back to an empty string.
            welneVikLabel = new WELNEVIKLabel { WELNEVIKData = SOWEngagementDetails?.EngagementName, AutomationId = "EngagmentDetailsEngagementNameLabel", PageType = "Detail" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // Row 1; the engagement ID is a plain integer, not a field object, so it keeps a
            // SmartContentPageLabel with a caption here as well.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Engagement_ID", false), AutomationId = "EngagmentDetailsEngagementIDLabel", Text = SOWEngagementDetails != null ? Convert.ToString(SOWEngagementDetails.EngagementID) : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Same division value as in the service-provider layout, here under the Division
            // caption.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Division", false), AutomationId = "EngagmentDetailsDivisionLabel", Text = division };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.BusinessUnit, AutomationId = "EngagmentDetailsBusinessUnitLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // The caption is Engagement_Status here but Status in the service-provider layout; the
            // AutomationId is the same in both, so one identifier finds the status row whichever
            // layout is shown.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Engagement_Status", false), AutomationId = "EngagmentDetailsStatusLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.Status : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Description", false), AutomationId = "EngagmentDetailsDescriptionLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.Description : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Customer Manager is a plain string in the response, so it stays a
            // SmartContentPageLabel with a null value passed through as in the other layout.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Customer_Manager", false), AutomationId = "EngagmentDetailsCustomMangerLabel", Text = SOWEngagementDetails != null ? SOWEngagementDetails.CustomerManager : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.JobClassName, AutomationId = "EngagmentDetailsJobClassNameLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // Row 8 again shows the caller-set serviceProvider field rather than a value from the
            // response.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Service_Provider", false), AutomationId = "EngagmentDetailsServiceProviderLabel", Text = serviceProvider };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.ServiceProviderContact, AutomationId = "EngagmentDetailsServiceProviderContactLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // Track Code is inserted at row 10, so Start Date and every row after it sit one row
            // lower than in the service-provider layout.
            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.TrackCodeName, AutomationId = "EngagmentDetailsTrackCodeNameLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.StartDate, AutomationId = "EngagmentDetailsStartDateLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.EndDate, AutomationId = "EngagmentDetailsEndDateLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.ApprovedBudget, AutomationId = "EngagmentDetailsApprovedBudgetLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.City, AutomationId = "EngagmentDetailsCityLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.CountryName, AutomationId = "EngagmentDetailsCountryNameLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.StateName, AutomationId = "EngagmentDetailsStateNameLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.PostalCode, AutomationId = "EngagmentDetailsPostalCodeLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // Row 18; the requisition ID is an integer, so it is converted to text the same way as
            // the engagement ID.
            smartContentPageLabel = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Requisition_ID", false), AutomationId = "EngagmentDetailsReqIDLabel", Text = SOWEngagementDetails != null ? Convert.ToString(SOWEngagementDetails.RequisitionID) : string.Empty };
            Grid.SetRow(smartContentPageLabel, rowCount);
            DetailsGrid.Children.Add(smartContentPageLabel);
            rowCount++;

            // Row 19, the last one; rowCount is advanced afterwards and ends at 20, one past the
            // last defined row.
            welneVikLabel = new WELNEVIKLabel { PageType = "Detail", WELNEVIKData = SOWEngagementDetails?.ExpenseCap, AutomationId = "EngagmentDetailsExpenseCapLabel" };
            Grid.SetRow(welneVikLabel, rowCount);
            DetailsGrid.Children.Add(welneVikLabel);
            rowCount++;

            // Attached last, as in the service-provider layout, so the scroll view gets the grid
            // only after all 20 rows are in it.
            DetailsStackLayout.Children.Add(DetailsGrid);
            DetailsContent.Content = DetailsStackLayout;
        }
        #endregion
    }
}
