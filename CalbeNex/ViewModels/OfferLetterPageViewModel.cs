/*
 * Builds the offer-letter step of enrollment from a server response. The constructor stores the
 * response, takes the page title, document record and visibility flag from it, then builds two
 * Xamarin.Forms grids in code: one with project details and one with the document name and a
 * single action button. That button's command checks the document's IsSigned value and either
 * fetches fresh document details or downloads the file; the details path then opens the Docusign
 * page or downloads. Each server call sets IsBusy on the shared enrollment view model and clears
 * it in the reply callback's finally block, and RefreshAfterDocusign re-requests the offer letter
 * and rebuilds only the document grid.
 */
using System;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// OfferLetterViewModel
    /// </summary>
    public class OfferLetterPageViewModel : BaseDetailViewModel
    {
        #region Private Fields

        /// <summary>
        /// Created anew inside each download callback that has a MIME type and content, just before
        /// the file is written; nothing else reads it.
        /// </summary>
        private FileHelper _fileHelper;
        /// <summary>
        /// Most recent offer-letter response, set in the constructor and replaced by
        /// RefreshAfterDocusign; LoadProjectUI, LoadDocument and the command all read it directly.
        /// </summary>
        private OfferLetterInfoResponse offerLetterResponse;
        private string _titlePage;
        private Grid _projectContentView;
        private Grid _documentContentView;
        private bool _isVisibaleOfferLetter;
        /// <summary>
        /// Cache for OfferLetterCommand, filled on the first get so every rebuilt button binds the
        /// same instance.
        /// </summary>
        private ICommand _offerLetterCommand;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OfferLetterPageViewModel" /> class.
        /// </summary>
        /// <param name="offerLetterInfo">The offer letter info.</param>
        /// <param name="enrollmentPageViewModel">The enrollment page view model.</param>
        public OfferLetterPageViewModel(OfferLetterInfoResponse offerLetterInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            // Any exception, such as a null response or an empty panel list, is logged and
            // swallowed, so later assignments and both grid builds are skipped and the view model
            // is left partly initialized.
            try
            {
                // Must be assigned before any command can run, because every server call in this
                // class toggles IsBusy on this object.
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                offerLetterResponse = offerLetterInfo;
                // The title is the caption of the first enrollment panel; an empty panel list
                // throws here and skips everything after it.
                TitlePage = offerLetterResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption;
                // Resolves to the response's DocumentInfo, or null when it is absent; the button
                // text, the command and both server requests all read this property.
                DocumentInfoOfferLetter = offerLetterResponse != null && offerLetterResponse.OfferLetterInfo.DocumentInfo != null && offerLetterResponse.OfferLetterInfo.DocumentInfo != null ? offerLetterResponse.OfferLetterInfo.DocumentInfo : null;
                // False when ProjectInfo is missing, so the view can hide the project section even
                // though LoadProjectUI still runs.
                IsVisibaleOfferLetter = offerLetterResponse.OfferLetterInfo.ProjectInfo != null && offerLetterResponse.OfferLetterInfo.ProjectInfo.IsOfferLetterVisible;

                // Order matters: LoadDocument reads TitlePage and DocumentInfoOfferLetter, so both
                // are set first. With no ProjectInfo, LoadProjectUI throws at the first detail
                // label and its own catch logs it, leaving a grid that holds only the header row.
                LoadProjectUI();
                LoadDocument();
            }
            catch (Exception exp)
            {
                // Failures are only logged; the user sees no message from the constructor.
                LoggerService.LogException(exp);
            }
        }

        /// <summary>
        /// Gets or sets the base enrollment page view model.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        /// <summary>
        /// Gets or sets the offer letter document info.
        /// </summary>
        public DocumentInfo DocumentInfoOfferLetter { get; set; }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        public string TitlePage
        {
            get { return _titlePage; }
            set { SetProperty(ref _titlePage, value); }
        }

        /// <summary>
        /// Gets or sets the UI.
        /// </summary>
        public Grid ProjectContentView
        {
            get { return _projectContentView; }
            set { SetProperty(ref _projectContentView, value); }
        }

        /// <summary>
        /// Gets or sets the document Grid.
        /// </summary>
        public Grid DocumentContentView
        {
            // Replaced with a whole new Grid each time LoadDocument runs, including after
            // RefreshAfterDocusign, so a view bound here receives the rebuilt layout through this
            // setter.
            get { return _documentContentView; }
            set { SetProperty(ref _documentContentView, value); }
        }

        /// <summary>
        /// Gets or sets the IsVisibale offer letter.
        /// </summary>
        public bool IsVisibaleOfferLetter
        {
            get { return _isVisibaleOfferLetter; }
            set { SetProperty(ref _isVisibaleOfferLetter, value); }
        }

        #region Create Dynamic UI with offer letter

        /// <summary>
        /// Loads the Project UI.
        /// </summary>
        private void LoadProjectUI()
        {
            try
            {
                // Layout built here: row 0 is the section header, rows 1 to 4 hold project name,
                // resource rate, start and end, and row 5 is a fixed 15-unit spacer.
                ProjectContentView = new Grid()
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                // Tracks the next free row; each child gets Grid.SetRow with the current value
                // before it is added, then the counter moves on.
                int row = 0;

                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // Header strip with a divider in column 0, the caption in column 1 and a second
                // divider in column 2.
                var projectSectionHeaderWrapper = new Grid()
                {
                    Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"]
                };

                var sectionHeaderLeftDivider = new BoxView()
                {
                    Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                };

                Grid.SetColumn(sectionHeaderLeftDivider, 0);
                projectSectionHeaderWrapper.Children.Add(sectionHeaderLeftDivider);

                var projectSectionHeaderLabel = new Label()
                {
                    AutomationId = "OfferLetterProjectDetailsLabel",
                    FormattedText = CultureUtility.GetResxNameByValue("Project_Details"),
                    Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"],
                };
                Grid.SetColumn(projectSectionHeaderLabel, 1);
                projectSectionHeaderWrapper.Children.Add(projectSectionHeaderLabel);

                var sectionHeaderRightDivider = new BoxView()
                {
                    Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                };

                Grid.SetColumn(sectionHeaderRightDivider, 2);
                projectSectionHeaderWrapper.Children.Add(sectionHeaderRightDivider);

                Grid.SetRow(projectSectionHeaderWrapper, row);
                ProjectContentView.Children.Add(projectSectionHeaderWrapper);

                row++;

                // Four Auto rows are added up front, one for each of the four detail labels placed
                // below.
                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // ProjectInfo is read without a null check, so a missing ProjectInfo throws here
                // and the detail rows are never added.
                var projectName = new SmartContentPageLabel()
                {
                    AutomationId = "OfferLetterProjectNameLabel",
                    Caption = CultureUtility.GetResxNameByValue("Project_Name"),
                    Text = offerLetterResponse.OfferLetterInfo.ProjectInfo.ProjName
                };

                Grid.SetRow(projectName, row);
                ProjectContentView.Children.Add(projectName);
                row++;

                var resourceRate = new SmartContentPageLabel()
                {
                    AutomationId = "OfferLetterResourceRateLabel",
                    Caption = CultureUtility.GetResxNameByValue("Resource_Rate"),
                    Text = offerLetterResponse.OfferLetterInfo.ProjectInfo.ResourceRate
                };

                Grid.SetRow(resourceRate, row);
                ProjectContentView.Children.Add(resourceRate);
                row++;

                var startDate = new SmartContentPageLabel()
                {
                    AutomationId = "OfferLetterStartDateLabel",
                    Caption = CultureUtility.GetResxNameByValue("Starts"),
                    Text = offerLetterResponse.OfferLetterInfo.ProjectInfo.ProjectStartDate
                };

                Grid.SetRow(startDate, row);
                ProjectContentView.Children.Add(startDate);
                row++;

                var endDate = new SmartContentPageLabel()
                {
                    AutomationId = "OfferLetterStartDateLabel",
                    Caption = CultureUtility.GetResxNameByValue("Ends"),
                    Text = offerLetterResponse.OfferLetterInfo.ProjectInfo.ProjectEndDate
                };

                Grid.SetRow(endDate, row);
                ProjectContentView.Children.Add(endDate);
                row++;

                // Trailing fixed spacer; the counter ends at 6, and nothing reads it after this.
                ProjectContentView.RowDefinitions.Add(new RowDefinition() { Height = 15 });
                row++;
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
            }
        }

        /// <summary>
        /// Loads the document.
        /// </summary>
        private void LoadDocument()
        {
            try
            {
                // A new grid on every call, so a refresh replaces the earlier layout instead of
                // appending rows to it.
                DocumentContentView = new Grid()
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0)
                };

                // Rows placed here: 0 is a 15-unit spacer, 1 the title, 2 the document name, 3 the
                // action button, 4 a closing 15-unit spacer.
                int documentRow = 0;

                DocumentContentView.RowDefinitions.Add(new RowDefinition() { Height = 15 });
                documentRow++;

                DocumentContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                // Uses TitlePage, which the constructor sets before calling this method; a refresh
                // keeps the original title.
                var TitleLabel = new Label()
                {
                    AutomationId = "OfferLetterDocumentTitleLabel",
                    Text = TitlePage,
                    Style = (Style)Application.Current.Resources["formPage_headerTitle"]
                };

                Grid.SetRow(TitleLabel, documentRow);
                DocumentContentView.Children.Add(TitleLabel);
                documentRow++;

                DocumentContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // The name comes from offerLetterResponse rather than DocumentInfoOfferLetter, so
                // after GetPendingDocumentDetail swaps the record the two may differ until the
                // next rebuild. A null DocumentInfo throws here, leaving only the spacer and title
                // rows.
                var documentInfoLabel = new Label()
                {
                    AutomationId = "OfferLetterDocumentInfoLabel",
                    Text = offerLetterResponse.OfferLetterInfo.DocumentInfo.Name,
                    Style = (Style)Application.Current.Resources["formPage_bodyText"]
                };

                Grid.SetRow(documentInfoLabel, documentRow);
                DocumentContentView.Children.Add(documentInfoLabel);
                documentRow++;

                DocumentContentView.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // IsSigned equal to 1 shows the download caption; any other value, such as 0,
                // shows the sign caption. The command comes from the OfferLetterCommand getter, so
                // every rebuilt button shares one cached instance.
                var downloadButton = new Button()
                {
                    Text = DocumentInfoOfferLetter.IsSigned.Equals(1) ? CultureUtility.GetResxNameByValue("Download_Offer_Letter") : CultureUtility.GetResxNameByValue("Sign_Offer_Letter"),
                    Command = OfferLetterCommand,
                    AutomationId = "OfferLetterDownloadButton",
                    Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                    Margin = new Thickness(0, 0, 0, 20)
                };
                Grid.SetRow(downloadButton, documentRow);
                DocumentContentView.Children.Add(downloadButton);
                documentRow++;

                // Closing spacer matching the one at the top of the grid.
                DocumentContentView.RowDefinitions.Add(new RowDefinition() { Height = 15 });
                documentRow++;
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
            }
        }
        #endregion
        /// <summary>
        /// Opens the Docusign page.
        /// </summary>
        private void OpenDocusignPage()
        {
            try
            {
                // Passes the current document record, usually just refreshed by
                // GetPendingDocumentDetail, together with the OFFERLETTER section value cast to
                // int and a null third argument.
                DocusignPageViewModel docusignPageViewModel = new DocusignPageViewModel(DocumentInfoOfferLetter, (int)CalbeNex.Common.Enums.EnrollmentStepsProgressSections.OFFERLETTER, null);
                // Navigates only when the new view model reports no error; otherwise nothing
                // further happens here.
                if (!docusignPageViewModel.isError)
                {
                    AppNavigationService.NavigateTo(docusignPageViewModel);
                }
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
            }
        }

        /// <summary>
        /// Download Document.
        /// </summary>
        private void DownnloadDocument()
        {
            try
            {
                // display busy indicator
                BaseEnrollmentPageViewModel.IsBusy = true;

                // The request combines ids from the document record with session ids; a null
                // ProjID becomes 0 through GetValueOrDefault, and Convert.ToString turns a null
                // EnvelopeID into an empty string.
                ResourceDocumentDownloadRequest request = new ResourceDocumentDownloadRequest()
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    ClientDocId = DocumentInfoOfferLetter.ClientDocID,
                    DocSectionId = DocumentInfoOfferLetter.DocSectionID,
                    ResourceId = UserSession.LoggedonUser.UserID,
                    ProjId = DocumentInfoOfferLetter.ProjID.GetValueOrDefault(),
                    DocumentStatusID = DocumentInfoOfferLetter.DocumentStatusID,
                    AttachmentID = DocumentInfoOfferLetter.AttachmentID,
                    DocId = DocumentInfoOfferLetter.DocID,
                    RequireSignature = DocumentInfoOfferLetter.RequireSignature,
                    ResourceChangeRequestDocumentID = DocumentInfoOfferLetter.ResourceChangeRequestDocumentID,
                    VendorId = DocumentInfoOfferLetter.VendorID,
                    EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnvelopID = Convert.ToString(DocumentInfoOfferLetter.EnvelopeID),
                    IsSigned = DocumentInfoOfferLetter.IsSigned
                };

                // The callback's finally clears IsBusy on success, failure and exceptions alike,
                // so the busy indicator ends once the service replies.
                ServiceCaller.CallHostService<ResourceDocumentDownloadRequest, DownloadAttachmentResponse>(request, "ResourceDocumentDownloadRequest", (response) =>
                {
                    try
                    {
                        string extension = string.Empty;
                        if (response.ResultSuccess)
                        {
                            // A successful reply that lacks a MIME type or file content ends here
                            // with no message and no navigation.
                            if (response.MimeType != null && response.FileContent != null)
                            {
                                _fileHelper = new FileHelper();
                                // The extension is derived from the lowercased MIME type and
                                // appended to the trimmed document name; for example, a name of "
                                // Offer " with an extension of ".pdf" becomes "Offer.pdf" before
                                // the validator adjusts it.
                                extension = FileNameExtension.GetFileNameExtension(response.MimeType.ToLower());
                                var fileName = FileNameValidator.GetValidFileName(DocumentInfoOfferLetter.Name.Trim() + extension);
                                // Opens the attachment page only when the helper reports that the
                                // write succeeded.
                                if (_fileHelper.WriteText(fileName, response.FileContent, response.MimeType))
                                {
                                    AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "LBL_Document"));
                                }
                            }
                        }
                        else
                        {
                            // A failed reply is passed straight to the alert dialog.
                            DialogService.ShowMessage(response, "Alert");
                        }
                    }
                    catch (Exception exp)
                    {
                        LoggerService.LogException(exp);
                    }
                    finally
                    {
                        BaseEnrollmentPageViewModel.IsBusy = false;
                    }
                });
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
            }
        }

        /// <summary>
        /// Gets the pending document detail.
        /// </summary>
        private void GetPendingDocumentDetail()
        {
            try
            {
                BaseEnrollmentPageViewModel.IsBusy = true;

                // Asks the server for the current state of this document; a null ProjID is sent as
                // 0, and TemplateID and EnvelopeID are sent as strings.
                ResourceDocumentInfoRequest resourceDocumentInfoRequest = new ResourceDocumentInfoRequest()
                {
                    ClientDocId = DocumentInfoOfferLetter.ClientDocID,
                    EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = UserSession.CurrentUserInfo.EnrollmentClientID,
                    DocId = DocumentInfoOfferLetter.DocID,
                    ProjId = DocumentInfoOfferLetter.ProjID.GetValueOrDefault(),
                    TemplateID = Convert.ToString(DocumentInfoOfferLetter.TemplateID),
                    LoggedonUser = UserSession.LoggedonUser,
                    EnvelopId = Convert.ToString(DocumentInfoOfferLetter.EnvelopeID)
                };

                ServiceCaller.CallHostService<ResourceDocumentInfoRequest, ResourceDocumentInfoResponse>(resourceDocumentInfoRequest, "ResourceDocumentInfoRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // Copies EmpClassID from the old record onto the fresh one before the
                            // swap, so that value survives the replacement.
                            r.DocumentInfo.EmpClassID = DocumentInfoOfferLetter.EmpClassID;
                            DocumentInfoOfferLetter = r.DocumentInfo;
                            // call docusign if the envelop id is null or empty
                            if (r.DocumentInfo.EnvelopeID == null || r.DocumentInfo.EnvelopeID == Guid.Empty)
                            {
                                OpenDocusignPage();
                            }
                            // sign a pending document, otherwise download it
                            else if (r.DocumentInfo.EnvelopeID != null || r.DocumentInfo.EnvelopeID != Guid.Empty)
                            {
                                // With an envelope present, a pending document goes back to
                                // signing and any other document is downloaded.
                                if (r.DocumentInfo.IsPendingDocument)
                                {
                                    OpenDocusignPage();
                                }
                                else
                                {
                                    DownnloadDocument();
                                }
                            }
                        }
                        else
                        {
                            // A failed reply is shown in an alert, and the document record stays
                            // as it was.
                            DialogService.ShowMessage(r, "Alert");
                        }
                    }
                    catch (Exception exp)
                    {
                        LoggerService.LogException(exp);
                    }
                    finally
                    {
                        BaseEnrollmentPageViewModel.IsBusy = false;
                    }
                });
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
                // Also clears IsBusy here, because when the call itself throws the callback with
                // its finally block never runs.
                BaseEnrollmentPageViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Refreshes after Docusign.
        /// </summary>
        public void RefreshAfterDocusign()
        {
            // Public entry that re-fetches the offer letter for the current enrollment and
            // rebuilds only the document grid; the title and the project grid stay as they are.
            try
            {
                try
                {
                    // display busy indicator
                    BaseEnrollmentPageViewModel.IsBusy = true;

                    OfferLetterInfoRequest offerLetterInfoRequest = new OfferLetterInfoRequest()
                    {
                        EnrollmentClientID = UserSession.CurrentUserInfo.EnrollmentClientID,
                        EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                        LoggedonUser = UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<OfferLetterInfoRequest, OfferLetterInfoResponse>(offerLetterInfoRequest, "OfferLetterInfoRequest", (response) =>
                    {
                        try
                        {
                            // On success both the stored response and the document record are
                            // replaced before LoadDocument, which reads both of them.
                            if (response.ResultSuccess)
                            {
                                offerLetterResponse = response;
                                DocumentInfoOfferLetter = offerLetterResponse.OfferLetterInfo.DocumentInfo;
                                LoadDocument();
                            }
                            else
                            {
                                // A failed reply is shown with an empty dialog title, and the
                                // earlier grid stays in place.
                                DialogService.ShowMessage(response, "");
                            }
                        }
                        catch (Exception exp)
                        {
                            LoggerService.LogException(exp);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
                }
                catch (Exception exp)
                {
                    LoggerService.LogException(exp);
                }
            }
            catch (Exception exp)
            {
                LoggerService.LogException(exp);
            }
        }
        #region ICommands Handlers

        /// <summary>
        /// Gets the offer letter command.
        /// </summary>
        /// <value>The offer letter command.</value>
        public ICommand OfferLetterCommand
        {
            get
            {
                // Built once and cached; its can-execute check reads this view model's own IsBusy,
                // while the handlers toggle BaseEnrollmentPageViewModel.IsBusy.
                return _offerLetterCommand ?? (_offerLetterCommand = new Command(obj =>
                {
                    try
                    {
                        // Acts only when the stored response's document has a name; a missing
                        // DocumentInfo throws here and is logged below.
                        if (offerLetterResponse.OfferLetterInfo.DocumentInfo.Name != null)
                        {
                            // call docusign function
                            if (DocumentInfoOfferLetter.IsSigned.Equals(0))
                            {
                                // IsSigned of 0 fetches fresh details first, which then chooses
                                // between Docusign and download; any other value, such as 1,
                                // downloads directly.
                                GetPendingDocumentDetail();
                            }
                            else
                            {
                                DownnloadDocument();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, (_ => !IsBusy)));
            }
            // Replaces the cached command, but buttons that are already built keep the instance
            // they read when LoadDocument ran.
            set
            {
                _offerLetterCommand = value;
            }
        }
        #endregion
    }
}
