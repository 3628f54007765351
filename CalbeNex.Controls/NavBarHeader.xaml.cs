/*
 * Builds a three-column navigation bar in code. The bar has a hamburger button on the left, a
 * centre slot that shows either a logo image or a title label, and a search button on the right.
 * The constructor lays out the grid and creates the child controls, taking their styles from
 * application-level resources. After that, the bindable properties' change callbacks update those
 * same child fields in place. Button taps go to bound ICommand properties with a null parameter,
 * and only when a command is set and CanExecute allows it. Change callbacks run only when a value
 * changes, so LoadControl reads the current property values once to give the children their
 * starting state.
 */
using System.Windows.Input;
using Xamarin.Forms;
namespace CalbeNex.Controls
{
	public class NavBarHeader : Grid
    {
        #region PROPERTIES

        /// <summary>
        /// Two-way string title. The change callback copies the new value into headerLabel, which
        /// is on screen only while IsVisibleHeaderImage is false and the centre slot holds the
        /// label.
        /// </summary>
        public static BindableProperty DetailPageHeaderProperty = BindableProperty.Create(nameof(DetailPageHeader),
           typeof(string), typeof(NavBarHeader),
           null, BindingMode.TwoWay, null,
           (bindable, oldValue, newValue) =>
           {
               if (bindable is NavBarHeader control)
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

		/// <summary>
		/// Runs when the hamburger button is clicked. It has no change callback because the click
		/// handler reads the property at tap time.
		/// </summary>
		public static readonly BindableProperty HamburgerTappedCommandProperty =
			BindableProperty.Create(
			propertyName: "HamburgerTappedCommand",
			returnType: typeof(ICommand),
            declaringType: typeof(NavBarHeader));

        public ICommand HamburgerTappedCommand
        {
            get => (ICommand)GetValue(HamburgerTappedCommandProperty);
            set => SetValue(HamburgerTappedCommandProperty, value);
        }
        /// <summary>
        /// Defaults to true. The callback shows or hides the right-hand search button, and that
        /// column stays a fixed 56 wide either way.
        /// </summary>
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
                    if (bindable is NavBarHeader control)
                    {
                        control.searchButton.IsVisible = control.IsVisibleSearchIcon;
                    }
                });

