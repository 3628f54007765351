/*
 * Registered with DependencyService so a caller that resolves this type can run Community Toolkit
 * initialization.
 */
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(Xamarin.CommunityToolkit.Initializer.XCTInitCaller))]
namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();          
        }
    }
}
