/*
 * Drives the attachment screens of one engagement. It loads the engagement's attachments from the
 * host service into a bound list and opens one of them for viewing and editing. It also adds,
 * updates, deletes and downloads attachments, and opens the Docusign page. Picking a document, a
 * library photo or a camera shot fills a pending byte array and file path, which SaveCommand
 * uploads later. The latest successful list response, kept in attachmentsResponse, supplies the
 * flags that the add, open, pick, upload and update paths read, so one list load has to succeed
 * before those paths can work. After a successful upload, update or delete, the list is emptied,
 * IsFromAdd is raised, the page goes back and the list is fetched again.
 */
namespace CalbeNex.ViewModels
{
    #region References

    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using CalbeNex.Common;
    using CalbeNex.Controls;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.CommunityToolkit.ObjectModel;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Application = Xamarin.Forms.Application;
    using Enums = CalbeNex.Common.Enums;
    using FileHelper = CalbeNex.Controls.FileHelper;
    using Page = Xamarin.Forms.Page;

    #endregion References

    /// <summary>
    /// All business logic for details page
    /// </summary>
    public class EngagementAttachmentsPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// The is sow toggle.
        /// </summary>
        private bool isSow,
            manageAttachmentForEngagement;

        /// <summary>
        /// The attachments response
        /// </summary>
        private GetEngagementAttachmentsResponse attachmentsResponse;

        /// <summary>
        /// The attachment identifier
        /// </summary>
        private int PnAttachmentId;

        /// <summary>
        /// The object type
        /// </summary>
        private const int _objectType = (int)Enums.ObjectType.SOWEngagement;

        /// <summary>
        /// The filebyte array
        /// </summary>
        private byte[] FilebyteArray = null;

        /// <summary>
        /// The file path
        /// </summary>
        private string FilePath = null;

        /// <summary>
        /// The file helper
        /// </summary>
        private FileHelper fileHelper = null;

        /// <summary>
        /// The engagement attachments list
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<
            EngagementAttachment
        > _engagementAttachmentsList = null;

        /// <summary>
        /// The selected attachment
        /// </summary>
        public EngagementAttachment _SelectedAttachment;

        /// <summary>
        /// The description
        /// </summary>
        private string _description = null;

        /// <summary>
        /// The confirm pop up content view
        /// </summary>
        private ContentView _confirmPopUpContentView = null;

        /// <summary>
        /// The delete attachment visibility
        /// </summary>
        private bool _deleteAttachmentVisibility = false;

        /// <summary>
        /// The engagmentid
        /// </summary>
        private int EngagementID,
            RequisitionTypeId;

        /// <summary>
        /// The is sow to toggle
        /// </summary>
        private bool _isSowToggle = false;

        /// <summary>
        /// The is sow check box visible
        /// </summary>
        private bool _isSowCheckBoxVisible,
            _isSowCheckBoxEnabled,
            _isSOWRequisition,
            _isServicesProviderToggle,
            _isDisplayonTopToggle,
            _isEditServicesProviderToggle,
            _isEditServicesProviderToggleEnabled,
            _isDisplayonTopToggleEnabled,
            _isServicesProviderVisible = true,
            _isSOWVisilbe,
            _isDispTopVisible,
            _canAddAttachment,
            _isVisibleBySupplier;

        /// <summary>
        /// The footer buttons content
        /// </summary>
        private Xamarin.Forms.Grid _footerButtonsContent;

        /// <summary>
        /// The is visible no attachments
        /// </summary>
        private bool _isVisibleNoAttachments;

        /// <summary>
        /// The is add attachment
        /// </summary>
        private bool _isFromAdd,
            _isResumeVisible,
            _isDocumentTypeVisible;

        /// <summary>
        /// The DownloadAttachment command
        /// </summary>
        private IAsyncCommand _downloadAttachmentCommand;

        /// <summary>
        /// The docusign command
        /// </summary>
        private Command _docusignCommand;

        /// <summary>
        /// The add attachment command
        /// </summary>
        private ICommand _addAttachmentCommand;

        /// <summary>
        /// The attchment open command
        /// </summary>
        private Command<EngagementAttachment> _attchmentOpenCommand;

        /// <summary>
        /// The delete attachment command
        /// </summary>
        private ICommand _deleteAttachmentCommand;

        /// <summary>
        /// The start delete attachment command
        /// </summary>
        private ICommand _startDeleteAttachmentCommand;

        /// <summary>
        /// The information icon tapped command
        /// </summary>
        private ICommand _infoIconTappedCommand;

        /// <summary>
        /// The edit update command
        /// </summary>
        private ICommand _editUpdateCommand;

        /// <summary>
        /// The upload attachment command
        /// </summary>
        private IAsyncCommand _uploadAttachmentCommand;

        /// <summary>
        /// The save command
        /// </summary>
        private ICommand _saveCommand;

