/*
 * Holds the state for a page: a header, a text value, and two flags that choose between showing
 * that text as a label or as a web view. The constructor sets all of these once and hides the
 * footer buttons.
 */
using System;

namespace CalbeNex.ViewModels
{
    public class CandidateCompareChildPageViewModel : BaseDetailViewModel
    {
        private bool _isVisibleLabel;
        private bool _isVisibleWebView;
        public bool IsVisibleLabel
        {
            get { return _isVisibleLabel; }
            set
            {
                SetProperty(ref _isVisibleLabel, value, nameof(IsVisibleLabel));
            }
        }

        public bool IsVisibleWebView
        {
            get { return _isVisibleWebView; }
            set
            {
                _isVisibleWebView = value;
            }
        }

        private string _pageValueLabel;
        public string PageValueLabel
        {
            get { return _pageValueLabel; }
            set
            {
                SetProperty(ref _pageValueLabel, value, nameof(PageValueLabel));
            }
        }

        /// <summary>
        /// The web view flag is always the negation of the label flag. Passing true shows the label
        /// and hides the web view, and false does the reverse.
        /// </summary>
        public CandidateCompareChildPageViewModel(string pageValue, bool isVisibleLabelValue, string pageTitle)
        {
            try
            {
                DetailPageHeader = pageTitle;
                PageValueLabel = pageValue;
                IsVisibleLabel = isVisibleLabelValue;
                IsVisibleWebView = !isVisibleLabelValue;

                IsFooterButtonsVisible = false;
            }
            catch(Exception ex)
            {
                // Setup exceptions are logged, not rethrown. The object is still created, keeping
                // whatever fields were set before the failure.
                LoggerService.LogException(ex, true);
            }
        }
    }
}
