/*
 * Builds a Community Toolkit popup from a NativePopupModel, showing its title and message with
 * either one close button or a confirm and cancel pair. The height grows in steps with the message
 * length, and the width follows the device type and the main page's orientation. A button tap
 * writes which button was pressed into the model and dismisses the popup with that model as its
 * result.
 */
using System;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.CoreServices
{
    /// <summary>
    /// To Show Native Alert
    /// </summary>

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAlertPopup : Popup<Models.Common.NativePopupModel>
    {

        /// <summary>
        /// Kept so the button handlers can record the choice on the model and return it through
        /// Dismiss.
        /// </summary>
        Models.Common.NativePopupModel nativePopup;
        int popupMessageHeight = 150, popupTotalHeight = 295;

        public NativeAlertPopup(Models.Common.NativePopupModel nativePopupModel)
        {
            InitializeComponent();
            nativePopup = nativePopupModel;
            titleMessage.Text = string.IsNullOrEmpty(nativePopupModel.Title) ? "Alert" : nativePopupModel.Title;
            messageLabel.Text = nativePopupModel.Message;

            // Two-button mode falls back to localized Yes and No texts when the model leaves them
            // empty. Single-button mode uses CloseButtonText or a localized Close.
            if (nativePopupModel.isBothButtonsDisplay)
            {
                singleButtonsGrid.IsVisible = false;
                twoButtonsGrid.IsVisible = true;
                primaryButton.Text = !string.IsNullOrEmpty(nativePopupModel.ConfirmButtonText) ? nativePopupModel.ConfirmButtonText : CultureUtility.GetResxNameByValue("Yes");
                secondaryButton.Text = !string.IsNullOrEmpty(nativePopupModel.CloseButtonText) ? nativePopupModel.CloseButtonText : CultureUtility.GetResxNameByValue("No");
            }
            else
            {
                singleButtonsGrid.IsVisible = true;
                twoButtonsGrid.IsVisible = false;
                singlePrimaryButton.Text = !string.IsNullOrEmpty(nativePopupModel.CloseButtonText) ? nativePopupModel.CloseButtonText : CultureUtility.GetResxNameByValue("Close");
            }

            // The message length sets the height: over 250 characters gives 350, over 200 gives
            // 300, over 150 gives 250, and anything up to 150 stays at 150. For example, 220
            // characters gives 300.
            popupMessageHeight = 150;
            if (nativePopupModel.Message.Length > 250)
            {
                popupMessageHeight = 350;
            }
            else if (nativePopupModel.Message.Length > 200)
            {
                popupMessageHeight = 300;
            }
            else if (nativePopupModel.Message.Length > 150)
            {
                popupMessageHeight = 250;
            }
            else if(nativePopupModel.Message.Length > 50)
            {
                popupMessageHeight = 150;
            }

            // A fixed 115 is added to the message height, so a 220-character message gives a total
            // height of 415.
            popupTotalHeight = 115 + popupMessageHeight;

            if(Device.Idiom == TargetIdiom.Tablet)
            {
                this.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // On tablets the popup is 500 narrower than the page in landscape and 300 narrower
                // in portrait, so a 1200-wide landscape page gives a 700-wide popup.
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                {
                    this.Size = new Size(Application.Current.MainPage.Width - 500, popupTotalHeight);
                }
                else
                {
                    this.Size = new Size(Application.Current.MainPage.Width - 300, popupTotalHeight);
                }
            }
            else
            {
                this.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.Size = new Size(Application.Current.MainPage.Width, popupTotalHeight);
            }
        }

        private void secondaryButtonClickHandle(object sender, EventArgs e)
        {
            nativePopup.ReturnMessage = "SecondaryButton";
            Dismiss(nativePopup);
        }

        private void primaryButtonClickHandle(object sender, EventArgs e)
        {
            nativePopup.ReturnMessage = "PrimaryButton";
            Dismiss(nativePopup);
        }

        /// <summary>
        /// Reapplies the same width rules with the stored total height, so the width follows the
        /// current page size. The height is not recalculated here.
        /// </summary>
        private void Label_SizeChanged(object sender, EventArgs e)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                {
                    this.Size = new Size(Application.Current.MainPage.Width - 500, popupTotalHeight);
                }
                else
                {
                    this.Size = new Size(Application.Current.MainPage.Width - 300, popupTotalHeight);
                }
            }
            else
            {
                this.Size = new Size(Application.Current.MainPage.Width, popupTotalHeight);
            }
        }
    }
}
