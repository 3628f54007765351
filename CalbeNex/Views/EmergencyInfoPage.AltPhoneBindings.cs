/*
 * Binds the alternate-phone controls and the first address label to the view's binding context by
 * string paths, so their values, captions, visibility and edit flags all come from the view model.
 * Both pickers and the entry share ClearCommand, and both pickers share CommonSelectionCommand.
 */
using CalbeNex.Controls;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class EmergencyInfoPage : ContentView
    {
        private void SetAltPhoneBindings()
        {
            // These paths name no source, so they resolve against the BindingContext at runtime,
            // and a mistyped path still compiles.
            AltPhoneTypePicker.SetBinding(CustomPicker.TextProperty, "SelectedAltPhoneType.Value");
            AltPhoneTypePicker.SetBinding(IsVisibleProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhoneTypeID.IsVisible");
            // The type picker's visibility and enabled state follow the AltPhoneTypeID metadata,
            // not AltPhone's.
            AltPhoneTypePicker.SetBinding(IsEnabledProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhoneTypeID.IsModify");
            AltPhoneTypePicker.SetBinding(CustomPicker.ClearCommandProperty, "ClearCommand");
            AltPhoneTypePicker.SetBinding(CustomPicker.SelectionCommandProperty, "CommonSelectionCommand");

            AltPhoneLabel.SetBinding(IsVisibleProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhone.IsVisible");
            AltPhoneLabel.SetBinding(Label.TextProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhone.Caption");

            AltCountryCallingCodePicker.SetBinding(CustomPicker.TextProperty, "SelectedAltCallingCode.Value");
            // The calling-code picker and the phone entry both read AltPhone.IsModify, so they
            // enable and disable together.
            AltCountryCallingCodePicker.SetBinding(IsEnabledProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhone.IsModify");
            AltCountryCallingCodePicker.SetBinding(CustomPicker.ClearCommandProperty, "ClearCommand");
            AltCountryCallingCodePicker.SetBinding(CustomPicker.SelectionCommandProperty, "CommonSelectionCommand");

            PhoneEntry.SetBinding(Entry.TextProperty, "AltPhone");
            PhoneEntry.SetBinding(IsEnabledProperty, "EmergencyInfoResponse.EmergencyInfo.PhoneInfo.AltPhone.IsModify");
            PhoneEntry.SetBinding(CustomEntry.ClearCommandProperty, "ClearCommand");

            // This label is keyed to AddressInfo rather than PhoneInfo.
            Address1Label.SetBinding(IsVisibleProperty, "EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address1.IsVisible");
            Address1Label.SetBinding(Label.TextProperty, "EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address1.Caption");
        }
    }
}
