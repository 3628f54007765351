/*
 * Turns a bound list of user-defined fields into child views that replace this view's content each
 * time a list is assigned. UDFList builds read-only rows. Depending on UDFListLayoutOrientation,
 * each row is a single "Name: value" label or a two-row grid. UDFEditList builds one input control
 * per field, chosen by ControlID. Each input's change handler looks up the item with the same ID
 * in the current UDFEditList and writes the new value back to it. IsNA, UDFListLayoutOrientation,
 * CurrentPageTitle and NavigateToCustomFieldCommand are read only while building, so they must be
 * set before the list is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls {

    /// <summary>
    /// Views are built in static property-changed callbacks, so every per-field setting is read
    /// from the control instance passed to the callback.
    /// </summary>
    public class TelnotraUDFListControl : ContentView {

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        public TelnotraUDFListControl() {
            // This empty layout is shown until a non-null list is assigned; each assignment then
            // swaps in a fresh layout.
            Content = new StackLayout();
        }
        #region UDFListLayoutOrientation

        /// <summary>
        /// Property for UDFListLayoutOrientaion bindable property.
        /// </summary>
        public static readonly BindableProperty UDFListLayoutOrientationProperty = BindableProperty.Create("UDFListLayoutOrientation", typeof(string), typeof(TelnotraUDFListControl),
            defaultValue: "Vertical",
            propertyChanged: null);

        /// <summary>
        /// Gets or sets UDFListLayoutOrientaion to control layout orientation at controls
        /// </summary>
        public string UDFListLayoutOrientation {
            get {
                return (string)GetValue(UDFListLayoutOrientationProperty);
            }
            set {
                SetValue(UDFListLayoutOrientationProperty, value);
            }
        }

        #endregion

        #region UDFList

        /// <summary>
        /// Property for UDFList bindable property.
        /// </summary>
        public static readonly BindableProperty UDFListProperty = BindableProperty.Create("UDFList", typeof(IEnumerable), typeof(TelnotraUDFListControl),
            defaultValue: null,
            propertyChanged: OnUDFlstpropertyChanged);

        /// <summary>
        /// Gets or sets UDFList to display
        /// </summary>
        public IList UDFList {
            // The bindable property is declared as IEnumerable, but this getter casts to IList, so
            // a bound value that is not an IList makes the getter throw.
            get {
                return (IList)GetValue(UDFListProperty);
            }
            set {
                SetValue(UDFListProperty, value);
            }
        }

        public Thickness StackPadding { get; set; }

        /// <summary>
        /// When true, an empty or null field value is shown as the localized "NA" text. Otherwise
        /// nothing is shown after the name.
        /// </summary>
        public bool IsNA { get; set; }

        public string CurrentPageStyleId { get; set; }

        /// <summary>
        /// Passed through CultureUtility.GetResxNameByValue to become the dropdown title; null is
        /// passed as an empty string.
        /// </summary>
        public string CurrentPageTitle { get; set; }

        /// <summary>
        /// A null new value returns early and keeps the old rows on screen. Any other value
        /// discards them and rebuilds everything. Each item is expected to be a UserDefinedFields.
        /// </summary>
        private static void OnUDFlstpropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            if (newValue is null) {
                return;
            }

            TelnotraUDFListControl udfControl = bindable as TelnotraUDFListControl;
            // Replacing Content, rather than clearing the old layout, drops every view built for
            // the previous list in one step.
            udfControl.Content = new StackLayout();

            var udfStackLayout = udfControl.Content as StackLayout;
            udfStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            foreach (var obj in (newValue as IEnumerable)) {
                var udffield = obj as UserDefinedFields;
                // Only the exact, case-sensitive string "Vertical" takes the grid branch.
                // "Horizontal", "vertical" or null all produce the single-line label.
                if (udfControl.UDFListLayoutOrientation != "Vertical") {
                    var label = new Label {
                        Style = (Style)Application.Current.Resources["panelDataTextLabel"],

                        //Added AutomationId for QA
                        AutomationId = "UDFListControlDetailLabel",
                        Padding = new Thickness(0)
                    };
                    // Name and value go into one label as two spans. For example, FieldName
                    // "Region" and Value "North" render as "Region: North".
                    var formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span {
                        Text = udffield.FieldName + ": ",
                        Style = (Style)Application.Current.Resources["ApproveSpan"],
                        TextColor = (Color)Application.Current.Resources["Color_CC444444"]
                    });

                    var valueSpan = new Span {
                        TextColor = (Color)Application.Current.Resources["Color_CC444444"],
                    };

                    // With IsNA false and an empty value, the label reads just "Region: ".
                    if (string.IsNullOrEmpty(udffield.Value) && udfControl.IsNA) {
                        valueSpan.Text = CultureUtility.GetResxNameByValue("NA");
                    } else {
                        valueSpan.Text = udffield.Value;
                    }
                    formattedString.Spans.Add(valueSpan);
                    label.FormattedText = formattedString;

                    udfStackLayout.Children.Add(label);
                } else {
                    // Row 0 holds the field name and row 1 holds the value, stacked with no
                    // spacing.
                    var udfLyt = new Grid {
                        RowDefinitions = new RowDefinitionCollection
                    {
                            new RowDefinition{ Height = GridLength.Auto },
                            new RowDefinition{ Height = GridLength.Auto },
                        },
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        Margin = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    //applied style to both labels
                    udfLyt.Children.Add(new Label {
                        FormattedText = udffield.FieldName,
                        Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"]
                    });

                    // Add(view, 0, 1) places the value in column 0, row 1, under the name that the
                    // previous Add left in row 0.
                    udfLyt.Children.Add(new Label {
                        Text = string.IsNullOrEmpty(udffield.Value) && udfControl.IsNA ? CultureUtility.GetResxNameByValue("NA") : udffield.Value,
                        Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"]
                    }, 0, 1);

                    udfStackLayout.Children.Add(udfLyt);
                }
            }
        }
        #endregion

        #region UDFEditList

        /// <summary>
        /// The edit list is bound here; its items are also the objects the input handlers below
        /// modify in place.
        /// </summary>
        public static readonly BindableProperty UDFEditListProperty = BindableProperty.Create("UDFEditList", typeof(IEnumerable), typeof(TelnotraUDFListControl),
            defaultValue: null,
            propertyChanged: OnUDFEditlstpropertyChanged);

        /// <summary>
        /// Gets or sets UDFList to display
        /// </summary>
        public IList UDFEditList {
            get {
                return (IList)GetValue(UDFEditListProperty);
            }
            set {
                SetValue(UDFEditListProperty, value);
            }
        }

        /// <summary>
        /// A null new value keeps the existing inputs. Otherwise a new layout is built, with one
        /// grid per field: caption in row 0, input in row 1.
        /// </summary>
        private static void OnUDFEditlstpropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            if (newValue is null) {
                return;
            }

            TelnotraUDFListControl udfControl = bindable as TelnotraUDFListControl;
            udfControl.Content = new StackLayout();
            var udfStackLayout = udfControl.Content as StackLayout;
            udfStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            udfStackLayout.Children.Clear();

            foreach (var item in newValue as IEnumerable) {
                var udfParentLayout = new Grid {
                    RowDefinitions = new RowDefinitionCollection
                    {
                            new RowDefinition{ Height = GridLength.Auto },
                            new RowDefinition{ Height = GridLength.Auto },
                        },
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var udffield = item as UserDefinedFields;
                // A field with ControlID 4 gets no caption. The switch also has no case 4, so its
                // grid is added with no children.
                if (udffield.ControlID != 4) {
                    udfParentLayout.Children.Add(new Label {
                        FormattedText = udffield.FieldName,
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        StyleId = "Label"
                    });
                }

                // IDs 1, 3, 8, 9, 10 and 11 get an input. Any other ID, apart from 4, shows only
                // its caption.
                switch (udffield.ControlID) {
                    case 1: //Textbox
                        // Value and ID are also set on the inner StandardEntry. That entry raises
                        // TextChanged, and its StyleId is the key the handler uses to find the
                        // field.
                        var entTextbox = new TelnotraEntry {
                            Text = udffield.Value,
                            EntryStyle = "entryText",
                            FrameStyle = "entryTextWrapper",
                            StyleId = udffield.ID
                        };

                        entTextbox.StandardEntry.Text = udffield.Value;
                        entTextbox.StandardEntry.StyleId = udffield.ID;

                        // Added AutomationId for QA
                        entTextbox.AutomationId = $"UDF_TEXTBOX_ENTRY_{udffield.ID}_{udffield.FieldName}";
                        // The field is looked up in UDFEditList as it is when the event fires, not
                        // in the list that was iterated. The maximum length comes from the
                        // captured udffield and defaults to 100 when unset. For example, with
                        // MaximumLength 5 and text "abcde", typing "f" gives length 6. Both the
                        // field and the entry revert to "abcde", and that reassignment raises
                        // TextChanged again, which then passes at length 5.
                        entTextbox.StandardEntry.TextChanged += (ent, val) => {
                            var entry = ent as StandardEntry;
                            var udfFields = udfControl.UDFEditList?.Cast<UserDefinedFields>();
                            // If the list was replaced and no longer holds this ID, the edit is
                            // not recorded anywhere.
                            if (udfFields == null || udfFields.Any(p => p.ID == entry.StyleId) == false) {
                                return;
                            }

                            var exceedsMaxLength = entry.Text.Length > udffield.MaximumLength.GetValueOrDefault(100);
                            udfFields.Where(p => p.ID == entry.StyleId).FirstOrDefault().Value = exceedsMaxLength ? val.OldTextValue : entry.Text;
                            entry.Text = exceedsMaxLength ? val.OldTextValue : entry.Text;
                        };

                        udfParentLayout.Children.Add(entTextbox, 0, 1);
                        break;

                    // The multi-line editor applies the same length rule and write-back as the
                    // textbox, with a fixed height of 80.
                    case 3: //TextArea
                        var txtTextArea = new TelnotraEditor {
                            Editor = { Text = udffield.Value, StyleId = udffield.ID },
                            HeightRequest = 80,

                            // Added AutomationId for QA
                            AutomationId = $"UDF_TEXTAREA_ENTRY_{udffield.ID}_{udffield.FieldName}",
                            Margin = new Thickness(0, 0, 0, 16)
                        };
                        // The handler is identical to the textbox one, except that it reads and
                        // writes the inner Editor.
                        txtTextArea.Editor.TextChanged += (ent, val) => {
                            var entry = ent as Editor;
                            var udfFields = udfControl.UDFEditList?.Cast<UserDefinedFields>();
                            if (udfFields == null || udfFields.Any(p => p.ID == entry.StyleId) == false) {
                                return;
                            }

                            var exceedsMaxLength = entry.Text.Length > udffield.MaximumLength.GetValueOrDefault(100);
                            udfFields.Where(p => p.ID == entry.StyleId).FirstOrDefault().Value = exceedsMaxLength ? val.OldTextValue : entry.Text;
                            entry.Text = exceedsMaxLength ? val.OldTextValue : entry.Text;
                        };
                        udfParentLayout.Children.Add(txtTextArea, 0, 1);
                        break;

                    // The read-only value is only displayed; nothing writes it back to the field.
                    case 9: //Show Control 
                        var lblReadOnly = new Label { StyleId = udffield.ID, IsEnabled = udffield.IsDisabled ? false : true, Text = udffield.Value, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"] };
                        udfParentLayout.Children.Add(lblReadOnly, 0, 1);
                        break;

                    // The switch starts on when Value lowercased is "yes", or when Value is
                    // exactly "true". So "True" starts off, while "YES" starts on.
                    case 8: //Check-Box to Switch
                        Switch chkSwitch = new Switch {
                            StyleId = udffield.ID,
                            IsEnabled = udffield.IsDisabled ? false : true,
                            IsToggled = udffield.Value.ToLower() == "yes" || udffield.Value == "true" ? true : false,
                            HorizontalOptions = LayoutOptions.Start,
                            Margin = new Thickness(0, 0, 0, 16)
                        };
                        // Toggling always stores "yes" or "no". A field loaded as "true" is
                        // therefore saved in yes/no form after any toggle.
                        chkSwitch.Toggled += (obj, val) => {
                            var ent = obj as Switch;
                            var udfFields = udfControl.UDFEditList?.Cast<UserDefinedFields>();
                            if (udfFields != null && udfFields.Any(p => p.ID == ent.StyleId)) {
                                udfFields.Where(p => p.ID == ent.StyleId).FirstOrDefault().Value = ent.IsToggled ? "yes" : "no";
                            }
                        };
                        udfParentLayout.Children.Add(chkSwitch, 0, 1);
                        break;

                    // A disabled dropdown becomes a plain label. An enabled one gets a UDFClass
                    // holding the field ID, its options and this control, so the selection can
                    // later be written back.
                    case 10: //DropDown
                        if (udffield.IsDisabled) {
                            var txtDisabledDD = new Label { StyleId = udffield.ID, Text = udffield.Value, Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"] };
                            udfParentLayout.Children.Add(txtDisabledDD, 0, 1);
                        } else {
                            var dropDownItem = new UDFClass(udffield.ID) {
                                TitleName = CultureUtility.GetResxNameByValue(udfControl.CurrentPageTitle == null ? "" : udfControl.CurrentPageTitle),
                            };
                            // ComboBox is overwritten for every enabled dropdown field, so after
                            // the build it refers to the last one built. UDFClass.SelectedItem
                            // re-points its StyleId at the selected field.
                            udfControl.ComboBox = new TelnotraDropDownEntry { StyleId = udffield.ID, Text = udffield.Value, Margin = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand };

                            udfParentLayout.Children.Add(udfControl.ComboBox, 0, 1);
                            dropDownItem.SelectionList = udffield.UserDefinedDropDown;
                            dropDownItem.UdfControl = udfControl;

                            // The command is copied at build time. If NavigateToCustomFieldCommand
                            // is bound after UDFEditList, the combo box keeps a null command. A
                            // tap passes the UDFClass as the parameter.
                            udfControl.ComboBox.TappedCommand = udfControl.NavigateToCustomFieldCommand;
                            udfControl.ComboBox.TappedCommandParameter = dropDownItem;
                            udfControl.ComboBox.ClearCommand = udfControl.ClearCommand;
                            udfControl.ComboBox.CommandParameter = dropDownItem;
                        }

                        break;

                    // Value is parsed with DateTime.TryParse under the current culture and
                    // redisplayed as "dd-MMM-yyyy". A null or unparseable value gives empty text.
                    case 11: //Calendar/ Date
                        TelnotraDatePicker dt = new TelnotraDatePicker { StyleId = udffield.ID, Margin = new Thickness(0, 0, 0, 16), HorizontalOptions = LayoutOptions.FillAndExpand };
                        dt.Text = DateTime.TryParse(udffield.Value, out DateTime dtt) ? dtt.Date.ToString("dd-MMM-yyyy") : string.Empty;

                        // Any property change on the date label, not only Text, copies the label's
                        // text into the field whose ID matches the picker's StyleId.
                        dt.NewDateLabel.PropertyChanged += (obj, val) => {
                            var ent = obj as NewDateLabel;
                            if (udfControl.UDFEditList != null) {
                                var udfFields = udfControl.UDFEditList.Cast<UserDefinedFields>();
                                if (udfFields.Any(p => p.ID == dt.StyleId)) {
                                    udfFields.Where(p => p.ID == dt.StyleId).FirstOrDefault().Value = ent.Text;
                                }
                            }
                        };
                        udfParentLayout.Children.Add(dt, 0, 1);
                        break;

                    default:
                        break;
                }

                // The grid is added even when no case matched, so the field still shows its
                // caption.
                udfStackLayout.Children.Add(udfParentLayout);
            }
        }

        #endregion

        public Xamarin.Forms.Command ClearCommand => new Xamarin.Forms.Command<object>(item => {
        });

        /// <summary>
        /// Holds one shared reference, reassigned per dropdown, rather than one entry per field.
        /// </summary>
        public TelnotraDropDownEntry ComboBox { get; set; }

        #region NavigateToCustomFieldCommand

        /// <summary>
        /// Property for NavigateToCustomFieldCommand bindable property.
        /// </summary>
        public static readonly BindableProperty NavigateToCustomFieldCommandProperty = BindableProperty.Create("NavigateToCustomFieldCommand", typeof(ICommand), typeof(TelnotraUDFListControl),
            defaultValue: null,
            propertyChanged: null);

        /// <summary>
        /// Gets or sets NavigateToCustomFieldCommand to display
        /// </summary>
        public ICommand NavigateToCustomFieldCommand {
            // Not read during the build itself; the enabled dropdown branch copies this command
            // into ComboBox.TappedCommand.
            get {
                return (ICommand)GetValue(NavigateToCustomFieldCommandProperty);
            }
            set {
                SetValue(NavigateToCustomFieldCommandProperty, value);
            }
        }

        #endregion


        #region NavigateToBackCommand

        /// <summary>
        /// Property for NavigateToBackCommand bindable property.
        /// </summary>
        public static readonly BindableProperty NavigateToBackCommandProperty = BindableProperty.Create("NavigateToBackCommand", typeof(ICommand), typeof(TelnotraUDFListControl),
            defaultValue: null,
            propertyChanged: null);

        /// <summary>
        /// Gets or sets NavigateToBackCommand to display
        /// </summary>
        public ICommand NavigateToBackCommand {
            // UDFClass runs this command, with a null parameter, from both its SelectedItemCommand
            // and its GoBackCommand.
            get {
                return (ICommand)GetValue(NavigateToBackCommandProperty);
            }
            set {
                SetValue(NavigateToBackCommandProperty, value);
            }
        }

        #endregion
    }
}
