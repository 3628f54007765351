/*
 * Builds the left flyout menu for the signed-in user and turns each menu selection into page
 * navigation. PopulateLeftMenuData reads the user type, permission flags, role permissions and the
 * preloaded NavigationCounts, and emits headers whose children carry the string IDs that
 * NavigateToMainContentPage switches on. Many of those IDs lead to helpers that chain service
 * calls: vendor contacts, then requisition types, then division bubble counts. Each step either
 * opens a picker page or goes straight to a list. These helpers share the base IsBusy flag as a
 * guard against overlapping requests, and each service callback is meant to clear it again.
 * Separate entry points handle logout, the profile image fetched after the menu is built,
 * refreshing one module's bubble counts, and the email suppression state.
 */
using CalbeNex.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeNex.Utilities;
using System.Net;
using CalbeNex.Common.Enums;
using static CalbeNex.Services.CommonService;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Derived view models inherit the menu data, the navigate and logout commands, and every
    /// navigation helper below. All of these read and write the same IsBusy, so one helper's
    /// running request blocks the others until its callback clears the flag.
    /// </summary>
    public abstract class NavigationCommonViewModel : BaseViewModel
    {
        #region Private Variabls

        /// <summary>
        /// Starts as false, so Request for Proposal stays hidden until a client menu build sets it
        /// from the role list or from the RFP creation flag.
        /// </summary>
        bool isRFPAllowed;

        /// <summary>
        /// Backing field for EmailSuppressedResponse. It is created empty on first read and
        /// replaced by EmailSupressedMethod when a supplier is reported as suppressed.
        /// </summary>
        EmailSuppressedResponse _emailSuppressedResponse;

        /// <summary>
        /// Backing field for NavigateCommand. It is built lazily on first read, so any replacement
        /// must be assigned before the view binds to the command.
        /// </summary>
        IAsyncCommand<string> _navigateCommand;

        /// <summary>
        /// Backing field for LogoutCommand, built lazily in the same way as the navigate command.
        /// </summary>
        IAsyncCommand _logoutCommand;
        /// <summary>
        /// Stays null until the dossier callback in GetDossierDetails stores a successful response.
        /// The getter does not create a default.
        /// </summary>
        UserDossierDetailResponse _dossierResponse;
        /// <summary>
        /// Stays null until a caller assigns counts. PopulateLeftMenuData reads it without a null
        /// check in most branches, so it must be set before the menu is built.
        /// </summary>
        NotificationResponse _navigationCounts;
        /// <summary>
        /// Remembers which create flow is running. DisplayCreateTimesheetExpenseForUserType and the
        /// project and resource helpers read this field rather than a parameter, so
        /// CreateTimeSheetExpenseMethod must set it first.
        /// </summary>
        bool isFromExpense { get; set; }
        #endregion

        #region Public Properties

        /// <summary>
        /// Passed as is to the notification list page when the Notifications header is chosen.
        /// Thanks to the lazy getter that page receives an empty response rather than null.
        /// </summary>
        public EmailSuppressedResponse EmailSuppressedResponse
        {
            get
            {
                // The getter creates an empty response on first read, so callers never get null.
                return _emailSuppressedResponse ?? (_emailSuppressedResponse = new EmailSuppressedResponse());
            }

            set
            {
                // Null assignments are ignored and keep the previous value; the same applies to
                // the two setters below.
                if (value != null) SetProperty(ref _emailSuppressedResponse, value);
            }
        }

        /// <summary>
        /// The command parameter is a menu ID string, such as a child ID or the ParentId of the
        /// Dashboard, Message Center or Notifications rows, and it is matched exactly by
        /// NavigateToMainContentPage.
        /// </summary>
        public virtual IAsyncCommand<string> NavigateCommand
        {
            get
            {
                // The command cannot run while IsBusy is set, which prevents overlapping
                // navigation.
                return _navigateCommand ?? (_navigateCommand = new AsyncCommand<string>(NavigateToMainContentPage, any => !IsBusy));
            }
            // Assigning null here does not leave the command empty: the next read of the getter
            // builds a fresh default command again.
            set
            {
                _navigateCommand = value;
            }
        }

        /// <summary>
        /// Runs Logout, which clears the session and shows the busy indicator on the root detail
        /// page.
        /// </summary>
        public IAsyncCommand LogoutCommand
        {
            get
            {
                // Logout is disabled while busy, in the same way.
                return _logoutCommand ?? (_logoutCommand = new AsyncCommand(Logout, any => !IsBusy));
            }
            // As with NavigateCommand, a null assignment causes a default command to be rebuilt on
            // the next read.
            set
            {
                _logoutCommand = value;
            }
        }

        /// <summary>
        /// Holds the list from the most recent PopulateLeftMenuData call. The asynchronous dossier
        /// callback writes the profile image into whichever list is stored here when it completes.
        /// </summary>
        protected List<LeftNavigationData> NavigationItems { get; set; }

        /// <summary>
        /// Set by the dossier callback. Null assignments are ignored, so a once-loaded response is
        /// kept.
        /// </summary>
        public UserDossierDetailResponse DossierResponse
        {
            get
            {
                return _dossierResponse;
            }

            set
            {
                if (value != null) SetProperty(ref _dossierResponse, value);
            }
        }

        /// <summary>
        /// The counts behind every bubble in the menu. ManageSubmissionListPage replaces this value
        /// with App.AppData before it decides where to go.
        /// </summary>
        public NotificationResponse NavigationCounts
        {
            get
            {
                return _navigationCounts;
            }

            set
            {
                if (value != null) SetProperty(ref _navigationCounts, value);
            }
        }

        /// <summary>
        /// Navigates to main content page.
        /// </summary>
        /// <returns>The to main content page.</returns>
        /// <param name="selectedChildId">Selected item.</param>
        async Task NavigateToMainContentPage(string selectedChildId)
        {
            // Exceptions thrown synchronously by any case, including a failed awaited navigation,
            // are caught below. Helpers called without await return as soon as they have started
            // their service requests.
            try
            {
                // The flyout is closed before any navigation, so the new page is not hidden behind
                // the menu.
                App.RootPage.IsPresented = false;
                // The case labels must match the IDs assigned in PopulateLeftMenuData character
                // for character, because the comparison is case-sensitive. An ID with no case only
                // closes the flyout.
                switch (selectedChildId)
                {

                    // NavigateToMessageCenter is synchronous and does not await its navigation, so
                    // this case finishes at once.
                    case "Message Center":
                        {
                            NavigateToMessageCenter();
                            break;
                        }

                    // Dashboard pops the stack back to its root instead of pushing a new page, so
                    // the root dashboard instance is reused.
                    case "Dashboard":
                        {
                            await AppNavigationService.NavigateBackToRoot();
                            break;
                        }

                    // Most cases push a freshly constructed page view model with NavigateFromLeft.
                    // A few cases below use NavigateTo with a false argument instead.
                    case "viewprojects":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewProjectPageViewModel());
                            break;
                        }

                    // Project approval opens its list directly, with no division or requisition
                    // type lookup.
                    case "approveprojects":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveProjectPageViewModel());
                            break;
                        }

                    // The false and 0 arguments passed here are the same pair that the SOW
                    // timesheet approval case passes to its own view model.
                    case "approvetimesheet":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveTimesheetPageViewModel(false, 0));
                            break;
                        }

                    // Viewing timesheets opens the list directly, whatever the user type.
                    case "viewtimesheet":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewTimesheetPageViewModel());
                            break;
                        }

                    // The default argument makes this the timesheet flow. The expense case below
                    // passes true to the same method.
                    case "createtimesheet":
                        {
                            CreateTimeSheetExpenseMethod();
                            break;
                        }

                    // Adjustment approval opens its list directly.
                    case "approveadjustments":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveAdjustmentPageViewModel());
                            break;
                        }

                    // For clients this goes through NavigateToEngagementListPage's approval path.
                    // That path asks for division bubble counts when approvals or reviews are
                    // pending.
                    case "approveengagement":
                        {
                            NavigateToEngagementListPage(selectedChildId, "false");
                            break;
                        }

                    // The pending review count is read from the session here, not from
                    // NavigationCounts, so the two values can differ.
                    case "viewengagement":
                        {
                            // When engagements are awaiting review, the user is prompted first
                            // instead of going straight to the list.
                            if (App.UserSession.NumberOfPendingEngagementsReview > 0)
                            {
                                // Passing false means the confirmation prompt is shown instead of
                                // opening review mode straight away.
                                EngagementReviewNotification(false);
                            }
                            else
                            {
                                // With nothing pending, the engagement list opens without review
                                // mode.
                                NavigateToEngagementListPage(selectedChildId, "false");
                            }
                            break;
                        }

                    // Client invoice approval opens its list directly.
                    case "approveinvoices":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveInvoiceListPageViewModel());
                            break;
                        }

                    // The third argument is the literal document type text. The rebate case below
                    // uses "Rebates" with the same first two arguments.
                    case "approvemiscdocs":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveMiscDocumentPageViewModel(false, 0, "Credit Memo"));
                            break;
                        }

                    // Suppliers reach this ID from their Invoices section and clients from theirs,
                    // and the two are routed to different pages below.
                    case "approverebatemiscdocs":
                        {
                            // Clients get the dedicated rebate page; others get the misc document
                            // list filtered to rebates.
                            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                            {
                                await AppNavigationService.NavigateFromLeft(new ApproveRebatePageViewModel());
                            }
                            else
                            {
                                await AppNavigationService.NavigateFromLeft(new ApproveMiscDocumentPageViewModel(false, 0, "Rebates"));
                            }

                            break;
                        }

                    // Service invoice approval goes through the division and requisition type
                    // selection under the ServiceInvoice module.
                    case "approveserviceinvoices":
                        {
                            ApproveServiceInvoice(selectedChildId);
                            break;
                        }

                    // Expense approval opens its list directly.
                    case "approveexpense":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveExpensePageViewModel());
                            break;
                        }

                    // Viewing expenses opens the list directly.
                    case "viewexpense":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewExpensePageViewModel());
                            break;
                        }

                    // Sets the expense flag that the project and resource selection callbacks read
                    // later.
                    case "createexpense":
                        {
                            CreateTimeSheetExpenseMethod(true);
                            break;
                        }

                    // Enrollment is reached from the enrollment-only menu and from the resource
                    // Enrollment section.
                    case "enrollment":
                        {
                            await AppNavigationService.NavigateFromLeft(new BaseEnrollmentPageViewModel());
                            break;
                        }

                    // Equipment acknowledgement appears only for resources with a positive
                    // acknowledgement count.
                    case "provisioningequipmentacknowledgement":
                        {
                            await AppNavigationService.NavigateFromLeft(new ProvisionAcknowledgmentListPageViewModel());
                            break;
                        }

                    // Suppliers and resources have separate payment history pages, each chosen by
                    // its own ID.
                    case "supplierpayhistory":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewSupplierPayHistoryPageViewModel());
                            break;
                        }

                    case "resourcepayhistory":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewResourcePayHistoryPageViewModel());
                            break;
                        }

                    // SOW approval uses the staff augmentation module ID. The helper then chooses
                    // the SOW requisition type because the title equals "sowapprovallist".
                    case "sowapprovallist":
                        {
                            SelectDivisionAndReqTypeBubbleCountListPage((int)EngagementModuleTitle.StaffAugmentationRequisition, selectedChildId);

                            break;
                        }

                    // Both submission IDs share ManageSubmissionListPage, which chooses the module
                    // from the title.
                    case "submissionsapproval":
                        {
                            ManageSubmissionListPage(selectedChildId);
                            break;
                        }

                    // Same helper as above. The title decides whether the SA approval list or the
                    // submissions page opens.
                    case "saapprovallist":
                        {
                            ManageSubmissionListPage(selectedChildId);
                            break;
                        }

                    // Interviews open directly for clients and suppliers alike.
                    case "sainterview":
                        {
                            await AppNavigationService.NavigateFromLeft(new InterviewListPageViewModel());
                            break;
                        }

                    // Supplier invoices open directly.
                    case "viewinvoices":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewInvoiceListPageViewModel());
                            break;
                        }

                    // Suppliers' Manage Submissions child carries this ID, so it runs the vendor
                    // contact lookup instead of the client submission flow.
                    case "viewopenrequisition":
                        {
                            ViewOpenRequisitionMethod(selectedChildId);
                            break;
                        }

                    // Work orders are listed only for MSP and recruitment suppliers.
                    case "workorders":
                        {
                            await AppNavigationService.NavigateFromLeft(new ViewWorkOrderPageViewModel());
                            break;
                        }

                    // Information, contact, ratings, security and settings are plain profile pages
                    // with no preconditions.
                    case "information":
                        {
                            await AppNavigationService.NavigateFromLeft(new InformationPageViewModel());
                            break;
                        }

                    case "contactus":
                        {
                            await AppNavigationService.NavigateFromLeft(new ContactPageViewModel());
                            break;
                        }

                    case "reviewratings":
                        {
                            await AppNavigationService.NavigateFromLeft(new ReviewsPageViewModel());
                            break;
                        }

                    case "security":
                        {
                            await AppNavigationService.NavigateFromLeft(new SecurityPageViewModel());
                            break;
                        }

                    case "settings":
                        {
                            await AppNavigationService.NavigateFromLeft(new SettingPageViewModel());
                            break;
                        }

                    // The user type is read from CurrentUserInfo here, while the engagement
                    // documents case below reads it from LoggedonUser.
                    case "sowrequisitions":
                        {
                            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                            {
                                // Clients open SOW requisitions directly; other users go through
                                // the vendor contact lookup.
                                await AppNavigationService.NavigateTo(new SowRequisitionsListPageViewModel(false), false);
                            }
                            else
                            {
                                // This helper looks up vendor contacts and may show an agreement
                                // picker before the SOW requisitions list.
                                SowRequsitionMethod(selectedChildId);
                            }
                            break;
                        }
                    // Opens the engagement list in documents mode, the fourth constructor argument
                    // being true, for both user types.
                    case "engagementdocuments":
                        {
                            // Suppliers and other users see different engagement lists, both
                            // opened in documents mode.
                            if (App.UserSession.LoggedonUser.UserType == (int)UserType.ServiceProvider)
                            {
                                await AppNavigationService.NavigateFromLeft(new SupplierManageEngagementListPageViewModel(false, 0, 0, true));
                            }
                            else
                            {
                                await AppNavigationService.NavigateFromLeft(new ManageEngagementListPageViewModel(false, 0, 0, true));
                            }

                            break;
                        }

                    // This is the same list the client SOW requisitions case opens, but
                    // constructed with true instead of false.
                    case "requisitiondocuments":
                        {
                            await AppNavigationService.NavigateTo(new SowRequisitionsListPageViewModel(true), false);
                            break;
                        }

                    // The two DocuSign cases differ only in the integer passed to the DocuSign
                    // list view model.
                    case "sowdocusigndocuments":
                        {
                            await AppNavigationService.NavigateTo(new DocusignListPageViewModel(3), false);
                            break;
                        }

                    case "changerequestdocusigndocuments":
                        {
                            await AppNavigationService.NavigateTo(new DocusignListPageViewModel(5), false);
                            break;
                        }

                    // Required documents go through a vendor contact lookup, and through an
                    // agreement picker when the user has several contacts.
                    case "requireddocuments":
                        {
                            NavigateToDocumentsListPage(selectedChildId);
                            break;
                        }

                    // Diversity certifications reuse the documents list view model with its own
                    // document type, paired with a separate second view model.
                    case "diversitycertifications":
                        {
                            await AppNavigationService.NavigateTo(new DocumentsListPageViewModel((int)DocumentsType.DiversityCertification), new DiversityCertificationListPageViewModel(), false);
                            break;
                        }

                    // Project documents and pending documents share a view model, told apart by
                    // the boolean argument.
                    case "projectdocuments":
                        {
                            await AppNavigationService.NavigateFromLeft(new ProjectDocumentListPageViewModel(false));
                            break;
                        }

                    case "personaldocuments":
                        {
                            await AppNavigationService.NavigateTo(new ResourcePersonalDocumentsPageViewModel(), false);
                            break;
                        }

                    case "pendingdocuments":
                        {
                            await AppNavigationService.NavigateFromLeft(new ProjectDocumentListPageViewModel(true));
                            break;
                        }

                    // The Notifications header's ParentId, not a child ID, reaches this case.
                    case "Notifications":
                        {
                            await AppNavigationService.NavigateTo(new NotificationListPageViewModel(EmailSuppressedResponse), false);
                            break;
                        }

                    // This is the email suppression child that suppliers see while suppression is
                    // flagged.
                    case "EmailSupress":
                        {
                            await AppNavigationService.NavigateTo(new EmailSupressedPageViewModel(), false);
                            break;
                        }

                    // The SOW timesheet child is shared by clients, resources and suppliers, and
                    // every one of them reaches this page.
                    case "sowviewtimesheet":
                        {
                            await AppNavigationService.NavigateTo(new SowTimesheetListPageViewModel(false, 0), new SowViewTimesheetListPageViewModel(), false);
                            break;
                        }

                    case "sowcreatetiemsheet":
                        {
                            await AppNavigationService.NavigateTo(new CreateSowTimesheetPageViewModel(), false);
                            break;
                        }

                    // Opens the SOW timesheet approval list with the same false and 0 arguments as
                    // ordinary timesheet approval.
                    case "approvesowtimesheet":
                        {
                            await AppNavigationService.NavigateFromLeft(new ApproveSowTimesheetPageViewModel(false, 0));
                            break;
                        }
                    // This ID is added only for clients who are allowed RFP and have a positive
                    // proposal approval count.
                    case "requestforproposal":
                        {
                            await AppNavigationService.NavigateFromLeft(new RFPListPageViewModel());
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any navigation failure is logged and the menu stays closed.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Populates the left menu data.
        /// </summary>
        /// <returns>The left menu data.</returns>
        protected List<LeftNavigationData> PopulateLeftMenuData()
        {
            // The list is rebuilt from scratch on every call and replaces the previous
            // NavigationItems.
            NavigationItems = new List<LeftNavigationData>();
            // The running total for the current section's header bubble. Each section resets it to
            // zero before adding its children.
            var count = 0;
            // Cached once per build. Several checks below still read CurrentUserInfo directly, so
            // a null CurrentUserInfo would fail here first.
            var userType = App.UserSession.CurrentUserInfo.UserTypeID;
            // Only suppliers get the Notifications header. Its divider and margin shrink when the
            // Message Center row follows it.
            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
            {
                // This block runs only for suppliers, so the user-type part of both inline
                // conditions is already true. The divider and margin then depend only on the
                // in-app message settings.
                NavigationItems.Add(new LeftNavigationData()
                {
                    HeaderText = "Notifications".GetResxNameByValue(),
                    ParentId = "Notifications",
                    IsBubbleVisible = false,
                    IsSignlLine = false,
                    IsNotificationSignlLine = (userType == (int)UserType.Client || userType == (int)UserType.ServiceProvider) && App.UserSession.CurrentUserInfo.InAppMessage != null && App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter ? false : true,
                    IsMainHeader = false,
                    IsNotificationHeader = false,
                    NotificationHeaderMargin = (userType == (int)UserType.Client || userType == (int)UserType.ServiceProvider) && App.UserSession.CurrentUserInfo.InAppMessage != null && App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter ? new Thickness(0, 5, 0, -4) : new Thickness(0, 5, 0, 10),
                });
            }

            // Message Center is offered only to clients and suppliers. Resources never get it.
            if (userType == (int)UserType.Client || userType == (int)UserType.ServiceProvider)
            {
                // Message Center needs the in-app message settings to be present and
                // ShowMessageCenter on. Its bubble shows the unread count.
                if (App.UserSession.CurrentUserInfo.InAppMessage != null && App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter)
                {
                    // Flagged IsMainHeader, with its bubble showing the unread count formatted by
                    // GetBubbleString.
                    NavigationItems.Add(new LeftNavigationData()
                    {
                        HeaderText = "Message_Center".GetResxNameByValue(),
                        ParentId = "Message Center",
                        IsBubbleVisible = true,
                        IsSignlLine = false,
                        IsMainHeader = true,
                        IsNotificationHeader = false,
                        HeaderBubbleText = GetBubbleString(App.UserSession.CurrentUserInfo.InAppMessage.UnreadMessageCount),
                    });
                }
            }

            // Dashboard is added for every user, before any role-specific section.
            NavigationItems.Add(new LeftNavigationData()
            {
                HeaderText = "Dashboard".GetResxNameByValue(),
                IsBubbleVisible = false,
                ParentId = "Dashboard",
                IsSignlLine = true,
                IsMainHeader = false
            });

            // A resource who has not completed enrollment gets only Dashboard, Enrollment and
            // Logout. The profile section and dossier load are skipped for them.
            if (userType == (int)UserType.Resource && !App.UserSession.CurrentUserInfo.IsEnrollmentCompleted)
            {
                // This branch skips the profile section, so GetDossierDetails is not called and no
                // IsProfile entry exists in the list.
                NavigationItems.Add(new LeftNavigationData()
                {
                    HeaderText = "ENROLLMENTS".GetResxNameByValue(),
                    IsBubbleVisible = false,
                    IsExpander = true,
                    ProfileImage = "icon_dashboard_enrollment_2x",
                    Children = new List<LeftNavigationChildData>
                    {
                        new LeftNavigationChildData
                        {
                            // Uses the same "enrollment" ID as the enrolled resource's Enrollment
                            // section, so both open the same page.
                            Text = "Enrollment".GetResxNameByValue(),
                            ID = "enrollment",
                            AutomationID = "leftNavEnrollments"
                        }
                    }
                });
            }
            else
            {
                // This header object is filled by the client or the SOW supplier Documents to Sign
                // block. If neither fills and adds it, the next section's new object replaces it
                // and it is dropped.
                var main = new LeftNavigationData()
                {
                    Children = new List<LeftNavigationChildData>()
                };

                // The permission matrix is dereferenced for clients and for the client checks
                // below, so it must be present for client users.
                CustomPermissionMatrix customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix;

                #region Client

                // The client section may add Documents to Sign, Action Required, Requisitions and
                // Engagements, in that order.
                if (userType == (int)UserType.Client)
                {
                    // Starts as true and stays true if CurrentUserInfo is null. The Documents to
                    // Sign block still needs a positive SOW count to add its SOW child.
                    var isSOWAllowed = true;
                    if (App.UserSession.CurrentUserInfo != null)
                    {
                        // A non-empty role permission list overrides the legacy permission flags,
                        // which are used only when the list is null or empty.
                        var rolesPermissions = App.UserSession.CurrentUserInfo.RolesPermissionMappingLst;
                        if (rolesPermissions != null && rolesPermissions.Count > 0)
                        {
                            // isRFPAllowed is a field, not a local. Its value carries over between
                            // menu builds and is read again in the requisitions section.
                            isRFPAllowed = rolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/rfp/view");
                            // Each permission test is a separate linear Any scan that compares
                            // exact permission name strings.
                            isSOWAllowed = rolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/sowrequisitions/view");
                            // SOW stays allowed only if at least one of the SOW, RFP or engagement
                            // view permissions is present.
                            if (!rolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/sowrequisitions/view")
                                && !rolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/rfp/view")
                                && !rolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/engagements/view"))
                            {
                                isSOWAllowed = false;
                            }
                        }
                        else
                        {
                            // AllowSOWRequisition is nullable; .Value throws if it has no value.
                            // When there is no role list, access needs both IsZCWAccessible and
                            // the flag, and is then governed by the SOW preference.
                            if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.UserPermissions.AllowSOWRequisition.Value)
                            {
                                // Example: with IsZCWAccessible and AllowSOWRequisition both true
                                // but ShowSOWPreference false, isSOWAllowed ends up false.
                                isSOWAllowed = App.UserSession.CurrentUserInfo.ShowSOWPreference;
                            }
                            else
                            {
                                // Either flag being false blocks SOW without looking at the
                                // preference.
                                isSOWAllowed = false;
                            }

                            // RFP access follows the same rule, gated by AllowRFPCreation but
                            // still using ShowSOWPreference.
                            if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.UserPermissions.AllowRFPCreation.Value)
                            {
                                // RFP access depends on the SOW preference, not on a separate RFP
                                // preference.
                                isRFPAllowed = App.UserSession.CurrentUserInfo.ShowSOWPreference;
                            }
                            else
                            {
                                // Without ZCW access or the RFP creation flag, RFP stays hidden
                                // for role-less clients.
                                isRFPAllowed = false;
                            }
                        }
                    }

                    // main still holds the object created before the role sections. This Documents
                    // to Sign header fills that object rather than a new one.
                    if (App.UserSession.CurrentUserInfo.ShowSOWPreference)
                    {
                        // Reset here even though nothing has been counted yet in this build.
                        count = 0;
                        main.HeaderText = "LBL_DOCUMENTS_TOSIGN".GetResxNameByValue();
                        main.AutomationID = "leftNavHeaderDocusign";
                        main.IsExpander = true;
                        // This ObjectType is how RefreshPullCount later finds the matching
                        // dashboard tile for Documents to Sign counts.
                        main.ObjectType = (int)EngagementModuleTitle.MyDocusignDocuments;
                        main.ProfileImage = "icon_dashboard_document_to_sign_2x";
                        // NavigationCounts must already be loaded before the menu is built,
                        // because every count is read from it.
                        if (isSOWAllowed && App.UserSession.CurrentUserInfo.ShowSOWPreference && NavigationCounts.SOWReqisitionDashletteCount > 0)
                        {
                            // The child ID routes to the DocuSign list for statements of work.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Statement_of_Work".GetResxNameByValue(),
                                ID = "sowdocusigndocuments",
                                BubbleText = GetBubbleString(NavigationCounts.SOWReqisitionDashletteCount),
                                IsBubbleVisible = NavigationCounts.SOWReqisitionDashletteCount > 0,
                                AutomationID = "leftSOWDocusignDocument"
                            });

                            // count collects the child totals for the header bubble. For example,
                            // 3 SOW and 2 change requests show "5" on the header.
                            count += NavigationCounts.SOWReqisitionDashletteCount;
                        }

                        // Change requests are shown whenever their count is positive, independent
                        // of isSOWAllowed.
                        if (NavigationCounts.SOWDashletteCount > 0)
                        {
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Change_Request".GetResxNameByValue(),
                                ID = "changerequestdocusigndocuments",
                                BubbleText = GetBubbleString(NavigationCounts.SOWDashletteCount),
                                IsBubbleVisible = NavigationCounts.SOWDashletteCount > 0,
                                AutomationID = "leftChangeRequestDocusignDocument"
                            });

                            count += NavigationCounts.SOWDashletteCount;
                        }

                        // The Documents to Sign header is added even when it has no children, as
                        // long as the SOW preference is on.
                        main.HeaderBubbleText = GetBubbleString(count);
                        // Example: counts 3 and 0 give one SOW child, header text "3" and a
                        // visible bubble.
                        main.IsBubbleVisible = count > 0 ? true : false;

                        // Added even with zero children whenever the SOW preference is on.
                        NavigationItems.Add(main);
                    }


                    // The Action Required section needs the nested counts object and its display
                    // flag. Otherwise it is skipped entirely.
                    if (NavigationCounts.ActionRequiredCounts != null && NavigationCounts.ActionRequiredCounts.DisplaySOWActionRequired)
                    {
                        // Each new section starts from a zero count and a new header object, so
                        // earlier totals do not carry over.
                        count = 0;
                        main = new LeftNavigationData()
                        {
                            Children = new List<LeftNavigationChildData>()
                        };
                        main.HeaderText = "ACTION_REQUIRED".GetResxNameByValue();
                        main.AutomationID = "leftNavHeaderActionRequired";
                        main.IsExpander = true;
                        main.ProfileImage = "icon_dashboard_action_required_2x";
                        // The action list is read without a null check once the display flag is
                        // set.
                        if (NavigationCounts.ActionRequiredCounts.SOWActionRequiredList.Count > 0)
                        {
                            // Keys are compared in lower case, so the server's casing of the
                            // action keys does not matter.
                            var engDocs = NavigationCounts.ActionRequiredCounts.SOWActionRequiredList.Where(i => i.Key.ToLower() == "engagementdocuments").FirstOrDefault();
                            // Only a positive count adds the engagement documents child, and zero
                            // or less adds nothing.
                            if (engDocs.Value > 0)
                            {
                                main.Children.Add(new LeftNavigationChildData
                                {
                                    Text = "ENGAGEMENT_DOCUMENTS".GetResxNameByValue() + " (" + "VEN_RES_HDR_SOW".GetResxNameByValue() + ")",
                                    ID = "engagementdocuments",
                                    BubbleText = GetBubbleString(engDocs.Value),
                                    IsBubbleVisible = engDocs.Value > 0,
                                    AutomationID = "leftActionRequiredEngmentDocument"
                                });

                                // Adds to the Action Required total shown on the header bubble.
                                count += engDocs.Value;
                            }

                            // Looked up with the same lower-case key comparison as the engagement
                            // documents entry.
                            var reqDocs = NavigationCounts.ActionRequiredCounts.SOWActionRequiredList.Where(i => i.Key.ToLower() == "requisitiondocuments").FirstOrDefault();
                            // The requisition documents child routes to the SOW requisitions list
                            // in documents mode.
                            if (reqDocs.Value > 0)
                            {
                                main.Children.Add(new LeftNavigationChildData
                                {
                                    Text = "REQUISITION_DOCUMENTS".GetResxNameByValue() + " (" + "VEN_RES_HDR_SOW".GetResxNameByValue() + ")",
                                    ID = "requisitiondocuments",
                                    BubbleText = GetBubbleString(reqDocs.Value),
                                    IsBubbleVisible = reqDocs.Value > 0,
                                    AutomationID = "leftActionRequiredRequisitionDocument"
                                });

                                // Example: engagement documents 2 and requisition documents 1 give
                                // a header bubble of "3".
                                count += reqDocs.Value;
                            }
                        }

                        // A section header is only added when at least one child made it in. This
                        // pattern repeats for the following sections.
                        if (main.Children.Count > 0)
                        {
                            // Only reached when at least one of the two document children was
                            // added.
                            main.HeaderBubbleText = GetBubbleString(count);
                            main.IsBubbleVisible = count > 0 ? true : false;

                            NavigationItems.Add(main);
                        }
                    }

                    // Each section starts from a fresh header object and a zero count, so totals
                    // never leak between sections.
                    count = 0;
                    // The Requisitions section is always built, but it is added only when it ends
                    // up with children.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Requisitions header text, automation ID and icon are set before any children
                    // are considered.
                    main.HeaderText = "Requisitions".GetResxNameByValue();
                    main.AutomationID = "leftNavHeaderRequisition";
                    main.IsExpander = true;
                    main.ProfileImage = "icon_dashboard_requisition_2x";

                    // Interviews need both the matrix staff augmentation permission and the SA
                    // preference, while Manage Submissions below needs only the matrix permission.
                    if (customPermissionMatrix.SARequisitionAllowed && App.UserSession.CurrentUserInfo.ShowSAPreference)
                    {
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Interviews".GetResxNameByValue(),
                            ID = "sainterview",
                            BubbleText = GetBubbleString(NavigationCounts.InterviewCount),
                            IsBubbleVisible = NavigationCounts.InterviewCount > 0,
                            AutomationID = "leftNavInterviews"
                        });

                        // Interview counts add to the Requisitions header total.
                        count += NavigationCounts.InterviewCount;
                    }

                    // The matrix is read without a null check, which is why client users need a
                    // permission matrix.
                    if (customPermissionMatrix.SARequisitionAllowed)
                    {
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Manage_Submissions".GetResxNameByValue(),
                            ID = "submissionsapproval",
                            BubbleText = GetBubbleString(NavigationCounts.ManageSubmissionApprovalCount),
                            IsBubbleVisible = NavigationCounts.ManageSubmissionApprovalCount > 0,
                            AutomationID = "leftNavManageSubmission"
                        });

                        // Submission approvals add to the same header total.
                        count += NavigationCounts.ManageSubmissionApprovalCount;
                    }
                    // isSOWAllowed is recomputed here for the Requisitions section. With a role
                    // list, only the SOW requisitions view permission counts, so RFP or engagement
                    // permissions alone do not show SOW Requisitions.
                    if (App.UserSession.CurrentUserInfo != null)
                    {
                        // Reloads the role list for the Requisitions recomputation.
                        var rolesPermissionList = App.UserSession.CurrentUserInfo.RolesPermissionMappingLst;
                        if (rolesPermissionList != null && rolesPermissionList.Count > 0)
                        {
                            // Only the exact SOW requisitions view permission name counts here.
                            isSOWAllowed = rolesPermissionList.Any(c => c.PermissionName == "evvalor.com/vms/sowrequisitions/view");
                        }
                        else
                        {
                            // Without a role list, the same flag and preference rule as the
                            // earlier block applies again.
                            if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.UserPermissions.AllowSOWRequisition.Value)
                            {
                                isSOWAllowed = App.UserSession.CurrentUserInfo.ShowSOWPreference;
                            }
                            else
                            {
                                // SOW requisitions stay hidden when either flag is false.
                                isSOWAllowed = false;
                            }
                        }

                        // My SOW requisitions are listed regardless of their count, with the
                        // bubble hidden at zero.
                        if (isSOWAllowed)
                        {
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "SOW_Requisitions".GetResxNameByValue(),
                                ID = "sowrequisitions",
                                BubbleText = GetBubbleString(NavigationCounts.MySOWRequisitionCount),
                                IsBubbleVisible = NavigationCounts.MySOWRequisitionCount > 0,
                                AutomationID = "leftNavSowRequisition"
                            });

                            // A zero count still adds its child but contributes nothing to the
                            // header total.
                            count += NavigationCounts.MySOWRequisitionCount;
                        }

                        // RFP appears only when it is allowed and there are proposals awaiting
                        // approval.
                        if (isRFPAllowed && NavigationCounts.ProposalRequestApprovalCount > 0)
                        {
                            // RFP uses the isRFPAllowed field computed earlier in this client
                            // block.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Request_for_Proposal".GetResxNameByValue(),
                                ID = "requestforproposal",
                                BubbleText = GetBubbleString(NavigationCounts.ProposalRequestApprovalCount),
                                IsBubbleVisible = NavigationCounts.ProposalRequestApprovalCount > 0,
                                AutomationID = "leftNavRFP"
                            });

                            // Proposal approvals add to the Requisitions header total.
                            count += NavigationCounts.ProposalRequestApprovalCount;
                        }
                    }

                    // The outer test is the OR of the two inner conditions, so it only skips both
                    // checks at once.
                    if (NavigationCounts.RequisitionApprovalCount > 0 || NavigationCounts.SowRequisitionApprovalCount > 0)
                    {
                        // Staff augmentation approvals are listed only when some are pending.
                        if (NavigationCounts.RequisitionApprovalCount > 0)
                        {
                            // This child ID leads to ManageSubmissionListPage, which picks the
                            // staff augmentation approval module.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Approve_Staff_Aug_Requisitions".GetResxNameByValue(),
                                ID = "saapprovallist",
                                BubbleText = GetBubbleString(NavigationCounts.RequisitionApprovalCount),
                                IsBubbleVisible = NavigationCounts.RequisitionApprovalCount > 0,
                                AutomationID = "leftNavApproveStaffAugReq"
                            });

                            // Example: interviews 1, submissions 2 and SA approvals 4 give a
                            // Requisitions bubble of "7".
                            count += NavigationCounts.RequisitionApprovalCount;
                        }

                        // SOW approvals are listed only when some are pending.
                        if (NavigationCounts.SowRequisitionApprovalCount > 0)
                        {
                            // This child ID leads to the bubble count page under the staff
                            // augmentation module, using the SOW requisition type.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Approve_SOW_Requisitions".GetResxNameByValue(),
                                ID = "sowapprovallist",
                                BubbleText = GetBubbleString(NavigationCounts.SowRequisitionApprovalCount),
                                IsBubbleVisible = NavigationCounts.SowRequisitionApprovalCount > 0,
                                AutomationID = "leftNavApproveSowReq"
                            });

                            // SOW approvals add to the same header total.
                            count += NavigationCounts.SowRequisitionApprovalCount;
                        }
                    }


                    // The Requisitions header is dropped when no permission or count added a
                    // child.
                    if (main.Children.Count > 0)
                    {
                        main.HeaderBubbleText = GetBubbleString(count);
                        main.IsBubbleVisible = count > 0;

                        NavigationItems.Add(main);
                    }

                    // Reset before the Engagements section.
                    count = 0;
                    if (App.UserSession.CurrentUserInfo != null)
                    {
                        // Comparing the nullable flag with true treats a missing value as not
                        // allowed.
                        if (App.UserSession.CurrentUserInfo.UserPermissions.AllowEngagement == true)
                        {
                            // The object initializer sets the header fields directly, and the
                            // children list starts empty.
                            main = new LeftNavigationData()
                            {
                                Children = new List<LeftNavigationChildData>(),
                                HeaderText = "Engagements".GetResxNameByValue(),
                                IsExpander = true,
                                ProfileImage = "icon_dashboard_engagements_2x",
                                AutomationID = "leftNavHeaderEngagements"
                            };
                            // When EngagementAllowed is false, the empty children list from the
                            // initializer is kept, and only the approval child below can fill it.
                            if (customPermissionMatrix.EngagementAllowed)
                            {
                                // The Engagements entry is listed only when the matrix allows
                                // engagements; approvals below go into the header's own list.
                                main.Children = new List<LeftNavigationChildData>()
                                {
                                    new LeftNavigationChildData()
                                    {
                                        Text = "Engagements".GetResxNameByValue(),
                                        ID = "viewengagement",
                                        BubbleText = GetBubbleString(NavigationCounts.NumberOfPendingEngagementsReview),
                                        IsBubbleVisible = NavigationCounts.NumberOfPendingEngagementsReview > 0,
                                        AutomationID = "leftNavEngagements"
                                    }
                                };

                                // Pending reviews add to the Engagements header total.
                                count += NavigationCounts.NumberOfPendingEngagementsReview;

                            }
                            // Engagement approvals are listed only when some are pending.
                            if (NavigationCounts.SowEngagementApprovalCount > 0)
                            {
                                // Approve Engagements routes through the client engagement
                                // approval path in NavigateToEngagementListPage.
                                main.Children.Add(new LeftNavigationChildData
                                {
                                    Text = "Approve_Engagements".GetResxNameByValue(),
                                    ID = "approveengagement",
                                    BubbleText = GetBubbleString(NavigationCounts.SowEngagementApprovalCount),
                                    IsBubbleVisible = NavigationCounts.SowEngagementApprovalCount > 0,
                                    AutomationID = "leftNavApproveEngagements"
                                });

                                // Example: pending reviews 1 and approvals 2 give an Engagements
                                // bubble of "3".
                                count += NavigationCounts.SowEngagementApprovalCount;
                            }

                            // An Engagements header with no children is not added.
                            if (main.Children.Count > 0)
                            {
                                main.HeaderBubbleText = GetBubbleString(count);
                                main.IsBubbleVisible = count > 0;

                                NavigationItems.Add(main);
                            }
                        }
                    }
                }

                #endregion

                #region Service Provider

                else if (userType == (int)UserType.ServiceProvider && App.UserSession.CurrentUserInfo != null)
                {
                    // Documents to Sign for suppliers requires ZCW access and a SOW supplier type.
                    // The check for a positive type precedes the equality test.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.SupplierTypeID > 0 && App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.SOW)
                    {
                        // For SOW suppliers this fills the header object created before the role
                        // sections. It happens only when there is something to sign.
                        if (NavigationCounts.SOWReqisitionDashletteCount > 0 || NavigationCounts.SOWDashletteCount > 0)
                        {
                            // The supplier version sets no ObjectType, so lookups by the DocuSign
                            // module type only match the client header.
                            main.HeaderText = "LBL_DOCUMENTS_TOSIGN".GetResxNameByValue();
                            // This automation ID differs from the client header's, so UI tests can
                            // tell the two apart.
                            main.AutomationID = "leftNavHeaderDocumenttosign";
                            // The supplier Documents to Sign header is built as an expander, like
                            // the client one.
                            main.IsExpander = true;
                            // Same icon as the client Documents to Sign header.
                            main.ProfileImage = "icon_dashboard_document_to_sign_2x";
                            // SOW requisition documents to sign are listed only when positive.
                            if (NavigationCounts.SOWReqisitionDashletteCount > 0)
                            {
                                // The supplier text is the SOW requisitions label, but the ID is
                                // the same DocuSign route the client uses.
                                main.Children.Add(new LeftNavigationChildData
                                {
                                    Text = "SOW_Requisitions".GetResxNameByValue(),
                                    ID = "sowdocusigndocuments",
                                    BubbleText = GetBubbleString(NavigationCounts.SOWReqisitionDashletteCount),
                                    IsBubbleVisible = NavigationCounts.SOWReqisitionDashletteCount > 0,
                                    AutomationID = "leftDocToSignSowRequsitionDocument"
                                });

                                // Adds to the supplier Documents to Sign total.
                                count += NavigationCounts.SOWReqisitionDashletteCount;
                            }

                            // This count is not part of the enclosing condition, so the header can
                            // be entered on the change request count and still get this child.
                            if (NavigationCounts.SOWEngagementDocsCountForServiceProvider > 0)
                            {
                                // The supplier engagements child uses the change request DocuSign
                                // ID.
                                main.Children.Add(new LeftNavigationChildData
                                {
                                    Text = "Engagements".GetResxNameByValue(),
                                    ID = "changerequestdocusigndocuments",
                                    BubbleText = GetBubbleString(NavigationCounts.SOWEngagementDocsCountForServiceProvider),
                                    IsBubbleVisible = NavigationCounts.SOWEngagementDocsCountForServiceProvider > 0,
                                    AutomationID = "leftDocToSignEngmentDocument"
                                });
                                // Adds to the supplier Documents to Sign total.
                                count += NavigationCounts.SOWEngagementDocsCountForServiceProvider;
                            }

                            // Added only when one of the two children was added.
                            if (main.Children.Count > 0)
                            {
                                main.HeaderBubbleText = GetBubbleString(count);
                                main.IsBubbleVisible = count > 0 ? true : false;

                                NavigationItems.Add(main);
                            }
                        }
                    }

                    // Reset before the supplier Requisitions section.
                    count = 0;
                    // A fresh header object for supplier Requisitions.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Same header text as the client Requisitions section, with a different
                    // automation ID.
                    main.HeaderText = "Requisitions".GetResxNameByValue();
                    // This initial visibility is overwritten from the count once children are
                    // added.
                    main.IsBubbleVisible = true;
                    // The supplier Requisitions header is built as an expander.
                    main.IsExpander = true;
                    // Automation ID for the supplier Requisitions header.
                    main.AutomationID = "leftNavHeaderRequisitions";
                    // Same icon as the client Requisitions header.
                    main.ProfileImage = "icon_dashboard_requisition_2x";

                    // AllowRequisitions.Value throws if the flag has no value.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.AllowRequisitions.Value)
                    {
                        // Interviews and Manage Submissions are added together whenever
                        // requisitions are allowed, even with zero counts.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Interviews".GetResxNameByValue(),
                            ID = "sainterview",
                            BubbleText = GetBubbleString(NavigationCounts.InterviewCount),
                            IsBubbleVisible = NavigationCounts.InterviewCount > 0,
                            AutomationID = "leftNavInterviews"
                        });

                        // Interview counts add to the supplier Requisitions total.
                        count += NavigationCounts.InterviewCount;

                        // The supplier Manage Submissions child is driven by
                        // RequisitionApprovalCount, not ManageSubmissionApprovalCount as on the
                        // client side.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Manage_Submissions".GetResxNameByValue(),
                            ID = "viewopenrequisition",
                            BubbleText = GetBubbleString(NavigationCounts.RequisitionApprovalCount),
                            IsBubbleVisible = NavigationCounts.RequisitionApprovalCount > 0,
                            AutomationID = "leftNavManageSubmission"
                        });

                        // Adds the requisition approval count to the header total.
                        count += NavigationCounts.RequisitionApprovalCount;

                        // Set early and overwritten after the SOW check below with the final
                        // total.
                        main.HeaderBubbleText = GetBubbleString(count);
                        // Hidden again if both counts are zero.
                        main.IsBubbleVisible = count > 0;
                    }

                    // AllowSOWRequisition.Value throws if the flag has no value, and this check
                    // comes before the role list is consulted.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.AllowSOWRequisition.Value)
                    {
                        // A local flag, so this supplier decision does not touch the client
                        // isSOWAllowed logic.
                        var isSOWRequisitionAllowed = true;
                        // Suppliers use the same role permission list as clients.
                        var supplierRolesPermissions = App.UserSession.CurrentUserInfo.RolesPermissionMappingLst;
                        // A non-empty role list decides by the SOW requisitions view permission
                        // alone.
                        if (supplierRolesPermissions != null && supplierRolesPermissions.Count > 0)
                        {
                            // Same exact permission name match as the client Requisitions section.
                            isSOWRequisitionAllowed = supplierRolesPermissions.Any(c => c.PermissionName == "evvalor.com/vms/sowrequisitions/view");
                        }
                        else
                        {
                            // The outer check already made AllowSOWRequisition true, so this
                            // depends on IsZCWAccessible and then ShowSOWPreference.
                            if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.UserPermissions.AllowSOWRequisition.Value)
                            {
                                // Example: ZCW access with ShowSOWPreference false hides SOW
                                // Requisitions for a role-less supplier.
                                isSOWRequisitionAllowed = App.UserSession.CurrentUserInfo.ShowSOWPreference;
                            }
                            else
                            {
                                // Without ZCW access, SOW requisitions stay hidden.
                                isSOWRequisitionAllowed = false;
                            }
                        }

                        // When allowed, the child is added whatever its count.
                        if (isSOWRequisitionAllowed)
                        {
                            // Uses the same ID as the client child, so it reaches the vendor
                            // contact flow in SowRequsitionMethod.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "SOW_Requisitions".GetResxNameByValue(),
                                ID = "sowrequisitions",
                                BubbleText = GetBubbleString(NavigationCounts.MySOWRequisitionCount),
                                IsBubbleVisible = NavigationCounts.MySOWRequisitionCount > 0,
                                AutomationID = "leftNavSowRequisition"
                            });

                            // Example: interviews 1, approvals 0 and my SOW requisitions 2 give a
                            // header bubble of "3".
                            count += NavigationCounts.MySOWRequisitionCount;
                        }
                    }


                    // The supplier Requisitions header is dropped when it has no children.
                    if (main.Children.Count > 0)
                    {
                        main.HeaderBubbleText = GetBubbleString(count);
                        main.IsBubbleVisible = count > 0;

                        NavigationItems.Add(main);
                    }
                }

                // count is reset so Time and Expense starts from zero after the role sections.
                count = 0;

                #endregion

                #region Time sheets and expense

                // Time and Expense is built for every user type that reaches this branch, and
                // added only if it gets children.
                main = new LeftNavigationData()
                {
                    Children = new List<LeftNavigationChildData>()
                };
                main.HeaderText = "Time_and_Expense".GetResxNameByValue();
                main.IsExpander = true;
                // RefreshPullCount maps both time and expense refreshes onto this ObjectType to
                // find this header.
                main.ObjectType = (int)EngagementModuleTitle.MyTimeAndExpense;
                // Automation ID for the Time and Expense header.
                main.AutomationID = "leftNavHeaderTimesheetCapitals";
                // Icon for the Time and Expense header.
                main.ProfileImage = "icon_dashboard_time_expense_2x";

                // Suppliers' Timesheets entry depends on ZCW access, not on the permission matrix.
                if (userType == (int)UserType.ServiceProvider)
                {
                    // Suppliers only get the Timesheets entry when IsZCWAccessible is set.
                    if (App.UserSession != null && App.UserSession.CurrentUserInfo != null && App.UserSession.CurrentUserInfo.UserPermissions != null && App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible)
                    {
                        // Each null in the chain is checked above before IsZCWAccessible is read.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Timesheets_Capital".GetResxNameByValue(),
                            ID = "viewtimesheet",
                            AutomationID = "leftNavTimesheetCapitals"
                        });
                    }
                }
                else
                {
                    // Non-clients always see Timesheets; clients need TimesheetAllowed in the
                    // permission matrix.
                    if ((userType != (int)UserType.Client) || customPermissionMatrix.TimesheetAllowed)
                    {
                        // For clients this also needs TimesheetAllowed in the permission matrix.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Timesheets_Capital".GetResxNameByValue(),
                            ID = "viewtimesheet",
                            AutomationID = "leftNavTimesheetCapitals"
                        });
                    }
                }

                // Only clients get approval children in this section.
                if (userType == (int)UserType.Client)
                {
                    // Timesheet approvals are listed only when positive.
                    if (NavigationCounts.TimeSheetApprovalCount > 0)
                    {
                        // RefreshPullCount searches for this ID to update the timesheet approval
                        // bubble.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Timesheets".GetResxNameByValue(),
                            ID = "approvetimesheet",
                            BubbleText = GetBubbleString(NavigationCounts.TimeSheetApprovalCount),
                            IsBubbleVisible = NavigationCounts.TimeSheetApprovalCount > 0,
                            AutomationID = "leftNavApproveTimesheets"
                        });

                        // Timesheet approvals add to the Time and Expense total.
                        count += NavigationCounts.TimeSheetApprovalCount;
                    }

                    // SOW timesheet approvals are listed only when positive.
                    if (NavigationCounts.SOWTimesheetApprovalCount > 0)
                    {
                        // Routes to the SOW timesheet approval list.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "LBL_APPROVE_SOW_TIMESHEET".GetResxNameByValue(),
                            ID = "approvesowtimesheet",
                            BubbleText = GetBubbleString(NavigationCounts.SOWTimesheetApprovalCount),
                            IsBubbleVisible = NavigationCounts.SOWTimesheetApprovalCount > 0,
                            AutomationID = "leftNavSowApproveTimesheets"
                        });

                        // Example: timesheet approvals 2 and SOW timesheet approvals 3 give a
                        // header bubble of "5".
                        count += NavigationCounts.SOWTimesheetApprovalCount;
                    }

                    // Clients always get the SOW timesheet entry, whatever their counts.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "LBL_SOW_TIMESHEET".GetResxNameByValue(),
                        ID = "sowviewtimesheet",
                        AutomationID = "leftNavSowTimesheet"
                    });
                }

                // Resources get the SOW timesheet child only through the string flag check below.
                if (userType == (int)UserType.Resource)
                {
                    // The flag is a string, and only the exact text "True" enables the entry.
                    if (App.UserSession.CurrentUserInfo.MemSOWTSAddNew == "True")
                    {
                        // The child is the same as the client's SOW timesheet entry.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "LBL_SOW_TIMESHEET".GetResxNameByValue(),
                            ID = "sowviewtimesheet",
                            AutomationID = "leftNavSowTimesheet"
                        });
                    }
                }

                // Suppliers get the SOW timesheet child only when their SOW timesheet flag is
                // true.
                if (userType == (int)UserType.ServiceProvider)
                {
                    // Comparing with true means a false flag, or an absent one if the type allows
                    // it, leaves the child out.
                    if (App.UserSession.CurrentUserInfo.SupplierAllowSOWTimesheet == true)
                    {
                        // The same SOW timesheet entry as for clients and resources.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "LBL_SOW_TIMESHEET".GetResxNameByValue(),
                            ID = "sowviewtimesheet",
                            AutomationID = "leftNavSowTimesheet"
                        });
                    }
                }

                // Expense reports need the client expense module flag for every user type, not
                // only for clients.
                if (App.UserSession != null && App.UserSession.CurrentUserInfo != null && App.UserSession.CurrentUserInfo.UserPermissions != null && App.UserSession.CurrentUserInfo.UserPermissions.IsClientExpenseModuleEnabled)
                {
                    // As with timesheets, only clients are filtered by the permission matrix for
                    // expense reports.
                    if ((userType != (int)UserType.Client) || customPermissionMatrix.ExpenseAllowed)
                    {
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Expense_Reports".GetResxNameByValue(),
                            ID = "viewexpense",
                            AutomationID = "leftNavExpenseReports"
                        });
                    }

                    // Approve expense is client-only and needs a positive approval count.
                    if (userType == (int)UserType.Client && NavigationCounts.ExpenseApprovalCount > 0)
                    {
                        // RefreshPullCount finds this child by its "approveexpense" ID.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Expense_Reports".GetResxNameByValue(),
                            ID = "approveexpense",
                            BubbleText = GetBubbleString(NavigationCounts.ExpenseApprovalCount),
                            IsBubbleVisible = NavigationCounts.ExpenseApprovalCount > 0,
                            AutomationID = "leftNavApproveExpenseReports"
                        });

                        // Expense approvals add to the Time and Expense total.
                        count += NavigationCounts.ExpenseApprovalCount;
                    }
                }

                // Dropped when no timesheet or expense child was added.
                if (main.Children.Count > 0)
                {
                    // The header bubble counts only approval children, because the view entries
                    // carry no counts.
                    main.HeaderBubbleText = GetBubbleString(count);
                    main.IsBubbleVisible = count > 0;

                    NavigationItems.Add(main);
                }

                #endregion

                #region Projects and adjustments

                // Projects and Adjustments exist only for clients.
                count = 0;
                if (userType == (int)UserType.Client)
                {
                    // A fresh header object for Projects.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Projects header text, automation ID and icon.
                    main.HeaderText = "Projects".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderProjects";
                    main.ProfileImage = "icon_dashboard_projects_2x";
                    // This runs only for clients, so the user-type part is false and
                    // ProjectAllowed alone decides.
                    if ((userType != (int)UserType.Client) || customPermissionMatrix.ProjectAllowed)
                    {
                        // The view projects child carries no bubble.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Projects".GetResxNameByValue(),
                            ID = "viewprojects",
                            AutomationID = "leftNavPorjects"
                        });
                    }

                    // Project approvals are listed only when positive.
                    if (NavigationCounts.ProjectApprovalCount > 0)
                    {
                        // Routes directly to the project approval list.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Projects".GetResxNameByValue(),
                            ID = "approveprojects",
                            BubbleText = GetBubbleString(NavigationCounts.ProjectApprovalCount),
                            IsBubbleVisible = NavigationCounts.ProjectApprovalCount > 0,
                            AutomationID = "leftNavApproveProjects"
                        });

                        // Project approvals form the whole Projects header total.
                        count += NavigationCounts.ProjectApprovalCount;
                    }

                    // The Projects header needs at least one of its two children.
                    if (main.Children.Count > 0)
                    {
                        main.HeaderBubbleText = GetBubbleString(count);
                        main.IsBubbleVisible = count > 0;

                        NavigationItems.Add(main);
                    }

                    // Reset before Adjustments.
                    count = 0;
                    // A fresh header object for Adjustments.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Adjustments header text and icon.
                    main.HeaderText = "Adjustments".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderAdjustments";
                    main.ProfileImage = "icon_dashboard_adjustment_2x";
                    // Adjustments has only the approval child, so it appears only with pending
                    // adjustments.
                    if (NavigationCounts.AdjustmentApprovalCount > 0)
                    {
                        // Routes directly to the adjustment approval list.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Adjustments".GetResxNameByValue(),
                            ID = "approveadjustments",
                            BubbleText = GetBubbleString(NavigationCounts.AdjustmentApprovalCount),
                            IsBubbleVisible = NavigationCounts.AdjustmentApprovalCount > 0,
                            AutomationID = "leftNavApproveAdjustments"
                        });

                        // The header total equals the adjustment approval count.
                        count += NavigationCounts.AdjustmentApprovalCount;
                    }

                    // Skipped when no adjustments are pending.
                    if (main.Children.Count > 0)
                    {
                        main.HeaderBubbleText = GetBubbleString(count);
                        main.IsBubbleVisible = count > 0;

                        NavigationItems.Add(main);
                    }
                }

                #endregion

                #region Invoices and Rebates

                // Reset before the Invoices section.
                count = 0;
                // Suppliers and clients build different Invoices sections, and resources get none.
                if (userType == (int)UserType.ServiceProvider)
                {
                    // A fresh header object for supplier Invoices.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Supplier Invoices header text, automation ID and icon.
                    main.HeaderText = "Invoices".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderInvoices";
                    main.ProfileImage = "icon_dashboard_invoice_2x";
                    // The Invoices child is added whatever the invoice count, so this header
                    // always has at least one child.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Invoices".GetResxNameByValue(),
                        ID = "viewinvoices",
                        BubbleText = GetBubbleString(NavigationCounts.InvoicesCount),
                        IsBubbleVisible = NavigationCounts.InvoicesCount > 0,
                        AutomationID = "leftNavInvoices"
                    });

                    // Invoice counts add to the supplier Invoices total.
                    count += NavigationCounts.InvoicesCount;

                    // Credit memos need both misc document permissions plus a positive count and a
                    // SOW or labor supplier type.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.AllowMiscDocs && App.UserSession.CurrentUserInfo.UserPermissions.IsMiscDocsApproval)
                    {
                        // Example: a recruitment supplier with 5 pending credit memos gets no
                        // credit memo child.
                        if (NavigationCounts.CreditMemoApprovalCount > 0 && (App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.SOW || App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.LABOR))
                        {
                            // Routes to the misc document approval list filtered to credit memos.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Approve_Credit_Memos".GetResxNameByValue(),
                                ID = "approvemiscdocs",
                                BubbleText = GetBubbleString(NavigationCounts.CreditMemoApprovalCount),
                                IsBubbleVisible = NavigationCounts.CreditMemoApprovalCount > 0,
                                AutomationID = "leftNavApproveCreditMemos"
                            });

                            // Credit memos add to the Invoices total.
                            count += NavigationCounts.CreditMemoApprovalCount;
                        }
                    }

                    // Rebates use the same two permissions but have no supplier type restriction.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.AllowMiscDocs && App.UserSession.CurrentUserInfo.UserPermissions.IsMiscDocsApproval)
                    {
                        // Rebates are listed only when positive.
                        if (NavigationCounts.RebateApprovalCount > 0)
                        {
                            // For suppliers this ID opens the misc document list filtered to
                            // rebates.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Approve_Rebates".GetResxNameByValue(),
                                ID = "approverebatemiscdocs",
                                BubbleText = GetBubbleString(NavigationCounts.RebateApprovalCount),
                                IsBubbleVisible = NavigationCounts.RebateApprovalCount > 0,
                                AutomationID = "leftNavApproveRebates"
                            });

                            // Example: invoices 4, credit memos 1 and rebates 2 give a header
                            // bubble of "7".
                            count += NavigationCounts.RebateApprovalCount;
                        }
                    }

                    // The supplier Invoices header is always added, since its Invoices child is
                    // unconditional.
                    main.HeaderBubbleText = GetBubbleString(count);
                    // The bubble is hidden when the total is zero, although the header is still
                    // added.
                    main.IsBubbleVisible = count > 0;

                    // Always added for suppliers.
                    NavigationItems.Add(main);
                }
                else if (userType == (int)UserType.Client)
                {
                    // Reset for the client Invoices section.
                    count = 0;
                    // A fresh header object for client Invoices.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // The client header reuses the Invoices text but gets a different automation
                    // ID from the supplier header.
                    main.HeaderText = "Invoices".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavInvoices";
                    // Same icon as the supplier Invoices header.
                    main.ProfileImage = "icon_dashboard_invoice_2x";

                    // Invoice approvals are listed only when positive.
                    if (NavigationCounts.InvoiceApprovalCount > 0)
                    {
                        // Routes directly to the invoice approval list.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Invoices".GetResxNameByValue(),
                            ID = "approveinvoices",
                            BubbleText = GetBubbleString(NavigationCounts.InvoiceApprovalCount),
                            IsBubbleVisible = NavigationCounts.InvoiceApprovalCount > 0,
                            AutomationID = "leftNavApproveInvoices"
                        });

                        // Invoice approvals add to the client Invoices total.
                        count += NavigationCounts.InvoiceApprovalCount;
                    }

                    // Service invoice approvals are listed only when positive.
                    if (NavigationCounts.ServiceInvoiceApprovalCount > 0)
                    {
                        // Routes through the division and requisition type selection for service
                        // invoices.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Service_Invoices".GetResxNameByValue(),
                            ID = "approveserviceinvoices",
                            BubbleText = GetBubbleString(NavigationCounts.ServiceInvoiceApprovalCount),
                            IsBubbleVisible = NavigationCounts.ServiceInvoiceApprovalCount > 0,
                            AutomationID = "leftNavApproveServiceInvoices"
                        });

                        // Service invoice approvals add to the same total.
                        count += NavigationCounts.ServiceInvoiceApprovalCount;
                    }

                    // The client invoice header is added only when one of the two invoice counts
                    // is positive.
                    if (NavigationCounts.InvoiceApprovalCount > 0 || NavigationCounts.ServiceInvoiceApprovalCount > 0)
                    {
                        // Set here and recomputed again if rebates follow.
                        main.HeaderBubbleText = GetBubbleString(count);
                        main.IsBubbleVisible = count > 0;

                        // At this point the header is in the list and can still be changed through
                        // the main reference.
                        NavigationItems.Add(main);
                    }

                    // Example: invoices 0, service invoices 0 and rebates 4 add a rebate-only
                    // Invoices header showing "4". Invoices 2 and rebates 4 update the already
                    // listed header to "6".
                    if (NavigationCounts.RebateApprovalCount > 0)
                    {
                        // For clients this ID opens the dedicated rebate page.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "Approve_Rebates".GetResxNameByValue(),
                            ID = "approverebatemiscdocs",
                            BubbleText = GetBubbleString(NavigationCounts.RebateApprovalCount),
                            IsBubbleVisible = NavigationCounts.RebateApprovalCount > 0,
                            AutomationID = "leftNavApproveRebates"
                        });

                        // Rebates add to the client Invoices total.
                        count += NavigationCounts.RebateApprovalCount;

                        // Recomputed so the bubble includes rebates.
                        main.HeaderBubbleText = GetBubbleString(count);
                        // Visibility follows the new total.
                        main.IsBubbleVisible = count > 0;

                        // The invoice header may already be in the list from the invoice counts.
                        if (!NavigationItems.Contains(main))
                            NavigationItems.Add(main);
                    }
                }

                #endregion

                #region Pay history, documents and Enrollment

                // Reset before the payments and documents sections.
                count = 0;
                // Suppliers get Payments, optional Documents and optional Engagements.
                if (userType == (int)UserType.ServiceProvider)
                {
                    // A fresh header object for supplier Payments.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Payments header text, automation ID and icon.
                    main.HeaderText = "Payments".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderPayments";
                    main.ProfileImage = "icon_dashboard_projects_2x";
                    // Payment history carries no count.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Payment_History".GetResxNameByValue(),
                        ID = "supplierpayhistory",
                        AutomationID = "leftNavPaymentHistory"
                    });
                    // Payments is added with no bubble values set.
                    NavigationItems.Add(main);

                    // The Documents section for suppliers needs ZCW access.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible)
                    {
                        // A fresh header object for supplier Documents.
                        main = new LeftNavigationData()
                        {
                            Children = new List<LeftNavigationChildData>()
                        };
                        // Documents header text, icon and automation ID.
                        main.HeaderText = "Documents".GetResxNameByValue();
                        main.ProfileImage = "icon_dashboard_documents_2x";
                        main.IsExpander = true;
                        main.AutomationID = "leftNavHeaderDocuments";
                        // Required documents go through the vendor contact lookup in
                        // NavigateToDocumentsListPage.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "DASHLETCAPTION_REQUIRED_DOCUMENTS".GetResxNameByValue(),
                            ID = "requireddocuments",
                            IsBubbleVisible = false,
                            AutomationID = "leftNavDocuments"
                        });

                        // Diversity certifications open directly.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "DIVERSITY_CERTIFICATIONS".GetResxNameByValue(),
                            ID = "diversitycertifications",
                            AutomationID = "leftNavDiversity"
                        });

                        // Work orders are only listed for MSP and recruitment suppliers.
                        if (App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.MSP || App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.Recruitment)
                        {
                            // Routes to the work order list.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "Work_Orders".GetResxNameByValue(),
                                ID = "workorders",
                                BubbleText = GetBubbleString(NavigationCounts.WorkOrderCount),
                                IsBubbleVisible = NavigationCounts.WorkOrderCount > 0,
                                AutomationID = "leftNavWorkOrders"
                            });

                            // Only work orders contribute to this count.
                            count += NavigationCounts.WorkOrderCount;
                        }

                        // The Documents header bubble reflects only the work order count, because
                        // the other two children carry no counts.
                        main.HeaderBubbleText = GetBubbleString(count);
                        // Hidden when there are no work orders or the supplier type has none.
                        main.IsBubbleVisible = count > 0;

                        // The Documents header is always added once ZCW access passes.
                        NavigationItems.Add(main);

                    }

                    // SOW suppliers get Engagements only when both engagement and SOW requisition
                    // permissions are true.
                    if (App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.SOW && App.UserSession.CurrentUserInfo != null)
                    {
                        // Comparing both flags with true means a missing value, if the type allows
                        // one, blocks the section just as false does.
                        if (App.UserSession.CurrentUserInfo.UserPermissions.AllowEngagement == true && App.UserSession.CurrentUserInfo.UserPermissions.AllowSOWRequisition == true)
                        {
                            // The initializer leaves Children unset, and the list is assigned
                            // next.
                            main = new LeftNavigationData()
                            {
                                HeaderText = "Engagements".GetResxNameByValue(),
                                IsExpander = true,
                                ProfileImage = "icon_dashboard_engagements_2x",
                                AutomationID = "leftNavHeaderEngagements"
                            };

                            // The Engagements section has exactly one child for SOW suppliers.
                            main.Children = new List<LeftNavigationChildData>()
                        {
                            new LeftNavigationChildData
                                        {
                                            // Routes to viewengagement, which for suppliers goes
                                            // through the vendor contact lookup.
                                            Text = "Engagements".GetResxNameByValue(),
                                            ID = "viewengagement",
                                            BubbleText = GetBubbleString(NavigationCounts.NumberOfPendingEngagementsReview),
                                            IsBubbleVisible = NavigationCounts.NumberOfPendingEngagementsReview > 0,
                                            AutomationID = "leftNavEngagements"
                                        }
                        };

                            // The count is added here, but no header bubble values are assigned
                            // for this section.
                            count += NavigationCounts.NumberOfPendingEngagementsReview;
                            // Added whenever both permissions are true.
                            NavigationItems.Add(main);
                        }
                    }
                }
                else if (userType == (int)UserType.Resource)
                {
                    // Resources reaching this branch have completed enrollment.
                    count = 0;
                    // A fresh header object for resource Payments.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Resource Payments header text and icon, shared with suppliers.
                    main.HeaderText = "Payments".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderPayments";
                    main.ProfileImage = "icon_dashboard_projects_2x";
                    // Resources have their own pay history ID.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Payment_History".GetResxNameByValue(),
                        ID = "resourcepayhistory",
                        AutomationID = "leftNavPaymentsHistory"
                    });

                    // Added with no bubble.
                    NavigationItems.Add(main);

                    #region Enrollment

                    // Enrolled resources still get an Enrollment section, now with its own
                    // automation IDs.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Enrollment header text, automation ID and icon.
                    main.HeaderText = "Enrollment".GetResxNameByValue();
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderEnrollment";
                    main.ProfileImage = "icon_dashboard_enrollment_2x";
                    // Same enrollment ID as the enrollment-only menu.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Enrollment".GetResxNameByValue(),
                        ID = "enrollment",
                        AutomationID = "leftNavEnrollment"
                    });
                    // Always added for enrolled resources.
                    NavigationItems.Add(main);

                    #endregion

                    #region Documents

                    // A fresh header object for resource Documents.
                    main = new LeftNavigationData()
                    {
                        Children = new List<LeftNavigationChildData>()
                    };
                    // Resource Documents header text, icon and automation ID.
                    main.HeaderText = "Documents".GetResxNameByValue();
                    main.ProfileImage = "icon_dashboard_documents_2x";
                    main.IsExpander = true;
                    main.AutomationID = "leftNavHeaderDocuments";
                    // The label is built from two resource strings joined by a space.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "COM_PROJECT".GetResxNameByValue() + " " + "LBL_Document".GetResxNameByValue(),
                        ID = "projectdocuments",
                        IsBubbleVisible = false,
                        AutomationID = "leftNavDocuments"
                    });
                    // Pending documents reuse the project document list with its pending flag.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Pending_Documents".GetResxNameByValue(),
                        ID = "pendingdocuments",
                        AutomationID = "leftNavPendingDocuments"
                    });
                    // Personal documents open a separate resource page.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "LBL_CANDIDATES_DETAILS_PERSONAL".GetResxNameByValue() + " " + "Documents".GetResxNameByValue(),
                        ID = "personaldocuments",
                        AutomationID = "leftNavPersonalDocuments"
                    });

                    // Always added for resources.
                    NavigationItems.Add(main);

                    #endregion

                    #region Provisioning
                    // Provisioning needs both the visibility permission and a positive
                    // acknowledgement count.
                    if (App.UserSession.CurrentUserInfo.UserPermissions.EquipmentAcknowledgmentVisible)
                    {
                        if (NavigationCounts.EquipmentAcknowledgmentCount > 0)
                        {
                            // A fresh header object for Provisioning.
                            main = new LeftNavigationData()
                            {
                                Children = new List<LeftNavigationChildData>()
                            };
                            // Provisioning header text, automation ID and icon.
                            main.HeaderText = "LBL_PROVISIONING".GetResxNameByValue();
                            main.IsExpander = true;
                            main.AutomationID = "leftNavHeaderProvisioning";
                            main.ProfileImage = "icon_dashboard_provisioning_2x";
                            // The only child in Provisioning.
                            main.Children.Add(new LeftNavigationChildData
                            {
                                Text = "LBL_EQUIPMENT_ACKNOWLEDGMENT".GetResxNameByValue(),
                                ID = "provisioningequipmentacknowledgement",
                                BubbleText = GetBubbleString(NavigationCounts.EquipmentAcknowledgmentCount),
                                IsBubbleVisible = NavigationCounts.EquipmentAcknowledgmentCount > 0,
                                AutomationID = "leftNavEquipmentAcknoledgment"
                            });

                            // The header total equals the acknowledgement count.
                            count += NavigationCounts.EquipmentAcknowledgmentCount;

                            // For example a count of 2 shows "2" on both the child and the header.
                            main.HeaderBubbleText = GetBubbleString(count);
                            main.IsBubbleVisible = count > 0;

                            // Added only when acknowledgements are pending.
                            NavigationItems.Add(main);
                        }
                    }
                    #endregion
                }

                #endregion

                #region Profile
                // The profile entry is added for every enrolled user path, and it is the one the
                // dossier callback looks up.
                main = new LeftNavigationData()
                {
                    Children = new List<LeftNavigationChildData>()
                };
                // IsProfile is the marker that the dossier callback searches for when it sets the
                // photo.
                main.IsProfile = true;
                // The role text has the form "(Supplier)" and is built by GetUserRole.
                main.UserRole = GetUserRole(userType);
                // The header shows the user's full name from the session.
                main.HeaderText = App.UserSession.CurrentUserInfo.FullName;
                // The platform-specific default photo shows until the dossier callback replaces
                // it.
                main.ProfileImage = Device.RuntimePlatform == Device.iOS ? "default_photo.png" : "default_photo2x.png";
                // The role text, for example "(Client)", is also kept on the session.
                App.UserSession.UserType = main.UserRole;
                // The dossier request is not awaited. The profile image is updated when its
                // response arrives.
                GetDossierDetails();
                // Added to the list synchronously, so the entry already exists when the dossier
                // callback looks it up.
                NavigationItems.Add(main);
                #endregion

                #region My Profile
                // A fresh header object for My Profile.
                main = new LeftNavigationData()
                {
                    Children = new List<LeftNavigationChildData>()
                };
                // My Profile header text and automation ID.
                main.HeaderText = "My_Profile".GetResxNameByValue();
                main.IsExpander = true;
                main.AutomationID = "leftNavHeaderMyProfile";
                main.ObjectName = "My_Profile".GetResxNameByValue();
                // Tagged with the MyProfile module type so it can be found by ObjectType.
                main.ObjectType = (int)EngagementModuleTitle.MyProfile;
                // Clients get Information, Security, Contact Us and Settings.
                if ((int)UserType.Client == userType)
                {
                    // Each profile child routes directly to its page.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Information".GetResxNameByValue(),
                        ID = "information",
                        AutomationID = "leftNavInformation"
                    });
                    // Security is shared by all three profile variants.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Security".GetResxNameByValue(),
                        ID = "security",
                        AutomationID = "leftNavSecurity"
                    });
                    // Contact Us is shared by all three profile variants.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Contact_Us".GetResxNameByValue(),
                        ID = "contactus",
                        AutomationID = "leftNavContactUs"
                    });
                    // Settings appears only in the client variant.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Settings".GetResxNameByValue(),
                        ID = "settings",
                        AutomationID = "leftNavSettings"
                    });
                }
                else if (((int)UserType.ServiceProvider == userType) && App.UserSession.CurrentUserInfo != null && App.UserSession.CurrentUserInfo.GlobalSupplierID > 0)
                {
                    // Suppliers with a GlobalSupplierID of 0 or less fall to the final else and
                    // get the three-item list without Review Ratings.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Information".GetResxNameByValue(),
                        ID = "information",
                        AutomationID = "leftNavInformation"
                    });
                    // Review ratings are only for suppliers with a global ID.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Review_Ratings".GetResxNameByValue(),
                        ID = "reviewratings",
                        AutomationID = "leftNavReviewRatings"
                    });
                    // Security child for suppliers.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Security".GetResxNameByValue(),
                        ID = "security",
                        AutomationID = "leftNavSecurity"
                    });
                    // Contact Us child for suppliers.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Contact_Us".GetResxNameByValue(),
                        ID = "contactus",
                        AutomationID = "leftNavContactUs"
                    });
                    // The email suppression entry appears only while the app-level suppression
                    // flag is set.
                    if (App.IsEmailSupressedOrNot)
                    {
                        // EmailSupressedMethod later finds this child by its "EmailSupress" ID to
                        // flag it.
                        main.Children.Add(new LeftNavigationChildData
                        {
                            Text = "LBL_E-MAIL_SUPPRESSION".GetResxNameByValue(),
                            ID = "EmailSupress",
                            AutomationID = "leftNavEmailSupress"
                        });

                    }
                }
                else
                {
                    // Resources and suppliers without a global ID get Information, Security and
                    // Contact Us.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Information".GetResxNameByValue(),
                        ID = "information",
                        AutomationID = "leftNavInformation"
                    });
                    // Security child in the default variant.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Security".GetResxNameByValue(),
                        ID = "security",
                        AutomationID = "leftNavSecurity"
                    });
                    // Contact Us child in the default variant.
                    main.Children.Add(new LeftNavigationChildData
                    {
                        Text = "Contact_Us".GetResxNameByValue(),
                        ID = "contactus",
                        AutomationID = "leftNavContactUs"
                    });
                }
                // My Profile is always added, even though the client check above uses the cached
                // userType.
                NavigationItems.Add(main);
                #endregion
            }

            // Logout is always the last item for every user type.
            NavigationItems.Add(new LeftNavigationData()
            {
                HeaderText = "Logout".GetResxNameByValue(),
                IsLogout = true,
                AutomationID = "leftNavLogout"
            });

            // Returns the same list instance stored in NavigationItems, so later changes from the
            // dossier callback show in the returned list unless another build has replaced it.
            return NavigationItems;
        }
        /// <summary>
        /// Gets the bubble string.
        /// </summary>
        /// <returns>The bubble string.</returns>
        /// <param name="count">Count.</param>
        string GetBubbleString(int count)
        {
            // Counts up to 100 are shown as digits. For example, 100 gives "100", while 101 gives
            // "99+".
            if (count <= 100)
            {
                // Negative counts also take this branch and keep their minus sign, so -2 becomes
                // "-2".
                return count.ToString();
            }

            // Every count from 101 upward gives this fixed text.
            return "99+";
        }

        /// <summary>
        /// Gets the user role.
        /// </summary>
        /// <returns>The user role.</returns>
        /// <param name="userTypeId">User type identifier.</param>
        string GetUserRole(int userTypeId)
        {
            // Stays empty for user types with no case below.
            string roleType = string.Empty;

            // Maps the numeric user type onto a UserRole member.
            switch (userTypeId)
            {
                case (int)UserType.ServiceProvider:
                    // Interpolating an enum value gives its member name, so a supplier's role text
                    // becomes "(Supplier)".
                    roleType = $"{UserRole.Supplier}";
                    break;

                case (int)UserType.Client:
                    // Clients get the Client role name.
                    roleType = $"{UserRole.Client}";
                    break;

                case (int)UserType.SOW:
                    // The SOW user type is shown with the ServiceProvider role name, not a SOW
                    // name.
                    roleType = $"{UserRole.ServiceProvider}";
                    break;

                case (int)UserType.Resource:
                    // Resources get the Resource role name.
                    roleType = $"{UserRole.Resource}";
                    break;
            }

            // A user type not listed above yields "()".
            return $"({roleType})";
        }

        /// <summary>
        /// Gets the dossier details.
        /// </summary>
        void GetDossierDetails()
        {
            // Only building the request and starting the call are covered here. The callback runs
            // later and has its own handling around the image fetch.
            try
            {
                // The request carries only the logged-on user.
                var userDossierDetailRequest = new UserDossierDetailRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                // The callback is an async lambda, so code after its awaited HTTP response runs
                // later still, after the host call has already returned.
                ServiceCaller.CallHostService<UserDossierDetailRequest, UserDossierDetailResponse>(userDossierDetailRequest, "GetUserDossierDetailRequest", async (UserDossierDetailResponse dossierDetailResponse) =>
                {
                    // On failure the profile keeps the default photo set during the menu build.
                    if (dossierDetailResponse.ResultSuccess)
                    {
                        // This callback runs after PopulateLeftMenuData has returned. It writes
                        // into whichever NavigationItems list is current at that moment and looks
                        // up the entry flagged IsProfile.
                        DossierResponse = dossierDetailResponse; // used in Profile section
                        // Reads back the property just assigned.
                        if (DossierResponse != null)
                        {
                            // A response without dossier details leaves the photo unchanged.
                            if (DossierResponse.UserDossierDetails != null)
                            {
                                // The image comes either from a server URL when cloud storage is
                                // off or from inline bytes when it is on.
                                if (!DossierResponse.UserDossierDetails.IsMobileCloudStorageServiceEnabled)
                                {
                                    // The "user.png" name is skipped, and the default photo is
                                    // shown instead of requesting it from the server.
                                    if (!string.IsNullOrEmpty(DossierResponse.UserDossierDetails.LoggedInUserProfileImageName) && !DossierResponse.UserDossierDetails.LoggedInUserProfileImageName.Contains("user.png"))
                                    {
                                        // Only the HTTP check and the menu update are inside this
                                        // handler.
                                        try
                                        {
                                            // A request is sent first to check that the image
                                            // exists. The menu only gets the server URL when the
                                            // response is 200 OK, so a missing file never replaces
                                            // the default photo with a broken link.
                                            HttpWebRequest webRequest = WebRequest.Create(App.UserSession.BaseServiceUrl + "/profileimages/" + DossierResponse.UserDossierDetails.LoggedInUserProfileImageName) as HttpWebRequest;
                                            // HttpWebRequest throws WebException for error
                                            // statuses such as 404, so a missing image reaches the
                                            // catch below rather than the status check.
                                            using (HttpWebResponse webResponse = await webRequest.GetResponseAsync() as HttpWebResponse)
                                            {
                                                // Any other non-OK status that does not throw leaves
                                                // the default photo in place.
                                                if (webResponse.StatusCode == HttpStatusCode.OK)
                                                {
                                                    // GetDossierDetails is called only from the profile
                                                    // section, so the list current at that time had one
                                                    // IsProfile entry.
                                                    NavigationItems.FirstOrDefault(x => x.IsProfile).ProfileImage = App.UserSession.BaseServiceUrl + "/profileimages/" + DossierResponse.UserDossierDetails.LoggedInUserProfileImageName;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any failure in the request or response falls back to
                                            // the platform default photo. It is logged without
                                            // surfacing to the user.
                                            NavigationItems.FirstOrDefault(x => x.IsProfile).ProfileImage = Device.RuntimePlatform == Device.iOS ? "default_photo.png" : "default_photo2x.png";
                                            // The exception is logged and nothing is shown to the
                                            // user.
                                            LoggerService.LogException(ex, false);
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the image name is empty or contains
                                        // "user.png".
                                        NavigationItems.FirstOrDefault(x => x.IsProfile).ProfileImage = Device.RuntimePlatform == Device.iOS ? "default_photo.png" : "default_photo2x.png";
                                    }
                                }
                                else
                                {
                                    // The cloud storage branch uses the dossier's inline image
                                    // bytes.
                                    try{
                                        // Null bytes leave the default photo from the menu build.
                                        if (DossierResponse.UserDossierDetails.ImagefileData != null)
                                        {
                                            // The factory builds a new MemoryStream each time the
                                            // image source is read. This lets the same byte array
                                            // be rendered more than once.
                                            NavigationItems.FirstOrDefault(x => x.IsProfile).ProfileImage = Xamarin.Forms.ImageSource.FromStream(() => { return new System.IO.MemoryStream(DossierResponse.UserDossierDetails.ImagefileData); });
                                        }
                                    }
                                    catch(Exception) 
                                    {
                                        // Any error while setting the stream image falls back to
                                        // the platform default photo.
                                        NavigationItems.FirstOrDefault(x => x.IsProfile).ProfileImage = Device.RuntimePlatform == Device.iOS ? "default_photo.png" : "default_photo2x.png";
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The failed dossier response is shown through the standard message
                        // dialog.
                        DialogService.ShowMessage(dossierDetailResponse);
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from building or starting the request are logged.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Logout this instance.
        /// </summary>
        /// <returns>The logout.</returns>
        async Task Logout()
        {
            // Closes the flyout before logging out.
            App.RootPage.IsPresented = false;

            // Popping to root first makes the first page of the detail stack the one that shows
            // the busy indicator.
            await AppNavigationService.NavigateBackToRoot();

            // MainPage is assumed to be a FlyoutPage. The busy indicator is shown on the view
            // model of the root page of its detail stack.
            var detailPage = ((FlyoutPage)Application.Current.MainPage).Detail;
            // The first page in the stack is the root. A binding context that is not a
            // BaseViewModel gives null here.
            var detailPageVM = detailPage.Navigation.NavigationStack.FirstOrDefault().BindingContext as BaseViewModel;

            // Set before dispatching so the indicator appears at once.
            detailPageVM.IsBusy = true;
            try
            {
                // BeginInvokeOnMainThread only queues the lambda, so this try covers the
                // scheduling and not the logout work that runs later.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Set again on the main thread before the logout request starts.
                    detailPageVM.IsBusy = true;

                    // The logout request's callback does the local logout and the final busy
                    // reset.
                    CommonFunction.LogoutService((response) =>
                    {
                        // Busy is set again in case something cleared it while the logout request
                        // was running.
                        if (!detailPageVM.IsBusy)
                        {
                            detailPageVM.IsBusy = true;
                        }


                        // The local session is logged out whatever the server response. An error
                        // message is shown only after that.
                        CommonFunction.Logout(this);

                        // A null response shows no dialog.
                        if (response != null && !response.ResultSuccess)
                        {
                            DialogService.ShowMessage(response);
                        }

                        // Cleared after the local logout and any error dialog call.
                        detailPageVM.IsBusy = false;
                    });
                });
            }
            catch (Exception ex)
            {
                // Exceptions raised while scheduling the logout are logged.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Manages the submission list page.
        /// </summary>
        /// <param name="selectedTitle">Selected title.</param>
        protected void ManageSubmissionListPage(string selectedTitle)
        {
            // A null App.AppData makes this method do nothing.
            if (App.AppData != null)
            {
                // The counts are refreshed from App.AppData. The cast gives null if AppData holds
                // another type.
                NavigationCounts = App.AppData as NotificationResponse;

                // Example: "saapprovallist" with pending counts goes to the staff augmentation
                // module, and "submissionsapproval" goes to ManageSubmission.
                if (NavigationCounts.ManageSubmissionApprovalCount > 0 || NavigationCounts.RequisitionApprovalCount > 0)
                {
                    SelectDivisionAndReqTypeBubbleCountListPage(selectedTitle == "saapprovallist" ? (int)EngagementModuleTitle.StaffAugmentationRequisition : ((int)EngagementModuleTitle.ManageSubmission), selectedTitle);
                }
                else
                {
                    // Select is lazy, and ToObservableCollection forces it to run. The new
                    // collection is discarded; only the changes to the shared items matter.
                    App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(c =>
                    {
                        // Non-empty bubble counts are cleared to empty. The Select calls are run
                        // only for this side effect on the shared items.
                        c.BubbleCount = !string.IsNullOrEmpty(c.BubbleCount) ? string.Empty : c.BubbleCount;
                        return c;
                    }).ToObservableCollection();

                    // Example: a cleared bubble count gives the automation ID "DivReqBubbleCount"
                    // with nothing appended.
                    App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(c =>
                    {
                        // The automation ID is rebuilt from the cleared bubble count.
                        c.BubbleCountAutomationID = "DivReqBubbleCount" + c.BubbleCount;
                        return c;
                    }).ToObservableCollection();

                    // Uses the stored division count property rather than counting the item list.
                    if (App.UserSession.CurrentUserInfo.DivisionDropDownItemCount > 1)
                    {
                        // With more than one division the user picks a division first. No request
                        // is made, so busy is released at once.
                        AppNavigationService.NavigateTo(new DivisionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                        // Cleared right after starting navigation, since no request is pending.
                        IsBusy = false;
                    }
                    else
                    {
                        // This guard stops a second tap from starting another requisition type
                        // request while one is in flight.
                        if (IsBusy)
                        {
                            // Returns without clearing IsBusy, leaving it to the flow already
                            // running.
                            return;
                        }

                        // Cleared in the callback's finally.
                        IsBusy = true;

                        // Always asks for the staff augmentation type, whichever title was chosen.
                        var reqTypeRequest = new RequisitionSelectionRequest()
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            ReqTypeId = ((int)RequisitionType.StaffAugmentation).ToString(),
                            LoggedonUser = App.UserSession.LoggedonUser
                        };

                        // The type count decides between the type picker and a direct list.
                        ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (r) =>
                        {
                            try
                            {
                                // A failed response shows its message and leaves navigation alone.
                                if (r.ResultSuccess)
                                {
                                    // An empty type list is stored as null.
                                    App.UserSession.RequisitionTypes = (r.reqTypes.Count() == 0) ? null : r.reqTypes;

                                    // Several requisition types lead to a type picker. A single
                                    // type is selected automatically and the target list opens
                                    // directly.
                                    if (r.reqTypes.Count() > 1)
                                    {
                                        // The picker receives the title so it can continue to the
                                        // right list.
                                        AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                    }
                                    else
                                    {
                                        // Zero types leaves the selected type null before the list
                                        // opens.
                                        App.UserSession.SelectedRequisionType = (r.reqTypes.Count() == 0) ? null : r.reqTypes[0];

                                        switch (selectedTitle)
                                        {
                                            // Submissions open the manage submission page.
                                            case "submissionsapproval":
                                                AppNavigationService.NavigateTo(new ManageSubmissionPageViewModel(false), false);
                                                break;

                                            // SA approvals open the approval list.
                                            case "saapprovallist":
                                                AppNavigationService.NavigateTo(new ApproveSARequisitionListPageViewModel(), false);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Failed type lookups show the response message.
                                    DialogService.ShowMessage(r);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Released however the callback ends.
                                IsBusy = false;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Selects the division and request type list page.
        /// </summary>
        /// <param name="moduleObjectID">module object identifier.</param>
        /// <param name="selectedTitle">Selected title.</param>
        /// <param name="_isReview">Whether the list is opened for review.</param>
        protected void SelectDivisionAndReqTypeBubbleCountListPage(int moduleObjectID, string selectedTitle, string _isReview = "false")
        {
            // Exceptions from the synchronous setup are logged below.
            try
            {
                // With several divisions, counts are fetched for every division and then the
                // division picker opens.
                if (App.UserSession.CurrentUserInfo.DivisionDropDownItemCount > 1)
                {
                    // Sends the full division list so the response can return it with counts
                    // filled in.
                    var req = new DivisonRequisitionBubbleCountsRequest()
                    {
                        Divisions = App.UserSession.CurrentUserInfo.DivisionDropDownItems,
                        ObjectID = moduleObjectID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    // SOW approval uses the statement-of-work type. Other submission and staff
                    // augmentation lists use staff augmentation.
                    if (moduleObjectID == (int)EngagementModuleTitle.ManageSubmission || moduleObjectID == (int)EngagementModuleTitle.StaffAugmentationRequisition)
                    {
                        // Example: module ManageSubmission with title "submissionsapproval" sends
                        // staff augmentation, and title "sowapprovallist" sends statement of work.
                        req.ReqTypeID = selectedTitle == "sowapprovallist" ? (int)RequisitionType.StatementOfWork : (int)RequisitionType.StaffAugmentation;
                    }

                    // Engagements always use the statement of work type.
                    if (moduleObjectID == (int)EngagementModuleTitle.ManageEngagement)
                    {
                        req.ReqTypeID = (int)RequisitionType.StatementOfWork;
                    }

                    // Bubble counts, their visibility and automation IDs are reset before the
                    // request. This happens even when the busy guard below then returns.
                    App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                    {
                        // Each of these ToList calls forces its lazy Select to run so that the
                        // item changes happen.
                        u.BubbleCount = null;
                        return u;
                    }).ToList();

                    App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                    {
                        // Bubbles are hidden until the new counts arrive.
                        u.IsBubbleCountVisible = false;
                        return u;
                    }).ToList();

                    App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                    {
                        // Automation IDs are cleared along with the counts.
                        u.BubbleCountAutomationID = string.Empty;
                        return u;
                    }).ToList();

                    // Only the exact string "true" marks the request as a review.
                    req.IsReview = _isReview == "true";

                    if (IsBusy)
                    {
                        return;
                    }

                    // Cleared in this request's finally.
                    IsBusy = true;

                    // The response divisions become the session's division list.
                    ServiceCaller.CallHostService<DivisonRequisitionBubbleCountsRequest, DivisonRequisitionBubbleCountsResponse>(req, "GetDivisonRequisitionBubbleCountsRequest", (res) =>
                    {
                        try
                        {
                            // The division list is replaced with the response's divisions before
                            // the success check.
                            App.UserSession.CurrentUserInfo.DivisionDropDownItems = res.Divisions;

                            // A failed bubble count request shows no message and does not
                            // navigate.
                            if (res.ResultSuccess)
                            {
                                // The picker receives the title so it can continue to the matching
                                // list.
                                AppNavigationService.NavigateTo(new DivisionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Released whatever the outcome.
                            IsBusy = false;
                        }
                    });
                }
                else
                {
                    // Service invoices need no requisition type, so they go straight to their
                    // list.
                    if ((int)EngagementModuleTitle.ServiceInvoice == moduleObjectID)
                    {
                        // Service invoices with one division skip the request entirely and do not
                        // touch IsBusy.
                        NavigateToAppropriateModuleListPage(moduleObjectID, selectedTitle);
                    }
                    else
                    {
                        // The type filter is set below according to the module.
                        var reqTypeRequest = new RequisitionSelectionRequest()
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            LoggedonUser = App.UserSession.LoggedonUser
                        };

                        // Staff augmentation lists choose between the SOW type and the SA type by
                        // title.
                        if (moduleObjectID == (int)EngagementModuleTitle.StaffAugmentationRequisition)
                        {
                            reqTypeRequest.ReqTypeId = selectedTitle == "sowapprovallist" ? ((int)RequisitionType.StatementOfWork).ToString() : ((int)RequisitionType.StaffAugmentation).ToString();
                        }
                        else
                        {
                            // Modules other than staff augmentation ask for all requisition types.
                            reqTypeRequest.ReqTypeId = string.Empty;
                        }

                        // Returns without clearing, leaving IsBusy to the request already running.
                        if (IsBusy)
                        {
                            return;
                        }

                        // Released by this callback's finally or by the nested request.
                        IsBusy = true;

                        // First step: fetch the requisition types for the client.
                        ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (r) =>
                        {
                            try
                            {
                                // A failed lookup shows its message below.
                                if (r.ResultSuccess)
                                {
                                    // Here an empty list is stored as is, not converted to null.
                                    App.UserSession.RequisitionTypes = r.reqTypes;

                                    // With several types, a second request fetches per-type bubble
                                    // counts before the type picker opens.
                                    if (r.reqTypes.Count() > 1)
                                    {
                                        // The client ID is sent as the division ID, since there is
                                        // only one division.
                                        var req = new DivisonRequisitionBubbleCountsRequest()
                                        {
                                            DivisionID = App.UserSession.CurrentUserInfo.ClientID,
                                            RequisitionTypes = r.reqTypes,
                                            ObjectID = moduleObjectID,
                                            LoggedonUser = App.UserSession.LoggedonUser
                                        };

                                        // Same title rule as the multi-division path.
                                        if (moduleObjectID == (int)EngagementModuleTitle.StaffAugmentationRequisition)
                                        {
                                            req.ReqTypeID = selectedTitle == "sowapprovallist" ? (int)RequisitionType.StatementOfWork : (int)RequisitionType.StaffAugmentation;
                                        }
                                        else
                                        {
                                            // Type 0 is sent for modules without a specific
                                            // requisition type. Engagement then overrides it with
                                            // SOW.
                                            req.ReqTypeID = 0;
                                        }

                                        // Engagement overrides whatever was set above.
                                        if (moduleObjectID == (int)EngagementModuleTitle.ManageEngagement)
                                        {
                                            req.ReqTypeID = (int)RequisitionType.StatementOfWork;
                                        }

                                        // Only the exact string "true" counts as review.
                                        req.IsReview = _isReview == "true";

                                        // Each ToList call runs its lazy Select so that the reset
                                        // actually happens.
                                        App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                                        {
                                            u.BubbleCount = null;
                                            return u;
                                        }).ToList();

                                        // Hides the division bubbles before the nested request.
                                        App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                                        {
                                            u.IsBubbleCountVisible = false;
                                            return u;
                                        }).ToList();

                                        // Clears the division automation IDs as well.
                                        App.UserSession.CurrentUserInfo.DivisionDropDownItems.Select(u =>
                                        {
                                            u.BubbleCountAutomationID = string.Empty;
                                            return u;
                                        }).ToList();

                                        // IsSubsequentCall stops the outer finally from clearing
                                        // IsBusy while the nested bubble-count request is still
                                        // running. The nested finally then clears both flags.
                                        IsSubsequentCall = true;

                                        // Second step: per-type bubble counts for the single
                                        // division.
                                        ServiceCaller.CallHostService<DivisonRequisitionBubbleCountsRequest, DivisonRequisitionBubbleCountsResponse>(req, "GetDivisonRequisitionBubbleCountsRequest", (res1) =>
                                        {
                                            try
                                            {
                                                // A failure here neither navigates nor shows a
                                                // message.
                                                if (res1.ResultSuccess)
                                                {
                                                    // The types returned with bubble counts replace the
                                                    // first response's list before the type picker
                                                    // opens.
                                                    r.reqTypes = res1.RequisitionTypes;
                                                    // An empty list from the counts response is stored
                                                    // as null.
                                                    App.UserSession.RequisitionTypes = (r.reqTypes.Count() == 0) ? null : r.reqTypes;
                                                    // The type picker opens with the refreshed types.
                                                    AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                LoggerService.LogException(ex);
                                            }
                                            finally
                                            {
                                                // The nested request releases IsBusy and the shared
                                                // flag together.
                                                IsBusy = false;
                                                IsSubsequentCall = false;
                                            }
                                        });

                                    }
                                    else
                                    {
                                        // With zero or one type, the single type, or null, is
                                        // selected and the module list opens directly.
                                        App.UserSession.SelectedRequisionType = (r.reqTypes.Count() == 0) ? null : r.reqTypes[0];
                                        // Service invoices never get here, because they left
                                        // through the direct path earlier.
                                        NavigateToAppropriateModuleListPage(moduleObjectID, selectedTitle);
                                    }
                                }
                                else
                                {
                                    // Failed type lookups show the response message.
                                    DialogService.ShowMessage(r);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // IsBusy is only released here when no nested request took over.
                                // Otherwise the nested callback releases it.
                                if (!IsSubsequentCall)
                                {
                                    // Example: one type means no nested request, so busy is
                                    // released here at once.
                                    IsBusy = false;
                                }
                            }
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the synchronous setup are logged.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Creates the time sheet or expense.
        /// </summary>
        public void CreateTimeSheetExpenseMethod(bool isFromExpense = false)
        {
            // Exceptions from the synchronous setup are logged below.
            try
            {
                // The flag is stored in a field because the project and resource list callbacks
                // read it later.
                this.isFromExpense = isFromExpense;
                // With more than one division, the user picks a division before creating the
                // timesheet or expense.
                if (App.UserSession.CurrentUserInfo.DivisionDropDownItems != null && App.UserSession.CurrentUserInfo.DivisionDropDownItems.Count > 1)
                {
                    // The title passed on matches the create IDs in NavigateToMainContentPage.
                    AppNavigationService.NavigateTo(new DivisionSelectionPageViewModel(isFromExpense ? "createexpense" : "createtimesheet") { IsVisibleHamburgerIcon = true, IsVisibleSearchIcon = false }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                }
                else
                {
                    // The object type tells the agreement loader which flow it serves.
                    DisplayCreateTimesheetExpenseForUserType(isFromExpense ? ObjectType.CreateExpense : ObjectType.CreateTimesheet);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and no navigation happens.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Resources go straight to projects for themselves, suppliers pick an agreement, and
        /// clients pick a resource. Any other user type does nothing.
        /// </summary>
        public void DisplayCreateTimesheetExpenseForUserType(ObjectType objectType)
        {
            try
            {
                // This guard prevents a second create flow from starting. The finally below clears
                // IsBusy as soon as this method returns, before any callback runs.
                if (IsBusy)
                {
                    // Returns while another flow holds IsBusy.
                    return;
                }

                // Set here and reset by this method's finally.
                IsBusy = true;

                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource)
                {
                    // Only the ID and name come from the session.
                    var resource = new Resource
                    {
                        ResourceID = App.UserSession.CurrentUserInfo.ResourceID,
                        ResourceName = App.UserSession.CurrentUserInfo.FullName
                    };
                    // Continues with the project selection for this resource.
                    DispalyTimesheetExpenseProjectList(resource);
                }
                else if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
                {
                    // This view model is both the agreement loader and, with several agreements,
                    // the page shown.
                    SelectAgreementPageViewModel agreementVM = new SelectAgreementPageViewModel();
                    // Reads the field set by CreateTimeSheetExpenseMethod.
                    agreementVM.isfromExpense = isFromExpense;
                    // Only the agreement count is used to choose the next step.
                    agreementVM.LoadAgreement(objectType, (selectedAgree, issuceess) =>
                    {
                        try
                        {
                            // A single agreement skips the picker and goes straight to its
                            // resource list.
                            if (agreementVM.AgreementList.Count > 1)
                            {
                                // Configures the picker before pushing it.
                                agreementVM.TitleName = "Select_Agreement".GetResxNameByValue();
                                agreementVM.IsVisibleGoBackIcon = true;
                                agreementVM.IsVisibleSearchIcon = false;
                                AppNavigationService.NavigateTo(agreementVM, new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                            else
                            {
                                // A single agreement moves on to the resource list.
                                agreementVM.LoadResourceList();
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Released when the agreement callback finishes.
                            IsBusy = false;
                        }
                    });
                }
                else if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                {
                    // Clients pick a resource before a project.
                    DispalyTimesheetExpenseResourceList();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            finally
            {
                // Runs as soon as the branches return, which may be before their callbacks.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Displays the timesheet and expense project list.
        /// </summary>
        /// <param name="resource">Resource.</param>
        private void DispalyTimesheetExpenseProjectList(Resource resource = null, bool isCurrentPage = true)
        {
            // Exceptions from the setup are logged and IsBusy is released below.
            try
            {
                // Cleared in the success callback's finally.
                IsBusy = true;
                // Used here only to load projects.
                var projectVM = new ProjectSelectionPageViewModel(resource, isFromExpense);
                // A non-null project continues the flow, while null opens the project picker.
                projectVM.LoadProjects((project, isSucess) =>
                {
                    // The project handling below runs only on success.
                    if (isSucess)
                    {
                        try
                        {
                            if (project != null)
                            {
                                // The stored flag decides between the expense and timesheet paths.
                                if (isFromExpense)
                                {
                                    // The expense starts from the chosen resource and project.
                                    var expenseSelection = new ExpenseReport
                                    {
                                        ResourceID = resource.ResourceID,
                                        ProjID = project.ProjectID,
                                        VendorID = resource.VendorID
                                    };
                                    // Opens expense details for the chosen resource and project.
                                    AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(expenseSelection), false);
                                }
                                else
                                {
                                    // Timesheets need an end date next.
                                    AppNavigationService.NavigateTo(new EndDateSelectionViewModel(resource, project)
                                    {
                                        TitleName = "Select_End_Date".GetResxNameByValue(),
                                        IsVisibleGoBackIcon = true,
                                        IsVisibleSearchIcon = false
                                    },
                                    new TelnotraSelectionWithHeaderPageViewModel(), false);
                                }
                            }
                            else
                            {
                                // With no project chosen, the project picker is shown.
                                AppNavigationService.NavigateTo(new ProjectSelectionPageViewModel(resource, isFromExpense)
                                {
                                    TitleName = "Select_Project".GetResxNameByValue(),
                                    IsVisibleGoBackIcon = true,
                                    IsVisibleSearchIcon = false
                                },
                                new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors while navigating are logged.
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Released after the project handling.
                            IsBusy = false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Logs setup failures.
                LoggerService.LogException(ex);
                // Released here because no callback will run.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Displays the timesheet and expense resource list.
        /// </summary>
        private void DispalyTimesheetExpenseResourceList()
        {
            // Exceptions from the setup are logged and IsBusy is released below.
            try
            {
                IsBusy = true;
                // The view model is both the loader and, when needed, the picker page.
                var resourceVM = new SelectResourceNamePageViewModel(isFromExpense, true);
                // A non-null resource continues, while null opens the picker.
                resourceVM.LoadResources((resource, issuccess) =>
                {
                    // The resource handling runs only on success.
                    if (issuccess)
                    {
                        // A single resource moves straight on.
                        if (resource != null)
                        {
                            // A chosen resource goes on to project selection.
                            DispalyTimesheetExpenseProjectList(resource, false);
                        }
                        else
                        {
                            // When no single resource is returned, the resource picker is shown.
                            AppNavigationService.NavigateTo(resourceVM, new TelnotraSelectionWithHeaderPageViewModel(), false);
                        }
                    }

                    // Busy is released whether or not the load succeeded.
                    IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                // Logs setup failures.
                LoggerService.LogException(ex);
                // Released here because no callback will run.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Navigates to appropriate module list page.
        /// </summary>
        /// <param name="moduleObjectID">module object identifier.</param>
        /// <param name="selectedTitle">Selected title.</param>
        private void NavigateToAppropriateModuleListPage(int moduleObjectID, string selectedTitle)
        {
            // Exceptions from navigation are logged below.
            try
            {
                // A module ID with no case below does nothing.
                switch (moduleObjectID)
                {
                    case (int)EngagementModuleTitle.ServiceInvoice:
                        // Service invoices and the other modules each open their own approval or
                        // list page.
                        AppNavigationService.NavigateTo(new ApproveServiceInoivceListPageViewModel(), false);
                        break;

                    // Only the two approval titles lead anywhere under this module.
                    case (int)EngagementModuleTitle.StaffAugmentationRequisition:
                        switch (selectedTitle)
                        {
                            case "sowapprovallist":
                                // SOW requisition approval list.
                                AppNavigationService.NavigateTo(new ApproveSOWRequisitionListPageViewModel(), false);
                                break;

                            case "saapprovallist":
                                // Staff augmentation approval list.
                                AppNavigationService.NavigateTo(new ApproveSARequisitionListPageViewModel(), false);
                                break;
                        }
                        break;

                    // Opens the manage submission page regardless of the title.
                    case (int)EngagementModuleTitle.ManageSubmission:
                        AppNavigationService.NavigateTo(new ManageSubmissionPageViewModel(false), false);
                        break;

                    // The title picks the engagement page.
                    case (int)EngagementModuleTitle.ManageEngagement:
                        switch (selectedTitle)
                        {
                            // Opens the engagement approval list.
                            case "approveengagement":
                                AppNavigationService.NavigateTo(new ApproveEngagementListPageViewModel(), false);
                                break;
                            // The engagement list opened in normal mode.
                            case "viewengagement":
                                // Clients and other users see different engagement lists.
                                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                                {
                                    AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false, 0, 0, false), false);
                                }
                                else
                                {
                                    AppNavigationService.NavigateTo(new SupplierManageEngagementListPageViewModel(false, 0, 0, false), false);
                                }
                                break;
                            // Only the client engagement list is used for documents mode here.
                            case "engagementdocuments":
                                AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false, 0, 0, true), false);
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Navigation failures are logged.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Navigates to message center.
        /// </summary>
        private void NavigateToMessageCenter()
        {
            // Suppliers choose an agreement before the message list opens.
            if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
            {
                // The return skips the direct list below.
                AppNavigationService.NavigateTo(new MessageCenterAgreementSelectionPageViewModel() { IsVisibleHamburgerIcon = true, IsVisibleSearchIcon = false }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                return;
            }

            // Others open the message list with a null argument.
            AppNavigationService.NavigateTo(new MessageCenterListPageViewModel(null), false);
        }

        /// <summary>
        /// Engagements the review notification.
        /// </summary>
        /// 
        public void EngagementReviewNotification(bool isFromDetail = false)
        {
            // The title passed on to every engagement list call below.
            var Titleset = "viewengagement";
            // From a detail page, review mode opens without a prompt.
            if (!isFromDetail)
            {
                // With nothing pending and no detail origin, nothing happens.
                if (App.UserSession.NumberOfPendingEngagementsReview > 0)
                {
                    // The callback receives the user's OK or Cancel choice.
                    DialogService.ConfirmDailog("reviewEng".GetResxNameByValue(), string.Empty, "Btn_OK".GetResxNameByValue(), "Btn_CANCEL".GetResxNameByValue(), (res) =>
                    {
                        try
                        {
                            if (res)
                            {
                                // This view model is stored in App.AppData before the review flow
                                // starts.
                                App.AppData = this;
                                // With exactly one pending review, its engagement is fetched and
                                // the review page opens directly.
                                if (App.UserSession.NumberOfPendingEngagementsReview == 1)
                                {
                                    // A flow that is already running blocks the single-review
                                    // fetch.
                                    if (IsBusy)
                                    {
                                        return;
                                    }

                                    // Cleared in the fetch callback's finally.
                                    IsBusy = true;
                                    // Requests engagements for the current client and contact in
                                    // review mode.
                                    var req = new ManagerEngagementListRequest()
                                    {
                                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                                        ContactID = App.UserSession.CurrentUserInfo.ContactID,
                                        IsMultipleReview = true,
                                        LoggedonUser = App.UserSession.LoggedonUser
                                    };

                                    // Fetches the pending engagement to review.
                                    ServiceCaller.CallHostService<ManagerEngagementListRequest, ManagerEngagementListResponse>(req, "FilterManagerEngagementListRequest", (r) =>
                                    {
                                        try
                                        {
                                            // If the fetch fails or returns no engagement, the
                                            // list opens in review mode instead.
                                            if (r.ResultSuccess && r.SOWManagerEngagementInfo.Any())
                                            {
                                                // Opens the first returned engagement using its ID,
                                                // name and provider.
                                                AppNavigationService.NavigateTo(new EngagementReviewPageViewModel(r.SOWManagerEngagementInfo[0].EngagementID, r.SOWManagerEngagementInfo[0].EngagementName, r.SOWManagerEngagementInfo[0].ServiceProviderName), false);
                                            }
                                            else
                                            {
                                                // Falls back to the review list.
                                                NavigateToEngagementListPage(Titleset, "true");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LoggerService.LogException(ex);
                                        }
                                        finally
                                        {
                                            // Released whatever happens.
                                            IsBusy = false;
                                        }
                                    });

                                }
                                else
                                {
                                    // Several pending reviews open the list in review mode.
                                    NavigateToEngagementListPage(Titleset, "true");
                                }
                            }
                            else
                            {
                                // Cancelling the prompt opens the normal engagement list without
                                // review mode.
                                NavigateToEngagementListPage(Titleset);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions in the dialog callback are logged.
                            LoggerService.LogException(ex);
                        }
                    });
                }
            }
            else
            {
                // Direct review mode from a detail page.
                NavigateToEngagementListPage(Titleset, "true");
            }
        }

        /// <summary>
        /// Navigates to the engagement list page.
        /// </summary>
        /// <param name="selectedTitle">Selected title.</param>
        public void NavigateToEngagementListPage(string selectedTitle, string isMultipleReview = "false", bool isfromActionRequired = false)
        {
            // Non-client users go through vendor contacts instead.
            if ((int)UserType.Client != App.UserSession.CurrentUserInfo.UserTypeID)
            {
                // The return keeps clients and non-clients on separate paths.
                NavigateToEngagementListPageForNonManagerUser(selectedTitle, isMultipleReview, isfromActionRequired);
                return;
            }

            // The review flag string is kept on the app for the page that opens next.
            App.ApplicationDataViewModel = isMultipleReview;

            // Approving engagements, or reviewing several, goes through division and type bubble
            // counts, but only when there is something pending.
            if (selectedTitle == "approveengagement" || (isMultipleReview == "true" && selectedTitle == "viewengagement"))
            {
                // Without counts, the bubble count path is skipped.
                if (NavigationCounts != null)
                {
                    // Example: "approveengagement" with both counts at zero falls through to the
                    // normal list path below.
                    if (NavigationCounts.SowEngagementApprovalCount > 0 || NavigationCounts.NumberOfPendingEngagementsReview > 0)
                    {
                        // The bubble count helper manages IsBusy itself.
                        SelectDivisionAndReqTypeBubbleCountListPage((int)EngagementModuleTitle.ManageEngagement, selectedTitle, isMultipleReview);
                        return;
                    }
                }
            }

            // A running flow blocks this one.
            if (IsBusy)
            {
                return;
            }

            // Cleared on the branches below.
            IsBusy = true;

            // With more than one division, the division picker opens without a server call.
            if (App.UserSession.CurrentUserInfo.DivisionDropDownItemCount > 1)
            {
                // The division picker opens with no request, so busy is released at once.
                AppNavigationService.NavigateTo(new DivisionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                IsBusy = false;
            }
            else
            {
                // Asks only for the statement of work type.
                var reqTypeRequest = new RequisitionSelectionRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ReqTypeId = ((int)RequisitionType.StatementOfWork).ToString(),
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // The type count decides between the picker and the list.
                ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // An empty type list is stored as null.
                            App.UserSession.RequisitionTypes = (response.reqTypes.Count() == 0) ? null : response.reqTypes;

                            if (response.reqTypes.Count() > 1)
                            {
                                // Several types open the type picker.
                                AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                            else
                            {
                                // The single type (or none) is the selected one, as on the other list paths; modify and close read it.
                                App.UserSession.SelectedRequisionType = (response.reqTypes.Count() == 0) ? null : response.reqTypes[0];
                                // The client engagement list opens in normal mode.
                                AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false, 0, 0, false), false);
                            }
                        }
                        else
                        {
                            // Failures show the response message.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Released whatever happens.
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Handles every non-client user type. It starts with a vendor contact lookup.
        /// </summary>
        private void NavigateToEngagementListPageForNonManagerUser(string selectedTitle, string isMultipleReview = "false", bool isfromActionRequired = false)
        {
            try
            {
                // Stored before the busy check, so it changes even when the call returns early.
                App.ApplicationDataViewModel = isMultipleReview;

                // A running flow blocks this one.
                if (IsBusy)
                {
                    return;
                }

                // Every branch of the callbacks below resets it.
                IsBusy = true;

                // Looks up vendor contacts for the current contact.
                var req = new GetVendorContactsByContactIDRequest()
                {
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // The number of contacts decides the route.
                ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(req, "GetVendorContactsByContactIDRequest", (r) =>
                {
                    // A failed lookup silently releases busy.
                    if (r.ResultSuccess)
                    {
                        // More than one vendor contact means the user picks an agreement first.
                        if (r.VendorContacts != null && r.VendorContacts.Count > 1)
                        {
                            // Navigation errors are logged below.
                            try
                            {
                                // The agreement picker is flagged for the supplier engagement
                                // list.
                                AppNavigationService.NavigateTo(new SelectAgreementPageViewModel(ObjectType.ManageEngagement, false)
                                {
                                    TitleName = "Select_Agreement".GetResxNameByValue(),
                                    IsVisibleGoBackIcon = false,
                                    IsVisibleHamburgerIcon = true,
                                    IsVisibleSearchIcon = false,
                                    isFromSupplierEngagmentList = true,
                                }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Released after the picker navigation.
                                IsBusy = false;
                            }

                            // Skips the requisition type request.
                            return;
                        }

                        // A null contact list leaves the session contact unchanged but still
                        // continues.
                        if (r.VendorContacts != null)
                        {
                            // The only contact becomes the session's vendor contact.
                            App.UserSession.VendorContatcs = r.VendorContacts[0];
                        }
                        // Asks for the statement of work type.
                        var reqTypeRequest = new RequisitionSelectionRequest()
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            ReqTypeId = ((int)RequisitionType.StatementOfWork).ToString(),
                            LoggedonUser = App.UserSession.LoggedonUser
                        };
                        // The type count decides the page.
                        ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (response) =>
                        {
                            // Failures show the first result message.
                            if (response.ResultSuccess)
                            {
                                try
                                {
                                    // Overwritten at once by the next line.
                                    App.UserSession.RequisitionTypes = response.reqTypes;
                                    // An empty type list is stored as null.
                                    App.UserSession.RequisitionTypes = (response.reqTypes.Count() == 0) ? null : response.reqTypes;
                                    // Null types skip navigation but still release busy.
                                    if (response.reqTypes != null)
                                    {
                                        // Several types open the picker.
                                        if (response.reqTypes.Count() > 1)
                                        {
                                            AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                        }
                                        else
                                        {
                                            // The single type, or none, is selected before opening
                                            // the list.
                                            if (response.reqTypes != null)
                                            {
                                                App.UserSession.SelectedRequisionType = (response.reqTypes.Count() == 0) ? null : response.reqTypes[0];
                                            }
                                            // Opens the supplier engagement list in normal mode.
                                            AppNavigationService.NavigateTo(new SupplierManageEngagementListPageViewModel(false, 0, 0, false), false);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    // Released after a successful lookup.
                                    IsBusy = false;
                                }
                            }
                            else
                            {
                                // Released before the message dialog appears.
                                IsBusy = false;
                                // Shows only the first message of the response.
                                DialogService.InfoDailog(response.ResultMessages[0].Message);
                            }
                        });
                    }
                    else
                    {
                        // A failed contact lookup releases busy without a message.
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
        /// The supplier Manage Submissions path: vendor contacts first, then the staff augmentation
        /// requisition types.
        /// </summary>
        private void ViewOpenRequisitionMethod(string selectedTitle)
        {
            // A running flow blocks this one.
            if (IsBusy)
            {
                return;
            }

            // Every branch of the callbacks below resets it.
            IsBusy = true;

            // Same vendor contact request as the other supplier flows.
            var req = new GetVendorContactsByContactIDRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // The contact count decides the route.
            ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(req, "GetVendorContactsByContactIDRequest", (r) =>
            {
                // A failed lookup only releases busy.
                if (r.ResultSuccess)
                {
                    // More than one vendor contact opens the agreement picker. Otherwise the first
                    // contact is used.
                    if (r.VendorContacts.Count > 1)
                    {
                        // Navigation errors are logged below.
                        try
                        {
                            // The agreement picker is flagged for manage submissions.
                            AppNavigationService.NavigateTo(new SelectAgreementPageViewModel(ObjectType.ApproveStaffAug, false)
                            {
                                TitleName = "Select_Agreement".GetResxNameByValue(),
                                IsVisibleGoBackIcon = true,
                                IsVisibleSearchIcon = false,
                                isFromManagesubmission = true
                            }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);

                        }
                        finally
                        {
                            // Released after the picker navigation.
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // The single contact becomes the session vendor contact.
                        App.UserSession.VendorContatcs = r.VendorContacts[0];

                        // Asks for the staff augmentation type.
                        var reqTypeRequest = new RequisitionSelectionRequest()
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            ReqTypeId = ((int)RequisitionType.StaffAugmentation).ToString(),
                            LoggedonUser = App.UserSession.LoggedonUser
                        };
                        // The type count decides the page.
                        ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (response) =>
                        {
                            // Failures show the first result message.
                            if (response.ResultSuccess)
                            {
                                // Errors while navigating are logged below.
                                try
                                {
                                    // Overwritten by the next assignment, which stores an empty
                                    // list as null.
                                    App.UserSession.RequisitionTypes = response.reqTypes;
                                    App.UserSession.RequisitionTypes = (response.reqTypes.Count() == 0) ? null : response.reqTypes;
                                    if (response.reqTypes.Count() > 1)
                                    {
                                        // Several types open the picker.
                                        AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel(selectedTitle) { IsVisibleHamburgerIcon = true }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                                    }
                                    else
                                    {
                                        // A single type (or none) is selected automatically before
                                        // opening open requisitions.
                                        App.UserSession.SelectedRequisionType = (response.reqTypes.Count() == 0) ? null : response.reqTypes[0];
                                        // Opens the open requisitions list.
                                        AppNavigationService.NavigateTo(new ViewOpenRequisitionPageViewModel(false), false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    // Released after a successful lookup.
                                    IsBusy = false;
                                }
                            }
                            else
                            {
                                // Released before the message appears.
                                IsBusy = false;
                                // Shows the first message from the response.
                                DialogService.InfoDailog(response.ResultMessages[0].Message);
                            }
                        });
                    }
                }
                else
                {
                    // A failed contact lookup releases busy without a message.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Navigates to documents list page.
        /// </summary>
        /// <param name="selectedTitle">Selected title.</param>
        private void NavigateToDocumentsListPage(string selectedTitle)
        {
            // A running flow blocks this one.
            if (IsBusy)
            {
                return;
            }

            // Released at the start of the callback.
            IsBusy = true;

            // Exceptions from starting the request are logged below.
            try
            {
                // Same vendor contact request as the other supplier flows.
                var req = new GetVendorContactsByContactIDRequest()
                {
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // The contact count decides the route.
                ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(req, "GetVendorContactsByContactIDRequest", (r) =>
                {
                    // Busy is cleared before any navigation, so the navigation below runs with the
                    // guard released.
                    IsBusy = false;
                    // A failed lookup does nothing further.
                    if (r.ResultSuccess)
                    {
                        // Several vendor contacts lead to the agreement picker before the required
                        // documents list opens.
                        if (r.VendorContacts.Count > 1)
                        {
                            // Navigation errors are logged below.
                            try
                            {
                                // The agreement picker is set for required documents.
                                AppNavigationService.NavigateTo(new SelectAgreementPageViewModel(ObjectType.RequiredDocuments, false)
                                {
                                    TitleName = "Select_Agreement".GetResxNameByValue(),
                                    IsVisibleGoBackIcon = true,
                                    IsVisibleSearchIcon = false
                                }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Cleared again, even though it was already released at the start
                                // of the callback.
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            // The only contact is stored on the session before the documents list
                            // opens.
                            App.UserSession.VendorContatcs = r.VendorContacts[0];
                            // Opens the required documents list.
                            AppNavigationService.NavigateTo(new DocumentsListPageViewModel((int)DocumentsType.RequiredDocuments), false);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from starting the request are logged.
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Approves the service invoice.
        /// </summary>
        /// <param name="selectedTitle">Selected title.</param>
        private void ApproveServiceInvoice(string selectedTitle)
        {
            // Uses the shared division and type helper with the service invoice module.
            SelectDivisionAndReqTypeBubbleCountListPage((int)EngagementModuleTitle.ServiceInvoice, selectedTitle);
        }

        /// <summary>
        /// Go the sow requsition method.
        /// </summary>
        /// <param name="selectedTitle">Selected title.</param>
        private void SowRequsitionMethod(string selectedTitle)
        {
            // A running flow blocks this one.
            if (IsBusy)
            {
                return;
            }

            // Cleared in the callback's finally.
            IsBusy = true;

            // Same vendor contact request as the other supplier flows.
            var req = new GetVendorContactsByContactIDRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // The contact count decides the route.
            ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(req, "GetVendorContactsByContactIDRequest", (r) =>
            {
                try
                {
                    // A failed lookup only releases busy.
                    if (r.ResultSuccess)
                    {
                        // Several vendor contacts lead to the agreement picker marked for the SOW
                        // list.
                        if (r.VendorContacts.Count > 1)
                        {
                            // The agreement picker is flagged for the SOW list rather than
                            // submissions.
                            AppNavigationService.NavigateTo(new SelectAgreementPageViewModel(ObjectType.ApproveStaffAug, false)
                            {
                                TitleName = "Select_Agreement".GetResxNameByValue(),
                                IsVisibleGoBackIcon = true,
                                IsVisibleSearchIcon = false,
                                isFromManagesubmission = false,
                                isFromSOWList = true,
                            }, new TelnotraSelectionWithHeaderPageViewModel(), false);
                        }
                        else
                        {
                            // The single contact is stored before the list opens.
                            App.UserSession.VendorContatcs = r.VendorContacts[0];
                            // Opens the SOW requisitions list in normal mode.
                            AppNavigationService.NavigateTo(new SowRequisitionsListPageViewModel(false), false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Callback errors are logged.
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Released whatever happens.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Gets the notification counts.
        /// </summary>
        /// <param name="objectType">Object type.</param>
        public void GetNotificationCounts(int objectType)
        {
            // Exceptions from starting the request are logged below.
            try
            {
                // The same module number is sent as ObjectId and passed on to RefreshPullCount.
                var request = new NotificationRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    VendorId = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ObjectId = objectType
                };

                // Counts are refreshed only on success. Failures leave the current bubbles
                // unchanged.
                ServiceCaller.CallHostService<NotificationRequest, NotificationResponse>(request, "GetNotificationsRequest", (notifyResponse) =>
                {
                    // Errors while refreshing are logged below.
                    try
                    {
                        // Only successful responses are applied.
                        if (notifyResponse.ResultSuccess)
                        {
                            // Only the module named by objectType is refreshed.
                            RefreshPullCount(notifyResponse, objectType);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Refresh errors are logged.
                        LoggerService.LogException(ex);
                        // Busy is released only on this error path.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from starting the request are logged.
                LoggerService.LogException(ex);
                // Released on this error path as well.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Updates the left menu item and the matching dashboard tile for one module with fresh
        /// counts.
        /// </summary>
        private void RefreshPullCount(NotificationResponse notificationResponse, int objectType)
        {
            // Without menu items nothing is refreshed.
            if (LeftMenuItems != null)
            {
                // Read again from the session rather than cached.
                int userType = App.UserSession.CurrentUserInfo.UserTypeID;
                // Finds the menu header tagged with this module.
                var item = LeftMenuItems.FirstOrDefault(x => x.ObjectType == objectType);
                // Stays null when no dashboard tile is found.
                LeftNavigationData mainItem = null;
                // The dashboard view model is taken from the root page of the detail stack. It is
                // null if that page has another binding context.
                var mainPageVM = App.RootPage.Detail.Navigation.NavigationStack[0].BindingContext as TelnotraMasterDetailPageDetailViewModel;

                // The tile lookup needs the dashboard view model.
                if (mainPageVM != null)
                {
                    // Finds the dashboard tile for this module.
                    mainItem = mainPageVM.DashboardTileItems.FirstOrDefault(x => x.ObjectType == objectType);
                }

                // Time and expense refreshes both map onto the combined MyTimeAndExpense menu item
                // and dashboard tile.
                if (objectType == (int)EngagementModuleTitle.MyTime || objectType == (int)EngagementModuleTitle.MyExpense)
                {
                    // Time and expense share one header and one tile.
                    item = LeftMenuItems.FirstOrDefault(x => x.ObjectType == (int)EngagementModuleTitle.MyTimeAndExpense);
                    // The tile lookup reads mainPageVM without a null check.
                    mainItem = mainPageVM.DashboardTileItems.FirstOrDefault(x => x.ObjectType == (int)EngagementModuleTitle.MyTimeAndExpense);
                }

                // Only three module types change bubbles. The others return after the lookups.
                switch (objectType)
                {
                    // Only client timesheet approvals are refreshed.
                    case (int)EngagementModuleTitle.MyTime:
                        // Non-clients skip this case.
                        if (userType == (int)UserType.Client)
                        {
                            // Finds the approval child in the menu header.
                            var child = item.Children.FirstOrDefault(x => x.ID == "approvetimesheet");
                            // Without the child, only the tile below is updated.
                            if (child != null)
                            {
                                // The old child value is parsed back from its bubble text. An
                                // empty bubble counts as 0.
                                var bubbleTextCount = string.IsNullOrEmpty(child.BubbleText) ? 0 : Convert.ToInt32(child.BubbleText);
                                // The new child text goes through GetBubbleString.
                                child.BubbleText = GetBubbleString(notificationResponse.TimeSheetApprovalCount);
                                // The header total is adjusted by the change in this one child
                                // rather than recomputed. For example, header 7, old child 3 and
                                // new count 5 give 7 - 3 + 5 = 9.
                                item.HeaderBubbleText = string.IsNullOrEmpty(item.HeaderBubbleText) ? child.BubbleText : (Convert.ToInt32(item.HeaderBubbleText) - bubbleTextCount + notificationResponse.TimeSheetApprovalCount).ToString();
                                // Hidden when the new count is zero.
                                child.IsBubbleVisible = notificationResponse.TimeSheetApprovalCount > 0;
                                // Example: a header that drops to "0" is hidden.
                                item.IsBubbleVisible = !string.IsNullOrEmpty(item.HeaderBubbleText) && item.HeaderBubbleText != "0";
                            }

                            // The tile update mirrors the menu update.
                            if (mainPageVM != null && mainPageVM.DashboardTileItems != null)
                            {
                                if (mainItem != null)
                                {

                                    // Finds the matching approval child on the tile.
                                    var mainchild = mainItem.Children.FirstOrDefault(x => x.ID == "approvetimesheet");
                                    if (mainchild != null)
                                    {
                                        // The old tile value is parsed the same way.
                                        var bubbleTextCount = string.IsNullOrEmpty(mainchild.BubbleText) ? 0 : Convert.ToInt32(mainchild.BubbleText);
                                        // Formats the new tile child text.
                                        mainchild.BubbleText = GetBubbleString(notificationResponse.TimeSheetApprovalCount);
                                        // Same arithmetic as the menu header, applied to the tile.
                                        mainItem.HeaderBubbleText = string.IsNullOrEmpty(mainItem.HeaderBubbleText) ? mainchild.BubbleText : (Convert.ToInt32(mainItem.HeaderBubbleText) - bubbleTextCount + notificationResponse.TimeSheetApprovalCount).ToString();
                                        // Hidden when the new count is zero.
                                        mainchild.IsBubbleVisible = notificationResponse.TimeSheetApprovalCount > 0;
                                        // The tile header is hidden at "0".
                                        mainItem.IsBubbleVisible = !string.IsNullOrEmpty(mainItem.HeaderBubbleText) && mainItem.HeaderBubbleText != "0";
                                    }
                                }

                            }
                        }
                        break;

                    // Only client expense approvals are refreshed.
                    case (int)EngagementModuleTitle.MyExpense:
                        if (userType == (int)UserType.Client)
                        {
                            // Finds the approve-expense child.
                            var child = item.Children.FirstOrDefault(x => x.ID == "approveexpense");
                            if (child != null)
                            {
                                // The new child text goes through GetBubbleString.
                                child.BubbleText = GetBubbleString(notificationResponse.ExpenseApprovalCount);
                                // The expense header is set to the approve-expense child text
                                // alone. Other children do not contribute to it.
                                item.HeaderBubbleText = child.BubbleText;
                                // Only the child's visibility is updated here.
                                child.IsBubbleVisible = notificationResponse.ExpenseApprovalCount > 0;
                            }

                            // The tile update mirrors the menu update.
                            if (mainPageVM != null && mainPageVM.DashboardTileItems != null && mainItem != null)
                            {
                                // Finds the matching tile child.
                                var mainchild = mainItem.Children.FirstOrDefault(x => x.ID == "approveexpense");
                                if (mainchild != null)
                                {
                                    // Formats the new tile child text.
                                    mainchild.BubbleText = GetBubbleString(notificationResponse.ExpenseApprovalCount);
                                    // The tile header takes the child text alone.
                                    mainItem.HeaderBubbleText = mainchild.BubbleText;
                                    // Hidden when the new count is zero.
                                    mainchild.IsBubbleVisible = notificationResponse.ExpenseApprovalCount > 0;
                                }
                            }
                        }
                        break;

                    // For DocuSign, only the dashboard tile is updated.
                    case (int)EngagementModuleTitle.MyDocusignDocuments:
                        // Stays zero when neither child is found.
                        var count = 0;
                        if (mainPageVM != null && mainPageVM.DashboardTileItems != null)
                        {
                            // Needs the SOW preference and a tile.
                            if (App.UserSession.CurrentUserInfo.ShowSOWPreference && mainItem != null)
                            {

                                // The SOW DocuSign child on the tile.
                                var childSOW = mainItem.Children.FirstOrDefault(x => x.ID == "sowdocusigndocuments");
                                if (childSOW != null)
                                {
                                    // Takes the SOW requisition count.
                                    count = notificationResponse.SOWReqisitionDashletteCount;
                                    // Formats the SOW child bubble.
                                    childSOW.BubbleText = GetBubbleString(notificationResponse.SOWReqisitionDashletteCount);
                                    // Hidden at zero.
                                    childSOW.IsBubbleVisible = notificationResponse.SOWReqisitionDashletteCount > 0;
                                }

                                // The change request DocuSign child on the tile.
                                var childSow = mainItem.Children.FirstOrDefault(x => x.ID == "changerequestdocusigndocuments");
                                if (childSow != null)
                                {

                                    // Formats the change request bubble.
                                    childSow.BubbleText = GetBubbleString(notificationResponse.SOWDashletteCount);
                                    // Hidden at zero.
                                    childSow.IsBubbleVisible = notificationResponse.SOWDashletteCount > 0;
                                    // When both document children exist, count ends up as the
                                    // change-request count alone. The two values are not added.
                                    count = notificationResponse.SOWDashletteCount;
                                }

                                // A zero count leaves the old header text in place.
                                if (count > 0)
                                {
                                    mainItem.HeaderBubbleText = GetBubbleString(count);
                                }
                            }
                        }
                        // Ends the DocuSign case.
                        break;
                }
            }
        }

        /// <summary>
        /// Emails the supressed method.
        /// </summary>
        /// <param name="IsAfterEmailSuppression">If set to <c>true</c> is after email suppression.</param>
        public void EmailSupressedMethod(bool IsAfterEmailSuppression)
        {
            // The request carries only the logged-on user.
            var request = new EmailSuppressedRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser,
            };

            // Depending on the response and the flag, this either marks suppression or resets the
            // app after suppression.
            ServiceCaller.CallHostService<EmailSuppressedRequest, EmailSuppressedResponse>(request, "IsEmailSuppressedRequest", (EmailSuppressedRes) =>
            {
                try
                {
                    // A null or failed response shows the message dialog below.
                    if (EmailSuppressedRes != null && EmailSuppressedRes.ResultSuccess)
                    {
                        // Finds the email suppression child by its ID under the header with the
                        // given ObjectType.
                        var item = LeftMenuItems.FirstOrDefault(x => x.ObjectType == 101).Children.FirstOrDefault(x => x.ID == "EmailSupress");
                        // Finds the Notifications header by its ParentId.
                        var notyItem = LeftMenuItems.FirstOrDefault(x => x.ParentId == "Notifications");
                        // Same dashboard view model lookup as RefreshPullCount.
                        var mainPageVM = App.RootPage.Detail.Navigation.NavigationStack[0].BindingContext as TelnotraMasterDetailPageDetailViewModel;
                        // The suppression banner is set only for suppliers who are not prospects,
                        // and only when this is not a call made after suppression.
                        if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider && EmailSuppressedRes.IsEmailSuppressed && !App.UserSession.CurrentUserInfo.IsSupplierProspect && !IsAfterEmailSuppression)
                        {
                            // Marks the session as suppressed.
                            App.UserSession.IsEmailSupressed = true;
                            // Stored for the Notifications page.
                            EmailSuppressedResponse = EmailSuppressedRes;
                            if (EmailSuppressedRes.IsEmailSuppressed)
                            {
                                // The Notifications header and the email suppression child are
                                // both flagged, so the menu shows the suppressed state.
                                notyItem.IsNotificationHeader = true;
                                if (mainPageVM != null)
                                {
                                    // Shows the suppression state on the dashboard.
                                    mainPageVM.IsEmailSupressedVisible = true;
                                }
                                // Flags the child for the suppressed style.
                                item.IsEmailChildSupressed = true;
                            }
                        }
                        else if (IsAfterEmailSuppression)
                        {
                            // After suppression is handled, the session flag is cleared.
                            App.UserSession.IsEmailSupressed = false;
                            // Clearing the app flag drops the suppression child from the next menu
                            // build.
                            App.IsEmailSupressedOrNot = false;
                            // Pops back to the root before presenting a new main page.
                            AppNavigationService.NavigateBackToRoot();
                            // Rebuilds the main page from a fresh view model.
                            AppNavigationService.PresentAsMainPage(new MainPageViewModel());
                        }
                    }
                    else
                    {
                        // A null response is also passed to the message dialog.
                        DialogService.ShowMessage(EmailSuppressedRes);
                    }
                }
                catch (Exception ex)
                {
                    // Callback errors are logged.
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Busy is released however the response turned out.
                    IsBusy = false;
                }
            });
        }

        #endregion
    }
}
