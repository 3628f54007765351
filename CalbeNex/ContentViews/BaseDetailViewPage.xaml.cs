/*
 * Hosts a shared detail-view layout whose named XAML slots (body, action-decision popup, confirm
 * popup, NMI popup, footer buttons) are filled by assigning views to the matching properties, each
 * of which simply reads or replaces that slot's Content. Assigning a non-null FooterButtons also
 * rebuilds parentGrid: one star row for BodySection, plus a fixed 90-unit second row holding
 * ShadowContent when the footer is visible.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ContentViews
{
    /// <summary>
    /// Base Detail View Page which contains all the common controls for the Queue Detail View. 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseDetailViewPage : ContentView
    {
        #region " - Constructors -"
        public BaseDetailViewPage()
        {
            // Creates the named elements from XAML that every property below reads and writes, so
            // it must run before any property is used.
            InitializeComponent();
        
        }
        #endregion " - Constructors - "
        /// <summary>
        /// Reading a slot before anything is assigned returns whatever the XAML placed there,
        /// typically null.
        /// </summary>
        public View Body
        {
            get
            {
                return BodyContent.Content;
            }
            set
            {
                BodyContent.Content = value;
            }
        }

        public View ActionDecisionPopup
        {
            get
            {
                return ActionDecisionPopupContent.Content;
            }
            set
            {
                ActionDecisionPopupContent.Content = value;
            }
        }

        public View ConfirmPopUp
        {
            get
            {
                return ConfirmPopUpConent.Content;
            }
            set
            {
                ConfirmPopUpConent.Content = value;
            }
        }

        public View NMIPopUp
        {
            get
            {
                return NMIPopUpConent.Content;
            }
            set
            {
                NMIPopUpConent.Content = value;
            }
        }

        public View FooterButtons
        {
            get
            {
                return FooterButtonsContent.Content;
            }
            set
            {
                FooterButtonsContent.Content = value;
                
                // Assigning null only empties the footer slot and leaves the current grid rows and
                // children as they are.
                if (value != null)
                {
                    FooterButtonsContent.Content = value;
                    // Clearing both children and rows first lets repeated assignments rebuild the
                    // layout without stacking duplicate rows.
                    parentGrid.Children.Clear();
                    parentGrid.RowDefinitions.Clear();
                    parentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                    // Visibility is checked only at assignment time, so toggling IsVisible later
                    // does not add or remove the footer row.
                    if (!value.IsVisible)
                        parentGrid.Children.Add(BodySection);
                    else
                    {
                        // The footer row is fixed at 90 units while the body row takes the rest of
                        // the height.
                        parentGrid.RowDefinitions.Add(new RowDefinition { Height = 90 });
                        parentGrid.Children.Add(BodySection);
                        Grid.SetRow(ShadowContent, 1);
                        parentGrid.Children.Add(ShadowContent);
                    }
                }
            }
        }
    }
}
