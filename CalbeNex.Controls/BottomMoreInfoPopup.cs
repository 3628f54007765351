/*
 * Shows a bottom-anchored panel that lists one tappable caption row per BottomMoreInfoOption and
 * reports taps through a bindable command. The constructor styles the frame and builds an empty
 * StackLayout with an item template. Assigning BottomMoreInfoOptions later hands that collection
 * to the layout, which creates one LoadGrid row per option. When a caption is tapped, the handler
 * rebuilds an option from the label's bound values and passes it to TappedCommand if the command
 * allows it. The style keys used must exist in Application.Current.Resources when the control is
 * constructed.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.CoreServices;

namespace CalbeNex.Controls
{
    public class BottomMoreInfoPopup : Frame
    {
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            get
            {
                return (ObservableCollection<BottomMoreInfoOption>)GetValue(BottomMoreInfoOptionsProperty);
            }
            set
            {
                SetValue(BottomMoreInfoOptionsProperty, value);
            }
        }
        /// <summary>
        /// Defaults to null and binds two-way. On every change the callback hands the current
        /// collection to mainStackLayout as its items source, so adds and removes on the
        /// ObservableCollection add or remove rows. The layout already exists when this runs,
        /// because the constructor builds it first.
        /// </summary>
        public static BindableProperty BottomMoreInfoOptionsProperty = BindableProperty.Create(propertyName: "BottomMoreInfoOptions", returnType: typeof(ObservableCollection<BottomMoreInfoOption>), declaringType: typeof(BottomMoreInfoPopup), defaultValue: default(ObservableCollection<BottomMoreInfoOption>), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = bindable as BottomMoreInfoPopup;
            if (control != null)
            {
                BindableLayout.SetItemsSource(control.mainStackLayout, control.BottomMoreInfoOptions);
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
		public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(propertyName: "TappedCommand", returnType: typeof(ICommand), declaringType: typeof(BottomMoreInfoPopup));

        public BottomMoreInfoPopup()
        {
            Style = (Style)Application.Current.Resources["modalPanelDefault"];

            // EndAndExpand with a 60-unit bottom margin keeps the panel at the bottom of its
            // parent, lifted 60 units above the edge and inset 15 on the other sides.
            VerticalOptions = LayoutOptions.EndAndExpand;
            Margin = new Thickness(15, 15, 15, 60);
            Padding = new Thickness(0);
            LoadControls();
        }
        void LoadControls()
        {
            // The template factory runs once for each option, so each row gets its own grid and
            // label, with that option as binding context.
            var dataTemplate = new DataTemplate(() =>
            {
                return LoadGrid();
            });

            mainStackLayout = new StackLayout();
            BindableLayout.SetItemTemplate(mainStackLayout, dataTemplate);

            Content = new ContentView
            {
                Style = (Style)Application.Current.Resources["bottomModalPanelBody"],
                Padding = new Thickness(0, 15, 0, 0),
                Content = mainStackLayout
            };
        }

        /// <summary>
        /// Reassigned each time a row is built, so it refers only to the most recently created
        /// caption label, not to every row.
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
                                    // Binding ID and Index onto AutomationId and TabIndex stores
                                    // them on the label so the tap handler can read them back
                                    // without the bound option. For ID 7 the label holds "7",
                                    // which Convert.ToInt32 turns back into 7.
                                    sa.SetBinding(Label.TextProperty, "Caption");
                                    sa.SetBinding(Label.AutomationIdProperty, "ID");
                                    sa.SetBinding(Label.TabIndexProperty, "Index");
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    tapGestureRecognizer.Tapped += (ea,args) =>
                                    {
                                        // The sender is the label the recognizer was added to. The
                                        // command receives a new BottomMoreInfoOption rebuilt from
                                        // the label, not the instance from the collection, so
                                        // reference comparisons with collection items fail. A null
                                        // AutomationId becomes 0, and a non-numeric one throws.
                                        var label = ea as Label;
                                        var item = new BottomMoreInfoOption{ 
                                            Caption = label.Text ,
                                            ID = Convert.ToInt32(label.AutomationId),
                                            Index = Convert.ToInt32(label.TabIndex)
                                        };
                                        // CanExecute is checked with the same item that Execute
                                        // receives. Without a bound command the tap does nothing.
                                        if(TappedCommand!=null && TappedCommand.CanExecute(item))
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
                                    // Row 1 puts the rule under the caption, and the -15 side
                                    // margins stretch it 15 units beyond each side of its cell.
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
