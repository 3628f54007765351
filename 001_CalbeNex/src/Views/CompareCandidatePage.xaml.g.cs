#pragma warning disable 1591

namespace CalbeNex.Views {
    
    
    public partial class CompareCandidatePage : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ContentView modalPanel_approve;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CompareCandidatePage));
            modalPanel_approve = this.FindByName<global::Xamarin.Forms.ContentView>("modalPanel_approve");
        }

        private global::Xamarin.Forms.DataTemplate CreateOptionCellTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => CreateOptionCell(
                new global::Xamarin.Forms.Thickness(10d, 0d, 0d, 0d),
                global::Xamarin.Forms.LayoutOptions.Fill,
                global::Xamarin.Forms.LayoutOptions.Start));
        }

        private global::Xamarin.Forms.DataTemplate CreateExpandedOptionCellTemplate() {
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
            optionLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "DisplayOption");
            grid.Children.Add(optionLabel);

            var idLabel = new global::Xamarin.Forms.Label {
                IsVisible = false
            };
            idLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ID");
            grid.Children.Add(idLabel);

            return new global::Xamarin.Forms.ViewCell {
                View = grid
            };
        }

        private global::Xamarin.Forms.Style FindStyle(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return (global::Xamarin.Forms.Style)value;
            }
            return (global::Xamarin.Forms.Style)global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}

#pragma warning restore 1591
