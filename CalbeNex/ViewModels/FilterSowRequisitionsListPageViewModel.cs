/*
 * Backs a requisition filter form: it holds the entered criteria (type, status, pending signature,
 * vendor agreement, manager type, name, ID, date and cost ranges) and opens pick lists for the
 * coded fields. CommonSelectionCommand records which list code was chosen and fetches that list's
 * items from the host service on first use, keeping them for later openings.
 * LoadMultiSelectCommonList then builds a ListView for that code and navigates to
 * DynamicSelectionPage with this view model as its context. Single-select lists write straight
 * into a Selected… property and close on tap; multi-select lists show switches bound to each
 * item's IsSelect, and ApplyMultipleSelectionCommand joins the checked items into comma-separated
 * name and ID strings. The constructor preloads statuses, some already switched on, and manager
 * types without opening a page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using System.Linq;
using System.Collections.ObjectModel;

namespace CalbeNex.ViewModels
{
    public class FilterSowRequisitionsListPageViewModel : BaseListViewModel
    {
        #region "Public Properties"

        /// <summary>
        /// Code of the pick list that is open or being opened (37, 91, 38, 8 or 98).
        /// CommonSelectionCommand writes it first, and GeTemplate, LoadMultiSelectCommonList and
        /// ApplyMultipleSelectionCommand all read it, so these must run after it is set.
        /// </summary>
        private int commonSelection;
        private ListView _commonListView;
        public ListView CommonListView
        {
            // Lazily creates an empty ListView so a binding never reads null;
            // LoadMultiSelectCommonList replaces it with a configured list, and the setter raises
            // the change so the page picks up the new control.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        private List<MultiSelectDropDownItem> _statusList;
        public List<MultiSelectDropDownItem> StatusList
        {
            get
            {
                return _statusList;
            }
            set { SetProperty(ref _statusList, value); }
        }

        private List<MultiSelectDropDownItem> _pendingSignatureList;
        public List<MultiSelectDropDownItem> PendingSignatureList
        {
            get
            {
                // Every read builds a new two-item list whose Values are the strings "true" and
                // "false", so the items shown never keep state from an earlier opening.
                return _pendingSignatureList = new List<MultiSelectDropDownItem>()
                {
                    new MultiSelectDropDownItem()
                    {
                        Name = "Yes",
                        Value = "true",
                    },
                    new MultiSelectDropDownItem()
                    {
                        Name = "No",
                        Value = "false",
                    }
                };
            }
            set { SetProperty(ref _pendingSignatureList, value); }
        }

        private List<MultiSelectDropDownItem> _reqTypeList;
        public List<MultiSelectDropDownItem> ReqTypeList
        {
            get
            {
                return _reqTypeList;
            }
            set { SetProperty(ref _reqTypeList, value); }
        }

        private string _reqStatus;
        public string ReqStatus
        {
            get
            {
                return _reqStatus;
            }
            set { SetProperty(ref _reqStatus, value); }
        }

        private string _reqStatusID;
        public string ReqStatusID
        {
            get
            {
                return _reqStatusID;
            }
            set { SetProperty(ref _reqStatusID, value); }
        }

        private string _requisitionTypeDefault;
        public string RequisitionTypeDefault
        {
            get
            {
                return _requisitionTypeDefault;
            }
            set { SetProperty(ref _requisitionTypeDefault, value); }
        }

        private DropDownItem _selectedRequisitionType;
        /// <summary>
        /// Gets or sets the SelectedRequisitionType property value.
        /// </summary>
        /// <value>The SelectedRequisitionType property value.</value>
        public DropDownItem SelectedRequisitionType 
        {
            get
            { 
                return _selectedRequisitionType; 
            }
            set
            {
                // Any exception from the conversion below is logged, not thrown, so a bad value
                // cannot break the binding that assigns this property.
                try
                {
                    SetProperty(ref _selectedRequisitionType, value);
                    // Name and ID are reset before being refilled, so assigning null, for example
                    // from ItemSelectedCommand when no type matches, leaves an empty name and ID
                    // 0.
                    ReqTypeName = string.Empty;
                    RequisitionTypeID = 0;
                    if (value != null)
                    {
                        ReqTypeName = value.Name;
                        // A Value of "5" gives RequisitionTypeID 5; a non-numeric Value throws
                        // after ReqTypeName has already been set, leaving the ID at 0.
                        RequisitionTypeID = Convert.ToInt32(value.Value);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        private int _requisitionTypeID;
        /// <summary>
        /// Gets or sets the RequisitionTypeID property value.
        /// </summary>
        /// <value>The RequisitionTypeID property value.</value>
        public int RequisitionTypeID
        {
            get { return _requisitionTypeID; }
            set { SetProperty(ref _requisitionTypeID, value); }
        }

        private string _reqTypeName;
        /// <summary>
        /// Gets or sets the ReqTypeName property value.
        /// </summary>
        /// <value>The ReqTypeName property value.</value>
        public string ReqTypeName
        {
            get { return _reqTypeName; }
            set { SetProperty(ref _reqTypeName, value); }
        }

        private string _serviceClassification;
        /// <summary>
        /// Gets or sets the ServiceClassification property value.
        /// </summary>
        /// <value>The ServiceClassification property value.</value>
        public string ServiceClassification
        {
            get { return _serviceClassification; }
            set { SetProperty(ref _serviceClassification, value); }
        }

        private string _reqName;
        /// <summary>
        /// Gets or sets the ReqName property value.
        /// </summary>
        /// <value>The ReqName property value.</value>
        public string ReqName
        {
            get { return _reqName; }
            set { SetProperty(ref _reqName, value); }
        }

        private string _reqID;
        /// <summary>
        /// Gets or sets the ReqID property value.
        /// </summary>
        /// <value>The ReqID property value.</value>
        public string ReqID
        {
            get {return _reqID; }
            // Input is passed through EntryTextValidation.AllowNumeric before being stored via
            // SetNumericProperty.
            set { SetNumericProperty(ref _reqID, EntryTextValidation.AllowNumeric(value)); }
        }

        private string _minReqStartDate;
        /// <summary>
        /// Gets or sets the MinReqStartDate property value.
        /// </summary>
        /// <value>The MinReqStartDate property value.</value>
        public string MinReqStartDate
        {
            get { return _minReqStartDate; }
            set { SetProperty(ref _minReqStartDate, value); }
        }

        private string _maxReqStartDate;
        /// <summary>
        /// Gets or sets the MaxReqStartDate property value.
        /// </summary>
        /// <value>The MaxReqStartDate property value.</value>
        public string MaxReqStartDate
        {
            get { return _maxReqStartDate; }
            set { SetProperty(ref _maxReqStartDate, value); }
        }

        private string _minReqEndDate;
        /// <summary>
        /// Gets or sets the MinReqEndDate property value.
        /// </summary>
        /// <value>The MinReqEndDate property value.</value>
        public string MinReqEndDate
        {
            get { return _minReqEndDate; }
            set { SetProperty(ref _minReqEndDate, value); }
        }

        private string _maxReqEndDate;
        /// <summary>
        /// Gets or sets the MaxReqEndDate property value.
        /// </summary>
        /// <value>The MaxReqEndDate property value.</value>
        public string MaxReqEndDate
        {
            get { return _maxReqEndDate; }
            set { SetProperty(ref _maxReqEndDate, value); }
        }

        private string _minEstimatedCost;
        /// <summary>
        /// Gets or sets the MinEstimatedCost property value.
        /// </summary>
        /// <value>The MinEstimatedCost property value.</value>
        public string MinEstimatedCost
        {
            get { return _minEstimatedCost; }
            set { SetNumericProperty(ref _minEstimatedCost, value); }
        }

        private string _maxEstimatedCost;
        /// <summary>
        /// Gets or sets the MaxEstimatedCost property value.
        /// </summary>
        /// <value>The MaxEstimatedCost property value.</value>
        public string MaxEstimatedCost
        {
            get { return _maxEstimatedCost; }
            set { SetNumericProperty(ref _maxEstimatedCost, value); }
        }

        private bool _isVisibleNoRecordsFilterData;
        /// <summary>
        /// Gets or sets the IsVisibleNoRecordsFilterData property value.
        /// </summary>
        /// <value>The IsVisibleNoRecordsFilterData property value.</value>
        public bool IsVisibleNoRecordsFilterData
        {
            get { return _isVisibleNoRecordsFilterData; }
            set { SetProperty(ref _isVisibleNoRecordsFilterData, value); }
        }

        private MultiSelectDropDownItem _selectedStatus;
        public MultiSelectDropDownItem SelectedStatus
        {
            get
            {
                // Returns a blank item rather than null, so after HandleClearCommand sets this to
                // null the next read yields an empty placeholder.
                return _selectedStatus ?? (_selectedStatus = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedStatus, value);   
                // A null assignment skips the copy, which is why HandleClearCommand resets
                // ReqStatus and ReqStatusID itself; from the single-select binding this copies the
                // one picked name and value.
                if (value != null)
                {
                    ReqStatus = value.Name;
                    ReqStatusID = value.Value;
                }
            }
        }

        private MultiSelectDropDownItem _selectedReqType;
        public MultiSelectDropDownItem SelectedReqType
        {
            get
            {
                return _selectedReqType ?? (_selectedReqType = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedReqType, value);
                // As with SelectedStatus, null leaves ReqTypeName and RequisitionTypeID untouched,
                // so callers clearing the type must reset them too. Unlike
                // SelectedRequisitionType, a non-numeric Value here is not caught in the setter.
                if (value != null)
                {
                    ReqTypeName = value.Name;
                    RequisitionTypeID = Convert.ToInt32(value.Value);
                }
            }
        }

        private MultiSelectDropDownItem _selectedPendingSignature;
        public MultiSelectDropDownItem SelectedPendingSignature
        {
            get
            {
                return _selectedPendingSignature ?? (_selectedPendingSignature = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedPendingSignature, value);
            }
        }

        /// <summary>
        /// Evaluated once when the view model is constructed, from the current session user's type;
        /// later role changes are not reflected unless the property is set.
        /// </summary>
        private bool _isVisibleManager = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Manager;
        public bool IsVisibleManager
        {
            get
            {
                return _isVisibleManager;
            }
            set
            {
                SetProperty(ref _isVisibleManager, value);
            }
        }

        private bool _isVisibleServiceProvider = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.ServiceProvider;
        public bool IsVisibleServiceProvider
        {
            get
            {
                return _isVisibleServiceProvider;
            }
            set
            {
                SetProperty(ref _isVisibleServiceProvider, value);
            }
        }

        /// <summary>
        /// Starts from the session's stored vendor contact, so the agreement field shows that entry
        /// before the user opens the agreement list.
        /// </summary>
        private VendorDetails _selectedAgreement = App.UserSession.VendorContatcs;
        public VendorDetails SelectedAgreement
        {
            get
            { 
                return _selectedAgreement; 
            }
            set
            { 
                SetProperty(ref _selectedAgreement, value); 
            }
        }

        private List<VendorDetails> _agreementList;
        public List<VendorDetails> AgreementList
        {
            get
            {
                return _agreementList;
            }
            set { SetProperty(ref _agreementList, value); }
        }

        private MultiSelectDropDownItem _selectedManagerType;
        public MultiSelectDropDownItem SelectedManagerType
        {
            get
            {
                return _selectedManagerType ?? (_selectedManagerType = new MultiSelectDropDownItem());
            }
            set
            {
                SetProperty(ref _selectedManagerType, value);
                // Copies the picked item's name and value into the display text and the value used
                // for filtering; null leaves both unchanged.
                if (value != null)
                {
                    ManagerType = value.Name;
                    ManagerTypeValue = value.Value;
                }
            }
        }

        private string _managerType;
        public string ManagerType
        {
            get
            {
                return _managerType;
            }
            set { SetProperty(ref _managerType, value); }
        }

        private string _managerTypeValue;
        public string ManagerTypeValue
        {
            get
            {
                return _managerTypeValue;
            }
            set
            {
                SetProperty(ref _managerTypeValue, value);
                // Emptying the value turns every manager-type switch off, so the next time the
                // multi-select list opens no item appears checked. ToList is used only to get
                // ForEach on the collection.
                if (string.IsNullOrEmpty(value) && ManagerTypeList != null)
                {
                    ManagerTypeList.ToList().ForEach(x => x.IsSelect = false);
                }
            }
        }

        private ObservableCollection<MultiSelectDropDownItem> _managerTypeList;
        public ObservableCollection<MultiSelectDropDownItem> ManagerTypeList
        {
            get
            {
                return _managerTypeList;
            }
            set { SetProperty(ref _managerTypeList, value); }
        }
        #endregion

        #region "Commands Public Properties"

        /// <summary>
        /// Gets the sort by command.
        /// </summary>
        /// <value>The SortByCommand.</value>
        private ICommand _sortByCommand;
        public ICommand SortByCommand
        {
            get
            {
                return _sortByCommand ?? (_sortByCommand = new Command(

                    (obj) =>
                    {
                        // The request name is handed to SortColumnMethod, and the callback only
                        // runs once sort columns are available; it sets the page title and opens
                        // the sort page.
                        SortColumnMethod("SOWRequisitionColumnsToSortRequest", (response) =>
                        {
                            try
                            {
                                TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                // Navigation is marshalled to the UI thread because the callback
                                // may arrive from a service thread.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    AppNavigationService.NavigateTo(this, new SortByPageViewModel());
                                });

                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Cleared in finally so the command's !IsBusy guard re-enables
                                // even when navigation throws.
                                IsBusy = false;
                            } 
                        });

                    }
                    , (_) => !IsBusy)
               );
            }
            set
            {
                _sortByCommand = value;
            }
        }

        private ICommand _clearCommand;
        /// <summary>
        /// Gets the ClearCommand.
        /// </summary>
        /// <value>The Clear Command</value>
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter is the field key that HandleClearCommand switches on, such
                // as "reqid" or "managertype".
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Wired to the list's ItemTapped event in LoadMultiSelectCommonList;
                            // by the time it runs the SelectedItem binding has already written the
                            // choice back, so closing the page is all that is left.
                            AppNavigationService.GoBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    (_) => !IsBusy
                    )
                );
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        private ICommand _requisitionTypeCommand;
        public ICommand RequisitionTypeCommand
        {
            get
            {
                return _requisitionTypeCommand ?? (_requisitionTypeCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Fills the shared selection list from the session's requisition types
                            // instead of the host service, and tags the selection with
                            // "requisitiontype" before opening the generic selection page.
                            SelectionList = App.UserSession.RequisitionTypes.ToObservableCollection();
                            SelectionType = "requisitiontype";
                            TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                            AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());                   
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }                    
                    ,(_) => !IsBusy
                    )
                );
            }
            set
            {
                _requisitionTypeCommand = value;
            }
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(
                    (obj) =>
                    {
                        try
                        {
                            var item = SelectedItem as DropDownItem;
                            // Maps the picked item back to the session entry by comparing values
                            // as strings, e.g. a session Value of 4 matches an item Value of "4".
                            // No match or no item assigns null, which resets the type name and ID
                            // to empty and 0.
                            SelectedRequisitionType = item != null ? App.UserSession.RequisitionTypes.Where(x => Convert.ToString(x.Value) == item.Value).FirstOrDefault() : null;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }
                    , (_) => !IsBusy)
               );
            }
            set
            {
                _itemSelectedCommand = value;
            }
        }

        private ICommand _requisitionStatusCommand;
        public ICommand RequisitionStatusCommand
        {
            get
            {
                return _requisitionStatusCommand ?? (_requisitionStatusCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Uses the default OpenPage=true, so the status list opens after it is
                            // loaded or at once if it is already cached.
                            GetStatusList();                           
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }                    
                    ,(_) => !IsBusy
                    )
                );
            }
            set
            {
                _requisitionStatusCommand = value;
            }
        }

        /// <summary>
        /// Row for multi-select lists: the name in a star-width column and a switch in a fixed
        /// 70-unit column. IsToggled binds two-way by default, so toggling the switch writes
        /// IsSelect on the item, which ApplyMultipleSelectionCommand later reads.
        /// </summary>
        private StackLayout GeTemplateMultiSelect()
        {
            var grd = new StackLayout()
            {
                AutomationId = "SOWTitileStackLayout",
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };

            var gridTask = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = 70},
                },
                ColumnSpacing = 10,
            };

            var nameLabel = new Label
            {
                AutomationId = "SOWTitileLabel",
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };
            // Binds to the item's Name.
            nameLabel.SetBinding(Label.TextProperty, "Name");
            gridTask.Children.Add(nameLabel, 0, 0);

            var viewSwitch = new Switch()
            {
                AutomationId = "SOWFilterSwitch",
                Style = (Style)Application.Current.Resources["switchColor"],
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 9, 0, 0)
            };
            viewSwitch.SetBinding(Switch.IsToggledProperty, "IsSelect");
            gridTask.Children.Add(viewSwitch, 1, 0);
            grd.Children.Add(gridTask);
            
            var divider = new BoxView()
            {
                AutomationId = "SOWTitileBoxView",
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };

            grd.Children.Add(divider);
            return grd;
        }

        /// <summary>
        /// Row for single-select lists: one label and a divider, with no switch because the tap
        /// itself is the selection.
        /// </summary>
        private StackLayout GeTemplate()
        {
            var grid = new StackLayout()
            {
                AutomationId = "SOWTitileStackLayout",
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };
          
            var nameLabel = new Label
            {
               AutomationId = "SOWTitileLabel",
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };
            // The DataTemplate factory calls this method when cells are created, so it reads the
            // current code. Code 8 shows VendorDetails items, which are labelled by VendorName;
            // all other lists use Name.
            if(commonSelection == 8)
            {
                nameLabel.SetBinding(Label.TextProperty, "VendorName");
            }
            else
            {
                nameLabel.SetBinding(Label.TextProperty, "Name");                
            }           
            grid.Children.Add(nameLabel);

            var divider = new BoxView()
            {
                AutomationId = "SOWTitileBoxView",
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };

            grid.Children.Add(divider);
            return grid;
        }

        /// <summary>
        /// Builds a new ListView for the list chosen by commonSelection and opens it. isMutiSelect
        /// chooses switch rows with no tap selection and visible Apply footer buttons, or plain
        /// rows with single selection and no footer.
        /// </summary>
        private void LoadMultiSelectCommonList(bool isMutiSelect = true)
        {
            try
            {
                // The search box is turned off for these selection pages.
                IsVisibleSearch = false;

                var itemTemplate = new DataTemplate(() =>
                {
                    var cell = new ViewCell
                    {
                        View = isMutiSelect ? GeTemplateMultiSelect() : GeTemplate()
                    };

                    return cell;
                });

                // A new list is created on every opening, so the template, selection mode and
                // bindings always match the current code rather than the previous one.
                CommonListView = new ListView
                {
                    AutomationId = "SOWMultiCommonList",
                    Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                    Margin = new Thickness(-20,0,0,0),
                    SeparatorVisibility = SeparatorVisibility.None,
                    HasUnevenRows = true,
                    SelectionMode = isMutiSelect ? ListViewSelectionMode.None : ListViewSelectionMode.Single,
                    ItemTemplate = itemTemplate,               
                };

                // Every tap runs SelectedItemCommand, which goes back, so a single-select page
                // closes as soon as an item is chosen.
                CommonListView.Behaviors.Add(new Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior() { 
                    Command = SelectedItemCommand, 
                    EventName = "ItemTapped" 
                });
                // Each code sets the page title, the items source and a SelectedItem binding by
                // property name; the path resolves against the list's binding context. An unlisted
                // code leaves the list with no source.
                switch (commonSelection)
                {
                    // Requisition types, single-select: a tap writes SelectedReqType.
                    case 37:
                        TitleName = CultureUtility.GetResxNameByValue("Requisition_Type");
                        CommonListView.ItemsSource = ReqTypeList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedReqType"));
                        break;
                    // Statuses, multi-select: the switches carry the choice and Apply turns them
                    // into text.
                    case 91:
                        TitleName = CultureUtility.GetResxNameByValue("Status");
                        CommonListView.ItemsSource = StatusList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedStatus"));
                        break;
                    // Pending signature uses the fixed Yes/No list.
                    case 38:
                        TitleName = CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE_ICON");
                        CommonListView.ItemsSource = PendingSignatureList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedPendingSignature"));
                        break;
                    // Agreements bind VendorDetails items, matching the VendorName label chosen in
                    // GeTemplate.
                    case 8:
                        TitleName = CultureUtility.GetResxNameByValue("Vendor_Agreement");
                        CommonListView.ItemsSource = AgreementList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedAgreement"));
                        break;
                    // Manager types, multi-select, the same as statuses.
                    case 98:
                        TitleName = CultureUtility.GetResxNameByValue("GRD_HDR_MANAGER_TYPE");
                        CommonListView.ItemsSource = ManagerTypeList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedManagerType"));
                        break;
                }

                IsFooterButtonsVisible = isMutiSelect;
                // Reserves 90 units for the Apply footer only when it is shown; otherwise the
                // height is 0.
                FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;

                // Navigation goes through the UI thread because this method is also reached from
                // service callbacks.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this);
                });            
                
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ICommand _commonSelectionCommand;
        public ICommand CommonSelectionCommand
        {
            get
            {
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>(
                    (obj) =>
                    {
                        try
                        {
                            // Stored before dispatching because the loaders and the list builder
                            // read commonSelection rather than receiving the code.
                            commonSelection = obj;
                            // Codes 37, 8 and 38 open single-select lists and 91 and 98 open
                            // multi-select lists; 38 needs no fetch because its items are fixed.
                            // Any other code is stored but opens nothing. This command has no
                            // !IsBusy guard.
                            switch (commonSelection)
                            {
                                case 37:
                                    GetSOWRequsitionTypes();
                                    break;
                                case 91:
                                    GetStatusList(true);
                                    break;
                                case 38:
                                    LoadMultiSelectCommonList(false);
                                    break;
                                case 8:
                                    GetAgreementStatusList();
                                    break;
                                case 98:
                                    GetManagerType();
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }
                    )
                );
            }
            set
            {
                _commonSelectionCommand = value;
            }
        }

        private ICommand _applyMultipleSelectionCommand;
        public ICommand ApplyMultipleSelectionCommand
        {
            get
            {
                return _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // Only the multi-select field that is currently open is applied. If no
                            // switch is on, the summary text and IDs are cleared.
                            if (commonSelection == 91 && StatusList != null && StatusList.Any())
                            {
                                // Example: items (Open,"1",on), (Closed,"4",off), (Draft,"2",on)
                                // give ReqStatus "Open,Draft" and ReqStatusID "1,2", in list
                                // order.
                                List<string> rstatusIDs = StatusList.Where(p => p.IsSelect == true).Select(q => q.Value).ToList();
                                List<string> rstatusnames = StatusList.Where(p => p.IsSelect == true).Select(q => q.Name).ToList();
                                if (rstatusIDs.Any())
                                {
                                    ReqStatus = string.Join(",", rstatusnames);
                                    ReqStatusID = string.Join(",", rstatusIDs);
                                }        
                                else
                                {
                                    ReqStatus = string.Empty;
                                    ReqStatusID = string.Empty;
                                }
                            }
                            if (commonSelection == 98 && ManagerTypeList != null && ManagerTypeList.Any())
                            {
                                List<string> mtypeids = ManagerTypeList.Where(p => p.IsSelect == true).Select(q => q.Value).ToList();
                                List<string> mtypenames = ManagerTypeList.Where(p => p.IsSelect == true).Select(q => q.Name).ToList();
                                if (mtypeids.Any())
                                {
                                    ManagerType = string.Join(",", mtypenames);
                                    // Setting a non-empty value leaves the switches as they are;
                                    // the empty case below also clears all IsSelect flags through
                                    // the ManagerTypeValue setter.
                                    ManagerTypeValue = string.Join(",", mtypeids);
                                }
                                else
                                {
                                    ManagerType = string.Empty;
                                    ManagerTypeValue = string.Empty;
                                }
                            }
                        // The page closes even when the open list was empty or nothing was
                        // applied.
                        AppNavigationService.NavigateBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    (_) => !IsBusy
                    )
                );
            }
            set
            {
                _applyMultipleSelectionCommand = value;
            }
        }

        #endregion

        #region "Constructor"
        public FilterSowRequisitionsListPageViewModel() : base()
        {
            try
            {
                // Loads statuses without opening a page, so ReqStatus and ReqStatusID start filled
                // from the preselected statuses.
                GetStatusList(false);
                // onlyDataGet=true always refetches manager types and never opens the list.
                GetManagerType(true);
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region "Private Handlers"
        /// <summary>
        /// A cached list opens at once whatever OpenPage says; otherwise the statuses are fetched
        /// once and kept.
        /// </summary>
        private void GetStatusList(bool OpenPage = true)
        {
            if (StatusList != null && StatusList.Count > 0)
            {
                LoadMultiSelectCommonList();
                return;
            }

            // A fetch already in flight makes this call return silently, without loading or
            // opening anything.
            if (IsBusy) return;

            IsBusy = true;
            
            ServiceCaller.CallHostService<SOWRequisitionStatusesRequest, FilterManageSubmissionStatusResponse>(new SOWRequisitionStatusesRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser
            }, "SOWRequisitionStatusesRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The list is rebuilt only on success; on failure no message is shown,
                        // StatusList stays as it was and no page opens.
                        StatusList = new List<MultiSelectDropDownItem>();
                        if (r.RequisitionStatuses != null)
                        {
                            foreach (var item in r.RequisitionStatuses)
                            {
                                this.StatusList.Add(new MultiSelectDropDownItem()
                                {
                                    IsAllowMultiSelection = true,
                                    Name = item.StatusName,
                                    Value = Convert.ToString(item.StatusID),
                                    IsSelect = item.StatusID == 1 || item.StatusID == 2 || item.StatusID == 11
                                });
                                // The summary is recomputed after each added status, so after the
                                // loop it covers every preselected status. If none are
                                // preselected, ReqStatus and ReqStatusID keep whatever they held
                                // before.
                                if (StatusList != null && StatusList.Any())
                                {
                                    List<string> statusIDs = StatusList.Where(p => p.IsSelect == true).Select(q => q.Value).ToList();
                                    List<string> statusnames = StatusList.Where(p => p.IsSelect == true).Select(q => q.Name).ToList();
                                    if (statusIDs.Any())
                                    {
                                        ReqStatus = string.Join(",", statusnames);
                                        ReqStatusID = string.Join(",", statusIDs);
                                    }
                                }
                            }
                        }
                        if (OpenPage)
                        {
                            LoadMultiSelectCommonList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Cleared in finally so commands guarded by !IsBusy re-enable even when
                    // building the list fails.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Resets one filter field by its lowercase key; an unknown key does nothing. Selection
        /// properties are set to null and their derived text is cleared as well, because their
        /// setters ignore null.
        /// </summary>
        public void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "requisitiontype":
                        SelectedReqType = null;
                        ReqTypeName = string.Empty;
                        RequisitionTypeID = 0;
                        break;
                    case "serviceclassification":
                        ServiceClassification = string.Empty;
                        break;
                    case "reqname":
                        ReqName = string.Empty;
                        break;
                    case "reqid":
                        ReqID = string.Empty;
                        break;
                    case "minestimatedcost":
                        MinEstimatedCost = string.Empty;
                        break;
                    case "maxestimatedcost":
                        MaxEstimatedCost = string.Empty;
                        break;
                    case "requisitionstatus":
                        // Turns every status switch off so that reopening the list shows nothing
                        // checked, then clears both the text and the IDs.
                        if (StatusList != null)
                        {
                            StatusList.ForEach((x) =>
                            {
                                x.IsSelect = false;
                            });
                        }
                        SelectedStatus = null;
                        ReqStatusID = string.Empty;
                        ReqStatus = string.Empty;
                        break;
                    // Sort fields belong to the base class; both the selection and its displayed
                    // text are cleared.
                    case "sortby":
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                    case "pendingsignature":
                        SelectedPendingSignature = null;
                        break;
                    case "managertype":
                        // The name text is left as it is; emptying ManagerTypeValue also unchecks
                        // every item in ManagerTypeList through that property's setter.
                        SelectedManagerType = null;
                        ManagerTypeValue = string.Empty;
                        break;
                }
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// With onlyDataGet false, a cached list opens at once; otherwise dropdown type 98 is
        /// requested with the current user's client, vendor, supplier type and contact, and the
        /// list opens afterwards only when onlyDataGet is false.
        /// </summary>
        private void GetManagerType(bool onlyDataGet = false)
        {
            try
            {
                if (ManagerTypeList != null && ManagerTypeList.Count > 0 && !onlyDataGet)
                {
                    LoadMultiSelectCommonList();
                    return;
                }

                var multiSelectDropDownTypeIDs = new List<int>();
                multiSelectDropDownTypeIDs.Add(98);
                var request = new MultiSelectDropDownsRequest()
                {
                    DropDownTypeIDs = multiSelectDropDownTypeIDs,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(request, "MultiSelectDropDownsRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                foreach (var item in response.MultiSelectDropDowns)
                                {
                                    // Response entry IDs are strings, so the type ID is compared
                                    // as "98"; other entries in the response are ignored.
                                    if (item.ID == 98.ToString() && item.DropDownItemList != null)
                                    {
                                        foreach (var element in item.DropDownItemList)
                                        {
                                            // Marks each item as multi-selectable before it is
                                            // stored.
                                            element.IsAllowMultiSelection = true;
                                        }
                                        // Converted to an ObservableCollection, the type this
                                        // property holds.
                                        ManagerTypeList = item.DropDownItemList.ToObservableCollection();
                                    }
                                }
                                // The list opens only when the response held entries; an empty
                                // success response leaves the page closed.
                                if (!onlyDataGet)
                                {
                                    LoadMultiSelectCommonList();
                                }
                            }
                        }
                        else
                        {
                            // A failed response is shown to the user, and no list opens.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Cleared in finally even though this method does not set IsBusy itself.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches requisition types once and opens them as a single-select list; a busy view model
        /// makes the call return without doing anything.
        /// </summary>
        private void GetSOWRequsitionTypes()
        {

            if (ReqTypeList != null && ReqTypeList.Count > 0)
            {
                LoadMultiSelectCommonList(false);
                return;
            }

            if (IsBusy) return;

            IsBusy = true;

            var multiSelectDropDownTypeIDs = new List<int>();
            multiSelectDropDownTypeIDs.Add(37);
            var request = new MultiSelectDropDownsRequest()
            {
                DropDownTypeIDs = multiSelectDropDownTypeIDs,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                VendorID = App.UserSession.CurrentUserInfo.VendorID,
                SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(request, "MultiSelectDropDownsRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                        {
                            foreach (var item in response.MultiSelectDropDowns)
                            {
                                // Picks the response entry whose string ID is "37"; other entries
                                // are skipped.
                                if (item.ID == 37.ToString() && item.DropDownItemList != null)
                                {
                                    ReqTypeList = item.DropDownItemList;
                                }
                            }
                            // Opens even when no entry matched, in which case ReqTypeList stays
                            // null and the list is empty.
                            LoadMultiSelectCommonList(false);
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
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

        private void GetAgreementStatusList()
        {
            try
            {
                // Contacts are fetched only while the list is null or empty; once filled, later
                // openings reuse it.
                if(AgreementList == null || AgreementList.Count == 0)
                {
                    IsBusy = true;
                    var request = new GetVendorContactsByContactIDRequest()
                    {
                        ContactID = App.UserSession.CurrentUserInfo.ContactID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<GetVendorContactsByContactIDRequest, GetVendorContactsByContactIDResponse>(request, "GetVendorContactsByContactIDRequest", (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // On a failed response the list keeps its previous value and no
                                // message is shown.
                                AgreementList = response.VendorContacts;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                            // Opening the list in finally means the page appears after a failure
                            // or exception too, showing whatever AgreementList holds.
                            LoadMultiSelectCommonList(false);
                        }
                    });
                }
                else
                {
                    LoadMultiSelectCommonList(false);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        #endregion
    }
}
