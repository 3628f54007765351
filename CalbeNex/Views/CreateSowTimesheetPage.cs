namespace CalbeNex.Views {
    
    
    public partial class CreateSowTimesheetPage : Xamarin.Forms.ContentPage {
        
        public CreateSowTimesheetPage() {
            // Any exception thrown by InitializeComponent is caught and discarded, so the
            // constructor still returns a page.
            try {
                this.InitializeComponent();
            }
            catch (global::System.Exception) {
            }
        }
    }
}
