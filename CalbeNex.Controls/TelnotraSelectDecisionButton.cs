/*
 * Builds a footer-style button row in code: a decision frame with an icon and caption, and
 * optionally a detail frame with an arrow and label beside it. Tapping a frame runs its bound
 * command with its bound parameter. SelectedImage restyles the decision frame per
 * ApprovalActionType, CustomLableTitle overrides its caption, and the two automation-id properties
 * push ids onto the frames. LoadControls builds the tree and fills the private control fields,
 * which the property callbacks then write to, so those callbacks depend on the tree existing
 * first. Turning ShowDetailSection off rebuilds the tree without the detail frame.
 */
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame = Xamarin.Forms.Frame;

namespace CalbeNex.Controls
{
    public class TelnotraSelectDecisionButton : Grid
    {
        /// <summary>
        /// Defaults to true. The callback acts only when the value becomes false: it removes every
        /// child and rebuilds through LoadControls, which then stretches the decision frame over
        /// both columns and skips the detail frame. A change back to true runs no rebuild, so the
        /// current children stay as they are.
        /// </summary>
        public static readonly BindableProperty ShowDetailSectionProperty =
       BindableProperty.Create(nameof(ShowDetailSection), typeof(bool), typeof(TelnotraSelectDecisionButton), true, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
       {
           var telnotraSelectDecisionButton = bindable as TelnotraSelectDecisionButton;

           // Reads the property rather than newValue; by the time the callback runs, the property
           // already holds the new value.
           if (!telnotraSelectDecisionButton.ShowDetailSection)
           {
               // The rebuild creates a new label, icon and decision frame, so a caption from
               // CustomLableTitle or a look from SelectedImage applied earlier is not carried
               // over; set ShowDetailSection before those properties.
               telnotraSelectDecisionButton.Children.Clear();
               telnotraSelectDecisionButton.LoadControls();
           }
       });

        /// <summary>
        /// A null title is ignored and the label keeps its current caption. Any later SelectedImage
        /// change overwrites the caption set here, because every branch of ChangingImage assigns
        /// the label text.
        /// </summary>
        public static readonly BindableProperty CustomLableTitleProperty =
        BindableProperty.Create(propertyName: nameof(CustomLableTitle),
         returnType: typeof(string), declaringType: typeof(TelnotraSelectDecisionButton),
         defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
         {
             var control = bindable as TelnotraSelectDecisionButton;
             if (control != null && control.CustomLableTitle != null)
             {
                 control.lblSelectDecision.Text = control.CustomLableTitle;
             }
         });

        /// <summary>
        /// Every change runs ChangingImage, which restyles the frame, icon and caption together;
        /// assigning the same value again raises no change and so no restyle.
        /// </summary>
        public static readonly BindableProperty SelectedImageProperty =
        BindableProperty.Create(nameof(SelectedImage), typeof(ApprovalActionType), typeof(TelnotraSelectDecisionButton), null, BindingMode.TwoWay, null, ChangingImage);

        /// <summary>
        /// Runs when the decision frame is tapped; the tap handler in LoadControls does nothing
        /// while this is null.
        /// </summary>
        public static readonly BindableProperty SelectDecisionCommandProperty =
          BindableProperty.Create(nameof(SelectDecisionCommand), typeof(ICommand), typeof(TelnotraSelectDecisionButton), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectDecisionCommandParameterProperty =
          BindableProperty.Create(nameof(SelectDecisionCommandParameter), typeof(object), typeof(TelnotraSelectDecisionButton), null, BindingMode.TwoWay);

        /// <summary>
        /// Applied only when the detail frame exists and the id is non-empty; a null or empty id
        /// leaves the previous one. LoadControls gives the detail frame no id of its own, so this
        /// callback is the only place it is set.
        /// </summary>
        public static readonly BindableProperty DetailButtonAutomationIdProperty =
            BindableProperty.Create(
            propertyName: nameof(DetailButtonAutomationId),
            returnType: typeof(string),
            declaringType: typeof(TelnotraSelectDecisionButton),
            defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as TelnotraSelectDecisionButton;
                if (control != null && control.frmDetailSection != null && !string.IsNullOrEmpty(control.DetailButtonAutomationId))
                {
                    control.frmDetailSection.AutomationId = control.DetailButtonAutomationId;
                }
            });

