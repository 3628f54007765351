using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class FilterSOWRequisitionPageViewModel : BaseListViewModel
    {
        #region Fields
        /// <summary>
        /// Business Unit List
        /// </summary>
        List<BusinessUnit> _businessUnitList;

        /// <summary>
        /// Selected Division
        /// </summary>
        DropDownItem _selectedDivision;

        /// <summary>
        /// Division Text Holder to Display
        /// </summary>
        string _division;

        /// <summary>
        /// Business Unit Caption
        /// </summary>
        string _bussinessUnitCaption;

        /// <summary>
        /// Is Business Unit Visible
        /// </summary>
        bool _isBusinessUnitVisible;

        /// <summary>
        /// Estimated Cost Caption
        /// </summary>
        string _estimatedCostCaption;

        /// <summary>
        /// Is Estimated Cost Visible
        /// </summary>
        bool _isEstimatedCostVisible;

        /// <summary>
        /// Gets or sets Filter Fields List
        /// </summary>
        List<FilterWELNEVIKField> _filterWelnevikFieldList;
     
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
        /// Request Type Caption Text
        /// </summary>
        string _requisitionTypeDefault;

        /// <summary>
        /// Selected Request Type
        /// </summary>
        DropDownItem _selectedRequisitionType;

        /// <summary>
        /// Holds Request Type id Value
        /// </summary>
        int _requisitionTypeID;

        /// <summary>
        /// Request Type Text Holder to Display
        /// </summary>
        string _reqTypeName;

        /// <summary>
        /// Service Provider
        /// </summary>
        string _serviceProvider;

        /// <summary>
        /// Requisition Name
        /// </summary>
        string _reqName;

        /// <summary>
        /// Requisition ID
        /// </summary>
        string _reqID;

        /// <summary>
        /// Requisition Minimum Start Date
        /// </summary>
        string _minReqStartDate;

        /// <summary>
        /// Requisition Maximum Start Date
        /// </summary>
        string _maxReqStartDate;

        /// <summary>
        /// Requisition Minimum End Date
        /// </summary>
        string _minReqEndDate;

        /// <summary>
        /// Requisition Maximum End Date
        /// </summary>
        string _maxReqEndDate;

        /// <summary>
        /// Requisition Minimum Estimated Cost
        /// </summary>
        string _minEstimatedCost;

        /// <summary>
        /// Requisition Maximum Estimated Cost
        /// </summary>
        string _maxEstimatedCost;

        /// <summary>
        /// Requisition Primary Manager
        /// </summary>
        string _primaryManager;

        /// <summary>
        /// Requisition Location
        /// </summary>
        string _location;

        /// <summary>
        /// Sort By Command
        /// </summary>
        ICommand _sortByCommand;

        /// <summary>
        /// Clear Command
        /// </summary>
        ICommand _clearCommand;

        /// <summary>
        /// Gets or sets Command for Division
        /// </summary>
        ICommand _divisionCommand;

        /// <summary>
        /// Gets or sets Selected Item Command
        /// </summary>
        ICommand _selectedItemCommand;

        /// <summary>
        /// Gets or sets Command for Business Unit
        /// </summary>
        ICommand _businessUnitCommand;

        /// <summary>
        /// Requisition Type Command
        /// </summary>
        ICommand _requisitionTypeCommand;

        /// <summary>
        /// Item Selected Command
        /// </summary>
        ICommand _itemSelectedCommand;

        /// <summary>
        /// Gets or sets Select Business Command
        /// </summary>
        ICommand _selectBusinessCommand;
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public FilterSOWRequisitionPageViewModel(List<FilterWELNEVIKField> filterWELNEVIKFields = null)
        {
            try
            {
                // A null list is stored as null but the getter replaces it with an empty list, so
                // SetWELNEVIKFields then simply finds nothing to apply.
                FilterWelnevikFieldList = filterWELNEVIKFields;
                SetWELNEVIKFields();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Set the Field Values in XAML for Entering Values
        /// </summary>
        private void SetWELNEVIKFields()
        {
            // The getter never returns null, so this check only guards against a subclass or later
            // change to the property.
            if (FilterWelnevikFieldList != null)
            {
                foreach (FilterWELNEVIKField filterWELNEVIKField in FilterWelnevikFieldList)
                {
                    // Each field entry drives both visibility and caption; the caption is only
                    // copied when the field is visible, so a hidden field keeps whatever caption
                    // it had.
                    if (filterWELNEVIKField.FieldID == (int)FilterWELNEVIKFieldID.BusinessUnit)
                    {
                        IsBusinessUnitVisible = filterWELNEVIKField.IsVisible;
                        if (IsBusinessUnitVisible)
                        {
                            BusinessUnitCaption = filterWELNEVIKField.Caption;
                        }
                    }
                    // If the list has several entries for the same field ID, the last one wins.
                    if (filterWELNEVIKField.FieldID == (int)FilterWELNEVIKFieldID.EstimatedCost)
                    {
                        IsEstimatedCostVisible = filterWELNEVIKField.IsVisible;
                        if (IsEstimatedCostVisible)
                        {
                            EstimatedCostCaption = filterWELNEVIKField.Caption;
                        }
                    }
                }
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
                    case "requisitiontype":
                        this.SelectedRequisitionType = null;
                        this.ReqTypeName = string.Empty;
                        break;
                    case "serviceprovider":
                        this.ServiceProvider = string.Empty;
                        break;
                    case "reqname":
                        this.ReqName = string.Empty;
                        break;
                    case "reqid":
                        this.ReqID = string.Empty;
                        break;
                    case "minestimatedcost":
                        this.MinEstimatedCost = string.Empty;
                        break;
                    case "maxestimatedcost":
                        this.MaxEstimatedCost = string.Empty;
                        break;
                    case "primarymanager":
                        this.PrimaryManager = string.Empty;
                        break;
                    case "location":
                        this.Location = string.Empty;
                        break;
                    case "division":
                        // Assigning null still runs the division setter, which resets requisition
                        // type and org level and reloads requisition types from the server.
                        this.SelectedDivision = null;
                        this.Division = string.Empty;
                        break;
                    case "businessunit":
                        this.SelectedBusinessUnit = null;
                        this.BusinessUnit = string.Empty;
                        break;
                    case "sortby":
                        this.SelectedSortBy = null;
                        this.SortBy = string.Empty;
                        break;
                    case "sortorder":
                        this.SelectedSortOrderBy = null;
                        this.SortOrderByText = string.Empty;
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


        /// <summary>
        /// Get Business Unit
        /// </summary>
        private void GetBusinessUnit()
        {
            // Guard against overlapping business unit requests; IsBusy is set before the call so
            // the command's can-execute turns false immediately.
            if (IsBusy) return;
            IsBusy = true;

            BusinessUnitRequest request = new BusinessUnitRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,                              
            };

            ServiceCaller.CallHostService<BusinessUnitRequest, BusinessUnitResponse>(request, "BusinessUnitRequest", (r) =>
            {
                if (r.ResultSuccess)
                {
                    // RecordCount drives the no-records flag below; for example 0 units gives
                    // IsVisibleNoRecords true.
                    RecordCount = r.BusinessUnits.Count;
                    BusinessUnitList = r.BusinessUnits;
                    try
                    {
                        // Navigation happens on the UI thread since the service callback may not.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Business_Unit", false);
                            AppNavigationService.NavigateTo(this, new BusinessUnitListPageViewModel());
                        });
                    }

                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }

                    finally { IsBusy = false; }
                }
                else
                {
                    DialogService.ShowMessage(r, "");
                    IsBusy = false;
                }
                // Runs for both outcomes, so a failed request uses whatever RecordCount held
                // before.
                IsVisibleNoRecords = (RecordCount < 1) ? true : false;
            });
        }


        /// <summary>
        /// Update Requisition field
        /// </summary>
        private void UpdateRequisitionField()
        {
            try
            {
                RequisitionSelectionRequest reqTypeRequest = new RequisitionSelectionRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    ReqTypeId = ((int)RequisitionType.StatementOfWork).ToString(),
                    LoggedonUser = App.UserSession.LoggedonUser,                 
                };


                // The response replaces the session list used by RequisitionTypeCommand and
                // ItemSelectedCommand; on failure the previous session list is kept.
                ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(reqTypeRequest, "GetRequisitionTypesRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            App.UserSession.RequisitionTypes = r.reqTypes;
                        }

                        else
                        {
                            DialogService.ShowMessage(r, "");

                        }
                    }

                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                });
            }

            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #region Properties

        /// <summary>
        /// Business Unit Level 2
        /// </summary>
        public List<BusinessUnit> BusinessUnitList
        {
            get { return _businessUnitList; }
            set { SetProperty(ref _businessUnitList, value); }
        }

        /// <summary>
        /// Gets or sets Selected Division from Predefined List
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                try
                {
                    // The new division is stored before dependent fields are reset so bindings see
                    // the new selection first.
                    SetProperty(ref _selectedDivision, value);
                    if (value != null)
                    {
                        Division = value.Name;
                    }

                    // Requisition type and org level depend on the division, so any assignment,
                    // including the same value or null, clears them and reloads the requisition
                    // types. BusinessUnit text is not cleared here.
                    ReqTypeName = null;
                    RequisitionTypeID = 0;
                    OrgLevelID = 0;
                    // This is asynchronous; the old session types remain until the response
                    // arrives.
                    UpdateRequisitionField();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets for Division which holds value of Division
        /// </summary>
        public string Division
        {
            get { return _division; }
            set { SetProperty(ref _division, value); }
        }

        /// <summary>
        /// Gets or sets business unit caption
        /// </summary>
        public string BusinessUnitCaption
        {
            get { return _bussinessUnitCaption; }
            set { SetProperty(ref _bussinessUnitCaption, value); }
        }

        /// <summary>
        /// Gets or sets Business Unit Visiblity
        /// </summary>
        public bool IsBusinessUnitVisible
        {
            get
            {
                return _isBusinessUnitVisible;
            }
            set
            {
                SetProperty(ref _isBusinessUnitVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets Estimated Cost Caption
        /// </summary>
        public string EstimatedCostCaption
        {
            get { return _estimatedCostCaption; }
            set { SetProperty(ref _estimatedCostCaption, value); }
        }

        /// <summary>
        /// Gets or sets IsEstimatedCostVisible
        /// </summary>
        public bool IsEstimatedCostVisible
        {
            get
            {
                return _isEstimatedCostVisible;
            }
            set
            {
                SetProperty(ref _isEstimatedCostVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets List of Filter for WELNEVIK Fields
        /// </summary>
        public List<FilterWELNEVIKField> FilterWelnevikFieldList
        {
            // Never returns null; a null assignment is replaced by a new empty list on the next
            // read.
            get { return _filterWelnevikFieldList ?? (_filterWelnevikFieldList = new List<FilterWELNEVIKField>()); }
            set
            {
                SetProperty(ref _filterWelnevikFieldList, value);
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
                try
                {
                    SetProperty(ref _selectedBusinessUnit, value);
                    // On null only the selected object is cleared; BusinessUnit text and
                    // OrgLevelID keep their values.
                    if (value != null)
                    {
                        BusinessUnit = value.OrgLevelName;
                        OrgLevelID = value.OrgLevelChildID;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets Requisition Type
        /// </summary>
        public string RequisitionTypeDefault
        {
            get { return _requisitionTypeDefault; }
            set { SetProperty(ref _requisitionTypeDefault, value); }
        }

        /// <summary>
        /// Gets or sets Selected Request Type from DB
        /// </summary>
        public DropDownItem SelectedRequisitionType
        {
            get { return _selectedRequisitionType; }
            set
            {
                try
                {
                    SetProperty(ref _selectedRequisitionType, value);
                    // Name and ID are reset first so that null leaves them empty and a conversion
                    // failure below does not keep the previous type's values.
                    ReqTypeName = string.Empty;
                    RequisitionTypeID = 0;
                    if (value != null)
                    {
                        ReqTypeName = value.Name;
                        // Value must parse as an integer; otherwise the exception is logged and
                        // RequisitionTypeID stays 0 while ReqTypeName already holds the new name.
                        RequisitionTypeID = Convert.ToInt32(value.Value);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets for Requisition Type ID
        /// </summary>
        public int RequisitionTypeID
        {
            get { return _requisitionTypeID; }
            set { SetProperty(ref _requisitionTypeID, value); }
        }

        /// <summary>
        /// Gets or sets for Request Type Name
        /// </summary>
        public string ReqTypeName
        {
            get { return _reqTypeName; }
            set { SetProperty(ref _reqTypeName, value); }
        }

        /// <summary>
        /// Gets or sets for Service Provider
        /// </summary>
        public string ServiceProvider
        {
            get { return _serviceProvider; }
            set { SetProperty(ref _serviceProvider, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Name  
        /// </summary>
        public string ReqName
        {
            get { return _reqName; }
            set { SetProperty(ref _reqName, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition ID  
        /// </summary>
        public string ReqID
        {
            get { return _reqID; }
            // Input is filtered to digits by AllowNumeric before storing.
            set { SetNumericProperty(ref _reqID, EntryTextValidation.AllowNumeric(value)); }
        }

        /// <summary>
        /// Gets or sets for Requisition Minimum Start Date   
        /// </summary>
        public string MinReqStartDate
        {
            get { return _minReqStartDate; }
            set { SetProperty(ref _minReqStartDate, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Maximum Start Date  
        /// </summary>
        public string MaxReqStartDate
        {
            get { return _maxReqStartDate; }
            set { SetProperty(ref _maxReqStartDate, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Minimum End Date 
        /// </summary>
        public string MinReqEndDate
        {
            get { return _minReqEndDate; }
            set { SetProperty(ref _minReqEndDate, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Maximum End Date
        /// </summary>
        public string MaxReqEndDate
        {
            get { return _maxReqEndDate; }
            set { SetProperty(ref _maxReqEndDate, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Minimum Estimated Cost value   
        /// </summary>
        public string MinEstimatedCost
        {
            get { return _minEstimatedCost; }
            // The cost range is stored through SetNumericProperty without the AllowNumeric filter
            // used for ReqID.
            set { SetNumericProperty(ref _minEstimatedCost, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Maximum Estimated Cost value   
        /// </summary>
        public string MaxEstimatedCost
        {
            get { return _maxEstimatedCost; }
            set { SetNumericProperty(ref _maxEstimatedCost, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Primary Manager   
        /// </summary>
        public string PrimaryManager
        {
            get { return _primaryManager; }
            set { SetProperty(ref _primaryManager, value); }
        }

        /// <summary>
        /// Gets or sets for Requisition Location   
        /// </summary>
        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }


        #endregion

        #region commands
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
                   SortColumnMethod("GetSOWRequisitionColumnsToSortRequest", b =>
                   {
                       try
                       {
                           TitleName = CultureUtility.GetResxNameByValue("Sort_By", false);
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
        public ICommand ClearCommand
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
        /// Gets or sets Command for Division
        /// </summary>
        public ICommand DivisionCommand
        {
            get
            {
                return _divisionCommand ?? (_divisionCommand = new Command(obj =>
                {
                    try
                    {
                        // A new collection is built from the session divisions each time, so the
                        // picker always shows the current user's list.
                        SelectionList = new System.Collections.ObjectModel.ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                        TitleName = CultureUtility.GetResxNameByValue("Division", false);
                        // This view model is passed to the selection page so the pick comes back
                        // through SelectedItem and SelectedItemCommand.
                        AppNavigationService.NavigateTo<FilterSOWRequisitionPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                    _ =>
                    {
                        return !IsBusy;
                    })
                    );
            }
            set
            {
                _divisionCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets Selected Item Command
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
                {
                    try
                    {
                        // A selected item that is not a DropDownItem becomes null, which still
                        // runs the division setter's resets and reload.
                        SelectedDivision = this.SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                    _ => !IsBusy)
                    );
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets Command for Business Unit
        /// </summary>
        public ICommand BusinessUnitCommand
        {
            get
            {
                return _businessUnitCommand ?? (_businessUnitCommand = new Command(obj =>
                {
                    try
                    {
                        GetBusinessUnit();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                    _ =>
                    {
                        return !IsBusy;
                    })
                    );
            }
            set
            {
                _businessUnitCommand = value;
            }
        }

        /// <summary>
        /// Requisition Type Command
        /// </summary>
        public ICommand RequisitionTypeCommand
        {
            get
            {
                return _requisitionTypeCommand ?? (_requisitionTypeCommand = new Command(obj =>

                {
                    try
                    {

                        // Throws if the session has no requisition types yet; the exception is
                        // logged and no navigation happens.
                        SelectionList = App.UserSession.RequisitionTypes.ToObservableCollection();
                        // The selection page uses this key to tell requisition-type picks apart
                        // from others.
                        SelectionType = "requisitiontype";
                        TitleName = CultureUtility.GetResxNameByValue("Requisition_Type", false);
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    }

                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                _ =>
                {
                    return !IsBusy;
                })
                );
            }

            set
            {
                _requisitionTypeCommand = value;
            }
        }

        /// <summary>
        /// Item Selected Command
        /// </summary>
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>((obj) =>

                 {
                     try
                     {
                         DropDownItem _selectedItem = SelectedItem as DropDownItem;
                         // The picked item is matched back to the session entry by Value as
                         // string, so the stored selection is the session instance; no match or no
                         // pick clears the type.
                         SelectedRequisitionType = _selectedItem != null ? App.UserSession.RequisitionTypes
                             .Where(x => Convert.ToString(x.Value) == _selectedItem.Value).FirstOrDefault() : null;

                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex, true);
                     }
                 }
                ,
                    _ =>
                    {
                        return !IsBusy;
                    }
                    )
                    );
            }
            set
            {
                _itemSelectedCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets Select Business Command
        /// </summary>
        public ICommand SelectBusinessCommand
        {
            get
            {
                return _selectBusinessCommand ?? (_selectBusinessCommand = new Command(obj =>
                {
                    try
                    {
                        // Only navigates back; the business unit itself is expected to be set
                        // through SelectedBusinessUnit by the list page.
                        AppNavigationService.GoBack();
                    }

                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                },
                    _ =>
                    {
                        return !IsBusy;
                    })
                    );
            }
            set
            {
                _selectBusinessCommand = value;
            }
        }
        #endregion
    }
}
