/*
 * Builds a read-only summary form for a supplier change request entirely in code, without loading
 * any XAML. The constructor calls InitializeComponent. It registers three names in the view's name
 * scope, builds a nested tree of layout and control objects, and assigns that tree to Content
 * last. Styles and colours come from the application's resource dictionary through
 * GetStaticResource, and fixed captions come from TranslateText. Every data value, visibility flag
 * and command is a binding path resolved against whatever BindingContext this view is given or
 * inherits.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
	using Style = Xamarin.Forms.Style;

	public partial class EngSupplierChangeRequestDetailSummaryPage : ContentView
	{
		/// <summary>
		/// Holds this view itself once InitializeComponent has run; it is registered in the name
		/// scope under the same name.
		/// </summary>
		private ContentView EngSupplierChangeRequestDetailSummary;
		/// <summary>
		/// The Grid built as rootGrid, which holds the body section and fills the whole absolute
		/// layout.
		/// </summary>
		private Grid parentGrid;
		/// <summary>
		/// The StackLayout that wraps the scrolling form; it is assigned during InitializeComponent
		/// and is null before that.
		/// </summary>
		private StackLayout BodySection;

		/// <summary>
		/// Builds the entire visual tree at construction, so every resource key used below must
		/// already exist in Application.Current.Resources by then.
		/// </summary>
		public EngSupplierChangeRequestDetailSummaryPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Creates all controls, wires their bindings, and attaches the finished tree in one final
		/// assignment to Content.
		/// </summary>
		private void InitializeComponent ()
		{
			var absoluteLayout = new AbsoluteLayout ();
			var rootGrid = new Grid ();
			var bodySection = new StackLayout ();

			// Reuses an existing name scope if one is already attached, otherwise creates one.
			// This lets FindByName resolve the three names registered below.
			var nameScope = NameScope.GetNameScope (this) ?? new NameScope ();
			NameScope.SetNameScope (this, nameScope);
			nameScope.RegisterName ("EngSupplierChangeRequestDetailSummary", this);
			// StyleId is filled in only when nothing has set it yet, so a value set earlier is
			// kept. The same pattern applies to the two children below.
			if (StyleId == null)
				StyleId = "EngSupplierChangeRequestDetailSummary";
			nameScope.RegisterName ("parentGrid", rootGrid);
			if (rootGrid.StyleId == null)
				rootGrid.StyleId = "parentGrid";
			nameScope.RegisterName ("BodySection", bodySection);
			if (bodySection.StyleId == null)
				bodySection.StyleId = "BodySection";
			// The fields are assigned only after registration, so each field and its registered
			// name refer to the same instance.
			EngSupplierChangeRequestDetailSummary = this;
			parentGrid = rootGrid;
			BodySection = bodySection;

			// Both settings are stored on this view through SetValue, like any bindable property.
			SetValue (Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			SetValue (NavigationPage.HasNavigationBarProperty, false);
			absoluteLayout.IsClippedToBounds = true;

			// The resource lookups cast their results directly. A key whose value has a different
			// type throws InvalidCastException at construction.
			rootGrid.Style = (Style)GetStaticResource ("modalPanelPage_hasFooterButtons_grid");
			// Proportional bounds of (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the grid cover
			// the full width and height of the absolute layout.
			AbsoluteLayout.SetLayoutBounds (rootGrid, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (rootGrid, AbsoluteLayoutFlags.All);
			rootGrid.BackgroundColor = (Color)GetStaticResource ("Color_FFFFFF");

			bodySection.BackgroundColor = Color.White;
			bodySection.Style = (Style)GetStaticResource ("screenBodyLayout");

			var contentSection = new ContentView ();
			var scrollView = new ScrollView ();
			scrollView.Style = (Style)GetStaticResource ("modalPanelPage_scrollView");
			// Places the scroll view in row 1 of rootGrid; the body section it ends up in is
			// itself added to rootGrid without a row.
			Grid.SetRow (scrollView, 1);

			var formContentStackLayout = new StackLayout ();
			var formParentGrid = new Grid ();
			// Zero row spacing combined with Auto rows means rows that hold no child take no
			// height. Skipped indices such as 7 and 11 to 23 therefore leave no visible gap.
			formParentGrid.RowSpacing = 0;
			formParentGrid.VerticalOptions = LayoutOptions.FillAndExpand;
			// Defines 28 Auto rows, indices 0 to 27. Each field below picks its slot with
			// Grid.SetRow.
			for (int i = 0; i < 28; i++)
				formParentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			// Engagement ID
			var labelEngagementId = new SmartContentPageLabel ();
			// The caption is a fixed translated string, while the text is bound to EngagementID.
			// Children added without SetRow land in row 0.
			labelEngagementId.Caption = TranslateText (new TranslateExtension { Text = "ID" });
			labelEngagementId.SetBinding (SmartContentPageLabel.TextProperty, "EngagementID");
			labelEngagementId.AutomationId = "ContactServiceCenterLabel";
			labelEngagementId.Margin = new Thickness (8, 0, 0, 0);
			formParentGrid.Children.Add (labelEngagementId);

			// Engagement name
			var labelEngagementName = new WELNEVIKLabel ();
			Grid.SetRow (labelEngagementName, 1);
			labelEngagementName.SetBinding (WELNEVIKLabel.WELNEVIKDataProperty, "EngagementName");
			labelEngagementName.AutomationId = "ModifyEngagementEngagmentNameWELNEVIKLabel";
			// PageType is given as a plain string here and as "Filter" on the approval label
			// further down; each label instance gets its own value.
			labelEngagementName.PageType = "Detail";
			labelEngagementName.Margin = new Thickness (8, 0, 0, 0);
			formParentGrid.Children.Add (labelEngagementName);

			var formSectionHeaderDivider = new BoxView ();
			Grid.SetRow (formSectionHeaderDivider, 2);
			formSectionHeaderDivider.Style = (Style)GetStaticResource ("horizontalRule");
			// The divider and the negotiation switch group share the UseChangeRequestNegotiation
			// path, so they appear and disappear together. The attention frame uses its own
			// IsNegotiationMsgDisplay flag instead.
			formSectionHeaderDivider.SetBinding (VisualElement.IsVisibleProperty, "EngagementModifyRequestDetails.UseChangeRequestNegotiation");
			formParentGrid.Children.Add (formSectionHeaderDivider);

			// Negotiation attention message
			var messageAlert_attentionFrame = new Frame ();
			messageAlert_attentionFrame.Style = (Style)GetStaticResource ("messageAlert_attentionFrame");
			messageAlert_attentionFrame.SetBinding (VisualElement.IsVisibleProperty, "IsNegotiationMsgDisplay");
			Grid.SetRow (messageAlert_attentionFrame, 3);
			var messageAlert_attentionText = new Label ();
			messageAlert_attentionText.Style = (Style)GetStaticResource ("messageAlert_attentionText");
			// With Html text type, markup inside the translated message is rendered rather than
			// shown literally.
			messageAlert_attentionText.TextType = TextType.Html;
			messageAlert_attentionText.Text = TranslateText (new TranslateExtension { Text = "CHANGE_REQUEST_NEGOTIATION_ATTENTION_MESSAGE" });
			messageAlert_attentionText.AutomationId = "ModifyEngagementEngagmentNegotiationAlertLabel";
			messageAlert_attentionFrame.Content = messageAlert_attentionText;
			formParentGrid.Children.Add (messageAlert_attentionFrame);

			// Negotiation workflow switch
			var switchInformation = new Grid ();
			Grid.SetRow (switchInformation, 4);
			switchInformation.Style = (Style)GetStaticResource ("formPage_inputGroup_gridWrapper");
			switchInformation.SetBinding (VisualElement.IsVisibleProperty, "EngagementModifyRequestDetails.UseChangeRequestNegotiation");
			var labelNegotiationWorkflow = new Label ();
			labelNegotiationWorkflow.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			labelNegotiationWorkflow.Text = TranslateText (new TranslateExtension { Text = "Negotiation_WorkFlow" });
			switchInformation.Children.Add (labelNegotiationWorkflow);
			var switchWrapperNegotiation = new Frame ();
			Grid.SetRow (switchWrapperNegotiation, 1);
			switchWrapperNegotiation.Style = (Style)GetStaticResource ("switchWrapperLogin");
			switchWrapperNegotiation.Margin = new Thickness (0, 0, 0, 16);
			var switchNegotiationWorkflow = new Switch ();
			// Switch.IsToggled binds two-way by default, so toggling writes back to
			// IsToggleNegotiationWorkflow. IsNegotiationEnabled separately controls whether the
			// user can toggle at all.
			switchNegotiationWorkflow.SetBinding (Switch.IsToggledProperty, "IsToggleNegotiationWorkflow");
			switchNegotiationWorkflow.SetBinding (VisualElement.IsEnabledProperty, "IsNegotiationEnabled");
			switchNegotiationWorkflow.Style = (Style)GetStaticResource ("switchColor");
			switchNegotiationWorkflow.HorizontalOptions = LayoutOptions.Start;
			switchWrapperNegotiation.Content = switchNegotiationWorkflow;
			switchInformation.Children.Add (switchWrapperNegotiation);
			formParentGrid.Children.Add (switchInformation);

			var priceListDivider = new BoxView ();
			Grid.SetRow (priceListDivider, 5);
			priceListDivider.Style = (Style)GetStaticResource ("horizontalRule");
			formParentGrid.Children.Add (priceListDivider);

			// Price list
			var dropDownPriceList = new TelnotraDropDownEntry ();
			Grid.SetRow (dropDownPriceList, 6);
			dropDownPriceList.AutomationId = "ModifyEngagementPriceListDropDown";
			dropDownPriceList.SetBinding (TelnotraDropDownEntry.TextProperty, "Price");
			dropDownPriceList.Caption = TranslateText (new TranslateExtension { Text = "HDR_PRICE_LIST" });
			dropDownPriceList.SetBinding (VisualElement.IsVisibleProperty, "IsPriceVisible");
			dropDownPriceList.SetBinding (TelnotraDropDownEntry.TappedCommandProperty, "ShowPriceListPopupCommand");
			dropDownPriceList.SetBinding (TelnotraDropDownEntry.ClearCommandProperty, "ClearCommand");
			// A literal "." is passed as the command parameter through SetValue, not as a binding
			// path. The two other controls sharing ClearCommand pass "additionalfund" and
			// "approvalmanager", and this parameter is what distinguishes the three callers.
			dropDownPriceList.SetValue (TelnotraDropDownEntry.CommandParameterProperty, ".");
			formParentGrid.Children.Add (dropDownPriceList);

			// End date
			var endDateStackLayout = new StackLayout ();
			Grid.SetRow (endDateStackLayout, 8);
			endDateStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			var endDateGrid = new Grid ();
			endDateGrid.Style = (Style)GetStaticResource ("formPage_inputGroup_gridWrapper");
			// The wrapper grid and the date picker inside it are both bound to
			// EndDateWelnevik.IsVisible, so either one hides the field when the flag is false.
			endDateGrid.SetBinding (VisualElement.IsVisibleProperty, "EndDateWelnevik.IsVisible");
			var labelEndDate = new Label ();
			labelEndDate.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			Grid.SetColumnSpan (labelEndDate, 2);
			labelEndDate.AutomationId = "ModifyEngagementEndDateDatePicker";
			var endDateFormattedText = new FormattedString ();
			var endDateCaptionSpan = new Span ();
			// The caption comes from the bound EndDateWelnevik object. A second fixed span appends
			// " *" in the Color_BB2C07 resource colour to mark the field as required.
			endDateCaptionSpan.SetBinding (Span.TextProperty, "EndDateWelnevik.Caption");
			endDateFormattedText.Spans.Add (endDateCaptionSpan);
			endDateFormattedText.Spans.Add (new Span {
				Text = " *",
				TextColor = (Color)GetStaticResource ("Color_BB2C07"),
			});
			labelEndDate.FormattedText = endDateFormattedText;
			endDateGrid.Children.Add (labelEndDate);
			var datePickerEndDate = new TelnotraDatePicker ();
			Grid.SetRow (datePickerEndDate, 1);
			datePickerEndDate.SetBinding (TelnotraDatePicker.TextProperty, "EndDateWelnevik.FieldValue");
			Grid.SetColumnSpan (datePickerEndDate, 2);
			datePickerEndDate.Style = (Style)GetStaticResource ("FilterPageReadOnlyaEntry");
			datePickerEndDate.SetBinding (VisualElement.IsVisibleProperty, "EndDateWelnevik.IsVisible");
			datePickerEndDate.HorizontalOptions = LayoutOptions.FillAndExpand;
			datePickerEndDate.AutomationId = "ModifyEngagementStartDateDatePicker";
			endDateGrid.Children.Add (datePickerEndDate);
			endDateStackLayout.Children.Add (endDateGrid);
			formParentGrid.Children.Add (endDateStackLayout);

			// Additional funds requested
			var labelAdditionalFundsRequested = new Label ();
			Grid.SetRow (labelAdditionalFundsRequested, 9);
			// Assigning a string to FormattedText works through FormattedString's implicit
			// conversion from string, producing a single unstyled span.
			labelAdditionalFundsRequested.FormattedText = TranslateText (new TranslateExtension { Text = "Additional_Funds_Requested" });
			labelAdditionalFundsRequested.AutomationId = "ModifyEngagementAdditionalFundRequestedLabel";
			labelAdditionalFundsRequested.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			formParentGrid.Children.Add (labelAdditionalFundsRequested);

			var entryAdditionalFunds = new TelnotraEntry ();
			Grid.SetRow (entryAdditionalFunds, 10);
			entryAdditionalFunds.SetBinding (TelnotraEntry.TextProperty, "AdditionalFundRequested");
			// EntryStyleProperty receives the key string "entryText" rather than a Style object;
			// the control decides how to use it.
			entryAdditionalFunds.SetValue (TelnotraEntry.EntryStyleProperty, "entryText");
			// Caps the entered funds text at 14 characters.
			entryAdditionalFunds.SetValue (TelnotraEntry.MaxLengthProperty, 14);
			entryAdditionalFunds.SetBinding (TelnotraEntry.ClearCommandProperty, "ClearCommand");
			entryAdditionalFunds.SetValue (TelnotraEntry.CommandParameterProperty, "additionalfund");
			entryAdditionalFunds.AutomationId = "ModifyEngagementAdditionalFundRequestedEntry";
			formParentGrid.Children.Add (entryAdditionalFunds);

			// Justification section header
			var formSectionHeader = new Grid ();
			formSectionHeader.Style = (Style)GetStaticResource ("formPage_sectionHeaderWrapper");
			// The section header jumps to row 24. Its two dividers and label take their column
			// layout from the formPage_sectionHeaderWrapper style, and only the second divider is
			// placed explicitly, in column 2.
			Grid.SetRow (formSectionHeader, 24);
			var formSectionHeaderDividerJustification = new BoxView ();
			formSectionHeaderDividerJustification.Style = (Style)GetStaticResource ("formPage_sectionHeaderDivider");
			formSectionHeader.Children.Add (formSectionHeaderDividerJustification);
			var labelJustification = new Label ();
			labelJustification.Style = (Style)GetStaticResource ("formPage_sectionHeaderLabel");
			labelJustification.Text = TranslateText (new TranslateExtension { Text = "Justification" });
			formSectionHeader.Children.Add (labelJustification);
			var formSectionHeaderDividerJustification2 = new BoxView ();
			Grid.SetColumn (formSectionHeaderDividerJustification2, 2);
			formSectionHeaderDividerJustification2.Style = (Style)GetStaticResource ("formPage_sectionHeaderDivider");
			formSectionHeader.Children.Add (formSectionHeaderDividerJustification2);
			formParentGrid.Children.Add (formSectionHeader);

			// Justification editor
			var justificationStackLayout = new StackLayout ();
			Grid.SetRow (justificationStackLayout, 25);
			justificationStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			var switchInformationJustification = new Grid ();
			switchInformationJustification.Style = (Style)GetStaticResource ("formPage_inputGroup_gridWrapper");
			var labelSwitchJustification = new Label ();
			labelSwitchJustification.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			Grid.SetColumnSpan (labelSwitchJustification, 2);
			labelSwitchJustification.AutomationId = "ModifyEngagementJustificationForChangeEditor";
			var justificationFormattedText = new FormattedString ();
			// This caption is fixed translated text plus the same required marker used for the end
			// date, unlike the end date's bound caption.
			justificationFormattedText.Spans.Add (new Span {
				Text = TranslateText (new TranslateExtension { Text = "Justification" }),
			});
			justificationFormattedText.Spans.Add (new Span {
				Text = " *",
				TextColor = (Color)GetStaticResource ("Color_BB2C07"),
			});
			labelSwitchJustification.FormattedText = justificationFormattedText;
			switchInformationJustification.Children.Add (labelSwitchJustification);
			var editorJustification = new TelnotraEditor ();
			Grid.SetRow (editorJustification, 1);
			Grid.SetColumnSpan (editorJustification, 2);
			editorJustification.SetBinding (TelnotraEditor.TextProperty, "JustificationForChange");
			editorJustification.HorizontalOptions = LayoutOptions.FillAndExpand;
			editorJustification.AutomationId = "ModifyEngagementJustificationForChangeEditor";
			switchInformationJustification.Children.Add (editorJustification);
			justificationStackLayout.Children.Add (switchInformationJustification);
			formParentGrid.Children.Add (justificationStackLayout);

			// Justification length counter
			var formLabelCounter = new Label ();
			Grid.SetRow (formLabelCounter, 26);
			formLabelCounter.AutomationId = "ModifyEngagementJustificationLengthCounterLabel";
			formLabelCounter.HorizontalOptions = LayoutOptions.EndAndExpand;
			formLabelCounter.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			formLabelCounter.LineBreakMode = LineBreakMode.TailTruncation;
			var counterFormattedText = new FormattedString ();
			var counterLengthSpan = new Span ();
			// The counter reads as the bound JustificationForChangeLength value, a space, then the
			// translated suffix text. The length value itself comes from the binding context and
			// is not calculated here.
			counterLengthSpan.SetBinding (Span.TextProperty, "JustificationForChangeLength");
			counterLengthSpan.TextColor = (Color)GetStaticResource ("Color_444444");
			counterLengthSpan.FontSize = 14;
			counterLengthSpan.FontFamily = "FontMedium";
			counterFormattedText.Spans.Add (counterLengthSpan);
			counterFormattedText.Spans.Add (new Span { Text = " " });
			counterFormattedText.Spans.Add (new Span {
				Text = TranslateText (new TranslateExtension { Text = "Justification_Length_Counter", IsTitle = false }),
			});
			formLabelCounter.FormattedText = counterFormattedText;
			formParentGrid.Children.Add (formLabelCounter);

			// Approval manager captions
			var labelCounter = new Grid ();
			// The caption grid and the WELNEVIKLabel below are both placed in row 27, so they are
			// layered in the same cell.
			Grid.SetRow (labelCounter, 27);
			labelCounter.Margin = new Thickness (0);
			labelCounter.RowSpacing = 0;
			labelCounter.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			labelCounter.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			// The whole caption block follows AdditionalApproverNameWELNEVIK.IsVisible. Inside it,
			// the two labels choose between the required and optional caption.
			labelCounter.SetBinding (VisualElement.IsVisibleProperty, "AdditionalApproverNameWELNEVIK.IsVisible");
			var labelApprovalManagerCaption = new Label ();
			labelApprovalManagerCaption.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			labelApprovalManagerCaption.AutomationId = "ModifyEngagementApprovalManagerCaptionLabel";
			// Shown when the approver is required: bound caption, a space, then the asterisk
			// marker.
			labelApprovalManagerCaption.SetBinding (VisualElement.IsVisibleProperty, "AdditionalApproverNameWELNEVIK.IsRequired");
			var approvalManagerFormattedText = new FormattedString ();
			var approvalManagerCaptionSpan = new Span ();
			approvalManagerCaptionSpan.SetBinding (Span.TextProperty, "AdditionalApproverNameWELNEVIK.Caption");
			approvalManagerFormattedText.Spans.Add (approvalManagerCaptionSpan);
			approvalManagerFormattedText.Spans.Add (new Span { Text = " " });
			approvalManagerFormattedText.Spans.Add (new Span {
				Text = "*",
				TextColor = (Color)GetStaticResource ("Color_BB2C07"),
			});
			labelApprovalManagerCaption.FormattedText = approvalManagerFormattedText;
			// Neither caption label sets a row, so both sit in row 0 of this grid and overlap.
			// Their separate visibility bindings decide which one is seen.
			labelCounter.Children.Add (labelApprovalManagerCaption);
			var labelApprovalManagerRequiredCaption = new Label ();
			labelApprovalManagerRequiredCaption.Style = (Style)GetStaticResource ("formPage_inputGroup_label");
			labelApprovalManagerRequiredCaption.AutomationId = "ModifyEngagementApprovalManagerCaption";
			// The optional caption carries the same bound text without the asterisk, and its
			// visibility comes from a separate AdditionalApproverNameNotRequired path.
			labelApprovalManagerRequiredCaption.SetBinding (VisualElement.IsVisibleProperty, "AdditionalApproverNameNotRequired");
			var approvalManagerOptionalFormattedText = new FormattedString ();
			var approvalManagerOptionalCaptionSpan = new Span ();
			approvalManagerOptionalCaptionSpan.SetBinding (Span.TextProperty, "AdditionalApproverNameWELNEVIK.Caption");
			approvalManagerOptionalFormattedText.Spans.Add (approvalManagerOptionalCaptionSpan);
			labelApprovalManagerRequiredCaption.FormattedText = approvalManagerOptionalFormattedText;
			labelCounter.Children.Add (labelApprovalManagerRequiredCaption);
			formParentGrid.Children.Add (labelCounter);

			var entrySwitchInformationJustification = new WELNEVIKLabel ();
			Grid.SetRow (entrySwitchInformationJustification, 27);
			entrySwitchInformationJustification.SetBinding (WELNEVIKLabel.WELNEVIKDataProperty, "AdditionalApproverNameWELNEVIK");
			entrySwitchInformationJustification.AutomationId = "ModifyEngagementApprovalManagerEntry";
			// This label receives the whole AdditionalApproverNameWELNEVIK object through
			// WELNEVIKDataProperty. The flags set here and below are plain values, not bindings.
			entrySwitchInformationJustification.OnlyLabelRequired = true;
			entrySwitchInformationJustification.IsLabelCompulsory = true;
			entrySwitchInformationJustification.PageType = "Filter";
			formParentGrid.Children.Add (entrySwitchInformationJustification);

			// Approval manager picker
			var switchWrapperApprovalRequired = new Grid ();
			// A negative column spacing pulls the help-image column 5 units toward the entry,
			// tightening the gap between them.
			switchWrapperApprovalRequired.ColumnSpacing = -5;
			Grid.SetRow (switchWrapperApprovalRequired, 28);
			switchWrapperApprovalRequired.HorizontalOptions = LayoutOptions.FillAndExpand;
			switchWrapperApprovalRequired.SetBinding (VisualElement.IsVisibleProperty, "AdditionalApproverNameWELNEVIK.IsVisible");
			switchWrapperApprovalRequired.Margin = new Thickness (0, 0, 0, 24);
			switchWrapperApprovalRequired.ColumnDefinitions.Add (new ColumnDefinition {
				Width = GridLength.Star,
			});
			// The help column is a fixed 48 units wide on tablets and 36 on phones, and the star
			// column gives the remaining width to the entry.
			switchWrapperApprovalRequired.ColumnDefinitions.Add (new ColumnDefinition {
				Width = new OnIdiom<GridLength> {
					Tablet = new GridLength (48),
					Phone = new GridLength (36),
				},
			});
			var entryApprovalManagerInformationRequired = new TelnotraDropDownEntry ();
			Grid.SetColumn (entryApprovalManagerInformationRequired, 0);
			// The entry spans two rows although this grid defines none explicitly.
			Grid.SetRowSpan (entryApprovalManagerInformationRequired, 2);
			entryApprovalManagerInformationRequired.HorizontalOptions = LayoutOptions.FillAndExpand;
			entryApprovalManagerInformationRequired.AutomationId = "ModifyEngagementApprovalManagerEntry";
			entryApprovalManagerInformationRequired.SetBinding (TelnotraDropDownEntry.TextProperty, "AdditionalApproverName");
			// The entry's own caption is hidden because the row 27 labels above already show the
			// approver caption.
			entryApprovalManagerInformationRequired.SetValue (TelnotraDropDownEntry.HideLabelCaptionProperty, true);
			entryApprovalManagerInformationRequired.SetBinding (TelnotraDropDownEntry.TappedCommandProperty, "SelectAdditionalApprovalManagerCommand");
			entryApprovalManagerInformationRequired.SetBinding (TelnotraDropDownEntry.ClearCommandProperty, "ClearCommand");
			entryApprovalManagerInformationRequired.SetValue (TelnotraDropDownEntry.CommandParameterProperty, "approvalmanager");
			switchWrapperApprovalRequired.Children.Add (entryApprovalManagerInformationRequired);
			var imageApprovalManagerInformationRequired = new Image ();
			imageApprovalManagerInformationRequired.Style = (Style)GetStaticResource ("imageHelpButton");
			imageApprovalManagerInformationRequired.AutomationId = "ModifyEngagementApprovalManagerImage";
			Grid.SetColumn (imageApprovalManagerInformationRequired, 1);
			// Tapping the help image runs ShowAdditionalApproversPopupCommand from the binding
			// context. The image has no command of its own.
			var approversHelpTap = new TapGestureRecognizer ();
			approversHelpTap.SetBinding (TapGestureRecognizer.CommandProperty, "ShowAdditionalApproversPopupCommand");
			imageApprovalManagerInformationRequired.GestureRecognizers.Add (approversHelpTap);
			switchWrapperApprovalRequired.Children.Add (imageApprovalManagerInformationRequired);
			formParentGrid.Children.Add (switchWrapperApprovalRequired);

			// The tree is assembled from the innermost layout outward. Setting Content last
			// attaches the finished hierarchy to this view in one step.
			formContentStackLayout.Children.Add (formParentGrid);
			scrollView.Content = formContentStackLayout;
			contentSection.Content = scrollView;
			bodySection.Children.Add (contentSection);
			rootGrid.Children.Add (bodySection);
			absoluteLayout.Children.Add (rootGrid);
			Content = absoluteLayout;
		}

		/// <summary>
		/// Reads the key from the application-level resource dictionary. This needs
		/// Application.Current to be set, and a missing key throws from the ResourceDictionary
		/// indexer rather than returning null.
		/// </summary>
		private static object GetStaticResource (string key)
		{
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Calls ProvideValue directly with a null service provider, so the translation extension
		/// must not depend on one. The cast throws if ProvideValue returns a non-string value,
		/// while a null result passes through as null.
		/// </summary>
		private static string TranslateText (TranslateExtension extension)
		{
			return (string)((IMarkupExtension)extension).ProvideValue (null);
		}
	}
}
