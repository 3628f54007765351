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
    /// Builds its content in code: a Grid holding a caption label, a value label, or both, laid out
    /// according to PageType ("List", "Detail", "Filter" or empty).
    /// </summary>
    public class WELNEVIKLabel : ContentView
    {
        private Label _captionLabel;

        private Label _valueLabel;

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
                   // Assigns the property to its own value, so this callback leaves the control
                   // unchanged.
                   control.AutomationId = control.AutomationId;
               }
           });

        public static readonly BindableProperty WELNEVIKPageTypeProperty = BindableProperty.Create(
          propertyName: nameof(PageType),
          returnType: typeof(string),
          declaringType: typeof(WELNEVIKLabel),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnWELNEVIKFieldPropertyChanged);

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
                var lst = bindable as WELNEVIKLabel;
                // Only copies true; once OnlyLabelRequired is set, clearing the bindable property
                // here does not reset it.
                if (lst.WELNEVIKOnlyLabelRequired)
                {
                    lst.OnlyLabelRequired = lst.WELNEVIKOnlyLabelRequired;
                }

                if (lst.WELNEVIKData != null)
                {
                    var stack = new Grid();
                    // A new Grid replaces the content on every change, while the same caption and
                    // value Label instances are reused and moved into it.
                    lst.Content = stack;
                    // "List" puts caption and value side by side: an auto-width caption column and
                    // a star-width value column.
                    if (!string.IsNullOrEmpty(lst.PageType) && lst.PageType == "List")
                    {
                        stack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        stack.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        stack.ColumnSpacing = 0;
                        stack.Padding = 0;
                    }

                    if (!string.IsNullOrEmpty(lst.PageType))
                    {
                        // "Detail" and "Filter" stack caption over value in two auto-height rows.
                        if (lst.PageType == "Detail" || lst.PageType == "Filter")
                        {
                            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            stack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            stack.RowSpacing = 0;
                            stack.Padding = 0;
                        }
                    }

                    // Setting a property to null leaves the empty grid in place as the content.
                    if (newValue == null)
                    {
                        return;
                    }
                     
                    FillElements(lst, newValue, ref stack, lst.OnlyValueRequired, lst.OnlyLabelRequired, lst.IsLabelCompulsory);

                    // Hides the whole control when no label was added, for example when the field
                    // is not visible, and shows it again otherwise.
                    if (stack.Children.Count == 0)
                    {
                        lst.IsVisible = false;
                    }
                    else
                    {
                        lst.IsVisible = true;
                    }
                }
            }

            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills the grid in one of three modes: caption and value, value only, or caption only.
        /// The flags are checked in that order, so OnlyValueRequired wins when both are set.
        /// </summary>
        private static void FillElements(WELNEVIKLabel lst, object newValue, ref Grid st, bool OnlyValueRequired, bool OnlyLabelRequired ,bool IsLabelCompulsory)
        {
            try { 
            var newCustomizedWELNEVIKField = newValue as CustomizedField;
            // When triggered by a PageType change, newValue is the page type string and the field
            // data is read from WELNEVIKData instead.
            if (newCustomizedWELNEVIKField == null)
            {
                lst.PageType = newValue as string;
                newCustomizedWELNEVIKField = lst.WELNEVIKData;
            }

            // With no page type, the grid gets a 10-unit left and bottom inset and 4-unit spacing.
            if (string.IsNullOrEmpty(lst.PageType))
            {
                    st.Padding = new Thickness(10,0,0,10);
                    st.RowSpacing = 4;
                    st.ColumnSpacing = 4;
            }

            if (newCustomizedWELNEVIKField.IsVisible && !OnlyValueRequired && !OnlyLabelRequired) {
                // With no page type this caption has no style or row set, so it keeps the default
                // row 0.
                lst.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;

                    if (string.IsNullOrEmpty(lst.PageType) || (!string.IsNullOrEmpty(lst.PageType) && lst.PageType != "Detail")) {
                        if (lst.PageType == "List") {
                            // List captions get a trailing ": ", for example "Name: ".
                            lst.CaptionLabel.FormattedText = $"{newCustomizedWELNEVIKField.Caption}: ";
                            lst.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["panelDataTextLabel"];
                            lst.CaptionLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                            lst.CaptionLabel.VerticalTextAlignment = TextAlignment.Center;
                            lst.CaptionLabel.FontFamily = "FontBold";
                            lst.CaptionLabel.FontSize = 15;
                            Grid.SetColumn(lst.CaptionLabel, 0);
                        } else {
                            lst.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_inputGroup_label"];
                            lst.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                            Grid.SetRow(lst.CaptionLabel, 0);
                        }
                    } else {
                        lst.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_label"];
                        lst.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(lst.CaptionLabel, 0);
                    }

                    // FieldValue wins, then DefaultValue, then an empty string, so Text is never
                    // null for the ToLower checks that follow.
                    lst.ValueLabel.Text = newCustomizedWELNEVIKField.FieldValue != null ? newCustomizedWELNEVIKField.FieldValue : newCustomizedWELNEVIKField.DefaultValue != null ? newCustomizedWELNEVIKField.DefaultValue : "";
                // Boolean text is matched case-insensitively, so "True" and "FALSE" also become
                // the localized yes and no.
                if(lst.ValueLabel.Text.ToLower() == "true") {
                        lst.ValueLabel.Text = CultureUtility.GetResxNameByValue("Yes", false);
                }
                else if(lst.ValueLabel.Text.ToLower() == "false") {
                        lst.ValueLabel.Text = CultureUtility.GetResxNameByValue("No", false);
                }
				// Drop-down lookup runs after the yes/no translation, so it matches against the
				// already translated text. It maps an item's Name to its Value.
				if (lst._dropDownLookup != null) {
						// The list is cast to List<DropDownItem>; only lists of that type
						// are ever stored in it.
						DropDownItem item = ((lst._dropDownLookup as List<DropDownItem>).Find(x => x.Name == lst.ValueLabel.Text));
					if (item != null) {
						lst.ValueLabel.Text = item.Value.ToString();
					}
				}
				if (lst != null && lst.AutomationId != null) {
                    // An AutomationId already set on the caption is kept; only an empty one is
                    // filled from the control's id.
                    if (string.IsNullOrEmpty(lst.CaptionLabel.AutomationId)) {
                        lst.CaptionLabel.AutomationId = lst.AutomationId;
                    }
                }
                if (string.IsNullOrEmpty(lst.PageType) || (!string.IsNullOrEmpty(lst.PageType) && lst.PageType != "Detail")) {
                    if (lst.PageType == "List") {
                            lst.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                            lst.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
                        lst.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        lst.ValueLabel.FontSize = 15;
                        lst.ValueLabel.FontFamily = "FontRegular";
                        lst.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
                        lst.ValueLabel.TextColor = Color.FromHex("#B5444444");
                        lst.ValueLabel.MaxLines = 1;
                        Grid.SetColumn(lst.ValueLabel, 1);
                    } else {
                        lst.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                        lst.ValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(lst.ValueLabel, 1);
                    }
                } else {
                    lst.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                    lst.ValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                    Grid.SetRow(lst.ValueLabel, 1);
                }

                st.Children.Add(lst.CaptionLabel);
                st.Children.Add(lst.ValueLabel);
            }
            else if (newCustomizedWELNEVIKField.IsVisible & OnlyValueRequired) {
                    st.Padding = new Thickness(10, 0, 5, 0);
                lst.ValueLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                lst.ValueLabel.Text = newCustomizedWELNEVIKField.FieldValue != null ? newCustomizedWELNEVIKField.FieldValue : newCustomizedWELNEVIKField.DefaultValue != null ? newCustomizedWELNEVIKField.DefaultValue : "";
                if (lst.ValueLabel.Text.ToLower() == "true")
                    {
                        lst.ValueLabel.Text = CultureUtility.GetResxNameByValue("Yes", false);
                    }
                else if(lst.ValueLabel.Text.ToLower() == "false") {
                        lst.ValueLabel.Text = CultureUtility.GetResxNameByValue("No", false);
                }

                    if (lst._dropDownLookup != null)
                    {
                        DropDownItem item = ((lst._dropDownLookup as List<DropDownItem>).Find(x => x.Name == lst.ValueLabel.Text));
                        if (item != null)
                        {
                            lst.ValueLabel.Text = item.Value.ToString();
                        }
                    }

                    lst.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
						if (lst != null&& lst.AutomationId != null) {
							// In value-only mode the value label's id gets a "Value" suffix, for
							// example "Email" becomes "EmailValue".
							lst.ValueLabel.AutomationId = lst.AutomationId+"Value";
						}

						if (string.IsNullOrEmpty(lst.PageType) || (!string.IsNullOrEmpty(lst.PageType) && lst.PageType != "Detail")) {
						if (lst.PageType == "List") {
							lst.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
							lst.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
							lst.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
							lst.ValueLabel.FontSize = 15;
							lst.ValueLabel.FontFamily = "FontRegular";
							lst.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
							lst.ValueLabel.TextColor = Color.FromHex("#B5444444");
							lst.ValueLabel.MaxLines = 1;
							Grid.SetColumn(lst.ValueLabel, 1);
						}
						else {
							Grid.SetRow(lst.ValueLabel, 1);
						}
					}
					else {
						Grid.SetRow(lst.ValueLabel, 1);
					}

					st.Children.Add(lst.ValueLabel);

            }
            else if (newCustomizedWELNEVIKField.IsVisible & OnlyLabelRequired) {

                // In caption-only mode, "Filter" is the page type that gets the input-group style
                // and the required marker.
                if (string.IsNullOrEmpty(lst.PageType) || (!string.IsNullOrEmpty(lst.PageType) && lst.PageType !="Filter" )) {
                    if (lst.PageType == "List") {
                        lst.ValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                        lst.ValueLabel.VerticalTextAlignment = TextAlignment.Center;
                        lst.ValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        lst.ValueLabel.FontSize = 15;
                        lst.ValueLabel.FontFamily = "FontBold";
                        lst.ValueLabel.Padding = new Thickness(0, 3, 0, 0);
                        lst.ValueLabel.TextColor = Color.FromHex("#B5444444");
                        lst.ValueLabel.MaxLines = 1;
                        // In the List branch the value label is styled but never added; only the
                        // caption is placed in column 0.
                        Grid.SetColumn(lst.CaptionLabel, 0);
                    } else {
                        lst.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_label"];
                        lst.CaptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                        Grid.SetRow(lst.CaptionLabel, 0);
                    }
                        lst.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;
                } else {
                    if(IsLabelCompulsory) {
                        var lableNameWithCompulsory = new FormattedString();
                        lableNameWithCompulsory.Spans.Add(new Span { Text = newCustomizedWELNEVIKField.Caption });
                        // The required marker is a red asterisk span appended after the caption
                        // text.
                        lableNameWithCompulsory.Spans.Add(new Span { Text = "  *", TextColor = Color.FromHex("#CB1700") });
                        lst.CaptionLabel.FormattedText = lableNameWithCompulsory;
                    }
                    else {
                        lst.CaptionLabel.FormattedText = newCustomizedWELNEVIKField.Caption;
                    }
                    
                    lst.CaptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_inputGroup_label"];
                    Grid.SetRow(lst.CaptionLabel, 0);
                }

                if (lst != null && lst.AutomationId != null)
                {
                    lst.CaptionLabel.AutomationId = lst.AutomationId;
                } 
                st.Children.Add(lst.CaptionLabel);
            }
        }
        catch {

        }
    }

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
                        OnWELNEVIKFieldPropertyChanged(control, null, control.WELNEVIKData);
                    }
                }
            }
        }
    }
}
