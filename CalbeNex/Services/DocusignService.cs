/*
 * Builds, sends and opens DocuSign envelopes for one DocumentInfo, either from its PDF bytes with
 * placed signature tabs or from a stored template with role-based recipients. The calls are meant
 * to run in order. InitializeDocusign fetches and decrypts credentials and calls LoginDocusign,
 * which sets up the API objects and accountId. MakeEnvelope or MakeEnvelopeFromTempalte then
 * replaces the shared envelopeDefinition, and CreateAndSendEnvelope posts it. Template envelopes
 * start as drafts, so UpdateEnvelopeStatus later removes signers without a ClientUserId and marks
 * the envelope sent, while CreateRecipientView asks for an embedded signing URL. Most methods
 * catch exceptions, log them and return a default value instead of throwing.
 */
using DocuSign.eSign.Client;
using DocuSign.eSign.Api;
using DocuSign.eSign.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.IServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using CustomFields = DocuSign.eSign.Model.CustomFields;


namespace CalbeNex.Services
{
    /// <summary>
    /// Holds state across calls: the API objects and accountId come from LoginDocusign, and the
    /// envelope built by one of the Make methods is what CreateAndSendEnvelope posts, so one
    /// instance should serve one document flow.
    /// </summary>
    public class DocusignService : IDocusignService
    {
        #region Private Fields

        /// <summary>
        /// One client, created in LoginDocusign, is shared by the envelopes, templates and
        /// authentication API wrappers.
        /// </summary>
        private ApiClient apiClient;
        /// <summary>
        /// Reset on each login attempt; only its first login account is used, to set accountId.
        /// </summary>
        private LoginInformation loginInfo;
        /// <summary>
        /// Stays null until a login succeeds, and every envelope and template call passes it.
        /// </summary>
        private string accountId;
        /// <summary>
        /// Null until LoginDocusign runs, so the envelope methods need a prior login.
        /// </summary>
        private EnvelopesApi envelopesApi;
        /// <summary>
        /// Used only on the template path, for template details, recipients and tabs.
        /// </summary>
        private TemplatesApi templatesApi;
        /// <summary>
        /// Starts as an empty definition so that CreateCustomFields or CreateAndSendEnvelope do not
        /// hit a null before a Make method runs; each Make method replaces it.
        /// </summary>
        private EnvelopeDefinition envelopeDefinition = new EnvelopeDefinition();
        /// <summary>
        /// Overwritten by MakeEnvelopeFromTempalte with the template's recipients, and afterwards
        /// with the prepared signer list.
        /// </summary>
        private Recipients templateRecepients = new Recipients();
        /// <summary>
        /// Supplies all envelope content: document bytes, signers, ids, tab values and signature
        /// anchors.
        /// </summary>
        private DocumentInfo documentInfo;
        /// <summary>
        /// Passed as the AuthenticationMethod of every recipient view request.
        /// </summary>
        private const string NONE = "none";
        /// <summary>
        /// Envelope status that sends at once. MakeEnvelope uses it on creation and
        /// UpdateEnvelopeStatus uses it on update.
        /// </summary>
        private const string SENT = "sent";
        /// <summary>
        /// Draft status for template envelopes, which are sent later by UpdateEnvelopeStatus.
        /// </summary>
        private const string CREATED = "created";

        /// <summary>
        /// In test mode, MakeEnvelope puts TESTNAME and TESTEMAIL on the first signer, and the
        /// template path uses TESTEMAIL for every signer.
        /// </summary>
        private const string TESTNAME = "testsigner";
        private const string TESTEMAIL = "testsigner@mail.example";
        /// <summary>
        /// Vertical gap added to the fixed Y position of every signer after the first in
        /// one-time-payment envelopes.
        /// </summary>
        private const int SignPostionY = 50;
        #endregion        

        /// <summary>
        /// Initialize dialog service instance;
        /// </summary>
        public IDialogService DialogService => DependencyService.Get<IDialogService>();

        /// <summary>
        /// Initialize logger service instance;
        /// </summary>
        public ILoggerService LoggerService => DependencyService.Get<ILoggerService>();

        /// <summary>
        /// Initialize service caller instance;
        /// </summary>
        public IServiceCaller ServiceCaller => DependencyService.Get<IServiceCaller>();

