/*
 * Builds the text shown on a welcome page from an optional enrollment panel. The panel's caption
 * becomes the welcome label, its first field gives the video caption and video source, and its
 * second field gives HTML content. Every value is read once in the constructor and exposed through
 * properties that store through the base class's SetProperty. With a null panel or a null field
 * list, all four properties stay null.
 */
using System;


using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class WelcomePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// The panel handed to the constructor, kept after construction; it may be null.
        /// </summary>
        EnrollmentPanelInfo WelcomeContain;

        /// <summary>
        /// Backing fields for the four properties below; each stays null until the constructor
        /// finds a value for it.
        /// </summary>
        string _htmlString, _welcomeLabel, _videoLabel, _enrollmentVideo;

        /// <summary>
        /// The null default makes the panel optional, so the page can be built with no enrollment
        /// data and show empty values.
        /// </summary>
        public WelcomePageViewModel(EnrollmentPanelInfo panelInfo = null)
        {
            try
            {
                WelcomeContain = panelInfo;
                if (WelcomeContain != null)
                {
                    WelcomeLabel = WelcomeContain.Caption;
                    // A null field list leaves the video and HTML properties unset while
                    // WelcomeLabel keeps the caption.
                    if (WelcomeContain.EnrollmentFieldInfoList != null)
                    {
                        // Field 0 supplies both the video caption and the video source, so a null
                        // entry skips both while field 1 is still checked below.
                        if (WelcomeContain.EnrollmentFieldInfoList[0] != null)
                        {
                            VideoLabel = WelcomeContain.EnrollmentFieldInfoList[0].Caption;
                            // Only test mode on Android swaps in a fixed staging video. Test mode
                            // on iOS, or normal mode on any platform, uses the field's own
                            // MessageValue; for example, IsTestMode false on Android takes field
                            // 0's value.
                            if (Common.TelnotraSettings.IsTestMode && Device.RuntimePlatform == "Android")
                            {
                                EnrollmentVideo = "https://staging.videohost.example/help/tutorials/resource/enrollment.mp4";
                            }
                            else
                            {
                                EnrollmentVideo = WelcomeContain.EnrollmentFieldInfoList[0].MessageValue;
                            }
                        }
                        // The count guard lets a one-field panel set only the video values. For
                        // example, Count 1 skips this block and HtmlString stays null, while Count
                        // 2 reads field 1.
                        if (WelcomeContain.EnrollmentFieldInfoList.Count > 1)
                        {
                            if (WelcomeContain.EnrollmentFieldInfoList[1] != null)
                            {
                                // The raw field value is stored as is, with no page or style
                                // wrapper added here.
                                HtmlString = WelcomeContain.EnrollmentFieldInfoList[1].MessageValue;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the constructor early, and properties assigned before the
                // failure keep their values.
                LoggerService.LogException(ex, true);
            }
        }

        void LoadHtml()
        {
            try
            {
                HtmlString = WelcomeContain.EnrollmentFieldInfoList[1].MessageValue;
                string style = string.Empty;

                if (Device.RuntimePlatform == "Android")
                {
                    style = @"
                               <style>
                               p {
                                   font-family: RobotoRegular.ttf#Roboto;
                                   font-size: 12px;
                                   line-height: 18px;
                                   color: #454545;
                               }
b {
                                   font-family: RobotoBold.ttf#Roboto-Bold;
                                   font-size: 14px;
                                   line-height: 18px;
                                   color: #454545;
                               }
                               h2 {
                                   font-family: RobotoMedium.ttf#Roboto-Medium;
                                   font-size: 14px;
                                   color: #454545;
                               }
{
                                   font-family: Roboto-Medium;
                                   font-size: 14px;
                                   color: #454545;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    style = @"
                               <style>
                               p {
                                   font-family: Roboto;
                                   font-size: 12px;
                                   line-height: 18px;
                                   color: #454545;
                               }
                                 b {
                                   font-family: Roboto-Bold;
                                   font-size: 14px;
                                   line-height: 18px;
                                   color: #454545;
                               }

                               h2 {
                                   font-family: Roboto-Medium;
                                   font-size: 14px;
                                   color: #454545;
                               }
                                {
                                   font-family: Roboto-Medium;
                                   font-size: 14px;
                                   color: #454545;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
                }
                HtmlString = @"<!DOCTYPE html><html><head>" + style + "</head><body>" + WelcomeContain.EnrollmentFieldInfoList[1].MessageValue + "</body></html>";
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Content for the page's HTML view, taken from field 1's MessageValue.
        /// </summary>
        public string HtmlString
        {
            get { return _htmlString; }
            set
            {
                SetProperty(ref _htmlString, value);
            }
        }

        /// <summary>
        /// The panel's caption, shown as the page heading.
        /// </summary>
        public string WelcomeLabel
        {
            get { return _welcomeLabel; }
            set
            {
                SetProperty(ref _welcomeLabel, value);
            }
        }

        /// <summary>
        /// Caption of field 0, shown alongside the video.
        /// </summary>
        public string VideoLabel
        {
            get { return _videoLabel; }
            set
            {
                SetProperty(ref _videoLabel, value);
            }
        }

        /// <summary>
        /// Video source: field 0's MessageValue, or the fixed staging video in Android test mode.
        /// </summary>
        public string EnrollmentVideo
        {
            get { return _enrollmentVideo; }
            set
            {
                SetProperty(ref _enrollmentVideo, value);
            }
        }
    }
}
