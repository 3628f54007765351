using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls.Common
{
    /// <summary>
    /// The contact-us text shown in the sign-in contact panel and on ContactUsPage; it needs no
    /// signed-in user, so it reads no backend data.
    /// </summary>
    public class ContactUsContentView : ContentView
    {
        public ContactUsContentView()
        {
            Content = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelText"],
                Text = CultureUtility.GetResxNameByValue("Contact_Us_Text"),
                AutomationId = "ContactUsTextLabel"
            };
        }
    }
}
