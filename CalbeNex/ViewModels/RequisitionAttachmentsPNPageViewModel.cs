namespace CalbeNex.ViewModels
{
    using Xamarin.Forms;

    /// <summary>
    /// It handles business logic behind requisition attachments page.
    /// </summary>
    public class RequisitionAttachmentsPNPageViewModel : BaseDetailViewModel
    {
        #region Fields

        /// <summary>
        /// The Attachments page view model
        /// </summary>
        private AttachmentsPageViewModel _attachmentsVM;

        /// <summary>
        /// The confirm pop up content view.
        /// </summary>
        private ContentView _confirmPopUpContentView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisitionAttachmentsPNPageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req ID</param>
        /// <param name="reqTypeID">Selected Requisition Type ID</param>
        /// <param name="attachmentID">Selected Attachment ID</param>
        public RequisitionAttachmentsPNPageViewModel(int reqID, int reqTypeID, int attachmentID)
        {
            // Any failure while building the page is logged and swallowed, so the page can open
            // with an empty detail area instead of crashing.
            try
            {
                this.DetailPageHeader = Utilities.CultureUtility.GetResxNameByValue("Attachments", false);

                // All footer buttons and pop-ups start hidden because this page only lists
                // attachments and takes no approval action.
                this.IsFooterButtonsVisible = false;
                this.IsConfirmPopupVisible = false;
                this.IsApprovePopupVisible = false;
                this.IsMoreInfoPopupVisible = false;
                this.IsBottomMoreInfoPopupVisible = false;

                // The attachments view model is reused from the generic attachments screen; the
                // flag marks that it is hosted inside the SOW requisition detail page.
                this.AttachmentsVM = new AttachmentsPageViewModel(reqID, (int)Common.Enums.ObjectType.Requisition, true, false, false, true, false, reqTypeID, attachmentID) { IsFromSowRequisitionViewDetailPageViewModel = true };
                // The content view is resolved from the view model, so AttachmentsVM must be set
                // before this line.
                this.DetailContentView.Content = AppNavigationService.GetContentView(this.AttachmentsVM);
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets AttachmentsVM
        /// </summary>
        public AttachmentsPageViewModel AttachmentsVM
        {
            get
            {
                return this._attachmentsVM;
            }
            set
            {
                this.SetProperty<AttachmentsPageViewModel>(ref this._attachmentsVM, value);
            }
        }

        /// <summary>
        /// Gets or sets the confirm pop up content view.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get
            {
                return this._confirmPopUpContentView;
            }
            set
            {
                this.SetProperty<ContentView>(ref this._confirmPopUpContentView, value);
            }
        }

        #endregion
    }
}
