/*
 * Backs a settings screen that loads the out-of-office flags and the proxy manager list for the
 * chosen division, saves those flags, shows a proxy manager's rights, deletes a proxy manager
 * after a confirm popup, and offers a paged list of approvers to add. Assigning SelectedDivision
 * starts the reload, and its Value, parsed as an integer, becomes the ClientID of most requests.
 * IsBusy is the shared gate: most loaders return at once while it is set and clear it in the
 * service callback's finally. The proxyManagerToDelete field carries the chosen ID from a
 * popup-opening command to DeleteProxyManagerCommand.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using System.Collections.Generic;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Several navigation calls below are given this same instance, so the selection, list and
    /// detail pages opened from here work with the collections and selections held on it.
    /// </summary>
    public class SettingPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Holds the ID taken by either confirm-popup command until the popup's OK button runs
        /// DeleteProxyManagerCommand. The delete callback's finally resets it to 0 whether or not
        /// the request succeeded.
        /// </summary>
        int proxyManagerToDelete;

        /// <summary>
        /// Created on the first OpenConfirmPopupCommandDetail call and reused on later opens, when
        /// only its layout options are set again.
        /// </summary>
        TelnotraConfirmDiloagPopup _confirmPopUpContentView;
        public TelnotraConfirmDiloagPopup ConfirmPopUpContentView
        {
            get
            {
                return _confirmPopUpContentView;
            }
            set
            {
                SetProperty(ref _confirmPopUpContentView, value);
            }
        }
        /// <summary>
        /// Filled by OpenConfirmPopupCommand with the same texts and the same close, cancel and OK
        /// commands as ConfirmPopUpContentView; the two differ only in which property holds the
        /// popup.
        /// </summary>
        TelnotraConfirmDiloagPopup _confirmPopUpContentViewWithFooter;
        public TelnotraConfirmDiloagPopup ConfirmPopUpContentViewWithFooter
        {
            get
            {
                return _confirmPopUpContentViewWithFooter;
            }
            set
            {
                SetProperty(ref _confirmPopUpContentViewWithFooter, value);
            }
        }



        ObservableCollection<ProxyManagerRightsMatrix> _proxyManagerRightsMatrices;
        public ObservableCollection<ProxyManagerRightsMatrix> ProxyManagerRightsMatrices
        {
            get
            {
                // When the field is unset, the getter returns a new empty collection without
                // storing it, so the data shows up only through the setter, which
                // DetailPageCommand calls.
                return _proxyManagerRightsMatrices ?? new ObservableCollection<ProxyManagerRightsMatrix>();
            }
            set
            {
                SetProperty(ref _proxyManagerRightsMatrices, value);
            }
        }

        /// <summary>
        /// DetailPageCommand sets this together with SelectedProxyManager, both to the tapped item.
        /// </summary>
        ProxyManager _selectedProxyManagerFromDetail;
        public ProxyManager SelectedProxyManagerFromDetail
        {
            get { return _selectedProxyManagerFromDetail; }
            set
            {
                SetProperty(ref _selectedProxyManagerFromDetail, value);
            }
        }

        /// <summary>
        /// NavigateToEditProxyApproverCommand passes this manager to the add/edit page as the one
        /// being updated.
        /// </summary>
        ProxyManager _selectedProxyManager;
        public ProxyManager SelectedProxyManager
        {
            get { return _selectedProxyManager; }
            set
            {
                SetProperty(ref _selectedProxyManager, value);
            }
        }

        /// <summary>
        /// SelectAvailableProxyApproverCommand sets this just before it navigates back.
        /// </summary>
        ProxyApprover _selectedProxyApprover;
        public ProxyApprover SelectedProxyApprover
        {
            get { return _selectedProxyApprover; }
            set
            {
                SetProperty(ref _selectedProxyApprover, value);
            }
        }

        /// <summary>
        /// Takes the server's RecordCount after each page. LoadAvailableProxyManagers compares
        /// ProxyApprovers.Count against it to decide whether more pages remain.
        /// </summary>
        int _totalProxyApproversRecordCount;
        public int TotalProxyApproversRecordCount
        {
            get { return _totalProxyApproversRecordCount; }
            set
            {
                SetProperty(ref _totalProxyApproversRecordCount, value);
            }
        }

        ObservableCollection<ProxyApprover> _proxyApprovers;
        public ObservableCollection<ProxyApprover> ProxyApprovers
        {
            get
            {
                // Same fallback as ProxyManagerRightsMatrices: before the first assignment, each
                // read yields a fresh empty collection.
                return _proxyApprovers ?? new ObservableCollection<ProxyApprover>();
            }
            set
            {
                SetProperty(ref _proxyApprovers, value);
            }
        }

        /// <summary>
        /// Collects approvers from every page, with no two entries sharing an ApproveId.
        /// ProxyApprovers is rebuilt from this list after each page, so the bound collection grows
        /// page by page.
        /// </summary>
        List<ProxyApprover> tempProxyApprovers = new List<ProxyApprover>();
        
        /// <summary>
        /// Passed to the CollectionView as RemainingItemsThreshold. A value of 1 raises
        /// ItemTresholdReachedCommand when one unseen item is left, and -1 turns that event off.
        /// The value is copied when the view is built, so a later change does not reach a view that
        /// already exists.
        /// </summary>
        int _itemTreshold = 1;
        public int ItemTreshold
        {
            get { return _itemTreshold; }
            set
            {
                SetProperty(ref _itemTreshold, value);
            }
        }

        CollectionView _commonListView;
        public CollectionView CommonListView
        {
            get
            {
                // The first read creates and keeps an empty CollectionView;
                // LoadAvailableProxyManagers later replaces it with the configured list view.
                return _commonListView ?? (_commonListView = new CollectionView());
            }
            set
            {
                SetProperty(ref _commonListView, value);
            }
        }

        /// <summary>
        /// Assigned in the constructor. It fetches the next 20 approvers, using the current count
        /// as the offset.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        bool _isOutOfOffice;
        /// <summary>
        /// Loaded from the server, sent back in every InsertOrUpdateProxyManagerRequest, and passed
        /// to the add/edit page. GetProxyManagerListCommand opens the list only while this is true.
        /// </summary>
        public bool IsOutOfOffice
        {
            get { return _isOutOfOffice; }
            set
            {
                SetProperty(ref _isOutOfOffice, value);
            }
        }

        bool _canReceiveEmails;
        /// <summary>
        /// Loaded from the out-of-office response and sent back unchanged with every update or
        /// delete.
        /// </summary>
        public bool CanReceiveEmails
        {
            get { return _canReceiveEmails; }
            set
            {
                SetProperty(ref _canReceiveEmails, value);
            }
        }

        #region Division

        bool _isDivision;
        /// <summary>
        /// The constructor sets this only when more than one division item exists.
        /// </summary>
        public bool IsDivision
        {
            get { return _isDivision; }
            set
            {
                SetProperty(ref _isDivision, value);
            }
        }

        string _division;
        public string Division
        {
            get { return _division; }
            set
            {
                SetProperty(ref _division, value);
            }
        }


        DropDownItem _selectedDivision;
        /// <summary>
        /// Every assignment, including null or the same item again, reloads all settings, because
        /// the SetProperty result is not checked. For a null value Division keeps its old text, and
        /// the requests fall back to the user's ClientID.
        /// </summary>
        public DropDownItem SelectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                SetProperty(ref _selectedDivision, value);
                if (value != null)
                {
                    Division = value.Name;
                }
                // This is the only place in the class where LoadSettingsDetail is called, so
                // picking a division is what refreshes the screen.
                LoadSettingsDetail();
            }
        }
        #endregion

        ObservableCollection<ProxyManager> _proxyManagers;
        public ObservableCollection<ProxyManager> ProxyManagers
        {
            get
            {
                return _proxyManagers ?? new ObservableCollection<ProxyManager>();
            }
            set
            {
                SetProperty(ref _proxyManagers, value);
            }
        }

        int _totalProxyManagerRecordCount;
        public int TotalProxyManagerRecordCount
        {
            get { return _totalProxyManagerRecordCount; }
            set
            {
                SetProperty(ref _totalProxyManagerRecordCount, value);
            }
        }

        #region Commands

        /// <summary>
        /// The order matters: assigning SelectedDivision already starts the settings load while the
        /// constructor runs, before SelectionList and the threshold command exist.
        /// </summary>
        public SettingPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Settings");
                IsFooterButtonsVisible = true;
                IsVisibleHamburgerIcon = true;

                // With no division items, SelectedDivision is never assigned, so the constructor
                // starts no load.
                if (App.UserSession.CurrentUserInfo.DivisionDropDownItems.Count > 0)
                {
                    // Picks the item whose Value equals the user's ClientID as text. If none
                    // matches, FirstOrDefault gives null, and the load then uses the user's
                    // ClientID directly.
                    SelectedDivision = App.UserSession.CurrentUserInfo.DivisionDropDownItems
                        .Where(x => x.Value == Convert.ToString(App.UserSession.CurrentUserInfo.ClientID)).FirstOrDefault();
                }

                // Copies the division items into SelectionList, the list the SelectionPage opened
                // by DivisionCommand shows.
                SelectionList = new ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                if (SelectionList.Count > 1)
                {
                    IsDivision = true;
                }

                // The offset is the number of approvers already held. For example, with 20 loaded
                // the next call asks for 20 more starting at offset 20. CanExecute blocks the call
                // while IsBusy is set.
                ItemTresholdReachedCommand = new Command(
                    (obj) => LoadAvailableProxyManagers(20, ProxyApprovers.Count, true),
                    (_) => !IsBusy
                );
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the object stays with whatever was set before the
                // exception.
                LoggerService.LogException(ex);
            }
        }

        ICommand _divisionCommand;
        public ICommand DivisionCommand
        {
            get
            {
                // Like the other commands here, it is created on the first read and cached. A
                // value set through the setter replaces it.
                return _divisionCommand ??
                    (_divisionCommand = new Command(
                    (obj) =>
                    {
                        try
                        {
                            // TitleName is set before navigating so the selection page opens with
                            // the division heading. The choice comes back through
                            // SelectedItemCommand.
                            TitleName = CultureUtility.GetResxNameByValue("Division");
                            AppNavigationService.NavigateTo<SettingPageViewModel>(new SelectionPage(), this);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    (_) => !IsBusy));
            }
            set
            {
                _divisionCommand = value;
            }
        }

        ICommand _loadMoreProxyManagersCommand;
        public ICommand LoadMoreProxyManagersCommand
        {
            get
            {
                return _loadMoreProxyManagersCommand ??
                    (_loadMoreProxyManagersCommand = new Command(
                    () =>
                    {
                        // Passes a no-op callback. LoadProxyManagerData fetches only while fewer
                        // managers are held than the last known total, and then it replaces the
                        // whole list.
                        LoadProxyManagerData(()=> { });
                    }));
            }
            set
            {
                _loadMoreProxyManagersCommand = value;
            }
        }

        ICommand _navigateToEditProxyApproverCommand;
        public ICommand NavigateToEditProxyApproverCommand
        {
            get
            {
                return _navigateToEditProxyApproverCommand ??
                    (_navigateToEditProxyApproverCommand = new Command(
                      (obj) =>
                      {
                          try
                          {
                              // Edits the manager already in SelectedProxyManager, together with
                              // the current flags. ProxyAdded is left unset here, unlike the add
                              // path.
                              AppNavigationService.NavigateTo(new AddProxyApproverPageViewModel(new UpdateProxyManagerSettingsData {
                                  UpdatedProxyManager = SelectedProxyManager,
                                  CanReceiveEmails = CanReceiveEmails,
                                  IsOutOfOffice = IsOutOfOffice
                              }));
                          }
                          catch (Exception ex)
                          {
                              LoggerService.LogException(ex);
                          }
                      },
                      (_) => { return !IsBusy; }));
            }
            set
            {
                _navigateToEditProxyApproverCommand = value;
            }
        }


        ICommand _navigateToAddProxyApproverCommand;
        public ICommand NavigateToAddProxyApproverCommand
        {
            get
            {
                // The parameter is the tapped ProxyApprover; each row built by GetDataTemplate
                // binds CommandParameter to its own item.
                return _navigateToAddProxyApproverCommand ??
                    (_navigateToAddProxyApproverCommand = new Command<ProxyApprover>(
                        (selectedProxyApprover) =>
                        {
                            try
                            {
                                // Wraps the approver in a new ProxyManager that carries only the
                                // contact ID (from ApproveId) and the name, and marks ProxyAdded
                                // so the add/edit page gets a new entry.
                                AppNavigationService.NavigateTo(new AddProxyApproverPageViewModel(new UpdateProxyManagerSettingsData {
                                    UpdatedProxyManager = new ProxyManager {
                                        ProxyManagerContactID = selectedProxyApprover.ApproveId,
                                        ProxyManagerName = selectedProxyApprover.Name
                                    },
                                    CanReceiveEmails = CanReceiveEmails,
                                    IsOutOfOffice = IsOutOfOffice,
                                    ProxyAdded = true
                                }));
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                      (_) => !IsBusy));
            }
            set
            {
                _navigateToAddProxyApproverCommand = value;
            }
        }


        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ??
                    (_selectedItemCommand = new Command(
                        (obj) =>
                        {
                            try
                            {
                                // A SelectedItem that is not a DropDownItem becomes null here,
                                // which still triggers a reload with the fallback ClientID.
                                // Navigation back happens after the reload has been started.
                                SelectedDivision = SelectedItem as DropDownItem;
                                AppNavigationService.GoBack();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        },
                      (_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        ICommand _getProxyManagerListCommand;
        public ICommand GetProxyManagerListCommand
        {
            get
            {
                return _getProxyManagerListCommand ??
                    (_getProxyManagerListCommand = new Command(
                        (styleId) =>
                        {
                            // With out-of-office off, invoking this does nothing.
                            if (IsOutOfOffice)
                            {
                                NavigateToProxyManagerList();
                            }
                        }));
            }
            set
            {
                _getProxyManagerListCommand = value;
            }
        }

        ICommand _updateProxyManagerCommand;
        public ICommand UpdateProxyManagerCommand
        {
            get
            {
                // There is no CanExecute here; UpdateProxyManager itself returns at once while
                // IsBusy is set.
                return _updateProxyManagerCommand ??
                    (_updateProxyManagerCommand = new Command(
                      () =>
                      {
                          try
                          {
                              UpdateProxyManager();
                          }
                          catch (Exception ex)
                          {
                              LoggerService.LogException(ex);
                          }
                      }));
            }
            set
            {
                _updateProxyManagerCommand = value;
            }
        }

        ICommand _selectAvailableProxyApproverCommand;
        public ICommand SelectAvailableProxyApproverCommand
        {
            get
            {
                return _selectAvailableProxyApproverCommand ??
                    (_selectAvailableProxyApproverCommand = new Command<ProxyApprover>(
                        (selectedApprover) =>
                        {
                            try
                            {
                                // The selection is stored before GoBack so the previous page can
                                // read it when it shows again.
                                SelectedProxyApprover = selectedApprover;
                                AppNavigationService.GoBack();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }));
            }
            set
            {
                _selectAvailableProxyApproverCommand = value;
            }
        }

        ICommand _detailPageCommand;
        public ICommand DetailPageCommand
        {
            get
            {
                return _detailPageCommand ??
                    (_detailPageCommand = new Command<ProxyManager>(
                        (selectedProxyManager) =>
                        {
                            try
                            {
                                // The header changes before the rights request, even if that
                                // request later fails and no navigation happens.
                                DetailPageHeader = CultureUtility.GetResxNameByValue("Proxy_Approvers_Detail");
                                SelectedProxyManagerFromDetail = selectedProxyManager;
                                SelectedProxyManager = selectedProxyManager;
                                // A null parameter leaves both selections null and sends no
                                // request.
                                if (SelectedProxyManager != null)
                                {
                                    ProxyManagerRightsRequest request = new ProxyManagerRightsRequest
                                    {
                                        ClientID = SelectedProxyManager.ClientID ?? App.UserSession.CurrentUserInfo.ClientID,
                                        ProxyManagerContactID = SelectedProxyManager.ProxyManagerContactID,
                                        ProxyManagerID = SelectedProxyManager.ProxyManagerID,
                                        ContactID = SelectedProxyManager.ContactID,
                                        LoggedonUser = App.UserSession.LoggedonUser
                                    };
                                    ServiceCaller.CallHostService<ProxyManagerRightsRequest, ProxyManagerRightsResponse>(request, "GetProxyManagerRightsRequest", 
                                        response =>
                                        {
                                        try
                                        {
                                            if (response.ResultSuccess)
                                            {
                                                // The flags map to localized text: Approval true
                                                // with Transaction false gives "Approval", the
                                                // reverse gives "Transaction", and both true give
                                                // "Approval,Transaction" with no space. Any other
                                                // combination gives an empty string.
                                                foreach (var item in response.ProxyManagerRightsMatrices)
                                                {
                                                    if (item.ApprovalChecked == true && item.TransactionChecked == false)
                                                    {
                                                        item.DisplayRightValue = CultureUtility.GetResxNameByValue("Approval");
                                                    }
                                                    else if (item.ApprovalChecked == false && item.TransactionChecked == true)
                                                    {
                                                        item.DisplayRightValue = CultureUtility.GetResxNameByValue("Transaction");
                                                    }
                                                    else if (item.ApprovalChecked == true && item.TransactionChecked == true)
                                                    {
                                                        item.DisplayRightValue = CultureUtility.GetResxNameByValue("Approval") + "," + CultureUtility.GetResxNameByValue("Transaction");
                                                    }
                                                    else
                                                    {
                                                        item.DisplayRightValue = string.Empty;
                                                    }
                                                }
                                                if (response != null)
                                                {
                                                        // The first rights entry is dropped after the text
                                                        // mapping and before display. With an empty list,
                                                        // RemoveAt throws; the catch below logs it, and the
                                                        // detail page is not opened.
                                                        response.ProxyManagerRightsMatrices.RemoveAt(0);
                                                    }

                                                // The matrices are assigned before navigating so the
                                                // detail page already has them when it opens.
                                                ProxyManagerRightsMatrices = response.ProxyManagerRightsMatrices;

                                                AppNavigationService.NavigateTo(this, new ProxyApproverDetailPageViewModel());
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

                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);

                            }

                        }));

            }
            set
            {
                _detailPageCommand = value;
            }
        }

        ICommand _openConfirmPopupCommandDetail;
        public ICommand OpenConfirmPopupCommandDetail
        {
            get
            {
                // Command<int> is used, so the bound parameter must be an int proxy manager ID.
                return _openConfirmPopupCommandDetail ??
                        (_openConfirmPopupCommandDetail = new Command<int>(
                             (selectedProxyManagerId) =>
                             {
                                 try
                                 {
                                     proxyManagerToDelete = selectedProxyManagerId;
                                     // Only the first open builds the popup and wires its buttons.
                                     // Close and Cancel run CloseConfirmPopupCommand, and OK runs
                                     // DeleteProxyManagerCommand, which reads
                                     // proxyManagerToDelete.
                                     if (ConfirmPopUpContentView == null)
                                     {
                                         ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN"), CultureUtility.GetResxNameByValue("PROXY_MANAGER_REMOVE_CONFIRM"), CultureUtility.GetResxNameByValue("Yes"), CultureUtility.GetResxNameByValue("No"), true, App.IsUSerLoggedIn)
                                         {
                                             CloseButtonCommand = CloseConfirmPopupCommand,
                                             CancelButtonCommand = CloseConfirmPopupCommand,
                                             OkButtonCommand = DeleteProxyManagerCommand,
                                             AutomationId = "ProxyApproversDeleteConfirmPopup"
                                         };
                                     }
                                     else
                                     {
                                         ConfirmPopUpContentView.VerticalOptions = LayoutOptions.FillAndExpand;
                                         ConfirmPopUpContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
                                     }
                                     // The popup is shown through the base class's
                                     // IsConfirmPopupVisible flag, whichever of the two popup
                                     // properties holds it.
                                     IsConfirmPopupVisible = true;
                                 }
                                 catch (Exception ex)
                                 {
                                     LoggerService.LogException(ex);
                                 }

                             }));

            }
            set
            {
                _openConfirmPopupCommandDetail = value;
            }
        }

        ICommand _openConfirmPopupCommand;
        public ICommand OpenConfirmPopupCommand
        {
            get
            {
                return _openConfirmPopupCommand ??
                        (_openConfirmPopupCommand = new Command<int>(
                             (selectedProxyManagerId) =>
                             {
                                 try
                                 {
                                     // Same flow as OpenConfirmPopupCommandDetail, but it stores
                                     // the popup in ConfirmPopUpContentViewWithFooter.
                                     proxyManagerToDelete = selectedProxyManagerId;
                                     if (ConfirmPopUpContentViewWithFooter == null)
                                     {
                                         ConfirmPopUpContentViewWithFooter = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN"), CultureUtility.GetResxNameByValue("PROXY_MANAGER_REMOVE_CONFIRM"), CultureUtility.GetResxNameByValue("Yes"), CultureUtility.GetResxNameByValue("No"), true, App.IsUSerLoggedIn)
                                         {
                                             CloseButtonCommand = CloseConfirmPopupCommand,
                                             CancelButtonCommand = CloseConfirmPopupCommand,
                                             OkButtonCommand = DeleteProxyManagerCommand,
                                             AutomationId = "ProxyApproversDeleteConfirmPopup"
                                         };
                                     }
                                     else
                                     {
                                         ConfirmPopUpContentViewWithFooter.VerticalOptions = LayoutOptions.FillAndExpand;
                                         ConfirmPopUpContentViewWithFooter.HorizontalOptions = LayoutOptions.FillAndExpand;
                                     }
                                     IsConfirmPopupVisible = true;
                                 }
                                 catch (Exception ex)
                                 {
                                     LoggerService.LogException(ex);
                                 }

                             }));

            }
            set
            {
                _openConfirmPopupCommand = value;
            }
        }

        ICommand _deleteProxyManagerCommand;
        public ICommand DeleteProxyManagerCommand
        {
            get
            {
                return _deleteProxyManagerCommand ??
                    (_deleteProxyManagerCommand = new Command(
                        (obj) =>
                        {
                            try
                            {
                                // The popup is hidden before the request, so it is gone while the
                                // delete runs. The ID comes from the field set when the popup
                                // opened, not from the command parameter.
                                IsConfirmPopupVisible = false;
                                DeleteProxyManager(proxyManagerToDelete);
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                               
                        }));
            }
            set
            {
                _deleteProxyManagerCommand = value;
            }
        }

        ICommand _addProxyManagerCommand;
        public ICommand AddProxyManagerCommand
        {
            get
            {
                return _addProxyManagerCommand ??
                    (_addProxyManagerCommand = new Command(
                        () =>
                        {
                           // Asks for the first 20 approvers at offset 0. If every approver is
                           // already held, the selection page opens without a request.
                           LoadAvailableProxyManagers(20);
                        }));
            }
            set
            {
                _addProxyManagerCommand = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves only the two out-of-office flags. The request carries no ProxyManagers list,
        /// unlike the one in DeleteProxyManager.
        /// </summary>
        void UpdateProxyManager()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Example: a SelectedDivision Value of "42" sends ClientID 42; a null division or an
            // empty Value sends the user's ClientID. The same rule is repeated in each loader
            // below.
            InsertOrUpdateProxyManagerRequest request = new InsertOrUpdateProxyManagerRequest
            {
                ClientID = !string.IsNullOrEmpty(SelectedDivision?.Value) ? Convert.ToInt32(SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID,
                OutOfOfficeActive = IsOutOfOffice,
                ReceiveEmailDuringOutOfOffice = CanReceiveEmails,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<InsertOrUpdateProxyManagerRequest, InsertOrUpdateProxyManagerResponse>(request, "InsertOrUpdateProxyManagerRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Success shows a localized info dialog; failure passes the whole response
                        // to DialogService.ShowMessage.
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Settings_updated1"), string.Empty);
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
                    // IsBusy is cleared only in the callback, so another guarded action can start
                    // only after the server has answered.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Called with true, it only reloads the manager list and leaves navigation, the header and
        /// the icons as they are.
        /// </summary>
        public void NavigateToProxyManagerList(bool isFromAddEditPage=false)
        {
            try
            {
                IsVisibleHamburgerIcon = false;
                if(ProxyManagers!=null)
                {
                    // Emptying the list makes LoadProxyManagerData see a count of 0, so it fetches
                    // again even if the old count matched the total.
                    ProxyManagers.Clear();
                }
                LoadProxyManagerData(()=> { });
                if (isFromAddEditPage == false)
                {
                    // The page is pushed first, and the header and icons are set after it.
                    AppNavigationService.NavigateTo(this, new ProxyApproversPageViewModel());
                    DetailPageHeader = CultureUtility.GetResxNameByValue("Proxy_Approvers");
                    IsVisibleSearchIcon = false;
                    IsVisibleGoBackIcon = true;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// IsBusy is set before the out-of-office request and cleared in finally once
        /// LoadOutOfOfficeSettingsData returns; the proxy manager load is started from that
        /// request's response.
        /// </summary>
        void LoadSettingsDetail()
        {
            try
            {
                IsBusy = true;
                LoadOutOfOfficeSettingsData(() =>
                {
                    LoadProxyManagerData(() =>
                    {
                        IsBusy = false;
                    });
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
        }

        void LoadOutOfOfficeSettingsData(Action callback)
        {
            try
            {
                // Same division-to-ClientID rule as UpdateProxyManager.
                int clientId = !string.IsNullOrEmpty(SelectedDivision?.Value) ? Convert.ToInt32(SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID;
                var request = new OutOfOfficeSettingsRequest
                {
                    ClientID = clientId,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<OutOfOfficeSettingsRequest, OutOfOfficeSettingsResponse>(request, "GetOutOfOfficeSettingsRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // A null OutOfOfficeActive is treated as false.
                            IsOutOfOffice = response.OutOfOfficeSettings.OutOfOfficeActive != null ? (bool)response.OutOfOfficeSettings.OutOfOfficeActive : false;
                            CanReceiveEmails = response.OutOfOfficeSettings.ReceiveEmails;
                        }
                        else
                        {
                            // On failure, only the first result message is shown.
                            DialogService.InfoDailog(response.ResultMessages[0].Message, string.Empty);
                        }
                        // The list is cleared after either outcome, so the following
                        // LoadProxyManagerData treats it as empty and fetches managers for the
                        // current ClientID.
                        ProxyManagers.Clear();
                        LoadProxyManagerData(() =>
                        {
                            callback();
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
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns at once while IsBusy is set. The request has no page size or offset, so a fetch
        /// always replaces the held list with everything the server returns for the ClientID.
        /// Examples: 0 held gives a fetch; 5 held of 5 gives none; 5 held of 8 gives a fetch.
        /// </summary>
        void LoadProxyManagerData(Action callback)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // A fetch happens only when nothing is loaded yet or fewer items are held than the
            // last known total. Otherwise IsBusy is cleared again.
            if (ProxyManagers.Count <= 0 || ProxyManagers.Count < TotalProxyManagerRecordCount)
            {
                IsBusy = true;
                if (ProxyManagers.Count <= 0 || ProxyManagers.Count < TotalProxyManagerRecordCount)
                {
                    int clientId = !string.IsNullOrEmpty(SelectedDivision?.Value) ? Convert.ToInt32(SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID;
                    var request = new ProxyManagersRequest
                    {
                        ClientID = clientId,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<ProxyManagersRequest, ProxyManagerResponse>(request, "GetProxyManagersRequest", response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // A new collection is assigned rather than items added, so the
                                // change reaches bindings through SetProperty on ProxyManagers.
                                ProxyManagers = response.ProxyManagers.ToObservableCollection();
                                TotalProxyManagerRecordCount = response.RecordCount;
                                // The no-records message shows only when the server's total is 0
                                // or less.
                                IsVisibleNoRecords = TotalProxyManagerRecordCount < 1;
                            }
                            else
                            {
                                DialogService.InfoDailog(response.ResultMessages[0].Message, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // IsBusy is cleared here whether the call succeeded, failed or threw.
                            IsBusy = false;
                        }
                    });
                }
                else
                {
                    IsBusy = false;
                }
            }
            else
            {
                IsBusy = false;
            }            
        }

        /// <summary>
        /// Returns while IsBusy is set. It finds the manager in ProxyManagers by ID, marks it
        /// deleted, and sends one InsertOrUpdateProxyManagerRequest carrying that single manager
        /// together with the current out-of-office flags.
        /// </summary>
        void DeleteProxyManager(int proxyManagerID)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                var managerToDelete = ProxyManagers.Where(x => x.ProxyManagerID == proxyManagerID).FirstOrDefault();
                // The flag is set on the held item before the request, so the IsDeleted copied
                // into ReqProxyManager below is true.
                managerToDelete.IsDeleted = true;
                InsertOrUpdateProxyManagerRequest request = new InsertOrUpdateProxyManagerRequest
                {
                    ClientID = !string.IsNullOrEmpty(SelectedDivision?.Value) ? Convert.ToInt32(SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID,
                    OutOfOfficeActive = IsOutOfOffice,
                    ReceiveEmailDuringOutOfOffice = CanReceiveEmails,
                    ProxyManagers = new List<ReqProxyManager>(){ new ReqProxyManager{
                        // Every field is copied from the held item, and the start and end dates
                        // are converted with GetDateValueInEnglish.
                        ClientID = managerToDelete.ClientID,
                        EndDate = CultureUtility.GetDateValueInEnglish(managerToDelete.EndDate),
                        ContactID = managerToDelete.ContactID,
                        Invalid = managerToDelete.Invalid,
                        IsDeleted = managerToDelete.IsDeleted,
                        ProxyManagerContactID = managerToDelete.ProxyManagerContactID,
                        ProxyManagerID = managerToDelete.ProxyManagerID,
                        ProxyManagerName = managerToDelete.ProxyManagerName,
                        StartDate = CultureUtility.GetDateValueInEnglish(managerToDelete.StartDate)
                    } },
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<InsertOrUpdateProxyManagerRequest, InsertOrUpdateProxyManagerResponse>(request, "InsertOrUpdateProxyManagerRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Proxy_Approvers_removed"), string.Empty);
                            // Removing the item and lowering the total together keeps
                            // LoadProxyManagerData's check consistent. For example, 5 held of 5
                            // becomes 4 of 4, and no refetch follows.
                            ProxyManagers.Remove(managerToDelete);

                            TotalProxyManagerRecordCount = TotalProxyManagerRecordCount - 1;
                            // Only when the delete started on the detail page does the app
                            // navigate back, to the list page.
                            if (AppNavigationService.IsCurrentPage("proxyapproverdetailpage"))
                            {
                                AppNavigationService.NavigateBack();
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
                        // The stored ID is reset to 0 for both outcomes.
                        proxyManagerToDelete = 0;
                        IsBusy = false;
                    }
                });
            }
            catch(Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }


        /// <summary>
        /// The pageSize and offset defaults are 0. The request's ClientID comes from the signed-in
        /// user, not from SelectedDivision. With isFromLoadMore true, ItemTreshold keeps its
        /// current value, and when all approvers are already held no navigation happens.
        /// </summary>
        void LoadAvailableProxyManagers(int pageSize=0, int offset=0, bool isFromLoadMore=false)
        {

            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Everything is already held: paging is turned off with -1. A fresh open reuses the
            // existing CommonListView through navigation, and a load-more call just stops.
            if (ProxyApprovers.Any() && ProxyApprovers.Count >= TotalProxyApproversRecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                if (!isFromLoadMore)
                {
                    TitleName = CultureUtility.GetResxNameByValue("Select_Proxy_Approver");
                    AppNavigationService.NavigateTo<SettingPageViewModel>(new DynamicSelectionPage(), this, true);
                }
                return;
            }
            if (ProxyApprovers.Count <= 0 || ProxyApprovers.Count < TotalProxyApproversRecordCount)
            {
                if (!isFromLoadMore)
                {
                    // A fresh open sets the threshold back to 1 so the next list view can page
                    // again.
                    ItemTreshold = 1;
                }
                var request = new ProxyManagerOnlyRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    PageSize = pageSize,
                    Offset = offset,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<ProxyManagerOnlyRequest, ProxyManagerOnlyResponse>(request, "GetOnlyProxyManagersRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // TotalProxyApproversRecordCount still holds the previous response's
                            // total at this point, since it is updated below. A page whose size
                            // equals that total turns paging off and returns before merging or
                            // navigating.
                            if (response.ProxyApproverList.Any() && response.ProxyApproverList.Count == TotalProxyApproversRecordCount)
                            {
                                ItemTreshold = -1;
                                return;
                            }
                            foreach (var approver in response.ProxyApproverList)
                            {
                                // Skipping known ApproveIds keeps overlapping pages from adding
                                // the same approver twice.
                                if (!tempProxyApprovers.Any(p => p.ApproveId == approver.ApproveId))
                                {
                                    tempProxyApprovers.Add(approver);
                                }
                            }
                            // Assigning a new collection raises the property change that the
                            // CollectionView's ItemsSource binding listens to.
                            ProxyApprovers = tempProxyApprovers.ToObservableCollection();
                            TotalProxyApproversRecordCount = response.RecordCount;
                            // The list view is built and the page pushed on the UI thread. This
                            // happens for load-more pages too, so each successful page builds a
                            // new view and navigates again.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var itemTemplate = new DataTemplate(() => { return GetDataTemplate(); });

                                var commonListView = new CollectionView()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    Style = (Style)Application.Current.Resources["screenBody_collectionView"],
                                    SelectionMode = SelectionMode.Single,
                                    RemainingItemsThresholdReachedCommand = ItemTresholdReachedCommand,
                                    RemainingItemsThreshold = ItemTreshold,
                                    ItemTemplate = itemTemplate
                                };
                                // The binding uses only a path, so the items come from the
                                // ProxyApprovers property of whatever BindingContext the view
                                // gets.
                                commonListView.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, nameof(ProxyApprovers));
                                CommonListView = commonListView;
                                TitleName = CultureUtility.GetResxNameByValue("Select_Proxy_Approver");
                                AppNavigationService.NavigateTo<SettingPageViewModel>(new DynamicSelectionPage(), this, true);
                            }); 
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
        }

        /// <summary>
        /// The DataTemplate calls this for each row. It builds a styled StackLayout with a label
        /// bound to the approver's Name, a tap that runs NavigateToAddProxyApproverCommand, and a
        /// divider below.
        /// </summary>
        StackLayout GetDataTemplate()
        {
            StackLayout menu = new StackLayout()
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };
            var nameLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "ProxyManagerLabel"
            };
            nameLabel.SetBinding(Label.TextProperty, nameof(ProxyApprover.Name));
            TapGestureRecognizer tapGestureRecognizerForProxy = new TapGestureRecognizer()
            {
                Command = NavigateToAddProxyApproverCommand
            };
            // The "." path binds the parameter to the row's own BindingContext, the ProxyApprover,
            // which Command<ProxyApprover> then receives.
            tapGestureRecognizerForProxy.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            // The tap is attached to the label, not to the whole row, so only taps on the name
            // text start the add flow.
            nameLabel.GestureRecognizers.Add(tapGestureRecognizerForProxy);

            menu.Children.Add(nameLabel);

            BoxView divider = new BoxView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };
            menu.Children.Add(divider);
            return menu;
        }
        #endregion
    }
}
