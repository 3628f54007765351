/*
 * Builds a two-area footer bar: one tappable area with an optional count bubble and a caption, and
 * a "details" area with an arrow icon and a caption. Each area runs its own bound command with its
 * own parameter when tapped. Controls are built only by the constructors that take arguments,
 * which store the bubble and caption settings and then call LoadControls. The bindable property
 * callbacks later push new values into the labels and grid that LoadControls kept in fields. With
 * the parameterless constructor nothing is built, so those callbacks find null fields and do
 * nothing.
 */
using System;
using System.Windows.Input;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Grid whose children are built in code. Areas go only in columns 1 and 2; this code leaves
    /// column 0 empty and defines no outer columns itself.
    /// </summary>
    public class TelnotraMultipleActionButtonsPanel : Grid
    {
        #region BindableProperty
        public static readonly BindableProperty SecondColumnCommandProperty = BindableProperty.Create(nameof(SecondColumnCommand), typeof(ICommand), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.TwoWay);

        public ICommand SecondColumnCommand
        {
            get => (ICommand)GetValue(SecondColumnCommandProperty);
            set => SetValue(SecondColumnCommandProperty, value);
        }

        public static readonly BindableProperty SecondColumnCommandParameterProperty = BindableProperty.Create(nameof(SecondColumnCommandParameter), typeof(object), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.TwoWay);

        public object SecondColumnCommandParameter
        {
            get => GetValue(SecondColumnCommandParameterProperty);
            set => SetValue(SecondColumnCommandParameterProperty, value);
        }

        public static readonly BindableProperty DetailCommandProperty = BindableProperty.Create(nameof(DetailCommand), typeof(ICommand), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.TwoWay);

        public ICommand DetailCommand
        {
            get => (ICommand)GetValue(DetailCommandProperty);
            set => SetValue(DetailCommandProperty, value);
        }

        /// <summary>
        /// Shows or hides the whole first tap area, including its caption, bubble and tap target.
        /// The default is true, and the callback runs only when the boolean actually changes.
        /// </summary>
        public static readonly BindableProperty ShowSecondColumnProperty = BindableProperty.Create(nameof(ShowSecondColumn), typeof(bool), typeof(TelnotraMultipleActionButtonsPanel), true, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (Convert.ToBoolean(oldValue) != Convert.ToBoolean(newValue))
            {
                if (bindable is TelnotraMultipleActionButtonsPanel panel && panel.col1Grid != null)
                {
                    panel.col1Grid.IsVisible = Convert.ToBoolean(newValue);
                }
            }
        });

        public bool ShowSecondColumn
        {
            get => (bool)GetValue(ShowSecondColumnProperty);
            set => SetValue(ShowSecondColumnProperty, value);
        }

        public static readonly BindableProperty DetailCommandParameterProperty = BindableProperty.Create(nameof(DetailCommandParameter), typeof(object), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.TwoWay);

        public object DetailCommandParameter
        {
            get => GetValue(DetailCommandParameterProperty);
            set => SetValue(DetailCommandParameterProperty, value);
        }

        /// <summary>
        /// Writes the text straight into the bubble label. If the panel was built with showBubble
        /// false there is no label, so the value is stored but has no visible effect.
        /// </summary>
        public static readonly BindableProperty BubbleCountTextProperty = BindableProperty.Create(nameof(BubbleCountText), typeof(string), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (Convert.ToString(oldValue) != Convert.ToString(newValue))
            {
                if (bindable is TelnotraMultipleActionButtonsPanel panel && panel.bubbleCountLabel != null)
                {
                    panel.bubbleCountLabel.Text = Convert.ToString(newValue);
                }
            }
        });

        public string BubbleCountText
        {
            get => (string)GetValue(BubbleCountTextProperty);
            set => SetValue(BubbleCountTextProperty, value);
        }

        /// <summary>
        /// Setting null keeps whatever caption is already shown. This caption and
        /// FirstColumnCaption write to the same details label, so the last one set wins.
        /// </summary>
        public static readonly BindableProperty DetailLabelCaptionProperty = BindableProperty.Create(nameof(DetailLabelCaption), typeof(string), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Applies a caption whenever the new value is not null and differs from the previous
            // one.
            if (newValue != null && Convert.ToString(oldValue) != Convert.ToString(newValue))
            {
                if (bindable is TelnotraMultipleActionButtonsPanel panel && panel.col2CaptionLabel != null)
                {
                    panel.col2CaptionLabel.Text = Convert.ToString(newValue);
                }
            }
        });

        public string DetailLabelCaption
        {
            get => (string)GetValue(DetailLabelCaptionProperty);
            set => SetValue(DetailLabelCaptionProperty, value);
        }

        /// <summary>
        /// This writes to col2CaptionLabel, the label in the details area. Unlike
        /// DetailLabelCaption it does not skip null: Convert.ToString(null) gives "", so a change
        /// to null clears the text.
        /// </summary>
        public static readonly BindableProperty FirstColumnCaptionProperty = BindableProperty.Create(nameof(FirstColumnCaption), typeof(string), typeof(TelnotraMultipleActionButtonsPanel), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (Convert.ToString(oldValue) != Convert.ToString(newValue))
            {
                if (bindable is TelnotraMultipleActionButtonsPanel panel && panel.col2CaptionLabel != null)
                {
                    panel.col2CaptionLabel.Text = Convert.ToString(newValue);
                }
            }
        });

        public string FirstColumnCaption
        {
            get => (string)GetValue(FirstColumnCaptionProperty);
            set => SetValue(FirstColumnCaptionProperty, value);
        }
        #endregion
        /// <summary>
        /// Both are readonly and set only in constructors, because LoadControls reads them once
        /// while building. Changing them later would not affect controls already built.
        /// </summary>
        private readonly bool showBubbleCount = true;
        private readonly string secondColCaption = string.Empty;
        /// <summary>
        /// These are kept so the property-changed callbacks can reach the built controls. They stay
        /// null until LoadControls runs.
        /// </summary>
        Grid col1Grid;
        Label bubbleCountLabel;
        Label col2CaptionLabel;

        /// <summary>
        /// Builds no children and leaves every control field null. The bindable properties can
        /// still be set, but they show nothing.
        /// </summary>
        public TelnotraMultipleActionButtonsPanel()
        {
        }

        public TelnotraMultipleActionButtonsPanel(bool showBubble)
        {
            showBubbleCount = showBubble;
            LoadControls();
        }

        public TelnotraMultipleActionButtonsPanel(string secondColumnCaption, bool showBubble)
        {
            showBubbleCount = showBubble;
            // The looked-up result becomes the first area's caption text. The panel(bool)
            // constructor leaves it as string.Empty.
            secondColCaption = CultureUtility.GetResxNameByValue(secondColumnCaption, false);
            LoadControls();
        }

        private void LoadControls()
        {
            // Every style is read from Application.Current.Resources by key, so all these keys
            // must be defined at app level before a panel is built.
            Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_2"];

            // Column 0 is a fixed 1-unit strip for the divider BoxView, which is added without a
            // column and so lands there. Column 1 takes the rest of the space.
            col1Grid = new Grid
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonGrid"],
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = 1
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                },
                ColumnSpacing = 0,
                AutomationId = "MultipleActionPanelMainGrid"
            };

            col1Grid.Children.Add(
                new BoxView
                {
                    Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_divider"]
                });

            //// detail bubble
            if (showBubbleCount)
            {
                // The bubble label is assigned to its field inside the initializer so
                // BubbleCountText can update it later.
                var bubbleFrame = new Frame
                {
                    Style = (Style)Application.Current.Resources["panelData_labelBubble"],
                    Content = bubbleCountLabel = new Label
                    {
                        Style = (Style)Application.Current.Resources["panelData_labelBubbleText"],
                        AutomationId = "MultipleActionPanelBubbleCountLabel"
                    }
                };

                // The bubble and the caption label below both sit in column 1 of col1Grid and
                // share that cell. How they sit relative to each other comes from their styles.
                bubbleFrame.SetValue(Grid.ColumnProperty, 1);
                col1Grid.Children.Add(bubbleFrame);
            }

            var col1CaptionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelData_labelButton"],
                Margin = new Thickness(10, 0),
                AutomationId = "MultipleActionPanelCaptionLabel",
                Text = secondColCaption
            };

            // With no bubble in the cell, the caption is centred vertically on its own.
            if (!showBubbleCount)
                col1CaptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

            col1CaptionLabel.SetValue(Grid.ColumnProperty, 1);
            col1Grid.Children.Add(col1CaptionLabel);

            // Tapping anywhere in col1Grid runs the command. CanExecute and Execute both receive
            // SecondColumnCommandParameter.
            var gestureRecog = new TapGestureRecognizer();
            // The command and parameter are read when the tap happens, not when the handler is
            // attached. A binding that replaces either one later still takes effect, and a null
            // command makes the tap do nothing.
            gestureRecog.Tapped += (ea, sa) =>
            {
                if (SecondColumnCommand != null && SecondColumnCommand.CanExecute(SecondColumnCommandParameter))
                    SecondColumnCommand.Execute(SecondColumnCommandParameter);
            };
            col1Grid.GestureRecognizers.Add(gestureRecog);

            // col1Grid goes in outer column 1 and col2Grid in column 2, so the first area appears
            // left of the details area.
            col1Grid.SetValue(Grid.ColumnProperty, 1);
            Children.Add(col1Grid);

            // Same layout as col1Grid: a 1-unit divider column and a star column holding the icon
            // and caption.
            var col2Grid = new Grid
            {
                Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonGrid"],
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = 1
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                },
                ColumnSpacing = 0,
                AutomationId = "MultipleActionDetailsGrid"
            };

            col2Grid.Children.Add(
                new BoxView
                {
                    Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_divider"]
                });

            var detailsImage = new Image
            {
                Source = "icon_arrow_right_big_2x.png",
                TranslationY = -10,
                AutomationId = "MultipleActionDetailsImage"
            };

            // Only iOS scales the arrow image, to 0.4. Every platform shifts it up by 10 units.
            if (Device.RuntimePlatform == Device.iOS)
                detailsImage.Scale = 0.4;

            detailsImage.SetValue(Grid.ColumnProperty, 1);
            col2Grid.Children.Add(detailsImage);

            // Starts with the looked-up "Details" text. DetailLabelCaption or FirstColumnCaption
            // can replace it later.
            col2CaptionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelData_labelButton"],
                Margin = new Thickness(10, 0),
                Text = CultureUtility.GetResxNameByValue("Details", false),
                AutomationId = "MultipleActionDetailsText"
            };

            col2CaptionLabel.SetValue(Grid.ColumnProperty, 1);
            col2Grid.Children.Add(col2CaptionLabel);

            var detailsGestureRecog = new TapGestureRecognizer();
            // Same pattern as the first area: CanExecute and Execute both receive
            // DetailCommandParameter.
            detailsGestureRecog.Tapped += (ea, sa) =>
            {
                if (DetailCommand != null && DetailCommand.CanExecute(DetailCommandParameter))
                    DetailCommand.Execute(DetailCommandParameter);
            };
            col2Grid.GestureRecognizers.Add(detailsGestureRecog);

            // Column 2 puts the details area after the first area. Hiding col1Grid through
            // ShowSecondColumn leaves this area in place.
            col2Grid.SetValue(Grid.ColumnProperty, 2);
            Children.Add(col2Grid);
        }
    }
}
