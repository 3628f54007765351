/*
 * Backs a XAML-defined content page whose constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FilterApproveExpensePage : ContentPage
	{
		public FilterApproveExpensePage()
		{
			InitializeComponent();
		}
	}
}
