/*
 * Builds a vertical list of numbered step cards for one selected SOW requisition. The constructor
 * stores the requisition, runs the permission checks into private flags and then calls
 * LoadRequisitionSteps. That method sends a steps request through ServiceCaller, and its callback
 * keeps the progress-bar and history data, sets the pre-approval flag and hands off to the manager
 * builder or the service-provider builder according to the user type. Each builder decides which
 * steps apply, picks the approve or pending icon and colour, creates each card with
 * CreateRequisitionStep and adds its view to a StackLayout shown inside RequisionStepsConainer.
 * The shared stepCount field numbers the cards, so a builder must increment it after every card it
 * adds, and the callback also joins any info messages from the reply into InfoMessageText.
 */
using System;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The step cards are built once, from the constructor, and are only ever appended to
    /// RequisionStepsStackLayout.
    /// </summary>
    public class RequisitionStepsPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Results of the permission checks made in the constructor. The manager builder hides the
        /// milestone, service-provider, attachments, questionnaire and worker cards when the
        /// matching flag is false. The service-provider builder does not read these flags.
        /// </summary>
        private bool limitedViewCanAccessMilestone;
        private bool limitedViewCanAccessServiceProvider;
        private bool limitedViewCanAccessAttachment;
        private bool limitedViewCanAccessCompliance;
        private bool limitedViewCanAccessWorker;
        /// <summary>
        /// True when the requisition status ID is 13 or 15, or when the progress bar reports the
        /// previous status as pre-approval or its decline. It is set in the reply callback before
        /// either builder runs. In the manager builder it hides track codes, service provider,
        /// questionnaire, supporting documents, milestones, workers, notes and approvals.
        /// </summary>
        private bool preApprovalStatus;

        /// <summary>
        /// Progress-bar data from the last successful reply. Every show/hide and complete/pending
        /// decision in both builders reads it, so the builders must run only after it has been
        /// assigned.
        /// </summary>
        private SOWRequisitionProgressBar SOWRequisitionProgressBar;
        /// <summary>
        /// History-access flags from the same reply. This can be null, and every use checks for
        /// that; when it is null, the expandable history icon is hidden.
        /// </summary>
        private SOWRequisitionHistory SOWRequisitionHistoryInfo;

        private ContentView _requisionStepsConainer;
        public ContentView RequisionStepsConainer
        {
            // The ?? assignment creates the ContentView on first read and reuses it afterwards.
            // The setter replaces it and raises change notification through SetProperty.
            get { return _requisionStepsConainer ?? (_requisionStepsConainer = new ContentView()); }
            set { SetProperty(ref _requisionStepsConainer, value); }
        }

        private StackLayout _requisionStepsStackLayout;
        public StackLayout RequisionStepsStackLayout
        {
            // Uses the same lazy pattern as the container. This layout is the parent every step
            // card view is appended to, in the order the builders create them.
            get { return _requisionStepsStackLayout ?? (_requisionStepsStackLayout = new StackLayout()); }
            set { SetProperty(ref _requisionStepsStackLayout, value); }
        }

        private SOWRequisitionList _selectedSowRequisitionItem;
        /// <summary>
        /// The requisition whose steps are shown. Its ReqID and ReqTypeID feed the permission
        /// checks, the service request and every card, so it must be set before any of them run.
        /// </summary>
        public SOWRequisitionList SelectedSowRequisitionItem
        {
            get { return _selectedSowRequisitionItem; }
            set { SetProperty(ref _selectedSowRequisitionItem, value); }
        }

        private bool _isMsgFrameDisplay;
        /// <summary>
        /// Shows the info message frame. It is set only when the reply carries at least one of the
        /// three message flags, and nothing here turns it off again.
        /// </summary>
        public bool IsMsgFrameDisplay
        {
            get { return _isMsgFrameDisplay; }
            set { SetProperty(ref _isMsgFrameDisplay, value); }
        }

        private string _infoMessageText;
        /// <summary>
        /// Accumulated info text. It is null until the first message arrives, and each later
        /// message is appended after a newline.
        /// </summary>
        public string InfoMessageText
        {
            get { return _infoMessageText; }
            set { SetProperty(ref _infoMessageText, value); }
        }

        /// <summary>
        /// Number printed on the next card. It starts at 1, CreateRequisitionStep reads it, and the
        /// builder increments it after adding each card, so the first card reads "Step 1: " and the
        /// second "Step 2: ".
        /// </summary>
        private int stepCount = 1;
        /// <summary>
        /// Stores the requisition, hides the footer buttons, attaches the stack layout to the
        /// container and runs the permission checks before loading. If selectedSowRequisition is
        /// null, reading ReqTypeID throws; the exception is logged and no steps are loaded.
        /// </summary>
        public RequisitionStepsPageViewModel(SOWRequisitionList selectedSowRequisition)
        {
            try
            {
                SelectedSowRequisitionItem = selectedSowRequisition;
                IsFooterButtonsVisible = false;
                // Attaching the layout now lets cards added later appear inside the container
                // without reassigning Content.
                RequisionStepsConainer.Content = RequisionStepsStackLayout;

                // All five checks pass the requisition type and the same fixed number; only the
                // permission path and the last boolean differ between them.
                limitedViewCanAccessMilestone = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictmilestone", SelectedSowRequisitionItem.ReqTypeID, 7, true);
                limitedViewCanAccessServiceProvider = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictserviceprovider", SelectedSowRequisitionItem.ReqTypeID, 7, false);
                limitedViewCanAccessAttachment = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictattachment", SelectedSowRequisitionItem.ReqTypeID, 7, false);
                limitedViewCanAccessCompliance = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictcompliance", SelectedSowRequisitionItem.ReqTypeID, 7, false);
                limitedViewCanAccessWorker = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictworkers", SelectedSowRequisitionItem.ReqTypeID, 7, true);

                // Must follow the permission checks, because the manager builder reads the five
                // flags they set.
                LoadRequisitionSteps();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Requests the requisition's step data and builds the cards from the reply. IsBusy is
        /// raised first and cleared in the callback's finally block.
        /// </summary>
        private void LoadRequisitionSteps()
        {
            try
            {
                IsBusy = true;

                // ReqID is sent as 0 when no requisition is selected.
                SOWRequisitionStepsRequest request = new SOWRequisitionStepsRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ReqID = SelectedSowRequisitionItem != null ? SelectedSowRequisitionItem.ReqID : 0
                };
                // The request name string selects the host operation. All reply handling,
                // including building the cards, happens inside this callback.
                ServiceCaller.CallHostService<SOWRequisitionStepsRequest, SOWRequisitionStepsResponse>(request, "SOWRequisitionStepsRequest", (response) =>
                {
                    try
                    {
                        // On failure nothing is built, and the reply is shown to the user through
                        // the dialog service.
                        if (response.ResultSuccess)
                        {
                            // Both values are kept in fields because the builders read them
                            // directly instead of taking them as parameters.
                            SOWRequisitionProgressBar = response.SOWRequisitionProgressBar;
                            SOWRequisitionHistoryInfo = response.SOWRequisitionHistoryInfo;

                            // Cards are built only for a requisition with a non-zero ReqID whose
                            // progress bar is marked visible. Otherwise only the info messages
                            // below can appear.
                            if (SelectedSowRequisitionItem.ReqID != 0 && SOWRequisitionProgressBar.ProgressBarVisible)
                            {
                                // Computed before a builder is chosen because the manager builder
                                // uses it to hide many steps.
                                preApprovalStatus = SelectedSowRequisitionItem.ReqStatusID == 13 || SelectedSowRequisitionItem.ReqStatusID == 15 || SOWRequisitionProgressBar.IsPreviousStatusIsPreApprovalOrPreApprovalDecline;
                                // Only manager and service-provider users get cards; any other
                                // user type gets an empty list.
                                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager)
                                {
                                    LoadManagerReqSteps();
                                }
                                else if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider)
                                {
                                    LoadServiceProviderReqSteps();
                                }
                            }
                            // The frame opens if any of the three message flags is set. The texts
                            // are then joined in a fixed order: DocuSign, Readline, then required
                            // signature.
                            if (response.ValidationMessage != null && (response.ValidationMessage.IsDocuSignInfoMessageDisplay ||
                                response.ValidationMessage.IsReadlineInfoMessageDisplay || response.ValidationMessage.IsRequisitionRequiredSignatureMessageDisplay))
                            {
                                IsMsgFrameDisplay = true;
                                if (response.ValidationMessage.IsDocuSignInfoMessageDisplay)
                                {
                                    InfoMessageText = response.ValidationMessage.DocuSignInfoMessageText;
                                }
                                if (response.ValidationMessage.IsReadlineInfoMessageDisplay)
                                {
                                    // A newline is inserted only when text already exists. For
                                    // example, with only the second and third flags set, the
                                    // result is the second text, a newline and the third text,
                                    // with no leading blank line.
                                    if (!string.IsNullOrEmpty(InfoMessageText))
                                    {
                                        InfoMessageText += System.Environment.NewLine;
                                    }
                                    InfoMessageText += response.ValidationMessage.ReadlineInfoMessageText;
                                }
                                if (response.ValidationMessage.IsRequisitionRequiredSignatureMessageDisplay)
                                {
                                    if (!string.IsNullOrEmpty(InfoMessageText))
                                    {
                                        InfoMessageText += System.Environment.NewLine;
                                    }
                                    InfoMessageText += response.ValidationMessage.RequisitionRequiredSignatureMessageText;
                                }
                            }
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
                        // Runs after success, failure or a caught exception inside the callback,
                        // so the busy indicator is cleared whenever the callback runs.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the manager's cards in a fixed order. Each optional card is added only when its
        /// progress-bar flag, the pre-approval state and the matching permission flag allow it.
        /// Complete steps get the approve icon and its colour, and open steps get the pending icon
        /// and its colour. Any exception stops the build and is logged, and the cards added so far
        /// stay in place.
        /// </summary>
        private void LoadManagerReqSteps()
        {
            try
            {
                // The first card uses the normal frame and its own colour; every later card uses
                // the shadow frame.
                RequisitionStepPageViewModel stepsVM1 = CreateRequisitionStep(true,
                        CultureUtility.GetResxNameByValue("TOOLTIP_CREATEREQUISITION"), "icon_btn_decision_approve_2x",
                        Color.FromHex("#B3444444"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM1));
                // Incrementing only after each added card keeps the numbers contiguous, so skipped
                // optional cards leave no gaps in the numbering.
                stepCount++;

                // With a non-zero ReqID, the details card shows as approved with an enabled image;
                // with zero, it shows as pending and its image is disabled. This card always shows
                // the expandable icon, unlike the history-dependent cards further down.
                bool isReqIdValid = SelectedSowRequisitionItem.ReqID != 0;
                string imageName1 = isReqIdValid ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor1 = isReqIdValid ? "#428A77" : "#FB9800";
                RequisitionStepPageViewModel stepsVM2 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("Requisition_Details"), imageName1,
                        Color.FromHex(imageColor1), isVisibleExpandableIcon: true,
                        isImageDisabled: !isReqIdValid, tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM2));
                stepCount++;

                // The pre-approval card appears only when the progress bar allows it, and it
                // counts as complete when IsPreApprovalStepComplete is true.
                if (SOWRequisitionProgressBar.IsPreApprovalStepVisible)
                {
                    string imageName = SOWRequisitionProgressBar.IsPreApprovalStepComplete ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                    string imageColor = SOWRequisitionProgressBar.IsPreApprovalStepComplete ? "#428A77" : "#FB9800";
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("COM_PREAPPROVAL"), imageName,
                            Color.FromHex(imageColor), tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                // Track codes count as complete unless a code is required and none exists.
                // Required with a financial code gives approve, required without one gives
                // pending, and not required gives approve.
                if (SOWRequisitionProgressBar.AllowTrackCode && !preApprovalStatus)
                {
                    bool visibilityRule = false;
                    if (SOWRequisitionProgressBar.IsRequireSOWRequisitionTrackCodeChecked)
                    {
                        if (SOWRequisitionProgressBar.HasFinancialTrackCode)
                        {
                            visibilityRule = true;
                        }
                    }
                    else
                    {
                        visibilityRule = true;
                    }
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("Track_Codes"), visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                            visibilityRule ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                if (!preApprovalStatus && limitedViewCanAccessServiceProvider)
                {
                    // Complete once a service provider is assigned.
                    bool visibilityRule = SOWRequisitionProgressBar.ServiceProviderAssigned;
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("Service_Provider"), visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                            visibilityRule ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }

                // The contacts card is always added, and it counts as complete when
                // IsServiceProviderSignerContact is true.
                RequisitionStepPageViewModel stepsVM5 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("MP_CONTACTS_TAB"), SOWRequisitionProgressBar.IsServiceProviderSignerContact ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                        SOWRequisitionProgressBar.IsServiceProviderSignerContact ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM5));
                stepCount++;

                if (SOWRequisitionProgressBar.DisplayScopeOfWorkBubble)
                {
                    // Complete when scope of work is not required, or when it is required and
                    // completed. The fifth argument shows the expandable history icon only when
                    // history info exists and grants scope-of-work access. The sixth disables the
                    // image while the step is open.
                    bool visibilityRule = ((SOWRequisitionProgressBar.ScopeofWorkCompleted && SOWRequisitionProgressBar.RequireScopeOfWork) || (!SOWRequisitionProgressBar.RequireScopeOfWork));
                    string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                    string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("LBL_SCOPEOFWORK"), imageName,
                             Color.FromHex(imageColor), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsScopeofWorkHistoryAccess),
                             !visibilityRule, tabID: RequisitionHistoryTabs.ScopeofWork);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                if (limitedViewCanAccessAttachment)
                {
                    // Uses the same required-or-done rule as track codes: when attachments are
                    // required, the card is complete only once an SOW attachment has been
                    // uploaded.
                    bool visibilityRule2 = false;
                    if (SOWRequisitionProgressBar.RequireAttachmentforRequisitions)
                    {
                        if (SOWRequisitionProgressBar.SOWAttachmentUploaded)
                        {
                            visibilityRule2 = true;
                        }
                    }
                    else
                    {
                        visibilityRule2 = true;
                    }
                    string imageName = visibilityRule2 ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                    string imageColor = visibilityRule2 ? "#428A77" : "#FB9800";
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("Attachments"), imageName,
                             Color.FromHex(imageColor), tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                // Shown only when questionnaires are allowed, the requisition is not in
                // pre-approval and compliance access is granted. It is complete once the
                // questionnaire is submitted; otherwise its image is disabled.
                if (SOWRequisitionProgressBar.AllowQuestionnaire && !preApprovalStatus && limitedViewCanAccessCompliance)
                {
                    bool visibilityRule = SOWRequisitionProgressBar.AllowQuestionnaire && SOWRequisitionProgressBar.QuestionnaireSubmitted;
                    string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                    string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("STEP_LBL_QUESTIONNAIRE"), imageName,
                            Color.FromHex(imageColor), isImageDisabled: !visibilityRule, tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                // The supporting-documents card is added with the pending icon whenever compliance
                // has started; no completion flag is read for it.
                if (!preApprovalStatus && SOWRequisitionProgressBar.IsComplianceStarted)
                {
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("STEP_LBL_SUPPORTING_DOCUMENTS"), "icon_btn_pending_orange_2x",
                            Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                if (!preApprovalStatus && limitedViewCanAccessMilestone)
                {
                    // Visible when the user is the procurement contact and managers may view
                    // milestones, service providers may view them or milestones are required. It
                    // is also visible whenever managers may view milestones.
                    if ((SOWRequisitionProgressBar.IsLoggedInUserProcurementContact &&
                        (SOWRequisitionProgressBar.ManagerCanViewMilestone || SOWRequisitionProgressBar.ServiceProviderCanViewMilestone
                        || SOWRequisitionProgressBar.RequireMilestonesAtRequisition) ||
                        (SOWRequisitionProgressBar.ManagerCanViewMilestone)))
                    {
                        // Complete when milestones are not required. When they are required, the
                        // user must be the procurement contact or managers must be allowed to
                        // edit, and milestones must be completed. For example, milestones that are
                        // required and completed, but with neither edit route, give pending.
                        bool visibilityRule = (SOWRequisitionProgressBar.RequireMilestonesAtRequisition && ((SOWRequisitionProgressBar.IsLoggedInUserProcurementContact
                            || SOWRequisitionProgressBar.ManagersCanEditMilestonesAtRequisition) && SOWRequisitionProgressBar.MilestonesCompleted)
                            || !SOWRequisitionProgressBar.RequireMilestonesAtRequisition);
                        string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                        string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                        // The expandable icon follows milestone history access, and the image is
                        // disabled while the step is pending.
                        RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                                CultureUtility.GetResxNameByValue("Milestones"), imageName,
                                Color.FromHex(imageColor), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsMileStoneHistoryAccess),
                                !visibilityRule, tabID: RequisitionHistoryTabs.Milestons);
                        RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                        stepCount++;
                    }
                }
                if (!preApprovalStatus && limitedViewCanAccessWorker)
                {
                    // Visible when the user is the procurement contact and workers are viewable by
                    // managers or service providers, or workers are required. It is also visible
                    // when managers may view workers and the requisition grants worker access.
                    // Even then, the card appears only after a service provider is assigned.
                    if ((SOWRequisitionProgressBar.IsLoggedInUserProcurementContact && (SOWRequisitionProgressBar.ManagerCanViewWorker ||
                        SOWRequisitionProgressBar.ServiceProviderCanViewWorker || SOWRequisitionProgressBar.RequireWorkersAtRequisition)) ||
                        ((SOWRequisitionProgressBar.ManagerCanViewWorker && SOWRequisitionProgressBar.SOWReqAccessToWorker)))
                    {
                        if (SOWRequisitionProgressBar.ServiceProviderAssigned)
                        {
                            // Starts false and becomes true only when workers are required, the
                            // user can edit them (as procurement contact or because managers may
                            // edit), and workers are identified. In every other case, including
                            // workers not being required, the card shows pending with a disabled
                            // image.
                            bool visibilityRule = false;
                            if (SOWRequisitionProgressBar.RequireWorkersAtRequisition)
                            {
                                if (SOWRequisitionProgressBar.IsLoggedInUserProcurementContact || SOWRequisitionProgressBar.ManagersCanEditWorkersAtRequisition)
                                {
                                    if (SOWRequisitionProgressBar.WorkersIdentified)
                                    {
                                        visibilityRule = true;
                                    }
                                    else
                                    {
                                        visibilityRule = false;
                                    }
                                }
                            }
                            string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                            string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                            RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                                    CultureUtility.GetResxNameByValue("workers"), imageName,
                                    Color.FromHex(imageColor), isImageDisabled: !visibilityRule, tabID: RequisitionHistoryTabs.Workers);
                            RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                            stepCount++;
                        }
                    }
                }
                if (SOWRequisitionProgressBar.DisplaySupplementalClausesBubble)
                {
                    // Complete only when the clauses are completed, the step is enabled and
                    // managers may edit clauses. Any false value gives pending and a disabled
                    // image.
                    bool visibilityRule = SOWRequisitionProgressBar.SupplementalClausesCompleted && SOWRequisitionProgressBar.EnableSupplementalClausesStep &&
                         SOWRequisitionProgressBar.ManagerCanEditSupplementalClauses;
                    string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                    string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("LBL_SUPPLEMENTAL_CLAUSES"), imageName,
                            Color.FromHex(imageColor), isImageDisabled: !visibilityRule, tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
                // A positive template ID adds the SOW document card. Its state follows redline
                // completion, and its image is always disabled.
                if (SOWRequisitionProgressBar.SOWDocumentTemplateId > 0)
                {
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("LBL_SOW_DOCUMENT"), SOWRequisitionProgressBar.IsRedlineCompleted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                            SOWRequisitionProgressBar.IsRedlineCompleted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), isImageDisabled: true, tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }

                if (!preApprovalStatus)
                {
                    // The final caption depends on submission. Once the requisition is submitted,
                    // or when the submit button is hidden, the card uses the notes caption;
                    // otherwise it uses the notes-and-submit caption. In that second branch the
                    // requisition is unsubmitted, so the icon is always pending.
                    if (SOWRequisitionProgressBar.IsRequisitionSubmitted || !SOWRequisitionProgressBar.SubmitButtonVisible)
                    {
                        RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("Notes"), SOWRequisitionProgressBar.IsRequisitionSubmitted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                            SOWRequisitionProgressBar.IsRequisitionSubmitted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), isImageDisabled: true, tabID: RequisitionHistoryTabs.RequisitionDetails);
                        RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                        stepCount++;
                    }
                    else
                    {
                        RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("LBL_NOTES_AND_SUBMIT"), SOWRequisitionProgressBar.IsRequisitionSubmitted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                            SOWRequisitionProgressBar.IsRequisitionSubmitted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), isImageDisabled: true, tabID: RequisitionHistoryTabs.RequisitionDetails);
                        RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                        stepCount++;
                    }
                }

                // When visible, the approvals card always shows the approve icon, and its image is
                // disabled.
                if (SOWRequisitionProgressBar.IsApprovalStepVisible && !preApprovalStatus)
                {
                    RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                            CultureUtility.GetResxNameByValue("Approvals"), "icon_btn_decision_approve_2x", Color.FromHex("#428A77"), isImageDisabled: true,
                            tabID: RequisitionHistoryTabs.RequisitionDetails);
                    RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
                    stepCount++;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the service provider's cards. Unlike the manager builder, it ignores the
        /// pre-approval and permission flags and has no try/catch of its own. An exception here
        /// therefore reaches the reply callback, which logs it and clears IsBusy.
        /// </summary>
        private void LoadServiceProviderReqSteps()
        {
            // Uses the normal frame for the first card, as the manager builder does, but labels it
            // with the details caption.
            RequisitionStepPageViewModel stepsVM1 = CreateRequisitionStep(true,
                        CultureUtility.GetResxNameByValue("Requisition_Details"), "icon_btn_decision_approve_2x",
                        Color.FromHex("#B3444444"), tabID: RequisitionHistoryTabs.RequisitionDetails);
            RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM1));
            stepCount++;

            // The contacts card is always added, and it counts as complete when
            // IsServiceProviderSignerContact is true.
            RequisitionStepPageViewModel stepsVM = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("MP_CONTACTS_TAB"), SOWRequisitionProgressBar.IsServiceProviderSignerContact ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                        SOWRequisitionProgressBar.IsServiceProviderSignerContact ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
            RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM));
            stepCount++;

            if (SOWRequisitionProgressBar.ServiceProviderCanAccessScope)
            {
                // The two separate checks give the same result as the manager's rule: complete
                // when scope is not required, or when it is required and completed.
                bool visibilityRule1 = false;
                if (SOWRequisitionProgressBar.RequireScopeOfWork == false)
                {
                    visibilityRule1 = true;
                }
                if ((SOWRequisitionProgressBar.RequireScopeOfWork) && (SOWRequisitionProgressBar.ScopeofWorkCompleted))
                {
                    visibilityRule1 = true;
                }

                string imageName1 = visibilityRule1 ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor1 = visibilityRule1 ? "#428A77" : "#FB9800";
                // The expandable icon follows scope-of-work history access. The image stays
                // enabled even when the step is pending, because isImageDisabled keeps its
                // default.
                RequisitionStepPageViewModel stepsVM2 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("LBL_SCOPEOFWORK"), imageName1,
                         Color.FromHex(imageColor1), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsScopeofWorkHistoryAccess),
                         tabID: RequisitionHistoryTabs.ScopeofWork);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM2));
                stepCount++;
            }
            if (SOWRequisitionProgressBar.ServiceProviderCanViewWorker)
            {
                // Complete if IsWorkerCompleted is true, or if workers are required, service
                // providers may edit them and workers are identified; either path alone is enough.
                bool visibilityRule2 = false;
                if (SOWRequisitionProgressBar.IsWorkerCompleted)
                {
                    visibilityRule2 = true;
                }
                if (SOWRequisitionProgressBar.RequireWorkersAtRequisition &&
                    SOWRequisitionProgressBar.ServiceProvidersCanEditWorkersAtRequisition &&
                    SOWRequisitionProgressBar.WorkersIdentified
                    )
                {
                    visibilityRule2 = true;
                }
                string imageName2 = visibilityRule2 ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor2 = visibilityRule2 ? "#428A77" : "#FB9800";
                RequisitionStepPageViewModel stepsVM3 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("workers"), imageName2,
                        Color.FromHex(imageColor2), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsServiceProviderWorkerHistoryAccess),
                        tabID: RequisitionHistoryTabs.Workers);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM3));
                stepCount++;
            }
            if (SOWRequisitionProgressBar.ServiceProviderCanViewMilestone)
            {
                // && binds tighter than ||, so this reads as (required and editable by service
                // providers and completed) or not required. For example, required and completed
                // but not editable gives pending.
                bool visibilityRule2 = SOWRequisitionProgressBar.RequireMilestonesAtRequisition &&
                    SOWRequisitionProgressBar.ServiceProvidersCanEditMilestonesAtRequisition && SOWRequisitionProgressBar.MilestonesCompleted ||
                    !SOWRequisitionProgressBar.RequireMilestonesAtRequisition;
                string imageName2 = visibilityRule2 ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor2 = visibilityRule2 ? "#428A77" : "#FB9800";
                RequisitionStepPageViewModel stepsVM3 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("Milestones"), imageName2,
                        Color.FromHex(imageColor2), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsMileStoneHistoryAccess),
                        tabID: RequisitionHistoryTabs.Milestons);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM3));
                stepCount++;
            }

            // The attachments card is always added for service providers. It is complete when
            // attachments are not required, or when they are required and both
            // NoneCompliantRequisitionViewByServiceProvider and an uploaded attachment are true.
            bool visibilityRule3 = ((SOWRequisitionProgressBar.RequireAttachmentforRequisitions && SOWRequisitionProgressBar.NoneCompliantRequisitionViewByServiceProvider
                && SOWRequisitionProgressBar.SOWAttachmentUploaded) || !SOWRequisitionProgressBar.RequireAttachmentforRequisitions);

            string imageName3 = visibilityRule3 ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
            string imageColor3 = visibilityRule3 ? "#428A77" : "#FB9800";
            RequisitionStepPageViewModel stepsVM4 = CreateRequisitionStep(false,
                    CultureUtility.GetResxNameByValue("Attachments"), imageName3,
                    Color.FromHex(imageColor3), tabID: RequisitionHistoryTabs.RequisitionDetails);
            RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM4));
            stepCount++;

            // Once compliance has started, three cards are added in order: business info,
            // service-provider questionnaire and supporting documents. Each one is complete
            // according to its own submitted flag.
            if (SOWRequisitionProgressBar.IsComplianceStarted)
            {
                bool visibilityRule = (SOWRequisitionProgressBar.BusinessInfoSubmitted);

                string imageName = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor = visibilityRule ? "#428A77" : "#FB9800";
                RequisitionStepPageViewModel stepsVM7 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("LBL_SUBMIT_BI"), imageName,
                         Color.FromHex(imageColor), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM7));
                stepCount++;

                RequisitionStepPageViewModel stepsVM5 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("LBL_SERVICE_PROVIDER_QUESTIONNAIRE"), SOWRequisitionProgressBar.SPQuestionnaireSubmitted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                        SOWRequisitionProgressBar.SPQuestionnaireSubmitted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM5));
                stepCount++;

                RequisitionStepPageViewModel stepsVM6 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("STEP_LBL_SUPPORTING_DOCUMENTS"), SOWRequisitionProgressBar.SPDocumentSubmitted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                        SOWRequisitionProgressBar.SPDocumentSubmitted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM6));
                stepCount++;
            }

            if (SOWRequisitionProgressBar.ServiceProviderCanAccessSupplementalClauses)
            {
                // The supplemental-clauses card shows its expandable history icon only when clause
                // history access exists and this extra permission check, against the progress
                // bar's requisition type, also returns true.
                bool isReportPermitted = PermissionCheck.HasPermission("evvalor.com/vms/sowrequisitions/restrictworkers", SOWRequisitionProgressBar.RequisitionTypeID, 7, false);
                bool visibilityRule = false;
                // Complete only when the step is enabled, service providers may edit clauses and
                // the clauses are completed.
                if (SOWRequisitionProgressBar.EnableSupplementalClausesStep && SOWRequisitionProgressBar.ServiceProviderCanEditSupplementalClauses &&
                    SOWRequisitionProgressBar.SupplementalClausesCompleted)
                {
                    visibilityRule = true;
                }
                string imageName1 = visibilityRule ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x";
                string imageColor1 = visibilityRule ? "#428A77" : "#FB9800";
                RequisitionStepPageViewModel stepsVM7 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("LBL_SUPPLEMENTAL_CLAUSES"), imageName1,
                         Color.FromHex(imageColor1), (SOWRequisitionHistoryInfo != null && SOWRequisitionHistoryInfo.IsSupplementalClausesHistoryAccess) && isReportPermitted,
                         tabID: RequisitionHistoryTabs.SupplementalClauses);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM7));
                stepCount++;
            }
            // Uses the same template check as the manager builder, but here the image stays
            // enabled.
            if (SOWRequisitionProgressBar.SOWDocumentTemplateId > 0)
            {
                RequisitionStepPageViewModel stepsVM8 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("LBL_SOW_DOCUMENT"), SOWRequisitionProgressBar.IsRedlineCompleted ? "icon_btn_decision_approve_2x" : "icon_btn_pending_orange_2x",
                        SOWRequisitionProgressBar.IsRedlineCompleted ? Color.FromHex("#428A77") : Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
                RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM8));
                stepCount++;
            }
            // Notes is always the last card for service providers, and it is always shown as
            // pending.
            RequisitionStepPageViewModel stepsVM9 = CreateRequisitionStep(false,
                        CultureUtility.GetResxNameByValue("Notes"), "icon_btn_pending_orange_2x",
                        Color.FromHex("#FB9800"), tabID: RequisitionHistoryTabs.RequisitionDetails);
            RequisionStepsStackLayout.Children.Add(AppNavigationService.GetContentView(stepsVM9));
            stepCount++;
        }

        /// <summary>
        /// Creates one card view model tied to the requisition and to the history tab chosen by
        /// tabID, which is passed as its int value. It reads stepCount but does not change it, so
        /// callers increment after adding the card. If a setter throws, the exception is logged and
        /// the partly set view model is still returned.
        /// </summary>
        private RequisitionStepPageViewModel CreateRequisitionStep(bool isVisibleNormalFrame, string stepValueCaption, string stepImageName,
           Color stepNamesColor, bool isVisibleExpandableIcon = false, bool isImageDisabled = false, bool isStepCaptionVisible = true, bool isFrameExpanded = false, RequisitionHistoryTabs tabID = RequisitionHistoryTabs.RequisitionDetails)
        {
            RequisitionStepPageViewModel requisitionStepVM = new RequisitionStepPageViewModel(SelectedSowRequisitionItem.ReqID, SelectedSowRequisitionItem.ReqTypeID, (int)tabID);
            try
            {
                requisitionStepVM.IsVisibleNormalFrame = isVisibleNormalFrame;
                // Exactly one of the two frames is visible.
                requisitionStepVM.IsVisibleShadowFrame = !isVisibleNormalFrame;
                requisitionStepVM.IsVisibleExpandableIcon = isVisibleExpandableIcon;

                string stepNameCaption = string.Empty;
                // With captions on, the name slot gets the localized word for step plus the number
                // (for example "Step 3: " when stepCount is 3), and the value slot gets the step
                // title. With captions off, the title moves into the name slot and the value is
                // empty.
                if (isStepCaptionVisible)
                {
                    stepNameCaption = CultureUtility.GetResxNameByValue("Step") + " " + stepCount.ToString() + ": ";
                    requisitionStepVM.StepNameCaption = stepNameCaption;
                    requisitionStepVM.StepValueCaption = stepValueCaption;
                }
                else
                {
                    requisitionStepVM.StepNameCaption = stepValueCaption;
                    requisitionStepVM.StepValueCaption = string.Empty;
                }

                // Cards start collapsed, so the rotation works out to 90 and the opacity to 1. An
                // expanded frame would give -90 and 0.5.
                requisitionStepVM.IsFrameExpanded = false;
                requisitionStepVM.ImageRotation = (requisitionStepVM.IsFrameExpanded ? -90 : 90);
                requisitionStepVM.ImageOpacity = (requisitionStepVM.IsFrameExpanded ? 0.5 : 1d);
                requisitionStepVM.StepImageName = stepImageName;
                requisitionStepVM.StepNamesColor = stepNamesColor;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
            return requisitionStepVM;
        }
    }
}
