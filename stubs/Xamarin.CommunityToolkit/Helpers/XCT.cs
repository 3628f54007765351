// Stands in for Xamarin.CommunityToolkit's XCT.Init; the stand-in needs no set-up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
