/*
 * A content view whose tap handler toggles its media element, starting playback when paused or
 * stopped and pausing it while playing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class WelcomePage : ContentView
    {
        public WelcomePage()
        {
            InitializeComponent();
        }

        void VedioPlayTapped(object sender, EventArgs e)
        {
            // Any other state, such as opening or buffering, matches neither branch, so a tap then
            // does nothing.
            if (mediaElement.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Paused || mediaElement.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Stopped)
            {
                mediaElement.Play();
            }
            else if (mediaElement.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing)
            {
                mediaElement.Pause();
            }
        }
    }
}
