/*
 * Drives a two-choice acknowledge/decline page whose radio buttons stay transparent while a pair
 * of checked and unchecked views shows each button's state. Each radio button's CheckedChanged
 * handler swaps its pair and, once checked, passes a choice number to the bound view model's
 * ActionCommand. The page also pads itself by the iOS safe-area insets each time it appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResourceAcknowledgementPage : ContentPage
    {
        public ResourceAcknowledgementPage()
        {
            InitializeComponent();
            // The page opens with the acknowledge pair showing checked; the decline views keep
            // whatever opacity the XAML gives them.
            ackCheckBoxChecked.Opacity = 1;
            ackCheckBoxUnChecked.Opacity = 0;
            ackRadioButton.Opacity = 0;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Only tablets get this 10-unit bottom margin under the logo; other idioms keep
                // the XAML margin.
                magnetLogo.Margin = new Thickness(0, 0, 0, 10);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Thickness safeArea = On<iOS>().SafeAreaInsets();
            // Zeroing the bottom inset lets content reach the screen's lower edge while the top
            // and side insets remain as padding.
            safeArea.Bottom = 0;
            Padding = safeArea;
        }


        void declineRadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var RadioButtonOpacity = 0;
            if (e.Value)
            {
                this.declineCheckBoxChecked.Opacity = 1;
                this.declineCheckBoxUnChecked.Opacity = 0;
                this.declineRadioButton.Opacity = 0;
            }
            else
            {
                this.declineCheckBoxChecked.Opacity = 0;
                this.declineCheckBoxUnChecked.Opacity = 1;
                // RadioButtonOpacity is 0, so the radio button stays invisible in both branches
                // and only the overlay pair shows its state.
                this.declineRadioButton.Opacity = RadioButtonOpacity;
            }
            // Each radio button raises CheckedChanged both when checked and when cleared, so a
            // change of choice runs both handlers; only the checked one runs ActionCommand.
            // Decline sends 1 and acknowledge sends 0 to
            // ActionCommand; the view model tells the choices apart only by that number. The cast
            // throws if BindingContext is not a ResourceAcknowledgementPageViewModel, and a null
            // BindingContext fails too.
            if (e.Value && ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext).ActionCommand != null && ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext).ActionCommand.CanExecute(null))
            {
                ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext)
               .ActionCommand?.Execute((1));
            }
        }

        void ackRadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var RadioButtonOpacity = 0;
            if (e.Value)
            {
                this.ackCheckBoxChecked.Opacity = 1;
                this.ackCheckBoxUnChecked.Opacity = 0;
                this.ackRadioButton.Opacity = 0;

            }
            else
            {
                this.ackCheckBoxChecked.Opacity = 0;
                this.ackCheckBoxUnChecked.Opacity = 1;
                this.ackRadioButton.Opacity = RadioButtonOpacity;
            }
            // Same guard as the decline handler but sending 0; CanExecute is asked with null, not
            // with the choice number.
            if (e.Value && ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext).ActionCommand != null && ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext).ActionCommand.CanExecute(null))
            {
                ((CalbeNex.ViewModels.ResourceAcknowledgementPageViewModel)this.BindingContext)
               .ActionCommand?.Execute((0));
            }
        }
    }
}
