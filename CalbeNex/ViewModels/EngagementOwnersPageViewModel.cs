/*
 * The constructor stores the engagement id and client name, then starts LoadList. LoadList
 * requests owners one page at a time and, from the reply's finally block, calls itself again while
 * the last page came back full. Each reply's owners are added to a running temp collection, and
 * the bound list is then replaced by a copy of it. The bound list's count becomes the next
 * request's offset. IsBusy blocks overlapping requests and is cleared before the chained call so
 * that the next page can start.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Loads an engagement's owners and fills display fields for each one.
    /// </summary>
    public class EngagementOwnersPageViewModel : BaseListViewModel
	{
        #region Fields

        private int engagementID;

        /// <summary>
        /// Starts true so the first call fetches. It is cleared before each request and set again
        /// only when a reply fills a whole page.
        /// </summary>
        private bool hasMoreOwners = true;

        /// <summary>
        /// Holds the client name passed in, which is copied to every owner's DivisionValue.
        /// </summary>
        private string division;

        private ObservableCollection<EngagementOwner> _engagementOwnersListObj;

        /// <summary>
        /// Accumulates every owner fetched across all pages; a copy of it becomes the bound list
        /// after each reply.
        /// </summary>
        private ObservableCollection<EngagementOwner> _tempEngagementOwnersListObj;

        #endregion

        #region Properties

        public ObservableCollection<EngagementOwner> EngagementOwnersListObj
        {
            get { return _engagementOwnersListObj ?? (_engagementOwnersListObj = new ObservableCollection<EngagementOwner>()); }
            set { SetProperty(ref _engagementOwnersListObj, value); }
        }

        public ObservableCollection<EngagementOwner> TempEngagementOwnersListObj
         {
            get { return _tempEngagementOwnersListObj ?? (_tempEngagementOwnersListObj = new ObservableCollection<EngagementOwner>()); }
            // No change notification is raised, because only EngagementOwnersListObj is bound.
            set { _tempEngagementOwnersListObj = value; }
        }


        #endregion

		#region Constructor

		public EngagementOwnersPageViewModel(int engagementId, string clientname)
		{
			try
			{
				this.engagementID = engagementId;
				this.division = clientname;
                LoadList();
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);

			}
		}

		#endregion

		#region LoadList

		private void LoadList()
		{
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Pages of 10 owners are requested in turn until a page comes back short.
            if (hasMoreOwners)
            {
                // Cleared before sending, so a failed reply or an exception in the callback ends
                // the chain of page requests.
                hasMoreOwners = false;
                // The offset is the number of owners already bound, so with 10 loaded the next
                // request starts at 10.
                var requestObj = new GetSOWEngagementOwnersRequest()
                {
                    EngagementID = engagementID,
                    PageSize = 10,
                    Offset = EngagementOwnersListObj.Count,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<GetSOWEngagementOwnersRequest, GetSOWEngagementOwnersResponse>(requestObj, "GetSOWEngagementOwnersRequest", (response) =>
				{
					try
					{
						if (response.ResultSuccess)
						{
							foreach (var EngagementOwner in response.EngagementOwners)
							{
								EngagementOwner.DivisionValue = division;
                                // Flags become localized Yes/No text before binding.
                                EngagementOwner.VisibleToVendorsValue = EngagementOwner.VisibleToVendors ? CultureUtility.GetResxNameByValue("Yes") : CultureUtility.GetResxNameByValue("No");
                                EngagementOwner.ActiveValue = EngagementOwner.Active ? CultureUtility.GetResxNameByValue("Yes") : CultureUtility.GetResxNameByValue("No");
                                TempEngagementOwnersListObj.Add(EngagementOwner);
							}
							// The list is replaced as a whole so the view gets one change
							// notification.
							EngagementOwnersListObj = TempEngagementOwnersListObj.ToObservableCollection();
							// A full page means more may follow: 10 returned of 10 keeps fetching,
							// and 7 returned stops. With exactly 20 owners, a third request
							// returns 0 and ends the chain.
							hasMoreOwners = response.EngagementOwners.Count() == requestObj.PageSize;

                            IsVisibleNoRecords = EngagementOwnersListObj.Count == 0;

                            if (EngagementOwnersListObj.Count == 0)
                            {
                                ItemTreshold = -1;
                            }
						}
						else
						{
							DialogService.ShowMessage(response, "");
						}
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
					finally
					{
						// IsBusy must be cleared before the chained call, because LoadList returns
						// at once while busy.
						IsBusy = false;
						if (hasMoreOwners)
						{
							LoadList();
						}
					}
				});
            }   
        }

        #endregion
	}
}
