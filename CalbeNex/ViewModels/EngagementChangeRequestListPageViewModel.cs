/*
 * Loads every change request of one engagement from the host service in a single call when the
 * view model is built, and adds each request to an observable collection bound by the page. The
 * constructor stores the engagement ID before LoadList reads it into the request. IsBusy blocks an
 * overlapping load and is cleared in the callback's finally block. When the list comes back empty,
 * the no-records view is shown and ItemTreshold is set to -1.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;

using Request = CalbeNex.Models.RequestBase;

namespace CalbeNex.ViewModels
{
    public class EngagementChangeRequestListPageViewModel : BaseListViewModel
	{
        #region Fields

        /// <summary>
        /// Backing field for the bound list; the getter creates it on first read, so callers never
        /// see null.
        /// </summary>
        private ObservableCollection<EngagementChangeReClass> _engagementChangeRequestObj;

        #endregion

        #region Properties

        public int engagementID { get; set; }

        public ObservableCollection<EngagementChangeReClass> EngagementChangeRequestObj
        {
            get { return _engagementChangeRequestObj ?? (_engagementChangeRequestObj = new ObservableCollection<EngagementChangeReClass>()); }
            set { SetProperty(ref _engagementChangeRequestObj, value); }
        }

        #endregion

		#region Constructor

		/// <summary>
		/// An exception thrown while starting the load is logged and swallowed, so construction
		/// still completes.
		/// </summary>
		public EngagementChangeRequestListPageViewModel(int engID)
		{
			try
			{
				this.engagementID = engID;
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

            var requestObj = new GetEngagementChangeRequestListRequest()
            {
                EngagementID = engagementID,
                LoggedonUser = App.UserSession.LoggedonUser,

            };

            ServiceCaller.CallHostService<GetEngagementChangeRequestListRequest, 
			GetEngagementChangeRequestListResponse>(requestObj, "GetSOWEngagementChangeRequestList", (response) =>
			{
				try
				{
					if (response != null && response.ResultSuccess)
					{
						// RecordCount is the size of this one response, because the whole list
						// arrives in a single call.
						RecordCount = response.EngagementChangeRequestList.Count;

						foreach (var EngagementChangeReClass in response.EngagementChangeRequestList)
						{
							// Before display, the justification text passes through
							// EntryTextValidation.HandleSpecialCharacters and is written back onto
							// the item.
							EngagementChangeReClass.JustificationForChange = 
                                EntryTextValidation.HandleSpecialCharacters(EngagementChangeReClass.JustificationForChange);
							// Items are appended to whatever the collection already holds; it is
							// not cleared first.
							EngagementChangeRequestObj.Add(EngagementChangeReClass);
						}
					}
					else
					{
						// A null response or a failed result is passed to the dialog service, with
						// an empty second argument.
						DialogService.ShowMessage(response, "");
					}

                    IsVisibleNoRecords = EngagementChangeRequestObj.Count == 0;
                    if (EngagementChangeRequestObj.Count == 0)
                    {
						// With nothing loaded, ItemTreshold becomes -1, the same value the history
						// page sets once every record is in.
						ItemTreshold = -1;
                    }

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Clearing IsBusy in finally means an exception while processing the items
                    // does not block later loads.
                    IsBusy = false;
                }
            });
        }

        #endregion
	}
}
