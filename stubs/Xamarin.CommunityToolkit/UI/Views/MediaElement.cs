// Stands in for Xamarin.CommunityToolkit's MediaElement: a plain view holding its Source and
// options; Play and Pause only change CurrentState (nothing is played).
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped
    }

    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement));

        public MediaSource Source
        {
            get => (MediaSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay { get; set; }

        public bool KeepScreenOn { get; set; }

        public bool ShowsPlaybackControls { get; set; }

        /// <summary>Starts as Stopped: the media counts as opened but not playing.</summary>
        public MediaElementState CurrentState { get; private set; } = MediaElementState.Stopped;

        public void Play() => CurrentState = MediaElementState.Playing;

        public void Pause() => CurrentState = MediaElementState.Paused;
    }
}
