using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Requisition assigned managers page view model.
    /// </summary>
    public class RequisitionAssignedManagersPageViewModel : BaseListViewModel
    {
        #region Variables

        private ObservableCollection<RequisitionAssignedManager> _requisitionAssignedManagerList;
        private bool _isFromSow;

        #endregion

        #region Getters/Setters

        /// <summary>
        /// Gets or sets the requistion ID.
        /// </summary>
        /// <value>The requistion ID.</value>
        public int ReqID { get; set; }

        /// <summary>
        /// Gets or sets the requisition assigned manger list.
        /// </summary>
        /// <value>The requisition assigned manger list.</value>
        public ObservableCollection<RequisitionAssignedManager> RequisitionAssignedManagerList
        {
            // Created on first read, so bindings and the paging checks never see null; replacing
            // it through the setter raises a change notice.
            get { return _requisitionAssignedManagerList ?? (_requisitionAssignedManagerList = new ObservableCollection<RequisitionAssignedManager>()); }
            set { SetProperty(ref _requisitionAssignedManagerList, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is from sow page.
        /// </summary>
        /// <value><c>true</c> if this instance is from sow page; otherwise, <c>false</c>.</value>
        public bool IsFromSow
        {
            get { return _isFromSow; }
            set { SetProperty(ref _isFromSow, value); }
        }

        /// <summary>
        /// Gets a name of the selected division.
        /// </summary>
        /// <value>The name of the selected division.</value>
        public string SelectedDivisionName
        {
            get
            {
                // Yields null when no division's Value matches the current ClientID as a string,
                // for example when the dropdown list is empty.
                return App.UserSession.CurrentUserInfo.DivisionDropDownItems.Where(division => division.Value ==
                Convert.ToString(App.UserSession.CurrentUserInfo.ClientID)).Select(x => x.Name).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets or sets the item tresshold reached command.
        /// </summary>
        /// <value>The item tresshold reached command.</value>
        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CalbeNex.ViewModels.RequisitionAssignedManagersPageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req I.</param>
        /// <param name="isFromSow">If set to <c>true</c> is from sow.</param>
        public RequisitionAssignedManagersPageViewModel(int reqID, bool isFromSow = false)
        {
            try
            {
                ReqID = reqID;
                IsFromSow = isFromSow;
                IsVisibleNoRecords = false;

                // The command cannot run while a page is loading, and a load-more call keeps the
                // current ItemTreshold instead of resetting it to 1.
                ItemTresholdReachedCommand = new Command((obj) => GetRequisitionAssignedManager(true), _ => !IsBusy);
                // Starts the first page from the constructor; the reply arrives later through the
                // callback, not before the constructor returns.
                GetRequisitionAssignedManager();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition assigned manager.
        /// </summary>
        /// <param name="isFromLoadMore">If set to <c>true</c> is from load more.</param>
        void GetRequisitionAssignedManager(bool isFromLoadMore = false)
        {
            // Drops a second request while one is in flight, so the same offset is never fetched
            // twice and no items are duplicated.
            if (IsBusy)
                return;
            IsBusy = true;

            // Every record is already held, so an ItemTreshold of -1 stops further threshold
            // events; with an empty list this check is skipped, so a first load always runs.
            if (RequisitionAssignedManagerList.Any() && RequisitionAssignedManagerList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // The first call still runs while RecordCount is 0; after that, pages are fetched only
            // while fewer items are held than the server reported.
            if (RequisitionAssignedManagerList.Count <= 0 || RequisitionAssignedManagerList.Count < RecordCount)
            {
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                // Offset is the count already held, so with 10 items loaded the next request asks
                // for items 10 to 19.
                var request = new RequisitionAssignedManagersRequest
                {
                    RequisitionID = ReqID,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    Offset = RequisitionAssignedManagerList.Count,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<RequisitionAssignedManagersRequest, RequisitionAssignedManagersResponse>(
                    request, "GetRequisitionAssignedManagersRequest", response =>
                                                     {
                                                         try
                                                         {
                                                             if (response.ResultSuccess)
                                                             {
                                                                 // update record count to help TShoutReached.
                                                                 RecordCount = response.RecordCount;
                                                                 foreach (var item in response.RequisitionAssignedManagers)
                                                                 {
                                                                     if (response.Roles != null)
                                                                     {
                                                                         // Find returns null when no role matches the
                                                                         // manager's Role, and the role name is then left
                                                                         // empty for that manager.
                                                                         Role roles = response.Roles.Find(x => x.RoleID == item.Role.ToString());
                                                                         item.RoleName = roles?.Roles;
                                                                     }
                                                                     // Marks each item with the page that opened it, so
                                                                     // only one of the two flags is set.
                                                                     if (IsFromSow)
                                                                         item.IsFromSowRequistion = true;
                                                                     else
                                                                         item.IsFromRequisition = true;

                                                                     RequisitionAssignedManagerList.Add(item);
                                                                 }
                                                             }
                                                             else DialogService.ShowMessage(response, "");

                                                             // Runs after a failed reply too, so with RecordCount
                                                             // still 0 the empty-state message shows beside the
                                                             // error.
                                                             IsVisibleNoRecords = RecordCount == 0;
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             LoggerService.LogException(ex);
                                                         }
                                                         finally
                                                         {
                                                             // Cleared in finally so a failed or throwing reply
                                                             // does not leave paging locked.
                                                             IsBusy = false;
                                                         }
                                                     });
            }
        }
        #endregion
    }
}
