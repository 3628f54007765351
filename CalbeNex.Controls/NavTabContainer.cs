/*
 * Builds a two-tab navigation strip with an optional overflow button as a Grid, creating all of
 * its children in code and taking its layout from application style resources. The constructor
 * runs LoadControls first, so the children exist before any property-changed callback can touch
 * them. Later changes to the caption, selection and icon-visibility properties are pushed straight
 * into the child controls by those callbacks rather than through bindings. The primary tab sits in
 * column 0, the secondary tab in column 1 and the overflow button in column 2.
 */
using System.Windows.Input;

using Xamarin.Forms;

using CalbeNex.Utilities;

namespace CalbeNex.Controls {
    public class NavTabContainer : Grid {
        public static readonly BindableProperty PrimaryTabCommandProperty = BindableProperty.Create("PrimaryTabCommand", typeof(ICommand), typeof(NavTabContainer));
        /// <summary>
        /// The callback copies each new caption into the primary label, because LoadControls reads
        /// PrimaryTabCaption only once, at construction, when it still holds its default of null.
        /// </summary>
        public static readonly BindableProperty PrimaryTabCaptionProperty = BindableProperty.Create("PrimaryTabCaption", typeof(string), typeof(NavTabContainer), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
            NavTabContainer tabUserControl = bindable as NavTabContainer;
            if (tabUserControl != null) {
                tabUserControl.primaryLabel.Text = tabUserControl.PrimaryTabCaption;
            }
        });
        public static readonly BindableProperty SecondaryTabCommandProperty = BindableProperty.Create("SecondaryTabCommand", typeof(ICommand), typeof(NavTabContainer));
        /// <summary>
        /// Same pattern as the primary caption: the label's Text is refreshed only through this
        /// callback.
        /// </summary>
        public static readonly BindableProperty SecondaryTabCaptionProperty = BindableProperty.Create("SecondaryTabCaption", typeof(string), typeof(NavTabContainer), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
            NavTabContainer tabUserControl = bindable as NavTabContainer;
            if (tabUserControl != null) {
                tabUserControl.secondaryLabel.Text = tabUserControl.SecondaryTabCaption;
            }
        });
        /// <summary>
        /// True underlines the secondary tab and gives it the colour the primary label starts with,
        /// while false does the reverse, so the two label colours simply swap. Xamarin.Forms runs
        /// the callback only when the value actually changes, so the initial false state is set by
        /// hand in LoadControls to match.
        /// </summary>
        public static readonly BindableProperty SecondaryTabClickedProperty = BindableProperty.Create("SecondaryTabClicked", typeof(bool), typeof(NavTabContainer), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
            NavTabContainer tabUserControl = bindable as NavTabContainer;
            if (tabUserControl != null) {
                if (tabUserControl.SecondaryTabClicked) {
                    tabUserControl.primaryLabel.TextColor = Color.FromHex("#444444");
                    tabUserControl.secondaryLabel.TextColor = Color.FromHex("#293F96");
                    tabUserControl.primaryHorizontalLine.IsVisible = false;
                    tabUserControl.secondaryHorizontalLine.IsVisible = true;
                } else {
                    tabUserControl.primaryLabel.TextColor = Color.FromHex("#293F96");
                    tabUserControl.secondaryLabel.TextColor = Color.FromHex("#444444");
                    tabUserControl.primaryHorizontalLine.IsVisible = true;
                    tabUserControl.secondaryHorizontalLine.IsVisible = false;
                }
            }
        });

        public static readonly BindableProperty MoreTabsCommandProperty = BindableProperty.Create("MoreTabsCommand", typeof(ICommand), typeof(NavTabContainer));

        /// <summary>
        /// Defaults to true, which matches the grid style LoadControls applies first. Setting it to
        /// false hides the overflow button and switches the grid to the alternate style resource,
        /// and setting it back restores both.
        /// </summary>
        public static readonly BindableProperty IsVisibleNMIIconProperty = BindableProperty.Create("IsVisibleNMIIcon", typeof(bool), typeof(ImageButton), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
            NavTabContainer tabUserControl = bindable as NavTabContainer;
            if (tabUserControl != null) {
                tabUserControl.moreTabsImageButton.IsVisible = tabUserControl.IsVisibleNMIIcon;
                tabUserControl.Style = tabUserControl.IsVisibleNMIIcon ? (Style)Application.Current.Resources["navTabsContainer_grid"] : (Style)Application.Current.Resources["navTabsContainer_grid_without_moretab"];
            }
        });

        public ICommand PrimaryTabCommand {
            get { return (ICommand)GetValue(PrimaryTabCommandProperty); }
            set { SetValue(PrimaryTabCommandProperty, value); }
        }

        public string PrimaryTabCaption {
            get { return (string)GetValue(PrimaryTabCaptionProperty); }
            set { SetValue(PrimaryTabCaptionProperty, value); }
        }

        public ICommand SecondaryTabCommand {
            get { return (ICommand)GetValue(SecondaryTabCommandProperty); }
            set { SetValue(SecondaryTabCommandProperty, value); }
        }

        public string SecondaryTabCaption {
            get { return (string)GetValue(SecondaryTabCaptionProperty); }
            set { SetValue(SecondaryTabCaptionProperty, value); }
        }

        public bool SecondaryTabClicked {
            get { return (bool)GetValue(SecondaryTabClickedProperty); }
            set { SetValue(SecondaryTabClickedProperty, value); }
        }

        public ICommand MoreTabsCommand {
            get { return (ICommand)GetValue(MoreTabsCommandProperty); }
            set { SetValue(MoreTabsCommandProperty, value); }
        }

        public bool IsVisibleNMIIcon {
            get { return (bool)GetValue(IsVisibleNMIIconProperty); }
            set { SetValue(IsVisibleNMIIconProperty, value); }
        }

        // Declare Control to use
        Label primaryLabel;
        BoxView primaryHorizontalLine;
        Label secondaryLabel;
        BoxView secondaryHorizontalLine;
        /// <summary>
        /// The instance created here is replaced by the one LoadControls builds.
        /// </summary>
        ImageButton moreTabsImageButton = new ImageButton();

        private void LoadControls() {

            //Set responsive style
            this.Style = (Style)Application.Current.Resources["navTabsContainer_grid"];

            #region Primary Label

            // Tapping calls the command with a null parameter, and only when a command is bound
            // and CanExecute allows it. With no command bound, the tap does nothing.
            var primaryLabelClicked = new TapGestureRecognizer();
            primaryLabelClicked.Tapped += (ea, sa) => {
                if (this.PrimaryTabCommand != null && this.PrimaryTabCommand.CanExecute(null)) {
                    this.PrimaryTabCommand.Execute(null);
                }
            };

            // Starts in the selected colour, consistent with SecondaryTabClicked defaulting to
            // false.
            this.primaryLabel = new Label {
                Style = (Style)Application.Current.Resources["navTab_label"],
                TextColor = Color.FromHex("#293F96"),
                Text = this.PrimaryTabCaption,
                AutomationId = "PrimaryTab"
            };

            this.primaryLabel.GestureRecognizers.Add(primaryLabelClicked);
            Children.Add(this.primaryLabel);
            #endregion

            #region Primary Horizontal Line

            this.primaryHorizontalLine = new BoxView {
                Style = (Style)Application.Current.Resources["navTabHighlight"],
            };
            // The underline's visibility follows IsPrimaryTabVisible on the inherited
            // BindingContext. It is also set directly by the SecondaryTabClicked callback.
            this.primaryHorizontalLine.SetBinding(IsVisibleProperty, new Binding("IsPrimaryTabVisible"));
            Children.Add(this.primaryHorizontalLine);

            #endregion

            #region Secondary Label

            var secondaryLabelClicked = new TapGestureRecognizer();
            secondaryLabelClicked.Tapped += (ea, sa) => {
                if (this.SecondaryTabCommand != null && this.SecondaryTabCommand.CanExecute(null)) {
                    this.SecondaryTabCommand.Execute(null);
                }
            };

            // Starts in the unselected colour and, unlike the primary label, gets no AutomationId.
            this.secondaryLabel = new Label {
                Style = (Style)Application.Current.Resources["navTab_label"],
                TextColor = Color.FromHex("#444444"),
                Text = this.SecondaryTabCaption,
            };

            // The primary children keep the default column 0, so this places the secondary tab
            // beside them.
            Grid.SetColumn(this.secondaryLabel, 1);

            this.secondaryLabel.GestureRecognizers.Add(secondaryLabelClicked);
            Children.Add(this.secondaryLabel);
            #endregion

            #region Secondary Horizontal Line

            // Hidden at start, so only the primary tab shows as selected until SecondaryTabClicked
            // becomes true.
            this.secondaryHorizontalLine = new BoxView {
                Style = (Style)Application.Current.Resources["navTabHighlight"],
                IsVisible = false,
            };

            Grid.SetColumn(this.secondaryHorizontalLine, 1);
            Children.Add(this.secondaryHorizontalLine);
            #endregion

            #region More Tab Element

            this.moreTabsImageButton = new ImageButton {
                Style = (Style)Application.Current.Resources["moreTabsIcon"],
                AutomationId = "MoreTab"
            };
            // The overflow button uses its Clicked event rather than a gesture recognizer, with
            // the same null and CanExecute guard as the tabs.
            this.moreTabsImageButton.Clicked += (ea, sa) => {
                if (this.MoreTabsCommand != null && this.MoreTabsCommand.CanExecute(null)) {
                    this.MoreTabsCommand.Execute(null);
                }
            };

            Grid.SetColumn(this.moreTabsImageButton, 2);

            Children.Add(this.moreTabsImageButton);
            #endregion
        }

        /// <summary>
        /// Children must be built here, before any bindable property is set, because every callback
        /// dereferences them without a null check.
        /// </summary>
        public NavTabContainer() {
            LoadControls();
        }
    }
}