        /// <summary>
        /// Unlike the detail id, this does not test the frame for null; it relies on both
        /// constructors having built the decision frame before any property is assigned. A null or
        /// empty id is ignored.
        /// </summary>
        public static readonly BindableProperty DecisionButtonAutomationIdProperty =
        BindableProperty.Create(
            propertyName: nameof(DecisionButtonAutomationId),
            returnType: typeof(string),
            declaringType: typeof(TelnotraSelectDecisionButton),
            defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as TelnotraSelectDecisionButton;
                if (control != null && !string.IsNullOrEmpty(control.DecisionButtonAutomationId))
                {
                    control.frmSelectDecision.AutomationId = control.DecisionButtonAutomationId;
                }
            });

        /// <summary>
        /// Runs when the detail frame is tapped, and that frame exists only if the tree was built
        /// with ShowDetailSection true.
        /// </summary>
        public static readonly BindableProperty DetailCommandProperty =
          BindableProperty.Create(nameof(DetailCommand), typeof(ICommand), typeof(TelnotraSelectDecisionButton), null, BindingMode.TwoWay);

        public static readonly BindableProperty DetailCommandParameterProperty =
            BindableProperty.Create(nameof(DetailCommandParameter), typeof(object), typeof(TelnotraSelectDecisionButton), null, BindingMode.TwoWay);

        /// <summary>
        /// Created by LoadControls and replaced on each rebuild; the property callbacks write to
        /// whichever instances are current.
        /// </summary>
        private Label lblSelectDecision;
        private Image imageIcon;
        private Label lblDetail;

        private Frame frmSelectDecision;
        /// <summary>
        /// Stays null when the first build runs without the detail section.
        /// </summary>
        private Frame frmDetailSection;

        /// <summary>
        /// Used when no argument is given; ShowDetailSection keeps its default true, so the full
        /// layout including the detail frame is built.
        /// </summary>
        public TelnotraSelectDecisionButton()
        {
            LoadControls();
        }

        public TelnotraSelectDecisionButton(bool showDetailSection = true)
        {
            // Passing false changes the value from its default true, and the ShowDetailSection
            // callback then builds the layout; passing true raises no change. That is why
            // LoadControls is called here only for true, so the tree is built exactly once either
            // way.
            ShowDetailSection = showDetailSection;
            if (showDetailSection)
            {
                LoadControls();
            }
        }

        public bool ShowDetailSection
        {
            get { return (bool)GetValue(ShowDetailSectionProperty); }
            set { SetValue(ShowDetailSectionProperty, value); }
        }

        public string CustomLableTitle
        {
            get { return (string)GetValue(CustomLableTitleProperty); }
            set { SetValue(CustomLableTitleProperty, value); }
        }

