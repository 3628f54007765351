/*
 * A header bar for a message-centre page, built in code as a one-row Grid with a back button, a
 * two-part centred title, and up and down arrow buttons. The constructor calls LoadControls once
 * to lay out the columns and create every child. After that, each bindable property's change
 * callback pushes its new value onto the matching child, such as label text or button visibility.
 * The three buttons read their command properties only when clicked, so commands can be bound or
 * replaced at any time.
 */
using System.Windows.Input;
using CalbeNex.Common;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public class NavBarPanelHeaderMessageCenter : Grid
    {
        #region properties

        #region Bindable Properties

        /// <summary>
        /// Title text for the left half of the centred header; the change callback copies it into
        /// headerLabel, so the label only follows changes made after construction.
        /// </summary>
        public static BindableProperty DetailPageHeaderProperty = BindableProperty.Create(nameof(DetailPageHeader), typeof(string)
            , typeof(NavBarPanelHeaderMessageCenter), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                var self = bindable as NavBarPanelHeaderMessageCenter;
                if (self != null)
                {
                    // Reads back through the property getter rather than using newValue; inside
                    // the callback both hold the value just set.
                    self.headerLabel.Text = self.DetailPageHeader;
                   
                }
            });


        public string DetailPageHeader
        {
            set { SetValue(DetailPageHeaderProperty, value); }
            get { return (string)GetValue(DetailPageHeaderProperty); }
        }

        /// <summary>
        /// Title text for the right half of the header, copied into headerLabel1 the same way as
        /// DetailPageHeader.
        /// </summary>
        public static BindableProperty DetailPageHeader1Property = BindableProperty.Create(nameof(DetailPageHeader1), typeof(string)
            , typeof(NavBarPanelHeaderMessageCenter), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                var self = bindable as NavBarPanelHeaderMessageCenter;
                if (self != null)
                {
                    self.headerLabel1.Text = self.DetailPageHeader1;

                }
            });


        public string DetailPageHeader1
        {
            set { SetValue(DetailPageHeader1Property, value); }
            get { return (string)GetValue(DetailPageHeader1Property); }
        }

        /// <summary>
        /// This property has no change callback because the back button's click handler reads it at
        /// tap time; a null command makes the tap do nothing.
        /// </summary>
        public static readonly BindableProperty GoBackCommandProperty =
              BindableProperty.Create(
                 nameof(GoBackCommand),
                 typeof(ICommand),
                   typeof(NavBarPanelHeaderMessageCenter),
                 default(ICommand)

              );

        public ICommand GoBackCommand
        {
            set { SetValue(GoBackCommandProperty, value); }
            get { return (ICommand)GetValue(GoBackCommandProperty); }
        }

        /// <summary>
        /// Defaults to true, so the back button shows unless a caller turns it off.
        /// </summary>
        public static readonly BindableProperty IsVisibleGoBackIconProperty =
            BindableProperty.Create(
               nameof(IsVisibleGoBackIcon),
               typeof(bool),
               typeof(ImageButton),
               true,
               BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
               {
                   var self = bindable as NavBarPanelHeaderMessageCenter;
                   if (self != null)
                   {
                       self.goBackButton.IsVisible = self.IsVisibleGoBackIcon;

                   }
               });

        public bool IsVisibleGoBackIcon
        {
            set { SetValue(IsVisibleGoBackIconProperty, value); }
            get { return (bool)GetValue(IsVisibleGoBackIconProperty); }
        }

        /// <summary>
        /// Shows or hides the up arrow button through the change callback.
        /// </summary>
        public static readonly BindableProperty IsVisibleUpArrowIconProperty =
           BindableProperty.Create(
              nameof(IsVisibleUpArrowIcon),
              typeof(bool),
              typeof(ImageButton),
              null,
              BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
              {
                  var self = bindable as NavBarPanelHeaderMessageCenter;
                  if (self != null)
                  {
                      self.upArrowButton.IsVisible = self.IsVisibleUpArrowIcon;

                  }
              });

        public bool IsVisibleUpArrowIcon
        {
            set { SetValue(IsVisibleUpArrowIconProperty, value); }
            get { return (bool)GetValue(IsVisibleUpArrowIconProperty); }
        }

        /// <summary>
        /// Runs when the up arrow is tapped, with UpArrowCommandParameter as its argument; like
        /// GoBackCommand, it is looked up only at click time.
        /// </summary>
        public static readonly BindableProperty UpArrowTappedCommandProperty =
              BindableProperty.Create(
                 nameof(UpArrowTappedCommand),
                 typeof(ICommand),
                   typeof(NavBarPanelHeaderMessageCenter),
                 default(ICommand)

              );

        public ICommand UpArrowTappedCommand
        {
            set { SetValue(UpArrowTappedCommandProperty, value); }
            get { return (ICommand)GetValue(UpArrowTappedCommandProperty); }
        }



        /// <summary>
        /// Shows or hides the down arrow button, mirroring IsVisibleUpArrowIcon.
        /// </summary>
        public static readonly BindableProperty IsVisibleDownArrowIconProperty =
           BindableProperty.Create(
              nameof(IsVisibleDownArrowIcon),
              typeof(bool),
              typeof(ImageButton),
              null,
              BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
              {
                  var self = bindable as NavBarPanelHeaderMessageCenter;
                  if (self != null)
                  {
                      self.downArrowButton.IsVisible = self.IsVisibleDownArrowIcon;

                  }
              });

        public bool IsVisibleDownArrowIcon
        {
            set { SetValue(IsVisibleDownArrowIconProperty, value); }
            get { return (bool)GetValue(IsVisibleDownArrowIconProperty); }
        }

        /// <summary>
        /// Runs when the down arrow is tapped, with DownArrowCommandParameter as its argument.
        /// </summary>
        public static readonly BindableProperty DownArrowTappedCommandProperty =
              BindableProperty.Create(
                 nameof(DownArrowTappedCommand),
                 typeof(ICommand),
                   typeof(NavBarPanelHeaderMessageCenter),
                 default(ICommand)

              );

        public ICommand DownArrowTappedCommand
        {
            set { SetValue(DownArrowTappedCommandProperty, value); }
            get { return (ICommand)GetValue(DownArrowTappedCommandProperty); }
        }
        

        /// <summary>
        /// Passed to UpArrowTappedCommand.Execute.
        /// </summary>
        public static readonly BindableProperty UpArrowCommandParameterProperty =
          BindableProperty.Create(
             nameof(UpArrowCommandParameter),
             typeof(object),
               typeof(TelnotraMultipleActionButtonsPanel),
              default(object)

          );

        public object UpArrowCommandParameter
        {
            set { SetValue(UpArrowCommandParameterProperty, value); }
            get { return GetValue(UpArrowCommandParameterProperty); }
        }

        public static readonly BindableProperty DownArrowCommandParameterProperty =
          BindableProperty.Create(
             nameof(DownArrowCommandParameter),
             typeof(object),
               typeof(TelnotraMultipleActionButtonsPanel),
              default(object)

          );

        public object DownArrowCommandParameter
        {
            set { SetValue(DownArrowCommandParameterProperty, value); }
            get { return GetValue(DownArrowCommandParameterProperty); }
        }


        #endregion


        #endregion


        #region private properties
        /// <summary>
        /// LoadControls replaces these initial instances, except headerView and its content, before
        /// the constructor returns. The property callbacks use these fields, so later changes reach
        /// the controls that are actually in the tree.
        /// </summary>
        private Label headerLabel = new Label();
        private Label headerLabel1 = new Label();
        private ImageButton goBackButton = new ImageButton();
        private ImageButton upArrowButton= new ImageButton();
        private ImageButton downArrowButton = new ImageButton();
        private ContentView headerView = new ContentView();
        private Grid headerGrid = new Grid();

        #endregion

        /// <summary>
        /// Any property a caller sets after this point is shown through its change callback,
        /// because LoadControls has already created the controls.
        /// </summary>
        public NavBarPanelHeaderMessageCenter()
        {
            LoadControls();

            VerticalOptions = LayoutOptions.FillAndExpand;

        }



        #region private methods

        /// <summary>
        /// The grid has six columns: a 5-unit margin, the back button (56 wide on phones, 70
        /// elsewhere), a star column for the title, two 35-unit arrow columns, and a closing 5-unit
        /// margin. Children are placed by index 1 to 4, so adding or removing a column means
        /// renumbering every SetColumn call.
        /// </summary>
        void LoadControls()
        {
            // Single row, 56 units high on phones and 65 on tablets and other devices.
            RowDefinitions.Add(new RowDefinition
            {
                Height = Device.Idiom == TargetIdiom.Phone ? 56 : 65,
            });


            ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = Device.Idiom == TargetIdiom.Phone ? 56 : 70});

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


            ColumnDefinitions.Add(new ColumnDefinition { Width = 35 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 35 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });

            // Zero spacing, so the fixed widths above add up exactly with no gaps between columns.
            ColumnSpacing = 0;

            // First column holding the go back icon
            goBackButton = new ImageButton
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["modalPanelHeaderNav_Back"],
                IsVisible = IsVisibleGoBackIcon
               
            };
            // The tap passes null as the command parameter and runs the command only when it is
            // set and CanExecute(null) returns true.
            goBackButton.Clicked += (sender, args) =>
            {
                if (GoBackCommand != null && GoBackCommand.CanExecute(null))
                {
                    GoBackCommand.Execute(null);
                }
            };
            Grid.SetRow(goBackButton, 0);
            Grid.SetColumn(goBackButton, 1);

            Children.Add(goBackButton);

            // second column holding the grid and header details
            headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } },
                HorizontalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                    {                        
                  new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                  new ColumnDefinition{ Width = new GridLength(2, GridUnitType.Star)},
                  new ColumnDefinition{ Width = new GridLength(2, GridUnitType.Star)},
                  new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                    },
                VerticalOptions = LayoutOptions.Center
            };


            // Inside a centred inner grid with 1:2:2:1 star columns, this label sits in column 1,
            // aligned to its end and dimmed to 0.7 opacity, so its text meets headerLabel1 at the
            // centre line. For example, if the inner grid got 300 units, its columns would be 50,
            // 100, 100 and 50.
            headerLabel = new Label
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["modalPanelPageTitle"],
                Padding = new Thickness(0, 0, 1, 0),
                Opacity = 0.7,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Text = DetailPageHeader,

            };

            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 1);

            headerGrid.Children.Add(headerLabel);

            // Placed in inner column 2 and aligned to the start at full opacity, so the second
            // title part begins where the first ends.
            headerLabel1 = new Label
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["modalPanelPageTitle"],
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                Text = DetailPageHeader1,

            };

            Grid.SetRow(headerLabel1, 0);
            Grid.SetColumn(headerLabel1, 2);

            headerGrid.Children.Add(headerLabel1);
            // add to grid

            headerView.Content =  headerGrid;

            // The header wrapper takes the star column 2 of the outer grid, so it gets all the
            // width the fixed columns leave.
            Grid.SetRow(headerView, 0);
            Grid.SetColumn(headerView, 2);

            Children.Add(headerView);


            // Only the initial visibility comes from the property here; after that the
            // IsVisibleUpArrowIcon callback updates this instance.
            upArrowButton = new ImageButton
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["headerNav_Up"],
                IsVisible = IsVisibleUpArrowIcon

            };
            // CanExecute is checked with null, while Execute receives UpArrowCommandParameter.
            upArrowButton.Clicked += (sender, args) =>
            {
                if (UpArrowTappedCommand != null && UpArrowTappedCommand.CanExecute(null))
                {
                    UpArrowTappedCommand.Execute(UpArrowCommandParameter);
                }
            };

            Grid.SetRow(upArrowButton, 0);
            Grid.SetColumn(upArrowButton, 3);

            Children.Add(upArrowButton);

            // Built the same way as the up arrow, in outer column 4 with its own style key.
            downArrowButton = new ImageButton
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["headerNav_Down"],
                IsVisible = IsVisibleDownArrowIcon

            };
            // Same pattern as the up arrow, using DownArrowTappedCommand and
            // DownArrowCommandParameter.
            downArrowButton.Clicked += (sender, args) =>
            {
                if (DownArrowTappedCommand != null && DownArrowTappedCommand.CanExecute(null))
                {
                    DownArrowTappedCommand.Execute(DownArrowCommandParameter);
                }
            };
            Grid.SetRow(downArrowButton, 0);
            Grid.SetColumn(downArrowButton, 4);

            Children.Add(downArrowButton);

        }
        #endregion
    }
}
