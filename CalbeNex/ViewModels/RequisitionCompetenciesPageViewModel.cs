/*
 * Loads a requisition's competencies page by page into an observable list that a list view can
 * bind to. The constructor fetches the first page at once and wires ItemTresholdReachedCommand to
 * fetch each later page. Both go through one loader, which sends the current list size as the
 * offset with a page size of 10. The total from each successful response is kept in RecordCount,
 * and the loader compares it with the list size to decide when to stop. IsBusy is shared by the
 * loader and the command's can-execute check, so only one request is pending at a time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Requisition competencies page view model.
    /// </summary>
    public class RequisitionCompetenciesPageViewModel : BaseListViewModel
    {
        #region variables

        int _reqID;
        ObservableCollection<RequisitionCompetency> _requisitionCompetenciesList;
        /// <summary>
        /// Names the page that opened this view model; the loader maps it to a host service
        /// operation name.
        /// </summary>
        string _isFrom;
        #endregion

        #region Getter/Setter
        /// <summary>
        /// Gets or sets the requistion ID.
        /// </summary>
        /// <value>The requistion ID.</value>
        public int ReqID
        {
            get { return _reqID; }
            // Assigned directly rather than through SetProperty, unlike the other properties here;
            // it is only read when a request is built.
            set
            {
                _reqID = value;
            }
        }

        /// <summary>
        /// Gets or sets the requisition competencies list.
        /// </summary>
        /// <value>The requisition competencies list.</value>
        public ObservableCollection<RequisitionCompetency> RequisitionCompetenciesList
        {
            // Created empty on first read, so the loader can call Any and Count on it before any
            // data arrives.
            get { return _requisitionCompetenciesList ?? (_requisitionCompetenciesList = new ObservableCollection<RequisitionCompetency>()); }
            set { SetProperty(ref _requisitionCompetenciesList, value); }
        }

        /// <summary>
        /// Gets or sets the item tresshold reached command.
        /// </summary>
        /// <value>The item tresshold reached command.</value>
        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets the page this instance was opened from.
        /// </summary>
        /// <value>The name of the page this instance was opened from.</value>
        public string IsFrom
        {
            get { return _isFrom; }
            set { SetProperty(ref _isFrom, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CalbeNex.ViewModels.RequisitionCompetenciesPageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req I.</param>
        /// <param name="isFrom">The page this instance was opened from.</param>
        public RequisitionCompetenciesPageViewModel(int reqID , string isFrom = "requisitiondetailpage")
        {
            // Any exception raised while setting up or starting the first load is logged instead
            // of escaping the constructor.
            try
            {
                ReqID = reqID;
                IsVisibleNoRecords = false;
                IsFrom = isFrom;
                // The first page is requested before the command exists; the command's can-execute
                // predicate returns false while IsBusy is set by this request.
                GetRequisitionCompetencies(false);
                ItemTresholdReachedCommand = new Command((obj) => GetRequisitionCompetencies(true), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition competencies.
        /// </summary>
        /// <param name="isFromLoadMore">If set to <c>true</c> is from load more.</param>
        void GetRequisitionCompetencies(bool isFromLoadMore = false)
        {
            // Returning while busy drops overlapping calls, for example a threshold event fired
            // while the first page is still loading.
            if (IsBusy)
                return;
            IsBusy = true;

            // Stops once every record is held: with RecordCount 23 and 23 items in the list,
            // ItemTreshold is set to -1 and no request is sent. The Any check lets an empty list
            // through even when RecordCount is 0.
            if (RequisitionCompetenciesList.Any() && RequisitionCompetenciesList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // A first load always passes through Count <= 0; later loads pass only while fewer
            // items are held than RecordCount.
            if (RequisitionCompetenciesList.Count <= 0 || RequisitionCompetenciesList.Count < RecordCount)
            {
                // Only a load that is not a load-more resets ItemTreshold to 1; load-more calls
                // leave it unchanged.
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                // Offset is the number of items already held, so pages follow one another: after
                // 10 items the next request uses offset 10, then 20, until the list reaches
                // RecordCount.
                var request = new RequisitionCompetenciesRequest
                {
                    ReqID = ReqID,
                    Offset = RequisitionCompetenciesList.Count,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser

                };
                string methodName = string.Empty;
                // Chooses the host service operation from the calling page: the requisition detail
                // page uses the standard competencies request, and the open-requisition view uses
                // the supplier variant.
                if (IsFrom== "requisitiondetailpage")
                {
                    methodName= "GetRequisitionCompetenciesRequest";
                }else if(IsFrom == "viewopenrequistiondetailpage")
                {
                    methodName = "GetRequisitionCompetenciesForSupplierRequest";
                }
                ServiceCaller.CallHostService<RequisitionCompetenciesRequest, RequisitionCompetenciesResponse>(
                    request, methodName, response =>
                                                       {
                                                           try
                                                           {
                                                               // On success RecordCount is updated before items are
                                                               // appended, so the next load compares against the
                                                               // latest total; on failure the message is shown and
                                                               // the list is left unchanged.
                                                               if (response.ResultSuccess)
                                                               {
                                                                   // update record count to help TShoutReached.
                                                                   RecordCount = response.RecordCount;

                                                                   // Items are appended and never replaced, so the list
                                                                   // grows by one page for each successful call.
                                                                   foreach (var item in response.RequisitionCompetencies)
                                                                   {
                                                                       RequisitionCompetenciesList.Add(item);
                                                                   }
                                                               }
                                                               else DialogService.ShowMessage(response, "");

                                                               // Evaluated on both outcomes; after a failed call
                                                               // RecordCount keeps whatever value it already had.
                                                               IsVisibleNoRecords = RecordCount == 0;
                                                           }
                                                           catch (Exception ex)
                                                           {
                                                               LoggerService.LogException(ex);
                                                           }
                                                           finally
                                                           {
                                                               // Cleared in finally so that an exception while
                                                               // appending still frees the loader and the command's
                                                               // can-execute check.
                                                               IsBusy = false;
                                                           }
                                                       });
            }
        }
        #endregion
    }
}