        /// <summary>
        /// Only stores the document. Login and envelope building happen in later calls.
        /// </summary>
        public DocusignService(DocumentInfo document)
        {
            try
            {
                // The reference is kept rather than copied, so later changes to the DocumentInfo
                // show up in envelopes built afterwards.
                documentInfo = document;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// This method is to create and send envelop
        /// </summary>
        /// <returns></returns>
        public EnvelopeSummary CreateAndSendEnvelope(string subject)
        {
            // Returned as is if the API call throws, so a failed create gives a blank summary
            // instead of an exception.
            EnvelopeSummary envelopSummary = new EnvelopeSummary();

            // The subject argument is not read here. The subject comes from the definition built
            // earlier by MakeEnvelope or MakeEnvelopeFromTempalte.
            try
            {
                //Creates the envelope
                envelopSummary = envelopesApi.CreateEnvelope(accountId, envelopeDefinition);

                // An error reported by the API is shown to the user, but the summary is still
                // returned, so callers must check it themselves.
                if (envelopSummary.ErrorDetails != null)
                {
                    // The error code and message are joined with no separator.
                    DialogService.InfoDailog(envelopSummary.ErrorDetails.ErrorCode + envelopSummary.ErrorDetails.Message, "Alert");
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }

            // The caller takes the envelope id from this summary and passes it to
            // UpdateEnvelopeStatus and CreateRecipientView.
            return envelopSummary;
        }


        /// <summary>
        /// This method is to update envelop status
        /// </summary>
        /// <returns></returns>
        public bool UpdateEnvelopeStatus(string envelopeId)
        {
            // Becomes true only when the final status update reports no error; every other path
            // leaves false.
            bool result = false;

            try
            {
                // Reads the recipients as they now stand on the created envelope, not the locally
                // built definition.
                Recipients recipients = envelopesApi.ListRecipients(accountId, envelopeId, null);

                if (recipients != null)
                {
                    // Signers without a ClientUserId cannot be reached through an embedded
                    // recipient view, which CreateRecipientView relies on.
                    var unAuthenticatedUsers = recipients.Signers.Where(x => string.IsNullOrEmpty(x.ClientUserId)).ToList();

                    // remove signers who don't have permission to sign/initiate docusign document
                    if (unAuthenticatedUsers != null && unAuthenticatedUsers.Count > 0)
                    {
                        // Only the unwanted signers are sent in the delete request; the remaining
                        // embedded signers stay on the envelope.
                        Recipients signers = new Recipients() { Signers = unAuthenticatedUsers };
                        // Runs before the status change, so the envelope goes out without those
                        // signers.
                        Recipients recepientUpd = envelopesApi.DeleteRecipients(accountId, envelopeId, signers);

                        if (recepientUpd.ErrorDetails != null)
                        {
                            DialogService.InfoDailog(recepientUpd.ErrorDetails.ErrorCode + recepientUpd.ErrorDetails.Message, "Alert");
                        }
                    }

                    // Updates the envelope with 'Sent' Status
                    EnvelopeUpdateSummary updateResult = envelopesApi.Update(accountId, envelopeId, new Envelope() { Status = SENT });

                    // A failed deletion above only shows a dialog; the result depends solely on
                    // this status update.
                    if (updateResult.ErrorDetails != null)
                    {
                        DialogService.InfoDailog(updateResult.ErrorDetails.ErrorCode + updateResult.ErrorDetails.Message, "Alert");
                    }
                    else
                    {
                        // Reached only when the recipient list was returned and the update
                        // reported no error.
                        result = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }

            // False covers a null recipient list, an API error or an exception.
            return result;
        }

        /// <summary>
        /// This method is to create customfields
        /// </summary>
        /// <returns></returns>
        public void CreateCustomFields()
        {
            try
            {
                // Replaces any existing custom fields on the current definition. It must therefore
                // run after MakeEnvelope or MakeEnvelopeFromTempalte, whose reset of
                // envelopeDefinition would otherwise drop these fields.
                envelopeDefinition.CustomFields = new CustomFields()
                {
                    TextCustomFields = new List<TextCustomField>()
                {
                    new TextCustomField() {Required = "true", Show= "true", Name = "Envelop Initiated By", Value = documentInfo.SignerInfos!=null? documentInfo.SignerInfos[0].FirstName + " " + documentInfo.SignerInfos[0].LastName:string.Empty},
                    new TextCustomField() {Required = "true", Show= "true", Name = "ResourceID", Value= ((documentInfo.ResourceID.HasValue== false)  ? "0" : Convert.ToString(documentInfo.ResourceID.Value)) },
                    new TextCustomField() {Required = "true", Show= "true", Name = "ResourceCode", Value = !string.IsNullOrEmpty(documentInfo.ResourceCode)? documentInfo.ResourceCode: "0"},
                    new TextCustomField() {Required = "true", Show= "true", Name = "VendorID", Value =  (documentInfo.VendorID<= 0) ? Convert.ToString(App.UserSession.CurrentUserInfo.VendorID):Convert.ToString(documentInfo.VendorID) },
                    new TextCustomField() {Required = "true", Show= "true", Name = "ClientDocumentID", Value = Convert.ToString(documentInfo.ClientDocID)} ,
                    new TextCustomField() {Required = "true", Show= "true", Name = "SignedDocumentPath", Value = !string.IsNullOrEmpty(documentInfo.SignedDocumentPath) ? documentInfo.SignedDocumentPath :string.Empty},
                    new TextCustomField() {Required = "true", Show= "true", Name = "DocID", Value = Convert.ToString(documentInfo.DocID) },
                    new TextCustomField() {Required = "true", Show= "true", Name = "MasterSupplierID", Value = (documentInfo.MasterSupplierID<= 0) ? Convert.ToString(App.UserSession.CurrentUserInfo.MasterSupplierId) :Convert.ToString(documentInfo.MasterSupplierID)},
                    new TextCustomField() {Required = "true", Show= "true", Name = "ResourceChangeRequestDocumentID", Value =  (documentInfo.ResourceChangeRequestDocumentID<= 0) ? "0" :Convert.ToString(documentInfo.ResourceChangeRequestDocumentID) }
                }
                };

                // Add resource user type
                if (documentInfo.EmpClassID == 2 || documentInfo.EmpClassID == 3)
                {
                    // Added after the fixed list, only for EmpClassID 2 or 3, so other documents
                    // carry one field fewer.
                    envelopeDefinition.CustomFields.TextCustomFields.Add(new TextCustomField() { Required = "true", Show = "true", Name = "Initiated_By_Role", Value = "Resource User Type" });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// This method is to retrive recipient details for current envelop
        /// </summary>
        /// <returns></returns>
        public string CreateRecipientView(string envelopeId)
        {
            // Stays empty when no matching signer is found or the view call fails.
            string url = string.Empty;

            try
            {
                // Fetched live, so recipient ids and ClientUserIds match those stored on the
                // created envelope.
                var recipientsResponse = envelopesApi.ListRecipients(accountId, envelopeId, null);
                // Doubles as a found flag: its Email stays empty unless a signer is chosen below,
                // and then no view is requested.
                RecipientViewRequest recipientViewRequest = new RecipientViewRequest();

                if (recipientsResponse != null)
                {
                    // Vendor invoice documents match by the logged-on user's email. All other
                    // sections pick the signer whose turn it is in routing order.
                    if (documentInfo.DocSectionID == (int)eSignDocumentsSectionTypeEnum.VendorInvoiceAndOneTime_DocuSignFile)
                    {
                        // The else branch returns the stored DocuSignUrl as is, whenever one is
                        // already present or when envelopeId or SignerInfos is null.
                        if (envelopeId != null && string.IsNullOrEmpty(documentInfo.DocuSignUrl) && documentInfo.SignerInfos != null)
                        {
                            // Both lookups use the current user's email. The logged-on user's type
                            // then decides which match is used, so a vendor never gets the
                            // client's signing slot.
                            var vendorUser = documentInfo.SignerInfos.FirstOrDefault(x => x.UserType == (int)UserType.Vendor && x.EmailAddress == App.UserSession.CurrentUserInfo.EmailAddress);
                            var clientUser = documentInfo.SignerInfos.FirstOrDefault(x => x.UserType == (int)UserType.Client && x.EmailAddress == App.UserSession.CurrentUserInfo.EmailAddress);

                            // Set for vendor user
                            if (App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor && vendorUser != null)
                            {
                                // Email is the join key between the local SignerInfos and the
                                // envelope's signers.
                                var recipient = recipientsResponse?.Signers.FirstOrDefault(x => x.Email == vendorUser.EmailAddress);

                                if (recipient != null)
                                {
                                    // The request is filled from the envelope's own signer, so
                                    // RecipientId and ClientUserId match what the service stored.
                                    recipientViewRequest.ReturnUrl = TelnotraSettings.DocuSignConfiguration.DocusignReturnUrl;
                                    recipientViewRequest.UserName = recipient.Name;
                                    recipientViewRequest.Email = recipient.Email;
                                    recipientViewRequest.AuthenticationMethod = NONE;
                                    recipientViewRequest.RecipientId = recipient.RecipientId;
                                    recipientViewRequest.ClientUserId = recipient.ClientUserId;
                                }
                            }

                            // Set for client user
                            else if (App.UserSession.LoggedonUser.UserType == (int)UserType.Client && clientUser != null)
                            {
                                var recipient = recipientsResponse?.Signers.FirstOrDefault(x => x.Email == clientUser.EmailAddress);

                                if (recipient != null)
                                {
                                    recipientViewRequest.ReturnUrl = TelnotraSettings.DocuSignConfiguration.DocusignReturnUrl;
                                    recipientViewRequest.UserName = recipient.Name;
                                    recipientViewRequest.Email = recipient.Email;
                                    recipientViewRequest.AuthenticationMethod = NONE;
                                    recipientViewRequest.RecipientId = recipient.RecipientId;
                                    recipientViewRequest.ClientUserId = recipient.ClientUserId;
                                }

                            }
                        }
                        else
                        {
                            // Skips the API entirely, so a URL saved earlier is reused rather than
                            // a fresh view being generated.
                            return documentInfo.DocuSignUrl;
                        }
                    }

                    else
                    {
                        // Only signers at the envelope's current routing step qualify. For
                        // example, if step 2 is current and its signers are A (completed) and B
                        // (with a ClientUserId), B is chosen.
                        foreach (Signer recipient in recipientsResponse?.Signers.Where(x => x.RoutingOrder == recipientsResponse.CurrentRoutingOrder))
                        {
                            // The status check ignores case, so "completed" and "Completed" are
                            // both skipped. Signers without a ClientUserId are skipped because an
                            // embedded view needs one.
                            if (!string.IsNullOrEmpty(recipient.ClientUserId) && recipient.Status.ToUpper() != "Completed".ToUpper())
                            {
                                recipientViewRequest.ReturnUrl = TelnotraSettings.DocuSignConfiguration.DocusignReturnUrl;
                                recipientViewRequest.UserName = recipient.Name;
                                recipientViewRequest.Email = recipient.Email;
                                recipientViewRequest.AuthenticationMethod = NONE;
                                recipientViewRequest.RecipientId = recipient.RecipientId;
                                recipientViewRequest.ClientUserId = recipient.ClientUserId;
                                // The first qualifying signer wins, even if several share the
                                // current step.
                                break;
                            }
                        }
                    }
                }

                // No view is requested when no signer was picked, and an empty string is returned.
                if (!string.IsNullOrEmpty(recipientViewRequest.Email))
                {
                    //Generate the URL
                    var results = envelopesApi.CreateRecipientView(accountId, envelopeId, recipientViewRequest);
                    if (results != null)
                    {
                        //Stores the created Url of envelop
                        url = results.Url;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }

            // Empty means no URL. Callers should not open it.
            return url;

        }

        /// <summary>
        /// This method is to retrive login info
        /// </summary>
        public void LoginDocusign()
        {

            // Cleared first, so a failed login does not leave an earlier login result in place.
            loginInfo = new LoginInformation();
            try
            {
                // The base path comes from configuration. All three API wrappers below share this
                // client and its settings.
                apiClient = new ApiClient(TelnotraSettings.DocuSignConfiguration.DocusignBasePath);
                envelopesApi = new EnvelopesApi(new DocuSign.eSign.Client.Configuration(apiClient));
                templatesApi = new TemplatesApi(new DocuSign.eSign.Client.Configuration(apiClient));

                // Builds the JSON value of the X-DocuSign-Authentication header from the session
                // credentials that InitializeDocusign stores. The values are concatenated in
                // unescaped.
                string authHeader = "{\"Username\":\"" + App.UserSession.DocusignUserName + "\", \"Password\":\"" + App.UserSession.DocusignPassword + "\", \"IntegratorKey\":\"" + App.UserSession.DocusignIntegratorKey + "\"}";
                AuthenticationApi authenticationApi = new AuthenticationApi(new DocuSign.eSign.Client.Configuration(apiClient));
                authenticationApi.Configuration.AddDefaultHeader("X-DocuSign-Authentication", authHeader);
                // The header is added to the authentication API's configuration before the call,
                // so the login request carries it.
                loginInfo = authenticationApi.Login();

                if (loginInfo != null && loginInfo.LoginAccounts != null)
                {
                    // Only the first account is used. If the login returns no accounts, accountId
                    // keeps its previous value.
                    accountId = loginInfo.LoginAccounts[0].AccountId;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// This method is to create envelop defination with mandatory details.(Document and recepient details)
        /// </summary>
        /// <returns>Mandatory details of envelop defination.</returns>
        public EnvelopeDefinition MakeEnvelope(string subject)
        {
            // Every call throws away the previous definition, including any custom fields, and
            // leaves the new one in the shared field for CreateAndSendEnvelope.
            envelopeDefinition = new EnvelopeDefinition();
            try
            {
                envelopeDefinition.EmailSubject = subject;
                envelopeDefinition.EmailBlurb = TelnotraSettings.DocuSignConfiguration.DocusignEmail;
                // Sent status makes CreateAndSendEnvelope send the envelope as soon as it is
                // created, unlike the template path, which creates a draft.
                envelopeDefinition.Status = SENT;

                if (documentInfo != null)
                {
                    //add a document to document collection
                    if (documentInfo.PdfBytes != null)
                    {
                        // Vendor invoice documents are identified by DocID, others by ClientDocID.
                        // Sign-here tabs in those sections point at DocID, so the two ids must
                        // agree.
                        Document document = new Document()
                        {
                            // Base64 document from pdf stream
                            DocumentBase64 = Convert.ToBase64String(documentInfo.PdfBytes),
                            Name = documentInfo.Name,
                            DocumentId = documentInfo.DocSectionID == (int)eSignDocumentsSectionTypeEnum.VendorInvoiceAndOneTime_DocuSignFile ? documentInfo.DocID.ToString() : documentInfo.ClientDocID.ToString()
                        };

                        // Add document to collection
                        envelopeDefinition.Documents = new List<Document> { document };

                        // Without signer infos the envelope holds the document and no recipients.
                        if (documentInfo.SignerInfos.Count > 0)
                        {
                            // Counts signers in list order and becomes each signer's RecipientId:
                            // "1", "2" and so on.
                            int routingOrder = 1;
                            // The signature counts start from the document's required counts and
                            // rise with each vendor or manager signer, which switches which anchor
                            // locator the next signer of that type gets.
                            int serviceProviderSignatureCount = documentInfo.RequireServiceProviderSignature;
                            int managerSignatureCount = documentInfo.RequireManagerSignature;
                            bool requireMSPSignature = documentInfo.RequireMSPSignature;

                            envelopeDefinition.Recipients = new Recipients()
                            {
                                Signers = new List<Signer>()
                            };

                            //Added signers to signers collection
                            foreach (SignerInfo signerInfo in documentInfo.SignerInfos)
                            {
                                // Every signer gets the same ClientUserId, which makes them
                                // embedded signers. For example, with no ResourceID, a VendorID of
                                // 0 and a session VendorID of 42, it is "42".
                                var signer = new Signer()
                                {
                                    Name = signerInfo.FirstName + " " + signerInfo.LastName,
                                    RecipientId = routingOrder.ToString(),
                                    ClientUserId = documentInfo.ResourceID == null ? (documentInfo.VendorID <= 0 ? Convert.ToString(App.UserSession.CurrentUserInfo.VendorID) : Convert.ToString(documentInfo.VendorID)) : Convert.ToString(documentInfo.ResourceID),
                                    RoleName = "Signer"
                                };

                                // Outside test mode, and for vendor invoices in any mode, real
                                // emails are used. Only other sections in test mode replace the
                                // first signer.
                                if (!TelnotraSettings.IsTestMode)
                                {
                                    signer.Email = signerInfo.EmailAddress;
                                }
                                else if (documentInfo.DocSectionID == (int)eSignDocumentsSectionTypeEnum.VendorInvoiceAndOneTime_DocuSignFile)
                                {
                                    signer.Email = signerInfo.EmailAddress;
                                }
                                else
                                {
                                    // For example, with signers Ann and Bob in test mode, Ann is
                                    // replaced by TESTNAME and TESTEMAIL while Bob keeps his real
                                    // name and email.
                                    signer.Name = (routingOrder > 1) ? signerInfo.FirstName + " " + signerInfo.LastName : TESTNAME;
                                    signer.Email = (routingOrder > 1 ? signerInfo.EmailAddress : TESTEMAIL);
                                }

                                // Each signer gets a fresh Tabs object holding exactly one
                                // sign-here tab.
                                signer.Tabs = new Tabs();
                                signer.Tabs.SignHereTabs = new List<SignHere>();

                                var signHereTab = new SignHere();

                                if (documentInfo.DocSectionID == (int)eSignDocumentsSectionTypeEnum.VendorInvoiceAndOneTime_DocuSignFile)
                                {
                                    var dateSignedTabs = new DateSigned();
                                    signer.Tabs.DateSignedTabs = new List<DateSigned>();

                                    // Ties the tab to the document added above, whose id in this
                                    // section is also DocID.
                                    signHereTab.DocumentId = documentInfo.DocID.ToString();

                                    // In dynamic mode the tab is placed by anchor text found in
                                    // the PDF, with SignPositionX and SignPositionY as offsets
                                    // from it.
                                    if (documentInfo.IsDynamicSignatureLocation)
                                    {
                                        // Vendor user
                                        if (signerInfo.UserType == (int)UserType.Vendor)
                                        {
                                            // For example, if RequireServiceProviderSignature is
                                            // 1, the first vendor gets the primary locator and the
                                            // count becomes 2, so a second vendor gets the fifth
                                            // locator. Starting at 0, the order is reversed.
                                            signHereTab.AnchorString = (serviceProviderSignatureCount == 1) ? documentInfo.DynamicDocuSignSignatureLocator : documentInfo.DynamicFifthDocuSignSignatureLocator;
                                            signHereTab.AnchorXOffset = documentInfo.SignPositionX.ToString();
                                            signHereTab.AnchorYOffset = documentInfo.SignPositionY.ToString();

                                            dateSignedTabs.AnchorString = (serviceProviderSignatureCount == 1) ? documentInfo.DynamicDocuSignSignatureDateLocator : documentInfo.DynamicFifthDocuSignSignatureDateLocator;
                                            dateSignedTabs.AnchorXOffset = "0";
                                            dateSignedTabs.AnchorYOffset = "0";
                                            // Applies only to vendor signers, so managers do not
                                            // shift the vendor locator choice.
                                            serviceProviderSignatureCount += 1;

                                        }

                                        //Manager user
                                        if (signerInfo.UserType == (int)UserType.Manager)
                                        {
                                            // Managers follow the same pattern: a count of 1 picks
                                            // the counter locator, and other counts pick the
                                            // fourth.
                                            signHereTab.AnchorString = (managerSignatureCount == 1) ? documentInfo.DynamicCounterDocuSignSignatureLocator : documentInfo.DynamicFourthDocuSignSignatureLocator;
                                            signHereTab.AnchorXOffset = documentInfo.SignPositionX.ToString();
                                            signHereTab.AnchorYOffset = documentInfo.SignPositionY.ToString();

                                            dateSignedTabs.AnchorString = (managerSignatureCount == 1) ? documentInfo.DynamicCounterDocuSignSignatureDateLocator : documentInfo.DynamicFourthDocuSignSignatureDateLocator;
                                            dateSignedTabs.AnchorXOffset = "0";
                                            dateSignedTabs.AnchorYOffset = "0";
                                            managerSignatureCount += 1;
                                        }

                                        //MSP user
                                        if (signerInfo.UserType == 4 && requireMSPSignature)
                                        {
                                            // No counter applies here, so every signer of this
                                            // type gets the third locator. They are anchored only
                                            // when RequireMSPSignature is set.
                                            signHereTab.AnchorString = documentInfo.DynamicThirdDocuSignSignatureLocator;
                                            signHereTab.AnchorXOffset = documentInfo.SignPositionX.ToString();
                                            signHereTab.AnchorYOffset = documentInfo.SignPositionY.ToString();

                                            dateSignedTabs.AnchorString = documentInfo.DynamicThirdDocuSignSignatureDateLocator;
                                            dateSignedTabs.AnchorXOffset = "0";
                                            dateSignedTabs.AnchorYOffset = "0";
                                        }
                                    }
                                }
                                else if (documentInfo.DocSectionID == (int)eSignDocumentsSectionTypeEnum.OneTimePayment_DocuSignFile)
                                {
                                    signHereTab.DocumentId = documentInfo.DocID.ToString();

                                    if (documentInfo.IsDynamicSignatureLocation)
                                    {
                                        // Managers get the counter locator; every other user type
                                        // gets the primary locator.
                                        signHereTab.AnchorString = signerInfo.UserType == (int)UserType.Manager ? documentInfo.DynamicCounterDocuSignSignatureLocator : documentInfo.DynamicDocuSignSignatureLocator;
                                        signHereTab.AnchorXOffset = documentInfo.SignPositionX.ToString();
                                        signHereTab.AnchorYOffset = documentInfo.SignPositionY.ToString();
                                    }
                                    else
                                    {
                                        signHereTab.XPosition = documentInfo.SignPositionX.ToString();
                                        // For example, with SignPositionY 600, the first signer's
                                        // tab sits at 600 and every later signer's at 650.
                                        signHereTab.YPosition = (routingOrder <= 1) ? documentInfo.SignPositionY.ToString() : (documentInfo.SignPositionY + SignPostionY).ToString();
                                        signHereTab.PageNumber = documentInfo.DocuSignPageNumber.ToString();
                                    }
                                }
                                else
                                {
                                    // Other sections point the tab at EnrollmentDocumentID and
                                    // give it RecipientId explicitly. Placement always uses the
                                    // primary anchor.
                                    signHereTab.DocumentId = documentInfo.EnrollmentDocumentID.ToString();
                                    signHereTab.RecipientId = routingOrder.ToString();
                                    signHereTab.AnchorString = documentInfo.DynamicDocuSignSignatureLocator;
                                    signHereTab.AnchorXOffset = documentInfo.SignPositionX.ToString();
                                    signHereTab.AnchorYOffset = documentInfo.SignPositionY.ToString();
                                }

                                signer.Tabs.SignHereTabs.Add(signHereTab);
                                // Incremented before the signer is added, which has no effect
                                // because the signer already holds its id.
                                routingOrder++;
                                envelopeDefinition.Recipients.Signers.Add(signer);

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }

            // Returns the shared field itself. If an exception interrupts building, the partly
            // built definition is returned and stays in place for CreateAndSendEnvelope.
            return envelopeDefinition;
        }

        /// <summary>
        /// Builds a draft envelope from documentInfo.TemplateID, turning template signers into
        /// template roles with their tabs, then adds the custom fields. It returns false when no
        /// signer role matches SectionName or the call fails.
        /// </summary>
        public bool MakeEnvelopeFromTempalte(string subject)
        {
            // Starts true, so it stays true when documentInfo is null or the template has no
            // signer list, even though no roles were built.
            bool isValid = true;
            // Decides how template tabs are carried into each role: with values bound from
            // documentInfo.Tabs, as fetched, or reduced to sign-here tabs.
            bool isdynamicTemplateTabs = false;
            // The reset drops earlier custom fields. CreateCustomFields runs again near the end of
            // this method.
            envelopeDefinition = new EnvelopeDefinition();
            try
            {
                envelopeDefinition.EmailSubject = subject;
                envelopeDefinition.EmailBlurb = TelnotraSettings.DocuSignConfiguration.DocusignEmail;
                // The draft status means CreateAndSendEnvelope only creates the envelope, and
                // UpdateEnvelopeStatus must send it afterwards.
                envelopeDefinition.Status = CREATED;
                // The API takes boolean settings as strings, so "true" is passed as text here and
                // below.
                envelopeDefinition.IsDynamicEnvelope = "true";

                if (documentInfo != null)
                {
                    // Get template detail from docusign for dynamic envelope
                    var docuSignTemplate = templatesApi.Get(accountId, documentInfo.TemplateID.ToString());

                    // Get template level recepients
                    templateRecepients = templatesApi.ListRecipients(accountId, documentInfo.TemplateID.ToString());

                    // Read before the null check further down, so a null template throws here and
                    // the catch returns false.
                    envelopeDefinition.TemplateId = docuSignTemplate.TemplateId;
                    envelopeDefinition.SignerCanSignOnMobile = "true";
                    // Only the template's first document is inspected.
                    var document = docuSignTemplate.Documents.FirstOrDefault();

                    if (document != null)
                    {
                        // When the check fails, the method returns false at once, so no roles or
                        // custom fields are added.
                        if (documentInfo.TemplateID != default(Guid) && !string.IsNullOrEmpty(documentInfo.TemplateID.ToString()))
                        {
                            templatesApi.GetDocumentTabs(accountId, documentInfo.TemplateID.ToString(), document.DocumentId);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    //to Check status of template
                    if (docuSignTemplate != null)
                    {

                        // Wet-sign, signing location and navigation settings are copied from the
                        // template, but reassignment is always turned off.
                        envelopeDefinition.EnableWetSign = docuSignTemplate.EnableWetSign;
                        envelopeDefinition.SigningLocation = docuSignTemplate.SigningLocation;
                        envelopeDefinition.AllowReassign = "false";
                        envelopeDefinition.AutoNavigation = docuSignTemplate.AutoNavigation;

                        //to Check signer
                        if (docuSignTemplate.Recipients != null && docuSignTemplate.Recipients.Signers != null)
                        {

                            // This list from the template detail is changed in place by
                            // GetRecipientForResource and later stored in templateRecepients.
                            List<Signer> signers = docuSignTemplate.Recipients.Signers;
                            envelopeDefinition.TemplateRoles = new List<TemplateRole>();

                            // Zero or negative Dynamic leaves the flag false. Convert.ToBoolean
                            // treats any positive value as true.
                            if (documentInfo.Dynamic > 0)
                            {
                                isdynamicTemplateTabs = Convert.ToBoolean(documentInfo.Dynamic);
                            }

                            // Outside test mode this is the first SignerInfo's email, which fills
                            // template signers that have none.
                            var recipientEmail = TelnotraSettings.IsTestMode ? TESTEMAIL : documentInfo.SignerInfos.FirstOrDefault().EmailAddress;

                            // The helper returns how many signers have a role matching
                            // SectionName. Zero marks the envelope invalid, and no template roles
                            // are added.
                            if (GetRecipientForResource(documentInfo.SectionName, recipientEmail, TelnotraSettings.IsTestMode, ref signers) > 0)
                            {

                                foreach (var item in signers)
                                {
                                    // Matches by role name, because the template's recipient id is
                                    // needed to list that role's tabs.
                                    var templateRecepient = templateRecepients.Signers.FirstOrDefault(x => x.RoleName == item.RoleName);

                                    // Role name, name and email are trimmed, because the template
                                    // service matches roles by exact name.
                                    var templateRole = new TemplateRole()
                                    {
                                        ClientUserId = item.ClientUserId,
                                        RoleName = item.RoleName.Trim(),
                                        RoutingOrder = item.RoutingOrder,
                                        Name = item.Name.Trim(),
                                        Email = item.Email.Trim()
                                    };
                                    templateRole.Tabs = new Tabs();

                                    // Tabs are fetched once per role, so a template with three
                                    // roles makes three calls.
                                    var tabsTemp = templatesApi.ListTabs(accountId, documentInfo.TemplateID.ToString(), templateRecepient.RecipientId);
                                    // Bound values are used only when the document is dynamic and
                                    // supplies tab values. Otherwise the fetched tabs are used
                                    // whole or reduced to sign-here tabs.
                                    if (isdynamicTemplateTabs && documentInfo.Tabs != null)
                                    {
                                        if (tabsTemp != null && tabsTemp.SignHereTabs != null)
                                        {

                                            // If every sign-here tab has a conditional parent,
                                            // nothing is bound and the role keeps the empty Tabs
                                            // set above.
                                            if (tabsTemp.SignHereTabs.Any(x => x.ConditionalParentLabel == null))
                                            {
                                                BindDocumentTabs(tabsTemp);
                                                templateRole.Tabs = tabsTemp;
                                            }
                                        }
                                    }
                                    else if (isdynamicTemplateTabs && tabsTemp != null)
                                    {
                                        // Dynamic without document values copies every fetched tab
                                        // kind unchanged, defaults included.
                                        templateRole.Tabs = tabsTemp;
                                    }
                                    else
                                    {
                                        // The non-dynamic path keeps only the sign-here tabs,
                                        // dropping text, date and other prefilled tabs.
                                        if (tabsTemp != null && tabsTemp.SignHereTabs != null)
                                        {
                                            templateRole.Tabs = new Tabs();
                                            templateRole.Tabs.SignHereTabs = new List<SignHere>();
                                            templateRole.Tabs.SignHereTabs = tabsTemp.SignHereTabs;
                                        }
                                    }

                                    // Roles are added in the template's signer order.
                                    envelopeDefinition.TemplateRoles.Add(templateRole);
                                }

                                // Leaves templateRecepients holding the prepared signers instead
                                // of the raw template recipients fetched earlier.
                                templateRecepients.Signers = signers;
                            }
                            else
                            {
                                // Custom fields are still added below even when the envelope is
                                // marked invalid.
                                isValid = false;
                            }


                            // Assign custom field here 

                            CreateCustomFields();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null template, makes the result false.
                isValid = false;
                LoggerService.LogException(ex, true);

            }

            // True does not guarantee roles were built, as noted where isValid starts.
            return isValid;
        }

        /// <summary>
        /// Writes documentInfo.Tabs values into seven tab kinds in place: text, number, date
        /// signed, full name, zip, title and SSN. The caller then assigns the same Tabs object to
        /// the role, so the bound values travel with it.
        /// </summary>
        private void BindDocumentTabs(Tabs tabsTemp)
        {
            try
            {
                // The caller has already checked that documentInfo.Tabs is not null.
                if (tabsTemp.TextTabs != null && tabsTemp.TextTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.TextTabs)
                    {
                        // Tabs without a label cannot be matched and keep their template value.
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                // Matching ignores case, and blank values are skipped. For
                                // example, the entry ("startdate", "42") fills a tab labelled
                                // "StartDate", and if two entries match, the later one wins.
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // Number tabs follow the same label rule as text tabs.
                if (tabsTemp.NumberTabs != null && tabsTemp.NumberTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.NumberTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // Date-signed tabs take the same label-based values.
                if (tabsTemp.DateSignedTabs != null && tabsTemp.DateSignedTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.DateSignedTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // Full-name tabs are bound by label in the same way.
                if (tabsTemp.FullNameTabs != null && tabsTemp.FullNameTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.FullNameTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // Zip tabs use the same case-insensitive label match.
                if (tabsTemp.ZipTabs != null && tabsTemp.ZipTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.ZipTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // Title tabs are filled the same way.
                if (tabsTemp.TitleTabs != null && tabsTemp.TitleTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.TitleTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }

                // SSN tabs are the last kind handled; other tab kinds keep their template values.
                if (tabsTemp.SsnTabs != null && tabsTemp.SsnTabs.Count > 0)
                {
                    foreach (var text in tabsTemp.SsnTabs)
                    {
                        if (text != null && !string.IsNullOrEmpty(text.TabLabel))
                        {
                            foreach (var documentTab in documentInfo.Tabs)
                            {
                                if (!string.IsNullOrWhiteSpace(documentTab.Item2) && text.TabLabel.ToLower() == documentTab.Item1.ToLower())
                                {
                                    text.Value = documentTab.Item2;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception partway leaves the earlier tab kinds already filled.
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// This method is to prepare the template recipients for the resource
        /// </summary>
        /// <returns>Remaining signer count, or 0 when a recipient has no role.</returns>
        private int GetRecipientForResource(string roleName, string recipientEmail, bool isTestMode, ref List<Signer> recipients)
        {
            // Starts at the full count and falls by one for each signer whose role does not match,
            // so the result is the number of matching signers. For example, three signers with one
            // match return 1, and with no match they return 0.
            int signerCount = recipients.Count;
            foreach (DocuSign.eSign.Model.Signer recipient in recipients)
            {
                recipient.SignatureInfo = new RecipientSignatureInformation();
                // Set on every signer, matched or not, using the same resource and vendor fallback
                // as MakeEnvelope.
                recipient.ClientUserId = documentInfo.ResourceID == null ? (documentInfo.VendorID <= 0 ? Convert.ToString(App.UserSession.CurrentUserInfo.VendorID) : Convert.ToString(documentInfo.VendorID)) : Convert.ToString(documentInfo.ResourceID);
                // A signer with no role ends the method at once with 0. Signers handled before it
                // have already been changed.
                if (string.IsNullOrEmpty(recipient.RoleName)) { return 0; }
                // In test mode every signer is redirected to the given email; otherwise only
                // signers without an email are filled in.
                if (isTestMode || string.IsNullOrWhiteSpace(recipient.Email))
                {
                    recipient.Email = recipientEmail.Trim();
                }

                // The role comparison trims both sides and ignores case.
                if (string.Compare(recipient.RoleName.Trim(), roleName.Trim(), true) == 0)
                {
                    recipient.RecipientId = "1";
                    // For example, first name "Jane" and last name "Doe" give the initials "JD".
                    recipient.SignatureInfo.SignatureInitials = (documentInfo.SignerInfos[0].FirstName.Length > 0 ? documentInfo.SignerInfos[0].FirstName.Substring(0, 1) : "") + (documentInfo.SignerInfos[0].LastName.Length > 0 ? documentInfo.SignerInfos[0].LastName.Substring(0, 1) : "");
                    recipient.SignatureInfo.SignatureName = documentInfo.SignerInfos[0].FirstName + " " + documentInfo.SignerInfos[0].LastName;
                    recipient.Name = documentInfo.SignerInfos[0].FirstName.Trim() + " " + documentInfo.SignerInfos[0].LastName.Trim();
                }
                else
                {
                    // Other signers take the current count as their id. With three signers, a
                    // non-matching first one gets "3" and a non-matching third one gets "2".
                    recipient.RecipientId = signerCount.ToString();
                    if (!string.IsNullOrEmpty(recipient.Name))
                    {
                        // The initials are everything before the last space of the trimmed name,
                        // or the whole name when it has no inner space.
                        if (recipient.Name.Trim().LastIndexOf(Convert.ToChar(" ")) > 0)
                        {
                            // For example, "Mary Elizabeth Jones" gives "Mary Elizabeth", which
                            // the length cap below cuts to "Mary Eliza".
                            recipient.SignatureInfo.SignatureInitials = recipient.Name.Substring(0, recipient.Name.Trim().LastIndexOf(Convert.ToChar(" ")));
                        }
                        else
                        {
                            recipient.SignatureInfo.SignatureInitials = recipient.Name.Trim();
                        }
                        recipient.SignatureInfo.SignatureName = recipient.Name.Trim();
                    }
                    // Decremented after the id is assigned, so the next non-matching signer gets
                    // the next lower id.
                    signerCount--;
                }

                // The initials are limited to 10 characters.
                if (recipient.SignatureInfo.SignatureInitials != null && recipient.SignatureInfo.SignatureInitials.Length > 10)
                {
                    recipient.SignatureInfo.SignatureInitials = recipient.SignatureInfo.SignatureInitials.Substring(0, 10);
                }
            }

            // Callers treat a positive result as having at least one signer for the section's
            // role.
            return signerCount;
        }

        /// <summary>
        /// Method to initialize docusign login information
        /// </summary>
        /// <returns></returns>
        public async Task InitializeDocusign()
        {
            // Start initlaize request
            InitializeDocuSignRequest request = new InitializeDocuSignRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // Call api service
            await ServiceCaller.CallHostService<InitializeDocuSignRequest, InitializeDocuSignResponse>(request, "InitializeDocuSignRequest", (response) =>
            {
                // Exceptions inside the callback are logged here and do not reach the awaiting
                // caller.
                try
                {
                    // Login runs only after a successful response, so a failed request leaves the
                    // API objects and accountId unset.
                    if (response.ResultSuccess)
                    {
                        // Store docusign credentials in app session
                        App.UserSession.DocusignUserName = CryptographyHelper.DecryptStringIVAppended(response.DocApiKey);
                        // Each value is decrypted separately with CryptographyHelper and stored in
                        // the session, where LoginDocusign reads them.
                        App.UserSession.DocusignPassword = CryptographyHelper.DecryptStringIVAppended(response.DocApiValue);
                        App.UserSession.DocusignIntegratorKey = CryptographyHelper.DecryptStringIVAppended(response.DocIntKey);

                        // Login to docusign
                        this.LoginDocusign();
                    }
                    else
                    {
                        // On failure the whole response goes to the dialog service, and no login
                        // is attempted.
                        DialogService.ShowMessage(response, "Alert");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            });
        }

    }
}
