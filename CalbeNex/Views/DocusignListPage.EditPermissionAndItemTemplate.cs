/*
 * Builds and drives a document-list page whose state lives mostly in the shared ViewModel.Instance
 * and GlobalSettings. The constructor stores the selected document and flow origin. OnAppearing
 * sets up cancellation and messaging, hides the assign control for LE users, and computes edit
 * permission. Permission is derived from role flags, in some cases after fetching the manager
 * member type from WorkflowServices, and a granted permission during recalculation sends
 * navigation back to root. The row template is built in code: styles are resolved from page then
 * application resources, and text is translated by running TranslateExtension against a minimal
 * service provider.
 */
using Sharpnado.Shades;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalbeNex.Common;
using CalbeNex.ContentViews;
using CalbeNex.Models;
using CalbeNex.Utilities.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class DocusignListPage : ContentPage
    {
        #region Constructors
        /// <summary>
        /// Both arguments default to null; the item is written into the singleton ViewModel, so it
        /// replaces whatever document any other page was reading there.
        /// </summary>
        public DocusignListPage(UserDocumentModel item=null, string appFlowOrigin=null)
        {
            // Toolkit setup runs before InitializeComponent so it is in place before the XAML is
            // loaded.
            Xamarin.CommunityToolkit.CommunityToolkit.Init();
            InitializeComponent();
            AppFlowOrigin = appFlowOrigin;
            ViewModel.Instance.DocumentModel = item;
            // Removes any SASTokenResponse registration this instance holds under GetSASToken;
            // with none registered the call does nothing.
            MessagingCenter.Unsubscribe<SASTokenResponse>(this, ViewArgument.GetSASToken);
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// A new source is created on each appearance and cancelled and disposed on disappearance,
        /// because a disposed source cannot be reused.
        /// </summary>
        private CancellationTokenSource _cts { get; set; }

        /// <summary>
        /// Sent as ApplicationFlowId in the recalculation request, so it stays null when the page
        /// was opened without an origin.
        /// </summary>
        private string AppFlowOrigin { get; set; }
        #endregion

        #region Private Members
        /// <summary>
        /// To know if AddUser User is Visible on the Description Modal, this will be sent to the back.
        /// </summary>
        private async Task RecalculateAddUserVisibilityAssignedBackEnd(MatchaResponse<DocumentDataResponse> result)
        {
            try
            {
                var _accessRolesList = ViewModel.Instance.AcessRolesList;
                var _receiversList = ViewModel.Instance.recieversList;
                // Without receivers and at least one access role there is nothing to recalculate,
                // and the method returns without a backend call.
                if (ViewModel.Instance.HasReceivers && _receiversList is not null && _receiversList.Any() && _accessRolesList is not null && _accessRolesList.Any())
                {
                    // Only a clean success goes on: for example, Success true with ErrorCode "E1"
                    // is skipped, and so is content flagged IsFromOnBase.
                    if (result is not null && result.Response is not null && result.Response.Success is not null && result.Response.Success.Value && string.IsNullOrEmpty(result.Response.ErrorCode) &&
                            result.Response.Content is not null && !result.Response.Content.IsFromOnBase)
                    {
                        var workFlowResp = result.Response.Content.Workflow;
                        // ProcessId and CurrentState are both copied into the request, so an empty
                        // value in either stops the call.
                        if (result.Response.Content.Workflow is not null && workFlowResp is not null && !string.IsNullOrEmpty(workFlowResp.CurrentState) && !string.IsNullOrEmpty(workFlowResp.ProcessId))
                        {
                            // SendTo and NextState stay null; the employee and team-member ids
                            // come from the logged-in user in GlobalSettings.
                            var _typeWorkFlowTaskModels = new TypeWorkFlowTaskModels()
                            {
                                SendTo = null,
                                EmployeeId = GlobalSettings.EmployeId,
                                NextState = null,
                                WfProcessId = workFlowResp.ProcessId,
                                CurrentState = workFlowResp.CurrentState,
                                TeamMemberId = GlobalSettings.AgentMemberId,
                                ApplicationFlowId = AppFlowOrigin
                            };

                            await InformationHelper.RecalculateAddUserToInformationBackEnd(_typeWorkFlowTaskModels);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers awaiting this never see an
                // exception.
                CrashLogger.TrackError(ex, typeof(PreviewPage), $"{ex.Message} - {ex.InnerException} --- {ex.StackTrace}", ex.GetType().Name);
            }
        }

        /// <summary>
        /// Flag to Determine if the Current User has Permission to Edit
        /// it will be saved into the static ViewModel.
        /// </summary>
        private async Task LoadPermissionToEdit(bool isFromRecalculate)
        {
            try
            {
                // ManagerMemberType is only refreshed for these three roles; the fallback check
                // further down compares against it for managers.
                if (ViewModel.Instance.IsManagerPHView || ViewModel.Instance.IsManager || ViewModel.Instance.IsRaldetecUser)
                {
                    await MemberTypeAccessValidator();
                }

                // SingleOrDefault throws when two receivers match both conditions; the catch below
                // logs that and leaves HasPermissionToEdit unchanged.
                var user = ViewModel.Instance.recieversList.Where(x =>
                                x.WorkFlowStatus == ViewArgument.WorkFlow_CurrentState_Submitted &&
                                x.MemberId == GlobalSettings.AgentMemberId)?.SingleOrDefault();
                // This step only ever grants; a true value already held by the shared ViewModel is
                // never reset here.
                if (user is not null && (ViewModel.Instance.AcessRolesList.Contains(GlobalSettings.AgentMemberType) || ViewModel.Instance.IsManagerPHView))
                {
                    ViewModel.Instance.HasPermissionToEdit = true;
                }

                // From here on, CCM users and first-time FHA users always end with no permission:
                // these two blocks clear it, and the fallback below is skipped for them.
                if (ViewModel.Instance.HasPermissionToEdit && GlobalSettings.IsCCMUser)
                {
                    ViewModel.Instance.HasPermissionToEdit = false;
                }

                if (GlobalSettings.IsFirstTimeFHA)
                {
                    ViewModel.Instance.HasPermissionToEdit = false;
                }

                // Fallback grant by role, for example IsManager with AcessRolesList containing the
                // fetched ManagerMemberType gives true.
                if (!ViewModel.Instance.HasPermissionToEdit && !(GlobalSettings.IsCCMUser || GlobalSettings.IsFirstTimeFHA))
                {
                    ViewModel.Instance.HasPermissionToEdit = ViewModel.Instance.IsManagerLoanOfficer || ViewModel.Instance.IsManagerPHView ||
                                                                (ViewModel.Instance.IsManager && ViewModel.Instance.AcessRolesList.Contains(ViewModel.Instance.ManagerMemberType));
                }

                // Only the recalculation path acts on a grant: it flags the submission info for
                // reload, stops the accelerometer and returns to the root page.
                if (isFromRecalculate && ViewModel.Instance.HasPermissionToEdit)
                {
                    ViewModel.Instance.FlagReloadInfoSubmission = true;
                    Accelerometer.Stop();
                    await Navigation.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                CrashLogger.TrackError(ex, typeof(DocusignListPage), $"{ex.Message} - {ex.InnerException} --- {ex.StackTrace}", ex.GetType().Name);
            }
        }
        #endregion

        #region Protected Members

        protected override async void OnAppearing()
        {
            // As an async void override, any exception escaping here could not be awaited by the
            // caller, so the body is wrapped in try/catch.
            base.OnAppearing();
            try
            {
                // Screen stays on while the page is visible; OnDisappearing turns it back off.
                DeviceDisplay.KeepScreenOn = true;
                _cts = new CancellationTokenSource();

                SubscribeMessagingCenter();

                // For LE users the edit control inside the list is hidden, disabled and removed
                // from accessibility, so it can be neither seen nor reached.
                if (GlobalSettings.IsLEUser)
                {
                    docusigndashlatelist.controlsAssignTo.editAssignTo.IsVisible = false;
                    docusigndashlatelist.controlsAssignTo.editAssignTo.IsEnabled = false;
                    docusigndashlatelist.controlsAssignTo.editAssignTo.IsAccessibilityVisible = false;
                }
                
                // Set on every appearance, before the permission check runs.
                GlobalSettings.CheckRecalculateAddUserGroup = true;
                // Passing false means a granted permission here never triggers the pop-to-root
                // navigation.
                await LoadPermissionToEdit(isFromRecalculate: false);
            }
            catch (Exception ex)
            {
                CrashLogger.TrackError(ex, typeof(DocusignListPage), $"{ex.Message} - {ex.InnerException}");
            }
        }

        protected override void OnDisappearing()
        {
            DeviceDisplay.KeepScreenOn = false;
            // Cancel comes before Dispose so anything holding the token observes cancellation
            // before the source is released.
            _cts.Cancel();
            _cts.Dispose();
            // Both message registrations are dropped while the page is hidden.
            MessagingCenter.Unsubscribe<SASTokenResponse>(this, ViewArgument.GetSASToken);
            MessagingCenter.Unsubscribe<Application>(this, AppLifeCycleArgument.AppCameToForeground);
            base.OnDisappearing();
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Open Editable Panel
        /// </summary>
        public void ShowUserList()
        {
            if (ViewModel.Instance.HasPermissionToEdit)
            {
                // The fetch is discarded, not awaited, so the panel becomes editable at once while
                // the loader shows, and any exception from the fetch is not observed here.
                _ = LoadRecieversList();
                editAssignTo.IsAccessibilityVisible = true;
                editAssignTo.IsEditable = true;
            }
            // The keyboard is hidden whether or not the user may edit; the null-conditional covers
            // a missing platform service.
            DependencyService.Get<IHideSoftKeyboard>()?.HideSoftKeyboard();
        }

        /// <summary>
        /// Calling from the Main to malke a Change on the View
        /// </summary>
        public void NotifyIsAddUserVisibleChanged()
        {
            ViewModel.Instance.NotifyIsAddUserVisibleChanged();
        }

        /// <summary>
        /// Calling from the View to make recieverList be refreshed when go back from the
        /// attribute that just change. PreviewPage.xaml.cs
        /// </summary>
        public async Task LoadRecieversList()
        {
            // The loader flag brackets the awaited fetch, so it is on only while the receivers are
            // being loaded.
            ViewModel.Instance.IsVisibleLoader = true;
            await ViewModel.Instance.FetchRecieverListAsync();
            ViewModel.Instance.IsVisibleLoader = false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Validate the MemberType used by the Current User
        /// </summary>
        private async Task MemberTypeAccessValidator()
        {
            try
            {
                // Managers and Raldetec users use their own employee id from GlobalSettings.
                // Everyone else uses the ViewModel's CurrentEmployeeId.
                var employeeId = ViewModel.Instance.IsManager || ViewModel.Instance.IsRaldetecUser ?
                                    GlobalSettings.EmployeId : ViewModel.Instance.CurrentEmployeeId;

                // The fetched type is stored on the ViewModel, where LoadPermissionToEdit checks
                // it against AcessRolesList; AppType is null when no permission is logged.
                ViewModel.Instance.ManagerMemberType = await WorkflowServices.Instance.GetMemberTypesAsync(employeeId, stoploadingpage: true,
                    isFHAEnabled: ViewModel.Instance.IsFhaEnabled, productTypeId: ViewModel.Instance.TransactionTypeId,
                    appType: GlobalSettings.LoggedUserPermission?.AppType);
            }
            catch (Exception ex)
            {
                CrashLogger.TrackError(ex, typeof(DocusignListPage), $"{ex.Message} - {ex.InnerException}", ex.GetType().Name);
            }
        }

        #endregion

        #region Item Template
        /// <summary>
        /// Builds the row shown for each document of the list.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Each row's BindingContext is its document, so the command is taken from the list's
            // BindingContext through an explicit source; this button passes no parameter.
            var pendingSignatureButton = new ImageButton { Style = FindStyle("panelContainerButtonInfo") };
            pendingSignatureButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.PendingSignatureIconClickedCommand", source: docusigndashlatelist));
            var pendingSignatureView = new ContentView { Margin = new Thickness(10, 0, 0, -10), Content = pendingSignatureButton };
            pendingSignatureView.SetBinding(VisualElement.IsVisibleProperty, "ShowPendingSignatureIcon");

            var assignButton = new ImageButton { Style = FindStyle("panelContainerButtonInfo"), Source = "icon_btn_assignToSomeone_2x" };
            // "." passes the row's document itself as the command parameter.
            assignButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            assignButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.AssignUserToolTipClickedCommand", source: docusigndashlatelist));
            var assignView = new ContentView { Margin = new Thickness(10, 0, 0, -10), Content = assignButton };
            assignView.SetBinding(VisualElement.IsVisibleProperty, "IsAssignToSomeOneToolTip");

            // The icon strip sits above the card, outside its shadow.
            var iconsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { pendingSignatureView, assignView }
            };

            // Five auto-height rows, one for each data label added below.
            var dataGrid = new Grid
            {
                Style = FindStyle("panelContainer_layout_2"),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            dataGrid.Children.Add(CreateDataLabel("ViewDocusignPageIDLabel", 0, "ID", "ID"));
            dataGrid.Children.Add(CreateDataLabel("ViewDocusignPageDocumentNameLabel", 1, "Name", "Name"));
            dataGrid.Children.Add(CreateDataLabel("ViewDocusignPageDocumentDocumentNameLabel", 2, "GRID_HDR_ACTUALFILENAME", "DocumentName"));
            dataGrid.Children.Add(CreateDataLabel("ViewDocusignPageDocumentDateUploadLabel", 3, "Date_Uploaded", "UploadDate"));
            // The origin line is the only data line that can be hidden, through IsVisibleOrigin.
            var originLabel = CreateDataLabel("ViewDocusignPageDocumentDateUploadLabel", 4, "Type", "Origin");
            originLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleOrigin");
            dataGrid.Children.Add(originLabel);

            var divideLine = new Xamarin.Forms.Shapes.Line { Style = FindStyle("modalHeaderDivideLine") };
            // The divider goes in row 1 of the content grid, between the data grid in row 0 and
            // the footer in row 2.
            Grid.SetRow(divideLine, 1);

            // Download has no divider because it starts the footer; enabled state and opacity both
            // follow the document.
            var downloadButton = CreateFooterButton("ViewDocusignPageDocumentDownloadButton", "BindingContext.DownloadFileCommand",
                CreateFooterContent("icon_download_big_2x.png", "PREVIEW_PDF", "ViewDocusignPageDocumentDownloadLabel", hasDivider: false, hasMargin: true));
            Grid.SetColumn(downloadButton, 1);
            downloadButton.SetBinding(VisualElement.IsEnabledProperty, "EnableDownloadLink");
            downloadButton.SetBinding(VisualElement.OpacityProperty, "DownloadLinkOpacity");

            var signButton = CreateFooterButton("ViewDocusignPageDocumentSignButton", "BindingContext.SignCommand",
                CreateFooterContent("icon_doc_to_sign_big_2x.png", "LBL_SIGN_DOCUMENT", "ViewDocusignPageDocumentSignLabel", hasDivider: true, hasMargin: true));
            Grid.SetColumn(signButton, 2);
            signButton.SetBinding(VisualElement.IsEnabledProperty, "EnableDocuSignLink");
            signButton.SetBinding(VisualElement.OpacityProperty, "DocuSignLinkOpacity");

            // More and detail share column 3 and one AutomationId; only one shows at a time,
            // chosen by DocuSignAssignToSomeoneElse.
            var moreButton = CreateFooterButton("ViewDocusignPageDocumentDetailFrame", "BindingContext.ViewMoreOptionCommand",
                CreateFooterContent("icon_more_actions_big_2x.png", "LBL_More", "ViewDocusignPageDocumentDetailLabel", hasDivider: true, hasMargin: false));
            Grid.SetColumn(moreButton, 3);
            moreButton.SetBinding(VisualElement.IsVisibleProperty, "DocuSignAssignToSomeoneElse");

            var detailButton = CreateFooterButton("ViewDocusignPageDocumentDetailFrame", "BindingContext.DetailPageCommand",
                CreateFooterContent("icon_arrow_right_big.png", "View", "ViewDocusignPageDocumentDetailLabel", hasDivider: true, hasMargin: false));
            Grid.SetColumn(detailButton, 3);
            // Hidden by default, so the detail button stays hidden until a trigger matches; with
            // DocuSignAssignToSomeoneElse false, more is hidden and detail is shown.
            detailButton.IsVisible = false;
            // The trigger's target type must match the element type, which is Frame from
            // CreateFooterButton.
            detailButton.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("DocuSignAssignToSomeoneElse"),
                Value = "true",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            detailButton.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("DocuSignAssignToSomeoneElse"),
                Value = "false",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });

            var footerGrid = new Grid
            {
                Style = FindStyle("panelContainer_dataGridFooter_3"),
                Children = { downloadButton, signButton, moreButton, detailButton }
            };
            // Column placement for the footer buttons comes from the grid's style.
            Grid.SetRow(footerGrid, 2);

            var contentGrid = new Grid
            {
                Style = FindStyle("panelContainer_grid_2"),
                Children = { dataGrid, divideLine, footerGrid }
            };
            // The card is wrapped frame, then shadow, then content view, each styled by key.
            var frame = new Frame { Style = FindStyle("panelContainer_frameWhite"), Content = contentGrid };
            var shadows = new Shadows { Style = FindStyle("collectionShadowRow"), Content = frame };
            var collectionView = new ContentView { Style = FindStyle("collectionLayout"), Content = shadows };

            // Returns the finished view tree for a single row.
            return new StackLayout
            {
                Children = { iconsLayout, collectionView }
            };
        }

        /// <summary>
        /// Builds a two-span label: a translated title and a bound value. For example, "ID" yields
        /// automation ids ViewDocusignPageIDLabelSpan and ViewDocusignPageIDLabelSpanValue.
        /// </summary>
        private Label CreateDataLabel(string automationId, int row, string title, string valuePath)
        {
            var label = new Label { AutomationId = automationId, Style = FindStyle("panelDataTextLabel") };
            Grid.SetRow(label, row);

            var titleSpan = new Span { AutomationId = automationId + "Span", Style = FindStyle("ApproveSpan") };
            // Translated once while the row is built, with the title flag set.
            titleSpan.Text = (string)Translate(title, titleSpan, Span.TextProperty, isTitle: true);

            var valueSpan = new Span { AutomationId = automationId + "SpanValue" };
            // OneTime means later changes to the document property do not refresh the row.
            valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath, BindingMode.OneTime));

            label.FormattedText = new FormattedString { Spans = { titleSpan, valueSpan } };
            return label;
        }

        private Frame CreateFooterButton(string automationId, string commandPath, View content)
        {
            var tap = new TapGestureRecognizer();
            // Like the icon buttons, the command comes from the list's BindingContext and the
            // parameter is the row's document.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: docusigndashlatelist));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var frame = new Frame
            {
                Style = FindStyle("panelContainer_dataGridFooter_buttonFrame"),
                AutomationId = automationId,
                Content = content
            };
            frame.GestureRecognizers.Add(tap);
            return frame;
        }

        /// <summary>
        /// Lays out a footer button's icon and caption, optionally preceded by a thin divider
        /// column.
        /// </summary>
        private Grid CreateFooterContent(string icon, string text, string labelAutomationId, bool hasDivider, bool hasMargin)
        {
            var grid = new Grid { ColumnSpacing = 0 };
            var column = 0;
            if (hasDivider)
            {
                // With a divider there is a 1-unit column for the BoxView in column 0, and the
                // icon and caption go in the star column 1.
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = GridLength.Star }
                };
                grid.Children.Add(new BoxView { Style = FindStyle("panelContainer_dataGridFooter_divider") });
                column = 1;
            }
            else
            {
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star }
                };
            }

            // Icon and caption share a cell; the icon is lifted by 12 on phones and 10 on tablets.
            var image = new Image
            {
                Source = icon,
                TranslationY = new OnIdiom<double> { Phone = -12d, Tablet = -10d }
            };
            Grid.SetColumn(image, column);
            grid.Children.Add(image);

            var label = new Label { Style = FindStyle("panelData_labelButton"), AutomationId = labelAutomationId };
            if (hasMargin)
            {
                // Adds 20 of horizontal margin on both sides of the caption.
                label.Margin = new Thickness(20, 0);
            }
            // The caption is translated into a FormattedString rather than plain text.
            label.FormattedText = (FormattedString)Translate(text, label, Label.FormattedTextProperty);
            Grid.SetColumn(label, column);
            grid.Children.Add(label);

            return grid;
        }

        /// <summary>
        /// Resolves a style from page resources first, then application resources; a missing key or
        /// a non-Style value gives null.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }

        /// <summary>
        /// Runs the markup extension from code, giving it the target object and property it would
        /// receive from XAML.
        /// </summary>
        private static object Translate(string text, BindableObject target, BindableProperty property, bool isTitle = false)
        {
            var extension = new TranslateExtension { Text = text, IsTitle = isTitle };
            return ((IMarkupExtension)extension).ProvideValue(new TargetProvider(target, property));
        }

        /// <summary>
        /// A minimal service provider that answers only IProvideValueTarget requests, with itself.
        /// </summary>
        private sealed class TargetProvider : IServiceProvider, IProvideValueTarget
        {
            public TargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Any other service request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
        #endregion
    }
}
