using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CalbeNex.CoreServices;
using CalbeNex.CoreServices.Firebase;
using CalbeNex.CoreServices.Logging;
using CalbeNex.CoreServices.Offline;
using CalbeNex.CoreServices.TabletMode;
using CalbeNex.Focus.Filters;
using CalbeNex.Focus.Views;
using CalbeNex.Models;
using CalbeNex.Models.DataSources;
using CalbeNex.Models.DataSources.Services;
using CalbeNex.Models.Units;
using CalbeNex.Questions;
using CalbeNex.QuickForms;
using CalbeNex.UI;
using CalbeNex.ViewModels.Abstractions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Views/Attachments/AttachmentsPage.xaml")]
	public partial class AttachmentsPage : ContentView {
		public AttachmentsPage() {
			__InitComponentRuntime();
		}

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ContentView AttachmentsListPage;

		private void __InitComponentRuntime() {
			this.LoadFromXaml(typeof(AttachmentsPage));
			AttachmentsListPage = this.FindByName<ContentView>("AttachmentsListPage");
		}
	}
}
