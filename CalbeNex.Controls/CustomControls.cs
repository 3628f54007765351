/*
 * Two code-built Xamarin.Forms views. SelectionPageWithoutHeader shows a bound collection of
 * SelectListItem in a ListView, with one labelled row per item, or a localized no-result label
 * when the collection is null or empty. SelectProvisioningActionButton is a grid holding a framed
 * decision button. The button's caption joins a localized prefix, picked by UserTypeValue, with a
 * localized Yes, No or will-not-return word picked by SelectedImage. It can also hold a details
 * column whose taps run DetailCommand. Each control builds its whole visual tree in its own
 * LoadControl, called from the constructor and from bindable-property callbacks. The decision
 * caption is written by LoadControl and by three callbacks, so the last one to run decides what is
 * shown.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Input;

using Xamarin.Forms;
using System.Collections.ObjectModel;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using CalbeNex.Models;



namespace CalbeNex.Controls
{
    #region SelectionPageWithoutHeader

    /// <summary>
    /// Its content is replaced wholesale by LoadControl. The constructor builds it with no items,
    /// so a new instance shows the no-result label until SelectionItems is given a non-empty
    /// collection.
    /// </summary>
    public class SelectionPageWithoutHeader : ContentView
    {
        public static BindableProperty SelectionItemsProperty = BindableProperty.Create(propertyName: "SelectionItems",
            returnType: typeof(ObservableCollection<SelectListItem>),
            declaringType: typeof(SelectionPageWithoutHeader),
            defaultValue: default(ObservableCollection<SelectListItem>),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var ctrl = bindable as SelectionPageWithoutHeader;
                if (ctrl != null)
                {
                    // This writes back the value the property already holds. SetValue with an
                    // equal value raises no second change, so the callback does not run again.
                    ctrl.SelectionItems = newValue as ObservableCollection<SelectListItem>;
                    // The whole view is rebuilt on each new collection. Items added to or
                    // removed from the same collection reach the list through ItemsSource, and
                    // the view is rebuilt when the collection turns empty or stops being empty.
                    if (oldValue is ObservableCollection<SelectListItem> oldItems)
                        oldItems.CollectionChanged -= ctrl.OnSelectionItemsChanged;
                    if (newValue is ObservableCollection<SelectListItem> newItems)
                        newItems.CollectionChanged += ctrl.OnSelectionItemsChanged;
                    // SelectionItems already returns newValue here, so the rebuild reads the new
                    // collection, including a null one, which gives the label.
                    ctrl.LoadControl();
                }
            });

        #region SelectionItems
        public ObservableCollection<SelectListItem> SelectionItems
        {
            get { return (ObservableCollection<SelectListItem>)GetValue(SelectionItemsProperty); }
            set { SetValue(SelectionItemsProperty, value); }
        }


        #endregion


        /// <summary>
        /// Both fields are reassigned on every LoadControl. pageListView is null exactly when the
        /// label is shown, and OnSelectionItemsChanged reads it to tell which state is on screen.
        /// </summary>
        StackLayout pageStackLayout;
        ListView pageListView;


        public SelectionPageWithoutHeader()
        {

            LoadControl();
        }

        /// <summary>
        /// Builds a fresh white StackLayout around a clipping ContentView and assigns it as
        /// Content, dropping the previous tree. A non-empty collection gets a ListView bound to it;
        /// anything else gets the no-result label.
        /// </summary>
        void LoadControl()
        {

            pageStackLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("White"),
            };

            ContentView contView = new ContentView
            {
                IsClippedToBounds = true
            };

            // Example: null or a collection of 0 items gives the label, and 1 or more items gives
            // the list.
            if (SelectionItems != null && SelectionItems.Count > 0)
            {
                // The style keys are read with the resource indexer, so "selectListMenuWrapper"
                // and the other keys used below must exist in Application.Current.Resources.
                pageListView = new ListView()
                {
                    Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                    HasUnevenRows = true,
                    ItemsSource = SelectionItems
                };

                // The template calls GetItemCell once per realized cell, so each row gets its own
                // label, divider and layout instead of sharing views.
                pageListView.ItemTemplate = new DataTemplate(GetItemCell);

                contView.Content = pageListView;
            }
            else
            {
                // Clearing the field lets OnSelectionItemsChanged see that the label, not a list,
                // is on screen.
                pageListView = null;
                // The label text comes from the localized "No_Result" entry, the same lookup
                // helper the rest of the file uses.
                Label noResultLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["noRecordFoundLabel"],
                    FormattedText = CultureUtility.GetResxNameByValue("No_Result", false),
                    AutomationId = "NoResultLabel"
                };

                contView.Content = noResultLabel;
            }
            pageStackLayout.Children.Add(contView);


            // Content is set last, after the tree is complete, so the view swaps from the old tree
            // to the new one in a single assignment.
            Content = pageStackLayout;

        }

        /// <summary>
        /// Builds one row view. The label's Text is bound, so it follows each item through the
        /// cell's BindingContext, and the divider sits below the text inside a styled StackLayout.
        /// </summary>
        ViewCell GetItemCell()
        {
            var textLabelOfSelectListMenu = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };
            // The "Text" path is resolved against each SelectListItem in ItemsSource.
            textLabelOfSelectListMenu.SetBinding(Label.TextProperty, "Text");

            var divider = new BoxView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };

            var contInliSelectMenu = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };
            contInliSelectMenu.Children.Add(textLabelOfSelectListMenu);
            contInliSelectMenu.Children.Add(divider);

            var itemCell = new ViewCell()
            {
                View = contInliSelectMenu
            };

            return itemCell;
        }

        /// <summary>
        /// Runs on every change to the subscribed collection but rebuilds only when the shown state
        /// no longer matches the item count. Example: a list of 3 items losing 1 keeps the list,
        /// because ItemsSource updates it. Removing the last item switches to the label, and adding
        /// to an empty collection switches back to the list.
        /// </summary>
        void OnSelectionItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ItemsSource is compared by reference with the current collection, so a list built
            // for another collection counts as not shown.
            bool listShown = pageListView != null && pageListView.ItemsSource == SelectionItems;
            if (listShown != (SelectionItems != null && SelectionItems.Count > 0))
                LoadControl();
        }



    }


    #endregion





    #region SelectProvisioningActionButton
    /// <summary>
    /// Row 0 holds the decision frame. When ShowDetailSection is true, a second row and three star
    /// columns add a divider, an arrow and a "Details" label that run DetailCommand. Otherwise one
    /// 100-unit column holds the frame alone.
    /// </summary>
    public class SelectProvisioningActionButton : Grid
    {

        /// <summary>
        /// The button and arrow image are created once and reused by every LoadControl call.
        /// defaultSelectionText starts as the field-user prefix until UserTypeValue changes it.
        /// </summary>
        Button btnSelectDecision = new Button();
        Image btnDetailArrow = new Image();
        string defaultSelectionText = CultureUtility.GetResxNameByValue("Provising_Action_First_Text", false);

        /// <summary>
        /// The frame is also created once. Its corner radius is 18 on tablets and iOS and 20
        /// elsewhere, with a fixed height of 44 and a green border.
        /// </summary>
        Frame frmSelectDecision = new Frame
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.FromHex("#FFFFFF"),
            CornerRadius = Device.Idiom == TargetIdiom.Tablet || Device.RuntimePlatform == Device.iOS ? 18 : 20,
            Margin = new Thickness(0, 10, 0, 10),
            BorderColor = Color.FromHex("#57927F"),
            HeightRequest = 44,
            HasShadow = false,
            Padding = new Thickness(0),
        };



        /// <summary>
        /// Defaults to true, and the constructor builds the two-row layout with that value before
        /// any binding applies.
        /// </summary>
        public static readonly BindableProperty ShowDetailSectionProperty = BindableProperty.Create(
            propertyName: "ShowDetailSection",
                   returnType: typeof(bool),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: true,
                   defaultBindingMode: BindingMode.TwoWay,
                   propertyChanged: (bindable, oldValue, newValue) =>
                   {
                       var ctrl = bindable as SelectProvisioningActionButton;
                       // Only a change to false calls LoadControl. The rebuild then drops the
                       // second row, the extra columns and the detail views, and resets the
                       // caption.
                       if (!ctrl.ShowDetailSection)
                       {
                           ctrl.LoadControl();
                       }

                   });


        public bool ShowDetailSection
        {
            get { return (bool)GetValue(ShowDetailSectionProperty); }
            set { SetValue(ShowDetailSectionProperty, value); }
        }

        /// <summary>
        /// Sets the decision button's caption directly, bypassing the prefix and choice words.
        /// </summary>
        public static readonly BindableProperty CustomLableTitleProperty = BindableProperty.Create(
            propertyName: "CustomLableTitle",
                   returnType: typeof(string),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: default(string),
                   defaultBindingMode: BindingMode.TwoWay,
                   propertyChanged: (bindable, oldValue, newValue) =>
                   {
                       var ctrl = bindable as SelectProvisioningActionButton;
                       if (ctrl != null)
                       {
                           // A null title leaves the current caption alone. A later UserTypeValue,
                           // SelectedImage or LoadControl overwrites the title.
                           if (ctrl.CustomLableTitle != null)
                               ctrl.btnSelectDecision.Text = ctrl.CustomLableTitle;
                       }



                   });

        public string CustomLableTitle
        {
            get { return (string)GetValue(CustomLableTitleProperty); }
            set { SetValue(CustomLableTitleProperty, value); }
        }


        /// <summary>
        /// Chooses the prefix that SelectedImage and LoadControl place before the choice word.
        /// Setting it also resets the caption to the "No" form.
        /// </summary>
        public static readonly BindableProperty UserTypeValueProperty = BindableProperty.Create(
           propertyName: "UserTypeValue",
                  returnType: typeof(UserType),
                  declaringType: typeof(SelectProvisioningActionButton),
                  defaultValue: null,
                  defaultBindingMode: BindingMode.OneWay,
                  propertyChanged: (bindable, oldValue, newValue) =>
                  {
                      var ctrl = bindable as SelectProvisioningActionButton;
                      UserType usertype = (UserType)newValue;
                      // Only Secondary_Authorization gets the "LBL_EQUIPMENT_RECEIVED" prefix.
                      // Field, Custodian and every other value get "Provising_Action_First_Text".
                      switch (usertype)
                      {
                          case UserType.Field:
                              ctrl.defaultSelectionText = CultureUtility.GetResxNameByValue("Provising_Action_First_Text", false);
                              break;
                          case UserType.Secondary_Authorization:
                              ctrl.defaultSelectionText = CultureUtility.GetResxNameByValue("LBL_EQUIPMENT_RECEIVED", false);
                              break;
                          case UserType.Custodian:
                              ctrl.defaultSelectionText = CultureUtility.GetResxNameByValue("Provising_Action_First_Text", false);
                              break;
                          default:
                              ctrl.defaultSelectionText = CultureUtility.GetResxNameByValue("Provising_Action_First_Text", false);
                              break;
                      }

                      // Example: setting SelectedImage to Yes and then UserTypeValue to
                      // Secondary_Authorization ends with the equipment-received prefix followed
                      // by the "No" word. Setting UserTypeValue first keeps the Yes.
                      ctrl.btnSelectDecision.Text = $"{ctrl.defaultSelectionText} {CultureUtility.GetResxNameByValue("No", false)}";
                  });

        public UserType UserTypeValue
        {
            get { return (UserType)GetValue(UserTypeValueProperty); }
            set { SetValue(UserTypeValueProperty, value); }
        }

        /// <summary>
        /// Despite the name, this sets only the caption and colours of the decision frame, from the
        /// chosen ApprovalActionType.
        /// </summary>
        public static readonly BindableProperty SelectedImageProperty = BindableProperty.Create(
           propertyName: "SelectedImage",
                  returnType: typeof(ApprovalActionType),
                  declaringType: typeof(SelectProvisioningActionButton),
                  defaultValue: null,
                  defaultBindingMode: BindingMode.OneWay,
                  propertyChanged: (bindable, oldValue, newValue) =>
                  {
                      var ctrl = bindable as SelectProvisioningActionButton;
                      // The frame's colours are reset on every change, so each choice starts from
                      // a white background and the green border.
                      ctrl.frmSelectDecision.BackgroundColor = Color.White;
                      ctrl.frmSelectDecision.BorderColor = Color.FromHex("#57927F");

                      ApprovalActionType approvalActionType = (ApprovalActionType)newValue;
                      // Yes, No and WillNotReturn append their localized word to the current
                      // prefix. The text colour is the same green in every case.
                      switch (approvalActionType)
                      {
                          case ApprovalActionType.Yes:
                              ctrl.btnSelectDecision.Text = $"{ctrl.defaultSelectionText} {CultureUtility.GetResxNameByValue("Yes", false)}";
                              ctrl.btnSelectDecision.TextColor = Color.FromHex("#57927F");
                              break;
                          case ApprovalActionType.No:
                              ctrl.btnSelectDecision.Text = $"{ctrl.defaultSelectionText} {CultureUtility.GetResxNameByValue("No", false)}";
                              ctrl.btnSelectDecision.TextColor = Color.FromHex("#57927F");
                              break;
                          case ApprovalActionType.WillNotReturn:
                              ctrl.btnSelectDecision.Text = $"{ctrl.defaultSelectionText} {CultureUtility.GetResxNameByValue("LBL_DEPROVISIONED_WILLNOTRETURN_TEXT", false)}";
                              ctrl.btnSelectDecision.TextColor = Color.FromHex("#57927F");
                              break;
                          default:
                              // Unlisted values use the fixed "Provising_Action_First_Text" prefix
                              // rather than defaultSelectionText, so they ignore the user type.
                              ctrl.btnSelectDecision.Text = $"{CultureUtility.GetResxNameByValue("Provising_Action_First_Text", false)} {CultureUtility.GetResxNameByValue("No", false)}";
                              ctrl.btnSelectDecision.TextColor = Color.FromHex("#57927F");
                              break;
                      }
                  });

        public ApprovalActionType SelectedImage
        {
            get { return (ApprovalActionType)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        /// <summary>
        /// Run by a tap on the decision button or its frame, through BtnSelectDecision_Clicked.
        /// </summary>
        public static readonly BindableProperty SelectDecisionCommandProperty = BindableProperty.Create(
            propertyName: "SelectDecisionCommand",
                   returnType: typeof(ICommand),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: default(ICommand),
                   defaultBindingMode: BindingMode.OneWay);

        public ICommand SelectDecisionCommand
        {
            get { return (ICommand)GetValue(SelectDecisionCommandProperty); }
            set { SetValue(SelectDecisionCommandProperty, value); }
        }

        /// <summary>
        /// Passed to SelectDecisionCommand.Execute and never to CanExecute.
        /// </summary>
        public static readonly BindableProperty SelectDecisionCommandParameterProperty = BindableProperty.Create(
            propertyName: "SelectDecisionCommandParameter",
                   returnType: typeof(object),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: default(object),
                   defaultBindingMode: BindingMode.OneWay);


        public object SelectDecisionCommandParameter
        {
            get { return GetValue(SelectDecisionCommandParameterProperty); }
            set { SetValue(SelectDecisionCommandParameterProperty, value); }
        }

        public string SelectDecisionAutomationId { get; set; }


        /// <summary>
        /// Run by a tap anywhere in the details column, meaning the arrow, the "Details" label or
        /// their ContentViews.
        /// </summary>
        public static readonly BindableProperty DetailCommandProperty = BindableProperty.Create(
            propertyName: "DetailCommand",
                   returnType: typeof(ICommand),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: default(ICommand),
                   defaultBindingMode: BindingMode.OneWay);

        public ICommand DetailCommand
        {
            get { return (ICommand)GetValue(DetailCommandProperty); }
            set { SetValue(DetailCommandProperty, value); }
        }

        /// <summary>
        /// Passed to DetailCommand.Execute by the shared tap handler in LoadControl.
        /// </summary>
        public static readonly BindableProperty DetailCommandParameterProperty = BindableProperty.Create(
            propertyName: "DetailCommandParameter",
                   returnType: typeof(object),
                   declaringType: typeof(SelectProvisioningActionButton),
                   defaultValue: default(object),
                   defaultBindingMode: BindingMode.OneWay);


        public object DetailCommandParameter
        {
            get { return GetValue(DetailCommandParameterProperty); }
            set { SetValue(DetailCommandParameterProperty, value); }
        }

        void OnLabelClicked()
        {


            if (SelectDecisionCommand != null && SelectDecisionCommand.CanExecute(null))
            {
                SelectDecisionCommand.Execute(null);
            }
        }

        /// <summary>
        /// Wired both to the button's Clicked event and to a TapGestureRecognizer on the frame, so
        /// a tap on the frame's padding acts like a tap on the button.
        /// </summary>
        void BtnSelectDecision_Clicked(object sender, EventArgs e)
        {

            // CanExecute is asked with null while Execute receives the bound parameter. A command
            // that tests its argument in CanExecute sees null.
            if (SelectDecisionCommand != null && SelectDecisionCommand.CanExecute(null))
            {
                SelectDecisionCommand.Execute(SelectDecisionCommandParameter);
            }
        }

        void BtnDetail_Clicked(object sender, EventArgs e)
        {
            if (DetailCommand != null && DetailCommand.CanExecute(null))
            {
                DetailCommand.Execute(DetailCommandParameter);
            }
        }

        /// <summary>
        /// Builds the layout with the default property values: detail section on and the field-user
        /// prefix.
        /// </summary>
        public SelectProvisioningActionButton()
        {
            LoadControl();
        }

        /// <summary>
        /// Lays out the grid from ShowDetailSection and rewires the reused button and frame.
        /// Calling it again rebuilds from scratch and resets the caption to the prefix plus "No".
        /// </summary>
        void LoadControl()
        {
            // Frame content is null only before the first build, so the clearing runs on rebuilds
            // only. It removes the old rows, columns, children and frame taps, so the frame ends
            // with one tap recognizer.
            if (frmSelectDecision.Content != null)
            {
                Children.Clear();
                RowDefinitions.Clear();
                ColumnDefinitions.Clear();
                frmSelectDecision.GestureRecognizers.Clear();
                // Replacing the frame's content releases btnSelectDecision from the frame before
                // it is placed in it again further down.
                frmSelectDecision.Content = new Grid();
            }

            // The total height is 56 on tablets and iOS, or 66 elsewhere. With the detail section
            // on, the height is raised below to the sum of both rows and the spacing.
            HeightRequest = (Device.Idiom == TargetIdiom.Tablet || Device.RuntimePlatform == Device.iOS) ? 56 : 66;

            Margin = new Thickness(16, 0, 15, 0);

            // The first row is 50 units on tablets and iOS and 56 elsewhere. It holds the frame,
            // or the frame and the arrow when details are shown.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength((Device.Idiom == TargetIdiom.Tablet || Device.RuntimePlatform == Device.iOS) ? 50 : 56, GridUnitType.Absolute) });
            if (ShowDetailSection)
            {

                // The three star columns split the width 70:10:20. On a 300-unit-wide grid that
                // gives 210 for the frame, 30 for the divider and 60 for the details.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength((Device.Idiom == TargetIdiom.Tablet || Device.RuntimePlatform == Device.iOS) ? 50 : 40, GridUnitType.Absolute) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

                RowSpacing = 4;
                // Example: on a tablet or iOS this gives 50 + 50 + 4 = 104, and elsewhere 56 + 40
                // + 4 = 100.
                HeightRequest = RowDefinitions[0].Height.Value + RowDefinitions[1].Height.Value + RowSpacing;
            }
            else
            {
                // Without details the single column is a fixed 100 units wide rather than a share
                // of the width.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) });
            }

            ColumnSpacing = 0;

            btnSelectDecision.BackgroundColor = Color.Transparent;
            // This resets the caption, so a CustomLableTitle or a Yes choice shown earlier is lost
            // on a rebuild.
            btnSelectDecision.Text = defaultSelectionText + " " + CultureUtility.GetResxNameByValue("No", false);
            btnSelectDecision.TextColor = Color.FromHex("#57927F");
            btnSelectDecision.FontSize = Device.RuntimePlatform == Device.iOS ? 14 : 13;
            btnSelectDecision.Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(16, 8, 0, 8) : new Thickness(16, 0, 0, 0);
            btnSelectDecision.HorizontalOptions = LayoutOptions.StartAndExpand;
            btnSelectDecision.VerticalOptions = LayoutOptions.Center;
            // Removing the handler before adding it keeps the reused button at one subscription,
            // however many times LoadControl runs.
            btnSelectDecision.Clicked -= BtnSelectDecision_Clicked;
            btnSelectDecision.Clicked += BtnSelectDecision_Clicked;
            // An AutomationId that is already set is kept. Only an empty one gets the default.
            if (string.IsNullOrEmpty(btnSelectDecision.AutomationId))
                btnSelectDecision.AutomationId = "SelectDecisionButton";

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += BtnSelectDecision_Clicked;
            frmSelectDecision.GestureRecognizers.Add(tapGestureRecognizer);

            frmSelectDecision.Content = btnSelectDecision;

            // The frame stays in column 0 and spans both rows when details are shown, so it is
            // centred beside the arrow and label.
            Grid.SetColumn(frmSelectDecision, 0);
            Grid.SetRow(frmSelectDecision, 0);
            if (ShowDetailSection)
            {
                Grid.SetRowSpan(frmSelectDecision, 2);
            }

            Children.Add(frmSelectDecision);


            if (ShowDetailSection)
            {
                // A 1-unit grey vertical line fills the 10-star middle column across both rows.
                // Its -15 top margin lifts it 15 units above row 0.
                var borderSection = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 1,
                    Color = Color.FromHex("#E4E4E4"),
                    Margin = new Thickness(0, -15, 0, 0)
                };
                Grid.SetRow(borderSection, 0);
                Grid.SetRowSpan(borderSection, 2);
                Grid.SetColumn(borderSection, 1);
                Children.Add(borderSection);

               

                ContentView arrowContView = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                btnDetailArrow.Source = "icon_arrow_right_big_2x.png";
                btnDetailArrow.AutomationId = "SelectDetailsArrowOption";
                btnDetailArrow.Aspect = Aspect.Fill;
                btnDetailArrow.HorizontalOptions = LayoutOptions.Center;
                btnDetailArrow.VerticalOptions = LayoutOptions.End;
                btnDetailArrow.BackgroundColor = Color.Transparent;
                // One recognizer is added to the arrow, the "Details" label and both their
                // ContentViews, so a tap on any of them runs the same DetailCommand check and
                // call.
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += (ea, sa) =>
                {
                    if (DetailCommand != null && DetailCommand.CanExecute(null))
                    {
                        DetailCommand.Execute(DetailCommandParameter);
                    }
                };
                arrowContView.GestureRecognizers.Add(tap);
                btnDetailArrow.GestureRecognizers.Add(tap);
                arrowContView.Content = btnDetailArrow;
                Grid.SetColumn(arrowContView, 2);
                Grid.SetRow(arrowContView, 0);
                Children.Add(arrowContView);

                // The "Details" caption sits in row 1 under the arrow. Its ContentView fills the
                // cell, so the whole lower right area takes taps.
                ContentView detailContView = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Label detailLabel = new Label
                {
                    Text = CultureUtility.GetResxNameByValue("Details", false),
                    TextColor = Color.FromHex("#444444"),
                    Opacity = 0.6,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14,
                    FontFamily = "FontNormal",
                    AutomationId = "SelectDetailsOptionLabel"
                };

                detailContView.Content = detailLabel;
                detailContView.GestureRecognizers.Add(tap);
                detailLabel.GestureRecognizers.Add(tap);
                Grid.SetColumn(detailContView, 2);
                Grid.SetRow(detailContView, 1);
                Children.Add(detailContView);
            }
        }
    }
    #endregion
}
