/*
 * Builds the dashboard tiles from the left-menu data, shows a code-built modal listing the chosen
 * tile's child options, and routes incoming push notifications to pages. Selecting a tile sets
 * SelectedTileHeader, fills NeedMoreInfoOptions from that tile's children, then builds the popup
 * whose rows bind to those options; tapping a row closes the popup and runs NavigateCommand with
 * the row's ID. Notifications arrive through MessagingCenter, are kept in PNPayloadData, and are
 * either shown first in a NotificationPopup (foreground with a message) or processed at once.
 * Processing asks the host service for notifications, checks that the payload's userID is the
 * current user, then switches on eventID to pick a destination. The bxView and frmTile fields are
 * created only when the popup is built, so the fade, close and resize code needs that build to
 * have run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dataModel = CalbeNex.Models;


namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;
    public class TelnotraMasterDetailPageDetailViewModel : NavigationCommonViewModel
    {

        /// <summary>
        /// Payload of the latest notification, kept so that PushNotificationProcess can read it
        /// after the user confirms the alert dialog.
        /// </summary>
        public Dictionary<string, string> PNPayloadData { get; set; }
        /// <summary>
        /// Alert popup opened by DisplayPNAlertDialog and kept so that OkButtonCommand can dismiss
        /// it.
        /// </summary>
        NotificationPopup notificationPopup;
        bool isInterviewPN = false;
        ContentView _confirmPopUpContentView;
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        /// <summary>
        /// Translucent backdrop of the tile popup, created in LoadPopupActionContentView and faded
        /// in and out with frmTile.
        /// </summary>
        BoxView bxView;
        /// <summary>
        /// Panel of the tile popup; stays null until LoadPopupActionContentView runs, which is why
        /// DashboardSizeChangeCommand checks it.
        /// </summary>
        public Frame frmTile;

        #region Collections

        ObservableCollection<LeftNavigationData> _dashboardTileItems;
        public ObservableCollection<LeftNavigationData> DashboardTileItems
        {
            get => _dashboardTileItems;
            set => SetProperty(ref _dashboardTileItems, value);
        }

        ContentView _popUpActionConentview;
        public ContentView PopUpActionConentview
        {
            get => _popUpActionConentview;
            set => SetProperty(ref _popUpActionConentview, value);
        }

        List<LeftNavigationChildData> _needMoreInfoOptions;
        public List<LeftNavigationChildData> NeedMoreInfoOptions
        {
            get => _needMoreInfoOptions;
            set => SetProperty(ref _needMoreInfoOptions, value);
        }

        #endregion

        #region Variables 

        string _selectedTileHeader;
        public string SelectedTileHeader
        {
            get => _selectedTileHeader;
            set => SetProperty(ref _selectedTileHeader, value);
        }

        StackLayout _contentPartViewStk;
        public StackLayout ContentPartViewStk
        {
            get => _contentPartViewStk;
            set => SetProperty(ref _contentPartViewStk, value);
        }

        #endregion

        /// <summary>
        /// Event IDs, held as strings and matched against the raw payload value, that set
        /// isInterviewPN when a foreground notification arrives.
        /// </summary>
        List<string> INTERVIEW_PN_EVENT_COLLECTION = new List<string> { "17", "59", "297", "298", "359" };

        /// <summary>
        /// Subscribes before loading the dashboard; the subscription uses this instance as
        /// subscriber, so a notification reaches every instance still subscribed.
        /// </summary>
        public TelnotraMasterDetailPageDetailViewModel() : base()
        {
            SubscribePushNotification();
            LoadDashboard();
        }


        #region Command

        Command<LeftNavigationChildData> _selectUserNeedMoreInfoCommand;
        public Command<LeftNavigationChildData> SelectUserNeedMoreInfoCommand
        {
            get
            {
                // Placeholder command: running it with a selected option does nothing.
                return _selectUserNeedMoreInfoCommand ?? (_selectUserNeedMoreInfoCommand = new Command<LeftNavigationChildData>((selelectedRow) => { }));
            }
            set
            {
                _selectUserNeedMoreInfoCommand = value;
            }
        }

        ICommand _dashboardSizeChangeCommand;
        public ICommand DashboardSizeChangeCommand
        {
            get
            {
                return _dashboardSizeChangeCommand ?? (_dashboardSizeChangeCommand = new Command((() =>
                {
                    // Resizing only matters on tablets, and only once the popup panel exists.
                    if (frmTile != null && Device.Idiom == TargetIdiom.Tablet)
                    {
                        // Portrait (taller than wide) gets 100-unit side margins; landscape gets
                        // 250, e.g. a 1024×768 landscape screen leaves a 524-wide panel.
                        if (Application.Current.MainPage.Height > Application.Current.MainPage.Width)
                        {
                            frmTile.Margin = new Thickness(100, 0, 100, 0);
                        }
                        else
                        {
                            frmTile.Margin = new Thickness(250, 0, 250, 0);
                        }
                    }
                })));
            }
            set
            {
                _dashboardSizeChangeCommand = value;
            }
        }

        Command<string> _selectedTileObjectCommand;
        public Command<string> SelectedTileObjectCommand
        {
            get
            {
                return _selectedTileObjectCommand ?? (_selectedTileObjectCommand = new Command<string>((async (objSelelected) =>
                {
                    // IsPopUpActionVisible is raised before the content is built, so the page
                    // shows the popup host while the layout is filled in.
                    PopUpActionConentview = new ContentView();
                    IsPopUpActionVisible = true;
                    SelectedTileHeader = objSelelected;
                    // Must run before LoadPopupActionContentView, which hands NeedMoreInfoOptions
                    // to BindableLayout as its item source; reversing the calls would bind the
                    // previous tile's list.
                    DisplayDashboardPopupWindow(objSelelected);
                    LoadPopupActionContentView();
                    PopUpActionConentview.CancelAnimations();
                    // Both parts start transparent and fade in one after the other, because each
                    // FadeTo is awaited: backdrop over 100 ms, then the panel over 150 ms.
                    bxView.Opacity = 0;
                    frmTile.Opacity = 0;
                    await bxView.FadeTo(1, 100);
                    await frmTile.FadeTo(1, 150);
                })));
            }
            set
            {
                _selectedTileObjectCommand = value;
            }
        }

        private ICommand _okButtonCommand;
        public ICommand OkButtonCommand
        {
            get
            {
                return _okButtonCommand ?? (_okButtonCommand = new Command(new Action<object>((obj) =>
                {
                    try
                    {
                        // Clears the alert text, closes the alert, then starts the same server
                        // call and routing used for notifications that skip the dialog.
                        NotificationText = string.Empty;
                        notificationPopup.Dismiss(true);
                        PushNotificationProcess();
                    }
                    catch (Exception ex)
                    {
                        // The popup is dismissed here as well, so a failure during processing does
                        // not leave the alert on screen.
                        notificationPopup.Dismiss(true);
                        LoggerService.LogException(ex);
                    }


                })));

            }

            set
            {
                _okButtonCommand = value;
            }

        }

        Command<string> _closePopUpAndNavigateCommand;
        public Command<string> ClosePopUpAndNavigateCommand
        {
            get
            {
                // The parameter is the ID of the tapped option, bound in LoadActionPoup, and is
                // passed through to NavigateCommand.
                return _closePopUpAndNavigateCommand ?? (_closePopUpAndNavigateCommand = new Command<string>(((styleID) =>
                  {
                      try
                      {
                          // The close is not awaited, so navigation starts while the fade-out is
                          // still running.
                          CloseDashboardPopUp();
                          NavigateCommand.Execute(styleID);
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  }), ((_) => { return !IsBusy; })));
            }
            set
            {
                _closePopUpAndNavigateCommand = value;
            }
        }

        #endregion

        #region Methods

        void LoadDashboard()
        {
            // Without App.AppData no tiles are created and DashboardTileItems stays unchanged.
            if (App.AppData != null)
            {
                DashboardTileItems = new ObservableCollection<LeftNavigationData>();

                try
                {
                    // The cast uses "as", so app data of another type leaves NavigationCounts
                    // null; the first count check then throws and is logged, leaving the tiles
                    // added so far.
                    NavigationCounts = App.AppData as NotificationResponse;

                    // Tiles are the expandable menu entries, excluding My Profile.
                    foreach (var item in PopulateLeftMenuData().Where(x => x.IsExpander && x.ObjectName != CultureUtility.GetResxNameByValue("My_Profile")))
                    {

                        //If SOW requisition no record to show than only submissions will display
                        if (NavigationCounts.MySOWRequisitionCount == 0 && App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.ServiceProvider && item.HeaderText.Equals(CultureUtility.GetResxNameByValue("Requisitions"), StringComparison.OrdinalIgnoreCase))
                        {
                            // For a service provider with no SOW requisitions, the Requisitions
                            // tile is relabelled as Submissions with its own icon and automation
                            // ID, unless it contains a "sowrequisitions" child.
                            if (item.Children != null)
                            {

                                var sowRequisitions = item.Children.FirstOrDefault(x => x.ID == "sowrequisitions");

                                if (sowRequisitions == null)
                                {
                                    item.HeaderText = CultureUtility.GetResxNameByValue("Submissions");
                                    item.ProfileImage = "icon_dashboard_submission_2x";
                                    item.AutomationID = "DashboardTileSubmissions";
                                }
                            }
                        }

                        // Every tile that passed the filter is added, whether or not it was
                        // relabelled.
                        DashboardTileItems.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        void DisplayDashboardPopupWindow(string moduleName)
        {
            try
            {
                // With no tiles the option list is left as it was, so the popup shows the previous
                // tile's options.
                if (DashboardTileItems.Count > 0)
                {
                    NeedMoreInfoOptions = new List<LeftNavigationChildData>();

                    // Matching uses HeaderText, so a tile relabelled by LoadDashboard must be
                    // selected by its new text; a header with no match makes FirstOrDefault return
                    // null, the loop throws, and the exception is logged after NeedMoreInfoOptions
                    // has been reset to empty.
                    foreach (var item in DashboardTileItems.Where((item) => item.HeaderText == moduleName).FirstOrDefault().Children)
                        NeedMoreInfoOptions.Add(item);

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void LoadPopupActionContentView()
        {
            //Create Parent layer to covert whole area and add
            //Add BoxView for translucent backgroud
            //Add BoxView as backgroud panel for popup 
            PopUpActionConentview = new ContentView();

            // Clipping keeps the backdrop and panel inside the popup area.
            var layout = new AbsoluteLayout { IsClippedToBounds = true };

            // Backdrop and panel styles come from application resources; a missing key throws
            // KeyNotFoundException.
            bxView = new BoxView { Style = (Style)Xamarin.Forms.Application.Current.Resources["modalBackgroundScreen"] };
            layout.Children.Add(bxView);

            //create tile frame, setup layout, add frame into layout
            frmTile = new Frame { Style = (Style)Application.Current.Resources["modalPanelDefault"] };
            // Same tablet margins as DashboardSizeChangeCommand, applied when the panel is first
            // created so it matches the current orientation.
            if (frmTile != null && Device.Idiom == TargetIdiom.Tablet)
            {
                if (Application.Current.MainPage.Height > Application.Current.MainPage.Width)
                {
                    frmTile.Margin = new Thickness(100, 0, 100, 0);
                }
                else
                {
                    frmTile.Margin = new Thickness(250, 0, 250, 0);
                }
            }

            frmTile.VerticalOptions = LayoutOptions.Center;

            var tileContent = new StackLayout();
            frmTile.Content = tileContent;
            layout.Children.Add(frmTile);
            // The layout goes into the view before its children are finished; later additions to
            // tileContent still appear because the tree stays linked.
            PopUpActionConentview.Content = layout;

            //setup header on parent layout
            var gridHeader = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = 48 } },
                ColumnDefinitions = {new ColumnDefinition { Width = GridLength.Star },
                                     new ColumnDefinition { Width = 48 }},
                ColumnSpacing = 0,
                AutomationId = "DashboardHeaderGrid"
            };

            // The header text is bound to SelectedTileHeader on whatever BindingContext the popup
            // inherits from its host page.
            var lblHeader = new Label
            {
                AutomationId = "DashboardTileHeader",
            }; ;

            //bind lblHeader with parent layout
            lblHeader.SetBinding(Label.TextProperty, new Binding("SelectedTileHeader"));
            lblHeader.TextColor = Color.FromHex("#293F96");
            lblHeader.Style = (Style)Application.Current.Resources["modalPanelTitle"];
            var imgClose = new ImageButton
            {
                Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"]
            };

            // The close button goes through the same fade-out as closing after a row tap, but does
            // not navigate.
            imgClose.Clicked += async (sender, e) => await ImgClose_Clicked(sender, e);

            Grid.SetColumn(lblHeader, 0);
            gridHeader.Children.Add(lblHeader);

            Grid.SetColumn(imgClose, 1);
            gridHeader.Children.Add(imgClose);
            tileContent.Children.Add(gridHeader);

            var horizontalRule = new ModelHeaderDivider();
            tileContent.Children.Add(horizontalRule);

            //Create scroll view
            var bodyContainer = new ContentView
            {
                Style = (Style)Application.Current.Resources["modalPanelBody"],
                Padding = 0
            };

            // Negative top and bottom margins pull the option rows past the body container's
            // edges.
            ContentPartViewStk = new StackLayout() { Margin = new Thickness(0, -4, 0, -7) };


            DataTemplate dtemplate = new DataTemplate();

            // Each option row is built by LoadActionPoup; BindableLayout makes the option item the
            // row's BindingContext, so the row's bindings resolve against LeftNavigationChildData.
            dtemplate = new DataTemplate(() =>
            {
                return LoadActionPoup();
            });

            BindableLayout.SetItemTemplate(ContentPartViewStk, dtemplate);
            // A plain List does not report changes, so options added after this call do not
            // appear; the list is built in full before the popup is loaded.
            BindableLayout.SetItemsSource(ContentPartViewStk, NeedMoreInfoOptions);

            bodyContainer.Content = ContentPartViewStk;
            tileContent.Children.Add(bodyContainer);
        }

        Grid LoadActionPoup()
        {
            var innerGrid = new ContentView { Padding = new Thickness(0) };

            var innerStackLayout = new StackLayout
            {
                Spacing = 0
            };
            // Two rows: the option content sized to fit, and a 1-unit row for the divider.
            var tileGrid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = GridLength.Auto
                        },
                        new RowDefinition
                        {
                            Height =1
                        }
                    },
                RowSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            // The label takes the remaining width; the 36-unit column holds the count bubble.
            var tileRow1Grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = GridLength.Auto,
                        },
                    },
                ColumnDefinitions =
                {
                    new ColumnDefinition {
                      Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = 36
                    }
                },
                Margin = new Thickness(20, -5, 10, 0),
                AutomationId = "DashboardPopupModalGrid"
            };

            var labelParent = new Label
            {
                AutomationId = "DashboardParentTextLabel",
                Style = (Style)Application.Current.Resources["mainMenu_parentText"],
                Margin = new Thickness(0, 0, 0, 0)
            };

            //Setup binding 
            labelParent.SetBinding(Label.TextProperty, new Binding("Text"));

            // The tap recognizer sits on the whole row grid, so a tap anywhere on the row, divider
            // included, fires the command.
            Grid.SetRow(tileRow1Grid, 0);
            var tapGestureRecognizer_Click = new TapGestureRecognizer
            {
                Command = ClosePopUpAndNavigateCommand
            };
            // Sends the option's ID as the command parameter, which ClosePopUpAndNavigateCommand
            // forwards to NavigateCommand.
            tapGestureRecognizer_Click.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            tileGrid.GestureRecognizers.Add(tapGestureRecognizer_Click);
            tileGrid.Children.Add(tileRow1Grid);
            innerStackLayout.Children.Add(tileGrid);
            innerGrid.Content = innerStackLayout;
            tileRow1Grid.Children.Add(labelParent);
            Grid.SetColumn(labelParent, 0);

            // The bubble icon and its count label share column 1 and are drawn on top of each
            // other; both are shown or hidden by IsBubbleVisible.
            var airationIcon = new IconMainMenuBubble_GreenReverse();
            airationIcon.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsBubbleVisible"));

            Grid.SetColumn(airationIcon, 1);
            tileRow1Grid.Children.Add(airationIcon);

            var labelBubble = new Label
            {
                AutomationId = "DashboardBubbleTextLabel",
                Style = (Style)Application.Current.Resources["mainMenu_bubbleText"],
                TextColor = Color.FromHex("#428A77"),
            };


            //Setup binding 
            labelBubble.SetBinding(Label.TextProperty, new Binding("BubbleText"));
            labelBubble.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsBubbleVisible"));

            Grid.SetColumn(labelBubble, 1);
            tileRow1Grid.Children.Add(labelBubble);


            var horizontalRule1 = new BoxView
            {
                Style = (Style)Application.Current.Resources["horizontalRule"],
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The divider fills the 1-unit second row below the content.
            Grid.SetRow(horizontalRule1, 1);
            tileGrid.Children.Add(horizontalRule1);

            return tileGrid;
        }

        /// <summary>
        /// Awaited wrapper so the close runs as a task from the Clicked handler.
        /// </summary>
        async Task ImgClose_Clicked(object sender, EventArgs e)
        {
            await CloseDashboardPopUp();
        }

        async Task CloseDashboardPopUp()
        {
            // Hiding first lets the page drop the popup host; the fades act on views created by
            // LoadPopupActionContentView, so calling this before the popup was built throws on the
            // null fields.
            IsPopUpActionVisible = false;
            PopUpActionConentview.CancelAnimations();
            bxView.Opacity = 0;
            frmTile.Opacity = 0;
            await bxView.FadeTo(0, 100);
            await frmTile.FadeTo(0, 150);
        }

        #endregion

        #region Push notification

        void SubscribePushNotification()
        {
            // Notifications received while no user is logged in are dropped without processing or
            // logging.
            MessagingCenter.Subscribe<object, Dictionary<string, string>>(this, "NotificationReceived", (sender, arg) =>
            {
                try
                {
                    // The stored payload is replaced by each new notification, so a dialog still
                    // open will process the latest one when confirmed.
                    PNPayloadData = new Dictionary<string, string>();
                    PNPayloadData = arg;
                    if (App.IsUSerLoggedIn)
                    {
                        if (App.IsForeground)
                        {
                            string alertMsg = string.Empty;

                            // On iOS the message is read from "alert", elsewhere from "title"; a
                            // missing key leaves the message empty and skips the dialog.
                            if (Device.RuntimePlatform == "iOS")
                            {
                                if (arg.ContainsKey("alert"))
                                {
                                    alertMsg = arg["alert"].ToString();
                                }
                            }
                            else
                            {
                                if (arg.ContainsKey("title"))
                                {
                                    alertMsg = arg["title"].ToString();
                                }
                            }

                            if (!string.IsNullOrEmpty(alertMsg))
                            {
                                if (arg.ContainsKey("eventID"))
                                {
                                    var eventID = arg["eventID"].ToString();

                                    // An empty eventID leaves isInterviewPN at its previous value.
                                    if (!string.IsNullOrEmpty(eventID))
                                    {
                                        isInterviewPN = INTERVIEW_PN_EVENT_COLLECTION.Contains(eventID);
                                    }

                                    // A non-numeric eventID makes Convert.ToInt32 throw; the
                                    // exception is logged and no dialog is shown. Events 376 and
                                    // 377 label the button as sign-document, e.g. eventID "376"
                                    // gives the sign label and "10" gives OK.
                                    if (Convert.ToInt32(arg["eventID"]) == 376 || Convert.ToInt32(arg["eventID"]) == 377)
                                    {
                                        ButtonText = CultureUtility.GetResxNameByValue("LBL_SIGN_DOCUMENT");
                                    }
                                    else
                                    {
                                        ButtonText = CultureUtility.GetResxNameByValue("Btn_OK");
                                    }
                                }

                                DisplayPNAlertDialog(alertMsg);
                            }
                            else
                            {
                                // With no message to show, even in the foreground, the
                                // notification is handled straight away.
                                PushNotificationProcess();
                            }
                        }
                        else
                        {
                            // In the background the notification is processed without asking the
                            // user first.
                            PushNotificationProcess();
                        }
                    }
                }
                catch (Exception exp)
                {
                    LoggerService.LogException(exp);
                }

            });
        }

        void DisplayPNAlertDialog(string message)
        {
            try
            {
                // Text is set before the popup is created so the popup shows it as soon as it
                // opens.
                NotificationText = message;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Created on the main thread because this can run from the MessagingCenter
                    // callback; the popup binds to this view model.
                    notificationPopup = new NotificationPopup { BindingContext = this };
                    Application.Current.MainPage.Navigation.ShowPopup(notificationPopup);
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public void PushNotificationProcess()
        {
            try
            {
                // Notifications are fetched first and routing happens only inside the callback,
                // after the service reports success.
                ServiceCaller.CallHostService<RequestBase, ResponseBase>(new RequestBase { LoggedonUser = App.UserSession.LoggedonUser }, "GetNotificationsRequest", async (res) =>
                {
                    if (res.ResultSuccess)
                    {
                        // Compares the payload's userID with the current user's ID formatted with
                        // "N"; a notification for another user only shows an authorization
                        // message.
                        if (PNPayloadData["userID"].ToString() == App.UserSession.CurrentUserInfo.UserID.ToString("N"))
                        {
                            await PushnotificationEventHandle(PNPayloadData);
                        }
                        else
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Authorize_PushNotiifcation"), string.Empty);
                        }
                    }
                    else
                    {
                        // A failed service call shows the service's message and skips routing.
                        DialogService.ShowMessage(res, string.Empty);
                    }


                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        async Task PushnotificationEventHandle(Dictionary<string, string> data)
        {
            try
            {
                // Each case reads its own payload keys with the Dictionary indexer, so a missing
                // key throws KeyNotFoundException and is logged; an eventID with no case does
                // nothing.
                switch (Convert.ToInt32(data["eventID"]))
                {
                    /* Admin*/
                    case 10: //Timesheet PN received
                        await AppNavigationService.NavigateTo(new ApproveTimesheetPageViewModel());
                        break;
                    case 3: //Expense PN received
                        await AppNavigationService.NavigateTo(new ApproveExpensePageViewModel());
                        break;
                    case 26: //My Submission PN recived
                        ManageSubmissionListPage("saapprovallist");
                        break;
                    case 53: //Is it a Adjustment approval PN?
                        await AppNavigationService.NavigateTo(new ApproveAdjustmentPageViewModel());
                        break;
                    case 83: // Project PN received
                        await AppNavigationService.NavigateTo(new ApproveProjectPageViewModel());
                        break;
                    case 150:
                        // The first argument and string flags are passed as they stand to the
                        // list-page helpers.
                        SelectDivisionAndReqTypeBubbleCountListPage(3, "sowapprovallist", "false");
                        break;
                    case 201: //Service Invoice PN received
                        SelectDivisionAndReqTypeBubbleCountListPage(44, "approveserviceinvoices", "false");
                        break;
                    case 206: //Engagement PN received
                        NavigateToEngagementListPage("approveengagement", "false");
                        break;
                    case 297: //Interview PN received
                    case 359: //PIExpiryReminder
                    case 17: //ResumeReviewToBeCompleted_InterviewToBeScheduled
                    case 59:
                    case 298:
                    case 383:
                        // Interview events also include 383, which is not in
                        // INTERVIEW_PN_EVENT_COLLECTION, so 383 routes here without setting
                        // isInterviewPN.
                        CallInterviewPushNotofication(data);
                        break;
                    case 331: //Number of Engagements Pending Review
                        // Only updates the pending-review count in the session; no navigation.
                        App.UserSession.NumberOfPendingEngagementsReview = Convert.ToInt32(data["eventCount"]);
                        break;
                    case 57: //NotesPN Received
                    case 58: //NotesPN Received
                        // The note is handed over through App.ApplicationDataViewModel, so it must
                        // be set before NotesListPageViewModel is created on the main thread.
                        App.ApplicationDataViewModel = new Note
                        {
                            ClientID = App.UserSession.CurrentUserInfo.ClientID,
                            PKID = Convert.ToInt32(data["reqSubID"]),
                            ReqID = Convert.ToInt32(data["reqID"]),
                            ReqSubID = Convert.ToInt32(data["reqSubID"]),
                            ObjectID = Convert.ToInt32(data["objectID"]),
                            RequisitionTypeID = Convert.ToInt32(data["reqTypeId"]),
                            IsPIReq = data["isPIReq"] != null && data["isPIReq"].ToString().ToLower() != "false" ? true : false,
                            IsSOWRequisition = data["isSOWReq"] != null && data["isSOWReq"].ToString().ToLower() != "false" ? true : false,
                            NotesTitle = CultureUtility.GetResxNameByValue("Notes"),
                            ReqDistID = Convert.ToInt32(data["objectID"]),
                            ShowAddNoteButton = false
                        };

                        // Navigation is queued on the main thread and not awaited, so this case
                        // finishes before the page opens.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await AppNavigationService.NavigateTo(new NotesListPageViewModel());
                        });
                        break;
                    case 427: //CreditMemoApproval_Declined_Acknowledged
                        await AppNavigationService.NavigateFromLeft(new ApproveMiscDocumentPageViewModel(true, Convert.ToInt32(data["miscDocID"]), "Credit Memo"));
                        break;
                    case 439: //Rebate_Declined_Approval_Acknowledged
                    case 442: //Rebate_Declined_Acknowledged
                        await AppNavigationService.NavigateFromLeft(new ApproveMiscDocumentPageViewModel(true, Convert.ToInt32(data["miscDocID"]), "Rebates"));
                        break;
                    case 451: //ProvisionAcknowledgement 
                    case 446: //AccountManagerAcknowledgement
                        await AppNavigationService.NavigateTo(new ProvisionAcknowledgmentListPageViewModel());
                        break;
                    case 432: //Rebate PN received

                        await AppNavigationService.NavigateFromLeft(new ApproveRebatePageViewModel());

                        break;

                    case 284: //ProjectProposal PN received
                    case 285:
                    case 363: //RevenueRequest PN received
                        await AppNavigationService.NavigateFromLeft(new ViewWorkOrderPageViewModel());
                        break;

                    //Doc IN
                    case 376: //SOW Requisition
                    case 377: //Purchase Requisition
                        // Document notifications are only acted on when the payload's userType
                        // matches the current user's type; otherwise an authorization message is
                        // shown.
                        if (Convert.ToInt32(data["userType"]) == App.UserSession.CurrentUserInfo.UserTypeID)
                        {
                            // Object 46 opens engagement attachments only for an attachID above 0;
                            // object 3 opens requisition attachments with any attachID; other
                            // objects do nothing.
                            if (Convert.ToInt32(data["objectID"]) == 46)
                            {
                                if (Convert.ToInt32(data["attachID"]) > 0)
                                {
                                    await AppNavigationService.NavigateTo(new EngagementAttachmentPNPageViewModel(Convert.ToInt32(data["engID"]), Convert.ToInt32(data["reqTypeId"]), Convert.ToInt32(data["attachID"])));
                                }
                            }
                            else if (Convert.ToInt32(data["objectID"]) == 3)
                            {
                                await AppNavigationService.NavigateTo(new RequisitionAttachmentsPNPageViewModel(Convert.ToInt32(data["reqID"]), Convert.ToInt32(data["reqTypeId"]), Convert.ToInt32(data["attachID"])), new CommonBaseDetailContentViewPageViewModel());
                            }
                        }
                        else
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Authorize_PushNotiifcation"), string.Empty);
                        }
                        break;

                    /*Internal */

                    case 484: //Timesheet approval PN received
                        await AppNavigationService.NavigateTo(new ApproveTimesheetPageViewModel(true, Convert.ToInt32(data["id"])));
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void CallInterviewPushNotofication(Dictionary<string, string> payLoad)
        {
            try
            {
                // Opens the interview list for the payload's requisition and submission IDs.
                var obj = new InterviewListPageViewModel(null, false, true, new Interview
                {
                    ReqID = Convert.ToInt32(payLoad["reqID"]),
                    ReqSubID = Convert.ToInt32(payLoad["reqSubID"])
                });
                // Navigation is not awaited, so RequestInterview(-1, true) runs right after it
                // starts, before the page is shown.
                AppNavigationService.NavigateTo(obj);
                obj.RequestInterview(-1, true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
