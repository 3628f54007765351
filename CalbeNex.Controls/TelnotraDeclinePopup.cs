/*
 * Builds a modal decline dialog entirely in code: a dimmed backdrop, a centred panel with a title
 * and close button, a scrolling body with one panel per DeclineReason, and a Cancel/Decline
 * footer. The constructor records whether reason drop-downs appear and calls LoadControls to build
 * the fixed frame of the dialog. Assigning DeclineReasons then fills the body through
 * CreateDeclineFrame, whose ListView row template comes from GetTemplateGrid. Each row binds
 * two-way to its DeclineReason, so edits land in the bound items themselves. Taps, clears, closing
 * and the final decline go back to the host through bindable ICommand properties, and the Decline
 * button checks the collection before running DeclineProccessCommand.
 */
using System;
using System.Windows.Input;
using CalbeNex.Utilities;
using System.Linq;
using CalbeNex.Models;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms.Xaml;
using CalbeNex.CoreServices;
using Xamarin.Forms.Shapes;
using CalbeNex.Common;

namespace CalbeNex.Controls
{
    public class TelnotraDeclinePopup : ContentView
    {
        /// <summary>
        /// Created in LoadControls with the localized Btn_Decline text. HeaderCaption's change
        /// callback overwrites that text once a caption is set.
        /// </summary>
        Label headerCaptionLabel;
        ImageButton closeButton;
        bool isDeclineReasonsVisible;
        /// <summary>
        /// Container in the scrolling body that CreateDeclineFrame empties and refills with a
        /// single ListView each time the reasons list is assigned.
        /// </summary>
        StackLayout declineStackLayout;
        /// <summary>
        /// Kept as a field so IsDeclineEnable's change callback can toggle it after construction.
        /// </summary>
        Button footerButtonDecline;
        /// <summary>
        /// Reassigned for every row that GetTemplateGrid builds, so it refers only to the entry of
        /// the most recently built row, not to all of them.
        /// </summary>
        TelnotraDropDownEntry declineReasonEntry;
        /// <summary>
        /// Hidden when built. BtnDecline_Clicked shows it when validation fails and hides it again
        /// on a tap that passes.
        /// </summary>
        TelnotraValidationErrorFrame telnotraValidationErrorFrame;
        /// <summary>
        /// isDeclineReasonsVisible is fixed here and read by every row template built later.
        /// Changing it after construction does not alter rows already created. Without it (the
        /// expense list, which never sets a ReasonID) only the comment is asked for.
        /// isVisibleMailOption is taken for the caller that names it; it passes false and no
        /// mail option is built.
        /// </summary>
        public TelnotraDeclinePopup(bool isDeclineReasonsVisible = false, bool isVisibleMailOption = false)
        {
            try
            {
                // Stored before any row template can run, because GetTemplateGrid reads it for
                // every row it creates.
                this.isDeclineReasonsVisible = isDeclineReasonsVisible;
                LoadControls();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region  Dependency Properties

        /// <summary>
        /// The change callback copies the new value into headerCaptionLabel. Until a caption is
        /// set, the label keeps the resource text assigned in LoadControls.
        /// </summary>
        public static BindableProperty HeaderCaptionProperty = BindableProperty.Create(nameof(HeaderCaption), typeof(string), typeof(TelnotraDeclinePopup), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as TelnotraDeclinePopup;
            if (control != null)
                control.headerCaptionLabel.Text = control.HeaderCaption;
        });

        public string HeaderCaption
        {
            get { return (string)GetValue(HeaderCaptionProperty); }
            set { SetValue(HeaderCaptionProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the Decline button starts enabled. The callback writes to
        /// footerButtonDecline, which LoadControls creates inside the constructor.
        /// </summary>
        public static BindableProperty IsDeclineEnableProperty = BindableProperty.Create(nameof(IsDeclineEnable), typeof(bool), typeof(TelnotraDeclinePopup), true, BindingMode.TwoWay, null, IsDeclineEnablePropertyChanged);
        public bool IsDeclineEnable
        {
            get { return (bool)GetValue(IsDeclineEnableProperty); }
            set { SetValue(IsDeclineEnableProperty, value); }
        }

        static void IsDeclineEnablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (TelnotraDeclinePopup)bindable;
            control.footerButtonDecline.IsEnabled = control.IsDeclineEnable;
        }

        /// <summary>
        /// Receives the row's item from DeclineReasonClickCommand. CanExecute is asked with null,
        /// but Execute gets the tapped item.
        /// </summary>
        public static readonly BindableProperty DeclineReasonTappedCommandProperty = BindableProperty.Create(nameof(DeclineReasonTappedCommand), typeof(ICommand), typeof(TelnotraDeclinePopup), default(ICommand), BindingMode.OneWay);
        public ICommand DeclineReasonTappedCommand
        {
            get { return (ICommand)GetValue(DeclineReasonTappedCommandProperty); }
            set { SetValue(DeclineReasonTappedCommandProperty, value); }
        }

        /// <summary>
        /// Run by DeclineReasonRemoveCommand only after that command has reset the item's ReasonID
        /// and ReasonText, so the handler sees an already-cleared item.
        /// </summary>
        public static readonly BindableProperty DeclineReasonClearCommandProperty = BindableProperty.Create(nameof(DeclineReasonClearCommand), typeof(ICommand), typeof(TelnotraDeclinePopup), default(ICommand), BindingMode.OneWay);
        public ICommand DeclineReasonClearCommand
        {
            get { return (ICommand)GetValue(DeclineReasonClearCommandProperty); }
            set { SetValue(DeclineReasonClearCommandProperty, value); }
        }

        public static readonly BindableProperty AdditionalCommentClearCommandProperty = BindableProperty.Create(nameof(AdditionalCommentClearCommand), typeof(ICommand), typeof(TelnotraDeclinePopup), default(ICommand), BindingMode.OneWay);
        public ICommand AdditionalCommentClearCommand
        {
            get { return (ICommand)GetValue(AdditionalCommentClearCommandProperty); }
            set { SetValue(AdditionalCommentClearCommandProperty, value); }
        }

        /// <summary>
        /// Executed only from BtnDecline_Clicked, and only when validation passes. It gets a null
        /// parameter; the entered values already sit in the DeclineReasons items through the
        /// two-way row bindings.
        /// </summary>
        public static readonly BindableProperty DeclineProccessCommandProperty = BindableProperty.Create(nameof(DeclineProccessCommand), typeof(ICommand), typeof(TelnotraDeclinePopup), default(ICommand), BindingMode.OneWay);
        public ICommand DeclineProccessCommand
        {
            get { return (ICommand)GetValue(DeclineProccessCommandProperty); }
            set { SetValue(DeclineProccessCommandProperty, value); }
        }

        /// <summary>
        /// Shared by the header close button and the footer Cancel button. Both execute it with a
        /// null parameter.
        /// </summary>
        public static readonly BindableProperty CloseActionPopupCommandProperty = BindableProperty.Create(nameof(CloseActionPopupCommand), typeof(ICommand), typeof(TelnotraDeclinePopup), default(ICommand), BindingMode.OneWay);
        public ICommand CloseActionPopupCommand
        {
            get { return (ICommand)GetValue(CloseActionPopupCommandProperty); }
            set { SetValue(CloseActionPopupCommandProperty, value); }
        }

        public static BindableProperty DeclineReasonsProperty = BindableProperty.Create(nameof(DeclineReasons), typeof(ObservableCollection<DeclineReason>), typeof(TelnotraDeclinePopup), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as TelnotraDeclinePopup;
            if (control != null && newValue != null)
                control.CreateDeclineFrame();
        });
        public ObservableCollection<DeclineReason> DeclineReasons
        {
            get { return (ObservableCollection<DeclineReason>)GetValue(DeclineReasonsProperty); }
            set
            {
                // A null assignment is ignored and keeps the previous list. The property's
                // changed callback also builds the list, so a binding that sets the value with
                // SetValue directly reaches CreateDeclineFrame too. Each build replaces the
                // ListView in declineStackLayout.
                if (value is null) return;
                try
                {
                    SetValue(DeclineReasonsProperty, value);
                    CreateDeclineFrame();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TelnotraDeclinePopup), default(object), BindingMode.OneWay);
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Every read of this property builds a new Command, so each row entry that reads it gets
        /// its own instance. The command only forwards the tapped item to
        /// DeclineReasonTappedCommand when one is bound and allows it.
        /// </summary>
        public Command DeclineReasonClickCommand
        {
            get
            {
                return new Command<object>((item) =>
                {
                    if (DeclineReasonTappedCommand != null && DeclineReasonTappedCommand.CanExecute(null))
                    {
                        DeclineReasonTappedCommand.Execute(item);
                    }
                });
            }
        }

        /// <summary>
        /// Row clear handler. Like DeclineReasonClickCommand, a new instance is created on each
        /// read.
        /// </summary>
        public Command DeclineReasonRemoveCommand
        {
            get
            {
                return new Command<object>((item) =>
                {
                    // Setting ReasonID back to 0 returns the row to the unselected state that
                    // BtnDecline_Clicked rejects when reasons are shown. Decline therefore fails
                    // validation until another reason is chosen for that row.
                    if (item != null)
                    {
                        (item as DeclineReason).ReasonID = 0;
                        (item as DeclineReason).ReasonText = string.Empty;
                    }
                    // Forwarded after the reset, and also when item is null, in which case nothing
                    // is reset and the host command receives null.
                    if (DeclineReasonClearCommand != null && DeclineReasonClearCommand.CanExecute(null))
                    {
                        DeclineReasonClearCommand.Execute(item);
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// Builds the fixed parts of the dialog once. The header, divider, body, rule and footer
        /// are appended in that order to the frame's StackLayout, top to bottom.
        /// </summary>
        void LoadControls()
        {
            var modelPageLayout = new AbsoluteLayout
            {
                IsClippedToBounds = true
            };
            // The backdrop is added before the panel frame, so the AbsoluteLayout draws it beneath
            // the frame.
            modelPageLayout.Children.Add(new BoxView
            {
                Style = (Style)Application.Current.Resources["modalBackgroundScreen"],
            });
            // Content starts as an empty StackLayout. The casts to StackLayout further down depend
            // on this.
            var modelPageFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["modalPanelDefault"],
                VerticalOptions = LayoutOptions.Center,
                Content = (new StackLayout()),
            };
            modelPageLayout.Children.Add(modelPageFrame);
            // Header row 48 units high: the title fills the star column and the close button sits
            // in the fixed 48-unit second column.
            var declineLayout = new Grid
            {
                RowDefinitions = {
                            new RowDefinition { Height = 48 }
                        },
                ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = 48 }
                        },
                ColumnSpacing = 0
            };
            headerCaptionLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["modalPanelTitle"],
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                AutomationId = "DeclinePopupHeaderLabel"
            };
            declineLayout.Children.Add(headerCaptionLabel);

            closeButton = new ImageButton()
            {
                Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"],
                AutomationId = "DeclinePopupHeaderCancelButton"
            };
            closeButton.Clicked += (s, e) =>
            {
                if (CloseActionPopupCommand != null && CloseActionPopupCommand.CanExecute(null))
                {
                    CloseActionPopupCommand.Execute(null);
                }
            };
            // Column 1 places the close button at the right edge. The title stays in the default
            // column 0.
            Grid.SetColumn(closeButton, 1);
            declineLayout.Children.Add(closeButton);
            ((StackLayout)modelPageFrame.Content).Children.Add(declineLayout);

            //Divider - This is created to match the existing designs.
            ((StackLayout)modelPageFrame.Content).Children.Add(new ModelHeaderDivider());
            // MODEL BODY CONTENT AREA
            var modalBodyContainer = new ContentView
            {
                Style = (Style)Application.Current.Resources["modalPanelBody_hasFooter"],
                Padding = new Thickness(16, 0, 16, 0)
            };
            // The body has a fixed height of 400 units. Reason lists taller than that scroll
            // inside it instead of stretching the panel.
            var modalBodyScroller = new ScrollView
            {
                HeightRequest = 400,
                Padding = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 },
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 }
            };
            var modalBodyLayout = new StackLayout()
            {
                Spacing = 0
            };
            // Placed above the reasons so a failed Decline shows its message at the top of the
            // body.
            telnotraValidationErrorFrame = new TelnotraValidationErrorFrame()
            {
                IsVisible = false,
                Margin = new Thickness { Left = 0, Top = 6, Right = 0, Bottom = 0 }
            };
            modalBodyLayout.Children.Add(telnotraValidationErrorFrame);
            // Kept as a field because CreateDeclineFrame rebuilds its children after construction.
            this.declineStackLayout = new StackLayout()
            {
                Padding = new Thickness(0, 0, 0, 16)
            };
            modalBodyLayout.Children.Add(declineStackLayout);
            modalBodyScroller.Content = modalBodyLayout;
            modalBodyContainer.Content = modalBodyScroller;
            ((StackLayout)modelPageFrame.Content).Children.Add(modalBodyContainer);

            var horizontalRule = new BoxView()
            {
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 },
                Style = (Style)Application.Current.Resources["horizontalRule"]
            };
            ((StackLayout)modelPageFrame.Content).Children.Add(horizontalRule);
            var modelFooter = new ContentView
            {
                Padding = new Thickness(16, 10, 16, 16)
            };
            // Two equal star columns with 16 units between them: Cancel in column 0, Decline in
            // column 1.
            var modalFooterGrid = new Grid
            {
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 },
                RowDefinitions = { new RowDefinition { Height = Xamarin.Forms.GridLength.Auto } },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = Xamarin.Forms.GridLength.Star },
                    new ColumnDefinition { Width = Xamarin.Forms.GridLength.Star }
                },
                ColumnSpacing = 16
            };
            var footerButtonCancel = new Button()
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                AutomationId = "DeclinePopupFooterCancelButton",
                Style = (Style)Application.Current.Resources["loginButton"],
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 }
            };
            // Cancel has no logic of its own. BtnClose_Clicked runs CloseActionPopupCommand, the
            // same as the header close button.
            footerButtonCancel.Clicked += BtnClose_Clicked;
            Grid.SetColumn(footerButtonCancel, 0);
            modalFooterGrid.Children.Add(footerButtonCancel);

            // Reads IsDeclineEnable while still inside the constructor, so it normally starts at
            // the default true. Later changes reach the button through
            // IsDeclineEnablePropertyChanged.
            footerButtonDecline = new Button()
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                AutomationId = "DeclinePopupFooterDeclineButton",
                Style = (Style)Application.Current.Resources["loginButtonPrimary"],
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 },
                IsEnabled = IsDeclineEnable
            };
            footerButtonDecline.Clicked += BtnDecline_Clicked;
            Grid.SetColumn(footerButtonDecline, 1);
            modalFooterGrid.Children.Add(footerButtonDecline);
            modelFooter.Content = modalFooterGrid;
            ((StackLayout)modelPageFrame.Content).Children.Add(modelFooter);
            Content = modelPageLayout;
        }

        /// <summary>
        /// Builds one reason panel bound directly to the given item through BindingContext, instead
        /// of inheriting the item from a list row. Unlike GetTemplateGrid, it binds no title and no
        /// command parameters.
        /// </summary>
        private Frame CreateDeclineFrame(DeclineReason declineReason)
        {
            var declineFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frame"],
            };
            var declineStacklayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["panelContainer_layout_2"]
            };
            var declineReasonLayout = new Grid
            {
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 16 },
                Style = (Style)Application.Current.Resources["panelContainer_dataGrid"],
            };
            var declineTitleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelText"],
                AutomationId = "DeclinePopupMessageTitleLabel",
                Padding = new Thickness { Left = 10, Top = 0, Right = 0, Bottom = 6 }
            };
            declineReasonLayout.Children.Add(declineTitleLabel);
            declineStacklayout.Children.Add(declineReasonLayout);

            // The drop-down exists only when reasons were enabled at construction. The notes
            // editor below is added in either case.
            if (isDeclineReasonsVisible)
            {
                declineReasonEntry = new TelnotraDropDownEntry
                {
                    Caption = CultureUtility.GetResxNameByValue("Decline_Reason"),
                    TappedCommand = DeclineReasonClickCommand,
                    ClearCommand = DeclineReasonRemoveCommand,
                    AutomationId = "DeclinePopupReasonDropdownEntry",
                    BindingContext = declineReason,
                    IsRequired = true,
                };
                declineReasonEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "ReasonText", BindingMode.TwoWay);
                declineStacklayout.Children.Add(declineReasonEntry);
            }

            var declineNotes = new TelnotraMultiLineEditor()
            {
                Caption = CultureUtility.GetResxNameByValue("Additional_Comments"),
                AutomationId = "DeclinePopupAdditionalCommentsEditor",
                BindingContext = declineReason,
                IsRequired = true,
            };
            declineNotes.SetBinding(TelnotraMultiLineEditor.TextProperty, "Note", BindingMode.TwoWay);
            declineStacklayout.Children.Add(declineNotes);
            declineFrame.Content = declineStacklayout;
            return declineFrame;
        }

        /// <summary>
        /// Checks DeclineReasons before handing off. With reasons shown, every item needs a nonzero
        /// ReasonID and a non-empty Note. Without them, every item only needs a non-empty Note. On
        /// success it hides the error frame and runs DeclineProccessCommand; otherwise it shows the
        /// frame and stops. DeclineReasons must be assigned before this runs, because the LINQ
        /// calls need a non-null source.
        /// </summary>
        void BtnDecline_Clicked(object sender, EventArgs e)
        {
            // Example with reasons shown and two items, (ReasonID 3, Note "x") and (ReasonID 0,
            // Note "y"): Any finds the 0, so the error frame appears. An empty collection passes,
            // because Any is false and All is true, so the command still runs. A Note of only
            // spaces counts as filled here, because IsNullOrEmpty is used.
            if ((isDeclineReasonsVisible
                && !DeclineReasons.Any(x => x.ReasonID == 0)
                && DeclineReasons.All(x => !string.IsNullOrEmpty(x.Note)))
                || (!isDeclineReasonsVisible
                && DeclineReasons.All(x => !string.IsNullOrEmpty(x.Note))))
            {
                // A passing tap clears any error left from an earlier failed attempt before the
                // command runs.
                if (telnotraValidationErrorFrame != null)
                {
                    telnotraValidationErrorFrame.IsVisible = false;
                }
                if (DeclineProccessCommand != null && DeclineProccessCommand.CanExecute(null))
                {
                    DeclineProccessCommand.Execute(null);
                }
            }
            else
            {
                if (telnotraValidationErrorFrame != null)
                {
                    telnotraValidationErrorFrame.IsVisible = true;
                }
                return;
            }
        }

        void BtnClose_Clicked(object sender, EventArgs e)
        {
            if (CloseActionPopupCommand != null && CloseActionPopupCommand.CanExecute(null))
            {
                CloseActionPopupCommand.Execute(null);
            }
        }

        /// <summary>
        /// Replaces the body with one ListView over DeclineReasons, using GetTemplateGrid for each
        /// row. Both the DeclineReasons setter and its change callback call it.
        /// </summary>
        void CreateDeclineFrame()
        {
            // The factory runs for each cell the ListView creates, so every row gets fresh
            // controls from GetTemplateGrid.
            var dataTemplate = new DataTemplate(() =>
            {
                try
                {
                    return new ViewCell
                    {
                        View = GetTemplateGrid()
                    } ?? new ViewCell();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            });
            // Clearing first keeps exactly one ListView in the body across repeated assignments.
            declineStackLayout.Children.Clear();
            // ItemsSource is the ObservableCollection itself, so items added to or removed from it
            // later show up without a rebuild. Selection is turned off because rows are edited in
            // place, not picked.
            declineStackLayout.Children.Add(new ListView()
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                ItemTemplate = dataTemplate,
                SeparatorColor = Color.Transparent,
                ItemsSource = DeclineReasons,
                AutomationId = "DeclinePopupReasonsList",
                IsPullToRefreshEnabled = false,
                Margin = new Thickness { Left = 0, Top = 5, Right = 0, Bottom = 10 }
            });
        }

        /// <summary>
        /// Listener to Decline reason selection
        /// </summary>
        /// <param name="sender">Decline Reason list filled with data</param>
        /// <param name="e">Event changed with list</param>
        private void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDeclineEnable = false;
            if ((isDeclineReasonsVisible
                && !DeclineReasons.Any(x => x.ReasonID == 0))
                || (!isDeclineReasonsVisible
                && DeclineReasons.All(x => !string.IsNullOrWhiteSpace(x.Note))))
            {
                IsDeclineEnable = true;
            }
        }

        /// <summary>
        /// Row template for the ListView. It holds a title label bound to Title, an optional reason
        /// drop-down and a notes editor, all inside one styled frame.
        /// </summary>
        Frame GetTemplateGrid()
        {
            Frame declineFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frame"],
            };
            StackLayout declineStacklayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["panelContainer_layout_2"]
            };
            Grid declineReasonLayout = new Grid
            {
                Margin = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 16 },
                Style = (Style)Application.Current.Resources["panelContainer_dataGrid"],
            };
            Label declineTitleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelText"],
                AutomationId = "DeclinePopupMessageTitleLabel",
            };
            // None of these bindings names a source. The ListView gives each ViewCell the row's
            // DeclineReason as its BindingContext, and the frame and its children inherit it.
            declineTitleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.Default);
            declineReasonLayout.Children.Add(declineTitleLabel);
            declineStacklayout.Children.Add(declineReasonLayout);

            // Read when each row is built, so the value fixed in the constructor decides the
            // drop-down for every row.
            if (isDeclineReasonsVisible)
            {
                declineReasonEntry = new TelnotraDropDownEntry
                {
                    Caption = CultureUtility.GetResxNameByValue("Decline_Reason"),
                    TappedCommand = DeclineReasonClickCommand,
                    ClearCommand = DeclineReasonRemoveCommand,
                    AutomationId = "DeclinePopupReasonDropdownEntry",
                    IsRequired = true
                };
                // Both command parameters bind to ".", the row's DeclineReason itself, so the
                // entry can pass the item to its tap and clear commands.
                declineReasonEntry.SetBinding(TelnotraDropDownEntry.TappedCommandParameterProperty, ".", BindingMode.Default);
                declineReasonEntry.SetBinding(TelnotraDropDownEntry.CommandParameterProperty, ".", BindingMode.Default);
                // The two-way binding shows the item's ReasonText and writes changes back to it.
                declineReasonEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "ReasonText", BindingMode.TwoWay);
                declineStacklayout.Children.Add(declineReasonEntry);
            }

            var declineNotes = new TelnotraMultiLineEditor()
            {
                Caption = CultureUtility.GetResxNameByValue("Additional_Comments"),
                AutomationId = "DeclinePopupAdditionalCommentsEditor",
                IsRequired = true
            };
            // The two-way binding writes typed text into the item's Note, which BtnDecline_Clicked
            // later checks for every row.
            declineNotes.SetBinding(TelnotraMultiLineEditor.TextProperty, "Note", BindingMode.TwoWay);
            declineStacklayout.Children.Add(declineNotes);
            declineFrame.Content = declineStacklayout;
            return declineFrame;
        }
    }
}
