using System.CodeDom.Compiler;



using CalbeNex.Common;
using CalbeNex.Models;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class TelnotraMasterDetailPageMaster : ContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout parentStack;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout mainStack;
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TelnotraMasterDetailPageMaster));
            parentStack = this.FindByName<StackLayout>("parentStack");
            mainStack = this.FindByName<StackLayout>("mainStack");
        } 
    }
}
