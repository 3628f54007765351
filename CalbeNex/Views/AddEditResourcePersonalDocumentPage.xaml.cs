namespace CalbeNex.Views {
    
    
    public partial class AddEditResourcePersonalDocumentPage : global::Xamarin.Forms.ContentPage {
        
        public AddEditResourcePersonalDocumentPage() {
            this.InitializeComponent();
        }
    }
}
