/*
 * Backs a document filter page: it holds the filter values (document status, sign-date range and
 * attachment-expiry range) as bindable strings and lets the user pick one or more statuses.
 * CommonSelectionCommand calls GetDocumentStatus, which either reuses the loaded DocStatusList or
 * fetches dropdown type 99 from the host service. It then marks the items multi-selectable, stores
 * them and calls LoadMultiSelectCommonList. That method builds a ListView of label-and-switch rows
 * over the list and navigates to a DynamicSelectionPage that uses this view model. Toggled
 * switches set IsSelect on the items; ApplyMultipleSelectionCommand joins the selected names and
 * values into DocStatus and DocStatusValue and navigates back. SortByCommand fetches the sortable
 * columns and opens the sort page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Application = Xamarin.Forms.Application;
using DataTemplate = Xamarin.Forms.DataTemplate;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// IsBusy, TitleName, IsVisibleSearch and the footer properties set here are not declared in
    /// this class and come from the base view model.
    /// </summary>
    public class FilterDocumentPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// The list shown by the selection page; LoadMultiSelectCommonList replaces it with a newly
        /// built ListView on each call, and the getter lazily creates an empty one so readers never
        /// get null.
        /// </summary>
        ListView _commonListView;

        MultiSelectDropDownItem _selectedStatus;
        string _docStatus;
        string _docStatusValue;
        ObservableCollection<MultiSelectDropDownItem> _docStatusList;

        string _minSignDate;
        string _maxSignDate;
        string _minAttachmentExpiredDate;
        string _maxAttachmentExpiredDate;
        bool _isVisible;
        int _supplierDocumentsTabId;      
        public FilterDocumentPageViewModel():base()
        {           
        }

        #region ================== properties method ==================
        public ListView CommonListView
        {
            get => _commonListView??(_commonListView = new ListView());
            set => SetProperty(ref _commonListView, value);
        }

        /// <summary>
        /// Bound to the ListView's SelectedItem; a non-null item copies its Name and Value into
        /// DocStatus and DocStatusValue, while null leaves those two unchanged, which is why
        /// HandleClearCommand also empties DocStatusValue.
        /// </summary>
        public MultiSelectDropDownItem SelectedStatus
        {
            // After a null assignment the next read creates and keeps a blank item rather than
            // returning null.
            get => _selectedStatus ?? (_selectedStatus = new MultiSelectDropDownItem());
            set
            {
                SetProperty(ref _selectedStatus, value);
                if (value != null)
                {
                    DocStatus = value.Name;
                    DocStatusValue = value.Value;
                }
            }
        }

        /// <summary>
        /// Comma-joined display names of the chosen statuses; two selected items named A and B give
        /// "A,B".
        /// </summary>
        public string DocStatus
        {
            get => _docStatus;
            set => SetProperty(ref _docStatus, value);
        }

        /// <summary>
        /// Comma-joined values of the chosen statuses, in the same order as the names in DocStatus.
        /// </summary>
        public string DocStatusValue
        {
            get => _docStatusValue;
            set
            {
                SetProperty(ref _docStatusValue, value);
                // An empty or null value clears IsSelect on every item, so the bound switches on
                // the selection page turn off; ToList takes a copy to iterate over.
                if (string.IsNullOrEmpty(value))
                {
                    if (DocStatusList != null)
                    {
                        DocStatusList.ToList().ForEach(x => x.IsSelect = false);
                    }
                }
            }
        }

        /// <summary>
        /// Lazily created empty so Count can be checked safely; GetDocumentStatus replaces it
        /// wholesale when items arrive.
        /// </summary>
        public ObservableCollection<MultiSelectDropDownItem> DocStatusList
        {
            get => _docStatusList??(_docStatusList = new ObservableCollection<MultiSelectDropDownItem>());
            set => SetProperty(ref _docStatusList, value);
        }

        /// <summary>
        /// The date bounds are held as plain strings; this class neither parses nor validates them.
        /// </summary>
        public string MinSignDate
        {
            get => _minSignDate;
            set => SetProperty(ref _minSignDate, value);
        }

        public string MaxSignDate
        {
            get => _maxSignDate;
            set => SetProperty(ref _maxSignDate, value);
        }

        public string MinAttachmentExpiredDate
        {
            get => _minAttachmentExpiredDate;
            set => SetProperty(ref _minAttachmentExpiredDate, value);
        }

        public string MaxAttachmentExpiredDate
        {
            get => _maxAttachmentExpiredDate;
            set => SetProperty(ref _maxAttachmentExpiredDate, value);
        }
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        /// <summary>
        /// Passed as the final argument of the sort-columns request in SortByCommand.
        /// </summary>
        public int SupplierDocumentsTabId
        {
            get => _supplierDocumentsTabId;
            set => SetProperty(ref _supplierDocumentsTabId, value);
        }

        #endregion

        #region ==================Command method ==================
      
        ICommand _sortByCommand;
        /// <summary>
        /// Requests the sortable columns through SortColumnMethod under the name
        /// DocumentColumnsToSortRequest, then sets the page title and opens SortByPageViewModel; it
        /// can execute only while IsBusy is false, and the callback resets IsBusy in finally.
        /// </summary>
        public ICommand SortByCommand
        {
            get=> _sortByCommand??(_sortByCommand=new Command((obj) =>
                SortColumnMethod("DocumentColumnsToSortRequest", response=> {
                try
                {
                    TitleName = CultureUtility.GetResxNameByValue("Sort_By");
                    // Navigation touches the UI, so it is queued on the main thread instead of
                    // running on the callback's thread.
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
                    IsBusy = false;
                }
            }, false, false, 0, 0, 0, true, SupplierDocumentsTabId),(_) => !IsBusy));
            set=>_sortByCommand=value; 
        }

        ICommand _clearCommand;
        /// <summary>
        /// HandleClearCommand resets the status selection whatever field name is passed as the
        /// parameter.
        /// </summary>
        public ICommand ClearCommand
        {
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        ICommand _commonSelectionCommand;
        /// <summary>
        /// Opens the status picker by loading or reusing the status list; it has no CanExecute, so
        /// it is not gated by IsBusy, and exceptions are logged, not rethrown.
        /// </summary>
        public ICommand CommonSelectionCommand
        {
            get => _commonSelectionCommand??(_commonSelectionCommand=new Command((obj) =>
            {
                try
                {
                   
                    GetDocumentStatus();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);

                }
            }));
            set=> _commonSelectionCommand=value;
        }

        ICommand _selectedItemCommand;
        /// <summary>
        /// Wired to the list's ItemTapped event in LoadMultiSelectCommonList; any tap goes back one
        /// page, and the tapped item argument is not read.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get=> _selectedItemCommand??(_selectedItemCommand=new Command<object>((obj)=> {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);

                }
            },(_)=> !IsBusy));
            set=> _selectedItemCommand=value;
        }

        ICommand _applyMultipleSelectionCommand;
        /// <summary>
        /// Collects the selected items in list order: items A/1 off, B/2 on, C/3 on give DocStatus
        /// "B,C" and DocStatusValue "2,3". With none selected both become empty, which through the
        /// DocStatusValue setter also clears every IsSelect. An empty list leaves both fields
        /// untouched, and navigation back follows whenever nothing throws.
        /// </summary>
        public ICommand ApplyMultipleSelectionCommand
        {
            get=> _applyMultipleSelectionCommand??( _applyMultipleSelectionCommand=new Command((obj)=> 
             {
                 try
                 {
                     if(DocStatusList!=null && DocStatusList.Any())
                     {
                         var selectedSchoolCode = DocStatusList.Where(p => p.IsSelect).Select(q => q.Value).ToList();
                         var selectedSchool = DocStatusList.Where(p => p.IsSelect).Select(q => q.Name).ToList();
                         if(selectedSchoolCode.Any())
                         {
                             this.DocStatus = string.Join(",", selectedSchool);
                             this.DocStatusValue = string.Join(",", selectedSchoolCode);
                         }    
                         else
                         {
                             this.DocStatus = string.Empty;
                             this.DocStatusValue = string.Empty;
                         }
                     }
                     AppNavigationService.NavigateBack();
                 }
                 catch (Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
             },(_)=> !IsBusy));
            set=> _applyMultipleSelectionCommand=value;  
        }
       
      
        /// <summary>
        /// Only DocStatusValue is emptied here, which unchecks every item; setting SelectedStatus
        /// to null does not change DocStatus.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                SelectedStatus = null;
                DocStatusValue = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);

            }
        }

        #endregion

        #region ================== private method and properties ==================
        /// <summary>
        /// Builds a fresh ListView over DocStatusList with one row per item and shows it on a
        /// DynamicSelectionPage. In multi-select mode, which both callers use through the default,
        /// rows cannot be selected, the switches carry the choice, and a 90-unit footer is shown.
        /// Single-select mode hides the footer and lets a tap set SelectedStatus.
        /// </summary>
        private void LoadMultiSelectCommonList(bool isMutiSelect = true)
        {
            IsVisibleSearch = false;
            DataTemplate itemTemplate = new DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GeTemplateMultiSelect()
                };
            });              

            // The negative left margin pulls the list 20 units to the left.
            CommonListView = new ListView()
            {
                Style=(Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = isMutiSelect? ListViewSelectionMode.None : ListViewSelectionMode.Single,
                ItemTemplate = itemTemplate,
                AutomationId = "WorkOrderMultiCommonList"
            };           
            // ItemTapped is routed to SelectedItemCommand, which navigates back.
            CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });

            //set title
            TitleName = CultureUtility.GetResxNameByValue("Status");
            // ItemsSource is set to the current DocStatusList instance, not bound, so a later
            // replacement of DocStatusList is not seen until the list is rebuilt.
            CommonListView.ItemsSource = DocStatusList;
            // The path resolves against the list's binding context, which must be this view model
            // for a selected row to reach SelectedStatus.
            CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedStatus");
           
            IsFooterButtonsVisible = isMutiSelect;
            FooterButtonHeight = IsFooterButtonsVisible ? 90 : 0;
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this, false);
            });
        }
        /// <summary>
        /// If the list already has items and onlyDataGet is false, it skips the request and shows
        /// the picker at once. Otherwise it requests dropdown type 99 for the current user's
        /// client, vendor, supplier type and contact. With onlyDataGet true it only refreshes
        /// DocStatusList and shows nothing; every caller here uses the default false.
        /// </summary>
        private void GetDocumentStatus(bool onlyDataGet=false)
        {
            try
            {
                if (DocStatusList != null && DocStatusList.Count>0 && !onlyDataGet)
                {
                    LoadMultiSelectCommonList();
                    return;
                }
                var lstDropDownType = new List<int>();
                lstDropDownType.Add(99);

                var request = new MultiSelectDropDownsRequest()
                {
                    
                    DropDownTypeIDs = lstDropDownType,
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    VendorID = App.UserSession.CurrentUserInfo.VendorID,
                    SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                    ContactID = App.UserSession.CurrentUserInfo.ContactID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // Takes only the dropdown whose ID is "99"; its items are flagged for
                // multi-selection and replace DocStatusList. The picker opens whenever the
                // response holds at least one dropdown, even if none matched, a failed result
                // shows the response message, and finally clears IsBusy in every case.
                ServiceCaller.CallHostService<MultiSelectDropDownsRequest, MultiSelectDropDownsResponse>(request, "MultiSelectDropDownsRequest", response =>
                 {
                     try
                     {
                         if(response.ResultSuccess)
                         {
                             if(response.MultiSelectDropDowns!=null && response.MultiSelectDropDowns.Any())
                             {
                                 foreach (var multiSelectObject in response.MultiSelectDropDowns)
                                 {
                                     // The ID comes back as a string, so the type number is
                                     // compared in string form.
                                     if(multiSelectObject.ID== (99).ToString() && multiSelectObject.DropDownItemList!=null)
                                     {
                                         foreach (var multiItem in multiSelectObject.DropDownItemList)
                                         {
                                             multiItem.IsAllowMultiSelection = true;
                                         }
                                         DocStatusList = multiSelectObject.DropDownItemList.ToObservableCollection();
                                     }
                                 }

                                 if (!onlyDataGet)
                                 {
                                     LoadMultiSelectCommonList();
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
        /// Builds one row: a two-column grid with the item's Name label in the star-width column
        /// and a switch in a fixed 70-unit column, followed by a divider. Switch.IsToggled binds
        /// two-way by default, so toggling it writes IsSelect back to the item that
        /// ApplyMultipleSelectionCommand later reads.
        /// </summary>
        private StackLayout GeTemplateMultiSelect()
        {
           

            var mainStackLayout = new StackLayout()
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "DocumentTitileStackLayout"
            };

            var SelectLayout = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition(){Width=GridLength.Star },
                            new ColumnDefinition(){Width=70 },
                        },
                ColumnSpacing = 10,
            };

            var itemLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "DOcumentTitileLabel"
            };
            itemLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(itemLabel, 0);
            Grid.SetColumn(itemLabel, 0);
            SelectLayout.Children.Add(itemLabel);


            // Start alignment with a 9-unit top margin keeps the switch near the top of the row,
            // beside the label.
            var itemColorModeView = new Switch()
            {
                Style = (Style)Application.Current.Resources["switchColor"],
                AutomationId = "DocumentFilterSwitch",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 9, 0, 0)
            };

            itemColorModeView.SetBinding(Switch.IsToggledProperty, "IsSelect");
            Grid.SetRow(itemColorModeView, 0);
            Grid.SetColumn(itemColorModeView, 1);
            SelectLayout.Children.Add(itemColorModeView);

            mainStackLayout.Children.Add(SelectLayout);

            var boxView = new BoxView()
            {
                Style=(Style) Application.Current.Resources["selectListMenuDivider"],
                AutomationId= "DOcumentTitileBoxView"
            };
            mainStackLayout.Children.Add(boxView);
            return mainStackLayout;
        }
        #endregion
    }
}
