/*
 * Backs a detail page that shows a diversity question from a link supplied by the caller, and
 * offers a cancel command that navigates back.
 */
using System;
using System.Windows.Input;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{

    public class DiversityQuestionPageViewModel : BaseDetailViewModel
    {
        #region Fields
        private string _diversityIframeLink;
        private ICommand _cancelCommand;

        #endregion //Fields

        #region Constructors

        public DiversityQuestionPageViewModel(string url)
        {
            // Any exception is logged and swallowed, so the view model is still created, possibly
            // with the header or link left unset.
            try
            {
                IsFooterButtonsVisible = true;
                DetailPageHeader = CultureUtility.GetResxNameByValue("DIVERSITY_QUESTION", false);
                DiversityIframeLink = url;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion //Constructors

        #region Properties

        public string DiversityIframeLink
        {
            get => _diversityIframeLink;
            set => SetProperty(ref _diversityIframeLink, value);
        }

        public ICommand CancelCommand
        {
            get
            {
                // The command is built on first read and reused afterwards. Assigning through the
                // setter replaces it, and assigning null makes the next read build a fresh one.
                return _cancelCommand ?? (_cancelCommand = new Command(() =>
                {
                    try
                    {
                        // A failed navigation is logged rather than thrown, so the user stays on
                        // this page.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set => _cancelCommand = value;
        }

        #endregion //Properties
    }
}
