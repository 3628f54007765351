/*
 * A detail-screen frame with four slots (body, footer buttons, a decision popup and a general
 * popup), each passing straight through to the Content of a matching element in the XAML markup.
 * Nothing is stored here, so reading a slot returns whatever that element currently shows.
 */
namespace CalbeNex.ContentViews
{
    using CalbeNex.Common;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class BaseDetailContentView : ContentView
    {
        public BaseDetailContentView()
        {
            // This call creates the named XAML elements that every slot property uses.
            InitializeComponent();

        }


        public View Body
        {
            get
            {
                return this.BodyContent.Content;
            }
            set
            {
                this.BodyContent.Content = value;
            }
        }

        /// <summary>
        /// This slot and Popup are kept in separate elements.
        /// </summary>
        public View ActionDecisionPopup
        {
            get
            {
                return this.ActionDecisionPopupContent.Content;
            }
            set
            {
                this.ActionDecisionPopupContent.Content = value;
            }
        }

        public View FooterButtons
        {
            get
            {
                return this.FooterButtonsContent.Content;
            }
            set
            {
                this.FooterButtonsContent.Content = value;
            }
        }

        public View Popup
        {
            get
            {
                return this.PopUpContent.Content;
            }
            set
            {
                this.PopUpContent.Content = value;
            }
        }
    }
}
