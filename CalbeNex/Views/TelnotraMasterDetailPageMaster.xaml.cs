using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;
using CalbeNex.Common;
using CalbeNex.Models;
using Xamarin.CommunityToolkit.Extensions;
using System;
using CalbeNex.CoreServices;
using Xamarin.Forms.Shapes;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;
using CalbeNex.ViewModels;

namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelnotraMasterDetailPageMaster : ContentPage
    {
        public TelnotraMasterDetailPageMaster()
        {
            InitializeComponent();

            this.Title = "UI Redo";
        }

        /// <summary>
        /// Builds the view in code; tap commands bind through parentStack's BindingContext,
        /// reaching the page's data.
        /// </summary>
        private void InitializeComponent()
        {
            var menuTextColor = Color.FromHex("#293F96");

            Title = "UI Redo";

            mainStack = new StackLayout
            {
                StyleId = "mainStack",
                Spacing = 0
            };
            mainStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("LeftMenuItems", BindingMode.TwoWay));
            BindableLayout.SetItemTemplate(mainStack, new DataTemplate(CreateMenuItemView));

            parentStack = new StackLayout
            {
                StyleId = "parentStack",
                Spacing = 0
            };
            parentStack.Children.Add(mainStack);

            var contactUsLabel = new Label
            {
                Style = (Style)Application.Current.Resources["mainMenu_parentText"],
                TextColor = menuTextColor,
                Text = (string)new TranslateExtension { Text = "Contact_Us" }.ProvideValue(null)
            };

            var contactUsGrid = new Grid();
            contactUsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
            contactUsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            contactUsGrid.Children.Add(contactUsLabel);

            var contactUsStack = new StackLayout();
            contactUsStack.Children.Add(contactUsGrid);

            var contactUsTap = new TapGestureRecognizer();
            contactUsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ContactUsCommand", source: parentStack));

            var contactUsView = new ContentView
            {
                Style = (Style)Application.Current.Resources["mainMenu_rowItem"],
                Content = contactUsStack
            };
            contactUsView.GestureRecognizers.Add(contactUsTap);
            parentStack.Children.Add(contactUsView);

            var privacyPolicyTap = new TapGestureRecognizer
            {
                CommandParameter = "leftnav"
            };
            privacyPolicyTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PrivacyPolicyCommand", source: parentStack));

            var privacyPolicyLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "Privacy_Policy_Caption" }.ProvideValue(null),
                Style = (Style)Application.Current.Resources["mainMenu_parentText"],
                TextColor = menuTextColor
            };

            var privacyPolicyView = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["privacy_policy_label"],
                Content = privacyPolicyLabel
            };
            privacyPolicyView.GestureRecognizers.Add(privacyPolicyTap);
            parentStack.Children.Add(privacyPolicyView);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0, 18, 0, 60),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = parentStack
            };

            Content = scrollView;
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout parentStack;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout mainStack;
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TelnotraMasterDetailPageMaster));
            parentStack = this.FindByName<StackLayout>("parentStack");
            mainStack = this.FindByName<StackLayout>("mainStack");
        }

        /// <summary>
        /// Builds one template cell holding every row kind stacked in a single grid cell; each row
        /// binds IsVisible to its own flag, so the item's flags pick which row shows.
        /// </summary>
        private View CreateMenuItemView()
        {
            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };

            // All rows share row 0 and column 0 and overlap; an item with more than one flag set
            // would show stacked rows.
            rootGrid.Children.Add(CreateExpanderRow());
            rootGrid.Children.Add(CreateSingleLineRow());
            rootGrid.Children.Add(CreateLogoutRow());
            rootGrid.Children.Add(CreateProfileRow());
            rootGrid.Children.Add(CreateMainHeaderRow());
            rootGrid.Children.Add(CreateNotificationHeaderRow());

            return rootGrid;
        }

        private View CreateExpanderRow()
        {
            // Columns hold the title (star), the count bubble (36) and the arrow (30).
            var headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 36 },
                    new ColumnDefinition { Width = 30 }
                }
            };

            headerGrid.Children.Add(CreateHeaderLabel(false));

            var bubble = CreateHeaderBubble();
            Grid.SetColumn(bubble, 1);
            headerGrid.Children.Add(bubble);

            var arrowImage = new Image
            {
                Source = "icon_main_nav_closed",
                Scale = 1.1,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(arrowImage, 2);

            // Walks up to the enclosing Expander so the arrow follows that group's own open state
            // rather than the item's data.
            var expandedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                Value = "True"
            };
            expandedTrigger.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = ImageSource.FromFile("icon_main_nav_opened.png")
            });
            arrowImage.Triggers.Add(expandedTrigger);
            headerGrid.Children.Add(arrowImage);

            var expander = new Expander
            {
                Header = new ContentView
                {
                    Style = GetStyle("mainMenu_rowItem"),
                    Content = headerGrid
                },
                ContentTemplate = CreateChildFrameTemplate(CreateMenuChildTemplate())
            };
            expander.SetBinding(VisualElement.IsVisibleProperty, "IsExpander");

            return expander;
        }

        private View CreateSingleLineRow()
        {
            var rowGrid = CreateRowGrid();
            // The command is looked up on mainStack's BindingContext, the page view model, while
            // the parameter comes from the row item's ParentId.
            rowGrid.GestureRecognizers.Add(CreateTapGesture("BindingContext.NavigateCommand", "ParentId"));
            rowGrid.Children.Add(CreateHeaderLabel(true));

            var bubble = CreateHeaderBubble();
            // Lets taps on the bubble reach the row grid's tap gesture.
            bubble.InputTransparent = true;
            Grid.SetColumn(bubble, 1);
            rowGrid.Children.Add(bubble);

            var row = new ContentView
            {
                Style = GetStyle("mainMenu_rowItem"),
                Margin = new Thickness(0, -9, 0, 6),
                Content = rowGrid
            };
            row.SetBinding(VisualElement.IsVisibleProperty, "IsSignlLine");

            return row;
        }

        private View CreateLogoutRow()
        {
            var rowGrid = CreateRowGrid();
            // "." passes the whole menu item as the logout parameter.
            rowGrid.GestureRecognizers.Add(CreateTapGesture("BindingContext.LogoutCommand", "."));

            var logoutLabel = CreateHeaderLabel(true);
            // The logout text gets its own color, set after the style so it overrides the style's
            // color.
            logoutLabel.TextColor = Color.FromHex("#293F96");
            rowGrid.Children.Add(logoutLabel);

            var row = new ContentView
            {
                Style = GetStyle("mainMenu_rowItem"),
                Margin = new Thickness(0, -9, 0, 6),
                Content = rowGrid
            };
            row.SetBinding(VisualElement.IsVisibleProperty, "IsLogout");

            return row;
        }

        private View CreateProfileRow()
        {
            var profileGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 54 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // Reserves 54 units of height across both rows so the grid keeps its height even when
            // the photo is empty.
            var photoSpacer = new BoxView
            {
                HeightRequest = 54,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRowSpan(photoSpacer, 2);
            profileGrid.Children.Add(photoSpacer);

            var profileImage = new Image
            {
                Style = GetStyle("mainMenu_profilePhoto"),
                Aspect = Aspect.AspectFill
            };
            profileImage.SetBinding(Image.SourceProperty, "ProfileImage");

            var photoFrame = new Frame
            {
                Style = GetStyle("mainMenu_profilePhotoFrame"),
                Content = profileImage
            };
            // The photo spans both text rows, so the name and role sit beside it.
            Grid.SetRowSpan(photoFrame, 2);
            profileGrid.Children.Add(photoFrame);

            var userNameLabel = new Label { Style = GetStyle("mainMenu_userNameText") };
            userNameLabel.SetBinding(Label.TextProperty, "HeaderText");
            Grid.SetColumn(userNameLabel, 1);
            profileGrid.Children.Add(userNameLabel);

            var userRoleLabel = new Label { Style = GetStyle("mainMenu_userRoleText") };
            userRoleLabel.SetBinding(Label.TextProperty, "UserRole");
            Grid.SetRow(userRoleLabel, 1);
            Grid.SetColumn(userRoleLabel, 1);
            profileGrid.Children.Add(userRoleLabel);

            var row = new ContentView
            {
                Style = GetStyle("mainMenu_rowItem"),
                BackgroundColor = Color.FromHex("#263267B0"),
                Padding = new Thickness(18),
                Margin = new Thickness(0, 8),
                Content = new StackLayout { Children = { profileGrid } }
            };
            row.SetBinding(VisualElement.IsVisibleProperty, "IsProfile");

            return row;
        }

        /// <summary>
        /// Like the single row but with an outlined white bubble and a dashed separator underneath.
        /// </summary>
        private View CreateMainHeaderRow()
        {
            var rowGrid = CreateRowGrid();
            rowGrid.GestureRecognizers.Add(CreateTapGesture("BindingContext.NavigateCommand", "ParentId"));
            rowGrid.Children.Add(CreateHeaderLabel(true));

            var bubble = new Grid { InputTransparent = true };
            bubble.SetBinding(VisualElement.IsVisibleProperty, "IsBubbleVisible");
            Grid.SetColumn(bubble, 1);

            bubble.Children.Add(new Path
            {
                InputTransparent = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                StrokeThickness = 2,
                Fill = new SolidColorBrush(Color.White),
                Stroke = new SolidColorBrush(Color.FromHex("#FFB7B7")),
                Data = new EllipseGeometry
                {
                    Center = new Point(18, 26),
                    RadiusX = 16,
                    RadiusY = 16
                }
            });

            var bubbleLabel = new Label
            {
                FontFamily = "FontMedium",
                FontSize = 15,
                TextColor = Color.FromHex("#FF4D4D"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            bubbleLabel.SetBinding(Label.TextProperty, "HeaderBubbleText");
            bubble.Children.Add(bubbleLabel);

            rowGrid.Children.Add(bubble);

            var mainHeader = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 10),
                Children =
                {
                    new ContentView
                    {
                        Style = GetStyle("mainMenu_rowItem"),
                        Margin = new Thickness(0, 0, 0, 5),
                        Content = rowGrid
                    },
                    CreateDashedLine()
                }
            };
            mainHeader.SetBinding(VisualElement.IsVisibleProperty, "IsMainHeader");

            return mainHeader;
        }

        private View CreateNotificationHeaderRow()
        {
            // An Auto title column lets the dot sit right after the text instead of at the far
            // edge.
            var rowGrid = new Grid
            {
                ColumnSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 30 }
                }
            };
            rowGrid.GestureRecognizers.Add(CreateTapGesture("BindingContext.NavigateCommand", "ParentId"));
            rowGrid.Children.Add(CreateHeaderLabel(false));

            var dot = new ContentView
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(-13, 0, 0, 0),
                Content = new Path
                {
                    Fill = new SolidColorBrush(Color.FromHex("#FF4D4D")),
                    StrokeThickness = 0,
                    Data = new EllipseGeometry
                    {
                        Center = new Point(5, 20),
                        RadiusX = 5,
                        RadiusY = 5
                    }
                }
            };
            Grid.SetColumn(dot, 1);
            rowGrid.Children.Add(dot);

            var separator = CreateDashedLine();
            // The separator has its own flag, so the notification header can show with or without
            // it.
            separator.SetBinding(VisualElement.IsVisibleProperty, "IsNotificationSignlLine");

            var notificationHeader = new StackLayout
            {
                Children =
                {
                    new ContentView
                    {
                        Style = GetStyle("mainMenu_rowItem"),
                        Content = new StackLayout { Children = { rowGrid } }
                    },
                    separator
                }
            };
            notificationHeader.SetBinding(VisualElement.IsVisibleProperty, "IsNotificationHeader");
            // The margin comes from the item, so spacing can differ per notification header.
            notificationHeader.SetBinding(View.MarginProperty, "NotificationHeaderMargin");

            return notificationHeader;
        }

        /// <summary>
        /// Non-interactive labels let taps reach the row's gesture; the expander header passes
        /// false.
        /// </summary>
        private Label CreateHeaderLabel(bool inputTransparent)
        {
            var headerLabel = new Label
            {
                InputTransparent = inputTransparent,
                Style = GetStyle("mainMenu_parentText")
            };
            headerLabel.SetBinding(Label.TextProperty, "HeaderText");
            return headerLabel;
        }

        private Grid CreateHeaderBubble()
        {
            var bubble = new Grid();
            bubble.SetBinding(VisualElement.IsVisibleProperty, "IsBubbleVisible");

            bubble.Children.Add(new Path
            {
                StrokeThickness = 0,
                Fill = new SolidColorBrush(Color.FromHex("#99444444")),
                Data = new EllipseGeometry
                {
                    Center = new Point(18, 26),
                    RadiusX = 17,
                    RadiusY = 17
                }
            });

            var bubbleLabel = new Label { Style = GetStyle("mainMenu_bubbleText") };
            bubbleLabel.SetBinding(Label.TextProperty, "HeaderBubbleText");
            bubble.Children.Add(bubbleLabel);

            return bubble;
        }

        private static Grid CreateRowGrid()
        {
            return new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 36 }
                }
            };
        }

        /// <summary>
        /// The command binds to mainStack, not to the row item, because commands live on the page
        /// view model and rows only carry data.
        /// </summary>
        private TapGestureRecognizer CreateTapGesture(string commandPath, string parameterPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: mainStack));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, parameterPath);
            return tapGesture;
        }

        /// <summary>
        /// The line is drawn 800 wide so it spans any menu width; the wider part is clipped by the
        /// container.
        /// </summary>
        private static Line CreateDashedLine()
        {
            return new Line
            {
                Y1 = 0,
                Y2 = 0,
                X1 = 0,
                X2 = 800,
                Stroke = new SolidColorBrush(Color.FromHex("#B4C2D6")),
                StrokeThickness = 1,
                StrokeDashArray = new DoubleCollection { 3, 3 },
                StrokeDashOffset = 1
            };
        }

        /// <summary>
        /// Page resources first, then application resources; returns null when the key is missing
        /// or the value is not a Style, which leaves the element unstyled.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            var appResources = Application.Current?.Resources;
            return appResources != null && appResources.TryGetValue(key, out value) ? value as Style : null;
        }

        private DataTemplate CreateChildFrameTemplate(DataTemplate childItemTemplate)
        {
            // A factory is required so each row gets its own frame, stack and gesture; a shared
            // instance could only be parented once.
            return new DataTemplate(() => CreateChildFrame(childItemTemplate));
        }

        private View CreateChildFrame(DataTemplate childItemTemplate)
        {
            var childStack = new StackLayout
            {
                StyleId = "Stackview"
            };
            childStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Children", BindingMode.TwoWay));
            BindableLayout.SetItemTemplate(childStack, childItemTemplate);

            var tapGesture = new TapGestureRecognizer();
            // Binds to the page-level mainStack rather than the row, because the row's
            // BindingContext is the menu entry, while NavigateCommand lives on the view model set
            // on mainStack.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateCommand", source: mainStack));
            // Resolved against the row's own context, so the tapped entry's ID becomes the
            // navigation argument.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            childStack.GestureRecognizers.Add(tapGesture);

            var childFrame = new Frame
            {
                StyleId = "mainMenu_childFrame_requisitions",
                Style = FindStyle("mainMenu_childFrame"),
                Margin = new Thickness(16, 0, 16, 5),
                Content = childStack
            };
            return childFrame;
        }

        /// <summary>
        /// Page resources win over application resources for the same key; returns null when
        /// neither holds it or the value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }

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
