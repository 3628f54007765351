/*
 * Backs a filter page for miscellaneous documents: created-date bounds, pay-amount bounds, sort
 * choices and two multi-select lists, status and document type. The constructor starts one host
 * request that fills both lists and, unless resetting, switches on the Approved status.
 * CommonSelectionCommand records which list is open in commonSelection, switches items on from the
 * stored comma-joined codes, and builds a ListView shown on a DynamicSelectionPage.
 * ApplyMultipleSelectionCommand reads that list's switched-on items back into names and codes,
 * while a row tap only closes the page. ClearCommand empties one field, chosen by its lower-case
 * key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    public class FilterMiscDocumentPageViewModel : BaseListViewModel
    {
        #region Members

        /// <summary>
        /// Created-date bounds held as text; a reset sets them to the localized resource texts for
        /// Min and Max.
        /// </summary>
        private string _minCreatedDt;
        private string _maxCreatedDt;
        /// <summary>
        /// _miscDocStatus holds the comma-joined display names of the chosen statuses and
        /// _miscDocStatusValue the matching comma-joined value codes, both built from the same
        /// switched-on items in list order.
        /// </summary>
        private string _miscDocStatus;
        private string _miscDocStatusValue;
        private ObservableCollection<MultiSelectDropDownItem> _miscDocStatusList;
        /// <summary>
        /// Bound as the ListView selected item while the status list is open; assigning a non-null
        /// item copies its single name and code into the text fields.
        /// </summary>
        private MultiSelectDropDownItem _selectedMiscDocStatus;
        private string _detailType;
        /// <summary>
        /// The document-type fields follow the same scheme as the status fields: comma-joined
        /// names, matching comma-joined codes, the full item list and a bound selected item.
        /// </summary>
        private string _miscDocument;
        private string _miscDocumentValue;
        private ObservableCollection<MultiSelectDropDownItem> _miscDocumentList;
        private MultiSelectDropDownItem _selectedMiscDocument;
        /// <summary>
        /// Pay-amount bounds as text, filtered to numeric-with-sign input by their setters.
        /// </summary>
        private string _minPayAmount;
        private string _maxPayAmount;

        /// <summary>
        /// Which list is open, as a MultiSelectTypes number; it becomes 0 when a row tap closes the
        /// selection page. LoadMultiSelectCommonList and ApplyMultipleSelectionCommand both branch
        /// on it, so it must be set before either runs.
        /// </summary>
        private int commonSelection;
        private ListView _commonListView;

        #endregion

        /// <summary>
        /// miscDetailType is sent as ItemName in the drop-down request, so it decides which items
        /// the host returns. With isFromReset true the Approved status is not switched on and the
        /// date fields show the Min and Max texts instead.
        /// </summary>
        public FilterMiscDocumentPageViewModel(string miscDetailType = "Credit Memo",bool isFromReset=false)
        {
            try
            {
                // Starts loading both choice lists without waiting for them. The lists and the
                // preselected status raise change notifications when they arrive, on the calling
                // thread, so the bound page updates then.
                _ = GetAllSelectableListData(miscDetailType,isFromReset);

                if (isFromReset==true)
                {
                    MaxCreatedDt = CultureUtility.GetResxNameByValue("Max");
                    MinCreatedDt = CultureUtility.GetResxNameByValue("Min");
                }
            }
               
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #region Properties

        public string MinCreatedDt
        {
            get => _minCreatedDt;
            set
            {
                SetProperty(ref _minCreatedDt, value);
            }
        }

        public string MaxCreatedDt
        {
            get => _maxCreatedDt;
            set
            {
                SetProperty(ref _maxCreatedDt, value);
            }
        }

        public string MiscDocStatus
        {
            get => _miscDocStatus;
            set
            {
                // An empty or null name is the clear signal: every status switch goes off and the
                // value codes are emptied as well. A non-empty name leaves the switches and codes
                // as they are.
                SetProperty(ref _miscDocStatus, value);

                if (string.IsNullOrEmpty(value))
                {
                    if (MiscDocStatusList != null)
                        MiscDocStatusList.ToList().ForEach(x => x.IsSelect = false);

                    MiscDocStatusValue = string.Empty;
                }
            }
        }

        public string MiscDocStatusValue
        {
            get => _miscDocStatusValue;
            set
            {
                // Stored without a change notification. GetMiscDocStatus parses this text back
                // into integers to switch items on when the list reopens.
                _miscDocStatusValue = value;
            }
        }

        public ObservableCollection<MultiSelectDropDownItem> MiscDocStatusList
        {
            // The getter creates an empty collection on first read, so reading it before the host
            // response arrives gives an empty list.
            get => _miscDocStatusList ?? (_miscDocStatusList = new ObservableCollection<MultiSelectDropDownItem>());
            set
            {
                SetProperty(ref _miscDocStatusList, value);
            }
        }

        public MultiSelectDropDownItem SelectedMiscDocStatus
        {
            // A null field, as left by a clear, is replaced by a blank item on the next read.
            get => _selectedMiscDocStatus ?? (_selectedMiscDocStatus = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedMiscDocStatus, value);

                // A null value skips the copy, so clearing the selection leaves the text fields
                // for the caller to empty.
                if (value != null)
                {
                    MiscDocStatus = value.Name;
                    MiscDocStatusValue = value.Value;
                }
            }
        }

        public string DetailType
        {
            get => _detailType;
            set
            {
                SetProperty(ref _detailType, value);
            }
        }

        public string MiscDocument
        {
            get => _miscDocument;
            set
            {
                // Same clear path as MiscDocStatus: an empty name switches every document item off
                // and empties MiscDocumentValue.
                SetProperty(ref _miscDocument, value);

                if (string.IsNullOrEmpty(value))
                {
                    if (MiscDocumentList != null)
                        MiscDocumentList.ToList().ForEach(x => x.IsSelect = false);

                    MiscDocumentValue = string.Empty;
                }
            }
        }

        public string MiscDocumentValue
        {
            get => _miscDocumentValue;
            set
            {
                _miscDocumentValue = value;
            }
        }

        public ObservableCollection<MultiSelectDropDownItem> MiscDocumentList
        {
            get => _miscDocumentList ?? (_miscDocumentList = new ObservableCollection<MultiSelectDropDownItem>());
            set
            {
                SetProperty(ref _miscDocumentList, value);
            }
        }

        public MultiSelectDropDownItem SelectedMiscDocument
        {
            get => _selectedMiscDocument ?? (_selectedMiscDocument = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedMiscDocument, value);

                if (value != null)
                {
                    MiscDocument = value.Name;
                    MiscDocumentValue = value.Value;
                }
            }
        }

        public string MinPayAmount
        {
            get => _minPayAmount;
            set
            {
                SetProperty(ref _minPayAmount, value);
                // SetProperty stores and announces the typed text first. The field is then
                // overwritten with the output of AllowNumericWithSign, so the getter returns the
                // filtered text. Null or empty input is kept unchanged.
                if(!string.IsNullOrEmpty(value))
                {
                    _minPayAmount = EntryTextValidation.AllowNumericWithSign(value);
                }
            }
        }

        public string MaxPayAmount
        {
            get => _maxPayAmount;
            set
            {
                SetProperty(ref _maxPayAmount, value);
                if (!string.IsNullOrEmpty(value))
                {
                    _maxPayAmount = EntryTextValidation.AllowNumericWithSign(value);
                }
            }
        }

        public ListView CommonListView
        {
            // Created on first read; LoadMultiSelectCommonList replaces it with a freshly
            // configured list each time a selection page opens.
            get => _commonListView ?? (_commonListView = new ListView());
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        #region Commands

        /// <summary>
        /// Backing fields for the commands; each getter creates its command on first read and then
        /// reuses it.
        /// </summary>
        private ICommand _sortByCommand;

        private ICommand _clearCommand;

        private ICommand _commonSelectionCommand;

        private ICommand _selectedItemCommand;

        private ICommand _applyMultipleSelectionCommand;

        #endregion
        #endregion

        /// <summary>
        /// Requests both drop-down types in one call, scoped by the session's client, vendor,
        /// supplier type and logged-on user. The callback matches each returned group by comparing
        /// its string ID with the enum number as text, so groups with other IDs are skipped.
        /// </summary>
        private async Task GetAllSelectableListData(string miscDetailType,bool isFromReset)
        {
            try
            {
                var dropDownTypeIds = new List<int>
                {
                    (int)MultiSelectTypes.MiscDoc_Status,
                    (int)MultiSelectTypes.MiscDoc_MiscDocument
                };

                var multiSelectDropDownsRequest = new MultiSelectDropDownsRequest()
                {
                    DropDownTypeIDs = dropDownTypeIds,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ItemName = miscDetailType,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                await ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(multiSelectDropDownsRequest, "MultiSelectDropDownsRequest", (response) =>
                {
                    try
                    {
                        // On failure the response is shown as a message and both lists keep their
                        // current contents.
                        if (response.ResultSuccess)
                        {
                            if (response.MultiSelectDropDowns != null && response.MultiSelectDropDowns.Any())
                            {
                                foreach (var multiSelectDropDown in response.MultiSelectDropDowns)
                                {
                                    //MiscDocStatus
                                    if (multiSelectDropDown.ID == ((int)MultiSelectTypes.MiscDoc_Status).ToString() && multiSelectDropDown.DropDownItemList != null)
                                    {
                                        foreach (var item in multiSelectDropDown.DropDownItemList)
                                        {
                                            // Item values are strings, so the Approved enum number
                                            // is converted to text before the comparison.
                                            if(item.Value==Convert.ToString((int)MiscDocStatusType.Approved) && isFromReset==false)
                                            {
                                                item.IsSelect = true;
                                            }
                                           
                                            item.IsAllowMultiSelection = true;
                                        }

                                        // Assigning through the setter replaces the whole
                                        // collection and raises one change notification for the
                                        // property.
                                        MiscDocStatusList = multiSelectDropDown.DropDownItemList.ToObservableCollection();

                                        var miscDocStatusValueList = MiscDocStatusList
                                        .Where(p => p.IsSelect)
                                        .Select(q => q.Value).ToList();

                                        var miscDocStatusNameList = MiscDocStatusList
                                       .Where(p => p.IsSelect)
                                       .Select(q => q.Name).ToList();

                                        // When not resetting, the items switched on above become
                                        // the initial filter text and codes; with a reset nothing
                                        // is on, so both fields stay as they were.
                                        if (miscDocStatusValueList.Any() && isFromReset == false)
                                        {
                                            MiscDocStatus = string.Join(",", miscDocStatusNameList);
                                            MiscDocStatusValue = string.Join(",", miscDocStatusValueList);
                                        }
                                    }
                                    //MiscDocuments
                                    if (multiSelectDropDown.ID == ((int)MultiSelectTypes.MiscDoc_MiscDocument).ToString() && multiSelectDropDown.DropDownItemList != null)
                                    {
                                        foreach (var item in multiSelectDropDown.DropDownItemList)
                                        {
                                            item.IsAllowMultiSelection = true;
                                        }

                                        MiscDocumentList = multiSelectDropDown.DropDownItemList.ToObservableCollection();
                                    }
                                }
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
                        // Placed in finally so IsBusy ends false even when handling the response
                        // throws.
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
        /// Builds the view for one list row. The DataTemplate calls it for each cell, so every row
        /// gets its own controls. The label binds to Name and the switch to IsSelect, both against
        /// the row's item, so toggling a switch writes straight into the item that
        /// ApplyMultipleSelectionCommand later reads.
        /// </summary>
        private StackLayout GeTemplateMultiSelect()
        {
            StackLayout parentStakLayout = new StackLayout()
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "MiscDocumentTitileStackLayout"
            };

            // A star column takes the name and a fixed 70-unit column holds the switch.
            Grid titleGrid = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection    
                    {                            
                        new ColumnDefinition { Width = GridLength.Star},
                        new ColumnDefinition { Width = 70},
                    },
                ColumnSpacing = 10
            };

            Label titleLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "MiscDocumentTitileLabel"
            };

            titleLabel.SetBinding(Label.TextProperty, new Binding("Name"));

            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);

            titleGrid.Children.Add(titleLabel);

            var miscDocHeaderSwitch = new Switch
            {
                Style = (Style)Application.Current.Resources["switchColor"],
                AutomationId = "MiscDocumentFilterSwitch",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 9, 0, 0),
            };
            // IsToggled binds two-way by default, so the item's IsSelect follows the switch.
            miscDocHeaderSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsSelect"));

            Grid.SetRow(miscDocHeaderSwitch, 0);
            Grid.SetColumn(miscDocHeaderSwitch, 1);

            titleGrid.Children.Add(miscDocHeaderSwitch);

            parentStakLayout.Children.Add(titleGrid);

            BoxView titleDivider = new BoxView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "MiscDocumentTitileBoxView"
            };

            parentStakLayout.Children.Add(titleDivider);

            return parentStakLayout;
        }

        /// <summary>
        /// Builds a new ListView for the list named by commonSelection and opens it on a
        /// DynamicSelectionPage with this view model. Search is hidden and the footer buttons are
        /// shown.
        /// </summary>
        private void LoadMultiSelectCommonList()
        {
            IsVisibleSearch = false;      
            DataTemplate multiSelectlistDataTemplate = new DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GeTemplateMultiSelect()
                };
            });

            CommonListView = new ListView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = multiSelectlistDataTemplate,
                AutomationId = "MiscDocumentMultiCommonList"
            };

            // Each ItemTapped event on the list runs SelectedItemCommand.
            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped",
            });

            // A commonSelection matching neither type leaves ItemsSource unset and the title
            // unchanged, but the page still opens.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.MiscDoc_Status:
                    TitleName = CultureUtility.GetResxNameByValue("Status");
                    CommonListView.ItemsSource = MiscDocStatusList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedMiscDocStatus));
                    break;
                case (int)MultiSelectTypes.MiscDoc_MiscDocument:
                    TitleName = CultureUtility.GetResxNameByValue("MISCDOC_MiscellaneousDocument");
                    CommonListView.ItemsSource = MiscDocumentList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedMiscDocument));
                    break;
            }

            IsFooterButtonsVisible = true;
            // Footer height follows visibility: 90 when the buttons are shown, 0 when hidden.
            FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
            
            // Navigation is posted to the main thread so the page push runs on the UI thread
            // whichever thread called.
            Device.BeginInvokeOnMainThread(() => AppNavigationService.NavigateTo(new DynamicSelectionPage(), this));
        }

        /// <summary>
        /// Restores the switches from the stored codes before opening the list. Example:
        /// MiscDocStatusValue "2,5" parses to [2,5]; an item with Value "5" is switched on and one
        /// with Value "3" off. With no stored codes the switches keep their current state. If a
        /// part is not an integer, int.Parse throws, the catch logs it and the list does not open.
        /// </summary>
        private void GetMiscDocStatus()
        {
            try
            {                
                if (!string.IsNullOrEmpty(MiscDocStatusValue))
                {
                    var miscDocStatusValueList = MiscDocStatusValue.Split(',').Select(int.Parse).ToList();
                    if (miscDocStatusValueList.Any())
                    {
                        foreach (var item in MiscDocStatusList)
                        {
                            int status = Convert.ToInt32(item.Value);
                            item.IsSelect = miscDocStatusValueList.Contains(status) ? true : false;
                        }
                    }
                }

                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Same restore as GetMiscDocStatus, for document types: codes from MiscDocumentValue
        /// switch matching items on and all others off, then the list opens.
        /// </summary>
        private void GetMiscDocuments()
        {
            try
            {
                if (!string.IsNullOrEmpty(MiscDocumentValue))
                {
                    var miscDocStatusValueList = MiscDocumentValue.Split(',').Select(int.Parse).ToList();
                    if (miscDocStatusValueList.Any())
                    {
                        foreach (var item in MiscDocumentList)
                        {
                            int miscDocument = Convert.ToInt32(item.Value);
                            item.IsSelect = miscDocStatusValueList.Contains(miscDocument) ? true : false;
                        }
                    }
                }
                LoadMultiSelectCommonList();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Keys are exact lower-case field names; an unknown key does nothing. Emptying the name
        /// runs that setter's clear path, which switches all items off and empties the codes.
        /// Nulling the selection alone would not do this, because that setter skips null.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {                   
                    case "miscdocument":
                        SelectedMiscDocument = null;
                        MiscDocument = string.Empty;
                        break;
                    case "miscdocstatus":
                        SelectedMiscDocStatus = null;
                        MiscDocStatus = string.Empty;
                        break;
                    case "minpayamount":
                        // Null skips the numeric filter in the setter, so the field simply becomes
                        // null.
                        MinPayAmount = null;
                        break;
                    case "maxpayamount":
                        MaxPayAmount = null;
                        break;
                    case "sortby":
                        // The sort keys reset the sort fields in the same way as the lists:
                        // selection first, then the display text.
                        SelectedSortBy = null;
                        SortBy = string.Empty;
                        break;
                    case "sortorder":
                        SelectedSortOrderBy = null;
                        SortOrderByText = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Commands Implementation

        /// <summary>
        /// Asks for the sortable columns with the named request. The callback sets the title and
        /// opens the sort page with a new SortByPageViewModel. The command reports that it cannot
        /// run while IsBusy is true.
        /// </summary>
        public ICommand SortByCommand
        {
            get => _sortByCommand ?? (_sortByCommand = new Command(
                (obj) =>
                {
                    SortColumnMethod("MiscDocColumnsToSortRequest", (response) =>
                                                {
                                                    try
                                                    {
                                                        TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                                                        Device.BeginInvokeOnMainThread(() => AppNavigationService.NavigateTo(this, new SortByPageViewModel()));
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LoggerService.LogException(ex);
                                                    }
                                                    finally
                                                    {
                                                        IsBusy = false; // making screen usable while sorting
                                                    }
                                                });
                },
                (_) => !IsBusy));
            set => _sortByCommand = value;
        }

        public ICommand ClearCommand
        {
            // Command<string> passes its parameter to HandleClearCommand as the field key.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        public ICommand CommonSelectionCommand
        {
            // The parameter must be an int holding a MultiSelectTypes number. It is stored in
            // commonSelection before branching because the list loaders and Apply read it. Other
            // numbers are stored but open nothing.
            get => _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>((obj) =>
            {
                try
                {
                    commonSelection = obj;
                    switch (commonSelection)
                    {
                        case (int)MultiSelectTypes.MiscDoc_Status:
                            GetMiscDocStatus();
                            break;
                        case (int)MultiSelectTypes.MiscDoc_MiscDocument:                           
                            GetMiscDocuments();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => _commonSelectionCommand = value;
        }

        public ICommand SelectedItemCommand
        {
            // Runs on a row tap: it hides the footer and closes the page without reading the
            // switches. Any toggles stay on the items, but the name and code fields keep their
            // previous values.
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
            {
                try
                {
                    IsFooterButtonsVisible = false;
                    FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;

                    AppNavigationService.GoBack();                   
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Reset in finally so commonSelection is 0 even if navigation throws; a later
                    // Apply then matches neither list.
                    commonSelection = 0;
                }
            }, (_) => !IsBusy));
            set => _selectedItemCommand = value;
        }

        public ICommand ApplyMultipleSelectionCommand
        {
            // Example: items A (Value "1", on), B ("3", off) and C ("4", on) give MiscDocument
            // "A,C" and MiscDocumentValue "1,4". Names and codes come from the same filter over
            // the same order, so their positions match.
            get => _applyMultipleSelectionCommand ?? (_applyMultipleSelectionCommand = new Command(
            (obj) =>
            {
                try
                {
                    #region MiscDocuments

                    // Only the list that is open is applied. If no switch is on, the text and
                    // values are cleared.
                    if (commonSelection == (int)MultiSelectTypes.MiscDoc_MiscDocument&& MiscDocumentList != null && MiscDocumentList.Any())
                    {
                        var miscDocValueList = MiscDocumentList
                        .Where(p => p.IsSelect)
                        .Select(q => q.Value).ToList();

                        var miscDocNameList = MiscDocumentList
                        .Where(p => p.IsSelect)
                        .Select(q => q.Name).ToList();

                        if (miscDocValueList.Any())
                        {
                            MiscDocument = string.Join(",", miscDocNameList);
                            MiscDocumentValue = string.Join(",", miscDocValueList);
                        }
                        else
                        {
                            MiscDocument = string.Empty;
                            MiscDocumentValue = string.Empty;
                        }
                    }


                    #endregion

                    #region MiscDocStatus

                    // Same rule for status: with nothing switched on, the choice is cleared.
                    if (commonSelection == (int)MultiSelectTypes.MiscDoc_Status && MiscDocStatusList != null && MiscDocStatusList.Any())
                    {
                        var miscDocStatusValueList = MiscDocStatusList
                        .Where(p => p.IsSelect)
                        .Select(q => q.Value).ToList();

                        var miscDocStatusNameList = MiscDocStatusList
                        .Where(p => p.IsSelect)
                        .Select(q => q.Name).ToList();

                        if (miscDocStatusValueList.Any())
                        {
                            MiscDocStatus = string.Join(",", miscDocStatusNameList);
                            MiscDocStatusValue = string.Join(",", miscDocStatusValueList);
                        }
                        else
                        {
                            MiscDocStatus = string.Empty;
                            MiscDocStatusValue = string.Empty;
                        }
                    }

                    #endregion

                    // Closes the selection page after applying, whichever list was open, even when
                    // neither branch matched.
                    AppNavigationService.NavigateBack();
                }                
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy));
            set => _applyMultipleSelectionCommand = value;
        }


        #endregion
    }
}
