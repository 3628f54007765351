using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Filter RFP List Page ViewModel
    /// </summary>
    public class FilterRFPListPageViewModel : BaseListViewModel
    {
        #region Fields

        /// <summary>
        /// Business Unit Caption
        /// </summary>
        string _businessUnitCaption;

        /// <summary>
        /// Business Unit Caption Visiblity Flag.
        /// Set as Visible if Available From API else Hidden
        /// </summary>
        bool _bussinessUnitIsVisible;

        /// <summary>
        /// Is Division Flag
        /// </summary>
        bool _isDivision;

        /// <summary>
        /// Division Selected value holder to be display
        /// </summary>
        string _division;

        /// <summary>
        /// Selected Division
        /// </summary>
        DropDownItem _selectedDivision;

        /// <summary>
        /// Business Unit Selected value holder to be display
        /// </summary>
        string _businessUnit;

        /// <summary>
        /// Organization Level 
        /// </summary>
        int _orgLevelID;

        /// <summary>
        /// Selected Business Unit Level 2
        /// </summary>
        BusinessUnit _selectedBusinessUnit;

        /// <summary>
        /// Division Visibility
        /// </summary>
        bool _divisionVisisbility;

        /// <summary>
        /// Holds ID value
        /// </summary>
        string _iD;

        /// <summary>
        /// Holds Name value
        /// </summary>
        string _name;

        /// <summary>
        /// Holds Minumum Start Date value
        /// </summary>
        string _minStartDate;

        /// <summary>
        /// Holds Maximum Start Date value
        /// </summary>
        string _maxStartDate;

        /// <summary>
        /// Holds Minumum End Date value
        /// </summary>
        string _minEndDate;

        /// <summary>
        /// Holds Maximum End Date value
        /// </summary>
        string _maxEndDate;

        /// <summary>
        /// Holds Minumum Estimated Cost value
        /// </summary>
        string _minEstimatedCost;

        /// <summary>
        /// Holds Maximum Estimated Cost value
        /// </summary>
        string _maxEstimatedCost;

        /// <summary>
        /// Holds Primary Manager value
        /// </summary>
        string _primaryManager;

        /// <summary>
        /// Holds Estimated Cost Caption
        /// </summary>
        string _estimatedCostCaption;

        /// <summary>
        /// Sort By Command
        /// </summary>
        ICommand _sortByCommand;

        /// <summary>
        /// Clear Command
        /// </summary>
        Command<string> _clearCommand;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets business unit caption
        /// </summary>
        public string BusinessUnitCaption
        {
            get { return _businessUnitCaption; }
            set { SetProperty(ref _businessUnitCaption, value); }
        }

        public bool BussinessUnitIsVisible
        {
            get
            {
                return _bussinessUnitIsVisible;
            }
            set
            {
                SetProperty(ref _bussinessUnitIsVisible, value);
            }
        }
        /// <summary>
        /// Gets or sets is division flag
        /// </summary>
        public bool IsDivision
        {
            get { return _isDivision; }
            set { SetProperty(ref _isDivision, value); }
        }

        /// <summary>
        /// Gets or sets selected division text for Filtering
        /// </summary>
        public string Division
        {
            get { return _division; }
            set { SetProperty(ref _division, value); }
        }

        /// <summary>
        /// Gets or sets for Selected Division
        /// </summary>
        public DropDownItem SelectedDivision
        {
            // The getter never returns null: it lazily creates an empty item, which also makes the
            // change check in the setter possible on first use.
            get { return _selectedDivision ?? (_selectedDivision = new DropDownItem()); }
            set
            {
                // A change is detected only when both the old and new items exist and their Value
                // differs; clearing to null or the first assignment after construction skip this
                // reset.
                if (_selectedDivision != null && value != null && _selectedDivision.Value != value.Value)
                {
                    // The session selection is first replaced with a fresh empty item and then
                    // with the chosen one, so the session ends up holding the same instance as
                    // this view model.
                    App.UserSession.SelectedDivision = new DropDownItem();
                    App.UserSession.SelectedDivision = value;

                    // A business unit belongs to a division, so the chosen unit text and its org
                    // level ID are wiped whenever the division changes.
                    BusinessUnit = string.Empty;
                    OrgLevelID = 0;
                }

                SetProperty(ref _selectedDivision, value);
                // Division is the display text; it keeps its old value when null is assigned, so
                // clearing must blank it separately.
                if (value != null) Division = value.Name;
            }
        }

        /// <summary>
        /// Gets or sets for Business Unit which holds value of Business UnitText Entry Value
        /// </summary>
        public string BusinessUnit
        {
            get { return _businessUnit; }
            set { SetProperty(ref _businessUnit, value); }
        }

        /// <summary>
        /// Gets or sets for Organization level2 id which holds value of organization id
        /// </summary>
        public int OrgLevelID
        {
            get { return _orgLevelID; }
            set { SetProperty(ref _orgLevelID, value); }
        }

        /// <summary>
        /// Gets or sets for Business Unit
        /// </summary>
        public BusinessUnit SelectedBusinessUnit
        {
            get { return _selectedBusinessUnit; }
            set
            {
                // On null only the selected object is cleared; BusinessUnit and OrgLevelID keep
                // their last values unless reset elsewhere.
                SetProperty(ref _selectedBusinessUnit, value);
                if (value != null)
                {
                    BusinessUnit = value.OrgLevelName;
                    OrgLevelID = value.OrgLevelChildID;
                }
            }
        }

        /// <summary>
        /// Gets Division List
        /// </summary>
        List<DropDownItem> divisionList
        {
            // Read straight from the session on every access, so it reflects the current user's
            // divisions without caching.
            get { return App.UserSession.CurrentUserInfo.DivisionDropDownItems; }

        }


        public bool DivisionVisisbility
        {
            get
            {
                return _divisionVisisbility;
            }
            set
            {
                SetProperty(ref _divisionVisisbility, value);
            }
        }

        /// <summary>
        /// Gets or sets for id  
        /// </summary>
        public string ID
        {
            get { return _iD; }
            // Non-numeric characters are filtered before storing, so the ID field only ever holds
            // what AllowNumeric lets through.
            set { SetNumericProperty(ref _iD, EntryTextValidation.AllowNumeric(value)); }
        }

        /// <summary>
        /// Gets or sets for Name   
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Gets or sets for Start Date   
        /// </summary>
        public string MinStartDate
        {
            get { return _minStartDate; }
            set { SetProperty(ref _minStartDate, value); }
        }

        /// <summary>
        /// Gets or sets for Start Date  
        /// </summary>
        public string MaxStartDate
        {
            get { return _maxStartDate; }
            set { SetProperty(ref _maxStartDate, value); }
        }

        /// <summary>
        /// Gets or sets for End Date  
        /// </summary>
        public string MinEndDate
        {
            get { return _minEndDate; }
            set { SetProperty(ref _minEndDate, value); } 
        }

        /// <summary>
        /// Gets or sets for End Date  
        /// </summary>
        public string MaxEndDate
        {
            get { return _maxEndDate; }
            set { SetProperty(ref _maxEndDate, value); }
        }
        
        /// <summary>
        /// Gets or sets for Estimated fro From value   
        /// </summary>
        public string MinEstimatedCost
        {
            get { return _minEstimatedCost; }
            // Unlike ID, the cost range is stored through SetNumericProperty without the
            // AllowNumeric filter.
            set { SetNumericProperty(ref _minEstimatedCost, value); }
        }

        /// <summary>
        /// Gets or sets for To Value   
        /// </summary>
        public string MaxEstimatedCost
        {
            get { return _maxEstimatedCost; }
            set { SetNumericProperty(ref _maxEstimatedCost, value); }
        }
        /// <summary>
        /// Gets or sets for PrimaryManager   
        /// </summary>
        public string PrimaryManager
        {
            get { return _primaryManager; }
            set { SetProperty(ref _primaryManager, value); }
        }

        /// <summary>
        /// Gets or sets Estimated Cost Caption
        /// </summary>
        public string EstimatedCostCaption
        {
            get { return _estimatedCostCaption; }
            set { SetProperty(ref _estimatedCostCaption, value); }
        }
        #endregion

        #region constructor

        public FilterRFPListPageViewModel()
        {
            try
            {
                // Division picking is shown only to admin users; a missing session or user info is
                // logged instead of crashing the page.
                DivisionVisisbility = App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.AdminUser;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Sort By Command
        /// </summary>
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command(obj =>

                {
                    // The name passed selects which server request supplies the sortable columns
                    // for this list.
                    SortColumnMethod("SOWRFPApprovalColumnsToSortRequest", b =>
                    {
                        try
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
                            // Navigation is marshalled to the UI thread because the callback may
                            // arrive on a background thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally { IsBusy = false; }
                    });
                },
                _ =>
                   {
                       // Blocks repeated taps while a sort column request is in flight.
                       return !IsBusy;
                   })
                );

            }
            set
            {
                _sortByCommand = value;
            }
        }

        /// <summary>
        /// Clear Command
        /// </summary>
        public Command<string> ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        /// <summary>
        /// Handle Clear Command
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "sortby":
                        this.SelectedSortBy = null;
                        this.SortBy = string.Empty;
                        break;
                    case "sortorder":
                        this.SelectedSortOrderBy = null;
                        this.SortOrderByText = string.Empty;
                        break;
                    case "division":
                        // Because the getter recreates an empty item after null, a later division
                        // pick will compare against that empty item rather than trigger the reset.
                        this.SelectedDivision = null;
                        this.Division = string.Empty;
                        break;
                    case "id":
                        this.ID = string.Empty;
                        break;
                    case "name":
                        this.Name = string.Empty;
                        break;
                    case "businessunit":
                        this.SelectedBusinessUnit = null;
                        this.BusinessUnit = string.Empty;
                        this.OrgLevelID = 0;
                        break;
                    case "primarymanager":
                        this.PrimaryManager = string.Empty;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
