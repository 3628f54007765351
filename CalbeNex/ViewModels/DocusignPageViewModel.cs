/*
 * Hosts a DocuSign signing session in a WebView and reports its outcome to the host service. The
 * constructor either points the WebView at a stored signing URL or starts LoadDocusignAsync, which
 * logs in, builds and sends an envelope and loads the recipient view URL. Every navigation of the
 * WebView passes through ClickEvent, which reads the event query parameter. It hands completion,
 * cancel or decline to ProcessSOWDocusignMethod for Statement of Work documents and to
 * ProcessDocusignMethod otherwise. Both post the event and, in their callbacks, call
 * BackToMainPage, which pops this page and refreshes the page chosen by fromStyleId; documentInfo
 * and envelopeID carry state along this path.
 */
using System;
using System.Web;
using DocuSign.eSign.Model;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Resx;
using CalbeNex.Services;
using CalbeNex.Utilities;
using CalbeNex.Views;
using CalbeNex.IServices;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
	public class DocusignPageViewModel : BaseViewModel
	{
        #region "Member Variables" 
        /// <summary>
        /// Compared against EnrollmentStepsProgressSections values in BackToMainPage to pick which
        /// enrollment step view model to refresh when fromStyleId is empty.
        /// </summary>
        private readonly int IsFromEnrollmentStepsProgressSections;
		/// <summary>
		/// Document being signed; read by every step, and its DocusignHistoryid can be overwritten
		/// by the DocuSignSendLog callback.
		/// </summary>
		private DocumentInfo documentInfo;
		/// <summary>
		/// Filled only by LoadDocusignAsync once an envelope is created; stays empty when the
		/// constructor loads a stored URL, which is why ProcessSOWDocusignMethod falls back to
		/// documentInfo.EnvelopeID.
		/// </summary>
		private string envelopeID = string.Empty;
		/// <summary>
		/// Set on any caught failure in this class and never cleared here.
		/// </summary>
		public bool isError;
		/// <summary>
		/// Identifies the calling page; null or empty means the base enrollment page.
		/// BackToMainPage uses it to decide which page to refresh.
		/// </summary>
		private readonly string fromStyleId;
		#endregion

		#region UI Events
		private WebView _webviewSign;

		public WebView WebViewSign
		{
			get => _webviewSign;
			set => SetProperty(ref _webviewSign, value);
		}
		#endregion
		/// <summary>
		/// Leaves documentInfo null and creates no WebView, so ClickEvent is never subscribed when
		/// this constructor is used.
		/// </summary>
		public DocusignPageViewModel()
		{
        }

		/// <summary>
		/// isFromEnrollmentStepsProgressSections defaults to 9 and only matters in BackToMainPage
		/// when fromStyleId is null or empty.
		/// </summary>
		public DocusignPageViewModel(DocumentInfo document, int isFromEnrollmentStepsProgressSections = 9,string fromStyleId = null)
		{
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("DocuSign");
                documentInfo = document;
                IsFromEnrollmentStepsProgressSections = isFromEnrollmentStepsProgressSections;
                this.fromStyleId = fromStyleId;
                WebViewSign = new WebView();
                // Subscribed before any Source is assigned, so every navigation of the signing
                // page, including the one carrying the event parameter, goes through ClickEvent.
                WebViewSign.Navigating += ClickEvent;
                //If EnvelopeID is not empty then set URL to load docusign page 
                if (!string.IsNullOrEmpty(documentInfo.DocuSignUrl) && documentInfo.EnvelopeID != Guid.Empty && documentInfo.DocSectionID == (int)DocSection.Statement_Of_Work)
                {
                    // Reuses an existing Statement of Work signing session only when all three
                    // conditions hold; otherwise a new envelope is built. envelopeID stays empty
                    // on this path.
                    WebViewSign.Source = documentInfo.DocuSignUrl;
                }
                else
                {
                    // Not awaited, so the constructor returns while the envelope is being built;
                    // LoadDocusignAsync catches its own exceptions, and the catch below never sees
                    // them.
                    LoadDocusignAsync();
                }
            }
            catch (Exception ex)
            {
                isError = true;
                LoggerService.LogException(ex);
            }
        }

		#region "Load Docusign"
        /// <summary>
        /// Load Docusign Page
        /// </summary>
		private async System.Threading.Tasks.Task LoadDocusignAsync()
		{
            // Stays true on the PDF path because the result of MakeEnvelope is not checked; only
            // the template path can set it false.
            bool isSuccess = true;  // document successfully created
            // Defaults to true so envelopes without a TemplateID skip the status update and go
            // straight to the recipient view.
            bool isUpdateEnvelope = true;

            try
            {
                // Cleared in finally, so the busy indicator ends on success, early exits and
                // exceptions alike.
                IsBusy = true;

                // Create docusign initialize service
                var docusignService = new DocusignService(documentInfo);
                IDocusignService idv = docusignService;

                // All three stored credentials must be non-empty to log in directly; if any is
                // missing the service is initialized asynchronously instead.
                if (!string.IsNullOrEmpty(App.UserSession.DocusignUserName) &&
                !string.IsNullOrEmpty(App.UserSession.DocusignPassword) &&
                !string.IsNullOrEmpty(App.UserSession.DocusignIntegratorKey))
                {
                    idv.LoginDocusign();
                }
                else
                {
                    await idv.InitializeDocusign();
                }

                // The same subject, a resource label followed by the document name, is used both
                // to build and to send the envelope.
                string docusignSubject = CultureUtility.GetResxNameByValue(ResxKeys.LBL_DOCSUSIGN_SUBJECT) + documentInfo.Name;
                // Uploaded PDF bytes take priority; without them the envelope is built from a
                // template, and that result decides isSuccess.
                if (documentInfo.PdfBytes != null)
                {
                    // Create docusign envelopment
                    idv.MakeEnvelope(docusignSubject);
                }
                else
                {
                    isSuccess = idv.MakeEnvelopeFromTempalte(docusignSubject);
                }

                if (isSuccess)
                {
                    //Create and send envelope. 
                    var envelopSummary = idv.CreateAndSendEnvelope(docusignSubject);
                    // Without a summary or an envelope ID nothing further happens: no URL is
                    // loaded and no dialog is shown.
                    if (envelopSummary != null && !string.IsNullOrEmpty(envelopSummary.EnvelopeId))
                    {
                        envelopeID = envelopSummary.EnvelopeId;

                        // If Draft Envelope then update envelope status
                        if (documentInfo.TemplateID != null)
                        {
                            // A failed status update leaves isUpdateEnvelope false, so no
                            // recipient view is requested.
                            isUpdateEnvelope = idv.UpdateEnvelopeStatus(envelopeID);
                            // The send log runs for every template envelope, whether or not the
                            // status update succeeded.
                            DocuSignSendLog();
                        }

                        if (isUpdateEnvelope)
                        {
                            //Create recipient view to process Docusign
                            var url = idv.CreateRecipientView(envelopSummary.EnvelopeId);

                           
                            if (!string.IsNullOrEmpty(url))
                            {
                                // Loading this URL starts the signing session; its later
                                // navigations are handled by ClickEvent.
                                WebViewSign.Source = url;
                            }
                            else
                            {
                                // An envelope exists but no signing URL came back, so the WebView
                                // stays empty and the user is told.
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.DOCUSIGN_URL_NOT_CREATED), Constants.ALERT);
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when building the envelope from the template failed.
                    isError = true;
                    // Display message
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.DOCUSIGN_TEMP_INVAL_ROLENAME), Constants.ALERT);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception from login, envelope creation or view creation ends here with the
                // same URL-not-created dialog.
                isError = true;
                LoggerService.LogException(ex);
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(ResxKeys.DOCUSIGN_URL_NOT_CREATED), Constants.ALERT);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Docusign send log
        /// </summary>
		private void DocuSignSendLog()
		{
            try
            {
                // Pairs the new envelope ID with the document's current history ID and the
                // session's enrollment identifiers.
                var docuSignLogSendRequest = new DocuSignLogSendRequest
				{
					EnvelopeID = envelopeID,
					DocuSignHistoryId = documentInfo.DocusignHistoryid,
					EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
					EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
					LoggedonUser = App.UserSession.LoggedonUser
				};

				ServiceCaller.CallHostService<DocuSignLogSendRequest, DocuSignLogSendResponse>(docuSignLogSendRequest, HostServices.DOCUSIGN_LOGSEND_REQUEST, r =>
				{
					try
					{
						// The returned history ID replaces the document's only when both flags are
						// true; ProcessDocusignMethod sends documentInfo.DocusignHistoryid, so it
						// carries the new value only if this callback ran first.
						if (r.ResultSuccess && r.LogSuccess)
						{
							documentInfo.DocusignHistoryid = r.DocuSignHistoryId;
						}
					}
					catch (Exception ex)
					{
						isError = true;
						LoggerService.LogException(ex);
					}		
				});
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}		
        }

        /// <summary>
        /// Process Event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">e parameter</param>
		private void ClickEvent(object sender, WebNavigatingEventArgs e)
		{
            try
            {
                // new Uri throws on a relative or malformed URL; the catch below logs it and the
                // navigation is not cancelled.
                var url = new Uri(e.Url);
                // Reads the event query parameter and lowercases it, so matching ignores case; a
                // missing or empty parameter becomes an empty string and matches no branch.
                // Example: ...?event=Signing_Complete gives signing_complete and takes the
                // SIGNCOMPLETE path.
                string eventName = !string.IsNullOrEmpty(HttpUtility.ParseQueryString(url.Query).Get("event")) ?
                                    HttpUtility.ParseQueryString(url.Query).Get("event").ToLower() : string.Empty;
                // Both spellings of completion map to SIGNCOMPLETE. Any other event value is
                // ignored, so ordinary page loads inside the signing session pass through
                // untouched.
                if (eventName == "signing_complete" || eventName == "signcomplete")
                {
                    // Statement of Work documents use their own request type and endpoint; every
                    // other section goes through ProcessDocusignMethod.
                    if (documentInfo.DocSectionID == (int)DocSection.Statement_Of_Work)
                    {
                        ProcessSOWDocusignMethod(DocuSignEvents.SIGNCOMPLETE.ToString());
                    }
                    else
                    {
                        ProcessDocusignMethod(DocuSignEvents.SIGNCOMPLETE.ToString());
                    }
                }
                else if (eventName == "cancel")
                {
                    if (documentInfo.DocSectionID == (int)DocSection.Statement_Of_Work)
                    {
                        ProcessSOWDocusignMethod(DocuSignEvents.CANCEL.ToString());
                    }
                    else
                    {
                        ProcessDocusignMethod(DocuSignEvents.CANCEL.ToString());
                    }
                }
                else if (eventName == "decline")
                {
                    if (documentInfo.DocSectionID == (int)DocSection.Statement_Of_Work)
                    {
                        ProcessSOWDocusignMethod(DocuSignEvents.DECLINE.ToString());
                    }
                    else
                    {
                        ProcessDocusignMethod(DocuSignEvents.DECLINE.ToString());
                    }

                }
            }
            catch (Exception ex)
            {
                isError = true;
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Process Docusign Method
        /// </summary>
        /// <param name="eventName">Event Name</param>
		private void ProcessDocusignMethod(string eventName)
		{
            try
            {
                // Cleared in the callback's finally block once the host responds.
                IsBusy = true;

                // ClientId and VendorId fall back to the session user's IDs when the document
                // holds zero or a negative value; ProjId becomes 0 when ProjID is null.
                var processDocuSignStatusRequest = new ProcessDocuSignStatusRequest
                {
                    DocSectionID = documentInfo.DocSectionID,
                    DocuSignEvent = eventName,
                    ProjId = documentInfo.ProjID.GetValueOrDefault(),
                    EnvelopID = envelopeID,
                    ClientDocId = documentInfo.ClientDocID,
                    ResourceCode = documentInfo.ResourceCode,
                    ClientId = (documentInfo.ClientID > 0 ? documentInfo.ClientID : App.UserSession.CurrentUserInfo.ClientID),
                    VendorId = (documentInfo.VendorID > 0 ? documentInfo.VendorID : App.UserSession.CurrentUserInfo.VendorID),
                    DocuSignHistoryId = documentInfo.DocusignHistoryid,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<ProcessDocuSignStatusRequest, ProcessDocuSignStatusResponse>(processDocuSignStatusRequest, HostServices.PROCESS_DOCSUSIGN_REQUEST, r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // A message is shown on success or failure only when the first result
                            // message has text; either way BackToMainPage runs afterwards.
                            if (r.ResultMessages.Count > 0 && !string.IsNullOrEmpty(r.ResultMessages[0]?.Message))
                            {
                                DialogService.ShowMessage(r);
                            }
                        }
                        else
                        {
                            if (r.ResultMessages.Count > 0 && !string.IsNullOrEmpty(r.ResultMessages[0].Message))
                            {
                                DialogService.ShowMessage(r);
                            }
                        }
                        //Navigate to main baseenrollmentpage
                        BackToMainPage();
                    }
                    catch (Exception ex)
                    {
                        isError = true;
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                isError = true;
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Process Docusign Method
        /// </summary>
        /// <param name="eventName">Event Name</param>
		private void ProcessSOWDocusignMethod(string eventName)
		{
            try
            {
                // Cleared in the callback's finally block once the host responds.
                IsBusy = true;

                var processDocuSignStatusRequest = new ProcessSOWDocuSignStatusRequest
                {
                    DocuSignEvent = eventName,
                    EnvelopID = !string.IsNullOrEmpty(envelopeID) ? envelopeID : documentInfo.EnvelopeID.ToString(),
                    ReqId = documentInfo.ReqId,
					EngagementChangeRequestId= documentInfo.EngagementChangeRequestId,
					AttachmentId= documentInfo.AttachmentID,
					DocID= documentInfo.DocID,
					EngagementId= documentInfo.EngagementId,
                    LoggedonUser = App.UserSession.LoggedonUser
				};

                ServiceCaller.CallHostService<ProcessSOWDocuSignStatusRequest, ProcessDocuSignStatusResponse>(processDocuSignStatusRequest, HostServices.PROCESS_SOW_DOCSUSIGN_REQUEST, r =>
                {
                    try
                    {
                        // Unlike ProcessDocusignMethod, messages are shown only on failure;
                        // BackToMainPage still runs on both outcomes.
                        if (!r.ResultSuccess)
                        {
                            if (r.ResultMessages.Count > 0 && !string.IsNullOrEmpty(r.ResultMessages[0].Message))
                            {
                                DialogService.ShowMessage(r);
                            }
                        }
                        //Navigate to previous page
                        BackToMainPage();
                    }
                    catch (Exception ex)
                    {
                        isError = true;
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                isError = true;
                LoggerService.LogException(ex);
            }
		}
        #endregion

        #region "Back To Previous Page Data Refresh"
        /// <summary>
        /// Back To Main BaseEnrollmentPage 
        /// </summary>
		private void BackToMainPage()
		{
            //Go Back to previous page.
			AppNavigationService.GoBack();
			// GoBack has already popped this DocuSign page. An empty fromStyleId selects the base
			// enrollment page, where IsFromEnrollmentStepsProgressSections chooses the step to
			// refresh; a step value matching none of the three cases refreshes nothing.
			if (string.IsNullOrEmpty(fromStyleId))
            {
                // Each using block disposes the fetched view model when the block ends. A cast to
                // the wrong type throws InvalidCastException, which reaches the calling callback's
                // catch and is logged.
                using (var viewModel = (BaseEnrollmentPageViewModel)AppNavigationService.GetPageViewModel("baseenrollmentpage"))
				{
					if (viewModel != null)
					{
						// Check if coming from Providing Information Page
						if (IsFromEnrollmentStepsProgressSections == (int)EnrollmentStepsProgressSections.SIGNDOCS)
						{
							// The detail content's BindingContext is cast to this step's view
							// model type, so the page currently shown must match the step value.
							using (var providingInfoVM = (ResourceDocumentInfoPageViewModel)viewModel.DetailContentView.Content.BindingContext)
							{
								if (providingInfoVM != null)
								{
									providingInfoVM.RefreshAfterDocusign();
								}
							}
						}
						// Check if coming from Offer Letter Page
						else if (IsFromEnrollmentStepsProgressSections == (int)EnrollmentStepsProgressSections.OFFERLETTER)
						{
							using (var offerLetterVM = (OfferLetterPageViewModel)viewModel.DetailContentView.Content.BindingContext)
							{
								if (offerLetterVM != null)
								{
									offerLetterVM.RefreshAfterDocusign();
								}
							}
						}
						// Check if coming from Background Info Page
						else if (IsFromEnrollmentStepsProgressSections == (int)EnrollmentStepsProgressSections.BACKGROUNDINFO)
						{
							using (var backgroundVM = (BackgroundInfoPageViewModel)viewModel.DetailContentView.Content.BindingContext)
							{
								if (backgroundVM != null)
								{
									backgroundVM.RefreshAfterDocusign();
								}
							}
						}
					}
				}
			}
			else if (fromStyleId == GlobalConstant.DOCUMENT_WORKERORDER_PAGE_LIST_STYLEID)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel(GlobalConstant.DOCUMENT_WORKERORDER_PAGE_LIST_STYLEID) as ViewWorkOrderPageViewModel)
				{
					if (viewModel != null)
					{
						// Pops one more page before reloading the work order list.
						AppNavigationService.GoBack();
						viewModel.LoadWorkOrders(false, true);
					}
				}
			}
			else if (fromStyleId == GlobalConstant.ENGAGEMENT_EDITVIEW_ATTACHEMENT_PAGE_STYLEID)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel(GlobalConstant.ENGAGEMENT_EDITVIEW_ATTACHEMENT_PAGE_STYLEID) as EngagementAttachmentsPageViewModel)
				{
					if (viewModel != null)
					{
						AppNavigationService.GoBack();
						viewModel.GetEngagementsAttachments(false, true);
					}
				}
			}
			else if (fromStyleId == GlobalConstant.SOW_EDITVIEW_ATTACHEMENT_PAGE_STYLEID)
			{
				// The attachments view model is reached through the detail page's content rather
				// than by fromStyleId; the return ends the method once that content was found.
				using (var viewModel = AppNavigationService.GetPageViewModel("requisitionviewdetailpage") as SowRequisitionViewDetailPageViewModel)
				{
					if (viewModel != null && viewModel.DetailContentView != null)
						using (var viewModelAttachments = (AttachmentsPageViewModel)viewModel.DetailContentView.Content.BindingContext)
						{
							if (viewModelAttachments != null)
							{
								AppNavigationService.GoBack();
								viewModelAttachments.GetAttachments(false, true);
							}
                            return;
						}
				}
			}
			else if (fromStyleId == "docusigndashlatelist")
			{
				using (var viewModel = AppNavigationService.GetPageViewModel("docusigndashlatelist") as DocusignListPageViewModel)
				{
					if (viewModel != null)
					{
						// Reloads the DocuSign list and refreshes the MyDocusignDocuments count
						// without popping another page.
						viewModel.LoadDocusignList(false, true);
						RefreshPullCount((int)Common.Enums.EngagementModuleTitle.MyDocusignDocuments);
					}
				}
			}
			else if (fromStyleId == GlobalConstant.REQUIRED_DOCUMENT_DASHLATE)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel(GlobalConstant.REQUIRED_DOCUMENT_DASHLATE) as DocumentsListPageViewModel)
				{
					if (viewModel != null)
					{
						// Reloads the documents list without popping another page.
						viewModel.LoadDocuments(false, true);
					}
				}
			}
			else if (fromStyleId == GlobalConstant.COMMONBASE_STYLE_ATTACHMENT)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel(GlobalConstant.COMMONBASE_STYLE_ATTACHMENT) as RequisitionAttachmentsPNPageViewModel)
				{
					if (viewModel != null && viewModel.DetailContentView != null)
						using (var viewModelAttachments = (AttachmentsPageViewModel)viewModel.DetailContentView.Content.BindingContext)
						{
							if (viewModelAttachments != null)
							{
								AppNavigationService.GoBack();
								viewModelAttachments.GetAttachments(false, true);
							}
                            return;
						}
				}
			}
			else if (fromStyleId == GlobalConstant.ENGAGEMENT_EDITVIEW_ATTACHEMENT_PAGE_STYLEID)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel("engagementachmentspage") as EngagementAttachmentsPageViewModel)
				{
					if (viewModel != null)
					{
						AppNavigationService.GoBack();
						viewModel.GetEngagementsAttachments(false, true);
					}
				}
			}
			else if (fromStyleId == GlobalConstant.SOW_EDITVIEW_ATTACHEMENT_PAGE_STYLEID)
			{
				using (var viewModel = AppNavigationService.GetPageViewModel("requisitionviewdetailpage") as SowRequisitionViewDetailPageViewModel)
				{
					if (viewModel != null && viewModel.DetailContentView != null)
						using (var viewModelAttachments = (AttachmentsPageViewModel)viewModel.DetailContentView.Content.BindingContext)
						{
							if (viewModelAttachments != null)
							{
								AppNavigationService.GoBack();
								viewModelAttachments.GetAttachments(false, true);
							}
                            return;
						}
				}
			}
			else if (fromStyleId == "otherdocumentsdetailpage")
			{
				// The list view model is looked up under a different style ID than the one in
				// fromStyleId.
				using (var viewModel = AppNavigationService.GetPageViewModel("projectdocumentpage") as ProjectDocumentListPageViewModel)
				{
					if (viewModel != null)
					{
						AppNavigationService.GoBack();
						viewModel.LoadProjectDocuments(false, true);
					}
				}
			}
        }
        #endregion
    }
}
