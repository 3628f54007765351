/*
 * Drives the resource acknowledgement screen. On construction it asks the host service for the
 * signed-in user's pending acknowledgement, shows its client name and message as an HTML document,
 * and holds an answer that defaults to accept. ActionCommand switches that answer between accept
 * and decline. ContinueCommand sends it, first asking for confirmation when the answer is a
 * decline. Each successful save returns the next pending message, which replaces the shown one,
 * until none is pending and the dashboard opens. The load handler, the save handler and the action
 * command all rebuild the shared request field from the latest response, and DownloadCommand
 * fetches the acknowledgement as a file and opens it in an attachment page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Views;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using CalbeNex.Models.Authentication;
using CalbeNex.Views.Common;

using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Resource Ack View Model
    /// </summary>
    public class ResourceAcknowledgementPageViewModel : BaseLoginViewModel
    {
        #region Private constants

        /// <summary>
        /// Prefix of every downloaded acknowledgement file name; the download builds each name as
        /// this prefix, then the current date and time text, then an extension derived from the
        /// MIME type.
        /// </summary>
        const string RESOURCEACK = "ResourceAck_";

        #endregion

        #region Instance variable declaration 

        /// <summary>
        /// Last response taken from the load or save call. Continue reads its decline text, and
        /// ActionCommand copies its message into a fresh request.
        /// </summary>
        private ResourceAcknowledgementResponse resourceAcknowledgementResponse;
        /// <summary>
        /// Answer that Continue sends. Its message's Acknowledged flag is true for accept and false
        /// for decline, and the field stays null until a load returns a pending acknowledgement or
        /// ActionCommand runs.
        /// </summary>
        private SaveResourceAcknowledgementAcceptanceRequest saveResourceAcknowledgementAcceptanceRequest;
        /// <summary>
        /// ActionCommand parameter value that means decline; any other integer counts as accept.
        /// </summary>
        private int Decline = 1;
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResourceAcknowledgementPageViewModel()
        {
            try
            {
                // The host call is started without being awaited, so the constructor can return
                // before the response callback fills ClientName and Message.
                LoadResourceAcknowledgement();
                // On tablets the base container fills the height and drops its margin.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    TabletBaseStackLayoutContainerVerticalOptions = LayoutOptions.Fill;
                    TabletBaseStackLayoutContainerMargin = new Thickness(0);
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }

        }

        #endregion

        #region Instance variable Initiatlization

        private string _fileName;
        private string _url;
        private string _clientName;
        private string _message;
        private IAsyncCommand _continueCommand;
        private IAsyncCommand _downloadCommand;
        private Command<int> _actionCommand;
        private ICommand _goBackCommand;

        #endregion Instance variable Initiatlization

        #region Public Properties

        /// <summary>
        /// Filename
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, value); }
        }

        /// <summary>
        /// URL
        /// </summary>
        public string URL
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        /// <summary>
        /// ClientName
        /// </summary>
        public string ClientName
        {
            get { return _clientName; }
            set { SetProperty(ref _clientName, value); }
        }

        /// <summary>
        /// Message
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        /// <summary>
        /// Continue Command
        /// </summary>
        public IAsyncCommand ContinueCommand
        {
            get
            {
                // Created once, on first read. A decline asks for confirmation, showing the
                // message's decline text plus a question; an accept saves at once. With no request
                // or no message, running the command does nothing.
                return _continueCommand ??
                    (_continueCommand = new AsyncCommand(async () =>
                    {
                        if (saveResourceAcknowledgementAcceptanceRequest != null && saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage != null)
                        {
                            if (!saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage.Acknowledged)
                            {
                                // Confirm
                                await DialogService.ConfirmDailog(resourceAcknowledgementResponse.ResourceAcknowledgementMessage.DeclineText + "\n\n" + CultureUtility.GetResxNameByValue("sure_you_want_to_Decline_que"), CultureUtility.GetResxNameByValue("Please_Confirm"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), (response) =>
                                {
                                    // Only a confirmed decline is saved. Cancel leaves the answer
                                    // set to decline, so the user can change it through
                                    // ActionCommand and continue again.
                                    if (response)
                                    {
                                        SaveResourceAcknowldegment();
                                    }
                                });
                            }
                            else
                            {
                                SaveResourceAcknowldegment();
                            }
                        }
                    },
                 _ =>
                 {
                     // Each command here reports itself unavailable while IsBusy is set, which
                     // covers the time a host call is in progress.
                     return !IsBusy;
                 }));
            }

            set { _continueCommand = value; }
        }

        /// <summary>
        /// Download Command
        /// </summary>
        public IAsyncCommand DownloadCommand
        {
            get
            {
                // Created once, on first read; it awaits the download method, which handles its
                // own errors.
                return _downloadCommand ??
                    (_downloadCommand = new AsyncCommand(async () => { await ResourceAcknowledgementDownloadMethod(); },
                 _ =>
                 {
                     return !IsBusy;
                 }));
            }

            set { _downloadCommand = value; }
        }

        /// <summary>
        /// ActionCommand
        /// </summary>
        public Command<int> ActionCommand
        {
            // Each run builds a new request for the current message. Parameter 1 marks it
            // declined, so 1 sends Acknowledged false while 0 or 2 send true.
            get { return _actionCommand ?? (_actionCommand = new Command<int>((item) =>
            {
                try
                {
                    saveResourceAcknowledgementAcceptanceRequest = new SaveResourceAcknowledgementAcceptanceRequest();
                    saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage = resourceAcknowledgementResponse.ResourceAcknowledgementMessage;
                    // A pending answer that came with no message leaves nothing to mark.
                    if (saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage == null)
                        return;
                    if (item == Decline)
                        saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage.Acknowledged = false;
                    else
                        saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage.Acknowledged = true;
                }
                catch (Exception ex) { LoggerService.LogException(ex); }


            })); }
            set { _actionCommand = value; }
        }


        /// <summary>
        /// GoBackCommand
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                // Replaces the main page with a new acknowledgement page bound to this same view
                // model, so the loaded message, the chosen answer and the file name are kept.
                return _goBackCommand ??
                    (_goBackCommand = new Command(obj =>
                    {
                        Application.Current.MainPage = new ResourceAcknowledgementPage { BindingContext = this };
                    },
                 _ =>
                 {
                     return !IsBusy;
                 }));
            }

            set { _goBackCommand = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Resource Acknowledgement Download Method
        /// </summary>
        private async Task ResourceAcknowledgementDownloadMethod()
        {
            try
            {
                // The request names only the signed-in user.
                var request = new DownloadResourceAcknowledgementRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                await ServiceCaller.CallHostService<DownloadResourceAcknowledgementRequest, DownloadAttachmentResponse>(request, HostServices.RESOURCE_ACKNOWLDGEMENT_DOWNLOAD_REQUEST, (response) =>
                {
                    try
                    {
                        FileHelper file = new FileHelper();
                        // Busy is raised only for a successful response, and the finally block
                        // clears it for every response.
                        if (response.ResultSuccess)
                        {
                            IsBusy = true;
                            // The extension is looked up from the lowercased MIME type, so
                            // upper-case and lower-case forms of the same type map alike.
                            string fileExtension = FileNameExtension.GetFileNameExtension(response.MimeType.ToLower());
                            // The date text comes from DateTime.ToString under the current culture
                            // and can contain slashes, spaces or colons; the validator step below
                            // turns this raw name into the one actually used.
                            string _filename = RESOURCEACK + DateTime.Now.ToString() + fileExtension;
                            FileName = FileNameValidator.GetValidFileName(_filename);
                            URL = FileName;

                            // Write Response 
                            if (file.WriteText(FileName, response.FileContent, response.MimeType))
                            {
                                Application.Current.MainPage = new AttachmentHelper
                                {
                                    BindingContext = this,
                                    Title = CultureUtility.GetResxNameByValue("Attachment")
                                };
                            }
                        }
                        else
                        {
                            // A failed response shows the host's message and leaves the page as it
                            // is.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Load Resource Acknowledgement
        /// </summary>
        void LoadResourceAcknowledgement()
        {
            try
            {
                ResourceAcknowledgementRequest request = new ResourceAcknowledgementRequest();
                request.LoggedonUser = App.UserSession.LoggedonUser;
                // On success the response is kept and its pending flag is copied into the session
                // user info, so the session matches the latest host answer.
                ServiceCaller.CallHostService<ResourceAcknowledgementRequest, ResourceAcknowledgementResponse>(request, HostServices.RESOURCE_ACKNOWLDGEMENT_REQUEST, (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            resourceAcknowledgementResponse = r;
                            App.UserSession.CurrentUserInfo.IsResourceAcknowledgementPending = r.IsResourceAcknowledgementPending;
                            if (r.IsResourceAcknowledgementPending)
                            {
                                // The default answer is accept: Acknowledged starts true, so
                                // Continue saves without a prompt unless ActionCommand has picked
                                // decline.
                                saveResourceAcknowledgementAcceptanceRequest = new SaveResourceAcknowledgementAcceptanceRequest();
                                saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage = resourceAcknowledgementResponse.ResourceAcknowledgementMessage;
                                // A pending response with no message fills no fields, and Continue
                                // then has nothing to save.
                                if (resourceAcknowledgementResponse.ResourceAcknowledgementMessage != null)
                                {
                                    saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage.Acknowledged = true;
                                    ClientName = resourceAcknowledgementResponse.ResourceAcknowledgementMessage.ClientName;
                                    Message = resourceAcknowledgementResponse.ResourceAcknowledgementMessage.Message;
                                    // Must run after Message is assigned, because it wraps the raw
                                    // text just set into a full HTML document.
                                    LoadHtmlContent();
                                }
                            }
                            else
                            {
                                // With nothing pending, the user goes straight on to the
                                // dashboard.
                                DashboardPage();
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Save Resource Acknowldegment
        /// </summary>
        void SaveResourceAcknowldegment()
        {
            try
            {
                // Nothing is sent until an answer has been built. The logged-on user is stamped
                // onto the request just before sending.
                if (saveResourceAcknowledgementAcceptanceRequest != null && saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage != null)
                {
                    saveResourceAcknowledgementAcceptanceRequest.LoggedonUser = App.UserSession.LoggedonUser;
                    ServiceCaller.CallHostService<SaveResourceAcknowledgementAcceptanceRequest, SaveResourceAcknowledgementAcceptanceResponse>(saveResourceAcknowledgementAcceptanceRequest, HostServices.SAVE_RESOURCE_ACKNOWLDGEMENT_ACCEPTANCE_REQUEST, (r) =>
                    {
                        try
                        {
                            if (r.ResultSuccess)
                            {
                                // A fresh response is assembled from the save result, with the
                                // next pending message in place of the one just answered, so
                                // Continue and ActionCommand then act on that next message.
                                resourceAcknowledgementResponse = new ResourceAcknowledgementResponse();
                                resourceAcknowledgementResponse.IsResourceAcknowledgementPending = r.IsResourceAcknowledgementPending;
                                resourceAcknowledgementResponse.ResourceAcknowledgementMessage = r.NextResourceAcknowledgementMessage;
                                App.UserSession.CurrentUserInfo.IsResourceAcknowledgementPending = r.IsResourceAcknowledgementPending;
                                // Same steps as the initial load: a new answer that defaults to
                                // accept and an HTML message for the next item, or the dashboard
                                // when none remain.
                                if (r.IsResourceAcknowledgementPending)
                                {
                                    saveResourceAcknowledgementAcceptanceRequest = new SaveResourceAcknowledgementAcceptanceRequest();
                                    saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage = resourceAcknowledgementResponse.ResourceAcknowledgementMessage;
                                    if (resourceAcknowledgementResponse.ResourceAcknowledgementMessage != null)
                                    {
                                        saveResourceAcknowledgementAcceptanceRequest.ResourceAcknowledgementMessage.Acknowledged = true;
                                        ClientName = resourceAcknowledgementResponse.ResourceAcknowledgementMessage.ClientName;
                                        Message = resourceAcknowledgementResponse.ResourceAcknowledgementMessage.Message;
                                        LoadHtmlContent();
                                    }
                                }
                                else
                                {
                                    DashboardPage();
                                }

                            }
                            else
                            {
                                DialogService.ShowMessage(r);
                            }
                        }
                        catch (Exception ex) { LoggerService.LogException(ex); }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Load HTML Content
        /// </summary>
        void LoadHtmlContent()
        {
            try
            {
                // Stays empty on platforms other than Android and iOS, which gives a head with no
                // style.
                string content = string.Empty;
                // Raw message text is read before Message is overwritten below. Running this twice
                // would wrap a document that is already wrapped.
                string message = Message;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Android and iOS get the same style block, setting paragraph and heading
                    // fonts and a 3D transform on every element except html.
                    content = @"
                               <style>
                               p {
                                   font-family: FontRegular;
                                   font-size: 15px;
                                   line-height: 18px;
                                   color: #444444;
                               }

                               h2 {
                                   font-family: FontMedium;
                                   font-size: 14px;
                                   color: #222222;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    content = @"
                               <style>
                               p {
                                   font-family: FontRegular;
                                   font-size: 15px;
                                   line-height: 18px;
                                   color: #444444;
                               }

                               h2 {
                                   font-family: FontMedium;
                                   font-size: 14px;
                                   color: #222222;
                               }
                               *:not(html) {
                                   -webkit-transform: translate3d(0, 0, 0);
                               }
                           </style>";
                }

                // Example: the message "<p>Hi</p>" on Android becomes a doctype, then a head
                // holding the style block, then a body holding "<p>Hi</p>".
                Message = "<!DOCTYPE html><html><head>" + content + "</head><body>" + message + "</body></html>";
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }
        #endregion
    }
}
