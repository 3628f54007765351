using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using CalbeNex.Common;

namespace CalbeNex.Droid.DependencyServices
{
    public class DroidKeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            var ctx = Xamarin.Essentials.Platform.CurrentActivity;
            var inputMethodManager = ctx?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // The keyboard is hidden only when there is a current activity and the input service
            // resolves; otherwise this call does nothing.
            if (inputMethodManager != null && ctx is Activity)
            {
                var activity = ctx as Activity;
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
                 // Focus is cleared after hiding so no view stays focused.
                 activity.Window.DecorView.ClearFocus();
            }
        }
    }
}
