using System;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class SelectResourcePage : SelectResourceNamePage
    {
        public SelectResourcePage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Any failure while building the page is logged rather than thrown, so the page
                // can still be created with incomplete content.
                LoggerService.LogException(ex, true);
            }
        }
    }
}