        /// <summary>
        /// The take photo command
        /// </summary>
        private IAsyncCommand _takePhotoCommand;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the<see cref="EngagementAttachmentsPageViewModel"/> class.
        /// </summary>
        public EngagementAttachmentsPageViewModel(
            int engagementID,
            int requisitionTypeId,
            int attachmentId = 0,
            bool canAddAttachment = false
        )
        {
            // Any exception raised while reading the session or starting the first load is logged
            // rather than thrown, so the view model still exists with default values.
            try
            {
                // A positive id makes every successful list load open the attachment with this id
                // through AttchmentOpenCommand. Zero opens none.
                PnAttachmentId = attachmentId;
                // PkID and EngagementID hold the same value. PkID becomes ObjectPKID in uploads,
                // and EngagementID goes into the list request.
                PkID = EngagementID = engagementID;
                RequisitionTypeId = requisitionTypeId;
                // This starting value lasts only until the first successful load, which replaces
                // it from the response's upload flags.
                CanAddAttachment = canAddAttachment;
                IsVisibleBySupplier = false;

                // The SOW and display-on-top fields are hidden for Client users and shown for
                // every other user type. Nothing else in this class changes them.
                IsSOWVisilbe =
                    IsDispTopVisible =
                        (App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Client) ? false : true;

                // Load-more reuses the list fetch with isFromLoadMore set, so ItemTreshold is not
                // reset to 1. Its can-execute check refuses to run while IsBusy is set.
                ItemTresholdReachedCommand = new Command(
                    _ => GetEngagementsAttachments(isFromLoadMore: true),
                    _ => !IsBusy
                );

                // The fetch completes later through the service callback, so attachmentsResponse
                // stays null until that callback reports success.
                GetEngagementsAttachments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the engagement attachments list.
        /// </summary>
        public ObservableCollection<EngagementAttachment> EngagementAttachmentsList
        {
            get
            {
                // The getter creates an empty collection on first read, even after null has been
                // assigned. Bindings and the Any/Count checks in GetEngagementsAttachments
                // therefore always get a collection.
                return _engagementAttachmentsList
                    ?? (_engagementAttachmentsList = new ObservableCollection<EngagementAttachment>());
            }
            set
            {
                // The upload, update and delete callbacks assign a new empty collection here. That
                // replaces the bound instance and raises change notification before the reload
                // appends fresh items.
                SetProperty(ref _engagementAttachmentsList, value, nameof(EngagementAttachmentsList));
            }
        }

        /// <summary>
        /// SelectedAttachment
        /// </summary>
        public EngagementAttachment SelectedAttachment
        {
            get { return _SelectedAttachment; }
            set
            {
                // Set by AttchmentOpenCommand and InfoIconTappedCommand. The download, Docusign,
                // delete, update and footer code read it without a null check, so an attachment
                // must be selected before they run.
                SetProperty(ref _SelectedAttachment, value, nameof(SelectedAttachment));
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value> The description. </value>
        public string Description
        {
            get { return _description; }
            // Sent as the upload's description. It is cleared when the add page opens and after a
            // successful upload.
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        /// <summary>
        /// Gets or sets the confirm pop up content view.
        /// </summary>
        /// <value> The confirm pop up content view. </value>
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set
            {
                // Holds whichever confirmation view is current. The delete, SOW and
                // service-provider popups each replace it, then show it by raising
                // IsPNHandlingConfirmPopUpVisible.
                SetProperty(ref _confirmPopUpContentView, value, nameof(ConfirmPopUpContentView));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete attachment visiblity].
        /// </summary>
        /// <value> <c> true </c> if [delete attachment visiblity]; otherwise, <c> false </c> . </value>
        public bool DeleteAttachmentVisibility
        {
            get { return _deleteAttachmentVisibility; }
            set
            {
                // Copied from the opened attachment's DisplayRemoveLink flag.
                SetProperty(
                    ref _deleteAttachmentVisibility,
                    value,
                    nameof(DeleteAttachmentVisibility)
                );
            }
        }

        /// <summary>
        /// Gets or sets the is sow to toggle.
        /// </summary>
        /// <value> The is sow to toggle. </value>
        public bool IsSowToggle
        {
            get { return _isSowToggle; }
            // Holds the SOW choice for a new upload. The camera path clears it, and the file
            // pickers keep it only for doc, docx or pdf files. UploadFileToserver sends it as
            // IsStatementOfWork.
            set { SetProperty(ref _isSowToggle, value, nameof(IsSowToggle)); }
        }

        /// <summary>
        /// The is edit sow toggle
        /// </summary>
        private bool _isEditSowToggle = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is edit sow toggle.
        /// </summary>
        /// <value> <c> true </c> if this instance is edit sow toggle; otherwise, <c> false </c> . </value>
        public bool IsEditSowToggle
        {
            get
            {
                return _isEditSowToggle;
            }
            set
            {
                // Only a switch from off to on takes this branch. If the open attachment is not
                // yet a SOW, the confirmation popup appears and the service-provider toggle is
                // forced on. In both cases that toggle is then locked.
                if (value && !_isEditSowToggle)
                {
                    // When an attachment that is already a SOW is opened, AttchmentOpenCommand
                    // assigns true with IsStatementOfWork true, so opening it shows no popup.
                    if (SelectedAttachment != null && !SelectedAttachment.IsStatementOfWork)
                    {
                        SowPoup();
                        IsEditServicesProviderToggle = true;
                    }
                    IsEditServicesProviderToggleEnabled = false;
                }
                else
                {
                    // Turning the toggle off, or assigning a value while it is already on, unlocks
                    // the service-provider toggle unless the attachment is disabled. This branch
                    // reads SelectedAttachment, so an attachment must be selected first.
                    IsEditServicesProviderToggleEnabled = !SelectedAttachment.IsDisabled;
                }
                // The value is stored only after the side effects, so the getter still returns the
                // old value while the popup is being built. The popup's Cancel later assigns false
                // through this same setter.
                SetProperty(ref _isEditSowToggle, value, nameof(IsEditSowToggle));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is sow check box visible].
        /// </summary>
        /// <value> <c> true </c> if [is sow check box visible]; otherwise, <c> false </c> . </value>
        public bool IsSowCheckBoxVisible
        {
            get { return _isSowCheckBoxVisible; }
            set
            {
                // Set from the list response's IsStatementOfWorkVisible whenever the add or edit
                // page opens. The pickers recompute IsSowCheckBoxEnabled only while this is true.
                SetProperty(ref _isSowCheckBoxVisible, value, nameof(IsSowCheckBoxVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is sow check box enabled].
        /// </summary>
        /// <value> <c> true </c> if [is sow check box enabled]; otherwise, <c> false </c> . </value>
        public bool IsSowCheckBoxEnabled
        {
            get { return _isSowCheckBoxEnabled; }
            set
            {
                // On add, the checkbox is enabled only when no listed attachment is already a SOW,
                // and the pickers also require a doc, docx or pdf file. On edit it is switched
                // off.
                SetProperty(ref _isSowCheckBoxEnabled, value, nameof(IsSowCheckBoxEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is services provider visible].
        /// </summary>
        /// <value> <c> true </c> if this instance is services provider visible; otherwise, <c> false </c> . </value>
        public bool IsServicesProviderVisible
        {
            get { return _isServicesProviderVisible; }
            set
            {
                // Starts true. The add and open commands set it only when the response allows
                // supplier visibility and the user is a Client.
                SetProperty(
                    ref _isServicesProviderVisible,
                    value,
                    nameof(IsServicesProviderVisible)
                );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sow requisition.
        /// </summary>
        /// <value> <c> true </c> if this instance is sow requisition; otherwise, <c> false </c> . </value>
        public bool IsSOWRequisition
        {
            get { return _isSOWRequisition; }
            // Set to true each time an attachment is opened. Nothing else in this class assigns
            // it.
            set { SetProperty(ref _isSOWRequisition, value, nameof(IsSOWRequisition)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is services provider toggle].
        /// </summary>
        /// <value> <c> true </c> if [is services provider toggle]; otherwise, <c> false </c> . </value>
        public bool IsServicesProviderToggle
        {
            get { return _isServicesProviderToggle; }
            set
            {
                // The new value is stored before the popup is built, so the popup's Cancel can
                // turn it back off through this setter.
                SetProperty(
                    ref _isServicesProviderToggle,
                    value,
                    nameof(IsServicesProviderToggle)
                );
                // The confirmation appears on every assignment of true, even when the toggle was
                // already on. Assigning false, as the upload's finally block does, shows nothing.
                if (value)
                {
                    ServiceProviderPoup();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is display on the top toggle].
        /// </summary>
        /// <value> <c> true </c> if [is display on the top toggle]; otherwise, <c> false </c> . </value>
        public bool IsDisplayonTopToggle
        {
            get { return _isDisplayonTopToggle; }
            set
            {
                // Loaded from the attachment's DisplayOnTop when it is opened, and sent as
                // DisplayOnTop by EditUpdateAttachment.
                SetProperty(ref _isDisplayonTopToggle, value, nameof(IsDisplayonTopToggle));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is edit services provider toggle].
        /// </summary>
        /// <value> <c> true </c> if [is edit services provider toggle]; otherwise, <c> false </c> . </value>
        public bool IsEditServicesProviderToggle
        {
            get { return _isEditServicesProviderToggle; }
            set
            {
                // Loaded from IsVisibleToServiceProvider when an attachment is opened, forced on
                // when SOW is switched on, and sent as VisibleByServiceProvider by the update
                // request.
                SetProperty(
                    ref _isEditServicesProviderToggle,
                    value,
                    nameof(IsEditServicesProviderToggle)
                );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is edit services provider toggle enabled].
        /// </summary>
        /// <value> <c> true </c> if [is edit services provider toggle enabled]; otherwise, <c> false </c> . </value>
        public bool IsEditServicesProviderToggleEnabled
        {
            get { return _isEditServicesProviderToggleEnabled; }
            set
            {
                // Enabled when the add page opens. On edit it follows the inverse of the
                // attachment's IsDisabled flag, and the IsEditSowToggle setter locks it while SOW
                // is being switched on.
                SetProperty(
                    ref _isEditServicesProviderToggleEnabled,
                    value,
                    nameof(IsEditServicesProviderToggleEnabled)
                );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is display on the top toggle enabled].
        /// </summary>
        /// <value> <c> true </c> if [is display on the top toggle enabled]; otherwise, <c> false </c> . </value>
        public bool IsDisplayonTopToggleEnabled
        {
            get { return _isDisplayonTopToggleEnabled; }
            set
            {
                // Set to the inverse of the attachment's IsDisabled flag when the attachment is
                // opened.
                SetProperty(
                    ref _isDisplayonTopToggleEnabled,
                    value,
                    nameof(IsDisplayonTopToggleEnabled)
                );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sow visilbe.
        /// </summary>
        /// <value> <c> true </c> if this instance is sow visilbe; otherwise, <c> false </c> . </value>
        public bool IsSOWVisilbe
        {
            get { return _isSOWVisilbe; }
            // Fixed in the constructor from the user type, together with IsDispTopVisible.
            set { SetProperty(ref _isSOWVisilbe, value, nameof(IsSOWVisilbe)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disp top visible.
        /// </summary>
        /// <value> <c> true </c> if this instance is disp top visible; otherwise, <c> false </c> . </value>
        public bool IsDispTopVisible
        {
            get { return _isDispTopVisible; }
            set { SetProperty(ref _isDispTopVisible, value, nameof(IsDispTopVisible)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an attachment can be added.
        /// </summary>
        /// <value> <c> true </c> if an attachment can be added; otherwise, <c> false </c> . </value>
        public bool CanAddAttachment
        {
            get { return _canAddAttachment; }
            // Seeded from the constructor argument, then overwritten after each successful list
            // load. Vendors get true when the upload and checkbox flags are both set; otherwise
            // the upload flag alone decides.
            set { SetProperty(ref _canAddAttachment, value, nameof(CanAddAttachment)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is visible by supplier].
        /// </summary>
        /// <value> <c> true </c> if [is visible by supplier]; otherwise, <c> false </c> . </value>
        public bool IsVisibleBySupplier
        {
            get { return _isVisibleBySupplier; }
            // Set to false in the constructor. Nothing else in this class assigns it.
            set { SetProperty(ref _isVisibleBySupplier, value, nameof(IsVisibleBySupplier)); }
        }

        public Xamarin.Forms.Grid FooterButtonsContent
        {
            get
            {
                // The getter returns an empty grid until LoadFooterButton assigns a freshly built
                // one each time an attachment opens. Buttons from an earlier attachment therefore
                // never pile up.
                return _footerButtonsContent ?? (_footerButtonsContent = new Xamarin.Forms.Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value, nameof(FooterButtonsContent));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is no attachments visible].
        /// </summary>
        /// <value> <c> true </c> if [is no attachments visible]; otherwise, <c> false </c> . </value>
        public bool IsVisibleNoAttachments
        {
            get { return _isVisibleNoAttachments; }
            set
            {
                // True after a load whose RecordCount is zero.
                SetProperty(ref _isVisibleNoAttachments, value, nameof(IsVisibleNoAttachments));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is from add.
        /// </summary>
        /// <value> <c> true </c> if this instance is from add; otherwise, <c> false </c> . </value>
        public bool IsFromAdd
        {
            get { return _isFromAdd; }
            // Raised by the upload, update and delete callbacks so that GetEngagementsAttachments
            // fetches again. It is cleared after the next successful load.
            set { SetProperty(ref _isFromAdd, value, nameof(IsFromAdd)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is resume visible.
        /// </summary>
        /// <value> <c> true </c> if this instance is resume visible; otherwise, <c> false </c> . </value>
        public bool IsResumeVisible
        {
            get { return _isResumeVisible; }
            // Hidden whenever the add page opens.
            set { SetProperty(ref _isResumeVisible, value, nameof(IsResumeVisible)); }
        }

        /// <summary>
        /// Gets or sets the is document file type visible
        /// </summary>
        /// <value><c>true</c> if this instance is document file type visible; otherwise, <c>false</c>.</value>
        public bool IsDocumentTypeVisible
        {
            get { return _isDocumentTypeVisible; }
            // Hidden on both the add and the edit page.
            set { SetProperty(ref _isDocumentTypeVisible, value, nameof(IsDocumentTypeVisible)); }
        }

        /// <summary>
        /// Gets or sets the item tresholdreached command.
        /// </summary>
        /// <value>The item tresholdreached command.</value>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets the primary key identifier.
        /// </summary>
        /// <value>The primary key identifier.</value>
        public int PkID { get; set; }
        #endregion Properties

        #region Command
        /// <summary>
        /// Gets or sets the DownloadAttachment command.
        /// </summary>
        /// <value>The DownloadAttachment command.</value>
        public IAsyncCommand DownloadAttachmentCommand
        {
            get
            {
                // Built once, on first read. Because allowsMultipleExecutions is false, the
                // toolkit command ignores further taps while StartDownloadFile runs, and any
                // exception goes to the logger instead of the caller.
                return _downloadAttachmentCommand
                    ?? (
                        _downloadAttachmentCommand = new AsyncCommand(
                            StartDownloadFile,
                            onException: ex => LoggerService.LogException(ex, true),
                            allowsMultipleExecutions: false
                        )
                    );
            }
            // Assigning null makes the next read build a new command. Any other value replaces the
            // built one.
            set { _downloadAttachmentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the docusign command.
        /// </summary>
        /// <value> The docusign command. </value>
        public Command DocusignCommand
        {
            get
            {
                // DocusignDownloadMethod only starts a service call. This catch therefore covers
                // building the request, and the response is handled inside that method's own
                // callback.
                return _docusignCommand
                    ?? (
                        _docusignCommand = new Command(() =>
                        {
                            try
                            {
                                DocusignDownloadMethod();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                        })
                    );
            }
            set { _docusignCommand = value; }
        }

        /// <summary>
        /// Gets or sets the add attachment command.
        /// </summary>
        /// <value> The add attachment command. </value>
        public ICommand AddAttachmentCommand
        {
            get
            {
                return _addAttachmentCommand
                    ?? (
                        _addAttachmentCommand = new Command(
                            obj =>
                            {
                                try
                                {
                                    // The pending file and description are cleared before the add
                                    // page opens, so a file picked during an earlier add or edit
                                    // is not carried into this one.
                                    Description = string.Empty;
                                    FilebyteArray = null;
                                    FilePath = string.Empty;
                                    DetailPageHeader = CultureUtility.GetResxNameByValue(
                                        "Add_Attachment",
                                        false
                                    );
                                    IsResumeVisible = false;
                                    IsDocumentTypeVisible = false;
                                    IsFooterButtonsVisible = true;
                                    // This reads attachmentsResponse, which is set only by a
                                    // successful list load. Before that, the exception is caught
                                    // and logged and the add page does not open.
                                    IsServicesProviderVisible =
                                        attachmentsResponse.IsVisibleBySuppilerVisible
                                        && App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Client;
                                    IsEditServicesProviderToggleEnabled = true;
                                    IsSowCheckBoxVisible = attachmentsResponse != null
                                        ? attachmentsResponse.IsStatementOfWorkVisible
                                        : false;
                                    // The SOW checkbox is enabled only when none of the listed
                                    // attachments is already a SOW. For example, a list with one
                                    // SOW attachment leaves it disabled.
                                    var isAttachmentFound = attachmentsResponse
                                        .EngagementAttachment
                                        .FirstOrDefault(x => x.IsStatementOfWork);
                                    IsSowCheckBoxEnabled = isAttachmentFound == null;
                                    // Navigation comes last, after every flag the add page binds
                                    // to has been set.
                                    AppNavigationService.NavigateTo(
                                        this,
                                        new AddAttachmentPageViewModel()
                                    );
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, true);
                                }
                            },
                            _ => !IsBusy
                        )
                    );
            }
            set { _addAttachmentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the attchment open command.
        /// </summary>
        /// <value> The attchment open command. </value>
        public Command<EngagementAttachment> AttchmentOpenCommand
        {
            get
            {
                return _attchmentOpenCommand
                    ?? (
                        _attchmentOpenCommand = new Command<EngagementAttachment>(
                            attachment =>
                            {
                                try
                                {
                                    // The tapped item becomes the selection. Its AttachmentName is
                                    // copied into FileName, which the download later turns into
                                    // the saved file's name.
                                    SelectedAttachment = attachment;
                                    SelectedAttachment.FileName = SelectedAttachment.AttachmentName;
                                    FilebyteArray = null;
                                    FilePath = string.Empty;
                                    // The permission result is kept in a field because
                                    // LoadFooterButton reads it to decide whether to add a Delete
                                    // button.
                                    manageAttachmentForEngagement = PermissionCheck.HasPermission(
                                        PermissionConstants.EngManageAttachment,
                                        PermissionConstants.LimitedViewEngagementViewOnly,
                                        RequisitionTypeId,
                                        1,
                                        true
                                    );
                                    IsFooterButtonsVisible = true;
                                    IsDisplayonTopToggle = SelectedAttachment.DisplayOnTop;
                                    // The SOW checkbox visibility comes from the last stored list
                                    // response.
                                    IsSowCheckBoxVisible = attachmentsResponse
                                        .IsStatementOfWorkVisible;
                                    // This assignment runs through the IsEditSowToggle setter,
                                    // which also sets whether the service-provider toggle can be
                                    // edited. The assignments further down then replace that
                                    // toggle's value and enabled state.
                                    IsEditSowToggle = SelectedAttachment.IsStatementOfWork;
                                    IsSowCheckBoxEnabled = false;
                                    // The extension is the text after the last dot: "Plan.v2.pdf"
                                    // gives "pdf". A name with no dot gives the whole name,
                                    // because LastIndexOf returns -1 and Substring(0) keeps
                                    // everything.
                                    var fileName = SelectedAttachment.FileName;
                                    int index =
                                        fileName.LastIndexOf('.');
                                    var fileExtension = SelectedAttachment.FileName.Substring(
                                        index + 1
                                    );
                                    if (
                                        IsSowCheckBoxVisible
                                        && IsSowCheckBoxEnabled
                                        && !(
                                            Constants.Attachment_Extenstion_doc_docx_pdf.Contains(
                                                fileExtension
                                            )
                                        )
                                    )
                                    {
                                        IsSowCheckBoxEnabled = false;
                                    }

                                    IsServicesProviderVisible =
                                        attachmentsResponse.IsVisibleBySuppilerVisible
                                        && App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Client;
                                    // These values come straight from the attachment and take
                                    // precedence over whatever the IsEditSowToggle setter set
                                    // above.
                                    IsEditServicesProviderToggle = SelectedAttachment.IsVisibleToServiceProvider;
                                    IsEditServicesProviderToggleEnabled =
                                        !SelectedAttachment.IsDisabled;
                                    IsDisplayonTopToggleEnabled = !SelectedAttachment.IsDisabled;

                                    IsSOWRequisition = true;
                                    IsDocumentTypeVisible = false;
                                    // The footer is built after manageAttachmentForEngagement is
                                    // set, because the Delete button depends on it.
                                    LoadFooterButton();
                                    DeleteAttachmentVisibility =
                                        SelectedAttachment.DisplayRemoveLink;
                                    // The edit header is set before navigating, so the edit page
                                    // shows it as it opens.
                                    DetailPageHeader = CultureUtility.GetResxNameByValue(
                                        "Edit_Attachment",
                                        false
                                    );
                                    AppNavigationService.NavigateTo(
                                        this,
                                        new ViewEditAttachmentPageViewModel()
                                    );
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, true);
                                }
                            },
                            _ => !IsBusy
                        )
                    );
            }
            set { _attchmentOpenCommand = value; }
        }

        /// <summary>
        /// Gets or sets the delete attachment command.
        /// </summary>
        /// <value> The delete attachment command. </value>
        public ICommand DeleteAttachmentCommand
        {
            get
            {
                return _deleteAttachmentCommand
                    ?? (
                        _deleteAttachmentCommand = new Command(
                            obj =>
                            {
                                try
                                {
                                    // This command is bound to the OK button of the delete
                                    // confirmation. The popup is hidden before the delete request
                                    // is sent.
                                    IsPNHandlingConfirmPopUpVisible = false;
                                    EditDeleteAttachment();
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, true);
                                }
                            },
                            _ => !IsBusy
                        )
                    );
            }
            set { _deleteAttachmentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the start delete attachment command.
        /// </summary>
        /// <value> The start delete attachment command. </value>
        public ICommand StartDeleteAttachmentCommand
        {
            get
            {
                return _startDeleteAttachmentCommand
                    ?? (
                        _startDeleteAttachmentCommand = new Command(
                            obj =>
                            {
                                try
                                {
                                    // The delete confirmation is built afresh on every tap, since
                                    // the other popups on this view model replace the property.
                                    ConfirmPopUpContentView = null;
                                    if (ConfirmPopUpContentView == null)
                                    {
                                        // OK runs DeleteAttachmentCommand, while Close and Cancel
                                        // both share CloseButtonCommand and only dismiss the
                                        // dialog.
                                        ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                                            CultureUtility.GetResxNameByValue(
                                                "Confirm_BTN",
                                                false
                                            ),
                                            CultureUtility.GetResxNameByValue(
                                                "DELETE_ATTACHEMENT_CONFIRAMTION",
                                                false
                                            ),
                                            CultureUtility.GetResxNameByValue(
                                                "Btn_OK",
                                                false
                                            ),
                                            CultureUtility.GetResxNameByValue(
                                                "Cancel",
                                                false
                                            ),
                                            isCancelButtonVisbile: true,
                                            isUserLoggedIn: App.IsUSerLoggedIn,
                                            isColorChange: true
                                        )
                                        {
                                            CloseButtonCommand = CloseButtonCommand,
                                            CancelButtonCommand = CloseButtonCommand,
                                            OkButtonCommand = DeleteAttachmentCommand
                                        };
                                    }
                                    // Visibility is raised after the new view is assigned, so the
                                    // popup appears with the delete text.
                                    IsPNHandlingConfirmPopUpVisible = true;
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, true);
                                }
                            },
                            _ => !IsBusy
                        )
                    );
            }
            set { _startDeleteAttachmentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the information icon tapped command.
        /// </summary>
        /// <value> The information icon tapped command. </value>
        public ICommand InfoIconTappedCommand
        {
            get
            {
                return _infoIconTappedCommand
                    ?? (
                        _infoIconTappedCommand = new Command<EngagementAttachment>(obj =>
                        {
                            try
                            {
                                // The tapped attachment becomes the selection even if no popup can
                                // be shown afterwards.
                                SelectedAttachment = obj;
                                // The popup is shown only on the page registered as
                                // "engagementserviceprovidercontacts", and only when that page's
                                // binding context is an EngagementDetailsPageViewModel. Otherwise
                                // the tap stops after selecting.
                                Page currentAddAttachmentPage = AppNavigationService.GetCurrentPage(
                                    "engagementserviceprovidercontacts"
                                );
                                if (SelectedAttachment != null && currentAddAttachmentPage != null)
                                {
                                    // The tooltip is split on '>' and its last piece becomes the
                                    // message. "Status>Awaiting signature" shows "Awaiting
                                    // signature", a tooltip without '>' is shown whole, and an
                                    // empty tooltip falls back to the PENDING_SIGNATURE_TEXT_ICON
                                    // resource.
                                    var strarr = SelectedAttachment
                                        .StatementOfWorkVisiblitySetting
                                        .ToolTipForIcon.Split('>');
                                    var engagementDetailPage =
                                        currentAddAttachmentPage.BindingContext
                                        as EngagementDetailsPageViewModel;
                                    if (strarr != null && engagementDetailPage != null)
                                    {
                                        // The popup belongs to the details page's view model
                                        // rather than this one, and that page's
                                        // CloseConfirmPopupCommand closes it. The popup has no OK
                                        // or Cancel text.
                                        engagementDetailPage.IsConfirmPopupVisible = true;
                                        engagementDetailPage.ConfirmPopUpContentView = null;
                                        engagementDetailPage.ConfirmPopUpContentView =
                                            new TelnotraConfirmDiloagPopup(
                                                CultureUtility.GetResxNameByValue(
                                                    "LBL_PENDING_SIGNATURE_ICON",
                                                    false
                                                ),
                                                !string.IsNullOrEmpty(strarr.LastOrDefault())
                                                    ? strarr.LastOrDefault()
                                                    : CultureUtility.GetResxNameByValue(
                                                        "PENDING_SIGNATURE_TEXT_ICON",
                                                        false
                                                    ),
                                                string.Empty,
                                                string.Empty,
                                                false,
                                                App.IsUSerLoggedIn
                                            )
                                            {
                                                CloseButtonCommand = engagementDetailPage
                                                    .CloseConfirmPopupCommand
                                            };
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                        })
                    );
            }
            set { _infoIconTappedCommand = value; }
        }

        /// <summary>
        /// Gets or sets the edit update command.
        /// </summary>
        /// <value> The edit update command. </value>
        public ICommand EditUpdateCommand
        {
            get
            {
                // EditUpdateAttachment returns at once while another call keeps IsBusy set.
                return _editUpdateCommand
                    ?? (
                        _editUpdateCommand = new Command(obj =>
                        {
                            try
                            {
                                EditUpdateAttachment();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                        })
                    );
            }
            set { _editUpdateCommand = value; }
        }

        /// <summary>
        /// Gets or sets the upload attachment command.
        /// </summary>
        /// <value> The upload attachment command. </value>
        public IAsyncCommand UploadAttachmentCommand
        {
            get
            {
                // This command starts only the picking flow. The picked file stays pending until
                // SaveCommand uploads it.
                return _uploadAttachmentCommand
                    ?? (
                        _uploadAttachmentCommand = new AsyncCommand(
                            StartUploadFileProcess,
                            onException: ex => LoggerService.LogException(ex, true),
                            allowsMultipleExecutions: false
                        )
                    );
            }
            set { _uploadAttachmentCommand = value; }
        }

        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        /// <value> The save command. </value>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand
                    ?? (
                        _saveCommand = new Command(obj =>
                        {
                            try
                            {
                                // Sends the pending file. If nothing has been picked or captured,
                                // it only shows the FilesAttach alert.
                                UploadFileToserver();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                        })
                    );
            }
            set { _saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the take photo command.
        /// </summary>
        /// <value> The take photo command. </value>
        public IAsyncCommand TakePhotoCommand
        {
            get
            {
                // Like the other toolkit commands here, it ignores taps while a capture is running
                // and logs any exception.
                return _takePhotoCommand
                    ?? (
                        _takePhotoCommand = new AsyncCommand(
                            StartTakePhotoProcess,
                            onException: ex => LoggerService.LogException(ex, true),
                            allowsMultipleExecutions: false
                        )
                    );
            }
            set { _takePhotoCommand = value; }
        }
        #endregion Command

        #region Methods

        /// <summary>
        /// Starts the take photo process.
        /// </summary>
        /// <returns> </returns>
        private async Task StartTakePhotoProcess()
        {
            try
            {
                // Camera permission is requested only when it is not already granted. If it is
                // still refused, nothing is captured and no message appears.
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.Camera>();
                }
                // The toggle is cleared. UploadFileToserver sends the cleared toggle as
                // IsStatementOfWork.
                if (IsSowToggle)
                {
                    IsSowToggle = false;
                }
                // Capture needs both the permission and device support. On a device that cannot
                // capture, the method ends without a message.
                if (status == PermissionStatus.Granted && MediaPicker.IsCaptureSupported)
                {
                    FileResult photo = await MediaPicker.CapturePhotoAsync();
                    // A null result means the user closed the camera without taking a photo.
                    if (photo == null)
                    {
                        return;
                    }

                    var stream = await photo.OpenReadAsync();
                    using (stream)
                    {
                        if (stream != null)
                        {
                            // The photo is read now, because the stream is closed before the
                            // prompt returns.
                            byte[] photoBytes = ReadToEnd(stream);
                            // The user picks a resize option, and the pending file is set only
                            // inside this callback. A positive value is passed to GetImageInfo to
                            // produce a processed image; any other value keeps the bytes read
                            // above.
                            ImageProcessor.ConfirmImageResizeOptions(
                                userAction =>
                                {
                                    try
                                    {
                                        if (userAction > 0)
                                        {
                                            fileHelper = new FileHelper();
                                            TELNOTRAImageInfo imageInfo = new TELNOTRAImageInfo();
                                            // On iOS the FileResult itself is also passed, while
                                            // other platforms pass null, so GetImageInfo works
                                            // there from the path and option alone.
                                            imageInfo = fileHelper.GetImageInfo(
                                                photo.FullPath,
                                                userAction,
                                                Device.RuntimePlatform == Constants.iOS
                                                    ? photo
                                                    : null
                                            );
                                            // A processed image of 2621440 bytes or more is
                                            // refused with the FileSizeLimit alert, and the
                                            // pending file is left as it was.
                                            if (
                                                imageInfo.ByteArray.Length
                                                >= 2621440
                                            )
                                            {
                                                DialogService.InfoDailog(
                                                    CalbeNex
                                                        .Utilities
                                                        .CultureUtility
                                                        .GetResxNameByValue(
                                                            "FileSizeLimit",
                                                            false
                                                        ),
                                                    Constants.ALERT
                                                );
                                            }
                                            else
                                            {
                                                FilebyteArray = imageInfo.ByteArray;
                                                // The upload name is the current local time,
                                                // formatted by the current culture, plus ".jpg". The
                                                // content itself travels in FilebyteArray.
                                                FilePath = DateTime.Now.ToString() + ".jpg";
                                            }
                                        }
                                        else
                                        {
                                            // Unprocessed photo bytes are accepted up to and
                                            // including 2621440 bytes.
                                            if (
                                                photoBytes.Length
                                                <= 2621440
                                            )
                                            {
                                                // convert the file into the byte array
                                                FilebyteArray = photoBytes;
                                                FilePath = DateTime.Now.ToString()
                                                    + ".jpg";
                                            }
                                            else
                                            {
                                                DialogService.InfoDailog(
                                                    CalbeNex
                                                        .Utilities
                                                        .CultureUtility
                                                        .GetResxNameByValue(
                                                            "FileSizeLimit",
                                                            false
                                                        ),
                                                    Constants.ALERT
                                                );
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggerService.LogException(ex, true);
                                    }
                                    finally
                                    {
                                        // IsBusy is cleared on every outcome of the resize prompt,
                                        // including a refused size or a logged exception.
                                        IsBusy = false;
                                    }
                                }
                            );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while checking permission, capturing or opening the stream are logged,
                // and no pending file is set.
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Starts the upload file process.
        /// </summary>
        /// <returns> </returns>
        private async Task StartUploadFileProcess()
        {
            // On iOS the user first chooses a source in a dialog. Every other platform goes
            // straight to the general file picker.
            if (CalbeNex.Common.Constants.iOS == Device.RuntimePlatform)
            {
                await DialogService.TwoActionButtonsConfirmDailog(
                    string.Empty,
                    CultureUtility.GetResxNameByValue("Btn_CANCEL", false),
                    CalbeNex.Common.Constants.iOS == Device.RuntimePlatform
                        ? null
                        : string.Empty,
                    CultureUtility.GetResxNameByValue("Choose_From_iCloud", false),
                    CultureUtility.GetResxNameByValue("Choose_From_Library", false),
                    async re =>
                    {
                        // The choice is matched by comparing localized button texts, so the
                        // buttons and these comparisons must use the same resource keys. Cancel,
                        // or any text that matches neither button, does nothing.
                        if (
                            re
                            != CultureUtility.GetResxNameByValue("Btn_CANCEL", false)
                        )
                        {
                            if (
                                re
                                == CultureUtility.GetResxNameByValue(
                                    "Choose_From_iCloud",
                                    false
                                )
                            )
                            {
                                // The Choose_From_iCloud choice uses the same general file picker
                                // as other platforms. The library choice uses the photo picker.
                                await UploadDocumentFromGallary();
                            }
                            else if (
                                re
                                == CultureUtility.GetResxNameByValue(
                                    "Choose_From_Library",
                                    false
                                )
                            )
                            {
                                await UploadFromGallery();
                            }
                        }
                    }
                );
            }
            else
            {
                await UploadDocumentFromGallary();
            }
        }

        /// <summary>
        /// Uploads from gallery.
        /// </summary>
        /// <returns> </returns>
        private async Task UploadFromGallery()
        {
            try
            {
                // Storage read permission is requested only when it is missing. If it is still
                // refused, the app settings page opens when the launcher can open it.
                var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageRead>();
                }
                if (status == PermissionStatus.Granted)
                {
                    // A null result means the picker was dismissed, and the pending file stays as
                    // it was.
                    FileResult fileResult = await MediaPicker.PickPhotoAsync();
                    if (fileResult == null)
                    {
                        return;
                    }
                    // The extension is the text after the last dot of the full path, so
                    // "/docs/scan.final.jpeg" gives "jpeg". A path without a dot yields the whole
                    // path.
                    int index =
                        fileResult.FullPath.LastIndexOf(
                            Constants
                                .CharDot
                        );
                    var fileExtension = fileResult.FullPath.Substring(index + 1);
                    // A file whose extension is not on the allowed list is refused with
                    // FilesExtensionRestriction before any bytes are read.
                    if (
                        !Constants.Attachment_Extenstion_doc_pdf_tif_jpg_docx_xls_xlsx_jpeg.Contains(
                            fileExtension
                        )
                    )
                    {
                        DialogService.InfoDailog(
                            CalbeNex
                                .Utilities
                                .CultureUtility
                                .GetResxNameByValue("FilesExtensionRestriction", false),
                            Constants.ALERT
                        );
                        return;
                    }

                    if (IsSowCheckBoxVisible)
                    {
                        // This step needs attachmentsResponse from a successful load. The checkbox
                        // is enabled only when no listed attachment is a SOW and the file is doc,
                        // docx or pdf.
                        var isAttachmentFound = attachmentsResponse
                            .EngagementAttachment
                            .FirstOrDefault(x => x.IsStatementOfWork);
                        IsSowCheckBoxEnabled =
                            isAttachmentFound == null
                            && Constants.Attachment_Extenstion_doc_docx_pdf.Contains(
                                fileExtension
                            );
                        // The toggle is narrowed by file type. The narrowed value is what the
                        // request sends.
                        IsSowToggle =
                            Constants.Attachment_Extenstion_doc_docx_pdf.Contains(
                                fileExtension
                            )
                            && IsSowToggle;
                    }
                    // The stream is opened by waiting on the task synchronously and is disposed
                    // after reading. Its length is tested before any bytes are copied.
                    using (var stream = fileResult.OpenReadAsync().Result)
                    {
                        // A file of up to and including 2621440 bytes becomes the pending upload,
                        // with its full path as FilePath. A larger file shows FileSizeLimit and
                        // leaves any earlier pending file unchanged.
                        if (
                            stream.Length
                            <= 2621440
                        )
                        {
                            FilebyteArray = ReadToEnd(stream);
                            FilePath = fileResult.FullPath;
                        }
                        else
                        {
                            DialogService.InfoDailog(
                                CalbeNex
                                    .Utilities
                                    .CultureUtility
                                    .GetResxNameByValue("FileSizeLimit", false),
                                Constants.ALERT
                            );
                        }
                    }
                }
                else if (await Launcher.CanOpenAsync(CalbeNex.Common.Constants.AppSettings))
                {
                    // Only this photo-library path offers the settings page when permission is
                    // refused. UploadDocumentFromGallary simply stops.
                    await Launcher.OpenAsync(CalbeNex.Common.Constants.AppSettings);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Uploads the document from gallary.
        /// </summary>
        /// <returns> </returns>
        private async Task UploadDocumentFromGallary()
        {
            try
            {
                // Follows the same permission, extension, SOW and size rules as UploadFromGallery,
                // but takes the file from the general file picker. A refused permission ends the
                // method without a message.
                var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageRead>();
                }
                if (status == PermissionStatus.Granted)
                {
                    // A null result means the picker was dismissed.
                    FileResult fileResult = await Xamarin.Essentials.FilePicker.PickAsync();
                    if (fileResult == null)
                    {
                        return;
                    }
                    int index =
                        fileResult.FullPath.LastIndexOf(
                            Constants
                                .CharDot
                        );
                    var fileExtension = fileResult.FullPath.Substring(index + 1);
                    if (
                        !Constants.Attachment_Extenstion_doc_pdf_tif_jpg_docx_xls_xlsx_jpeg.Contains(
                            fileExtension
                        )
                    )
                    {
                        DialogService.InfoDailog(
                            CalbeNex
                                .Utilities
                                .CultureUtility
                                .GetResxNameByValue("FilesExtensionRestriction", false),
                            Constants.ALERT
                        );
                        return;
                    }

                    // The SOW toggle survives only for doc, docx or pdf files, so picking a jpg
                    // after switching it on turns it off.
                    if (IsSowCheckBoxVisible)
                    {
                        var isAttachmentFound = attachmentsResponse
                            .EngagementAttachment
                            .FirstOrDefault(x => x.IsStatementOfWork);
                        IsSowCheckBoxEnabled =
                            isAttachmentFound == null
                            && Constants.Attachment_Extenstion_doc_docx_pdf.Contains(
                                fileExtension
                            );
                        IsSowToggle =
                            Constants.Attachment_Extenstion_doc_docx_pdf.Contains(
                                fileExtension
                            )
                            && IsSowToggle;
                    }
                    // FilePath keeps the picked file's full path, and the uploader receives it
                    // alongside the bytes.
                    using (var stream = fileResult.OpenReadAsync().Result)
                    {
                        if (
                            stream.Length
                            <= 2621440
                        )
                        {
                            FilebyteArray = ReadToEnd(stream);
                            FilePath = fileResult.FullPath;
                        }
                        else
                        {
                            DialogService.InfoDailog(
                                CalbeNex
                                    .Utilities
                                    .CultureUtility
                                    .GetResxNameByValue("FileSizeLimit", false),
                                Constants.ALERT
                            );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Converts the input stream to byte array.
        /// </summary>
        /// <param name="stream"> The stream. </param>
        /// <returns> </returns>
        private byte[] ReadToEnd(System.IO.Stream stream)
        {
            // A seekable stream is rewound to its start and its position is restored in the
            // finally block, so the caller sees no change. A stream that cannot seek is read from
            // its current position.
            long originalPosition = 0;

            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                // The buffer starts at 4096 bytes and doubles each time it fills while more data
                // remains.
                byte[] buffer = new byte[4096];
                int totalBytesCopied = 0;

                int bytesRead;
                // Each Read asks only for the free space left. When the buffer is exactly full,
                // that space is 0, Read returns 0 and the loop ends.
                while (
                    (
                        bytesRead = stream.Read(
                            buffer,
                            totalBytesCopied,
                            buffer.Length - totalBytesCopied
                        )
                    ) > 0
                )
                {
                    totalBytesCopied += bytesRead;

                    // A full buffer is probed with one ReadByte call: -1 means the stream has
                    // ended, otherwise the byte is stored in a buffer of twice the size. For a
                    // 5000-byte stream, the first 4096 bytes fill the buffer, the probe returns a
                    // byte, the buffer grows to 8192 with 4097 used, and the next Read returns
                    // 903, for 5000 in total.
                    if (totalBytesCopied == buffer.Length)
                    {
                        int lastByte = stream.ReadByte();

                        if (lastByte != -1)
                        {
                            byte[] newBuffer = new byte[buffer.Length * 2];
                            Buffer.BlockCopy(buffer, 0, newBuffer, 0, buffer.Length);
                            Buffer.SetByte(newBuffer, totalBytesCopied, (byte)lastByte);
                            buffer = newBuffer;
                            totalBytesCopied++;
                        }
                    }
                }

                byte[] returnData;
                // The result is trimmed to the bytes read. The 5000-byte example returns a new
                // 5000-byte array, an exactly 4096-byte stream returns the buffer itself, and an
                // empty stream returns an empty array.
                if (buffer.Length == totalBytesCopied)
                {
                    returnData = buffer;
                }
                else
                {
                    returnData = new byte[totalBytesCopied];
                    Buffer.BlockCopy(buffer, 0, returnData, 0, totalBytesCopied);
                }
                return returnData;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

        /// <summary>
        /// Uploads the file to server.
        /// </summary>
        private void UploadFileToserver()
        {
            // Nothing is sent without a pending file; the FilesAttach alert is shown instead.
            if (FilebyteArray != null)
            {
                // If a call is already running, this returns without a message. The callback's
                // finally block clears IsBusy again.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // The request needs attachmentsResponse for its SOW and supplier-visibility flags.
                // IsVisibleBySuppiler is true for Supplier users whatever the toggle says, and
                // otherwise follows IsServicesProviderToggle.
                var uploadRequest = new UploadAttachementRequest
                {
                    ObjectPKID = PkID,
                    ObjectID = _objectType,
                    UserID = App.UserSession.LoggedonUser.UserID,
                    UserType = App.UserSession.CurrentUserInfo.UserTypeID,
                    UserPreferredLanguageID = App.UserSession.LoggedonUser.UserPreferredLanguageID,
                    UserPreferredCNLanguageID =
                        App.UserSession.LoggedonUser.UserPreferredCNLanguageID,
                    UserPreferredLanguageName =
                        App.UserSession.LoggedonUser.UserPreferredLanguageName,
                    UserPreferredTimeZoneName =
                        App.UserSession.LoggedonUser.UserPreferredTimeZoneName,
                    ZCWUserID = App.UserSession.LoggedonUser.ZCWUserID,
                    UserGUID = App.UserSession.LoggedonUser.UserGUID,
                    UserPreferredTimeZoneID = App.UserSession.LoggedonUser.UserPreferredTimeZoneID,
                    RecordCount =
                        0,
                    Description = Description,
                    IsSowAttachment = attachmentsResponse.IsSowAttachment,
                    IsVisibleBySuppiler = App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Supplier
                        || IsServicesProviderToggle,
                    IsStatementOfWork = IsSowToggle,
                    FileContent = FilebyteArray,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    IsVisibleBySuppilerVisible = attachmentsResponse.IsVisibleBySuppilerVisible,
                };
                // The same values are also sent as a query string on the session's data-center
                // URL, each inserted as its ToString text. Any change to a field has to be made
                // both here and in the request object above.
                var custUrl = $"{App.UserSession.DataCenterUrl}UploadAttachmentRequest" +
                   $"?ObjectID={_objectType}" +
                   $"&ObjectPKID={PkID}" +
                   $"&IsSowAttachment={attachmentsResponse.IsSowAttachment}" +
                   $"&IsVisibleBySuppiler={App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Supplier || IsServicesProviderToggle}" +
                   $"&IsStatementOfWork={IsSowToggle}" +
                   $"&UserID={App.UserSession.LoggedonUser.UserID}" +
                   $"&UserType={App.UserSession.CurrentUserInfo.UserTypeID}" +
                   $"&UserPreferredLanguageID={App.UserSession.LoggedonUser.UserPreferredLanguageID}" +
                   $"&UserPreferredCNLanguageID={App.UserSession.LoggedonUser.UserPreferredCNLanguageID}" +
                   $"&UserPreferredLanguageName={App.UserSession.LoggedonUser.UserPreferredLanguageName}" +
                   $"&UserPreferredTimeZoneName={App.UserSession.LoggedonUser.UserPreferredTimeZoneName}" +
                   $"&ZCWUserID={App.UserSession.LoggedonUser.ZCWUserID}" +
                   $"&UserGUID={App.UserSession.LoggedonUser.UserGUID}" +
                   $"&UserPreferredTimeZoneID={App.UserSession.LoggedonUser.UserPreferredTimeZoneID}" +
                   $"&RecordCount=0";
                // The content is sent as the pending byte array, with FilePath as its file name.
                ServiceCaller.CallUploadHostService<
                    UploadAttachementRequest,
                    UploadAttachementResponse
                >(
                    uploadRequest,
                    CalbeNex.Common.Constants.UploadAttachmentRequest,
                    FilebyteArray,
                    FilePath,
                    custUrl,
                    response =>
                    {
                        try
                        {
                            IsBusy = false;
                            if (response.ResultSuccess)
                            {
                                // The list is emptied before the reload because fetched items are
                                // appended. Otherwise a list whose count equals RecordCount would
                                // make the fetch return early; IsFromAdd, set below, also forces
                                // the fetch.
                                EngagementAttachmentsList = new ObservableCollection<EngagementAttachment>();
                                // The text of the first result message is shown as the success
                                // notice.
                                var success = response.ResultMessages[0].Message;
                                DialogService.InfoDailog(success, "");
                                Description = string.Empty;
                                FilebyteArray = null;
                                FilePath = string.Empty;
                                IsFromAdd = true;
                                // The page goes back from the add page before the list is fetched
                                // again.
                                AppNavigationService.GoBack();
                                GetEngagementsAttachments();
                            }
                            else
                            {
                                DialogService.ShowMessage(
                                    response,
                                    CalbeNex
                                        .Utilities
                                        .CultureUtility
                                        .GetResxNameByValue("AlertTitle")
                                );
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // On every outcome, the service-provider toggle is reset and the popup
                            // content is cleared; assigning false shows no popup. The pending file
                            // and description are cleared only on success, so a failed upload can
                            // be retried as it is.
                            IsBusy = false;
                            IsServicesProviderToggle = false;
                            ConfirmPopUpContentView = null;
                        }
                    }
                );
            }
            else
            {
                DialogService.InfoDailog(
                    CalbeNex
                        .Utilities
                        .CultureUtility
                        .GetResxNameByValue("FilesAttach", false),
                    Constants.ALERT
                );
            }
        }

        /// <summary>
        /// Downloads the file.
        /// </summary>
        private void DocusignDownloadMethod()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // At most one of EngagementId and EngagementChangeRequestId is non-zero. An
                // attachment with change request id 15 sends 0 and 15, while one with a null or 0
                // change request id sends its EngagementID and 0. ReqId is always 0.
                SOWDocumentInfoRequest request = new SOWDocumentInfoRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ReqId = 0,
                    EngagementId =
                        SelectedAttachment.EngagementChangeRequestID == null
                        || SelectedAttachment.EngagementChangeRequestID.GetValueOrDefault()
                            == 0
                            ? SelectedAttachment.EngagementID
                            : 0,
                    EngagementChangeRequestId =
                        SelectedAttachment.EngagementChangeRequestID != null
                        && SelectedAttachment.EngagementChangeRequestID > 0
                            ? SelectedAttachment.EngagementChangeRequestID
                            : 0,
                    AttachmentId = SelectedAttachment.AttachmentID
                };
                ServiceCaller.CallHostService<SOWDocumentInfoRequest, DocumentInfoResponse>(
                    request,
                    CalbeNex.Common.Constants.SOWDocumentInfoRequest,
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // isSow records whether the response carries an envelope id.
                                // HandleAttchment sends it with the download request.
                                isSow = response.DocumentInfo.EnvelopeID != null;
                                // The Docusign page opens only when the attachment's Docusign
                                // button is visible and the envelope id is empty or there is no
                                // download path. Otherwise the document is downloaded like any
                                // attachment.
                                if (
                                    SelectedAttachment.IsDocuSignBtnVisible
                                    && (
                                        response.DocumentInfo.EnvelopeID
                                            == Guid.Empty
                                        || string.IsNullOrEmpty(
                                            response.DocumentInfo.DownloadFilePath
                                        )
                                    )
                                )
                                {
                                    OpenDocusignPage(response.DocumentInfo);
                                }
                                else
                                {
                                    // IsBusy has to be cleared first, because HandleAttchment
                                    // returns at once while it is set.
                                    IsBusy = false;
                                    HandleAttchment();
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(
                                    response,
                                    CalbeNex
                                        .Utilities
                                        .CultureUtility
                                        .GetResxNameByValue("AlertTitle")
                                );
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Opens the docusign page.
        /// </summary>
        /// <param name="documentInfo"> The document information. </param>
        private void OpenDocusignPage(DocumentInfo documentInfo)
        {
            try
            {
                // The page view model is built from the document info, 0 and the engagement
                // attachment page style id. Navigation happens only when it reports no error, so
                // an error leaves the user on the current page.
                DocusignPageViewModel docusignPageViewModel = new DocusignPageViewModel(
                    documentInfo,
                    0,
                    GlobalConstant.ENGAGEMENT_EDITVIEW_ATTACHEMENT_PAGE_STYLEID
                );
                if (!docusignPageViewModel.isError)
                {
                    AppNavigationService.NavigateTo(docusignPageViewModel);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Services the provider poup.
        /// </summary>
        private void ServiceProviderPoup()
        {
            try
            {
                // The property is cleared and then given a new popup instance each time the toggle
                // is switched on.
                ConfirmPopUpContentView = null;
                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Confirm_BTN"),
                    CalbeNex
                        .Utilities
                        .CultureUtility
                        .GetResxNameByValue("MSG_VISIBILITY_ACTIVATED_CONFIRMATION"),
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_OK"),
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Cancel"),
                    isCancelButtonVisbile: true,
                    isUserLoggedIn: App.IsUSerLoggedIn,
                    isColorChange: true
                )
                {
                    CloseButtonCommand = CloseButtonCommand,
                    CancelButtonCommand = new Command(() =>
                    {
                        // Cancel undoes the switch: the toggle goes back to false, which shows no
                        // popup, and the popup is hidden. OK and Close only close it, so the
                        // toggle stays on.
                        IsServicesProviderToggle = false;
                        IsPNHandlingConfirmPopUpVisible = false;
                    }),
                    OkButtonCommand = CloseButtonCommand
                };
                // The popup is stretched to fill its host both horizontally and vertically.
                ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                IsPNHandlingConfirmPopUpVisible = true;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Sows the poup.
        /// </summary>
        private void SowPoup()
        {
            try
            {
                // Built the same way as the service-provider popup, but with the
                // ENGG_AVAILABLE_TO_SP_MSG text.
                ConfirmPopUpContentView = null;
                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Confirm_BTN"),
                    CalbeNex
                        .Utilities
                        .CultureUtility
                        .GetResxNameByValue("ENGG_AVAILABLE_TO_SP_MSG"),
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Btn_OK"),
                    CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Cancel"),
                    isCancelButtonVisbile: true,
                    isUserLoggedIn: App.IsUSerLoggedIn,
                    isColorChange: true
                )
                {
                    CloseButtonCommand = CloseButtonCommand,
                    CancelButtonCommand = new Command(() =>
                    {
                        // Cancel switches SOW back off through IsEditSowToggle, which unlocks the
                        // service-provider toggle unless the attachment is disabled. That toggle
                        // keeps the true value it was given when SOW was switched on.
                        IsEditSowToggle = false;
                        IsPNHandlingConfirmPopUpVisible = false;
                    }),
                    OkButtonCommand = CloseButtonCommand
                };
                ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                IsPNHandlingConfirmPopUpVisible = true;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Gets the engagements attachments.
        /// </summary>
        public void GetEngagementsAttachments(
            bool isFromLoadMore = false,
            bool isFromDocusign = false
        )
        {
            // IsBusy is set before any check and is cleared on every exit: the early return, the
            // path that fetches nothing, and the callback's finally block.
            IsBusy = true;
            // A full list stops paging: when the list has items and its count equals RecordCount,
            // ItemTreshold becomes -1 and nothing is fetched, unless the call comes from the
            // Docusign path. For example, 3 items with RecordCount 3 end here on the next
            // threshold event.
            if (
                !isFromDocusign
                && EngagementAttachmentsList.Any()
                && EngagementAttachmentsList.Count == RecordCount
            )
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // A fetch happens when the list is empty, is shorter than RecordCount, follows an
            // upload, update or delete (IsFromAdd), or comes from the Docusign path. Otherwise the
            // method only clears IsBusy.
            if (
                EngagementAttachmentsList.Count <= 0
                || EngagementAttachmentsList.Count < RecordCount
                || IsFromAdd
                || isFromDocusign
            )
            {
                // A fresh fetch, as opposed to a load-more, sets ItemTreshold back to 1, which
                // undoes an earlier -1.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }
                // The request carries only the engagement id and the user. Every attachment in the
                // response is appended to the current list.
                var engagementAttachmentsRequest = new GetEngagementChangeRequestListRequest
                {
                    EngagementID = EngagementID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };
                if (isFromDocusign)
                {
                    // The Docusign reload empties the list first, so the appended items do not
                    // repeat those already shown.
                    EngagementAttachmentsList = new ObservableCollection<EngagementAttachment>();
                }
                ServiceCaller.CallHostService<
                    GetEngagementChangeRequestListRequest,
                    GetEngagementAttachmentsResponse
                >(
                    engagementAttachmentsRequest,
                    CalbeNex.Common.Constants.GetEngagementAttachmentsRequest,
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                if (response.EngagementAttachment != null)
                                {
                                    // RecordCount becomes the size of this response, and the
                                    // guards above compare it with the list count.
                                    RecordCount = response.EngagementAttachment.Count;
                                    foreach (
                                        EngagementAttachment engagementAttachment
                                        in response.EngagementAttachment
                                    )
                                    {
                                        // Each item is prepared for display before it is added:
                                        // special characters in its description are handled, and
                                        // its SOW and display-on-top flags become localized Yes or
                                        // No texts.
                                        engagementAttachment.Description =
                                            CalbeNex
                                                .Utilities
                                                .EntryTextValidation
                                                .HandleSpecialCharacters(
                                                    engagementAttachment.Description
                                                );

                                        engagementAttachment.SowValue =
                                            engagementAttachment.IsStatementOfWork
                                                ? CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("Yes", false)
                                                : CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("No", false);
                                        engagementAttachment.DisplayOnTopValue =
                                            engagementAttachment.DisplayOnTop
                                                ? CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("Yes", false)
                                                : CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("No", false);
                                        // The supplier-visibility text is filled only for user
                                        // type id 2. It reads Yes when the response allows
                                        // supplier visibility and the user is a Client, and No
                                        // otherwise.
                                        if (
                                            App.UserSession.CurrentUserInfo.UserTypeID
                                            == 2
                                        )
                                        {
                                            engagementAttachment.VisibleBySupplerValue =
                                                response.IsVisibleBySuppilerVisible
                                                && App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Client
                                                ? CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("Yes", false)
                                                : CalbeNex
                                                    .Utilities
                                                    .CultureUtility
                                                    .GetResxNameByValue("No", false);
                                        }
                                        //Docusign Button Visibility
                                        if (
                                            engagementAttachment.StatementOfWorkVisiblitySetting
                                            != null
                                            && engagementAttachment
                                                .StatementOfWorkVisiblitySetting
                                                .IsDocuSignProcessRequired
                                        )
                                        {
                                            // Taken together, these checks set
                                            // IsDocuSignBtnVisible only when the Docusign process
                                            // is required, the link is visible, the process is not
                                            // completed, and the attachment is a SOW or a
                                            // change-request attachment. Otherwise the flag keeps
                                            // the value it arrived with.
                                            if (
                                                engagementAttachment.IsStatementOfWork
                                                || (
                                                    engagementAttachment.IsChangeRequestAttachment
                                                    && engagementAttachment
                                                        .StatementOfWorkVisiblitySetting
                                                        .IsDocuSignLinkVisible
                                                    && (
                                                        engagementAttachment
                                                            .StatementOfWorkVisiblitySetting
                                                            .IsDocusignProcessInit
                                                        || engagementAttachment
                                                            .StatementOfWorkVisiblitySetting
                                                            .IsDocusignProcessCompleted
                                                    )
                                                    || (engagementAttachment.IsStatementOfWork
                                                    || (
                                                        engagementAttachment.IsChangeRequestAttachment
                                                           && !engagementAttachment.StatementOfWorkVisiblitySetting
                                                           .IsDocusignProcessInit
                                                           && engagementAttachment.StatementOfWorkVisiblitySetting.IsDocuSignLinkVisible)
                                                    )
                                                )
                                            )
                                            {
                                                if (
                                                    engagementAttachment
                                                        .StatementOfWorkVisiblitySetting
                                                        .IsDocuSignLinkVisible
                                                    && !engagementAttachment
                                                        .StatementOfWorkVisiblitySetting
                                                        .IsDocusignProcessCompleted
                                                )
                                                {
                                                    engagementAttachment.IsDocuSignBtnVisible =
                                                        true;
                                                }
                                            }
                                        }
                                        EngagementAttachmentsList.Add(engagementAttachment);
                                    }
                                    // With a positive PnAttachmentId, the matching attachment is
                                    // opened on every successful load in which it is found.
                                    if (PnAttachmentId > 0)
                                    {
                                        var attachment = EngagementAttachmentsList.FirstOrDefault(
                                            x => x.AttachmentID == PnAttachmentId
                                        );
                                        if (attachment != null)
                                        {
                                            AttchmentOpenCommand.Execute(attachment);
                                        }
                                    }
                                }
                                // Based on RecordCount, which is left unchanged when the response
                                // has no attachment list.
                                IsVisibleNoAttachments = RecordCount == 0;
                                IsFromAdd = false;
                                // The response is stored for the add, open, pick, upload and
                                // update paths, which read its flags.
                                attachmentsResponse = response;
                                // Vendors can add when both the upload and checkbox flags are set;
                                // for everyone else the upload flag alone decides.
                                if (
                                    attachmentsResponse.IsUploadRequired
                                    && attachmentsResponse.IsCheckBoxRequired
                                    && App.UserSession.CurrentUserInfo.UserTypeID == (int)Enums.UserType.Vendor
                                )
                                {
                                    CanAddAttachment = true;
                                }
                                else
                                {
                                    CanAddAttachment = attachmentsResponse.IsUploadRequired;
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(
                                    response,
                                    CalbeNex
                                        .Utilities
                                        .CultureUtility
                                        .GetResxNameByValue("AlertTitle")
                                );
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            else
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Starts the download file.
        /// </summary>
        /// <returns> </returns>
        private async Task StartDownloadFile()
        {
            // Storage read permission is needed first. If it is refused, nothing happens and no
            // message is shown.
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }
            if (status == PermissionStatus.Granted)
            {
                // An attachment that has an envelope id is requested as a SOW document.
                isSow = SelectedAttachment.EnvelopID.HasValue ? true : false;
                HandleAttchment();
            }
        }

        /// <summary>
        /// Handles the attchment.
        /// </summary>
        private void HandleAttchment()
        {
            // Returns at once while another call is busy. This is why the Docusign path clears
            // IsBusy before calling here.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Attachments whose Origin names EngagementChangeRequest are requested under that
            // object type, compared ignoring case, so "engagementchangerequest" also matches. All
            // others use the SOW-engagement type.
            var detailsRequest = new DownloadAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = SelectedAttachment.Origin.Equals(
                    Enums.ObjectType.EngagementChangeRequest.ToString(),
                    StringComparison.OrdinalIgnoreCase
                )
                    ? (int)Enums.ObjectType.EngagementChangeRequest
                    : _objectType,
                AttachmentID = SelectedAttachment.AttachmentID,
                RelativePath = SelectedAttachment.RelativePath,
                IsSow = isSow,
            };
            ServiceCaller.CallHostService<
                DownloadAttachmentRequest,
                DownloadAttachmentResponse
            >(
                detailsRequest,
                CalbeNex.Common.Constants.DownloadAttachmentRequest,
                response =>
                {
                    try
                    {
                        FileHelper fileHelper = new FileHelper();
                        if (response.ResultSuccess)
                        {
                            FileHelper fileHlpr = new FileHelper();
                            // FileName, which was copied from AttachmentName when the attachment
                            // opened, is made into a valid file name. The same name is used both
                            // to write the file and to open it in the viewer.
                            var rawFileName = CalbeNex.Utilities.FileNameValidator.GetValidFileName(SelectedAttachment.FileName);

                            // The viewer page opens only when writing the content with its MIME
                            // type succeeds.
                            if (fileHlpr.WriteText(rawFileName, response.FileContent, response.MimeType))
                            {
                                AppNavigationService.NavigateTo(
                                    new AttachmentPageViewModel(
                                        rawFileName,
                                        Constants.Attachment
                                    )
                                );
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(
                                response,
                                CalbeNex
                                    .Utilities
                                    .CultureUtility
                                    .GetResxNameByValue("AlertTitle")
                            );
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            );
        }

        /// <summary>
        /// Edits the delete attachment.
        /// </summary>
        private void EditDeleteAttachment()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // Only the id and the stored relative path identify the attachment. ObjectID here
                // is the SOW-engagement type, even for attachments that came from a change
                // request.
                var deleteAttacheRequst = new DeleteAttachmentRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ObjectID = _objectType,
                    AttachmentID = SelectedAttachment.AttachmentID,
                    AttachmentPath = SelectedAttachment.RelativePath,
                };

                ServiceCaller.CallHostService<
                    DeleteAttachmentRequest,
                    DeleteAttachmentResponse
                >(
                    deleteAttacheRequst,
                    CalbeNex.Common.Constants.DeleteAttachmentRequest,
                    response =>
                    {
                        try
                        {
                            IsBusy = false;
                            if (response.ResultSuccess)
                            {
                                // The same refresh as after an upload: the list is emptied,
                                // IsFromAdd is raised, the page goes back and the list is fetched
                                // again.
                                EngagementAttachmentsList = new ObservableCollection<EngagementAttachment>();
                                IsFromAdd = true;
                                AppNavigationService.GoBack();
                                GetEngagementsAttachments();
                            }
                            else
                            {
                                // A failure shows the first result message with an empty title.
                                DialogService.InfoDailog(
                                    response.ResultMessages[0].Message,
                                    string.Empty
                                );
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Edits the update attachment.
        /// </summary>
        private void EditUpdateAttachment()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The edit page's toggles are sent as they stand: SOW from IsEditSowToggle, provider
            // visibility from IsEditServicesProviderToggle and display-on-top from
            // IsDisplayonTopToggle. IsSowAttachment is copied from the stored list response, so a
            // load must have succeeded.
            var updateRequest = new UpdateAttachmentRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ObjectID = _objectType,
                AttachmentID = SelectedAttachment.AttachmentID,
                IsSowAttachment = attachmentsResponse.IsSowAttachment,
                IsStatementOfWork = IsEditSowToggle,
                VisibleByServiceProvider = IsEditServicesProviderToggle,
                DisplayOnTop = IsDisplayonTopToggle,
            };

            ServiceCaller.CallHostService<UpdateAttachmentRequest, UpdateAttachmentResponse>(
                updateRequest,
                CalbeNex.Common.Constants.UpdateAttachmentRequest,
                response =>
                {
                    try
                    {
                        IsBusy = false;
                        if (response.ResultSuccess)
                        {
                            // On success the list is emptied and IsFromAdd is raised, which makes
                            // the reload after going back fetch a fresh list.
                            EngagementAttachmentsList = new ObservableCollection<EngagementAttachment>();
                            IsFromAdd = true;
                            AppNavigationService.GoBack();
                            GetEngagementsAttachments();
                        }
                        else
                        {
                            DialogService.ShowMessage(
                                response,
                                CalbeNex
                                    .Utilities
                                    .CultureUtility
                                    .GetResxNameByValue("AlertTitle")
                            );
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            );
        }

        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadFooterButton()
        {
            // A new grid is created on each call, so the buttons of a previously opened attachment
            // are dropped rather than added to.
            FooterButtonsContent = new Xamarin.Forms.Grid();
            FooterButtonsContent.RowDefinitions.Add(
                new RowDefinition { Height = GridLength.Auto }
            );
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16;
            FooterButtonsContent.ColumnSpacing = 16;
            // Two equal star columns hold Cancel and Save. A third is added only when a Delete
            // button is needed.
            FooterButtonsContent.ColumnDefinitions.Add(
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            );
            FooterButtonsContent.ColumnDefinitions.Add(
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            );
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            SetCancelButton(Constants.FirstIndex);
            // Delete appears only when the attachment offers the remove link and the user holds
            // the manage permission checked on open. Save then takes the third index; otherwise it
            // takes the second.
            if (SelectedAttachment.DisplayRemoveLink && manageAttachmentForEngagement)
            {
                FooterButtonsContent.ColumnDefinitions.Add(
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                );
                SetDeleteButton(Constants.SecondIndex);
            }

            SetEditButton(
                SelectedAttachment.DisplayRemoveLink && manageAttachmentForEngagement
                    ? Constants.ThirdIndex
                    : Constants.SecondIndex
            );
        }

        /// <summary>
        /// Footers the cancel button.
        /// </summary>
        /// <param name="col"> The col. </param>
        /// <param name="isColSpan"> if set to <c> true </c> [is col span]. </param>
        /// <returns> </returns>
        private void SetCancelButton(int col, bool isColSpan = false)
        {
            // The style is looked up in the application resources by key. Cancel runs
            // CancelCommand.
            var cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = CancelCommand,
                AutomationId = "AttachmentDetailCancelButton"
            };
            cancelButton.Text = CultureUtility.GetResxNameByValue("Cancel", false);
            Xamarin.Forms.Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        /// <summary>
        /// Edits the footer button.
        /// </summary>
        /// <param name="col"> The col. </param>
        /// <param name="isColSpan"> if set to <c> true </c> [is col span]. </param>
        private void SetEditButton(int col, bool isColSpan = false)
        {
            // Save runs EditUpdateCommand, which sends the edit page's toggles to the server.
            var editButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Save", false),
                Command = EditUpdateCommand,
                AutomationId = "AttachmentDetailEditButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            Xamarin.Forms.Grid.SetColumn(editButton, col);
            FooterButtonsContent.Children.Add(editButton);
        }

        /// <summary>
        /// Deletes the footer button.
        /// </summary>
        /// <param name="col"> The col. </param>
        /// <param name="isColSpan"> if set to <c> true </c> [is col span]. </param>
        private void SetDeleteButton(int col, bool isColSpan = false)
        {
            // This button does not delete directly. It opens the confirmation through
            // StartDeleteAttachmentCommand, and only that popup's OK sends the delete request.
            var deleteButton = new Button { Style = (Style)Application.Current.Resources["formPage_buttonGray"] };
            deleteButton.Text = CultureUtility.GetResxNameByValue("Btn_delete", false);
            deleteButton.Command = StartDeleteAttachmentCommand;
            deleteButton.AutomationId = "AttachmentDetailDeleteButton";
            Xamarin.Forms.Grid.SetColumn(deleteButton, col);
            FooterButtonsContent.Children.Add(deleteButton);
        }
        #endregion Methods
    }
}
