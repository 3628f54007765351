/*
 * Loads the certification requirements of one requisition page by page into CertificationList,
 * turning each item's requirement flags into localized yes/no text for display. The constructor
 * stores the requisition id and starts the first load. The threshold command then requests further
 * pages through the same LoadDetail. IsBusy blocks overlapping requests from the moment a request
 * is built until the callback's finally. The RecordCount from each successful response, compared
 * with the list length, decides whether another page is fetched.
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
    public class ViewOpenRequisitionCertificationPageViewModel : BaseListViewModel
    {
        #region Constructor

        /// <summary>
        /// The requisition id sent as ReqID in every request.
        /// </summary>
        private int reqID { get; set; }
        private ObservableCollection<RequisitionCertification> _certificationList;
        /// <summary>
        /// Starts at 1 so the list's threshold event can trigger paging; -1 marks the end of the
        /// list.
        /// </summary>
        private int _itemTreshold = 1;

        public ViewOpenRequisitionCertificationPageViewModel(int reqId)
        {
            try
            {
                reqID = reqId;
                IsVisibleNoRecords = false;
                // The first load runs before the command below is created. An exception here skips
                // creating the command and is logged.
                LoadDetail();
                // The canExecute check keeps the threshold event from starting a load while one is
                // running.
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

        #endregion Constructor

        #region Public Properties

        public bool IsFromFilter { get; set; }

        public ObservableCollection<RequisitionCertification> CertificationList
        {
            get => _certificationList ?? (_certificationList = new ObservableCollection<RequisitionCertification>());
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
        /// Sends a request for 10 items starting at offset CertificationList.Count and returns
        /// right away; the results arrive in the callback. For example, with 14 records the pages
        /// use offsets 0 and 10, and the next call finds 14 &gt;= 14 and stops.
        /// </summary>
        private void LoadDetail(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // When the list already holds at least RecordCount items, the threshold is set to -1 so
            // scrolling stops triggering loads.
            if (CertificationList.Any() && CertificationList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // An empty list always fetches; later pages are fetched while the list holds fewer
            // than the RecordCount of the last response.
            if (CertificationList.Count <= 0 || CertificationList.Count < RecordCount)
            {
                // A call that is not paging resets the threshold to 1; paging calls leave it
                // unchanged.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                GetRequisitionCertificationsForSupplierRequest requsitionReqsuiremetnRequest = new GetRequisitionCertificationsForSupplierRequest();
                requsitionReqsuiremetnRequest.ReqID = reqID;
                requsitionReqsuiremetnRequest.OffSet = CertificationList.Count;
                requsitionReqsuiremetnRequest.PageSize = 10;
                requsitionReqsuiremetnRequest.LoggedonUser = App.UserSession.LoggedonUser;

                ServiceCaller.CallHostService<GetRequisitionCertificationsForSupplierRequest, GetRequisitionCertificationsForSupplierResponse>(
                    requsitionReqsuiremetnRequest,
                        "GetRequisitionCertificationsForSupplierRequest",
                        response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    foreach (var item in response.RequisitionCertifications)
                                    {
                                        // Each flag equal to true gets the Btn_Yes text; any other
                                        // value gets the No text.
                                        item.RequiredString = item.Required == true ? CultureUtility.GetResxNameByValue("Btn_Yes") : CultureUtility.GetResxNameByValue("No");
                                        item.RequireAttachmentString = item.RequireAttachment == true ? CultureUtility.GetResxNameByValue("Btn_Yes") : CultureUtility.GetResxNameByValue("No");
                                        item.RequireCertNumberString = item.RequireCertNumber == true ? CultureUtility.GetResxNameByValue("Btn_Yes") : CultureUtility.GetResxNameByValue("No");
                                        item.RequireExpirationDateString = item.RequireExpirationDate == true ? CultureUtility.GetResxNameByValue("Btn_Yes") : CultureUtility.GetResxNameByValue("No");
                                        item.RequireIssueDateString = item.RequireIssueDate == true ? CultureUtility.GetResxNameByValue("Btn_Yes") : CultureUtility.GetResxNameByValue("No");
                                        CertificationList.Add(item);
                                    }
                                    // RecordCount is set after the items are added, and the next
                                    // call compares it with the list length.
                                    RecordCount = response.RecordCount;
                                    // Set only on success, so a failed first load leaves the
                                    // no-records state as the constructor set it.
                                    IsVisibleNoRecords = CertificationList.Count == 0;
                                }
                                else
                                {
                                    DialogService.ShowMessage(response);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, showDialogAlert: true);
                            }
                            finally
                            {
                                // Cleared even when processing a response item throws, so paging
                                // is not left blocked.
                                IsBusy = false;
                            }
                        });
            }
        }

        #endregion Private Function
    }
}
