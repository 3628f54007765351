// Stands in for Xamarin.CommunityToolkit's MediaSource: the address of a media file; a string
// (as bound to MediaElement.Source) converts to it.
namespace Xamarin.CommunityToolkit.Core
{
    public class MediaSource
    {
        MediaSource(string path) => Path = path;

        public string Path { get; }

        public static implicit operator MediaSource(string source) => source == null ? null : new MediaSource(source);

        public override string ToString() => Path;
    }
}
