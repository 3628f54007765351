/*
 * Builds the row view for one acknowledgment option entirely in code and returns it as a ViewCell.
 * Its Grid holds a grey dot, a label that binds ProvisioningName and ModelNumber from the cell's
 * BindingContext, and a thin divider below both. Each call to LoadDataTemplate creates a new,
 * unshared set of views. The parentValues and root fields are not read here.
 */
using System;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class ProvisionAcknowledgmentListPage : ContentPage
    {
        private sealed partial class AcknowledgmentOptionTemplate
        {
            internal object[] parentValues;
            internal ProvisionAcknowledgmentListPage root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var grid = new Grid
                {
                    RowSpacing = 0d,
                    ColumnSpacing = 5d
                };
                // Row 0 is a fixed 50-unit content row and row 1 is a single-unit strip for the
                // divider, so each row is 51 units tall.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Column 0 is a fixed 30-unit gutter for the dot, and column 1 takes all the
                // remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // The vertical margins plus the dot's height add up to 14 + 12 + 14 = 40, which
                // fits within the 50-unit row. End alignment puts the dot against the label
                // column.
                var statusDot = new BoxView
                {
                    BackgroundColor = Color.FromHex("#7C7C7C"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 12d,
                    WidthRequest = 12d,
                    CornerRadius = new CornerRadius(6),
                    Margin = new Thickness(10d, 14d, 0d, 14d)
                };
                Grid.SetRow(statusDot, 0);
                Grid.SetColumn(statusDot, 0);
                grid.Children.Add(statusDot);

                var nameLabel = new Label
                {
                    AutomationId = "ProvisionAcknowledgmentListStartDateLabel",
                    Margin = new Thickness(5d, 14d, 0d, 14d),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14d,
                    TextColor = Color.FromHex("#444444"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);

                var formattedText = new FormattedString();

                var nameSpan = new Span();
                nameSpan.SetBinding(Span.TextProperty, "ProvisioningName");
                // The style is resolved by its resource key and is reapplied if that resource
                // changes. The FontSize set locally on the next line takes precedence over the
                // style.
                nameSpan.SetDynamicResource(Span.StyleProperty, "ApproveSpan");
                nameSpan.FontSize = 14d;
                formattedText.Spans.Add(nameSpan);

                // These literal spans are unbound and add no spaces, so a row reads as
                // Name(Model).
                formattedText.Spans.Add(new Span { Text = "(" });

                var modelSpan = new Span();
                modelSpan.SetBinding(Span.TextProperty, "ModelNumber");
                modelSpan.SetDynamicResource(Span.StyleProperty, "ApproveSpan");
                modelSpan.FontFamily = "FontRegular";
                modelSpan.FontSize = 14d;
                formattedText.Spans.Add(modelSpan);

                formattedText.Spans.Add(new Span { Text = ")" });

                nameLabel.FormattedText = formattedText;
                grid.Children.Add(nameLabel);

                // No HeightRequest is set, so the divider's height comes from the single-unit row
                // it sits in.
                var divider = new BoxView
                {
                    BackgroundColor = Color.FromHex("#BBBBBB"),
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(15d, 0d, 10d, 0d),
                    Opacity = 0.6
                };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                // Spanning both columns draws the line under the dot and the label together, inset
                // 15 units on the left and 10 on the right.
                Grid.SetColumnSpan(divider, 2);
                grid.Children.Add(divider);

                cell.View = grid;
                return cell;
            }
        }
    }
}
