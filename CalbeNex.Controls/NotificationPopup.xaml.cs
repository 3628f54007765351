/*
 * A toolkit popup whose width follows the main page and whose height grows with the length of the
 * label text shown in it. It starts at 188 units high, and Label_SizeChanged raises the height in
 * steps before SetPoupHeight applies it.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{

    public partial class NotificationPopup : Popup
    {
        /// <summary>
        /// Height passed to SetPoupHeight; the text-length thresholds in Label_SizeChanged raise it
        /// from this starting value.
        /// </summary>
        private int popupHeight = 188;

        public NotificationPopup()
        {
            InitializeComponent();
            // On Android the popup background is made transparent.
            if( Device.RuntimePlatform == "Android")
            {
                this.Color = Device.RuntimePlatform == "Android" ? Color.Transparent : Color.White;
            }
            SetPoupHeight();

        }


        private void Close_Clicked(object sender, EventArgs e)
        {
            Dismiss(true);
        }

        /// <summary>
        /// Checks thresholds from longest to shortest and stops at the first match. For example,
        /// 180 characters skips the 250 and 200 checks and sets 250. Text of 50 characters or fewer
        /// leaves the current height unchanged.
        /// </summary>
        private void Label_SizeChanged(object sender, EventArgs e)
        {
            Label lbl = sender as Label;

            if(lbl.Text.Length > 250)
            {
                popupHeight = 350;
                SetPoupHeight();
                return;
            }

            if (lbl.Text.Length > 200)
            {
                popupHeight = 300;
                SetPoupHeight();
                return;
            }

            if (lbl.Text.Length > 150)
            {
                popupHeight = 250;
                SetPoupHeight();
                return;
            }

            if (lbl.Text.Length > 50)
            {
                popupHeight = 220;
                SetPoupHeight();
                return;
            }


           
        }

        /// <summary>
        /// Width is the main page width minus 100 on tablets and minus 90 otherwise. For example, a
        /// 400-wide phone page with the default height gives a popup of 310 by 188.
        /// </summary>
        void SetPoupHeight()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.Size = new Size(Xamarin.Forms.Application.Current.MainPage.Width - 100, popupHeight);
            }
            else
            {
                this.Size = new Size(Xamarin.Forms.Application.Current.MainPage.Width - 90, popupHeight);
            }
        }
    }
}
