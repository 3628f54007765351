using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
[XamlFilePath("Views/Enrollment/AddEditEmploymentHistoryPage.xaml")]
public partial class AddEditEmploymentHistoryPage : Xamarin.Forms.ContentPage
{
    [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
private global::Xamarin.Forms.ScrollView ScrollContent;
private void __InitComponentRuntime() {
        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::CalbeNex.Views.AddEditEmploymentHistoryPage));
        ScrollContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView> ((global::Xamarin.Forms.Element)this, "ScrollContent");
    }
}
}
