// Stands in for Xam.Plugin.LatestVersion: the installed version is always the latest one.
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new InstalledIsLatest();

        sealed class InstalledIsLatest : ILatestVersion
        {
            public Task<bool> IsUsingLatestVersion() => Task.FromResult(true);
        }
    }
}

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        Task<bool> IsUsingLatestVersion();
    }
}
