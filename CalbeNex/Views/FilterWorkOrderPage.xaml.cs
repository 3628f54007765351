/*
 * A Xamarin.Forms page whose layout is built from its compiled XAML when the page is constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterWorkOrderPage : ContentPage
    {
        public FilterWorkOrderPage()
        {
            try
            {
                // Any exception while loading the layout is discarded, so the constructor still
                // returns.
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }
}
