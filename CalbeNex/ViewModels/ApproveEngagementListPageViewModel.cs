using System;
using System.Collections.Generic;
using System.Linq; 
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Models; 
using System.Collections.ObjectModel;
using CalbeNex.Utilities;
using CalbeNex.Controls;
using CalbeNex.Common.Enums;
namespace CalbeNex.ViewModels
{
	public class ApproveEngagementListPageViewModel : BaseApproveListViewModel
	{
		bool _isStartDateVisible;
		public bool IsStartDateVisible
		{
			get
			{
				return _isStartDateVisible;
			}
			set
			{
				SetProperty(ref _isStartDateVisible, value);
			}
		}
		List<SOWEngagementPrimaryManager> _sowEngagementPrimaryManagers;
		public List<SOWEngagementPrimaryManager> SOWEngagementPrimaryManagers
		{
			get
			{
				return _sowEngagementPrimaryManagers ?? (_sowEngagementPrimaryManagers = new List<SOWEngagementPrimaryManager>());
			}
			set
			{
				_sowEngagementPrimaryManagers = value;
			}
		}

		List<SOWEngagementServiceProvider> _sowEngagementServiceProviders;
		public List<SOWEngagementServiceProvider> SOWEngagementServiceProviders
		{
			get
			{
				return _sowEngagementServiceProviders ?? (_sowEngagementServiceProviders = new List<SOWEngagementServiceProvider>());
			}
			set
			{
				_sowEngagementServiceProviders = value;
			}
		}

		#region public property

		ObservableCollection<SOWEngagementInfo> _sowEngagementsForApprovalList;
		public ObservableCollection<SOWEngagementInfo> SOWEngagementsForApprovalList
		{
			get
			{
				return _sowEngagementsForApprovalList ?? (_sowEngagementsForApprovalList = new ObservableCollection<SOWEngagementInfo>());
			}
			set
			{
				SetProperty(ref _sowEngagementsForApprovalList, value);
			}
		}

		
		ObservableCollection<SOWEngagementInfo> _tempSowEngagementsForApprovalList;
		public ObservableCollection<SOWEngagementInfo> TempSOWEngagementsForApprovalList
		{
			get
			{
				return _tempSowEngagementsForApprovalList ?? (_tempSowEngagementsForApprovalList = new ObservableCollection<SOWEngagementInfo>());
			}
			set
			{
				if (value != null)
				{
					SetProperty(ref _tempSowEngagementsForApprovalList, value);
				}
			}
		}

		

		FilterSOWEngagementForApprovalRequest _filterSowEngagementForApprovalRequest;
		public FilterSOWEngagementForApprovalRequest FilterSOWEngagementForApprovalRequest
		{
			get
			{
				return _filterSowEngagementForApprovalRequest ?? (_filterSowEngagementForApprovalRequest = new FilterSOWEngagementForApprovalRequest());
			}
			set
			{
				_filterSowEngagementForApprovalRequest = value;
			}
		}

		FilterApproveEngagementsPageViewModel _filterApproveEngagementPageVM;
		public FilterApproveEngagementsPageViewModel FilterApproveEngagementPageVM
		{
			get
			{
				return _filterApproveEngagementPageVM ?? (_filterApproveEngagementPageVM = new FilterApproveEngagementsPageViewModel());
			}
			set
			{
				if (value != null)
				{
					SetProperty(ref _filterApproveEngagementPageVM, value);
				}
			}
		}

		private FilterSOWEngagementForApprovalResponse _filterSowEngagementForApprovalResponseObject;
		public FilterSOWEngagementForApprovalResponse FilterSOWEngagementForApprovalResponseObject
		{
			get
			{
				return _filterSowEngagementForApprovalResponseObject ?? (_filterSowEngagementForApprovalResponseObject = new FilterSOWEngagementForApprovalResponse());
			}
			set
			{
				_filterSowEngagementForApprovalResponseObject = value;
			}
		}
		private List<ApproveOrDeclineSOWEngagement> _selectedApproveOrDeclineSOWEngagement;
		public List<ApproveOrDeclineSOWEngagement> SelectedApproveOrDeclineSOWEngagement
		{
			get
			{
				return _selectedApproveOrDeclineSOWEngagement ?? (_selectedApproveOrDeclineSOWEngagement = new List<ApproveOrDeclineSOWEngagement>());
			}
			set
			{
				SetProperty(ref _selectedApproveOrDeclineSOWEngagement, value);
			}
		}

