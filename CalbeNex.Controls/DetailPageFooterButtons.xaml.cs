/*
 * Builds a footer row of two tappable framed labels that act as buttons, primary on the left and
 * secondary on the right, in two equal columns. Bindable properties push text and style into the
 * labels and frames through their change callbacks, and taps run the bound commands. Setting
 * either visibility property to false tears the grid down and rebuilds it with one full-width
 * frame for the other button. That rebuild replaces the stored frame and label fields, so later
 * text changes reach the new label.
 */
using System;
using System.Windows.Input;
using CalbeNex.CoreServices;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class DetailPageFooterButtons : Grid
    {
        /// <summary>
        /// The constructor creates these frames and labels, and the single-button rebuilds replace
        /// them; the property callbacks write to whichever instances these fields hold at that
        /// moment.
        /// </summary>
        private Frame primaryButton;
        private Frame secondaryButton;
        private Label primaryButtonLabel;
        private Label secondaryButtonLabel;
        /// <summary>
        /// The change callback copies the new string into the primary label; it needs the label to
        /// exist already, which the constructor ensures by building it before any binding can
        /// apply.
        /// </summary>
        public static readonly BindableProperty PrimaryTextProperty = BindableProperty.Create("PrimaryText", typeof(string), typeof(DetailPageFooterButtons), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var buttonFooter = (bindable as DetailPageFooterButtons);
            oldValue = newValue;
            buttonFooter.primaryButtonLabel.Text = (string)newValue;
        });

        /// <summary>
        /// Read only when the primary frame is tapped, so no change callback is needed.
        /// </summary>
        public static readonly BindableProperty PrimaryCommandProperty = BindableProperty.Create("PrimaryCommand", typeof(ICommand), typeof(DetailPageFooterButtons), default(ICommand), BindingMode.OneWay);

        public static readonly BindableProperty SecondaryTextProperty = BindableProperty.Create("SecondaryText", typeof(string), typeof(DetailPageFooterButtons), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var buttonFooter = (bindable as DetailPageFooterButtons);
            oldValue = newValue;
            buttonFooter.secondaryButtonLabel.Text = (string)newValue;
        });
        /// <summary>
        /// The value is used as a key into the application resource dictionary; a key that is not
        /// present makes the indexer throw, and a resource that is not a Style leaves the frame
        /// with a null style.
        /// </summary>
        public static readonly BindableProperty SecondaryStyleProperty = BindableProperty.Create(nameof(SecondaryStyle), typeof(string), typeof(DetailPageFooterButtons), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var buttonFooter = (bindable as DetailPageFooterButtons);
            buttonFooter.secondaryButton.Style = Application.Current.Resources[Convert.ToString(newValue)] as Style;
        });

        public static readonly BindableProperty SecondaryCommandProperty = BindableProperty.Create("SecondaryCommand", typeof(ICommand), typeof(DetailPageFooterButtons), default(ICommand), BindingMode.OneWay);
        
        /// <summary>
        /// Passed to both CanExecute and Execute of SecondaryCommand; the primary command is always
        /// called with a null parameter instead.
        /// </summary>
        public static readonly BindableProperty SecondaryCommandParameterProperty = BindableProperty.Create("SecondaryCommandParameter", typeof(object), typeof(DetailPageFooterButtons), default(object), BindingMode.OneWay);

        /// <summary>
        /// Defaults to true. Only a change to false is acted on: the primary frame is hidden and
        /// the grid is rebuilt around the secondary button alone, and setting true afterwards does
        /// not bring the primary frame back.
        /// </summary>
        public static readonly BindableProperty IsVisiblePrimaryButttonProperty = BindableProperty.Create("IsVisiblePrimaryButtton", typeof(bool), typeof(DetailPageFooterButtons), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var buttonFooter = (bindable as DetailPageFooterButtons);
            if (!(bool)newValue)
            {
                buttonFooter.primaryButton.IsVisible = false;
                buttonFooter.LoadOnlySecondaryButton();
            }
        });
       
        /// <summary>
        /// Mirror of the primary case: false hides the secondary frame and rebuilds the grid with
        /// only the primary button, while true triggers nothing.
        /// </summary>
        public static readonly BindableProperty IsVisibleSecondaryButttonProperty = BindableProperty.Create("IsVisibleSecondaryButtton", typeof(bool), typeof(DetailPageFooterButtons), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var buttonFooter = (bindable as DetailPageFooterButtons);
            if (!(bool)newValue)
            {
                buttonFooter.secondaryButton.IsVisible = false;
                buttonFooter.LoadOnlyPrimaryButton();
            }
        });
        /// <summary>
        /// Resolved through DependencyService on every access rather than cached; the instance
        /// registered for IDialogService is cast to ILoggerService, so that registration must
        /// implement both interfaces or the cast throws.
        /// </summary>
        public ILoggerService LoggerService
        {
            get { return (ILoggerService)DependencyService.Get<IDialogService>(); }
        }

        /// <summary>
        /// Gets or sets the Primary Text.
        /// </summary>
        public string PrimaryText
        {
            get
            {
                return (string)GetValue(PrimaryTextProperty);

            }
            set
            {
                SetValue(PrimaryTextProperty, value);

            }
        }

        /// <summary>
        /// Gets or sets the PrimaryCommand.
        /// </summary>
        public ICommand PrimaryCommand
        {
            get
            {
                return (ICommand)GetValue(PrimaryCommandProperty);

            }
            set
            {
                SetValue(PrimaryCommandProperty, value);

            }
        }

        /// <summary>
        /// Gets or sets the SecondaryText.
        /// </summary>
        public string SecondaryText
        {
            get
            {
                return (string)GetValue(SecondaryTextProperty);

            }
            set
            {
                SetValue(SecondaryTextProperty, value);

            }
        }

        public string SecondaryStyle
        {
            get
            {
                return (string)GetValue(SecondaryStyleProperty);

            }
            set
            {
                SetValue(SecondaryStyleProperty, value);

            }
        }


        /// <summary>
        /// Gets or sets the SecondaryCommand.
        /// </summary>
        public ICommand SecondaryCommand
        {
            get
            {
                return (ICommand)GetValue(SecondaryCommandProperty);

            }
            set
            {
                SetValue(SecondaryCommandProperty, value);

            }
        }

        /// <summary>
        /// Gets or sets the SecondaryCommandParameter.
        /// </summary>
        public object SecondaryCommandParameter
        {
            get
            {
                return GetValue(SecondaryCommandParameterProperty);

            }
            set
            {
                SetValue(SecondaryCommandParameterProperty, value);

            }
        }

        public bool IsVisibleSecondaryButtton
        {
            get
            {
                return (bool)GetValue(IsVisibleSecondaryButttonProperty);

            }
            set
            {
                SetValue(IsVisibleSecondaryButttonProperty, value);

            }
        }

        public bool IsVisiblePrimaryButtton
        {
            get
            {
                return (bool)GetValue(IsVisiblePrimaryButttonProperty);

            }
            set
            {
                SetValue(IsVisiblePrimaryButttonProperty, value);

            }
        }

        /// <summary>
        /// Gets or sets the automation id of the button.
        /// </summary>
        public string PrimaryAutomationId { get; set; }

        /// <summary>
        /// Gets or sets the automation id of the button.
        /// </summary>
        public string SecondaryAutomationId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailPageFooterButtons" /> class.
        /// </summary>
        public DetailPageFooterButtons()
        {
            // The layout is one auto-height row split into two equal star columns with 16 units
            // between them; the definitions are added before LoadControl so the frames have
            // columns to land in.
            try
            {
                this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                this.RowSpacing = 0;
                this.ColumnSpacing = 16;
                this.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.VerticalOptions = LayoutOptions.Start;
                LoadControl();
            }
            catch (Exception ex)
            {
                // Any exception during construction, such as a style key missing from the
                // application resources, is logged rather than rethrown, so the control can be
                // left with only some of its frames built.
                LoggerService.LogException(ex, true);
         
            }
        }

        private void PrimaryButtonClicked(object sender, EventArgs e)
        {
            // The command runs only when one is bound and CanExecute(null) allows it; with no
            // command bound, a tap does nothing.
            if (this.PrimaryCommand != null && this.PrimaryCommand.CanExecute(null))
            {
                PrimaryCommand.Execute(null);
            }

        }
        private void SecondaryButtonClicked(object sender, EventArgs e)
        {
            // Same guard as the primary tap, but the bound SecondaryCommandParameter is checked
            // and passed through.
            if (this.SecondaryCommand != null && this.SecondaryCommand.CanExecute(SecondaryCommandParameter))
            {
                SecondaryCommand.Execute(SecondaryCommandParameter);
            }
        }
        /// <summary>
        /// Creates both frames from fixed style resource keys, wires a tap recognizer to each and
        /// adds them to the grid; the primary frame keeps the default column 0 and the secondary is
        /// placed in column 1.
        /// </summary>
        private void LoadControl()
        {
            this.primaryButton = new Frame { Style = Application.Current.Resources["formPage_frameWhiteBackgroundGrayBorderButton"] as Style };
            TapGestureRecognizer tapPrimaryButton = new TapGestureRecognizer();
            tapPrimaryButton.Tapped += PrimaryButtonClicked;
            this.primaryButton.GestureRecognizers.Add(tapPrimaryButton);
            // AutomationId values are copied once here, so setting PrimaryAutomationId or
            // SecondaryAutomationId later does not reach these elements; the label id is the frame
            // id with Label appended, so Save becomes SaveLabel.
            primaryButton.AutomationId = PrimaryAutomationId;
            this.primaryButtonLabel = new Label { Style = Application.Current.Resources["formPage_frameWhiteBackgroundGrayBorderButtonLabel"] as Style, AutomationId = PrimaryAutomationId + "Label" };
            this.primaryButton.Content = this.primaryButtonLabel;
            this.Children.Add(this.primaryButton);
           

            this.secondaryButton = new Frame { Style = Application.Current.Resources["formPage_frameBlueBackgroundButton"] as Style };
            TapGestureRecognizer tapSecondaryButton = new TapGestureRecognizer();
            tapSecondaryButton.Tapped += SecondaryButtonClicked;
            this.secondaryButton.GestureRecognizers.Add(tapSecondaryButton);
            secondaryButton.AutomationId = SecondaryAutomationId;
            this.secondaryButtonLabel = new Label { Style = Application.Current.Resources["formPage_frameBlueBackgroundButtonLabel"] as Style, AutomationId = SecondaryAutomationId + "Label" };
            this.secondaryButton.Content = this.secondaryButtonLabel;
            Grid.SetColumn(this.secondaryButton, 1);
            this.Children.Add(this.secondaryButton);
         
        }

        /// <summary>
        /// Clears every row, column and child, then builds a single star row and column holding a
        /// new secondary frame that fills the width with zero spacing.
        /// </summary>
        private void LoadOnlySecondaryButton()
        {
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            this.Children.Clear();
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The field is overwritten, so from now on the SecondaryText and SecondaryStyle
            // callbacks apply to this new frame; it takes the fixed blue style key, not the
            // SecondaryStyle value.
            this.secondaryButton = new Frame { Style = Application.Current.Resources["formPage_frameBlueBackgroundButton"] as Style };
            TapGestureRecognizer tapSecondaryButton = new TapGestureRecognizer();
            tapSecondaryButton.Tapped += SecondaryButtonClicked;
            this.secondaryButton.GestureRecognizers.Add(tapSecondaryButton);
            secondaryButton.AutomationId = SecondaryAutomationId;
            // Text is seeded from SecondaryText because the change callback fires only on a change
            // and would leave this new label empty.
            this.secondaryButtonLabel = new Label { Style = Application.Current.Resources["formPage_frameBlueBackgroundButtonLabel"] as Style, AutomationId= SecondaryAutomationId+"Label", Text = this.SecondaryText };
            this.secondaryButton.Content = this.secondaryButtonLabel;
            this.secondaryButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(this.secondaryButton, 0);
            Grid.SetColumn(this.secondaryButton, 0);
            this.Children.Add(this.secondaryButton);
        }

        /// <summary>
        /// Same teardown as LoadOnlySecondaryButton, leaving a new primary frame alone in a single
        /// full-width cell.
        /// </summary>
        private void LoadOnlyPrimaryButton()
        {
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            this.Children.Clear();
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            this.primaryButton = new Frame { Style = Application.Current.Resources["formPage_frameWhiteBackgroundGrayBorderButton"] as Style };
            TapGestureRecognizer tapPrimaryButton = new TapGestureRecognizer();
            tapPrimaryButton.Tapped += PrimaryButtonClicked;
            this.primaryButton.GestureRecognizers.Add(tapPrimaryButton);
            primaryButton.AutomationId = PrimaryAutomationId;
            // Text is copied from PrimaryText because the new label would otherwise stay empty
            // until the next change to that property.
            this.primaryButtonLabel = new Label { Style = Application.Current.Resources["formPage_frameWhiteBackgroundGrayBorderButtonLabel"] as Style, AutomationId= PrimaryAutomationId+"Label", Text = this.PrimaryText };
            this.primaryButton.Content = this.primaryButtonLabel;
            this.primaryButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(this.primaryButton, 0);
            Grid.SetColumn(this.primaryButton, 0);
            this.Children.Add(this.primaryButton);
        }
    }
}
