/*
 * Shows a top-anchored panel listing one tappable caption row per MoreInfoTab and reports taps
 * through a bindable command. The constructor styles the frame and prepares an empty StackLayout
 * with an item template. Setting MoreInfoOptions hands the collection to that layout, and each
 * row's tap handler rebuilds a tab from its label and passes it to TappedCommand. The style keys
 * used must exist in Application.Current.Resources when the control is constructed.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.CoreServices;

namespace CalbeNex.Controls
{
    public class MoreInfoPopup : Frame
    {
        public ObservableCollection<MoreInfoTab> MoreInfoOptions
        {
            get
            {
                return (ObservableCollection<MoreInfoTab>)GetValue(MoreInfoOptionsProperty);
            }
            set
            {
                SetValue(MoreInfoOptionsProperty, value);
            }
        }
        /// <summary>
        /// Defaults to null and binds two-way. Every change points mainStackLayout's items source
        /// at the current collection, and the ObservableCollection then keeps the rows in step with
        /// adds and removes.
        /// </summary>
        public static BindableProperty MoreInfoOptionsProperty = BindableProperty.Create(propertyName: "MoreInfoOptions", returnType: typeof(ObservableCollection<MoreInfoTab>), declaringType: typeof(MoreInfoPopup), defaultValue: default(ObservableCollection<MoreInfoTab>), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = bindable as MoreInfoPopup;
            if (control != null)
            {
                BindableLayout.SetItemsSource(control.mainStackLayout, control.MoreInfoOptions);
            }
        });

        public ICommand TappedCommand
        {
            get
            {
                return (ICommand)GetValue(TappedCommandProperty);
            }
            set
            {
                SetValue(TappedCommandProperty, value);
            }
        }
		public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(propertyName: "TappedCommand", returnType: typeof(ICommand), declaringType: typeof(MoreInfoPopup));

        public MoreInfoPopup()
        {
            Style = (Style)Application.Current.Resources["modalPanelDefault"];

            // Start with no bottom margin pins the panel to the top of its parent, inset 15 units
            // on the left, top and right.
            VerticalOptions = LayoutOptions.Start;
            Margin = new Thickness(15.0, 15.0, 15.0, 0.0);
            Padding = new Thickness(0);
            LoadControls();
        }
        void LoadControls()
        {
            // Called once per tab. Each generated grid gets that tab as binding context, which the
            // TabCaption and TabID bindings resolve against.
            var dataTemplate = new DataTemplate(() =>
            {
                return LoadGrid();
            });

            mainStackLayout = new StackLayout();
            BindableLayout.SetItemTemplate(mainStackLayout, dataTemplate);

            Content = new ContentView
            {
                Style = (Style)Application.Current.Resources["modalPanelBody"],
                Padding = new Thickness(0, 15, 0, 0),
                Content = mainStackLayout
            };
        }

        /// <summary>
        /// Overwritten for each row built, so it holds only the last caption label created.
        /// </summary>
        Label captionLabel;
        StackLayout mainStackLayout;
        Grid LoadGrid()
        {
            var mainGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto },
                },
                RowSpacing = 0,
                ColumnSpacing = 0,
                Children =
                {
                    new ContentView
                    {
                        Style = (Style)Application.Current.Resources["mainMenu_rowItem"],
                        Content = new Grid{
                            RowDefinitions = new RowDefinitionCollection() {
                                new RowDefinition { Height = GridLength.Auto }
                            },
                            ColumnDefinitions = new ColumnDefinitionCollection() {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {
                                (captionLabel= new Label{
                                    Style = (Style)Application.Current.Resources["mainMenu_parentText"]
                                }).Also((sa)=>{
                                    sa.SetBinding(Label.TextProperty, "TabCaption");
                                    // TabID is stored in AutomationId so the tap handler can
                                    // recover it: TabID 3 becomes "3" on the label, and
                                    // Convert.ToInt32 turns it back into 3. Only caption and ID
                                    // are carried; no index is bound here.
                                    sa.SetBinding(Label.AutomationIdProperty, "TabID");
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    tapGestureRecognizer.Tapped += (ea,args) =>
                                    {
                                        // The sender is the tapped label. The command receives a
                                        // new MoreInfoTab with only TabCaption and TabID set, not
                                        // the collection instance. A null AutomationId yields 0,
                                        // and a non-numeric one throws.
                                        var label = ea as Label;
                                        var item = new MoreInfoTab{ 
                                            TabCaption = label.Text ,
                                            TabID = Convert.ToInt32(label.AutomationId)
                                        };
                                        // With no command bound the tap is ignored.
                                        if(TappedCommand!=null && TappedCommand.CanExecute(null))
                                        {
                                            TappedCommand.Execute(item);
                                        }
                                    };
                                    sa.GestureRecognizers.Add(tapGestureRecognizer);
                                }),
                                new BoxView{
                                    Style = (Style)Application.Current.Resources["horizontalRule"],
                                    Margin = new Thickness(-15,0,-15,0)
                                }.Also((sa)=>
                                {
                                    // Row 1 places the separator under the caption, and the -15
                                    // side margins let it run 15 units past each edge of its cell.
                                    Grid.SetRow(sa,1);
                                })
                            }
                        }
                    }
                }
            };

            return mainGrid;
        }
    }
}
