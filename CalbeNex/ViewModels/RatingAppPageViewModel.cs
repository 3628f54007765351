/*
 * Shows an in-app rating prompt and stores the user's reminder choices. On construction it
 * subscribes to "ShowRating" messages. ShowRating shows the prompt only for a logout message, a
 * login count above 3, a NeverRemind value that is empty or "false", and a reminder date that is
 * due. Rate now opens the store page, rate later sets a 30-day reminder, and the email action
 * composes a feedback mail and then sets the same 30-day reminder. Reminder values live in
 * App.UserSession and are also written to Application.Current.Properties and saved. ShowRating
 * unsubscribes in its finally block, so one instance handles at most one "ShowRating" message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalbeNex.Common.TelnotraSettings;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    public class RatingAppPageViewModel : BaseViewModel
    {
        #region Fields
        bool _isRatingVisible;
        #endregion
        #region Properties

        public bool IsRatingVisible
        {
            get { return _isRatingVisible; }
            set { SetProperty(ref _isRatingVisible, value); }
        }
        /// <summary>
        /// This is read from the session on each access; this class raises no change notification
        /// for it.
        /// </summary>
        public bool IsNewAppVersionAvailableVisible => App.UserSession.IsNewAppVersionVisible;
        #endregion
        #region Constructors
        public RatingAppPageViewModel()
        {
            try
            {
                // The bool payload is passed to ShowRating as isFromLogout.
                MessagingCenter.Subscribe<object, bool>(this, "ShowRating", ShowRating);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, false);
            }
        }
      
        #endregion
        #region Commands

        IAsyncCommand _emailCommand;
        public IAsyncCommand EmailCommand
        {
            get => _emailCommand ?? (_emailCommand = new AsyncCommand(() => OpenEmail()));
            set => _emailCommand = value;
        }
        ICommand _rateAppCommand;
        public ICommand RateNowCommand
        {
            get => _rateAppCommand ?? (_rateAppCommand = new Command(() => {

                try
                {
                    // On non-iOS platforms, "true" stops future prompts; iOS changes it back to
                    // "false" with a 60-day reminder, so the prompt can return there.
                    App.UserSession.NeverRemind = "true";
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // The date is 60 days from today, formatted as dd-MMM-yyyy with the
                        // current culture, which is the format IsReminderDue parses.
                        App.UserSession.DateRemind = DateTime.Now.AddDays(60).ToString("dd-MMM-yyyy");
                        App.UserSession.NeverRemind = "false";
                        Application.Current.Properties["DateRemind"] = App.UserSession.DateRemind;
                    }
                    Application.Current.Properties["NeverRemind"] = App.UserSession.NeverRemind.ToString();

                    // The save is not awaited, so its result and any failure go unobserved here.
                    Application.Current.SavePropertiesAsync();



                    // The conditional binds looser than +, so iOS uses IPAURL unchanged while
                    // other platforms use APKURL followed by AppInfo.PackageName.
                    Launcher.OpenAsync(new Uri(Device.RuntimePlatform == "iOS" ? StoreURLManager.IPAURL : StoreURLManager.APKURL + AppInfo.PackageName));
                    IsRatingVisible = false;

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, false);
                }
                finally
                {

                    MessagingCenter.Unsubscribe<object, bool>(this, "ShowRating");
                }
            }));
            set => _rateAppCommand = value;
        }
        ICommand rateLaterCommand;

        public ICommand RateLaterCommand
        {
            get => rateLaterCommand ??= new Command(() => {

                try
                {
                    RateLater();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, false);
                }
                finally
                {

                    MessagingCenter.Unsubscribe<object, bool>(this, "ShowRating");
                }
            });
            set => rateLaterCommand = value;
        }
        #endregion
        #region Methods      


        void ShowRating(object sender, bool isFromLogout)
        {
            try
            {
                // A count above 3 means the prompt can first appear on the fourth counted login,
                // and only when the message comes from logout.
                if(isFromLogout && App.UserSession.ReivewRatingLoginCount > 3)
                {
                    if (string.IsNullOrEmpty(App.UserSession.NeverRemind) || App.UserSession.NeverRemind.ToLower() == "false")
                    {
                        // The stored "dd-MMM-yyyy" date is parsed, so the prompt appears on the
                        // reminder day or any day after it.
                        if (IsReminderDue(App.UserSession.DateRemind))
                        {
                            IsRatingVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, false);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, bool>(this, "ShowRating");
            }
        }      
        /// <summary>
        /// Returns true when no date is stored or the text cannot be parsed. Parsing tries the
        /// current culture first, because month abbreviations differ between cultures, and then
        /// falls back to the invariant culture. Otherwise the prompt is due when the date is today
        /// or earlier.
        /// </summary>
        static bool IsReminderDue(string dateRemind)
        {
            if (string.IsNullOrEmpty(dateRemind))
                return true;
            if (DateTime.TryParseExact(dateRemind, "dd-MMM-yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                || DateTime.TryParseExact(dateRemind, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.Date <= DateTime.Now.Date;
            return true;
        }
        void RateLater()
        {
            // ToString without a provider uses the current culture, which IsReminderDue tries
            // first when parsing.
            App.UserSession.DateRemind = DateTime.Now.AddDays(30).ToString("dd-MMM-yyyy");
            Application.Current.Properties["DateRemind"] = App.UserSession.DateRemind;
            Application.Current.SavePropertiesAsync();
            IsRatingVisible = false;
        }
        async Task OpenEmail()
        {
            try
            {
                var displayInfo = DeviceDisplay.MainDisplayInfo;
                // The body carries the session user name and device and app details under the
                // feedback text.
                var infostrigng = $@"We value your feedback. Please share your experiences with our mobile app below.{Environment.NewLine}{Environment.NewLine}{Environment.NewLine} Thank you for your feedback.{Environment.NewLine}----------------------------------------------------{Environment.NewLine}VMS ID: { App.UserSession.UserName}{Environment.NewLine} Device Model: { DeviceInfo.Model}{Environment.NewLine} Manufacturer: { DeviceInfo.Manufacturer}{Environment.NewLine} Name: { DeviceInfo.Name}{Environment.NewLine} OS Version: { DeviceInfo.VersionString}{Environment.NewLine} Platform: { DeviceInfo.Platform.ToString()}{Environment.NewLine} Tablet/Phone: { DeviceInfo.Idiom.ToString()}{Environment.NewLine} DeviceType: { DeviceInfo.DeviceType.ToString()}{Environment.NewLine} App Version: { AppInfo.Version}";

                var message = new EmailMessage
                {
                    Subject = $"Feedback from Ixsario VMS (TELNOTRA) { App.UserSession.UserType}",
                    Body = infostrigng,
                    To = new List<string>() { $"{App.UserSession.ServiceEmail}" }
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                LoggerService.LogException(fbsEx, false);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, false);
            }
            finally
            {
                // This runs even when composing fails, so the 30-day reminder is stored and the
                // prompt is hidden either way.
                RateLater();
                MessagingCenter.Unsubscribe<object, bool>(this, "ShowRating");
            }
        }
        #endregion
    }
}
