/*
 * Layout template whose four View properties pass straight through to named holders from the XAML,
 * so a page fills header, body, footer buttons and popup slots without knowing the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;
using Sharpnado.Shades;
using CalbeNex.Controls;

namespace CalbeNex.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView : ContentView
	{
		public BaseListWithBodyHeaderAndFooterButtonsAndPopupContentView ()
		{
			// Sets up the named holders; each property below reads or writes their Content, so
			// they are usable only after this call.
			InitializeComponent ();
		}

		public View Body {
			get { return this.BodyContent.Content; }
			set { this.BodyContent.Content = value; }
		}

		public View Header {
			get { return this.HeaderContent.Content; }
			set { this.HeaderContent.Content = value; }
		}

		public View FooterButtons {
			get { return this.FooterButtonsContent.Content; }
			set { this.FooterButtonsContent.Content = value; }
		}

		public View ConfirmPopup {
			get { return this.PopUpContent.Content; }
			set { this.PopUpContent.Content = value; }
		}
	}
}
