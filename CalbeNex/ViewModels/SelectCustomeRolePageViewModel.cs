/*
 * Builds a role chooser from a list of user mappings, where each mapping becomes a framed label
 * and a tap either continues the current login or switches role. The constructor stores the list
 * passed in, then drops the first entry of type 4. It copies the remaining entries into
 * UserMappingHistoryCollection and lays out one frame per entry inside UserRoleButtonContainer. A
 * tap sends the entry's ZCWUserID to SelectUserRoleCommand, which looks it up in that copy.
 * Picking the session user's own role resumes the normal login flow with no response, while any
 * other role calls the switch-role service first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SelectCustomeRolePageViewModel : BaseLoginViewModel
    {
        #region Private variables

        /// <summary>
        /// Mappings as passed to the constructor; the layout step removes one entry from this list.
        /// </summary>
        private List<UserDataMappingHistory> _userDataMappingHistories;
        private ContentView _userRoleButtonContainer;
        /// <summary>
        /// Entries that received a frame, searched by ZCWUserID when a frame is tapped.
        /// </summary>
        private List<UserDataMappingHistory> _userMappingHistoryCollection;
        private ICommand _selectUserRoleCommand;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// With no list, UserDataMappingHistories stays null and the container holds an empty
        /// stack.
        /// </summary>
        public SelectCustomeRolePageViewModel(List<UserDataMappingHistory> userDataMappingHistories = null)
        {
            try
            {
                UserDataMappingHistories = userDataMappingHistories;
                LoadData();
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        #endregion Constructor

        #region Public Properties

        public List<UserDataMappingHistory> UserDataMappingHistories
        {
            get { return _userDataMappingHistories; }
            set
            {
                // Null assignments are ignored here and in the two properties below, so each
                // property keeps its previous value instead of being cleared.
                if (value != null)
                {
                    SetProperty(ref _userDataMappingHistories, value);
                }
            }
        }

        public ContentView UserRoleButtonContainer
        {
            get { return _userRoleButtonContainer; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _userRoleButtonContainer, value);
                }
            }
        }

        public List<UserDataMappingHistory> UserMappingHistoryCollection
        {
            get { return _userMappingHistoryCollection; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _userMappingHistoryCollection, value);
                }
            }
        }

        public ICommand SelectUserRoleCommand
        {
            get
            {
                return _selectUserRoleCommand ??
                    (_selectUserRoleCommand = new Command<int>(zcwUserID =>
                    {
                        try
                        {
                            // An ID with no match does nothing; when two entries share an ID, the
                            // first one is used.
                            UserDataMappingHistory selectedUser = UserMappingHistoryCollection.Where(user => user.ZCWUserID == zcwUserID).FirstOrDefault();
                            if (selectedUser != null)
                            {
                                // Same user type and user ID as the session means no switch is
                                // needed, so the normal login flow runs on the main thread with a
                                // null response.
                                if (selectedUser.UserTypeID == App.UserSession.CurrentUserInfo.UserTypeID && selectedUser.UserID == App.UserSession.CurrentUserInfo.UserID)
                                {
                                    Device.BeginInvokeOnMainThread(() => { NormalLoginFlow(null); });
                                }
                                else
                                {
                                    HandleSwithRoleLoginRequest(selectedUser);
                                }
                            }
                        }
                        catch (Exception ex) { LoggerService.LogException(ex); }
                    },
                 _ =>
                 {
                     return !IsBusy;
                 }));
            }

            set { _selectUserRoleCommand = value; }
        }

        #endregion Public Properties

        #region Private Methods

        void HandleSwithRoleLoginRequest(UserDataMappingHistory selectedRole)
        {
           
            // Taps are ignored while a switch is in progress. Busy is raised before the request
            // and cleared in the callback's finally block.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                var request = new SwitchRoleRequest();
                // The request identifies the device by its SSO footprint and device token, and
                // names the target by user ID, with the mapping's UserTypeID as the role.
                request.DeviceID = App.UserSession.SSODeviceFootprint;
                request.DeviceToken = App.DeviceToken;
                request.UserID = selectedRole.UserID;
                request.UserRoleID = selectedRole.UserTypeID;
                ServiceCaller.CallHostService<SwitchRoleRequest, LoginResponse>(request, HostServices.SWITCH_ROLE_REQUEST, (r) =>
                {
                    try
                    {
                        IsBusy = true;
                        if (r.ResultSuccess)
                        {
                            // The login response becomes the session's current user info before
                            // the login flow continues with it on the main thread.
                            App.UserSession.CurrentUserInfo = r;
                            Device.BeginInvokeOnMainThread(() => { NormalLoginFlow(r); });
                        }
                        else
                        {
                            //we hobble up so user can contunue to use TELNOTRA without automatic login
                            Application.Current.Properties["IsEnabledTouchId"] = "false";
                            Application.Current.Properties["Password"] = "";
                            Application.Current.Properties["UserName"] = "";
                            App.UserSession.UserName = "";
                            App.UserSession.Password = "";
                            App.UserSession.RememberedUser = "";
                            Application.Current.Properties["RememberedUser"] = string.Empty;
                            //end croping
      
                            DialogService.ShowMessage(r);
                        }

                        // Stored properties are saved after either outcome, without waiting for
                        // the write to finish.
                        Application.Current.SavePropertiesAsync();

                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        void LoadData()
        {
            try
            {
                // The container is replaced with a new view that holds the freshly built stack.
                UserRoleButtonContainer = new ContentView();
                UserRoleButtonContainer.Content = LoadConsolidatedUserRoles();
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Load Consolidated User Roles
        /// </summary>
        StackLayout LoadConsolidatedUserRoles()
        {
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 12 };
            try
            {
                if (UserDataMappingHistories != null && UserDataMappingHistories.Any())
                {
                    // Only the first mapping with UserTypeID 4 is dropped. When none matches,
                    // FirstOrDefault yields null and Remove takes nothing out of the list.
                    UserDataMappingHistories.Remove(UserDataMappingHistories.FirstOrDefault(x => x.UserTypeID == 4));
                    UserMappingHistoryCollection = new List<UserDataMappingHistory>();
                    // The index also names each label's AutomationId; for example, the third entry
                    // gets ConsolidatedUserRoles_2.
                    for (int i = 0; i < UserDataMappingHistories.Count; i++)
                    {
                        UserMappingHistoryCollection.Add(UserDataMappingHistories[i]);
                        Frame frame = new Frame { Style = (Style)Application.Current.Resources["loginFrameButtonPrimary"] };

                        Label loginButton = new Label
                        {
                            Style = (Style)Application.Current.Resources["loginFrameButtonText"],
                            FormattedText = GetUserRoleName(UserDataMappingHistories[i]),
                            LineBreakMode = LineBreakMode.TailTruncation,
                            AutomationId = "ConsolidatedUserRoles_" + i.ToString(),
                        };

                        frame.Content = loginButton;
                        // V3Project entries are shown, but they are greyed out and get no tap
                        // handler, so they cannot be chosen.
                        if (UserDataMappingHistories[i].UserTypeID != Convert.ToInt32(UserType.V3Project))
                        {
                            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
                            {
                                Command = SelectUserRoleCommand,
                                CommandParameter = UserDataMappingHistories[i].ZCWUserID
                            };
                            // One recognizer is attached to both the frame and its label, so a tap
                            // on either sends this entry's ZCWUserID.
                            frame.GestureRecognizers.Add(tapGestureRecognizer);
                            loginButton.GestureRecognizers.Add(tapGestureRecognizer);
                        }
                        else
                        {
                            loginButton.TextColor = Color.LightGray;
                        }

                        stackLayout.Children.Add(frame);
                    }
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
            // If an exception occurs, the stack is returned with the frames added before it.
            return stackLayout;
        }

        FormattedString GetUserRoleName(UserDataMappingHistory roleData)
        {
            FormattedString formattedString = new FormattedString();
            try
            {
                // BPHQ and BPInvoice both read as Manager. Types other than these, Resource and
                // Supplier get no role text.
                if (roleData.UserTypeID == Convert.ToInt32(UserType.BPHQ) || roleData.UserTypeID == Convert.ToInt32(UserType.BPInvoice))
                {
                    formattedString.Spans.Add(new Span { Text = CultureUtility.GetResxNameByValue("Manager"), Style = (Style)Application.Current.Resources["loginSpanFrameButtonText"] });
                }
                else if (roleData.UserTypeID == Convert.ToInt32(UserType.Resource))
                {
                    formattedString.Spans.Add(new Span { Text = CultureUtility.GetResxNameByValue("Resource"), Style = (Style)Application.Current.Resources["loginSpanFrameButtonText"] });
                }
                else if (roleData.UserTypeID == Convert.ToInt32(UserType.Supplier))
                {
                    formattedString.Spans.Add(new Span { Text = CultureUtility.GetResxNameByValue("Supplier"), Style = (Style)Application.Current.Resources["loginSpanFrameButtonText"] });
                }

                // Example: a Supplier mapping with client name North shows the Supplier text, then
                // ": ", then North in italics. An empty client name shows the role text only.
                if (!string.IsNullOrEmpty(roleData.GlobalClientName) && roleData.UserTypeID != Convert.ToInt32(UserType.V3Project))
                {
                    formattedString.Spans.Add(new Span { Text = ": " });
                    formattedString.Spans.Add(new Span { Text = roleData.GlobalClientName, Style = (Style)Application.Current.Resources["loginSpanFrameButtonText"], FontAttributes = FontAttributes.Italic });
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
            return formattedString;
        }
        #endregion Private methods
    }
}