		DeclineReason _selectedDeclineItem;
		/// <summary>
		/// Gets or sets the selected decline item.
		/// </summary>
		/// <value>The selected decline item.</value>
		public DeclineReason SelectedDeclineItem
		{
			get
			{
				return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
			}
			set
			{
				if (value != null)
				{
					SetProperty(ref _selectedDeclineItem, value);
				}
			}
		}

		/// <summary>
		/// The selected approve the SOW engagement.
		/// </summary>
		private SOWEngagementInfo _selectedApproveSOWEngagement;
		public SOWEngagementInfo SelectedApproveSOWEngagement
		{
			get
			{
				return _selectedApproveSOWEngagement ?? (_selectedApproveSOWEngagement = new SOWEngagementInfo());
			}
			set
			{
				SetProperty(ref _selectedApproveSOWEngagement, value);
			}
		}
		#endregion

		#region Constructor

		public ApproveEngagementListPageViewModel() : base()
		{
			try
			{
				DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Engagements");
				IsStartDateVisible = false;
				IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.EngagementAllowed;
				// A missing session requisition type becomes 0.
				FilterSOWEngagementForApprovalRequest.RequisitionTypeID = App.UserSession.SelectedRequisionType == null ? 0 : Convert.ToInt32(App.UserSession.SelectedRequisionType.Value);
				BindFilterData();
				FilterApproveEngagement();
				// Load-more is ignored while a request is in flight, because
				// FilterApproveEngagement returns early when IsBusy is true.
				ItemTresholdReachedCommand = new Command(obj =>
				{
					FilterApproveEngagement(true);
				},
				_ => !IsBusy);
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}
		}
		#endregion

		#region Command

