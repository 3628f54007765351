using CalbeNex.Common.Constants;
using CalbeNex.Common.Services;
using CalbeNex.Controls;
using CalbeNex.ViewModels.Engagement.Manage;
using Matcha.BackgroundService;
using CalbeNex.Common.Utilities;
using CalbeNex.Utilities.Events;
using CalbeNex.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyEngagementPage : ContentPage
	{

		/// <summary>
		/// No BindingContext is set here; tabs, detail area and footer stay empty until one is
		/// assigned.
		/// </summary>
		public ModifyEngagementPage()
		{
			InitializeComponent();
		}
	}
}
