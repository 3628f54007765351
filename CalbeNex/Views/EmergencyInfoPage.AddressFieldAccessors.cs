/*
 * Creates a view bound to the shared emergency-info view model and adds static accessors for the
 * address fields. For each field, a getter returns the value with an IsValid flag. A setter writes
 * the value back only when its target exists. Source methods return each object on the path from
 * the view model to the field. Entered text lives in flat properties on the view model, while
 * caption, visibility and IsModify are read from the CustomizedField found under
 * EmergencyInfoResponse.EmergencyInfo.AddressInfo. Getters and setters tolerate a null anywhere on
 * that path, but most source methods access it directly.
 */
using System;
using System.Linq;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : ContentView
    {
        public EmergencyInfoPage()
        {
            // InitializeComponent has to run first so the XAML-declared elements such as
            // prerequisitetooltip exist. The BindingContext assigned afterwards is then inherited
            // by the elements it created.
            InitializeComponent();
            // The cast throws InvalidCastException if CurrentViewModel holds a different view
            // model type. If it is null, the cast yields null and the page ends up with no binding
            // context.
            BindingContext = ((EmergencyInfoPageViewModel)BS_ViewModel.CurrentViewModel);
        }
        /// <summary>
        /// Opens the tooltip. Nothing in this class sets IsOpen back to false.
        /// </summary>
        public void TooltipBehavior(Object sender, EventArgs e)
        {
            prerequisitetooltip.IsOpen = true;
        }
        /// <summary>
        /// The body is empty, so raising this event changes no state in this class; the same holds
        /// for the other empty handlers below.
        /// </summary>
        private void languageShuffle_Toggled(object sender, ToggledEventArgs e)
        {
        }
        private void CountriesPicker_SelectedIndexChanged(Object sender, EventArgs e)
        {
        }
        private void CountryName_Completed(Object sender, AutoCompleteListItemSelectedEventArgs e)
        {
        }
        #region EmergencyInfoPageViewModel
        private void SwitchBtn01_TouchUp(Object sender, EventArgs e)
        {
        }
        private void SwitchBtn02_TouchUp(Object sender, EventArgs e)
        {
        }
        private void languagePicker_SelectedIndexChanged(Object sender, EventArgs e)
        {
        }
        #endregion

        #region EmergencyInfoPage - Address1 region
        /// <summary>
        /// Uses plain member access, unlike the getters below, so a null EmergencyInfoResponse,
        /// EmergencyInfo or AddressInfo throws NullReferenceException instead of producing a
        /// default.
        /// </summary>
        private static object Address1FieldAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        /// <summary>
        /// Returns the Address1 CustomizedField boxed as object. A null Address1 comes back as
        /// null, but a null earlier link throws.
        /// </summary>
        private static object Address1FieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address1;

        /// <summary>
        /// Reads the entered text from the view model's flat Address1 property, not from the
        /// CustomizedField. IsValid separates a missing view model from an empty value: with c null
        /// the result is default, i.e. (null, false), while with c present and Address1 null it is
        /// (null, true).
        /// </summary>
        private static (string Address1, bool IsValid) Address1Value(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.Address1, true) : default;
        }
        /// <summary>
        /// A null view model is ignored silently, so a write made with no context is dropped rather
        /// than raising.
        /// </summary>
        private static void Address1Changed(EmergencyInfoPageViewModel c, string s)
        {
            if (c != null)
                c.Address1 = s;
        }
        /// <summary>
        /// Returns c unchanged, so the view model itself is the object whose changes the Address1
        /// value follows; it is null when c is null.
        /// </summary>
        private static object Address1ChangedSource(EmergencyInfoPageViewModel c) => c;

        /// <summary>
        /// Every region's ClearCommand getter reads the same c.ClearCommand, so Address1, Address2,
        /// Zip and City all share one command.
        /// </summary>
        private static (System.Windows.Input.ICommand ClearCommand, bool IsValid) Address1ClearCommand(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.ClearCommand, true) : default;
        }
        /// <summary>
        /// Because the property is shared, assigning here replaces the command seen through all
        /// four regions at once.
        /// </summary>
        private static void Address1ClearCommandChanged(EmergencyInfoPageViewModel c, System.Windows.Input.ICommand s)
        {
            if (c != null)
                c.ClearCommand = s;
        }
        private static object Address1ClearCommandChangedSource(EmergencyInfoPageViewModel c) => c;
        #endregion

        #region EmergencyInfoPage - Address2 region
        /// <summary>
        /// The ?. chain turns any null link, from c down to Address2, into default, which is
        /// (false, false). A result of (false, true) instead means the field exists and is hidden.
        /// </summary>
        private static (bool IsVisible, bool IsValid) Address2IsVisible(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            return field != null ? (field.IsVisible, true) : default;
        }
        /// <summary>
        /// Sets visibility on the CustomizedField instance itself, so anything holding the same
        /// Address2 object sees the change; a broken path makes the call do nothing.
        /// </summary>
        private static void Address2SetVisible(EmergencyInfoPageViewModel c, bool i)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            if (field != null)
                field.IsVisible = i;
        }
        /// <summary>
        /// These five return each step of the path in order: view model, response, EmergencyInfo,
        /// AddressInfo, field. Only the first tolerates null. The others throw when an earlier link
        /// is null; for example, Address2IsVisibleInfoSource throws when EmergencyInfoResponse is
        /// null.
        /// </summary>
        private static object Address2IsVisibleSource(EmergencyInfoPageViewModel c) => c;
        private static object Address2IsVisibleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object Address2IsVisibleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object Address2IsVisibleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object Address2IsVisibleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address2;

        /// <summary>
        /// The title is the field's Caption. A missing link gives (null, false), while an existing
        /// field gives (Caption, true) even when Caption itself is null.
        /// </summary>
        private static (string Title, bool IsValid) Address2Title(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            return field != null ? (field.Caption, true) : default;
        }
        /// <summary>
        /// Writes Caption in place on the shared CustomizedField; nothing happens if any link in
        /// the path is null.
        /// </summary>
        private static void Address2TitleChanged(EmergencyInfoPageViewModel c, string s)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            if (field != null)
                field.Caption = s;
        }
        /// <summary>
        /// Repeats the same five-step path as the visibility sources, so each property has its own
        /// set of source methods.
        /// </summary>
        private static object Address2TitleChangedSource(EmergencyInfoPageViewModel c) => c;
        private static object Address2TitleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object Address2TitleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object Address2TitleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object Address2TitleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address2;

        /// <summary>
        /// As with Address1, the value comes from the view model's flat Address2 property. It is
        /// valid whenever c exists, even if the Address2 field object is null.
        /// </summary>
        private static (string Address2, bool IsValid) Address2Value(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.Address2, true) : default;
        }
        private static void Address2Changed(EmergencyInfoPageViewModel c, string s)
        {
            if (c != null)
                c.Address2 = s;
        }
        private static object Address2ChangedSource(EmergencyInfoPageViewModel c) => c;

        /// <summary>
        /// Reports the field's IsModify under the IsReadonly name. The flag is passed through as
        /// stored with no negation, e.g. IsModify true gives (true, true).
        /// </summary>
        private static (bool IsReadonly, bool IsValid) Address2IsReadonly(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            return field != null ? (field.IsModify, true) : default;
        }
        /// <summary>
        /// Stores the incoming flag into IsModify unchanged, mirroring the getter so a
        /// read-then-write round trip keeps the same value.
        /// </summary>
        private static void Address2IsReadonlySet(EmergencyInfoPageViewModel c, bool i)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Address2;
            if (field != null)
                field.IsModify = i;
        }
        /// <summary>
        /// Same five-step path as above. Every method after the first throws NullReferenceException
        /// on a null earlier link.
        /// </summary>
        private static object Address2IsReadonlySource(EmergencyInfoPageViewModel c) => c;
        private static object Address2IsReadonlyResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object Address2IsReadonlyInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object Address2IsReadonlyAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object Address2IsReadonlyFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Address2;

        private static (System.Windows.Input.ICommand ClearCommand, bool IsValid) Address2ClearCommand(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.ClearCommand, true) : default;
        }
        private static void Address2ClearCommandChanged(EmergencyInfoPageViewModel c, System.Windows.Input.ICommand s)
        {
            if (c != null)
                c.ClearCommand = s;
        }
        private static object Address2ClearCommandChangedSource(EmergencyInfoPageViewModel c) => c;
        #endregion

        #region EmergencyInfoPage - Zip region
        /// <summary>
        /// Zip follows the Address2 pattern for visibility and caption, reading the Zip
        /// CustomizedField under AddressInfo; a broken path gives (false, false).
        /// </summary>
        private static (bool IsVisible, bool IsValid) ZipIsVisible(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Zip;
            return field != null ? (field.IsVisible, true) : default;
        }
        private static void ZipSetVisible(EmergencyInfoPageViewModel c, bool i)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Zip;
            if (field != null)
                field.IsVisible = i;
        }
        private static object ZipIsVisibleSource(EmergencyInfoPageViewModel c) => c;
        private static object ZipIsVisibleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object ZipIsVisibleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object ZipIsVisibleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object ZipIsVisibleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Zip;

        /// <summary>
        /// Returns (Caption, true) for an existing Zip field and (null, false) when any link is
        /// missing.
        /// </summary>
        private static (string Title, bool IsValid) ZipTitle(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Zip;
            return field != null ? (field.Caption, true) : default;
        }
        private static void ZipTitleChanged(EmergencyInfoPageViewModel c, string s)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.Zip;
            if (field != null)
                field.Caption = s;
        }
        private static object ZipTitleChangedSource(EmergencyInfoPageViewModel c) => c;
        private static object ZipTitleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object ZipTitleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object ZipTitleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object ZipTitleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.Zip;

        /// <summary>
        /// The value comes from the view model's Zip property, so it can be valid even when
        /// AddressInfo.Zip is null.
        /// </summary>
        private static (string Zip, bool IsValid) ZipValue(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.Zip, true) : default;
        }
        private static void ZipChanged(EmergencyInfoPageViewModel c, string s)
        {
            if (c != null)
                c.Zip = s;
        }
        private static object ZipChangedSource(EmergencyInfoPageViewModel c) => c;

        /// <summary>
        /// Same shared ClearCommand as the other regions; reading it here or through City gives the
        /// same object.
        /// </summary>
        private static (System.Windows.Input.ICommand ClearCommand, bool IsValid) ZipClearCommand(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.ClearCommand, true) : default;
        }
        private static void ZipClearCommandChanged(EmergencyInfoPageViewModel c, System.Windows.Input.ICommand s)
        {
            if (c != null)
                c.ClearCommand = s;
        }
        private static object ZipClearCommandChangedSource(EmergencyInfoPageViewModel c) => c;
        #endregion

        #region EmergencyInfoPage - City region
        /// <summary>
        /// City mirrors Zip: visibility and caption come from the City field, with (false, false)
        /// or (null, false) when the path is broken.
        /// </summary>
        private static (bool IsVisible, bool IsValid) CityIsVisible(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.City;
            return field != null ? (field.IsVisible, true) : default;
        }
        private static void CitySetVisible(EmergencyInfoPageViewModel c, bool i)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.City;
            if (field != null)
                field.IsVisible = i;
        }
        private static object CityIsVisibleSource(EmergencyInfoPageViewModel c) => c;
        private static object CityIsVisibleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object CityIsVisibleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object CityIsVisibleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object CityIsVisibleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.City;

        private static (string Title, bool IsValid) CityTitle(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.City;
            return field != null ? (field.Caption, true) : default;
        }
        private static void CityTitleChanged(EmergencyInfoPageViewModel c, string s)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.City;
            if (field != null)
                field.Caption = s;
        }
        private static object CityTitleChangedSource(EmergencyInfoPageViewModel c) => c;
        private static object CityTitleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object CityTitleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object CityTitleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object CityTitleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.City;

        /// <summary>
        /// The value is read from the view model's City property rather than the City field, so it
        /// is independent of the field's visibility or caption.
        /// </summary>
        private static (string City, bool IsValid) CityValue(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.City, true) : default;
        }
        private static void CityChanged(EmergencyInfoPageViewModel c, string s)
        {
            if (c != null)
                c.City = s;
        }
        private static object CityChangedSource(EmergencyInfoPageViewModel c) => c;

        /// <summary>
        /// Reads and writes the one ClearCommand property shared by all address regions.
        /// </summary>
        private static (System.Windows.Input.ICommand ClearCommand, bool IsValid) CityClearCommand(EmergencyInfoPageViewModel c)
        {
            return c != null ? (c.ClearCommand, true) : default;
        }
        private static void CityClearCommandChanged(EmergencyInfoPageViewModel c, System.Windows.Input.ICommand s)
        {
            if (c != null)
                c.ClearCommand = s;
        }
        private static object CityClearCommandChangedSource(EmergencyInfoPageViewModel c) => c;
        #endregion

        #region EmergencyInfoPage - CountryCode region
        /// <summary>
        /// Only the caption of the CountryCode field is exposed. The selected value comes from
        /// SelectedCountry rather than from a flat string property.
        /// </summary>
        private static (string Title, bool IsValid) CountryCodeTitle(EmergencyInfoPageViewModel c)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.CountryCode;
            return field != null ? (field.Caption, true) : default;
        }
        private static void CountryCodeTitleChanged(EmergencyInfoPageViewModel c, string s)
        {
            CustomizedField field = c?.EmergencyInfoResponse?.EmergencyInfo?.AddressInfo?.CountryCode;
            if (field != null)
                field.Caption = s;
        }
        private static object CountryCodeTitleChangedSource(EmergencyInfoPageViewModel c) => c;
        private static object CountryCodeTitleResponseSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse;
        private static object CountryCodeTitleInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo;
        private static object CountryCodeTitleAddressInfoSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo;
        private static object CountryCodeTitleFieldSource(EmergencyInfoPageViewModel c) => c.EmergencyInfoResponse.EmergencyInfo.AddressInfo.CountryCode;

        /// <summary>
        /// Returns the CountryName of the view model's SelectedCountry. With no selection or no
        /// view model the result is (null, false), and a selected country with a null name gives
        /// (null, true).
        /// </summary>
        private static (string CountryName, bool IsValid) CountryCodeValue(EmergencyInfoPageViewModel c)
        {
            Country country = c?.SelectedCountry;
            return country != null ? (country.CountryName, true) : default;
        }
        /// <summary>
        /// Renames the currently selected Country object in place instead of selecting a different
        /// country, so every holder of that same Country instance sees the new name. With nothing
        /// selected the call does nothing.
        /// </summary>
        private static void CountryCodeChanged(EmergencyInfoPageViewModel c, string s)
        {
            Country country = c?.SelectedCountry;
            if (country != null)
                country.CountryName = s;
        }
        #endregion

        /// <summary>
        /// The body is empty, so a tap runs no code in this class.
        /// </summary>
        private void TapGestureRecognizer_Tapped(Object sender, EventArgs e)
        {
        }

        private void ImageButton_Clicked(Object sender, EventArgs e)
        {
        }
    }
}
