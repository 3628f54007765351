/*
 * Fetches one requisition candidate's resume from the host service as soon as the view model is
 * built and exposes it as ResumeText, with TextTpe telling the view whether to render it as "Html"
 * or as plain "Text". IsBusy stops a second load while one is running.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class ViewOpenRequisitionResumePageViewModel : BaseDetailViewModel
    {
        #region Variables
        /// <summary>
        /// Holds the id given to the constructor, sent as ReqCandID.
        /// </summary>
        private int candID { get; set; }
        private int reqSubID { get; set; }

        private string _resumeText;
        public string ResumeText
        {
            get { return _resumeText; }
            set
            {
                SetProperty(ref _resumeText, value);
            }
        }



        /// <summary>
        /// Starts as "Html"; the callback switches to "Text" when no resume comes back.
        /// </summary>
        private string _textType = "Html";
        public string TextTpe
        {
            get { return _textType; }
            set
            {
                SetProperty(ref _textType, value);
            }
        }
        #endregion


        public ViewOpenRequisitionResumePageViewModel(int reqcanID, bool isFromSubmission = false)
        {
            try
            {
                // Loading starts from the constructor; an exception while starting it is logged
                // and leaves ResumeText null.
                candID = reqcanID;
                reqSubID = reqSubID;
                LoadResumeText();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        void LoadResumeText()
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                // Only ReqCandID and the logged-on user vary between requests; the other fields
                // are fixed values.
                var request = new CandidateAttachmentRequest()
                {
                    EventAttachmentID = 3,
                    IsResume = true,
                    ObjectID = 5,
                    ReqCandID = candID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<CandidateAttachmentRequest, CandidateAttachmentResponse>(request, "GetCandidateAttachmentRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // A missing or empty resume is replaced by the localized "empty" text,
                            // shown as plain text.
                            if (!string.IsNullOrEmpty(response.ResumeText))
                            {
                                this.TextTpe = "Html";
                                this.ResumeText = response.ResumeText;
                            }
                            else
                            {
                                this.TextTpe = "Text";
                                this.ResumeText = CultureUtility.GetResxNameByValue("empty");
                            }
                        }
                        else
                        {
                            // A failed reply is passed whole to the dialog service.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in every outcome, so a later load is not blocked.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

    }
}
