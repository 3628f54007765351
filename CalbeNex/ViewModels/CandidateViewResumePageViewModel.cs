/*
 * Fetches the résumé for one candidate and requisition submittal from the host service and exposes
 * it as bindable text together with a format tag. The constructor stores the two ids and
 * immediately starts the single load. The service callback then fills ResumeText and TextTpe, or
 * shows the failed response in a dialog. IsBusy guards the load and is cleared in the callback's
 * finally block.
 */
using System;

namespace CalbeNex.ViewModels
{
    public class CandidateViewResumePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Captured once in the constructor and sent in the request; nothing else in the class
        /// changes them.
        /// </summary>
        private int candID { get; set; }
        private int reqSubID { get; set; }

        /// <summary>
        /// Starts as "Html"; the load switches it to "Text" when the service returns no résumé.
        /// </summary>
        private string _textType = "Html";
        private string _resumeText;
        public string ResumeText
        {
            get => _resumeText;
            set
            {
                SetProperty(ref _resumeText, value);
            }
        }

        public string TextTpe
        {
            get => _textType;
            set
            {
                SetProperty(ref _textType, value);
            }
        }

        public CandidateViewResumePageViewModel(int candID, int reqSubID)
        {
            try
            {
                this.candID = candID;
                this.reqSubID = reqSubID;

                // Runs from the constructor, so both ids must be assigned before this call.
                LoadResumeText();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void LoadResumeText()
        {
            try
            {
                // A load that is already running makes this call do nothing.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                var request = new Models.SubmittalResumeRequest
                {
                    CandidateID = candID,
                    ReqSubID = reqSubID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<Models.SubmittalResumeRequest, Models.SubmittalResumesResponse>(request, "GetSubmittalResumeRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // A null or empty résumé falls back to the resource string looked up
                            // for "empty", tagged as "Text" instead of "Html".
                            if(!string.IsNullOrEmpty(response.ResumeText))
                            {
                                this.TextTpe = "Html";
                                this.ResumeText = response.ResumeText;
                            }
                            else
                            {
                                this.TextTpe = "Text";
                                this.ResumeText = Utilities.CultureUtility.GetResxNameByValue("empty");
                            }
                            
                        }
                        else
                        {
                            DialogService.ShowMessage(response, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared here even when the callback fails, so a later load is not
                        // blocked.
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
