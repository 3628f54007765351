// Stands in for Xamarin.Essentials' FilePicker, MediaPicker and FileResult: a pick or a photo
// capture returns the file named by the CALBENEX_PICK_FILE environment setting, or null (the
// user cancelled) when it is not set.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));

        internal static Task<FileResult> Picked()
        {
            var path = Environment.GetEnvironmentVariable("CALBENEX_PICK_FILE");
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileResult(path));
        }
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync() => FileResult.Picked();
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> PickPhotoAsync() => FileResult.Picked();

        public static Task<FileResult> CapturePhotoAsync() => FileResult.Picked();
    }
}
