/*
 * Backs a filter form for approval adjustments whose criteria are bound properties; numeric
 * criteria go through EntryTextValidation before SetNumericProperty stores them. A division is
 * chosen on a SelectionPage opened with this instance, and SelectedItemCommand copies the picked
 * item into SelectedDivision, which fills the Division text. Business units are fetched from the
 * host service into BusinessUnitList before their list page opens, and sort columns are requested
 * through the base SortColumnMethod. The navigation commands cannot execute while IsBusy is true.
 * ClearCommand resets one field chosen by a lowercase key.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using CalbeNex.Models;
using Xamarin.Essentials;
using CalbeNex.Utilities;
using System.Windows.Input;
using CalbeNex.Controls;
using Xamarin.Forms;
using CalbeNex.CoreServices;
using Xamarin.CommunityToolkit.ObjectModel;

namespace CalbeNex.ViewModels
{
    public class FilterApproveAdjustmentPageViewModel : BaseListViewModel
    {
		private string _selectedResource;
		private string _selectedSupplierName;
		private string _selectedType;
		private string _division;
		private string _sortColumnName;
		private DropDownItem _selectedDivision;
		private bool _isDivision;
		private string _descp;
		private string _businessUnit;
		private string _minPayAmount;
		private string _maxPayAmount;
		private string _minCustomerAmount;
		private string _maxCustomerAmount;
		private string _engagementName;
		private string _engagementID;
		/// <summary>
		/// Holds the OrgLevelChildID of the chosen business unit, not an ID the user types.
		/// </summary>
		private int _orgLevelID;
		private BusinessUnit _selectedBusinessUnit;
		private string _adjustmentID;
		private string _minSubmittedDate;
		private string _maxSubmittedDate;
		private string _projectName;
		private string _projectVersion;
		private string _resourceCode;
		private Command<string> _clearCommand;
		private ICommand _divisionCommand;
		private ICommand _selectedItemCommand;
		private ICommand _sortByCommand;
		private List<BusinessUnit> _businessUnitList;
		private ICommand _businessUnitCommand;
		private ICommand _selectBusinessCommand;
		private string _supplierNameLabelCaption;

		public string SelectedResource
		{
			get => _selectedResource;
			set { SetProperty(ref _selectedResource, value); }
		}
		public string SelectedSupplierName
		{
			get => _selectedSupplierName;
			set { SetProperty(ref _selectedSupplierName, value); }
		}
		public string SelectedType
		{
			get => _selectedType;
			set { SetProperty(ref _selectedType, value); }
		}
		public string Division
		{
			get => _division;
			set { SetProperty(ref _division, value); }
		}
		public string SortColumnName
		{
			get => _sortColumnName;
			set { SetProperty(ref _sortColumnName, value); }
		}

		public DropDownItem SelectedDivision
		{
			get => _selectedDivision;
			// A null value leaves Division unchanged, which is why the clear handler also empties
			// Division itself.
			set { SetProperty(ref _selectedDivision, value);
				if (value != null)
				{
					Division = value.Name;
				}
			}
		}
		public bool IsDivision
		{
			get => _isDivision;
			set { SetProperty(ref _isDivision, value); }
		}

		public string Descp
		{
			get => _descp;
			set
			{ SetProperty(ref _descp, value); }
		}
		public string BusinessUnit
		{
			get => _businessUnit;
			set
			{ SetProperty(ref _businessUnit, value); }
		}
		public string MinPayAmount
		{
			get => _minPayAmount;
			// The typed text is filtered by AllowNumericWithSign before it is stored; the other
			// three amount fields do the same.
			set
			{ SetNumericProperty(ref _minPayAmount, EntryTextValidation.AllowNumericWithSign(value)); }
		}
		public string MaxPayAmount
		{
			get => _maxPayAmount;
			set
			{ SetNumericProperty(ref _maxPayAmount, EntryTextValidation.AllowNumericWithSign(value)); }
		}
		public string MinCustomerAmount
		{
			get => _minCustomerAmount;
			set
			{ SetNumericProperty(ref _minCustomerAmount, EntryTextValidation.AllowNumericWithSign(value)); }
		}
		public string MaxCustomerAmount
		{
			get => _maxCustomerAmount;
			set
			{ SetNumericProperty(ref _maxCustomerAmount, EntryTextValidation.AllowNumericWithSign(value)); }
		}
		public string EngagementName
		{
			get => _engagementName;
			set
			{ SetProperty(ref _engagementName, value); }
		}
		public string EngagementID
		{
			get => _engagementID;
			// Uses AllowNumeric without a sign, unlike the amount fields; AdjustmentID is filtered
			// the same way.
			set
			{ SetNumericProperty(ref _engagementID, EntryTextValidation.AllowNumeric(value)); }
		}
		public int OrgLevelID
		{
			get => _orgLevelID;
			set
			{ SetProperty(ref _orgLevelID, value); }
		}
		public BusinessUnit SelectedBusinessUnit
		{
			get => _selectedBusinessUnit;
			set
			{
				// A null unit leaves OrgLevelID and the BusinessUnit text as they were, so
				// clearing has to reset the text separately.
				SetProperty(ref _selectedBusinessUnit, value);
				if (value != null)
				{
					OrgLevelID = value.OrgLevelChildID;
					BusinessUnit = value.OrgLevelName;
				}
			}
		}
		public string AdjustmentID
		{
			get => _adjustmentID;
			set
			{ SetNumericProperty(ref _adjustmentID, EntryTextValidation.AllowNumeric(value)); }
		}
		public List<BusinessUnit> BusinessUnitList
		{
			get => _businessUnitList;
			set { SetProperty(ref _businessUnitList, value); }
		}
		public string MinSubmittedDate
		{
			get => _minSubmittedDate;
			set
			{ SetProperty(ref _minSubmittedDate, value); }
		}
		public string MaxSubmittedDate
		{
			get => _maxSubmittedDate;
			set
			{ SetProperty(ref _maxSubmittedDate, value); }
		}
		public string ProjectName
		{
			get => _projectName;
			set
			{ SetProperty(ref _projectName, value); }
		}
		public string ProjectVersion
		{
			get => _projectVersion;
			set
			{ SetProperty(ref _projectVersion, value); }
		}
		public string ResourceCode
		{
			get => _resourceCode;
			set { SetProperty(ref _resourceCode, value); }
		}
		public string SupplierNameLabelCaption
		{
			get => _supplierNameLabelCaption;
			set { SetProperty(ref _supplierNameLabelCaption, value); }
		}

		public FilterApproveAdjustmentPageViewModel()
		{
			try
			{

				// Joins two translated resource strings with " / " to form a single label.
				SupplierNameLabelCaption = CultureUtility.GetResxNameByValue("Supplier_Name") + " / " + CultureUtility.GetResxNameByValue("Service_Provider");

				// Copies the current user's division items into the base SelectionList used by the
				// selection page.
				SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
				// The division filter is offered only when there is a real choice: with one
				// division IsDivision stays false.
				if (SelectionList.Count > 1)
				{
					IsDivision = true;
				}
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}

		}

		public Command<string> ClearCommand
		{
			// Created on first access and then reused; with no canExecute it stays enabled while
			// IsBusy is true.
			get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));

			set => _clearCommand = value;
		}
		public ICommand DivisionCommand
		{
			get => _divisionCommand ?? (_divisionCommand = new Command((obj) =>
			{
				try
				{
					// TitleName is set before navigating, and this instance is passed along with
					// the new SelectionPage.
					TitleName = CultureUtility.GetResxNameByValue("Division");
					AppNavigationService.NavigateTo<FilterApproveAdjustmentPageViewModel>(new SelectionPage(), this);
					return;
				}
				catch (Exception ex)
				{
					LoggerService.LogException(ex, true);
				}

			}, _ => !IsBusy));

			set => _divisionCommand = value;
		}
		public ICommand SelectedItemCommand
		{
			get => _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
			{
				try
				{
					// If SelectedItem is not a DropDownItem, the cast gives null and Division
					// keeps its earlier text.
					SelectedDivision = SelectedItem as DropDownItem;
					AppNavigationService.GoBack();
					return;
				}
				catch (Exception ex)
				{
					LoggerService.LogException(ex, true);
				}

			}, _ => !IsBusy));

			set => _selectedItemCommand = value;
		}
		public ICommand SortByCommand
		{
			get => _sortByCommand ?? (_sortByCommand = new Command((obj) =>
			{
				// The callback runs once the sort-column response arrives; navigation is queued to
				// the main thread because the callback may run elsewhere.
				SortColumnMethod("GetAdjustmentColumnsToSortRequest",
				(response) =>
				{
					try
					{
						TitleName = CultureUtility.GetResxNameByValue("Sort_By");
						Device.BeginInvokeOnMainThread(() => {
							AppNavigationService.NavigateTo(this, new SortByPageViewModel());
						});
						return;
					}
					catch (Exception ex)
					{
						LoggerService.LogException(ex, true);
						return;
					}
					finally
					{ IsBusy = false; }
				});
			}, _ => !IsBusy));

			set => _sortByCommand = value;
		}
		public ICommand BusinessUnitCommand
		{
			get => _businessUnitCommand ?? (_businessUnitCommand = new Command((obj) =>
			{
				// GetBusinessUnit checks IsBusy itself, so a second call while a request is
				// pending returns at once.
				GetBusinessUnit();
				return;

			}, _ => !IsBusy));

			set => _businessUnitCommand = value;
		}
		public ICommand SelectBusinessCommand
		{
			get => _selectBusinessCommand ?? (_selectBusinessCommand = new Command((obj) =>
			{
				try
				{
					// Only closes the current page; it reads no selection here.
					AppNavigationService.GoBack();
					return;
				}
				catch (Exception ex)
				{
					LoggerService.LogException(ex, true);
				}

			}, _ => !IsBusy));

			set => _selectBusinessCommand = value;
		}

		/// <summary>
		/// Keys must match the lowercase cases exactly; any other key, including null, falls
		/// through and changes nothing.
		/// </summary>
		private void HandleClearCommand(string fieldName)
		{
			try
			{
				switch (fieldName)
				{
					case "sortby":
						// Paired fields reset both the selected object and its text, because
						// setting the selection to null does not clear the text.
						SelectedSortBy = null;
						SortBy = string.Empty;
						break;
					case "sortorder":
						SelectedSortOrderBy = null;
						SortOrderByText = string.Empty;
						break;
					case "division":
						SelectedDivision = null;
						Division = string.Empty;
						break;
					case "suppliername":
						SelectedSupplierName = string.Empty;
						break;
					case "adjustmentid":
						AdjustmentID = string.Empty;
						break;
					case "type":
						SelectedType = string.Empty;
						break;
					case "engagementname":
						EngagementName = string.Empty;
						break;
					case "engagementid":
						EngagementID = string.Empty;
						break;
					case "projectname":
						ProjectName = string.Empty;
						break;
					case "projectversion":
						ProjectVersion = string.Empty;
						break;
					case "resourcecode":
						ResourceCode = string.Empty;
						break;
					case "businessunit":
						SelectedBusinessUnit = null;
						BusinessUnit = string.Empty;
						break;
					case "minpayamount":
						MinPayAmount = string.Empty;
						break;
					case "maxpayamount":
						MaxPayAmount = string.Empty;
						break;
					case "mincustomeramount":
						MinCustomerAmount = string.Empty;
						break;
					case "maxcustomeramount":
						MaxCustomerAmount = string.Empty;
						break;
				}


			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}


		}

		private void GetBusinessUnit()
		{
			try
			{
				// IsBusy is set before the request is built, so both this guard and the commands'
				// canExecute block a duplicate call.
				if (IsBusy) { return; }

				IsBusy = true;
				var request = new BusinessUnitRequest()
				{
					ClientID = App.UserSession.CurrentUserInfo.ClientID,
					LoggedonUser = App.UserSession.LoggedonUser
				};
				// The callback stores the count and list on this instance before navigating, which
				// passes this instance to NavigateTo.
				ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(request, "BusinessUnitRequest", (r) =>
				{
					if (r.ResultSuccess == true)
					{
						// RecordCount is taken from the returned list, e.g. three units give 3 and
						// leave the no-records flag false.
						RecordCount = r.BusinessUnits.Count;
						BusinessUnitList = r.BusinessUnits;

						try
						{
							Device.BeginInvokeOnMainThread(() =>
							{

								TitleName = CultureUtility.GetResxNameByValue("Business_Unit");
								AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel());

							});
						}
						catch (Exception ex)
						{
							LoggerService.LogException(ex, true);
						}
						finally
						{
							// Runs right after the navigation is queued, not after the page has
							// opened.
							IsBusy = false;
						}
					}
					else
					{
						// On failure IsBusy is cleared here, so the busy-gated commands are
						// enabled again after an error.
						IsBusy = false;
						// The failed response is handed to the dialog service to show to the user.
						DialogService.ShowMessage(r, "");
					}
					// On failure RecordCount is not updated, so this flag reflects whatever count
					// was set earlier.
					IsVisibleNoRecords = RecordCount < 1;
				});


			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}
		}

	}
}
