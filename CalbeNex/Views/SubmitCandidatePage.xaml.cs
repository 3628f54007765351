using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// Submit candidate page
    /// </summary>
    public partial class SubmitCandidatePage : ContentPage
    { 
        #region Constructor

        /// <summary>
        /// Submit candidate page constructor
        /// </summary>
        public SubmitCandidatePage()
        {
            // Builds the layout from XAML; all its bindings read from the page's BindingContext.
            InitializeComponent(); 
        }

        #endregion
    }
}
