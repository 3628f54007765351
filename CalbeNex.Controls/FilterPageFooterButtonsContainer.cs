/*
 * Lays out a footer row of three equal-width buttons (Cancel, Reset and a primary Search button)
 * and forwards each click to its bindable command. The constructor builds the grid and buttons
 * once. The commands can be bound at any time, because each click handler reads the current
 * property value when it fires. Every command is checked and executed with a null parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Windows.Input;
using CalbeNex.Utilities;

namespace CalbeNex.Controls
{
    public class FilterPageFooterButtonsContainer : Grid
    {
        public ICommand CancelCommand
        {
            get
            {
                return (ICommand)GetValue(CancelCommandProperty);
            }
            set
            {
                SetValue(CancelCommandProperty, value);
            }
        }
		public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(propertyName: "CancelCommand", returnType: typeof(ICommand), declaringType: typeof(FilterPageFooterButtonsContainer));

        public ICommand ResetCommand
        {
            get
            {
                return (ICommand)GetValue(ResetCommandProperty);
            }
            set
            {
                SetValue(ResetCommandProperty, value);
            }
        }
		public static readonly BindableProperty ResetCommandProperty = BindableProperty.Create(propertyName: "ResetCommand", returnType: typeof(ICommand), declaringType: typeof(FilterPageFooterButtonsContainer));

        public ICommand ApplyCommand
        {
            get
            {
                return (ICommand)GetValue(ApplyCommandProperty);
            }
            set
            {
                SetValue(ApplyCommandProperty, value);
            }
        }
		public static readonly BindableProperty ApplyCommandProperty = BindableProperty.Create(propertyName: "ApplyCommand", returnType: typeof(ICommand), declaringType: typeof(FilterPageFooterButtonsContainer));

        public FilterPageFooterButtonsContainer()
        {
            LoadControls();
        }

        /// <summary>
        /// These fields are only used while LoadControls builds the buttons; clicks reach callers
        /// through the command properties, not through these references.
        /// </summary>
        Button CancelButton, ResetButton, ApplyButton;
        void LoadControls()
        {
            this.RowDefinitions = new RowDefinitionCollection(){
                new RowDefinition { Height = GridLength.Auto }
            };

            // Three star columns split the width evenly after spacing. For a 300-unit-wide grid
            // with ColumnSpacing 16, each button gets (300 - 2 × 16) / 3 ≈ 89.3 units.
            this.ColumnDefinitions = new ColumnDefinitionCollection(){
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };

            ColumnSpacing = 16;

            CancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Cancel", false),
                AutomationId = "FilterCommonCancelButton"
            };
            CancelButton.Clicked += (ea, sa) =>
            {
                // An unbound command leaves the click with no effect. CanExecute is asked with
                // null, matching the null passed to Execute.
                if (CancelCommand != null && CancelCommand.CanExecute(null))
                {
                    CancelCommand.Execute(null);
                }
            };
            // No column is set, so Cancel sits in column 0.
            Children.Add(CancelButton);


            ResetButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                TextColor = Color.FromHex("#444444"),
                Text = CultureUtility.GetResxNameByValue("Reset", false),
                AutomationId = "FilterCommonResetButton"
            };
            ResetButton.Clicked += (ea, sa) =>
            {
                if (ResetCommand != null && ResetCommand.CanExecute(null))
                {
                    ResetCommand.Execute(null);
                }
            };

            Grid.SetColumn(ResetButton, 1);
            Children.Add(ResetButton);


            ApplyButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Search", false),
                AutomationId = "FilterCommonSearchButton"
            };
            ApplyButton.Clicked += (ea, sa) =>
            {
                if (ApplyCommand != null && ApplyCommand.CanExecute(null))
                {
                    ApplyCommand.Execute(null);
                }
            };
            Grid.SetColumn(ApplyButton, 2);
            Children.Add(ApplyButton);
        }
    }
}
