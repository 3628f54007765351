/*
 * A Xamarin.Forms content page with no logic of its own: its layout comes from the companion XAML,
 * which is compiled at build time and loaded by the constructor.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProxyApproversPage : ContentPage
    {
        public ProxyApproversPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }
}
