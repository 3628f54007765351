/*
 * Builds list-cell templates in code for a comparison page. Two template factories differ only in
 * margin and horizontal layout options, and both pass these to one cell builder. Each cell is a
 * grid with a styled label bound to DisplayOption and a hidden label bound to ID, styled from page
 * resources first and application resources second.
 */
using CalbeNex.Common;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class CompareCandidatePage : ContentPage
    {
        public CompareCandidatePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }

        private global::Xamarin.Forms.DataTemplate CreateOptionCellTemplate() {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // grid and labels.
            return new global::Xamarin.Forms.DataTemplate(() => CreateOptionCell(
                new global::Xamarin.Forms.Thickness(10d, 0d, 0d, 0d),
                global::Xamarin.Forms.LayoutOptions.Fill,
                global::Xamarin.Forms.LayoutOptions.Start));
        }

        private global::Xamarin.Forms.DataTemplate CreateExpandedOptionCellTemplate() {
            // Uses a 12-unit left margin instead of 10, and expanding options so the grid and
            // label take spare horizontal width.
            return new global::Xamarin.Forms.DataTemplate(() => CreateOptionCell(
                new global::Xamarin.Forms.Thickness(12d, 0d, 0d, 0d),
                global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                global::Xamarin.Forms.LayoutOptions.StartAndExpand));
        }

        private global::Xamarin.Forms.ViewCell CreateOptionCell(
            global::Xamarin.Forms.Thickness margin,
            global::Xamarin.Forms.LayoutOptions gridHorizontalOptions,
            global::Xamarin.Forms.LayoutOptions labelHorizontalOptions) {
            var grid = new global::Xamarin.Forms.Grid {
                Margin = margin,
                HorizontalOptions = gridHorizontalOptions
            };

            var optionLabel = new global::Xamarin.Forms.Label {
                HorizontalOptions = labelHorizontalOptions,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Style = FindStyle("formPage_readOnlyGroup_label_3")
            };
            // Binds by name against each row's BindingContext.
            optionLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "DisplayOption");
            grid.Children.Add(optionLabel);

            var idLabel = new global::Xamarin.Forms.Label {
                IsVisible = false
            };
            // Keeps the row's ID bound inside the cell without showing it.
            idLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ID");
            grid.Children.Add(idLabel);

            return new global::Xamarin.Forms.ViewCell {
                View = grid
            };
        }

        private global::Xamarin.Forms.Style FindStyle(string key) {
            object value;
            // A page-level style overrides an application-level one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return (global::Xamarin.Forms.Style)value;
            }
            // Throws if the key is absent from application resources too, or if the value is not a
            // Style.
            return (global::Xamarin.Forms.Style)global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
