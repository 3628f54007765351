/*
 * Builds a header bar for modal panels, with a left slot holding either a back button or a
 * hamburger button, a centred title, and a divider line one unit high beneath them. LoadControls
 * sets up a grid of two rows and three columns and creates the children with styles from
 * application resources. Bindable property callbacks then update those children.
 * IsVisibleHamburger switches the left slot between the two buttons. Each button's click runs its
 * bound command with a null parameter, only when the command exists and can execute.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class NavBarModelPanelHeader : Grid
    {
        #region PROPERTIES
        /// <summary>
        /// The callback writes the title into headerLabel. LoadControls first creates the label
        /// with the value current at construction time, which is null by default.
        /// </summary>
        public static BindableProperty DetailPageHeaderProperty = BindableProperty.Create(nameof(DetailPageHeader),
           typeof(string), typeof(NavBarModelPanelHeader),
           null, BindingMode.TwoWay, null,
           (bindable, oldValue, newValue) =>
           {
               if (bindable is NavBarModelPanelHeader control)
               {
                   control.headerLabel.Text = control.DetailPageHeader;
               }
           });

        public string DetailPageHeader
        {
            get
            {
                return (string)GetValue(DetailPageHeaderProperty);
            }
            set
            {
                SetValue(DetailPageHeaderProperty, value);
            }
        }

        public static readonly BindableProperty HamburgerTappedCommandProperty =
            BindableProperty.Create(
            propertyName: "HamburgerTappedCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(NavBarModelPanelHeader));

        public ICommand HamburgerTappedCommand
        {
            get => (ICommand)GetValue(HamburgerTappedCommandProperty);
            set => SetValue(HamburgerTappedCommandProperty, value);
        }
        /// <summary>
        /// Command for the back button, read at click time in the same way as
        /// HamburgerTappedCommand.
        /// </summary>
        public static readonly BindableProperty GoBackCommandProperty =
            BindableProperty.Create(
            propertyName: "GoBackCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(NavBarModelPanelHeader));

        public ICommand GoBackCommand
        {
            get => (ICommand)GetValue(GoBackCommandProperty);
            set => SetValue(GoBackCommandProperty, value);
        }

        /// <summary>
        /// Both left buttons share row 0, column 0, and the callback keeps exactly one of them
        /// visible. True shows the hamburger and hides the back button, and false does the reverse.
        /// The default of false matches LoadControls, which starts with the hamburger hidden and
        /// the back button shown.
        /// </summary>
        public static readonly BindableProperty IsVisibleHamburgerProperty =
            BindableProperty.Create(
                "IsVisibleHamburger",
                typeof(bool),
                declaringType: typeof(NavBarModelPanelHeader),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is NavBarModelPanelHeader control)
                    {
                        control.hamburgerButton.IsVisible = control.IsVisibleHamburger;
                        control.goBackButton.IsVisible = !control.IsVisibleHamburger;
                    }
                });

        public bool IsVisibleHamburger
        {
            get { return (bool)GetValue(IsVisibleHamburgerProperty); }
            set { SetValue(IsVisibleHamburgerProperty, value); }
        }
        #endregion
        #region PROPERTIES
        public static readonly BindableProperty IsVisibleSearchIconProperty =
            BindableProperty.Create(
                "IsVisibleSearchIcon",
                typeof(bool),
                declaringType: typeof(ImageButton),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is NavBarModelPanelHeader control)
                    {
                        control.searchButton.IsVisible = control.IsVisibleSearchIcon;
                        control.searchButton.AutomationId = "navbarheadersearchicon";
                    }
                });

        public bool IsVisibleSearchIcon
        {
            get { return (bool)GetValue(IsVisibleSearchIconProperty); }
            set { SetValue(IsVisibleSearchIconProperty, value); }
        }

        public static readonly BindableProperty SearchTappedCommandProperty =
                BindableProperty.Create(
                propertyName: "SearchTappedCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(NavBarHeader));

        public ICommand SearchTappedCommand
        {
            get => (ICommand)GetValue(SearchTappedCommandProperty);
            set => SetValue(SearchTappedCommandProperty, value);
        }
        #endregion


        Label headerLabel = new Label();
        /// <summary>
        /// Assigned only in LoadControls, which the constructor runs, so the callbacks that touch
        /// goBackButton and hamburgerButton find them already set.
        /// </summary>
        ImageButton goBackButton;
        ImageButton searchButton = new ImageButton();
        ImageButton hamburgerButton;
        public NavBarModelPanelHeader()
        {
            LoadControls();
        }

        /// <summary>
        /// Centres the bar vertically and sets RowSpacing to zero so the 1-unit divider row sits
        /// directly under the 56-unit bar row. The columns are 56, star and 56, as in the main
        /// navigation bar.
        /// </summary>
        void LoadControls()
        {
            VerticalOptions = LayoutOptions.Center;
            RowSpacing = 0;

            //RowDefinitions
            this.RowDefinitions.Add(new RowDefinition { Height = 56 });
            this.RowDefinitions.Add(new RowDefinition { Height = 1 });

            //ColumnDefinitions 
            ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });

            // ImageButton
            goBackButton = new ImageButton
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["modalPanelHeaderNav_Back"]
            };
            // Runs GoBackCommand with a null parameter only when a command is bound and CanExecute
            // allows it.
            goBackButton.Clicked += (sa, ea) =>
            {
                if (GoBackCommand != null && GoBackCommand.CanExecute(null))
                    GoBackCommand.Execute(null);
            };
            // Added with no row or column set, so it lands in row 0, column 0. The hamburger
            // button below is placed in the same cell.
            Children.Add(goBackButton);

            // ImageButton
            hamburgerButton = new ImageButton
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["headerNav_MainMenu"],
                IsVisible = false,
            };
            hamburgerButton.Clicked += (sa, ea) =>
            {
                if (HamburgerTappedCommand != null && HamburgerTappedCommand.CanExecute(null))
                    HamburgerTappedCommand.Execute(null);
            };
            Children.Add(hamburgerButton);

            // PageTitle
            headerLabel = new Label
            {
                Style = (Style)Application.Current.Resources["modalPanelPageTitle"],
                Text = DetailPageHeader
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 1);
            Children.Add(headerLabel);

            // Divider placed in row 1 and spanning all three columns, giving a full-width line
            // under the bar.
            var box = new BoxView
            {
                Style = (Style)Application.Current.Resources["screenHeaderDivider"]
            };
            Grid.SetRow(box, 1);
            Grid.SetColumnSpan(box, 3);
            Children.Add(box);
        }
    }
}
