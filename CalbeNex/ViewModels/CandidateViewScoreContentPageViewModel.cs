/*
 * Builds the detail page that wraps the candidate score list. It picks the page header and embeds
 * a view created for a CandidateViewScorePageViewModel that gets the same requisition ids and
 * certificate flag.
 */
using System;
using CalbeNex.ViewModels;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class CandidateViewScoreContentPageViewModel : BaseDetailViewModel
    {
        private bool isFromCertificate;

        private int reqID { get; set; }
        private int reqCandID { get; set; }
        private Xamarin.Forms.ContentView _viewScoreContent;
        public Xamarin.Forms.ContentView ViewScoreContent
        {
            get => _viewScoreContent;
            set
            {
                SetProperty(ref _viewScoreContent, value);
            }
        }

        public CandidateViewScoreContentPageViewModel(int reqId, int reqCandId, bool isCertificate, bool isFromViewScore)
        {
            try
            {
                reqID = reqId;
                reqCandID = reqCandId;
                isFromCertificate = isCertificate;

                // isFromViewScore wins over the certificate flag: with both true the header is
                // "Candidate_Score", with only isCertificate true it is "Certifications", and with
                // neither it is "Competencies".
                DetailPageHeader = isFromViewScore ? CultureUtility.GetResxNameByValue("Candidate_Score") : isFromCertificate ? CultureUtility.GetResxNameByValue("Certifications") : CultureUtility.GetResxNameByValue("Competencies");

                ViewScoreContent = AppNavigationService.GetContentView(new CandidateViewScorePageViewModel(reqID, reqCandID, isFromCertificate));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
