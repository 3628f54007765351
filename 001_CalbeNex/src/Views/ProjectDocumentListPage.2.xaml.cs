using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ViewModels;
using CalbeNex.Common;
using CalbeNex.Models;
using Xamarin.Essentials;
using CalbeNex.CoreServices.Services.Modules;

namespace CalbeNex.Views
{
    public partial class ProjectDocumentListPage : ContentPage
    {
        private global::Xamarin.Forms.ContentPage ProjectDocument;

        private global::Xamarin.Forms.CollectionView ProjectDocList;
        
        private void __InitComponentRuntime() {
            // Loading the XAML must come first: it builds the element tree and registers x:Name
            // entries, so the lookups below would return null if run before it.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::CalbeNex.Views.ProjectDocumentListPage));
            // FindByName returns null when no element carries this name.
            this.ProjectDocument = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "ProjectDocument");
            this.ProjectDocList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "ProjectDocList");
        }
    }
}
