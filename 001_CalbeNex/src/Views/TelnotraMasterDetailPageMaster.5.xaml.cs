using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;
    public partial class TelnotraMasterDetailPageMaster : ContentPage
    {
        private DataTemplate CreateMenuChildTemplate()
        {
            // The factory runs once per realized entry, so each row gets its own views and
            // recognizer.
            return new DataTemplate(() =>
            {
                var childGrid = new Grid
                {
                    Style = FindStyle("mainMenu_childFrame_grid")
                };

                var tap = new TapGestureRecognizer();
                // The command lives on the menu page's view model, not on the entry, so the
                // binding reaches back through mainStack's BindingContext; the entry itself
                // supplies only the ID parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateCommand", source: mainStack));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
                childGrid.GestureRecognizers.Add(tap);

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };

                var childText = new Label
                {
                    Style = FindStyle("mainMenu_childText"),
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    MaxLines = 2
                };
                childText.SetBinding(Label.TextProperty, new Binding("Text"));
                textStack.Children.Add(childText);

                // Negative left margin pulls the dot back over the end of the title; the iOS phone
                // layout uses no horizontal shift.
                var suppressedDot = new Path
                {
                    Fill = new SolidColorBrush(Color.FromHex("#FF4D4D")),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    StrokeThickness = 0d,
                    Margin = new OnPlatform<Thickness>
                    {
                        Android = new OnIdiom<Thickness>
                        {
                            Tablet = new Thickness(-8d, -3d, 0d, 0d),
                            Phone = new Thickness(-6d, -3d, 0d, 0d)
                        },
                        iOS = new OnIdiom<Thickness>
                        {
                            Tablet = new Thickness(-8d, -3d, 0d, 0d),
                            Phone = new Thickness(0d, -3d, 0d, 0d)
                        }
                    },
                    Data = new EllipseGeometry
                    {
                        Center = new Point(5d, 20d),
                        RadiusX = 5d,
                        RadiusY = 5d
                    }
                };
                suppressedDot.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmailChildSupressed"));
                textStack.Children.Add(suppressedDot);

                childGrid.Children.Add(textStack);

                var bubbleGrid = new Grid
                {
                    InputTransparent = true
                };
                // Column 1 puts the bubble beside the text stack in column 0; this relies on the
                // child grid's style defining a second column, otherwise the bubble overlaps the
                // title.
                Grid.SetColumn(bubbleGrid, 1);
                bubbleGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBubbleVisible"));

                var bubble = new Path
                {
                    InputTransparent = true,
                    StrokeThickness = 0d,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d),
                    Fill = new SolidColorBrush(Color.FromHex("#99444444")),
                    Data = new EllipseGeometry
                    {
                        Center = new Point(18d, 20d),
                        RadiusX = 17d,
                        RadiusY = 17d
                    }
                };
                bubbleGrid.Children.Add(bubble);

                var bubbleText = new Label
                {
                    Style = FindStyle("mainMenu_bubbleText"),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d)
                };
                bubbleText.SetBinding(Label.TextProperty, new Binding("BubbleText"));
                bubbleGrid.Children.Add(bubbleText);

                childGrid.Children.Add(bubbleGrid);

                return childGrid;
            });
        }
    }
}