		ICommand _searchCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand SearchCommand
		{
			get
			{
				return _searchCommand ?? (_searchCommand = new Command(() =>
				{
					try
					{
						AppNavigationService.NavigateTo(this, FilterApproveEngagementPageVM, false);
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				}));
			}
			set
			{
				_searchCommand = value;
			}
		}

		ICommand _resetCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand ResetCommand
		{
			get
			{
				return _resetCommand ?? (_resetCommand = new Command(obj =>
				{
					try
					{
						// Reset replaces the filter view model and rebinds the session defaults;
						// it does not reload the list until Apply is pressed.
						FilterApproveEngagementPageVM = new FilterApproveEngagementsPageViewModel();
						BindFilterData();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_resetCommand = value;
			}
		}

		ICommand _applyCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand ApplyCommand
		{
			get
			{
				return _applyCommand ?? (_applyCommand = new Command(obj =>
				{
					try
					{
						string validationMessage = string.Empty;
						if (ValidateFilterRequest(out validationMessage))
						{
							// Apply clears the shown list and forces a reload from offset 0 with
							// the new criteria before going back to the list page.
							IsFromFilter = true;
							SOWEngagementsForApprovalList = new ObservableCollection<SOWEngagementInfo>();
							FilterApproveEngagement();
							AppNavigationService.GoBack();
						}
						else
						{
							DialogService.InfoDailog(validationMessage, string.Empty);
						}
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_applyCommand = value;
			}
		}

		ICommand _detailPageNavigationCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand DetailPageNavigationCommand
		{
			get
			{
				return _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<SOWEngagementInfo>((item) =>
				{
					try
					{
						App.ApplicationDataViewModel = item;
						// The requisition type chosen in the filter wins; otherwise the session
						// type is used, with a missing type or a null value read as 0.
						int selectedType = FilterApproveEngagementPageVM.SelectedRequisitionType != null && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedRequisitionType.Value) ? Convert.ToInt32(FilterApproveEngagementPageVM.SelectedRequisitionType.Value) : App.UserSession.SelectedRequisionType != null ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value ?? "0") : 0;
						AppNavigationService.NavigateTo(new EngagementChangeRequestPageViewModel(selectedType));
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_detailPageNavigationCommand = value;
			}
		}

		ICommand _applyActionDecisionCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand ApplyActionDecisionCommand
		{
			get
			{
				return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command(obj =>
				{
					try
					{
						PerformApprovesAndDeclines();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_applyActionDecisionCommand = value;
			}
		}

		ICommand _closeActionPopupCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand CloseActionPopupCommand
		{
			get
			{
				return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(obj =>
				{
					try
					{
						IsApprovePopupVisible = false;
						IsActionPopupVisible = false;
						IsVisibleApplyDecision = false;
						SelectedApproveOrDeclineSOWEngagement.Clear();
						// The Select has side effects only. ToObservableCollection forces the lazy
						// query so that every item is reset to the neutral Action state; its
						// result is discarded.
						SOWEngagementsForApprovalList.Where(c => true).Select(c =>
						{
							c.SelectedActionType = ApprovalActionType.None;
							return c;
						}).ToObservableCollection();
						// A reload is needed after decisions were sent, because processed entries
						// should drop out of the list.
						if (IsReloadRequired)
						{
							IsFromFilter = true;
							FilterApproveEngagement();
						}
						ApprovePopOverConentview.Content = new ContentView();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_closeActionPopupCommand = value;
			}
		}

		ICommand _openDeclinePopupCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand OpenDeclinePopupCommand
		{
			get
			{
				return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(obj =>
				{
					try
					{
						CallDeclineProcess();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_openDeclinePopupCommand = value;
			}
		}

		ICommand _openActionPopupCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand OpenActionPopupCommand
		{
			get
			{
				return _openActionPopupCommand ?? (_openActionPopupCommand = new Command(obj =>
				{
					try
					{
						IsAllSelected = true;
						// A null here is replaced by a new empty SOWEngagementInfo on the next
						// read, through the getter.
						SelectedApproveSOWEngagement = null;
						IsActionPopupVisible = true;
						ShowActionPopup();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_openActionPopupCommand = value;
			}
		}

		ICommand _applyActionCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand ApplyActionCommand
		{
			get
			{
				// Receives the action picked in the popup and applies it either to the single
				// engagement stored in SelectedApproveSOWEngagement or, when IsAllSelected is set,
				// to every loaded engagement.
				return _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>((selectedActionType) =>
				{
					try
					{
						IsActionPopupVisible = false;
						SelectEngagementToPerformAction(selectedActionType);
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				},
				_ => !IsBusy));
			}
			set
			{
				_applyActionCommand = value;
			}
		}

		ICommand _setDecisionCommand;
		/// <summary>
		/// Gets or sets the search command.
		/// </summary>
		/// <value>The search command.</value>
		public ICommand SetDecisionCommand
		{
			get
			{
				return _setDecisionCommand ?? (_setDecisionCommand = new Command<SOWEngagementInfo>((selectedSOWEngagementInfo) =>
				{
					try
					{
						IsAllSelected = false;
						SelectedApproveSOWEngagement = selectedSOWEngagementInfo;
						IsActionPopupVisible = true;
						ShowActionPopup();
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
				}));
			}
			set
			{
				_setDecisionCommand = value;
			}
		}
		#endregion
		#region method
       
		public void FilterApproveEngagement(bool isFromLoadMore = false)
		{
			// Returns early so that two overlapping pages never run at the same time.
			if (IsBusy)
			{
				return;
			}
			// Paging stops once every record the service reported is loaded; a threshold of -1
			// keeps the list from asking for more. IsReloadRequired bypasses this after decisions
			// were sent, because the server-side count has changed.
			if (SOWEngagementsForApprovalList.Any() && SOWEngagementsForApprovalList.Count == RecordCount && !IsReloadRequired)
			{
				IsBusy = false;
				ItemTreshold = -1;
				return;
			}

			// Loads when the list is empty, when it is not yet complete, or when a filter run asks
			// for a restart.
			if (SOWEngagementsForApprovalList.Count <= 0 || SOWEngagementsForApprovalList.Count < RecordCount || IsFromFilter)
			{
				if (!isFromLoadMore)
				{
					ItemTreshold = 1;
				}

				// A filter run restarts at offset 0 and replaces the list; a load-more run
				// continues from the number of items already shown, in pages of 10. Example: with
				// 20 items loaded, the next request asks for items 20 to 29.
				FilterSOWEngagementForApprovalRequest.Offset = IsFromFilter ? 0 : SOWEngagementsForApprovalList.Count;
				FilterSOWEngagementForApprovalRequest.PageSize = 10;
				FilterSOWEngagementForApprovalRequest.ClientID = App.UserSession.CurrentUserInfo.ClientID;
				FilterSOWEngagementForApprovalRequest.LoggedonUser = App.UserSession.LoggedonUser;
				FilterSOWEngagementForApprovalRequest.IsFromFilter = IsFromFilter;

				if (IsFromFilter)
				{
					SelectedApproveOrDeclineSOWEngagement.Clear();
					// The temporary list is the accumulator that every page is merged into, so it
					// must be emptied when a new filter starts, or old results would mix with the
					// new ones.
					TempSOWEngagementsForApprovalList = new ObservableCollection<SOWEngagementInfo>();
					// Every filter field falls back to the session value or to an empty or zero
					// value when nothing is chosen, so the request never carries the
					// "SelectWithDots" placeholder text or a null.
					FilterSOWEngagementForApprovalRequest.ClientID = FilterApproveEngagementPageVM.SelectedDivision != null && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedDivision.Value) ? Convert.ToInt32(FilterApproveEngagementPageVM.SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID;
					FilterSOWEngagementForApprovalRequest.RequisitionTypeID = FilterApproveEngagementPageVM.SelectedRequisitionType != null && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedRequisitionType.Value) ? Convert.ToInt32(FilterApproveEngagementPageVM.SelectedRequisitionType.Value) : App.UserSession.SelectedRequisionType != null ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value ?? "0") : 0;
					FilterSOWEngagementForApprovalRequest.PrimaryManager = FilterApproveEngagementPageVM.SelectedSOWEngagementPrimaryManager != null &&
						FilterApproveEngagementPageVM.SelectedSOWEngagementPrimaryManager.PrimaryManager != CultureUtility.GetResxNameByValue("SelectWithDots") ?
						FilterApproveEngagementPageVM.SelectedSOWEngagementPrimaryManager.PrimaryManager : string.Empty;
					FilterSOWEngagementForApprovalRequest.ServiceProviderName = FilterApproveEngagementPageVM.SelectedSOWEngagementProvider != null &&
						FilterApproveEngagementPageVM.SelectedSOWEngagementProvider.ServiceProviderName != CultureUtility.GetResxNameByValue("SelectWithDots") ?
						FilterApproveEngagementPageVM.SelectedSOWEngagementProvider.ServiceProviderName : string.Empty;
					FilterSOWEngagementForApprovalRequest.OrgLevelID = FilterApproveEngagementPageVM.OrgLevelID;
					FilterSOWEngagementForApprovalRequest.EngagementName = FilterApproveEngagementPageVM.SelectedEngagementName;
					FilterSOWEngagementForApprovalRequest.IsSortInAscendingOrder = FilterApproveEngagementPageVM.IsSortInAscendingOrder;
					FilterSOWEngagementForApprovalRequest.SortColumnName = FilterApproveEngagementPageVM.SortBy != null ? FilterApproveEngagementPageVM.SortBy : string.Empty;
					FilterSOWEngagementForApprovalRequest.MinStartDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedStartMinDate).Date;
					FilterSOWEngagementForApprovalRequest.MaxStartDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedStartMaxDate).Date;
					FilterSOWEngagementForApprovalRequest.MinEndDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedEndMinDate).Date;
					FilterSOWEngagementForApprovalRequest.MaxEndDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedEndMaxDate).Date;
					FilterSOWEngagementForApprovalRequest.MinChangeRequestDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedChangeRequestMinDate).Date;
					FilterSOWEngagementForApprovalRequest.MaxChangeRequestDate = CultureUtility.GetDateValueInEnglish(FilterApproveEngagementPageVM.SelectedChangeRequestMaxDate).Date;
					int engagementId;
					// An engagement id that is empty or not a number is sent as 0.
					FilterSOWEngagementForApprovalRequest.EngagementID = !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedEngagementId) && int.TryParse(FilterApproveEngagementPageVM.SelectedEngagementId, out engagementId) ? engagementId : 0;
				}

				// IsBusy is set just before the call and cleared in the callback's finally block;
				// while it is true, further loads and the commands guarded by !IsBusy are refused.
				IsBusy = true;
				ServiceCaller.CallHostService<FilterSOWEngagementForApprovalRequest, FilterSOWEngagementForApprovalResponse>(FilterSOWEngagementForApprovalRequest, nameof(FilterSOWEngagementForApprovalRequest), r =>
				{
					try
					{
						if (r.ResultSuccess)
						{
							FilterSOWEngagementForApprovalResponseObject = r;
							RecordCount = r.RecordCount;
							IsVisibleNoRecords = RecordCount <= 0;

							if (r.SOWEngagementInfo.Count == 0)
							{
								ItemTreshold = -1;
							}
							
							foreach (var item in r.SOWEngagementInfo)
							{
								// Items are de-duplicated by EngagementChangeRequestID, so a page that
								// overlaps one already loaded adds nothing twice. Several change
								// requests for the same engagement are all kept.
								if (!TempSOWEngagementsForApprovalList.Any(p => p.EngagementChangeRequestID == item.EngagementChangeRequestID))
								{
									if (item != null)
									{									
										// IsStartDateVisible is overwritten for each new item, so
										// after the loop it reflects only the last item added.
										IsStartDateVisible = item.ChangeRequestDate != null && item.StartDate != null && item.StartDate.IsVisible;
										item.Justification = EntryTextValidation.HandleSpecialCharacters(item.Justification);
									}
									TempSOWEngagementsForApprovalList.Add(item);
								}
							}

							// A new collection is assigned instead of editing the bound one, so
							// SetProperty raises a change notification and the view rebinds.
							SOWEngagementsForApprovalList = TempSOWEngagementsForApprovalList.ToObservableCollection();


							// The provider and manager lists are only extended on unfiltered
							// loads, so the filter choices keep covering the whole set rather than
							// shrinking to the current filter result. Names are de-duplicated.
							if (!IsFromFilter)
							{
								if (r.SOWEngagementServiceProvider != null && r.SOWEngagementServiceProvider.Any())
								{
									foreach (var service in r.SOWEngagementServiceProvider)
									{
										if (!SOWEngagementServiceProviders.Any(q => q.ServiceProviderName == service.ServiceProviderName))
										{
											SOWEngagementServiceProviders.Add(service);
										}
									}
									FilterApproveEngagementPageVM.SOWEngagementServiceProviders = this.SOWEngagementServiceProviders;
								}
								if (r.SOWEngagementPrimaryManager != null && r.SOWEngagementPrimaryManager.Any())
								{
									foreach (var primary in r.SOWEngagementPrimaryManager)
									{
										if (!SOWEngagementPrimaryManagers.Any(p => p.PrimaryManager == primary.PrimaryManager))
										{
											SOWEngagementPrimaryManagers.Add(primary);
										}
									}
									FilterApproveEngagementPageVM.SOWEngagementPrimaryManagers = this.SOWEngagementPrimaryManagers;
								}
							}
						}
						else
						{
							DialogService.ShowMessage(r);
						}
						// IsFromFilter is reset only on the path that does not throw; the next
						// call is then treated as a plain load-more.
						IsFromFilter = false;
						return;
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex);
					}
					finally
					{
						IsBusy = false;
					}
				});
			}
		}

		/// <summary>
		/// Copies the session defaults (the current client's division and the requisition type) and
		/// the collected lookup lists into the filter page. The lists are passed by reference, so
		/// later additions to them also appear in the filter page.
		/// </summary>
		void BindFilterData()
		{
			FilterApproveEngagementPageVM.SelectedDivision = App.UserSession.CurrentUserInfo.DivisionDropDownItems.Where(division => division.Value == Convert.ToString(App.UserSession.CurrentUserInfo.ClientID)).FirstOrDefault();
			FilterApproveEngagementPageVM.SelectedRequisitionType = App.UserSession.SelectedRequisionType;
			FilterApproveEngagementPageVM.IsStartDateVisible = IsStartDateVisible;
			FilterApproveEngagementPageVM.SOWEngagementServiceProviders = SOWEngagementServiceProviders;
			FilterApproveEngagementPageVM.SOWEngagementPrimaryManagers = SOWEngagementPrimaryManagers;
		}

		/// <summary>
		/// Each pair of dates is checked only when both ends are filled in. The requisition type is
		/// required; the placeholder text counts as not selected. The first failing rule sets
		/// errorMessage.
		/// </summary>
		bool ValidateFilterRequest(out string errorMessage)
		{
			errorMessage = string.Empty;

			if(!string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedStartMinDate) && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedStartMaxDate) && !EntryTextValidation.ValidateMaxMin(FilterApproveEngagementPageVM.SelectedStartMinDate, FilterApproveEngagementPageVM.SelectedStartMaxDate, true, out errorMessage))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedEndMinDate) && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedEndMaxDate) && !EntryTextValidation.ValidateMaxMin(FilterApproveEngagementPageVM.SelectedEndMinDate, FilterApproveEngagementPageVM.SelectedEndMaxDate, true, out errorMessage))
			{
				return false;
			}

			if(FilterApproveEngagementPageVM.SelectedRequisitionType == null || string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedRequisitionType.Name) || FilterApproveEngagementPageVM.SelectedRequisitionType.Name == CultureUtility.GetResxNameByValue("SelectWithDots"))
			{
				errorMessage = CultureUtility.GetResxNameByValue("RequisitionType_Validation");
				return false;
			}

			if (!string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedChangeRequestMinDate) && !string.IsNullOrEmpty(FilterApproveEngagementPageVM.SelectedChangeRequestMaxDate) && !EntryTextValidation.ValidateMaxMin(FilterApproveEngagementPageVM.SelectedChangeRequestMinDate, FilterApproveEngagementPageVM.SelectedChangeRequestMaxDate, true, out errorMessage))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Calls the decline process.
		/// </summary>
		void CallDeclineProcess()
		{
			// Sends only the entries marked Decline. The result popup shows no decline button and
			// lists the decline outcomes.
			var selectedDeclineList = SelectedApproveOrDeclineSOWEngagement.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
			CallApproveDeclineServices(selectedDeclineList, (int)ApprovalActionType.Decline, result =>
			{
				IsBusy = false;
				CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
			});
		}

		/// <summary>
		/// Selects the engagement to perform action.
		/// </summary>
		/// <param name="actionType">Action type.</param>
		void SelectEngagementToPerformAction(ApprovalActionType actionType)
		{
			if (!IsAllSelected)
			{
				// Matching is by change request id, not engagement id, so one change request is
				// marked even if several of them share an engagement.
				SOWEngagementsForApprovalList.Where(x => x.EngagementChangeRequestID == SelectedApproveSOWEngagement.EngagementChangeRequestID).Select(c =>
				{
					c.SelectedActionType = actionType;
					return c;
				}).ToObservableCollection();

				var selectedEngagement = SelectedApproveOrDeclineSOWEngagement.Where(x => x.EngagementChangeRequestID == SelectedApproveSOWEngagement.EngagementChangeRequestID).FirstOrDefault();

				// Choosing Action (the neutral value) removes the entry from the pending
				// decisions; Approve or Decline adds it or updates the one already there.
				if ((int)actionType != (int)ApprovalActionType.None)
				{
					if (selectedEngagement == null)
					{
						//select engagement
						SelectedApproveOrDeclineSOWEngagement.Add(new ApproveOrDeclineSOWEngagement
						{
							ApprovalStepID = SelectedApproveSOWEngagement.ApprovalStepID,
							EngagementID = SelectedApproveSOWEngagement.EngagementID,
							DeclineReasonID = 0,
							EngagementChangeRequestID = SelectedApproveSOWEngagement.EngagementChangeRequestID,
							EngagementName = SelectedApproveSOWEngagement.EngagementName != null ? SelectedApproveSOWEngagement.EngagementName.FieldValue : string.Empty,
							SelectedActionType = actionType,
							Note = string.Empty
						});
					}
					else
					{
						selectedEngagement.SelectedActionType = actionType;
					}
				}
				else
				{
					if (selectedEngagement != null)
					{
						// remove engagement
						SelectedApproveOrDeclineSOWEngagement.Remove(selectedEngagement);
					}

					selectedEngagement = null;
				}
			}
			else // Select All
			{
				SOWEngagementsForApprovalList.Where(c => true).Select(c =>
				{
					c.SelectedActionType = actionType;
					return c;
				}).ToObservableCollection();

				// Select-all rebuilds the pending list from scratch, so no earlier individual
				// choices remain; choosing Action leaves it empty.
				SelectedApproveOrDeclineSOWEngagement.Clear();

				if ((int)actionType != (int)ApprovalActionType.None)
				{
					foreach (var item in SOWEngagementsForApprovalList)
					{
						SelectedApproveOrDeclineSOWEngagement.Add(new ApproveOrDeclineSOWEngagement
						{
							ApprovalStepID = item.ApprovalStepID,
							EngagementID = item.EngagementID,
							DeclineReasonID = 0,
							EngagementChangeRequestID = item.EngagementChangeRequestID,
							EngagementName = item.EngagementName != null ? item.EngagementName.FieldValue : string.Empty,
							SelectedActionType = actionType,
							Note = string.Empty
						});
					}
				}
				// The flag is reset so that the next single-row choice is not treated as
				// select-all.
				IsAllSelected = false;
			}

			// The apply button is shown only while at least one decision is pending.
			IsVisibleApplyDecision = SelectedApproveOrDeclineSOWEngagement.Any();
		}

		/// <summary>
		/// Shows the action popup.
		/// </summary>
		void ShowActionPopup()
		{
			// The popup view is built once and reused afterwards.
			if (ActionSelectionPopupContent == null)
			{
				var actionSelectionPopup = new TelnotraActionSelectionPopup(false, true);
				actionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected", BindingMode.Default));
				actionSelectionPopup.ApplyActionCommand = ApplyActionCommand;
				ActionSelectionPopupContent = new ContentView
				{
					Content = actionSelectionPopup,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
			}
		}

		/// <summary>
		/// Performs the selected approvals and declines.
		/// </summary>
		void PerformApprovesAndDeclines()
		{
			IsAllSelected = false;
			if (SelectedApproveOrDeclineSOWEngagement != null && SelectedApproveOrDeclineSOWEngagement.Any())
			{
				var selectedApproveList = SelectedApproveOrDeclineSOWEngagement.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
				var selectedDeclineList = SelectedApproveOrDeclineSOWEngagement.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

				// When both kinds are pending, the approvals are sent first; the result popup then
				// offers a decline button, which runs CallDeclineProcess for the declines.
				if (selectedApproveList.Any() && selectedDeclineList.Any())
				{
					CallApproveDeclineServices(selectedApproveList, (int)ApprovalActionType.Approve, result =>
					{
						IsBusy = false;
						CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), true, true);
					});
				}
				else if (selectedApproveList.Any())
				{
					CallApproveDeclineServices(selectedApproveList, (int)ApprovalActionType.Approve, result =>
					{
						IsBusy = false;
						CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
					});
				}
				else if (selectedDeclineList.Any())
				{
					// A decline-only batch goes straight to the decline call.
					IsBusy = false;
					CallDeclineProcess();
				}
			}
		}

		/// <summary>
		/// Sends the approvals or declines to the service.
		/// </summary>
		/// <param name="approveDeclines">Engagements to approve or decline.</param>
		/// <param name="actionTypeID">Action type identifier.</param>
		/// <param name="callback">Callback with the service response.</param>
		void CallApproveDeclineServices(List<ApproveOrDeclineSOWEngagement> approveDeclines, int actionTypeID, Action<ApproveOrDeclineSOWEngagementResponse> callback)
		{
			// A second submission while a call is running is dropped, and its callback never runs.
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			var approveOrDeclineRequest = new ApproveOrDeclineSOWEngagementRequest
			{
				ContactID = App.UserSession.CurrentUserInfo.ContactID,
				ActionTypeID = actionTypeID,
				LoggedonUser = App.UserSession.LoggedonUser,
				SOWEngagements = approveDeclines
			};
			ServiceCaller.CallHostService<ApproveOrDeclineSOWEngagementRequest, ApproveOrDeclineSOWEngagementResponse>(approveOrDeclineRequest, nameof(ApproveOrDeclineSOWEngagementRequest), r =>
			{
				try
				{
					callback(r);
				}
				catch (Exception ex)
				{
					LoggerService.LogException(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		/// <summary>
		/// Calls the approve popup.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="hasDeclines">If set to <c>true</c> has declines.</param>
		/// <param name="hasApprovals">If set to <c>true</c> has approvals.</param>
		void CallApprovePopup(ApproveOrDeclineSOWEngagementResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
		{
			var successSOWEngagements = new List<SuccessFailSOWEngagement>();
			var failedSOWEngagements = new List<SuccessFailSOWEngagement>();

			successSOWEngagements = response.SuccessSOWEngagement;
			failedSOWEngagements = response.FailedSOWEngagement;

			// The rows reported are the pending entries of the kind that was just sent: approvals
			// when hasApprovals is set, declines otherwise.
			var approveList = SelectedApproveOrDeclineSOWEngagement.Where(item => item.SelectedActionType == (hasApprovals ? ApprovalActionType.Approve : ApprovalActionType.Decline)).ToList();
			var approvePopup = new TelnotraApprovalPopup(hasDeclines, false) { HeaderCaption = title };
			if (hasDeclines)
			{
				approvePopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
			}
			approvePopup.CloseActionPopupCommand = CloseActionPopupCommand;
			IsApprovePopupVisible = true;
			ApprovePopOverConentview.Content = approvePopup;
			var userMessageDetail = new List<MessageApprove>();
			// When nothing succeeded and the service returned messages, those messages are shown
			// in place of the per-engagement rows.
			if (successSOWEngagements.Count == 0 && response.ResultMessages.Count > 0)
			{
				foreach (var Message in response.ResultMessages)
				{
					var errorMessage = new MessageApprove();
					errorMessage.Title = Message.Message.ToString();
					errorMessage.IsSuccess = false;
					userMessageDetail.Add(errorMessage);
				}
				approvePopup.ErrorMessages = userMessageDetail;
			}
			else
			{
				// Each row starts as failed and is marked succeeded only if its EngagementID is in
				// the success list. A match in the failure list wins, because that list is checked
				// second.
				foreach (var engagement in approveList)
				{
					var item = new MessageApprove();
					item.PkID = engagement.EngagementID.ToString();
					// Commas in the name are replaced with " .. " before it is shown.
					item.Title = engagement.EngagementName.Replace(",", " .. ");
					item.IsSuccess = false;
					foreach (var successItem in successSOWEngagements)
					{
						// Any success or failure entry marks the list for reload when the popup
						// closes.
						IsReloadRequired = true;
						if (successItem.EngagementID == engagement.EngagementID)
						{
							item.IsSuccess = true;
						}
					}
					foreach (var failedItem in failedSOWEngagements)
					{
						IsReloadRequired = true;
						if (failedItem.EngagementID == engagement.EngagementID)
						{
							item.IsSuccess = false;
						}
					}
					userMessageDetail.Add(item);
				}
				approvePopup.SuccessMessages = userMessageDetail;

			}
		}
		#endregion
	}
}
