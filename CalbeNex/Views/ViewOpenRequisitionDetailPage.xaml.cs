/*
 * Xamarin.Forms page whose XAML layout is compiled at build time, with no logic of its own.
 */
using System.Dynamic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Common;
using CalbeNex.ContentViews;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOpenRequisitionDetailPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent creates the controls declared in the XAML; without it the page shows
        /// nothing.
        /// </summary>
        public ViewOpenRequisitionDetailPage() => InitializeComponent();
    }
}
