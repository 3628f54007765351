/*
 * Collects a name, initials and email from the page and sends them, together with the identifiers
 * of the document given to the constructor, as a reassignment request to the host service.
 * SubmitCommand runs SaveDocument, which validates the input with ValidateValue, marks the view
 * model busy and makes the service call; the response callback either refreshes the list page's
 * view model and navigates back, or shows the returned messages. IsBusy is the shared state: it
 * disables both commands and stops a second submit while a call is in flight.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace CalbeNex.ViewModels
{
    public class DocusignAssignToSomeOnePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Source of every identifier in the request; set once by the constructor and may be null.
        /// </summary>
        SOWDocumentModel sOWDocument;
        private string _name;
        private string _intialName;
        private string _email;
        private string _errorMessage;
        private bool _isVisibleErrorMessage;
        private ICommand _submitCommand;
        private ICommand _cancelCommand;

        /// <summary>
        /// The try keeps a failing resource lookup from escaping construction; the exception is
        /// only logged and the header may stay unset.
        /// </summary>
        public DocusignAssignToSomeOnePageViewModel(SOWDocumentModel sOWDocumentModel = null)
        {
            try
            {
                this.sOWDocument = sOWDocumentModel;
                this.IsFooterButtonsVisible = true;
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_ASSIGN_TO_SOMEONE_ELSE");
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                SetProperty(ref _name, value, nameof(Name));
            }
        }
        /// <summary>
        /// Sent as InitialName in the request; ValidateValue never checks it, so it may be null or
        /// empty.
        /// </summary>
        public string IntialName
        {
            get
            {
                return this._intialName;
            }
            set
            {
                SetProperty(ref _intialName, value, nameof(IntialName));
            }
        }

        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                SetProperty(ref _email, value, nameof(Email));
            }
        }
        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value, nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Cleared at the start of each submit and set only when the service reports a failure.
        /// </summary>
        public bool IsVisibleErrorMessage
        {
            get
            {
                return this._isVisibleErrorMessage;
            }
            set
            {
                SetProperty(ref _isVisibleErrorMessage, value, nameof(IsVisibleErrorMessage));
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards. Its CanExecute is !IsBusy, and
        /// SaveDocument also checks IsBusy before calling the service.
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new Command(obj =>
                {
                    try
                    {
                        SaveDocument();
                    }
                    catch (Exception ex)
                    {
                        // Clearing IsBusy here covers exceptions thrown before the response
                        // callback exists, which would otherwise leave both commands disabled.
                        LoggerService.LogException(ex);
                        IsBusy = false;
                    }
                }, _ => !IsBusy));
            }
            // Assigning null makes the next get build a fresh default command.
            set
            {
                _submitCommand = value;
            }
        }

        /// <summary>
        /// Same !IsBusy gate as SubmitCommand, so the user cannot leave the page while a request is
        /// pending; navigation errors are only logged.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new Command(obj =>
                {
                    try
                    {
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _cancelCommand = value;
            }
        }

        private void SaveDocument()
        {
            string errorMessage = string.Empty;
            this.IsVisibleErrorMessage = false;
            // Validation runs before the busy check, so invalid input shows its dialog even while
            // a request is pending.
            if (ValidateValue(ref errorMessage))
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // sOWDocument is dereferenced here, so a view model built with the default null
                // document throws on submit; SubmitCommand logs that exception and clears IsBusy.
                ServiceCaller.CallHostService<AssignToSomeoneElseSOWDocumentRequest, ResponseBase>(new AssignToSomeoneElseSOWDocumentRequest()
                {
                  LoggedonUser = App.UserSession.LoggedonUser,
                  AttachmentId = sOWDocument.AttachmentID,
                  EngagementChangeRequestId = sOWDocument.EngagementChangeRequestID,
                  EngagementId = sOWDocument.EngagementID,
                  EnvelopID = sOWDocument.EnvelopID.ToString(),
                  InitialName = IntialName,
                  ReqId = sOWDocument.ReqID,
                  ToEmail = Email,
                  UserName = Name
                }, "AssignToSomeoneElseSOWDocumentRequest", documentResponse =>
                {
                    try
                    {
                        // Every path through this callback ends in the finally block below.
                        if (documentResponse.ResultSuccess)
                        {
                            // When the lookup returns null, page.BindingContext throws into the
                            // catch below, and navigation back does not happen.
                            var page = AppNavigationService.GetCurrentPage("docusigndashlatelist");
                            var viewModel = page.BindingContext as DocusignListPageViewModel;
                            if (viewModel != null)
                            {
                                // Replaces the list with an empty collection before the reload, so
                                // it is rebuilt from the service result.
                                viewModel.SOWDocuments = new ObservableCollection<SOWDocumentModel>();
                                viewModel.LoadDocusignList(false, true);
                            }
                            AppNavigationService.NavigateBack();
                        }
                        else
                        {
                            this.IsVisibleErrorMessage = true;
                            // Puts each result message on its own line; messages "A" and "B" give
                            // "A", newline, "B".
                            this.ErrorMessage = string.Join(Environment.NewLine, documentResponse.ResultMessages.Select(m => m.Message));
                            DialogService.ShowMessage(documentResponse, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Runs on success, on failure and on exception, so the commands are always
                        // re-enabled once the response arrives.
                        IsBusy = false;
                    }
                });
            }
            else
            {
                // No request is made and IsBusy is left untouched.
                this.DialogService.InfoDailog(errorMessage, "Alert");
            }
        }
        /// <summary>
        /// Checks every rule without stopping at the first failure, so the messages add up.
        /// AppendLine plus the extra NewLine puts a blank line after each one. A Name of only
        /// spaces passes, because IsNullOrEmpty does not trim. Example: an empty Name and the Email
        /// "abc" give two messages and the result false.
        /// </summary>
        private bool ValidateValue(ref string errorMessage)
        {
            bool isValid = true;
            var strBuilErrormMessage = new StringBuilder();

            if (string.IsNullOrEmpty(this.Name))
            {
                // The "##FIELDNAME" token in the localized template is replaced with the localized
                // field label.
                strBuilErrormMessage.AppendLine(CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Name")) + Environment.NewLine);
                isValid = false;
            }
            if (string.IsNullOrEmpty(this.Email))
            {
                strBuilErrormMessage.AppendLine(CultureUtility.GetResxNameByValue("Msg_NonASCII_Email") + Environment.NewLine);
                isValid = false;
            }
            // The format check is skipped for an empty Email, so an empty address gets the message
            // once, from the check above, not twice.
            if(!string.IsNullOrEmpty(this.Email) && !EmailValidator.GetValidEmail(this.Email))
            {
                strBuilErrormMessage.AppendLine(CultureUtility.GetResxNameByValue("Msg_NonASCII_Email") + Environment.NewLine);
                isValid = false;
            }
            // When every check passes, errorMessage keeps the value the caller passed in.
            if (strBuilErrormMessage.Length > 0)
            {
                errorMessage = strBuilErrormMessage.ToString();
            }
            return isValid;
        }

    }
}
