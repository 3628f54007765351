/*
 * Builds the left navigation menu from the app's notification data. For vendor and read-only
 * internal users with the message center turned on, it also sets up background refreshing of
 * message counts. The menu copies every item from NavigationItems except the two whose headers
 * match the localized action-required and documents-to-sign texts. Vendors with suppressed email
 * then get EmailSupressedMethod(false), whether or not app data exists. Any exception is logged,
 * and IsBusy is cleared at the end.
 */
using System;
using System.Collections.ObjectModel;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class TelnotraMasterDetailPageMasterViewModel : NavigationCommonViewModel
    {
        #region Constructors

        public TelnotraMasterDetailPageMasterViewModel()
        {
            LoadLefMenu();
        }

        #endregion

        #region Methods

        private void LoadLefMenu()
        {
            // Assigned before the try block, so the menu is at least an empty collection when app
            // data is missing or loading throws.
            LeftMenuItems = new ObservableCollection<LeftNavigationData>();
            try
            {
                if (App.AppData != null)
                {
                    // The as cast leaves NavigationCounts null if AppData holds another type.
                    NavigationCounts = App.AppData as NotificationResponse;
                    PopulateLeftMenuData();
                    foreach (LeftNavigationData item in NavigationItems)
                    {
                        if (item.HeaderText != CultureUtility.GetResxNameByValue("ACTION_REQUIRED")
                            && item.HeaderText != CultureUtility.GetResxNameByValue("LBL_DOCUMENTS_TOSIGN"))
                        {
                            LeftMenuItems.Add(item);
                        }
                    }

                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor || App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.InternalUser_ReadOnly)
                    {
                        if (App.UserSession.CurrentUserInfo.InAppMessage is not null &&
                            App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter)
                        {
                            // The stored value is cast to string. The key check means a missing
                            // entry gives null, which skips the restore step.
                            var backGroundservices = Xamarin.Forms.Application.Current.Properties.ContainsKey("INAPPLOCALSTORAGE") ? (string)Xamarin.Forms.Application.Current.Properties["INAPPLOCALSTORAGE"] : null;
                            if (backGroundservices is not null)
                            {
                                InAppDevicesLocalStorageValue inAppDevicesLocalStorageValue = Newtonsoft.Json.JsonConvert.DeserializeObject<InAppDevicesLocalStorageValue>(backGroundservices);
                                // The saved background flag is applied only when it was stored for
                                // the current user's email address; otherwise the session keeps
                                // its existing value.
                                if (inAppDevicesLocalStorageValue is not null && inAppDevicesLocalStorageValue.UserName == App.UserSession.CurrentUserInfo.EmailAddress)
                                {
                                    App.UserSession.IsBackgroundInAppServices = inAppDevicesLocalStorageValue.IsInAppRunBackgroundServices;
                                }
                            }

                            if (App.UserSession.CurrentUserInfo.InAppMessage is not null && App.UserSession.CurrentUserInfo.InAppMessage.IsEnableMessageCenterRefresh)
                            {
                                // Registers the periodic message-count update, built with
                                // RefreshBubbleDuration converted to an int.
                                Matcha.BackgroundService.BackgroundAggregatorService.Add<Services.PeriodicMessageCountUpdateCall>(() => new Services.PeriodicMessageCountUpdateCall(Convert.ToInt32(App.UserSession.CurrentUserInfo.InAppMessage.RefreshBubbleDuration)));
                            }

                            if (App.UserSession.IsBackgroundInAppServices)
                            {
                                // The background service starts only when the session flag is set,
                                // and that flag may come from the restored local value above.
                                Matcha.BackgroundService.BackgroundAggregatorService.StartBackgroundService();
                            }
                        }
                    }
                }
                
                // Checked outside the AppData block, so it runs even when no notification data has
                // been loaded.
                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor && App.IsEmailSupressedOrNot)
                {
                    EmailSupressedMethod(false);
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
        }

        #endregion
    }
}
