/*
 * Registers the logger, the dialog service and the toolkit init caller with DependencyService.
 * CallInit runs the Community Toolkit's XCT.Init setup.
 */
[assembly: Xamarin.Forms.Dependency(typeof(CalbeNex.CoreServices.LoggerService))]
[assembly: Xamarin.Forms.Dependency(typeof(CalbeNex.CoreServices.DialogService))]
[assembly: Xamarin.Forms.Dependency(typeof(Xamarin.CommunityToolkit.Initializer.XCTInitCaller))]
namespace Xamarin.CommunityToolkit.Initializer
{
internal sealed class XCTInitCaller
{
public void CallInit()
{
Xamarin.CommunityToolkit.Helpers.XCT.Init();
}
}
}
