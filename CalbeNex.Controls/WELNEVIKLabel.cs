/*
 * Renders one CustomizedField as a caption label, a value label or both, inside a Grid that is
 * rebuilt whenever the field data or PageType changes. OnWELNEVIKFieldPropertyChanged creates the
 * grid and its row or column layout for the page type. FillElements then chooses which labels to
 * add from OnlyValueRequired and OnlyLabelRequired, and styles and places them. The value text
 * falls back from FieldValue to DefaultValue, turns "true"/"false" into localised Yes/No, and is
 * then replaced through the drop-down lookup when a matching item exists. A non-empty drop-down
 * list stores the lookup and rebuilds the content, and the control hides itself when no label was
 * added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The caption and value labels are created once and reused by every rebuild, so properties set
    /// in one pass stay in place on later passes unless overwritten, such as the List layout's
    /// MaxLines of 1 on the value label.
    /// </summary>
    public class WELNEVIKLabel : ContentView
    {
        private Label _captionLabel;

        private Label _valueLabel;

        /// <summary>
        /// Per-instance lookup list; it is assigned only by OnDropDownDataPropertyChanged and only
        /// with a non-empty List&lt;DropDownItem&gt;.
        /// </summary>
        private IEnumerable _dropDownLookup;

        public static readonly BindableProperty WELNEVIKDataProperty = BindableProperty.Create(
        propertyName: nameof(WELNEVIKData),
        returnType: typeof(CustomizedField),
        declaringType: typeof(WELNEVIKLabel),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnWELNEVIKFieldPropertyChanged);


        public static readonly BindableProperty WELNEVIKDropDownProperty = BindableProperty.Create(
        propertyName: nameof(WELNEVIKDropDown),
        returnType: typeof(IEnumerable),
        declaringType: typeof(WELNEVIKLabel),
        defaultValue: null,
        defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnDropDownDataPropertyChanged);

        /// <summary>
        /// Registered under the name AutomationId and read through the AutomationId property below,
        /// which hides the one inherited from Element. FillElements copies the value onto the
        /// caption label, or with a "Value" suffix onto the value label.
        /// </summary>
        public static readonly BindableProperty WELNEVIKAutomationIDProperty = BindableProperty.Create(
           propertyName: nameof(AutomationId),
           returnType: typeof(string),
           declaringType: typeof(WELNEVIKLabel),
           defaultValue: null,
           defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) =>
           {
               var control = bindable as WELNEVIKLabel;
               if (control != null)
               {
                   control.AutomationId = control.AutomationId;
               }
           });

        /// <summary>
        /// Shares the rebuild callback with WELNEVIKData. The layout code checks for "List",
        /// "Detail" and "Filter"; an empty value gets default padding and spacing, and any other
        /// text gets the form label style without row or column definitions.
        /// </summary>
        public static readonly BindableProperty WELNEVIKPageTypeProperty = BindableProperty.Create(
          propertyName: nameof(PageType),
          returnType: typeof(string),
          declaringType: typeof(WELNEVIKLabel),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnWELNEVIKFieldPropertyChanged);

        /// <summary>
        /// Copies the value into OnlyLabelRequired but does not rebuild, so the change takes effect
        /// on the next field or page type change.
        /// </summary>
        public static readonly BindableProperty WELNEVIKOnlyLabelRequiredProperty = BindableProperty.Create(
       propertyName: nameof(WELNEVIKOnlyLabelRequired),
       returnType: typeof(bool),
       declaringType: typeof(WELNEVIKLabel),
       defaultValue: false,
       defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) =>
       {
           var control = bindable as WELNEVIKLabel;
           if (control != null)
           {
               control.OnlyLabelRequired = control.WELNEVIKOnlyLabelRequired;
           }
       });

        /// <summary>
        /// Like the property above, this only copies into IsLabelCompulsory and waits for the next
        /// rebuild.
        /// </summary>
        public static readonly BindableProperty WELNEVIKIsLabelCompulsoryProperty = BindableProperty.Create(
      propertyName: nameof(WELNEVIKIsLabelCompulsory),
      returnType: typeof(bool),
      declaringType: typeof(WELNEVIKLabel),
      defaultValue: false,
      defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) =>
      {
          var control = bindable as WELNEVIKLabel;
          if (control != null)
          {
              control.IsLabelCompulsory = control.WELNEVIKIsLabelCompulsory;
          }
      });

        public WELNEVIKLabel()
        {
			Padding = 0;
			Margin = 0;
            // Clears the shared lookup list each time an instance is created; each instance looks
            // up values in its own list.
            ActualDataDropDown = null;
            CaptionLabel = new Label();
        }

        public CustomizedField WELNEVIKData
        {
            get { return (CustomizedField)GetValue(WELNEVIKDataProperty); }
            set { SetValue(WELNEVIKDataProperty, value); }
        }


        public string AutomationId
        {
            get { return (string)GetValue(WELNEVIKAutomationIDProperty); }
            set { SetValue(WELNEVIKAutomationIDProperty, value); }
        }

        public string PageType
        {
            get { return (string)GetValue(WELNEVIKPageTypeProperty); }
            set { SetValue(WELNEVIKPageTypeProperty, value); }
        }

        public IEnumerable WELNEVIKDropDown
        {
            get { return (IEnumerable)GetValue(WELNEVIKDropDownProperty); }
            set
            {
                SetValue(WELNEVIKDropDownProperty, value);
            }
        }

        /// <summary>
        /// Plain property with no change callback. It is only read when the content is rebuilt, and
        /// it takes precedence over OnlyLabelRequired when both are true.
        /// </summary>
        public bool OnlyValueRequired { get; set; }

        public bool OnlyLabelRequired { get; set; }

        public bool IsLabelCompulsory { get; set; }

        public LineBreakMode CaptionLableLineBreakMode
        {
            get
            {
                return CaptionLabel.LineBreakMode;
            }
            set
            {
                CaptionLabel.LineBreakMode = value;
            }
        }

        /// <summary>
        /// Static, so one lookup list is shared by every WELNEVIKLabel; it holds the last non-empty list
        /// assigned to any instance, while each instance looks up values in its own list.
        /// </summary>
        public static IEnumerable ActualDataDropDown { get; set; }
        public Color CaptionLabelColor
        {
            get
            {
                return CaptionLabel.TextColor;
            }
            set
            {
                CaptionLabel.TextColor = value;
            }
        }
        public Color ValueLabelColor
        {
            get
            {
                return ValueLabel.TextColor;
            }
            set
            {
                ValueLabel.TextColor = value;
            }
        }
        public Label CaptionLabel
        {
            // Created on first access if no label was assigned; assigning a different label
            // replaces the one used by later rebuilds.
            get { return _captionLabel ?? (_captionLabel = new Label()); }
            set { _captionLabel = value; }
        }

        public Label ValueLabel
        {
            get
            {
                return _valueLabel ?? (_valueLabel = new Label());
            }
            set
            {
                _valueLabel = value;
            }
        }

        public LineBreakMode ValueLableLineBreakMode
        {
            get
            {
                return ValueLabel.LineBreakMode;
            }
            set
            {
                ValueLabel.LineBreakMode = value;
            }
        }

        public bool WELNEVIKOnlyLabelRequired
        {
            get { return (bool)GetValue(WELNEVIKOnlyLabelRequiredProperty); }
            set { SetValue(WELNEVIKOnlyLabelRequiredProperty, value); }
        }

        public bool WELNEVIKIsLabelCompulsory
        {
            get { return (bool)GetValue(WELNEVIKIsLabelCompulsoryProperty); }
            set { SetValue(WELNEVIKIsLabelCompulsoryProperty, value); }
        }
        /// <summary>
        /// Runs for changes to both WELNEVIKData and PageType; newValue is a CustomizedField in the
        /// first case and a string in the second.
        /// </summary>
        private static void OnWELNEVIKFieldPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            try
            {
                var control = bindable as WELNEVIKLabel;
                // OnlyLabelRequired is only raised to true here; turning it off goes through the
                // WELNEVIKOnlyLabelRequired callback.
                if (control.WELNEVIKOnlyLabelRequired)
                {
                    control.OnlyLabelRequired = control.WELNEVIKOnlyLabelRequired;
                }

                // While WELNEVIKData is null nothing is built, so PageType can be set first; the
                // layout is made once the data arrives.
                if (control.WELNEVIKData != null)
                {
                    // The previous grid is dropped on every rebuild and the reused labels are
                    // added to this one.
                    var grid = new Grid();
                    control.Content = grid;
                    if (!string.IsNullOrEmpty(control.PageType) && control.PageType == "List")
                    {
                        // "List" puts caption and value side by side: an auto-width column for the
                        // caption and the remaining width for the value.
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.ColumnSpacing = 0;
                        grid.Padding = 0;
                    }

                    if (!string.IsNullOrEmpty(control.PageType))
                    {
                        // "Detail" and "Filter" stack the caption over the value in two
                        // auto-height rows.
                        if (control.PageType == "Detail" || control.PageType == "Filter")
                        {
                            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            grid.RowSpacing = 0;
                            grid.Padding = 0;
                        }
                    }

                    // Reached when PageType is set to null while data is present: the empty grid
                    // stays as content and IsVisible keeps its previous value.
                    if (newValue == null)
                    {
                        return;
                    }
                     
                    FillElements(control, newValue, ref grid, control.OnlyValueRequired, control.OnlyLabelRequired, control.IsLabelCompulsory);

                    // Hides the whole control when no label was added, for example when the field
                    // is not visible, and shows it again otherwise.
                    if (grid.Children.Count == 0)
                    {
                        control.IsVisible = false;
                    }
                    else
                    {
                        control.IsVisible = true;
                    }
                }
            }

            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Chooses one of three cases for a visible field. Both labels are added when neither flag
        /// is set, and only the value when OnlyValueRequired is set, even if OnlyLabelRequired is
        /// also set. Only the caption is added when OnlyLabelRequired alone is set. A field with
        /// IsVisible false adds nothing, which makes the caller hide the control. Any exception
        /// ends the fill and keeps whatever was already added.
        /// </summary>
        private static void FillElements(WELNEVIKLabel control, object newValue, ref Grid grid, bool OnlyValueRequired, bool OnlyLabelRequired ,bool IsLabelCompulsory)
        {
            try { 
            var newCustomizedWELNEVIKField = newValue as CustomizedField;
            // When triggered by a PageType change, newValue is the page type string and the field
            // data is read from WELNEVIKData instead.
            if (newCustomizedWELNEVIKField == null)
            {
                // The page type already holds this string, so assigning it again raises no further
                // change notification.
                control.PageType = newValue as string;
                newCustomizedWELNEVIKField = control.WELNEVIKData;
            }

            // Only an empty page type gets this padding and spacing; the other layouts keep what
            // the caller set.
            if (string.IsNullOrEmpty(control.PageType))
            {
                    grid.Padding = new Thickness(10,0,0,10);
                    grid.RowSpacing = 4;
                    grid.ColumnSpacing = 4;
            }

            if (newCustomizedWELNEVIKField.IsVisible && !OnlyValueRequired && !OnlyLabelRequired) {
                control.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;

                    // This test is true for every page type except "Detail", including empty and
                    // "Filter".
                    if (string.IsNullOrEmpty(control.PageType) || (!string.IsNullOrEmpty(control.PageType) && control.PageType != "Detail")) {
                        if (control.PageType == "List") {
                            // For example, Caption "Name" is shown as "Name: " beside the value
                            // column.
                            control.CaptionLabel.FormattedText = $"{newCustomizedWELNEVIKField.Caption}: ";
                            // The style is looked up by key in the application resources; a
                            // missing key throws and ends the fill through the catch below.
                            control.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["panelDataTextLabel"];
                            control.CaptionLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                            control.CaptionLabel.VerticalTextAlignment = TextAlignment.Center;
                            control.CaptionLabel.FontFamily = "FontBold";
                            control.CaptionLabel.FontSize = 15;
                            Grid.SetColumn(control.CaptionLabel, 0);
                        } else {
                            control.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_inputGroup_label"];
                            control.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                            Grid.SetRow(control.CaptionLabel, 0);
                        }
                    } else {
                        control.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_label"];
                        control.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(control.CaptionLabel, 0);
                    }

                    // For example, FieldValue null and DefaultValue "5" shows "5"; with both null
                    // the text is an empty string, so the ToLower calls below always have text to
                    // work on.
                    control.ValueLabel.Text = newCustomizedWELNEVIKField.FieldValue != null ? newCustomizedWELNEVIKField.FieldValue : newCustomizedWELNEVIKField.DefaultValue != null ? newCustomizedWELNEVIKField.DefaultValue : "";
                // The comparison is on the lower-cased text, so "True" and "TRUE" are replaced as
                // well.
                if(control.ValueLabel.Text.ToLower() == "true") {
                        control.ValueLabel.Text = CultureUtility.GetResxNameByValue("Yes", false);
                }
                else if(control.ValueLabel.Text.ToLower() == "false") {
                        control.ValueLabel.Text = CultureUtility.GetResxNameByValue("No", false);
                }
				// The lookup runs after the Yes/No conversion, so item names are compared with the
				// possibly localised text. The first item whose Name equals the text supplies the
				// shown Value; for example, Name "2" with Value "Two" shows "Two".
				if (control._dropDownLookup != null) {
						// The list is cast to List<DropDownItem>; only lists of that type
						// are ever stored in it.
						DropDownItem item = ((control._dropDownLookup as List<DropDownItem>).Find(x => x.Name == control.ValueLabel.Text));
					if (item != null) {
						control.ValueLabel.Text = item.Value.ToString();
					}
				}
				// The caption keeps the first AutomationId it received, because the label persists
				// across rebuilds and its id is only set while empty.
				if (control != null && control.AutomationId != null) {
                    if (string.IsNullOrEmpty(control.CaptionLabel.AutomationId)) {
                        control.CaptionLabel.AutomationId = control.AutomationId;
                    }
                }
                // The value sits in column 1 beside the caption for "List", and in row 1 under it
                // for every other page type.
                if (string.IsNullOrEmpty(control.PageType) || (!string.IsNullOrEmpty(control.PageType) && control.PageType != "Detail")) {
                    if (control.PageType == "List") {
                            control.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                            control.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
                        control.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        control.ValueLabel.FontSize = 15;
                        control.ValueLabel.FontFamily = "FontRegular";
                        control.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
                        control.ValueLabel.TextColor = Color.FromHex("#B5444444");
                        control.ValueLabel.MaxLines = 1;
                        Grid.SetColumn(control.ValueLabel, 1);
                    } else {
                        control.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                        control.ValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(control.ValueLabel, 1);
                    }
                } else {
                    control.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                    control.ValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                    Grid.SetRow(control.ValueLabel, 1);
                }

                grid.Children.Add(control.CaptionLabel);
                grid.Children.Add(control.ValueLabel);
            }
            else if (newCustomizedWELNEVIKField.IsVisible & OnlyValueRequired) {
                    // This padding replaces any padding set earlier in this method or by the
                    // caller.
                    grid.Padding = new Thickness(10, 0, 5, 0);
                control.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                // Same fallback, Yes/No conversion and lookup steps as the both-labels case.
                control.ValueLabel.Text = newCustomizedWELNEVIKField.FieldValue != null ? newCustomizedWELNEVIKField.FieldValue : newCustomizedWELNEVIKField.DefaultValue != null ? newCustomizedWELNEVIKField.DefaultValue : "";
                if (control.ValueLabel.Text.ToLower() == "true")
                    {
                        control.ValueLabel.Text = CultureUtility.GetResxNameByValue("Yes", false);
                    }
                else if(control.ValueLabel.Text.ToLower() == "false") {
                        control.ValueLabel.Text = CultureUtility.GetResxNameByValue("No", false);
                }

                    if (control._dropDownLookup != null)
                    {
                        DropDownItem item = ((control._dropDownLookup as List<DropDownItem>).Find(x => x.Name == control.ValueLabel.Text));
                        if (item != null)
                        {
                            control.ValueLabel.Text = item.Value.ToString();
                        }
                    }

                    control.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
						if (control != null&& control.AutomationId != null) {
							// For example, AutomationId "Email" gives the value label
							// "EmailValue", keeping it distinct from the caption's id.
							control.ValueLabel.AutomationId = control.AutomationId+"Value";
						}

						if (string.IsNullOrEmpty(control.PageType) || (!string.IsNullOrEmpty(control.PageType) && control.PageType != "Detail")) {
						if (control.PageType == "List") {
							control.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
							control.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
							control.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
							control.ValueLabel.FontSize = 15;
							control.ValueLabel.FontFamily = "FontRegular";
							control.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
							control.ValueLabel.TextColor = Color.FromHex("#B5444444");
							control.ValueLabel.MaxLines = 1;
							Grid.SetColumn(control.ValueLabel, 1);
						}
						else {
							Grid.SetRow(control.ValueLabel, 1);
						}
					}
					else {
						Grid.SetRow(control.ValueLabel, 1);
					}

					grid.Children.Add(control.ValueLabel);

            }
            else if (newCustomizedWELNEVIKField.IsVisible & OnlyLabelRequired) {

                // In the caption-only case the layout turns on "Filter" rather than "Detail".
                if (string.IsNullOrEmpty(control.PageType) || (!string.IsNullOrEmpty(control.PageType) && control.PageType !="Filter" )) {
                    if (control.PageType == "List") {
                        control.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                        control.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
                        control.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        control.ValueLabel.FontSize = 15;
                        control.ValueLabel.FontFamily = "FontBold";
                        control.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
                        control.ValueLabel.TextColor = Color.FromHex("#B5444444");
                        control.ValueLabel.MaxLines = 1;
                        Grid.SetColumn(control.CaptionLabel, 0);
                    } else {
                        control.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_label"];
                        control.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(control.CaptionLabel, 0);
                    }
                        control.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;
                } else {
                    // The required marker is only added for the "Filter" page type: Caption "Age"
                    // becomes "Age" followed by a separately coloured "  *" span.
                    if(IsLabelCompulsory) {
                        var lableNameWithCompulsory = new FormattedString();
                        lableNameWithCompulsory.Spans.Add(new Span { Text = newCustomizedWELNEVIKField.Caption });
                        lableNameWithCompulsory.Spans.Add(new Span { Text = "  *", TextColor = Color.FromHex("#CB1700") });
                        control.CaptionLabel.FormattedText = lableNameWithCompulsory;
                    }
                    else {
                        control.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;
                    }
                    
                    control.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_inputGroup_label"];
                    Grid.SetRow(control.CaptionLabel, 0);
                }

                if (control != null && control.AutomationId != null)
                {
                    // Unlike the both-labels case, the caption id is overwritten on every pass
                    // here.
                    control.CaptionLabel.AutomationId = control.AutomationId;
                } 
                grid.Children.Add(control.CaptionLabel);
            }
        }
        catch {

        }
    }

        /// <summary>
        /// Stores a usable list both in the shared static property and in this instance's lookup.
        /// It then rebuilds by passing WELNEVIKData as the new value, so FillElements takes the
        /// CustomizedField path and looks up the value text again. With no data yet, the lookup is
        /// simply kept for the first rebuild.
        /// </summary>
        private static void OnDropDownDataPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            var dropDownItems = newValue as List<DropDownItem>;
            // Null, empty or non-List<DropDownItem> values are ignored, so the previous
            // lookup list stays in effect.
            if (dropDownItems != null && dropDownItems.Count > 0)
            {
                ActualDataDropDown = newValue as IEnumerable;
                var control = bindable as WELNEVIKLabel;
                if (control != null)
                {
                    control._dropDownLookup = newValue as IEnumerable;
                    if (control.WELNEVIKData != null)
                    {
                        // The callback never reads its old-value argument, so null is passed.
                        OnWELNEVIKFieldPropertyChanged(control, null, control.WELNEVIKData);
                    }
                }
            }
        }
    }
}
