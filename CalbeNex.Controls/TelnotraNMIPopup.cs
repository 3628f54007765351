/*
 * Builds a modal popup entirely in code: a dimmed background, then a framed panel with a header
 * caption and close button, a scrollable body with one row per decline reason (a title and a
 * comment editor), and a footer with Cancel and Submit. The popup does no work of its own; the
 * close button and Cancel run CloseActionPopupCommand, and Submit runs SubmitProccessCommand, each
 * only when the bound command exists and CanExecute(null) is true. Assigning SelectionList clears
 * the body and adds a new ListView whose rows bind Title and two-way Note to each item.
 * IsDeclineEnable drives the Submit button's IsEnabled through a property-changed callback. The
 * constructor runs LoadControls first because the callbacks write to controls that only
 * LoadControls creates.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalbeNex.Models;
using System.Linq;

namespace CalbeNex.Controls
{
    /// <summary>
    /// This class is used to create user control for TelnotraNMIPopup 
    /// </summary>
    public class TelnotraNMIPopup : ContentView
    {
        /// <summary>
        /// Bindable property for caption header
        /// </summary>
        public static BindableProperty HeaderCaptionProperty = BindableProperty.Create(propertyName: "HeaderCaption",
                                                             returnType: typeof(string),
                                                             declaringType: typeof(TelnotraNMIPopup),
                                                             defaultValue: null,
                                                             defaultBindingMode: BindingMode.TwoWay,
                                                             validateValue: null,
                                                             propertyChanged: (bindable, oldValue, newValue) =>
                                                             {
                                                                 // The as-cast yields null for any other bindable
                                                                 // type, and the callback then does nothing.
                                                                 var control = bindable as TelnotraNMIPopup;
                                                                 if (control != null)
                                                                 {
                                                                     // Reads the property back instead of using newValue.
                                                                     // Until a caption is set, the label keeps the
                                                                     // localized text that LoadControls gives it, because
                                                                     // a null default does not raise this callback.
                                                                     control.headerCaptionLabel.Text = control.HeaderCaption;
                                                                 }
                                                             }
                                                         );
        /// <summary>
        /// This IsSubmitEnableProperty is used to set the enabled state of the submit button
        /// </summary>
        public static BindableProperty IsSubmitEnableProperty = BindableProperty.Create(propertyName: "IsDeclineEnable",
                                                                     returnType: typeof(bool),
                                                                     declaringType: typeof(TelnotraNMIPopup),
                                                                     defaultValue: true,
                                                                     defaultBindingMode: BindingMode.TwoWay,
                                                                     validateValue: null,
                                                                     propertyChanged: IsSubmitEnablePropertyChanged
                                                                     );

        /// <summary>
        ///  AdditionalCommentClearCommand is used on Additional comment entry element 
        /// </summary>
        public static readonly BindableProperty AdditionalCommentClearCommandProperty =
            BindableProperty.Create(nameof(AdditionalCommentClearCommand), typeof(ICommand), typeof(TelnotraNMIPopup),
                defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// SubmitProccessCommand is used on Submit button click
        /// </summary>
        public static readonly BindableProperty SubmitProccessCommandProperty =
            BindableProperty.Create("DeclineProccessCommand", typeof(ICommand), typeof(TelnotraNMIPopup),
                defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// CloseActionPopupCommand is used on cross button in popup
        /// </summary>
        public static readonly BindableProperty CloseActionPopupCommandProperty =
            BindableProperty.Create(nameof(CloseActionPopupCommand), typeof(ICommand), typeof(TelnotraNMIPopup),
                defaultValue: null, defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// Holds the reasons shown in the body. Its default is null, so the body stays empty until
        /// a list is assigned.
        /// </summary>
        public static BindableProperty SelectionListProperty = BindableProperty.Create(propertyName: "SelectionList",
                                                           returnType: typeof(ObservableCollection<DeclineReason>),
                                                           declaringType: typeof(TelnotraNMIPopup),
                                                           defaultValue: null,
                                                           defaultBindingMode: BindingMode.TwoWay,
                                                           propertyChanged: (bindable, oldValue, newValue) =>
                                                           {
                                                               var control = bindable as TelnotraNMIPopup;
                                                               // A null new value leaves the current ListView and
                                                               // its rows on screen.
                                                               if (control != null && newValue != null)
                                                               {
                                                                   // Runs for bound values and for direct assignments
                                                                   // alike. A direct assignment of a different list
                                                                   // runs this and then the setter's own call, and each
                                                                   // run replaces the ListView.
                                                                   control.CreateDeclineFrame();
                                                               }
                                                           });
        /// <summary>
        /// Stores an arbitrary object for bindings. The click handlers shown here pass null to the
        /// commands, not this value.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TelnotraNMIPopup),
                defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// decline stack layout
        /// </summary>
        private StackLayout declineStackLayout;
        #region controls
        /// <summary>
        /// caption header Label
        /// </summary>
        private Label headerCaptionLabel;
        /// <summary>
        /// declare close button
        /// </summary>
        private ImageButton closeButton;
        /// <summary>
        /// Kept as a field so the IsDeclineEnable callback can change its IsEnabled after
        /// construction.
        /// </summary>
        private Button footerButtonSubmit;
        #endregion
        /// <summary>
        /// TelnotraNMIPopup constructor
        /// </summary>
        public TelnotraNMIPopup()
        {
            // LoadControls assigns headerCaptionLabel, closeButton, footerButtonSubmit and
            // declineStackLayout, which later callbacks dereference.
            try
            {
                // call the method to generate markup of controls
                LoadControls();
            }
            catch (Exception ex)
            {
                // Rethrows any failure from LoadControls. One example is a missing style key,
                // because the ResourceDictionary indexer throws for an unknown key.
                throw ex;
            }
        }

        /// <summary>
        /// sets HeaderCaption 
        /// </summary>
        public string HeaderCaption
        {
            get => (string)GetValue(HeaderCaptionProperty);
            set => SetValue(HeaderCaptionProperty, value);
        }

        /// <summary>
        /// True if the submit button is enabled, False if the submit button is disabled
        /// </summary>
        public bool IsDeclineEnable
        {
            // Backed by IsSubmitEnableProperty, whose default is true, so Submit starts enabled.
            get => (bool)GetValue(IsSubmitEnableProperty);
            set => SetValue(IsSubmitEnableProperty, value);
        }

        /// <summary>
        /// Xamarin.Forms raises this only when the stored value actually changes, so setting the
        /// same value twice does not touch the button.
        /// </summary>
        private static void IsSubmitEnablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The direct cast is sound because the property is declared on this type, so the
            // bindable is always a TelnotraNMIPopup.
            var control = (TelnotraNMIPopup)bindable;
            // footerButtonSubmit already exists here, because the constructor runs LoadControls
            // before any property can be set.
            control.footerButtonSubmit.IsEnabled = control.IsDeclineEnable;
        }

        /// <summary>
        /// AdditionalCommentClearCommand is used for binding logic and same will be executed 
        /// when clear additional comment button is clicked from TelnotraNMIPopup control
        /// </summary>
        public ICommand AdditionalCommentClearCommand
        {
            get => (ICommand)GetValue(AdditionalCommentClearCommandProperty);
            set => SetValue(AdditionalCommentClearCommandProperty, value);
        }

        /// <summary>
        /// SubmitProccessCommand is used for binding logic and same will be executed 
        /// when Submit button is clicked from TelnotraNMIPopup control
        /// </summary>
        public ICommand SubmitProccessCommand
        {
            // Read on every Submit click, so a command bound later takes effect on the next click.
            get => (ICommand)GetValue(SubmitProccessCommandProperty);
            set => SetValue(SubmitProccessCommandProperty, value);
        }

        /// <summary>
        /// CloseActionPopupCommand is used for binding logic and same will be executed 
        /// when cross button is clicked from TelnotraNMIPopup control
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            // Shared by the header's close button and the footer's Cancel button, so both dismiss
            // the popup the same way.
            get => (ICommand)GetValue(CloseActionPopupCommandProperty);
            set => SetValue(CloseActionPopupCommandProperty, value);
        }

        public ObservableCollection<DeclineReason> SelectionList
        {
            // Returns null until a non-null list has been stored.
            get => (ObservableCollection<DeclineReason>)GetValue(SelectionListProperty);
            // A null value is ignored, and the stored list stays as it was. Each non-null
            // assignment replaces the shown ListView with a new one.
            set
            {
                if (value != null)
                {
                    try
                    {
                        // Raises the property-changed callback only when value differs from the
                        // stored list.
                        SetValue(SelectionListProperty, value);
                        // A Xamarin.Forms binding writes through SetValue and skips this setter.
                        // So bound values build the rows through the property changed callback.
                        CreateDeclineFrame();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the command parameter
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// It is used to render controls in popup
        /// </summary>
        private void LoadControls()
        {
            // The full-screen BoxView and the centered frame both live in this layout. Clipping
            // keeps them inside its bounds.
            var absoluteLayout = new AbsoluteLayout { IsClippedToBounds = true };
            // Added before the frame, so it is drawn underneath the panel as the modal backdrop.
            absoluteLayout.Children.Add(new BoxView { Style = (Style)Application.Current.Resources["modalBackgroundScreen"] });

            var modalFrame = new Frame { Style = (Style)Application.Current.Resources["modalPanelDefault"], VerticalOptions = LayoutOptions.Center };
            var modalStackLayout = new StackLayout();
            modalFrame.Content = modalStackLayout;
            absoluteLayout.Children.Add(modalFrame);

            // The caption takes the star column and the close button the fixed 48-unit column on
            // the right, in a single 48-unit row.
            var headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = 48 } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = 48 }
                },
                ColumnSpacing = 0
            };
            // Starts with the localized "Request_More_Information" text. A non-null HeaderCaption
            // replaces it through the property callback.
            headerCaptionLabel = new Label { Style = (Style)Application.Current.Resources["modalPanelTitle"], Text = CultureUtility.GetResxNameByValue("Request_More_Information"), AutomationId = "TelnotraNMIPopupHeaderLabel" };
            headerGrid.Children.Add(headerCaptionLabel);
            closeButton = new ImageButton { Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"], AutomationId = "TelnotraNMIPopupHeaderCancelButton" };
            // Same rule as BtnClose_Clicked: executes with a null parameter only when the command
            // is set and CanExecute(null) returns true.
            closeButton.Clicked += (s, e) => { if (CloseActionPopupCommand != null && CloseActionPopupCommand.CanExecute(null)) { CloseActionPopupCommand.Execute(null); } };
            // The caption stays in the default column 0, so only the button needs a column set.
            Grid.SetColumn(closeButton, 1);
            headerGrid.Children.Add(closeButton);
            modalStackLayout.Children.Add(headerGrid);
            modalStackLayout.Children.Add(new ModelHeaderDivider());

            var bodyContentView = new ContentView { Style = (Style)Application.Current.Resources["modalPanelBody_hasFooter"], Padding = new Thickness(16, 0, 16, 0) };
            // The fixed HeightRequest of 400 keeps the panel's size stable, and longer reason
            // lists scroll inside it.
            var bodyScrollView = new ScrollView() { HeightRequest = 400, Padding = new Thickness(0), Margin = new Thickness(0) };
            // This is the container that CreateDeclineFrame clears and refills with a ListView
            // whenever a list is assigned.
            declineStackLayout = new StackLayout() { Padding = new Thickness(0, 16, 0, 16) };
            bodyScrollView.Content = declineStackLayout;
            bodyContentView.Content = bodyScrollView;
            modalStackLayout.Children.Add(bodyContentView);

            modalStackLayout.Children.Add(new BoxView { Margin = new Thickness(0), Style = (Style)Application.Current.Resources["horizontalRule"] });

            var footerContentView = new ContentView { Padding = new Thickness(16, 10, 16, 16) };
            // Two equal star columns split the width after the 16-unit spacing. For a 300-unit
            // footer, each button gets (300 − 16) / 2 = 142.
            var footerGrid = new Grid
            {
                Margin = new Thickness(0),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 16 // reveal a gap between cells
            };
            var footerButtonCancel = new Button { Text = CultureUtility.GetResxNameByValue("Cancel"), AutomationId = "TelnotraNMIPopupFooterCancelButton", Style = (Style)Application.Current.Resources["loginButton"], Margin = new Thickness(0) };
            // Cancel reuses the close handler, so it runs CloseActionPopupCommand just like the
            // header's close button.
            footerButtonCancel.Clicked += BtnClose_Clicked;
            Grid.SetColumn(footerButtonCancel, 0);
            footerGrid.Children.Add(footerButtonCancel);
            // Set from IsDeclineEnable during construction, which is still the default true here.
            // Later changes arrive through IsSubmitEnablePropertyChanged.
            footerButtonSubmit = new Button() { Text = CultureUtility.GetResxNameByValue("Submit"), AutomationId = "TelnotraNMIPopupFooterSubmitButton", Style = (Style)Application.Current.Resources["loginButtonPrimary"], Margin = new Thickness(0), IsEnabled = IsDeclineEnable };
            footerButtonSubmit.Clicked += BtnSubmit_Clicked;
            Grid.SetColumn(footerButtonSubmit, 1);
            footerGrid.Children.Add(footerButtonSubmit);
            footerContentView.Content = footerGrid;
            modalStackLayout.Children.Add(footerContentView);

            Content = absoluteLayout;
        }

        /// <summary>
        /// load view for decline Stack Layout
        /// </summary>
        /// <returns></returns>
        private Frame CreateDeclineFrame(DeclineReason declineReason)
        {
            // Builds a single reason row directly from one DeclineReason. The title text is copied
            // once, while the editor binds to the reason itself. A null reason throws when Title
            // is read.
            var frame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frame"]
            };
            var stackLayout = new StackLayout
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["panelContainer_layout_2"]
            };
            var grid = new Grid { Margin = new Thickness(0, 0, 0, 16), Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
            grid.Children.Add(new Label { AutomationId = "TelnotraNMIPopupMessageTitleLabel", Text = declineReason.Title, Style = (Style)Application.Current.Resources["modalPanelText"] });
            stackLayout.Children.Add(grid);
            var editor = new TelnotraMultiLineEditor
            {
                Caption = CultureUtility.GetResxNameByValue("Additional_Comments"),
                AutomationId = "TelnotraNMIPopupAdditionalCommentsEditor",
                BindingContext = declineReason
            };
            // TwoWay, so text typed in the editor is written back into declineReason.Note.
            editor.SetBinding(TelnotraMultiLineEditor.TextProperty, "Note", BindingMode.TwoWay);
            stackLayout.Children.Add(editor);
            frame.Content = stackLayout;
            return frame;
        }

        /// <summary>
        /// Event to fire submit click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Passes null rather than CommandParameter. If the command is missing or refuses, the
            // click does nothing.
            if (SubmitProccessCommand != null && SubmitProccessCommand.CanExecute(null))
            {
                SubmitProccessCommand.Execute(null);
            }
        }

        /// <summary>
        ///  Event to fire close click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Clicked(object sender, EventArgs e)
        {
            if (CloseActionPopupCommand != null && CloseActionPopupCommand.CanExecute(null))
            {
                CloseActionPopupCommand.Execute(null);
            }
        }

        /// <summary>
        /// Decline template frame
        /// </summary>
        /// <returns></returns>
        private void CreateDeclineFrame()
        {
            // The factory runs once for each cell the ListView creates, so every row gets its own
            // controls. The ListView sets each cell's BindingContext to its item, so the Title and
            // Note bindings resolve against that DeclineReason.
            var dataTemplate = new DataTemplate(() =>
            {
                try
                {
                    return new ViewCell
                    {
                        View = GetTemplateGrid(),
                    };
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            });
            // Clearing first means the body holds only the newest ListView rather than stacking
            // one per assignment.
            declineStackLayout.Children.Clear();
            // ItemsSource is the ObservableCollection itself, so adding or removing items updates
            // the rows without a rebuild; only assigning a new list rebuilds.
            declineStackLayout.Children.Add(new Xamarin.Forms.ListView
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                ItemTemplate = dataTemplate,
                SeparatorColor = Color.Transparent,
                ItemsSource = SelectionList,
                AutomationId = "TelnotraNMIPopupReasonsList",
                IsPullToRefreshEnabled = false,
                Margin = new Thickness(0, 5, 0, 10),
            });
        }

        /// <summary>
        /// ListView PropertyChanged, enables submit when no reason has ID 0 
        /// or when every reason has an Additional Comment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Starts false and turns true when no reason has ReasonID 0, or when every reason has
            // a non-blank Note. For IDs {0, 5} with Notes {"x", " "}, Any is true and All fails,
            // so Submit stays disabled. For IDs {3, 5}, it is enabled whatever the notes hold. An
            // empty list gives true.
            IsDeclineEnable = false;
            // Any throws when SelectionList is null, so this needs an assigned list.
            if (!SelectionList.Any(x => x.ReasonID == 0) || SelectionList.All(x => !string.IsNullOrWhiteSpace(x.Note)))
            {
                // If the value was already true, the earlier false and this true each change it,
                // so the button briefly toggles off and back on.
                IsDeclineEnable = true;
            }
        }

        /// <summary>
        /// This method is to create the decline template Frame
        /// </summary>
        /// <returns></returns>
        private Frame GetTemplateGrid()
        {
            // Has the same layout as CreateDeclineFrame(DeclineReason) but sets no BindingContext.
            // Its bindings resolve against whatever item the ListView cell supplies.
            var frame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frame"]
            };
            var stackLayout = new StackLayout
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["panelContainer_layout_2"]
            };
            var grid = new Grid { Margin = new Thickness(0, 0, 0, 16), Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
            var titleLabel = new Label { AutomationId = "TelnotraNMIPopupMessageTitleLabel", Style = (Style)Application.Current.Resources["modalPanelText"] };
            // Bound rather than copied, so the text follows the item's Title when the item raises
            // change notifications.
            titleLabel.SetBinding(Label.TextProperty, "Title");
            grid.Children.Add(titleLabel);
            stackLayout.Children.Add(grid);
            var editor = new TelnotraMultiLineEditor
            {
                Caption = CultureUtility.GetResxNameByValue("Additional_Comments"),
                AutomationId = "TelnotraNMIPopupAdditionalCommentsEditor"
            };
            // TwoWay, so typing writes into the item's Note, which is the value
            // ListView_PropertyChanged checks with IsNullOrWhiteSpace.
            editor.SetBinding(TelnotraMultiLineEditor.TextProperty, "Note", BindingMode.TwoWay);
            stackLayout.Children.Add(editor);
            frame.Content = stackLayout;
            return frame;
        }
    }
}