        public ApprovalActionType SelectedImage
        {
            get { return (ApprovalActionType)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        public ICommand SelectDecisionCommand
        {
            get { return (ICommand)GetValue(SelectDecisionCommandProperty); }
            set { SetValue(SelectDecisionCommandProperty, value); }
        }

        public object SelectDecisionCommandParameter
        {
            get { return GetValue(SelectDecisionCommandParameterProperty); }
            set { SetValue(SelectDecisionCommandParameterProperty, value); }
        }

        public string DetailButtonAutomationId
        {
            get { return (string)GetValue(DetailButtonAutomationIdProperty); }
            set { SetValue(DetailButtonAutomationIdProperty, value); }
        }
        public string DecisionButtonAutomationId
        {
            get { return (string)GetValue(DecisionButtonAutomationIdProperty); }
            set { SetValue(DecisionButtonAutomationIdProperty, value); }
        }

        public ICommand DetailCommand
        {
            get { return (ICommand)GetValue(DetailCommandProperty); }
            set { SetValue(DetailCommandProperty, value); }
        }

        public object DetailCommandParameter
        {
            get { return GetValue(DetailCommandParameterProperty); }
            set { SetValue(DetailCommandParameterProperty, value); }
        }

        /// <summary>
        /// Builds the whole visual tree into this grid and reassigns the private control fields. It
        /// reads ShowDetailSection and DecisionButtonAutomationId at build time, so their values at
        /// that moment shape the result; each style lookup needs its key present in
        /// Application.Current.Resources.
        /// </summary>
        private void LoadControls()
        {
            // The divider goes in first at row 0, column 0, so the decision frame added later to
            // the same cell draws over it.
            StackLayout modelHeaderDividerStackLayout = new StackLayout();
            modelHeaderDividerStackLayout.Children.Add(new ModelHeaderDivider());
            Children.Add(modelHeaderDividerStackLayout);

            // Styles this grid itself rather than a child, and is applied again on every rebuild.
            Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter"];

            // The grey background is the same idle colour that ChangingImage restores for
            // SelectWithDot and unknown values.
            frmSelectDecision = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonFrame"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex("#7B7B7B"),
                CornerRadius = 18,
                // A rebuild keeps the id already given to the decision button.
                AutomationId = DecisionButtonAutomationId
            };
            // The Auto column takes only the icon's width and the star column gives the caption
            // the rest.
            Grid grid = new Grid
            {
                ColumnDefinitions =
                                {
                                        new ColumnDefinition { Width = GridLength.Auto },
                                        new ColumnDefinition { Width = GridLength.Star }
                                    },
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Starts with no source; ChangingImage sets one once a decision with an icon is
            // chosen.
            imageIcon = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };

            Grid.SetRow(imageIcon, 0);
            Grid.SetColumn(imageIcon, 0);

            grid.Children.Add(imageIcon);

            lblSelectDecision = new Label
            {
                Style = (Style)Application.Current.Resources["panelData_labelSelect_default"],
                Text = CultureUtility.GetResxNameByValue("Select_Decision")
            };
            // The fixed id is used only when the label's style did not already supply one.
            if (string.IsNullOrEmpty(lblSelectDecision.AutomationId))
            {
                lblSelectDecision.AutomationId = "SelectDecision";

            }
            Grid.SetColumn(lblSelectDecision, 1);

            grid.Children.Add(lblSelectDecision);

            // The command is checked with CanExecute(null) and then executed with
            // SelectDecisionCommandParameter; with no command bound the tap does nothing.
            var selectDecisionTap = new TapGestureRecognizer();
            selectDecisionTap.Tapped += (ea, sa) =>
            {
                if (SelectDecisionCommand != null && SelectDecisionCommand.CanExecute(null))
                {
                    SelectDecisionCommand.Execute(SelectDecisionCommandParameter);
                }
            };
            frmSelectDecision.GestureRecognizers.Add(selectDecisionTap);

            frmSelectDecision.Content = grid;
            // The decision frame takes column 0; without a detail frame it spans two columns so it
            // fills the row alone.
            Grid.SetColumn(frmSelectDecision, 0);
            Grid.SetRow(frmSelectDecision, 0);
            if (!ShowDetailSection)
            {
                Grid.SetColumnSpan(frmSelectDecision, 2);
            }
            Children.Add(frmSelectDecision);

            // Everything below runs only with the detail section on; otherwise frmDetailSection
            // and lblDetail keep whatever they held before, null on a first build.
            if (ShowDetailSection)
            {
                frmDetailSection = new Frame
                {
                    Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonFrame"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A 1-unit column holds the divider line and a star column holds the arrow and
                // caption; two equal star rows place the arrow above the label.
                var gridDetail = new Grid
                {
                    ColumnDefinitions =
                                  {
                            new ColumnDefinition { Width = 1 },
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions = {
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = GridLength.Star }
                        }
                };
                // Spans both rows so the divider runs the full height of the detail frame.
                var detailsView = new BoxView { Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_divider"] };

                Grid.SetRowSpan(detailsView, 2);
                Grid.SetColumn(detailsView, 0);
                gridDetail.Children.Add(detailsView);

                // TranslationY moves the arrow 5 units down toward the label without changing the
                // row layout.
                var detailsImage = new Image { Source = "icon_arrow_right_big_2x.png", TranslationY = 5 };
                detailsImage.AutomationId = "TelnotraSelectDecisionButtonDetailsImage";
                Grid.SetRow(detailsImage, 0);
                Grid.SetColumn(detailsImage, 1);
                gridDetail.Children.Add(detailsImage);

                lblDetail = new Label
                {
                    Style = (Style)Application.Current.Resources["panelData_labelButton"],
                    Margin = new Thickness(10, 0),
                    Text = CultureUtility.GetResxNameByValue("Details"),

                };
                lblDetail.AutomationId = "TelnotraSelectDecisionButtonDetailsText";
                Grid.SetRow(lblDetail, 1);
                Grid.SetColumn(lblDetail, 1);
                gridDetail.Children.Add(lblDetail);


                // Same pattern as the decision tap: DetailCommand runs with DetailCommandParameter
                // only when it is bound and CanExecute(null) returns true.
                var navigateTap = new TapGestureRecognizer();
                navigateTap.Tapped += (ea, sa) =>
                {
                    if (DetailCommand != null && DetailCommand.CanExecute(null))
                    {
                        DetailCommand.Execute(DetailCommandParameter);
                    }
                };
                frmDetailSection.GestureRecognizers.Add(navigateTap);

                frmDetailSection.Content = gridDetail;
                Grid.SetRow(frmDetailSection, 0);
                // Column 1 puts the detail frame beside the decision frame in column 0.
                Grid.SetColumn(frmDetailSection, 1);

                Children.Add(frmDetailSection);
            }
        }
        /// <summary>
        /// Restyles the decision button for the chosen action. It starts from a white background
        /// with a green border, and only SelectWithDot and unknown values go back to the grey, borderless
        /// idle look. Every branch sets caption, icon and text colour, so no earlier choice carries
        /// over.
        /// </summary>
        private static void ChangingImage(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast assumes bindable is this control with its tree already built. The border
            // value is ARGB: the approve green with alpha CC, a slightly translucent version of
            // the #428A77 text colour.
            var control = bindable as TelnotraSelectDecisionButton;
            control.frmSelectDecision.BackgroundColor = Color.White;
            control.frmSelectDecision.BorderColor = Color.FromHex("#CC428A77");
            // newValue is cast straight to the enum; any value without its own case goes to
            // default.
            switch ((ApprovalActionType)newValue)
            {

                case ApprovalActionType.Approve:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Approve");
                    control.imageIcon.Source = "icon_circle_right_green_big_2x.png";
                    control.lblSelectDecision.TextColor = Color.FromHex("#428A77");
                    break;
                case ApprovalActionType.Decline:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Btn_Decline");
                    control.imageIcon.Source = "icon_circle_cancel_red_big_2x.png";
                    control.lblSelectDecision.TextColor = Color.FromHex("#BB2C07");
                    break;
                case ApprovalActionType.NeedMoreInformation:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Request_Information");
                    control.imageIcon.Source = "icon_circle_request_info_blue_big_2x.png";
                    control.lblSelectDecision.TextColor = Color.FromHex("#658DC3");
                    break;
                // Selected uses the "Selected" caption with the approve green text colour.
                case ApprovalActionType.Selected:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Selected");
                    control.imageIcon.Source = "Icon4.png";
                    control.lblSelectDecision.TextColor = Color.FromHex("#428A77");
                    break;
                case ApprovalActionType.SelectWithDot:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Select_Dot_Dot");
                    // An empty source clears any icon left by an earlier decision.
                    control.imageIcon.Source = string.Empty;
                    control.lblSelectDecision.TextColor = Color.White;
                    control.frmSelectDecision.BackgroundColor = Color.FromHex("#7B7B7B");
                    control.frmSelectDecision.BorderColor = Color.Transparent;
                    break;
                // Unknown values fall back to the look of a freshly built frame: grey, borderless,
                // with the same Select_Decision caption LoadControls sets.
                default:
                    control.lblSelectDecision.Text = CultureUtility.GetResxNameByValue("Select_Decision");
                    control.imageIcon.Source = string.Empty;
                    control.lblSelectDecision.TextColor = Color.White;
                    control.frmSelectDecision.BackgroundColor = Color.FromHex("#7B7B7B");
                    control.frmSelectDecision.BorderColor = Color.Transparent;
                    break;
            }
        }
    }
}
