/*
 * Hosts a login layout whose Body property swaps the view inside BodyContent, and on tablets sets
 * the scroll view's side padding by orientation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseLoginTemplate : ContentView
    {
        public BaseLoginTemplate()
        {
            InitializeComponent();
            // Phones never subscribe, so their padding is never changed here.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                SizeChanged += OnSizeChanged;
            }
        }

        public View Body
        {
            get
            {
                return BodyContent.Content;
            }
            set
            {
                BodyContent.Content = value;
            }
        }

        void OnSizeChanged(object sender, EventArgs e)
        {
            var page = (ContentView)sender;
            // A wider-than-tall size, such as 1024x768, gets 250 side padding; a square or taller
            // size gets 150.
            if (page.Width > page.Height)
            {
                LoginScrollView.Padding = new Thickness(250, 50, 250, 50);
            }
            else
            {
                LoginScrollView.Padding = new Thickness(150, 50, 150, 50);
            }
        }
    }
}
