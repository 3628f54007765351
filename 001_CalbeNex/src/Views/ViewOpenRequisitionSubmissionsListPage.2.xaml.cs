using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("CalbeNex.Views.ViewOpenRequisition.ViewOpenRequisitionSubmissionsListPage.xaml", "Views/ViewOpenRequisition/ViewOpenRequisitionSubmissionsListPage.xaml", typeof(global::CalbeNex.Views.ViewOpenRequisitionSubmissionsListPage))]

namespace CalbeNex.Views {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/ViewOpenRequisition/ViewOpenRequisitionSubmissionsListPage.xaml")]
    public partial class ViewOpenRequisitionSubmissionsListPage : global::Xamarin.Forms.ContentView {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.CollectionView viewopenreqsubmissionlist;
        
        /// <summary>
        /// Loads the page's XAML markup at run time, then binds the list field by name; call order
        /// matters because the lookup only finds elements after the markup has been loaded.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ViewOpenRequisitionSubmissionsListPage));
            // FindByName returns null when no element has this x:Name, so the XAML name must match
            // the field exactly or later code that fills the list will fail.
            viewopenreqsubmissionlist = this.FindByName<global::Xamarin.Forms.CollectionView>("viewopenreqsubmissionlist");
        }
    }
}
