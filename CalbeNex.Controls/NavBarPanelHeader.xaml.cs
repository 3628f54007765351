/*
 * Builds a fixed navigation bar as a one-row, three-column grid: a left slot for menu and back
 * buttons, a centre slot showing either a logo image or a title label, and a right slot for a
 * search button. The child controls are created and styled in the constructor. Bindable properties
 * then update those controls through their change callbacks. Each button's Clicked handler
 * forwards to a bound ICommand only when the command is set and its CanExecute(null) returns true.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public class NavBarPanelHeader : Grid
    {

        /// <summary>
        /// The controls created by these initializers are replaced in LoadControls. Only the
        /// instances assigned there are the ones added to the grid or swapped into the centre slot.
        /// </summary>
        Label headerLabel = new Label();

        ImageButton hamburgerButton = new ImageButton();
        ImageButton goBackButton = new ImageButton();
        ImageButton searchButton = new ImageButton();

        /// <summary>
        /// Stays the same instance for the control's lifetime; the header-image flag swaps its
        /// Content between headerImage and headerLabel.
        /// </summary>
        ContentView headerView = new ContentView();
        Image headerImage = new Image();

        public NavBarPanelHeader()
        {
            LoadControls();
        }

        /// <summary>
        /// Every style is read by key from Application.Current.Resources, so the application and
        /// those keys must exist before this control is constructed.
        /// </summary>
        void LoadControls()
        {
            ColumnSpacing = 0;

            // Phones get a 56-unit row and 56-unit side columns; other idioms get a 65-unit row
            // and 68-unit side columns. The star column in the middle takes the remaining width.
            RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Phone ? 56 : 65 });

            ColumnDefinitions.Add(new ColumnDefinition { Width = Device.Idiom == TargetIdiom.Phone ? 56 : 68 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = Device.Idiom == TargetIdiom.Phone ? 56 : 68 });

            #region MainMenu


            // IsVisible copies the property value at construction time, which is the default true
            // unless a value was already set. Later changes reach the button through the
            // property's change callback.
            hamburgerButton = new ImageButton
            {
                Style = (Style)Application.Current.Resources["headerNav_MainMenu"],
                IsVisible = IsVisibleHamburgerIcon,
            };
            // A null command makes the tap a no-op. A command whose CanExecute(null) is false is
            // skipped rather than executed.
            hamburgerButton.Clicked += (sa, ea) =>
            {
                if (HamburgerTappedCommand?.CanExecute(null) == true)
                {
                    HamburgerTappedCommand.Execute(null);
                }
            };            

            // No row or column is set here, so the button falls into the grid's default cell, row
            // 0 and column 0. This is the same cell as the back button, so the two visibility
            // flags decide which icon shows.
            Children.Add(hamburgerButton);

            #endregion

            #region GoBack

            // TranslationY moves the button 6 units down after layout, on top of its vertical
            // centring.
            goBackButton = new ImageButton
            {
                Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Back"],
                IsVisible = IsVisibleGoBackIcon,
                TranslationY = 6,
                VerticalOptions = LayoutOptions.Center
            };
            goBackButton.Clicked += (sa, ea) =>
            {
                if (GoBackCommand?.CanExecute(null) == true)
                {
                    GoBackCommand.Execute(null);
                }
            };

            Grid.SetRow(goBackButton, 0);
            Grid.SetColumn(goBackButton, 0);
            Children.Add(goBackButton);

            #endregion            

            #region Header Label

            // The label is not added to the grid. It only appears when the header-image flag is
            // turned off. DetailPageHeader usually still holds its null default here; later values
            // arrive through the property's change callback.
            headerLabel = new Label
            {
                Style = (Style) Application.Current.Resources["screenHeaderTitle"],
                Text = DetailPageHeader,
            };
            // end header label

            headerImage = new Image
            {
                Style = (Style)Application.Current.Resources["screenHeaderLogo"],                
            };

            // The logo is shown first because the header-image flag defaults to true. A change
            // callback only runs when the value actually changes, so nothing else sets this
            // initial content.
            headerView.Content = headerImage;

            Grid.SetRow(headerView, 0);
            Grid.SetColumn(headerView, 1);
            Children.Add(headerView);

            #endregion


            #region Search

            // Tap handling follows the same guarded pattern as the menu and back buttons.
            searchButton = new ImageButton
            {
                Style = (Style)Application.Current.Resources["headerNav_Search"],
                IsVisible = IsVisibleSearchIcon,
            };
            searchButton.Clicked += (sa, ea) =>
            {
                if (SearchTappedCommand?.CanExecute(null) == true)
                {
                    SearchTappedCommand.Execute(null);
                }
            };

            Grid.SetRow(searchButton, 0);
            Grid.SetColumn(searchButton, 2);

            Children.Add(searchButton);

            #endregion
        }


        #region [ Property Region ]

        /// <summary>
        /// Each new title value is written straight to headerLabel, even while the logo is the
        /// visible content. The text is therefore already in place when the label is swapped in.
        /// </summary>
        public static BindableProperty DetailPageHeaderProperty = BindableProperty.Create(nameof(DetailPageHeader), typeof(
                string), typeof(NavBarPanelHeader),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is NavBarPanelHeader self)
                {
                    self.headerLabel.Text = self.DetailPageHeader;
                }
            }
            );

        public string DetailPageHeader
        {
            get => (string)GetValue(DetailPageHeaderProperty);
            set => SetValue(DetailPageHeaderProperty, value);
        }

        /// <summary>
        /// Setting this to false puts headerLabel into the centre slot, and setting it to true
        /// restores headerImage. Only one of them is ever the content of headerView.
        /// </summary>
        public static readonly BindableProperty IsVisibleHeaderImageIconProperty = BindableProperty.Create(propertyName: nameof(IsVisibleHeaderImage),
            returnType: typeof(bool),
            declaringType: typeof(Image),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is NavBarPanelHeader header)
                {
                    if (header.IsVisibleHeaderImage)
                    {
                        header.headerView.Content = header.headerImage;
                    }
                    else
                    {
                        header.headerView.Content = header.headerLabel;
                    }
                }
            });

        /// <summary>
        /// Refers to the same BindableProperty instance, so bindings made through either field read
        /// and write one shared value.
        /// </summary>
        public static readonly BindableProperty IsVisibleHeaderImageProperty = IsVisibleHeaderImageIconProperty;

        public bool IsVisibleHeaderImage
        {
            get { return (bool)GetValue(IsVisibleHeaderImageIconProperty); }
            set { SetValue(IsVisibleHeaderImageIconProperty, value); }
        }


        /// <summary>
        /// OneWay binding with a null default means no hamburger action runs until a command is
        /// bound or assigned.
        /// </summary>
        public static readonly BindableProperty HamburgerTappedCommandProperty = BindableProperty.Create(
            propertyName: nameof(HamburgerTappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(NavBarPanelHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public ICommand HamburgerTappedCommand
        {
            get => (ICommand)GetValue(HamburgerTappedCommandProperty);
            set => SetValue(HamburgerTappedCommandProperty, value);
        }

        /// <summary>
        /// The change callback reads the current value back through the CLR property instead of
        /// using newValue. Both give the same value because the callback runs after the value is
        /// stored.
        /// </summary>
        public static readonly BindableProperty IsVisibleHamburgerIconProperty = BindableProperty.Create(
            propertyName: "IsVisibleHumbergerIcon",
            returnType: typeof(bool),
            declaringType: typeof(ImageButton),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is NavBarPanelHeader header)

                {
                    header.hamburgerButton.IsVisible = header.IsVisibleHamburgerIcon;
                }
            });

        public bool IsVisibleHamburgerIcon
        {
            get { return (bool)GetValue(IsVisibleHamburgerIconProperty); }
            set
            {
                SetValue(IsVisibleHamburgerIconProperty, value);
            }
        }

        /// <summary>
        /// Called only from the back button's Clicked handler, after the null and CanExecute
        /// checks.
        /// </summary>
        public static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create(
            propertyName: nameof(GoBackCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(NavBarPanelHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public ICommand GoBackCommand
        {
            get => (ICommand)GetValue(GoBackCommandProperty);
            set => SetValue(GoBackCommandProperty, value);
        }

        /// <summary>
        /// Defaults to true. The back button and the menu button are therefore both visible in the
        /// same cell until one of them is turned off.
        /// </summary>
        public static readonly BindableProperty IsVisibleGoBackIconProperty = BindableProperty.Create(
            propertyName: nameof(IsVisibleGoBackIcon),
            returnType: typeof(bool),
            declaringType: typeof(ImageButton),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if(bindable is NavBarPanelHeader header)
                {
                    header.goBackButton.IsVisible = header.IsVisibleGoBackIcon;
                }
            });

        public bool IsVisibleGoBackIcon
        {
            get { return (bool)GetValue(IsVisibleGoBackIconProperty); }
            set => SetValue(IsVisibleGoBackIconProperty, value);
        }

        /// <summary>
        /// Hides or shows the right-column button. Column 2 keeps its fixed width either way, so
        /// the centre content does not widen.
        /// </summary>
        public static readonly BindableProperty IsVisibleSearchIconProperty = BindableProperty.Create(
            propertyName: nameof(IsVisibleSearchIcon),
            returnType: typeof(bool),
            declaringType: typeof(ImageButton),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is NavBarPanelHeader header)
                {
                    header.searchButton.IsVisible = header.IsVisibleSearchIcon;
                }
            });

        public bool IsVisibleSearchIcon
        {
            get => (bool)GetValue(IsVisibleSearchIconProperty);
            set => SetValue(IsVisibleSearchIconProperty, value);
        }


        /// <summary>
        /// The command receives a null parameter when executed; nothing from the button is passed
        /// to it.
        /// </summary>
        public static readonly BindableProperty SearchTappedCommandProperty = BindableProperty.Create(
            propertyName: nameof(SearchTappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(NavBarPanelHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public ICommand SearchTappedCommand
        {
            get => (ICommand) GetValue(SearchTappedCommandProperty);
            set => SetValue(SearchTappedCommandProperty, value);
        }
        #endregion
    }
}
