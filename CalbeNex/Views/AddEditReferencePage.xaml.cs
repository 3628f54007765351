/*
 * Builds a scrollable add/edit reference form in code, with twelve auto-height grid rows. It holds
 * a required reference-type dropdown with a help icon, text entries, a relative switch, selection
 * dropdowns and a comments editor. Controls bind by path to the page's binding context, which
 * supplies captions, required flags, visibility, editability, field text and the clear and
 * selection commands. Helper methods build repeated label, entry and dropdown groups using shared
 * styles from application resources and text from TranslateExtension. The finished scroll view and
 * a footer bound to FooterButtonsContent are placed in a BaseDetailContentView.
 */
#nullable enable

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;
using IosPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class AddEditReferencePage : ContentPage
    {
        // Set by InitializeComponent below; the page has no XAML.
        private ScrollView ScrollContent;

        public AddEditReferencePage()
        {
            // Builds the whole control tree synchronously, so ScrollContent and Content are set
            // before the constructor returns.
            InitializeComponent();
        }

        /// <summary>
        /// Selection keys are passed as the tapped-command parameter of CommonSelectionCommand, so
        /// each must match the key the bound command expects for that list.
        /// </summary>
        private const int ReferenceTypeSelectionKey = 101;
        private const int YearsKnownSelectionKey = 67;
        private const int CountrySelectionKey = 50;
        private const int StateSelectionKey = 51;

        /// <summary>
        /// Rows 0 to 11 of formGrid are fixed by the index each field group passes; adding a field
        /// means adding a row definition and shifting later indices.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(IosPage.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var formGrid = new Grid { RowSpacing = 0 };
            for (var i = 0; i < 12; i++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            formGrid.SetBinding(VisualElement.IsEnabledProperty, "EnableEditMode");

            // Reference type
            var referenceTypeGroup = new Grid
            {
                Style = GetStyle("formPage_inputGroup_gridWrapper"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(referenceTypeGroup, 0);

            var referenceTypeLabel = new Label
            {
                Style = GetStyle("formPage_inputGroup_label"),
                AutomationId = "ReferenceDetailReferenceTypeLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translate("LBL_REFERENCE_TYPE") },
                        CreateRequiredMark()
                    }
                }
            };
            Grid.SetRow(referenceTypeLabel, 0);
            referenceTypeGroup.Children.Add(referenceTypeLabel);

            var referenceTypeRow = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = -10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetRow(referenceTypeRow, 1);

            var referenceTypeDropDown = new TelnotraDropDownEntry
            {
                Caption = Translate("LBL_REFERENCE_TYPE"),
                AutomationId = "ReferenceDetailReferenceTypeDropdown",
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            referenceTypeDropDown.SetBinding(TelnotraDropDownEntry.TextProperty, "ReferenceTypeName");
            referenceTypeDropDown.SetValue(TelnotraDropDownEntry.HideLabelCaptionProperty, true);
            referenceTypeDropDown.SetValue(TelnotraDropDownEntry.IsRequiredProperty, true);
            referenceTypeDropDown.SetValue(TelnotraDropDownEntry.IsClearedEnableProperty, true);
            referenceTypeDropDown.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, "ClearCommand");
            referenceTypeDropDown.SetValue(TelnotraDropDownEntry.CommandParameterProperty, "referencetype");
            referenceTypeDropDown.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, "CommonSelectionCommand");
            referenceTypeDropDown.SetValue(TelnotraDropDownEntry.TappedCommandParameterProperty, ReferenceTypeSelectionKey);
            referenceTypeRow.Children.Add(referenceTypeDropDown);

            var referenceTypeToolTip = new Image
            {
                Source = "icon_btn_input_help_regular_2x.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "ReferenceDetailReferenceTypeDropdownToolTipImage",
                HeightRequest = new OnIdiom<double> { Phone = 36, Tablet = 48 }
            };
            Grid.SetColumn(referenceTypeToolTip, 1);
            var toolTipTap = new TapGestureRecognizer();
            toolTipTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowReferenceTypeToolTipCommand");
            referenceTypeToolTip.GestureRecognizers.Add(toolTipTap);
            referenceTypeRow.Children.Add(referenceTypeToolTip);

            referenceTypeGroup.Children.Add(referenceTypeRow);
            formGrid.Children.Add(referenceTypeGroup);

            // Reference name
            var nameGroup = CreateFieldGroup(1, null, "ReferenceName.IsVisible");
            nameGroup.Children.Add(CreateFieldLabel("ReferenceDetailNameLabel", "ReferenceName"));
            nameGroup.Children.Add(CreateFieldEntry("ReferenceName.FieldValue", "ReferenceDetailNameEntry", "referencenname", "entryText"));
            formGrid.Children.Add(nameGroup);

            // Relationship
            var relationshipGroup = CreateFieldGroup(2, "Relationship.IsModify", "Relationship.IsVisible");
            relationshipGroup.Children.Add(CreateFieldLabel("ReferenceDetailRelativeLabel", "Relationship"));
            var isRelativeSwitch = new Switch
            {
                Style = GetStyle("switchColor"),
                AutomationId = "ReferenceDetailisRelativeSwitch",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 16)
            };
            Grid.SetRow(isRelativeSwitch, 1);
            isRelativeSwitch.SetBinding(Switch.IsToggledProperty, "IsRelative");
            relationshipGroup.Children.Add(isRelativeSwitch);
            formGrid.Children.Add(relationshipGroup);

            // Years known
            formGrid.Children.Add(CreateSelectionDropDown(3, "YearsKnown", "ReferenceDetailYearDropdown",
                "SelectedYearsKnown.Text", "selectedyearsknown", YearsKnownSelectionKey));

            // Phone number
            var phoneGroup = CreateFieldGroup(4, null, "PhoneNumber.IsVisible");
            phoneGroup.Children.Add(CreateFieldLabel("ReferenceDetailPhoneNumberLabel", "PhoneNumber"));
            var phoneEntry = CreateFieldEntry("PhoneNumber.FieldValue", "ReferenceDetailphonunmberEntry", "phonenumber", "entryTextPhoneValidation");
            phoneEntry.Keyboard = Keyboard.Numeric;
            phoneEntry.Behaviors.Add(new NumericValidationBehavior());
            phoneGroup.Children.Add(phoneEntry);
            formGrid.Children.Add(phoneGroup);

            // Email address
            var emailGroup = CreateFieldGroup(5, null, "EmailAddress.IsVisible");
            emailGroup.Children.Add(CreateFieldLabel("ReferenceDetailEmailAddressLabel", "EmailAddress"));
            var emailEntry = CreateFieldEntry("EmailAddress.FieldValue", "ReferenceDetailEmailaddressEntry", "emailaddress", "entryText");
            emailEntry.Keyboard = Keyboard.Email;
            emailGroup.Children.Add(emailEntry);
            formGrid.Children.Add(emailGroup);

            // Company name
            var companyGroup = CreateFieldGroup(6, "CompanyName.IsModify", "CompanyName.IsVisible");
            companyGroup.Children.Add(CreateFieldLabel("ReferenceDetailCompanyLabel", "CompanyName"));
            companyGroup.Children.Add(CreateFieldEntry("CompanyName.FieldValue", "ReferenceDetailCompanyEntry", "companyname", "entryText"));
            formGrid.Children.Add(companyGroup);

            // Zip code
            var zipGroup = CreateFieldGroup(7, "ZipCode.IsModify", "ZipCode.IsVisible");
            zipGroup.Children.Add(CreateFieldLabel("ReferenceDetailZipLabel", "ZipCode"));
            zipGroup.Children.Add(CreateFieldEntry("ZipCode.FieldValue", "ReferenceDetailZipEntry", "zipcode", "entryText"));
            formGrid.Children.Add(zipGroup);

            // City
            var cityGroup = CreateFieldGroup(8, "City.IsModify", "City.IsVisible");
            cityGroup.Children.Add(CreateFieldLabel("ReferenceDetailCityLabel", "City"));
            cityGroup.Children.Add(CreateFieldEntry("City.FieldValue", "ReferenceDetaiCityEntry", "city", "entryText"));
            formGrid.Children.Add(cityGroup);

            // Country and state
            formGrid.Children.Add(CreateSelectionDropDown(9, "Country", "ReferenceDetailCountryTelnotraDropDown",
                "SelectedCountry.CountryName", "country", CountrySelectionKey));
            formGrid.Children.Add(CreateSelectionDropDown(10, "State", "ReferenceDetailCountryTelnotraDropDown",
                "SelectedState.StateName", "state", StateSelectionKey));

            // Comments
            var commentsGroup = CreateFieldGroup(11, "Comments.IsModify", "Comments.IsVisible");
            commentsGroup.Children.Add(CreateFieldLabel("ReferenceDetailCommentLabel", "Comments"));
            var commentsEditor = new TelnotraEditor
            {
                AutomationId = "ReferenceDetailCommentsEntry",
                HeightRequest = 80,
                EditorAutomationId = "AddEditInterviewNoteEditor",
                Margin = new Thickness(0, 0, 0, 24)
            };
            Grid.SetColumnSpan(commentsEditor, 3);
            Grid.SetRow(commentsEditor, 1);
            commentsEditor.SetBinding(TelnotraEditor.TextProperty, "Comments.FieldValue");
            commentsGroup.Children.Add(commentsEditor);
            formGrid.Children.Add(commentsGroup);

            var scrollView = new ScrollView
            {
                StyleId = "ScrollContent",
                Style = GetStyle("modalPanelPage_scrollView"),
                Content = formGrid
            };
            ScrollContent = scrollView;

            var footerButtons = new ContentView();
            footerButtons.SetBinding(ContentView.ContentProperty, "FooterButtonsContent");

            Content = new BaseDetailContentView
            {
                Body = scrollView,
                FooterButtons = footerButtons
            };
        }

        private static Style GetStyle(string key)
        {
            // The indexer fails for a key missing from application resources, and the cast fails
            // if the resource is not a Style, so either error surfaces during page construction.
            return (Style)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is given a null service provider, so this only works while
            // TranslateExtension resolves text from Text alone.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Span CreateRequiredMark()
        {
            // Each call returns a new Span, so no formatted string shares a span instance with
            // another label.
            return new Span { Text = " *", TextColor = Color.Red };
        }

        /// <summary>
        /// When isModifyPath is null the group keeps only the form-wide EnableEditMode gate;
        /// otherwise the field is disabled unless both allow it.
        /// </summary>
        private static Grid CreateFieldGroup(int row, string? isModifyPath, string isVisiblePath)
        {
            var group = new Grid { Style = GetStyle("formPage_inputGroup_gridWrapper") };
            Grid.SetRow(group, row);
            // For example, the name and phone groups pass null, so they stay editable whenever
            // EnableEditMode allows, while City binds City.IsModify.
            if (isModifyPath != null)
            {
                group.SetBinding(VisualElement.IsEnabledProperty, isModifyPath);
            }
            group.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return group;
        }

        private static Label CreateFieldLabel(string automationId, string fieldName)
        {
            var label = new Label
            {
                Style = GetStyle("formPage_inputGroup_label"),
                AutomationId = automationId
            };
            // Two triggers cover IsRequired true and false; the label shows no caption until one
            // of them matches.
            label.Triggers.Add(CreateCaptionTrigger(fieldName, true));
            label.Triggers.Add(CreateCaptionTrigger(fieldName, false));
            return label;
        }

        private static DataTrigger CreateCaptionTrigger(string fieldName, bool isRequired)
        {
            var caption = new Span();
            // For fieldName "City" this binds City.Caption, so the caption text follows the view
            // model while the trigger only decides whether the red mark is appended.
            caption.SetBinding(Span.TextProperty, fieldName + ".Caption");

            var text = new FormattedString();
            text.Spans.Add(caption);
            if (isRequired)
            {
                text.Spans.Add(CreateRequiredMark());
            }

            // The value is the string "true" or "false", so the bound IsRequired is matched
            // against its string form.
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(fieldName + ".IsRequired"),
                Value = isRequired ? "true" : "false"
            };
            // Each trigger gets its own FormattedString instance, built once here and reused every
            // time the trigger matches.
            trigger.Setters.Add(new Setter { Property = Label.FormattedTextProperty, Value = text });
            return trigger;
        }

        private static TelnotraEntry CreateFieldEntry(string textPath, string automationId, string clearParameter, string entryStyle)
        {
            var entry = new TelnotraEntry { AutomationId = automationId };
            // Styles are passed as resource key names here, unlike GetStyle, which resolves the
            // Style object.
            entry.SetValue(TelnotraEntry.FrameStyleProperty, "entryTextWrapper");
            entry.SetValue(TelnotraEntry.EntryStyleProperty, entryStyle);
            // The text binding uses the framework default mode, so whether edits flow back to
            // FieldValue depends on how TelnotraEntry declares TextProperty.
            entry.SetBinding(TelnotraEntry.TextProperty, textPath);
            entry.SetBinding(TelnotraEntry.ClearCommandProperty, "ClearCommand");
            // The clear parameter is the key ClearCommand uses to tell which field to empty.
            entry.SetValue(TelnotraEntry.CommandParameterProperty, clearParameter);
            return entry;
        }

        /// <summary>
        /// Worked case: row 9 with "Country" binds caption and visibility to Country.Caption and
        /// Country.IsVisible and shows SelectedCountry.CountryName. Tapping it sends 50 to
        /// CommonSelectionCommand, and clearing it sends "country" to ClearCommand.
        /// </summary>
        private static TelnotraDropDownEntry CreateSelectionDropDown(int row, string fieldName, string automationId,
            string textPath, string clearParameter, int selectionKey)
        {
            var dropDown = new TelnotraDropDownEntry { AutomationId = automationId };
            Grid.SetRow(dropDown, row);
            dropDown.SetBinding(TelnotraDropDownEntry.CaptionProperty, fieldName + ".Caption");
            dropDown.SetBinding(TelnotraDropDownEntry.TextProperty, textPath);
            // Unlike the text fields, whose labels use data triggers, dropdowns bind IsRequired
            // straight to the control and let it draw the required state itself.
            dropDown.SetBinding(TelnotraDropDownEntry.IsRequiredProperty, fieldName + ".IsRequired");
            dropDown.SetValue(TelnotraDropDownEntry.IsClearedEnableProperty, true);
            // Visibility is bound on the dropdown itself because it is added to the form grid
            // directly, with no wrapping group.
            dropDown.SetBinding(VisualElement.IsVisibleProperty, fieldName + ".IsVisible");
            dropDown.SetBinding(TelnotraDropDownEntry.ClearCommandProperty, "ClearCommand");
            dropDown.SetValue(TelnotraDropDownEntry.CommandParameterProperty, clearParameter);
            dropDown.SetBinding(TelnotraDropDownEntry.TappedCommandProperty, "CommonSelectionCommand");
            dropDown.SetValue(TelnotraDropDownEntry.TappedCommandParameterProperty, selectionKey);
            return dropDown;
        }
    }
}
