/*
 * Loads a candidate's certifications page by page into CertificationList. The constructor starts
 * the first load and then creates the threshold command that asks for further pages. LoadDetail
 * sends a CandidateCertificationsRequest and appends the results in the service callback. IsBusy
 * is set before the request and cleared in the callback, which keeps loads from overlapping. The
 * RecordCount from each successful response decides when paging stops.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ViewOpenRequisitionCandidateDetailNMICertificatesPageViewModel : BaseListViewModel
    {
        private int reqID { get; set; }
        private int _reqCandID;
        private ObservableCollection<CandidateCertifications> _certificationList;
        /// <summary>
        /// Starts at 1 so threshold events fire; LoadDetail sets it to -1 once all records are
        /// loaded.
        /// </summary>
        private int _itemTreshold = 1;

        public ViewOpenRequisitionCandidateDetailNMICertificatesPageViewModel(int reqId)
        {
            try
            {
                reqID = reqId;
                // The constructor argument becomes the ReqCandID sent with each request.
                ReqCandID = reqId;
                IsVisibleNoRecords = false;
                // The first load runs here, before the command exists, after ReqCandID is set
                // so the request carries the candidate id.
                LoadDetail();
                // The canExecute check keeps threshold events from starting a load while one is
                // pending.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadDetail(isFromLoadMore: true);
                }, _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, showDialogAlert: true);
            }
        }

        #region Public Properties

        public int ReqCandID
        {
            get => _reqCandID;
            set => SetProperty(ref _reqCandID, value);
        }

        public ObservableCollection<CandidateCertifications> CertificationList
        {
            get => _certificationList ?? (_certificationList = new ObservableCollection<CandidateCertifications>());
            set => SetProperty(ref _certificationList, value);
        }

        public int ItemTreshold
        {
            get => _itemTreshold;
            set => SetProperty(ref _itemTreshold, value);
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        #endregion Public Properties

        #region Private Function

        /// <summary>
        /// Requests the next 10 certifications starting at offset CertificationList.Count and
        /// returns before the response arrives. With RecordCount 23, the offsets run 0, 10 and 20,
        /// and the call after all 23 are loaded sets ItemTreshold to -1.
        /// </summary>
        private void LoadDetail(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (CertificationList.Any() && CertificationList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // Only an empty list, or one shorter than RecordCount, reaches the request.
            if (CertificationList.Count <= 0 || CertificationList.Count < RecordCount)
            {
                CandidateCertificationsRequest candidateCertificationsRequest = new CandidateCertificationsRequest();
                candidateCertificationsRequest.ReqCandID = ReqCandID;
                candidateCertificationsRequest.OffSet = CertificationList.Count;
                candidateCertificationsRequest.PageSize = 10;
                candidateCertificationsRequest.LoggedonUser = App.UserSession.LoggedonUser;

                ServiceCaller.CallHostService<CandidateCertificationsRequest, CandidateCertificationsResponse>(
                   candidateCertificationsRequest,
                       "CandidateCertificationsRequest",
                       response =>
                       {
                           try
                           {
                               if (response.ResultSuccess)
                               {
                                   RecordCount = response.RecordCount;
                                   // Items are appended without a duplicate check, so the offset
                                   // depends on the server returning each record exactly once.
                                   foreach (var item in response.Certifications)
                                   {
                                       CertificationList.Add(item);
                                   }
                               }
                               else
                               {
                                   // Shows only the first result message of a failed response.
                                   DialogService.InfoDailog(response.ResultMessages[0].Message, "");
                               }

                               // Updated after a failure as well, based on the list count rather
                               // than RecordCount.
                               IsVisibleNoRecords = CertificationList.Count == 0;
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex, showDialogAlert: true);
                           }
                           finally
                           {
                               // Cleared in finally so an exception in the callback does not block
                               // later pages.
                               IsBusy = false;
                           }
                       });
            }
        }

        #endregion Private Function
    }
}