        /// <summary>
        /// Chooses the content of the centre slot: true puts headerImage into headerView, and false
        /// puts headerLabel there. The default is true and LoadControl also starts with the image,
        /// so the two agree before any change. For example, setting it to false swaps the logo out
        /// for the DetailPageHeader text.
        /// </summary>
        public static readonly BindableProperty IsVisibleHeaderImageIconProperty =
            BindableProperty.Create(
                "IsVisibleHeaderImage",
                typeof(bool),
                declaringType: typeof(Image),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is NavBarHeader control)
                    {
                        if (control.IsVisibleHeaderImage)
                            control.headerView.Content = control.headerImage;
                        else
                            control.headerView.Content = control.headerLabel;
                    }
                });

        /// <summary>
        /// Shows or hides the left-hand hamburger button; the default is true.
        /// </summary>
        public static readonly BindableProperty IsVisibleHumbergerIconProperty =
            BindableProperty.Create(
                "IsVisibleHumbergerIcon",
                typeof(bool),
                declaringType: typeof(ImageButton),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is NavBarHeader control)
                    {
                        control.hamburgerButton.IsVisible = control.IsVisibleHumbergerIcon;
                    }
                });

        /// <summary>
        /// Holds the same BindableProperty object as IsVisibleHeaderImageIconProperty, so either
        /// field identifies the one property registered under the name IsVisibleHeaderImage.
        /// </summary>
        public static readonly BindableProperty IsVisibleHeaderImageProperty = IsVisibleHeaderImageIconProperty;

        public bool IsVisibleSearchIcon
        {
            get { return (bool)GetValue(IsVisibleSearchIconProperty); }
            set { SetValue(IsVisibleSearchIconProperty, value); }
        }

        public bool IsVisibleHeaderImage
        {
            get { return (bool)GetValue(IsVisibleHeaderImageIconProperty); }
            set { SetValue(IsVisibleHeaderImageIconProperty, value); }
        }

        public bool IsVisibleHumbergerIcon
        {
            get { return (bool)GetValue(IsVisibleHumbergerIconProperty); }
            set { SetValue(IsVisibleHumbergerIconProperty, value); }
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



        /// <summary>
        /// Hides nothing. It swaps the hamburger button's style between the notification variant
        /// (true, the default) and the plain main-menu style (false).
        /// </summary>
        public static readonly BindableProperty IsVisibleNotificationIconProperty =
            BindableProperty.Create(
                "IsVisibleNotificationIcon",
                typeof(bool),
                declaringType: typeof(ImageButton),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is NavBarHeader control)
                    {
                        control.hamburgerButton.Style = control.IsVisibleNotificationIcon
                            ? (Style)Application.Current.Resources["headerNav_MainMenu_Notification"]
                            : (Style)Application.Current.Resources["headerNav_MainMenu"];
                    }
                });

        public bool IsVisibleNotificationIcon
        {
            get { return (bool)GetValue(IsVisibleNotificationIconProperty); }
            set { SetValue(IsVisibleNotificationIconProperty, value); }
        }

        #endregion

        /// <summary>
        /// Placeholder instances. LoadControl replaces headerLabel, searchButton, hamburgerButton
        /// and headerImage with styled ones, and the change callbacks act on whichever instance
        /// each field holds at that moment.
        /// </summary>
        Label headerLabel = new Label();
        ImageButton searchButton = new ImageButton();
        ImageButton hamburgerButton = new ImageButton();
        Image headerImage = new Image();
        ContentView headerView = new ContentView();

        public NavBarHeader()
        {
            LoadControl();
        }

        /// <summary>
        /// Builds a single row that is 56 high on phones and 65 on other idioms. The columns are
        /// 56, star and 56, so the centre slot takes whatever width is left. Every style key read
        /// here must exist in Application.Current.Resources when the control is constructed.
        /// </summary>
        void LoadControl()
        {
            //RowDefinitions
            RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Phone ? 56 : 65 });

            //ColumnDefinitions 
            ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });

            // ImageButton
            hamburgerButton = new ImageButton
            {
                Style = IsVisibleNotificationIcon
                    ? (Style)Xamarin.Forms.Application.Current.Resources["headerNav_MainMenu_Notification"]
                    : (Style)Xamarin.Forms.Application.Current.Resources["headerNav_MainMenu"],
                AutomationId = "MainHumbergerIcon"
            };
            // Runs HamburgerTappedCommand with a null parameter, skipping it when no command is
            // bound or CanExecute returns false.
            hamburgerButton.Clicked += (sa, ea) =>
            {
                if (HamburgerTappedCommand != null && HamburgerTappedCommand.CanExecute(null))
                    HamburgerTappedCommand.Execute(null);
            };
            // Added with no row or column set, so it takes the grid defaults of row 0, column 0,
            // which is the left slot.
            Children.Add(hamburgerButton);

            // PageTitle
            headerLabel = new Label
            {
                Style = (Style)Application.Current.Resources["screenHeaderTitle"],
                Text = DetailPageHeader
            };

            // Logo
            headerImage = new Image
            {
                Style = (Style)Application.Current.Resources["screenHeaderLogo"],
            };

            // The label is never added to the grid itself. It appears only when the
            // IsVisibleHeaderImage callback puts it into headerView, which sits in the centre
            // column.
            headerView.Content = headerImage;
            Grid.SetRow(headerView, 0);
            Grid.SetColumn(headerView, 1);
            Children.Add(headerView);

            // ImageButton
            searchButton = new ImageButton
            {
                Style = (Style)Application.Current.Resources["headerNav_Search"],
                IsVisible = IsVisibleSearchIcon,
                AutomationId = "navbarheadersearchicon"
            };
            // Uses the same guard as the hamburger handler, this time for SearchTappedCommand.
            searchButton.Clicked += (sa, ea) =>
            {
                if (SearchTappedCommand != null && SearchTappedCommand.CanExecute(null))
                    SearchTappedCommand.Execute(null);
            };

            Grid.SetRow(searchButton, 0);
            Grid.SetColumn(searchButton, 2);
            Children.Add(searchButton);
        }  
    }
}
