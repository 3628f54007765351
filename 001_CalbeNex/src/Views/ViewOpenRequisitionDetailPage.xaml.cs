using System.Dynamic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Common;
using CalbeNex.ContentViews;
using CalbeNex.CoreServices;
using CalbeNex.CoreServices.Authorizer;
using CalbeNex.CoreServices.ClarificationService;
using CalbeNex.CoreServices.SignatureServices;
using CalbeNex.CoreServices.ViewOpenRequisitionServices;
using CalbeNex.Models;
using CalbeNex.Utilities.Utils;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using CalbeNex.CoreServices.LocationService;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOpenRequisitionDetailPage : ContentPage
    {
        /// <summary>
        /// BindingContext is never set here, so the header, detail, footer and popup bindings
        /// resolve only after the caller assigns the view model.
        /// </summary>
        public ViewOpenRequisitionDetailPage() => InitializeComponent();
    }
}
