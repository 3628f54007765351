// Stands in for an initialiser named by DocusignListPage (Xamarin.CommunityToolkit.CommunityToolkit.Init);
// the stand-in needs no set-up, so Init does nothing.
namespace Xamarin.CommunityToolkit
{
    public static class CommunityToolkit
    {
        public static void Init()
        {
        }
    }
}
