/*
 * Builds a section header row in code as a Grid: a label in column 1 framed by two divider boxes,
 * one in the default column 0 and one in column 2, all styled from application resources. The
 * constructor creates the label, and the Caption property's callback then pushes every later
 * change into it.
 */
using Xamarin.Forms;

namespace CalbeNex.Controls {
    public class SectionHeaderWrapper : Grid {
        /// <summary>
        /// The callback runs only when the caption actually changes. It relies on the label the
        /// constructor already created.
        /// </summary>
        public static BindableProperty CaptionProperty = BindableProperty.Create("Caption", typeof(string), typeof(SectionHeaderWrapper), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
            SectionHeaderWrapper sectionHeader = bindable as SectionHeaderWrapper;
            if (sectionHeader != null)
                sectionHeader.sectionHeaderLabel.Text = sectionHeader.Caption;
        });

        // Declare Control to use
        Label sectionHeaderLabel;

        public string Caption {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public SectionHeaderWrapper() {
            this.LoadControls();
        }

        /// <summary>
        /// The two dividers share one style resource, so both sides of the caption match.
        /// </summary>
        public void LoadControls() {

            //Set responsive style
            this.Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"];

            #region Divider and Label

            Children.Add(new BoxView {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
            });

            this.sectionHeaderLabel = new Label {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
            };
            Grid.SetColumn(this.sectionHeaderLabel, 1);
            Children.Add(this.sectionHeaderLabel);

            var boxView = new BoxView {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
            };
            Grid.SetColumn(boxView, 2);
            Children.Add(boxView);

            #endregion
        }
    }
}
