/*
 * Drives a pageable list of SOW timesheets in one of two modes fixed at construction. Inside an
 * engagement, pages come from FilterSOWTimesheetListRequest scoped by EngagementID, and popups are
 * shown through the parent EngagementDetailsPageViewModel. Stand-alone, pages come from
 * SearchSOWTimesheetListRequest and popups are hosted here. LoadSowTimesheet and
 * LoadViewSowTimesheet fetch ten rows at a time, append them to TempsowTimesheetList and republish
 * the whole list; IsBusy, IsFromFilter, IsReloadRequired, RecordCount and ItemTreshold decide
 * whether a request goes out and whether it restarts at offset 0. Row actions (edit, cancel, bulk
 * cancel, unit totals) open popups built in code whose taps call back into the commands, sharing
 * the row held in SelectedTimesheetItem.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SowTimesheetListPageViewModel : BaseListViewModel
    {
        #region Declarations
        /// <summary>
        /// Display text that AddTimesheetCommand pairs with EngagementID when it preselects the
        /// engagement on the create page.
        /// </summary>
        public string EngagementName;
        private int _engagementID;
        /// <summary>
        /// Select-all state flipped by SelectAllCommand and copied onto rows with visible
        /// checkboxes; nothing in this class resets it when the list reloads.
        /// </summary>
        private bool _isSelectAllTimesheet;
        private bool _isFromEngagment;
        private Xamarin.Forms.Command _closeButtonCommand;
        /// <summary>
        /// Accumulates every row received since the last fresh load. Each successful page is
        /// appended here, and SowTimesheetList is then rebuilt from the whole list. It is replaced
        /// with an empty list at construction and whenever a loader runs with IsFromFilter set.
        /// </summary>
        private System.Collections.Generic.List<SOWTimesheetList> TempsowTimesheetList;
        private bool _isCancelTimesheetVisible;
        private bool _isVisibleMessage;
        private string _displayMessage;
        private ObservableCollection<SOWTimesheetList> _sowTimesheetList;
        private SOWTimesheetList _selectedTimesheetItem;
        private bool _isAddTimesheetVisible;
        private FilterSowTimesheetPageViewModel _filterSOWTimesheetVM;
        private ICommand _detailPageCommand;
        private ICommand _selectAllCommand;
        private ICommand _selectCommand;
        private ICommand _addTimesheetCommand;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;
        private ContentView _confirmPopConentview;
        private ICommand _totalUnitCommand;
        private ContentView _confirmPopUpContentView;
        private ICommand _editTimesheetCommand;
        private ICommand _cancelTimesheetCommand;
        private ICommand _cancelTimesheetPopUpMsgCommand;
        private ICommand _moreActionCommand;
        private ICommand _editSelectionCommand;
        private ICommand _bulkCancelTimesheetCommand;
        private bool _isVisibleNeeedMoreAction;
        private bool _isSelectAllTimesheetVisible;
        private EngagementDetailsPageViewModel _engDetailVM;
        private bool _isHeaderVisible;
        private bool _isAddTimeVisible;
        private ICommand _addTimeCommand;
        #endregion Declarations

        #region Properties

        public int EngagementID
        {
            get { return _engagementID; }
            set
            {
                SetProperty(ref _engagementID, value);
            }
        }

        public bool IsSelectAllTimesheet
        {
            get { return _isSelectAllTimesheet; }
            set
            {
                SetProperty(ref _isSelectAllTimesheet, value);
            }
        }

        public bool IsFromEngagment
        {
            get { return _isFromEngagment; }
            set
            {
                SetProperty(ref _isFromEngagment, value);
            }
        }

        public bool IsCancelTimesheetVisible
        {
            get { return _isCancelTimesheetVisible; }
            set
            {
                SetProperty(ref _isCancelTimesheetVisible, value);
            }
        }

        public bool IsVisibleMessage
        {
            get { return _isVisibleMessage; }
            set
            {
                SetProperty(ref _isVisibleMessage, value);
            }
        }

        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                SetProperty(ref _displayMessage, value);
            }
        }

        /// <summary>
        /// The getter creates an empty collection on first read, so callers can use Any and Count
        /// without a null check. The setter ignores null, so a null assignment leaves the current
        /// list in place. The loaders replace the whole collection rather than adding to it.
        /// </summary>
        public ObservableCollection<SOWTimesheetList> SowTimesheetList
        {
            get
            { return _sowTimesheetList ?? (_sowTimesheetList = new ObservableCollection<SOWTimesheetList>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sowTimesheetList, value);
                }

            }
        }

        /// <summary>
        /// The setter ignores null. Commands invoked without a parameter, such as the tap on the
        /// Edit label built in LoadCancelEditPopUp, therefore keep working on the row stored
        /// earlier by MoreActionsCommand.
        /// </summary>
        public SOWTimesheetList SelectedTimesheetItem
        {
            get { return _selectedTimesheetItem; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedTimesheetItem, value);
                }

            }
        }

        public bool IsAddTimesheetVisible
        {
            get { return _isAddTimesheetVisible; }
            set
            {
                SetProperty(ref _isAddTimesheetVisible, value);
            }
        }

        /// <summary>
        /// Created on first read with the IsFromEngagment value current at that moment; later
        /// changes to IsFromEngagment are not copied across. The constructor therefore sets
        /// IsFromEngagment before its first read of this property. ResetCommand replaces the
        /// instance through the setter.
        /// </summary>
        public FilterSowTimesheetPageViewModel FilterSOWTimesheetVM
        {
            get
            {
                return _filterSOWTimesheetVM ?? (_filterSOWTimesheetVM = new FilterSowTimesheetPageViewModel()
                {
                    IsFromEngagment = this.IsFromEngagment
                });
            }
            set
            {
                SetProperty(ref _filterSOWTimesheetVM, value);
            }
        }

        /// <summary>
        /// The setter ignores null, unlike ConfirmPopUpContentView below, which accepts null.
        /// </summary>
        public ContentView ConfirmPopConentview
        {
            get { return _confirmPopConentview; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _confirmPopConentview, value);
                }
            }
        }
        /// <summary>
        /// Host view for popups in stand-alone mode. In engagement mode the matching property on
        /// EngDetailVM is used instead.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get { return _confirmPopUpContentView; }
            set
            {
                SetProperty(ref _confirmPopUpContentView, value);
            }
        }
        public bool IsVisibleNeedMoreAction
        {
            get { return _isVisibleNeeedMoreAction; }
            set
            {
                SetProperty(ref _isVisibleNeeedMoreAction, value);
            }
        }
        public bool IsSelectAllTimesheetVisible
        {
            get { return _isSelectAllTimesheetVisible; }
            set
            {
                SetProperty(ref _isSelectAllTimesheetVisible, value);
            }
        }
        /// <summary>
        /// Parent page view model used as the popup host in engagement mode. Several commands hide
        /// or fill its popup directly.
        /// </summary>
        public EngagementDetailsPageViewModel EngDetailVM
        {
            get { return _engDetailVM; }
            set
            {
                SetProperty(ref _engDetailVM, value);
            }
        }
        public bool IsHeaderVisible
        {
            get { return _isHeaderVisible; }
            set
            {
                SetProperty(ref _isHeaderVisible, value);
            }
        }

        public bool IsAddTimeVisible
        {
            get { return _isAddTimeVisible; }
            set
            {
                SetProperty(ref _isAddTimeVisible, value);
            }
        }

        #endregion Properties

        #region Constructor Method
        /// <summary>
        /// Order matters here. IsFromEngagment is set before FilterSOWTimesheetVM is first read,
        /// because the filter copies the mode when it is created. EngagementID is set before the
        /// first page is requested, because that request carries it. Any exception is logged and
        /// leaves the view model partly set up.
        /// </summary>
        public SowTimesheetListPageViewModel(bool isFromEngagment, int engagementId)
        {
            try
            {
                SetAddTimeVisibility();
                IsFromEngagment = isFromEngagment;
                // The default status filter covers five statuses and is stored twice. StatusValue
                // holds the numeric enum values joined by commas and is what requests carry.
                // Status holds the names, giving DRAFT,PENDING,SUBMITED,CANCELED,DECLINED.
                FilterSOWTimesheetVM.StatusValue = ((int)SOWTimesheetStatus.DRAFT).ToString() + "," + ((int)SOWTimesheetStatus.PENDING).ToString() + "," + ((int)SOWTimesheetStatus.SUBMITED).ToString() + "," + ((int)SOWTimesheetStatus.CANCELED).ToString() + "," + ((int)SOWTimesheetStatus.DECLINED).ToString();
                FilterSOWTimesheetVM.Status = SOWTimesheetStatus.DRAFT.ToString() + "," + SOWTimesheetStatus.PENDING.ToString() + "," + SOWTimesheetStatus.SUBMITED.ToString() + "," + SOWTimesheetStatus.CANCELED.ToString() + "," + SOWTimesheetStatus.DECLINED.ToString();
                IsHeaderVisible = true;
                // The condition holds for every user type other than ServiceProvider. Those users
                // get the footer buttons, the more-action control and select-all; service
                // providers get none of them.
                if (App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.ServiceProvider || App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.ServiceProvider)
                {
                    IsFooterContentButtonsVisible = true;
                    IsVisibleNeedMoreAction = true;
                    IsSelectAllTimesheetVisible = true;
                }
                else
                {
                    IsFooterContentButtonsVisible = false;
                    IsVisibleNeedMoreAction = false;
                    IsSelectAllTimesheetVisible = false;
                }
                // The engagement ID is kept only in engagement mode. Otherwise EngagementID stays
                // 0, which AddTimesheetCommand treats as no preselected engagement.
                if (isFromEngagment)
                {
                    EngagementID = engagementId;
                }
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_SOW_TIMESHEET", false);
                TempsowTimesheetList = new System.Collections.Generic.List<SOWTimesheetList>();
                if (IsFromEngagment)
                {
                    // The parent page's view model is looked up by its route key. The as cast
                    // yields null if that view model is of another type. In this mode the
                    // row-action popups are shown through it.
                    EngDetailVM = AppNavigationService.GetPageViewModel("engagementserviceprovidercontacts") as EngagementDetailsPageViewModel;
                    LoadSowTimesheet();
                    // The threshold command reuses the first-page loader, which works out the next
                    // offset from the current row count. Its CanExecute is false while a request
                    // is running.
                    ItemTresholdReachedCommand = new Command(obj =>
                    {
                        LoadSowTimesheet();
                    }, _ => !IsBusy);
                }
                else
                {
                    // Stand-alone mode uses the search loader, which is not scoped to an
                    // engagement.
                    LoadViewSowTimesheet();
                    ItemTresholdReachedCommand = new Command(obj =>
                    {
                        LoadViewSowTimesheet();
                    }, _ => !IsBusy);
                }


            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Assigned once in the constructor to call whichever loader matches the mode.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }
        #endregion Constructor Method

        #region Commands

        public ICommand DetailPageCommand
        {
            get
            {
                // Opens the detail page for the tapped row, passing this view model along with the
                // row. Navigation errors are only logged.
                return _detailPageCommand ?? (_detailPageCommand = new Command<SOWTimesheetList>((SOWTimesheetList item) =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new SowTimesheetDetailPageViewModel(item, this), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _detailPageCommand = value;
            }
        }
        public ICommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand ?? (_selectAllCommand = new Command(obj =>
                {
                    try
                    {
                        // The flag is flipped first and then copied onto the rows, so running the
                        // command again clears the same rows. Rows whose checkbox is hidden are
                        // left untouched.
                        IsSelectAllTimesheet = !IsSelectAllTimesheet;
                        if (SowTimesheetList.Any())
                        {
                            foreach (var item in SowTimesheetList.Where(x => x.IsCheckboxVisible))
                            {
                                item.IsSelected = IsSelectAllTimesheet;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _selectAllCommand = value;
            }
        }
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = new Command<SOWTimesheetList>(obj =>
                {
                    try
                    {
                        // Toggles one row. A null parameter throws inside the try and is only
                        // logged.
                        obj.IsSelected = !obj.IsSelected;

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _selectCommand = value;
            }
        }
        public ICommand AddTimesheetCommand
        {
            get
            {
                return _addTimesheetCommand ?? (_addTimesheetCommand = new Command(() =>
                {
                    try
                    {
                        // With a positive EngagementID, the create page gets the engagement
                        // preselected as a SelectListItem with the name as text and the ID as
                        // value; for example, ID 42 gives Value "42". With 0 it gets null. This
                        // view model is passed as the parent.
                        SelectListItem engagementObj = null;
                        if (this.EngagementID > 0)
                            engagementObj = new SelectListItem() { Text = EngagementName, Value = EngagementID.ToString() };

                        AppNavigationService.NavigateTo(new CreateSowTimesheetPageViewModel(EngagementID, null, this) { SelectedEngagement = engagementObj }, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _addTimesheetCommand = value;
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Navigates with this view model and the shared FilterSOWTimesheetVM, the
                        // same instance the loaders read filter values from.
                        AppNavigationService.NavigateTo(this, FilterSOWTimesheetVM, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _searchCommand = value;
            }
        }
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {
                        // Replaces the filter with a fresh instance carrying only the mode. The
                        // default status strings set in the constructor are not reapplied here,
                        // and the list is not reloaded until ApplyCommand runs.
                        FilterSOWTimesheetVM = new FilterSowTimesheetPageViewModel()
                        {
                            IsFromEngagment = this.IsFromEngagment
                        };
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _resetCommand = value;
            }
        }
        public ICommand ApplyCommand
        {

            get
            {
                return _applyCommand ?? (_applyCommand = new Command(obj =>
                {
                    try
                    {
                        string error = string.Empty;

                        // CheckValidation runs first. An invalid range or ID shows a dialog and
                        // leaves the current list and the filter page as they are.
                        bool isValid = CheckValidation(out error);
                        if (isValid)
                        {
                            // IsFromFilter makes the loader start at offset 0, fill its request
                            // from every filter field and reset TempsowTimesheetList. The new
                            // empty collection makes the loader's early-exit check, which needs a
                            // non-empty list, fall through to the fetch branch.
                            this.IsFromFilter = true;
                            this.SowTimesheetList = new ObservableCollection<SOWTimesheetList>();
                            if (IsFromEngagment)
                                LoadSowTimesheet(false);
                            else
                            {
                                LoadViewSowTimesheet(false);
                            }
                            // Goes back to the list as soon as the load call returns, not inside
                            // the response handler.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            // The message is whichever error CheckValidation kept.
                            DialogService.InfoDailog(error, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _applyCommand = value;
            }
        }
        public Command CloseButtonCommand
        {
            get
            {
                return _closeButtonCommand ?? (_closeButtonCommand = new Command(() =>
                    {
                        try
                        {
                            // Closes this view model's popup and, in engagement mode, the parent's
                            // as well, because popups in that mode are hosted by EngDetailVM.
                            IsConfirmPopupVisible = false;
                            if (IsFromEngagment && EngDetailVM != null)
                            {
                                EngDetailVM.IsConfirmPopupVisible = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    })
               );
            }
            set
            {
                _closeButtonCommand = value;
            }
        }
        public ICommand TotalUnitCommand
        {
            get
            {
                return _totalUnitCommand ?? (_totalUnitCommand = new Command<SOWTimesheetList>((SOWTimesheetList obj) =>
                {
                    try
                    {
                        // Wraps the hours grid in a ContentView and passes it as the body of a
                        // confirm popup titled with the SOW_TOT_UNIT resource. Its close button is
                        // wired to CloseButtonCommand, which hides whichever host shows it.
                        ContentView contentView = new ContentView();
                        contentView.Content = GetTotalContentView(obj);

                        if (IsFromEngagment)
                        {
                            if (EngDetailVM != null)
                            {
                                // In engagement mode the popup is placed on the parent view model;
                                // when there is no parent, nothing is shown. The host view is
                                // first set to null and then to a new ContentView before its
                                // content is filled.
                                EngDetailVM.IsConfirmPopupVisible = true;
                                EngDetailVM.ConfirmPopUpContentView = null;
                                EngDetailVM.ConfirmPopUpContentView = new ContentView();
                                EngDetailVM.ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("SOW_TOT_UNIT", false), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK", false), CultureUtility.GetResxNameByValue("Cancel", false), false, App.IsUSerLoggedIn, false, contentView)
                                {
                                    CloseButtonCommand = CloseButtonCommand
                                };
                                EngDetailVM.IsConfirmPopupVisible = true;
                            }
                        }
                        else
                        {
                            // In stand-alone mode the same popup goes into this view model's host
                            // view, which is made visible after its content is set.
                            ConfirmPopUpContentView = new ContentView();
                            ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("SOW_TOT_UNIT", false), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK", false), CultureUtility.GetResxNameByValue("Cancel", false), false, App.IsUSerLoggedIn, false, contentView)
                            {
                                CloseButtonCommand = CloseButtonCommand
                            };
                            IsConfirmPopupVisible = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _totalUnitCommand = value;
            }
        }
        public ICommand EditTimesheetCommand
        {
            get
            {
                return _editTimesheetCommand ?? (_editTimesheetCommand = new Command<SOWTimesheetList>((obj) =>
                {
                    try
                    {
                        // The row is stored before the busy check. Because the setter ignores
                        // null, a tap from the menu label with no parameter keeps the row chosen
                        // in MoreActionsCommand. The IsBusy check inside also covers calls that
                        // reach Execute without consulting CanExecute.
                        SelectedTimesheetItem = obj;

                        if (IsBusy)
                            return;
                        IsBusy = true;

                        // Fetches the full details of the row before editing. Only on success is
                        // the popup closed and the create page opened in edit mode, with the
                        // response, the row's engagement and this list as parent. On failure
                        // nothing is shown. IsBusy is cleared in finally whatever the outcome.
                        ServiceCaller.CallHostService<SOWTimesheetDetailsRequest, SOWTimesheetDetailsResponse>(new SOWTimesheetDetailsRequest
                        {
                            TimesheetID = this.SelectedTimesheetItem.TimesheetID,
                            LoggedonUser = App.UserSession.LoggedonUser
                        }, "SOWTimesheetDetailsRequest", (SOWTimesheetDetailsResponse response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    var responseTimesheetDetail = response;
                                    if (this.IsFromEngagment)
                                    {
                                        EngDetailVM.IsConfirmPopupVisible = false;
                                    }
                                    else
                                    {
                                        IsConfirmPopupVisible = false;
                                    }
                                    // IsFromEngagementTimesheetList carries the mode to the create
                                    // page, alongside the edit flag.
                                    AppNavigationService.NavigateTo(new CreateSowTimesheetPageViewModel(SelectedTimesheetItem.EngagementID, responseTimesheetDetail, this) { IsEditTimesheetFromList = true, IsFromEngagementTimesheetList = this.IsFromEngagment }, false);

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
                }, _ => !IsBusy)
               );
            }
            set
            {
                _editTimesheetCommand = value;
            }
        }
        public ICommand CancelTimesheetCommand
        {
            get
            {
                return _cancelTimesheetCommand ?? (_cancelTimesheetCommand = new Command<SOWTimesheetList>((obj) =>
                {
                    try
                    {
                        // As in EditTimesheetCommand, a null parameter keeps the previously stored
                        // row. That row's ID is sent with status CANCELED.
                        SelectedTimesheetItem = obj;
                        if (IsBusy)
                            return;
                        IsBusy = true;

                        ServiceCaller.CallHostService<SubmitCancelSOWTimesheetRequest, SubmitCancelSOWTimesheetResponse>(new SubmitCancelSOWTimesheetRequest
                        {
                            TimesheetID = this.SelectedTimesheetItem.TimesheetID,
                            TimesheetStatusID = (int)SOWTimesheetStatus.CANCELED,
                            LoggedonUser = App.UserSession.LoggedonUser
                        }, "SubmitCancelSOWTimesheetRequest", (SubmitCancelSOWTimesheetResponse response) =>
                        {
                            try
                            {
                                // IsBusy is cleared before reloading because both loaders return
                                // at once while it is set. The finally block clears it again after
                                // the reload call.
                                IsBusy = false;
                                if (response.ResultSuccess)
                                {
                                    IsVisibleMessage = true;
                                    DisplayMessage = response.DisplayMessage;
                                    // After success the service message is shown, the list is
                                    // emptied and IsFromFilter is set. The loader then fetches
                                    // page one again with the current filters, and the popup in
                                    // the matching host is closed.
                                    SowTimesheetList.Clear();
                                    this.IsFromFilter = true;
                                    if (this.IsFromEngagment)
                                    {
                                        LoadSowTimesheet(false);
                                        EngDetailVM.ConfirmPopUpContentView = null;
                                        EngDetailVM.IsConfirmPopupVisible = false;
                                    }
                                    else
                                    {
                                        LoadViewSowTimesheet(false);
                                        IsConfirmPopupVisible = false;
                                    }
                                }
                                else
                                {
                                    // On failure the service response is shown and the list is
                                    // left unchanged.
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
                }, _ => !IsBusy)
               );
            }
            set
            {
                _cancelTimesheetCommand = value;
            }
        }
        public ICommand CancelTimesheetPopUpMsgCommand
        {
            get
            {
                return _cancelTimesheetPopUpMsgCommand ?? (_cancelTimesheetPopUpMsgCommand = new Command<SOWTimesheetList>((obj) =>
                {
                    try
                    {
                        // Ignores the row parameter and works from SelectedTimesheetItem, which
                        // CancelTimesheetCommand reads when the popup's Yes button fires.
                        OpenConfirmPopupforCancelTimesheet();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _cancelTimesheetPopUpMsgCommand = value;
            }
        }
        public ICommand MoreActionsCommand
        {
            get
            {
                return _moreActionCommand ?? (_moreActionCommand = new Command<SOWTimesheetList>(obj =>
                {
                    try
                    {
                        // Rows that allow neither edit nor cancel have IsMoreActionVisible false,
                        // as set by the loaders, and the tap is ignored. Otherwise the row is
                        // stored first, since LoadCancelEditPopUp reads SelectedTimesheetItem
                        // while building the menu.
                        if (obj.IsMoreActionVisible)
                        {
                            SelectedTimesheetItem = obj;
                            LoadCancelEditPopUp();
                            IsConfirmPopupVisible = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _moreActionCommand = value;
            }
        }

        public ICommand EditSelectionCommand
        {
            get
            {
                return _editSelectionCommand ?? (_editSelectionCommand = new Command(obj =>
                {
                    try
                    {
                        // With at least one row checked, the menu opens in bulk mode, which offers
                        // only Cancel and sends it straight to BulkCancelimesheetCommand. With
                        // none checked, an alert asking for a selection is shown on the host that
                        // matches the mode.
                        if (SowTimesheetList.Any(x => x.IsSelected))
                        {
                            LoadCancelEditPopUp(true);
                            IsConfirmPopupVisible = true;
                        }
                        else
                        {
                            if (IsFromEngagment)
                            {
                                EngDetailVM.IsConfirmPopupVisible = true;
                                EngDetailVM.ConfirmPopUpContentView = null;
                                EngDetailVM.ConfirmPopUpContentView = new ContentView();
                                // In engagement mode the alert's OK and close buttons both run the
                                // parent's CloseConfirmPopupCommand.
                                EngDetailVM.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("alert", false), CultureUtility.GetResxNameByValue("Timesheet_Selection", false), CultureUtility.GetResxNameByValue("Btn_OK", false), string.Empty, false, false, App.IsUSerLoggedIn, null)
                                {
                                    CloseButtonCommand = EngDetailVM.CloseConfirmPopupCommand,
                                    OkButtonCommand = EngDetailVM.CloseConfirmPopupCommand
                                };
                            }
                            else
                            {
                                IsConfirmPopupVisible = true;

                                ConfirmPopUpContentView = new ContentView();
                                // In stand-alone mode both buttons run this view model's
                                // CloseConfirmPopupCommand.
                                ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("alert", false), CultureUtility.GetResxNameByValue("Timesheet_Selection", false), CultureUtility.GetResxNameByValue("Btn_OK", false), string.Empty, false, false, App.IsUSerLoggedIn, null)
                                {
                                    CloseButtonCommand = CloseConfirmPopupCommand,
                                    OkButtonCommand = CloseConfirmPopupCommand
                                };
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _editSelectionCommand = value;
            }
        }
        public ICommand BulkCancelimesheetCommand
        {
            get
            {
                return _bulkCancelTimesheetCommand ?? (_bulkCancelTimesheetCommand = new Command(() =>
                {
                    try
                    {
                        // Collects the IDs of every checked row in list order; for example, rows
                        // with IDs 7 and 9 checked give [7, 9]. With none checked nothing happens.
                        if (SowTimesheetList.Any(x => x.IsSelected))
                        {
                            HandleBulkCancelTimesheet(SowTimesheetList.Where(x => x.IsSelected).Select(x => x.TimesheetID).ToList());
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
               );
            }
            set
            {
                _bulkCancelTimesheetCommand = value;
            }
        }

        public ICommand AddTimeCommand
        {
            get
            {
                return _addTimeCommand ?? (_addTimeCommand = new Command(async obj =>
                {
                    try
                    {
                        // Opens the create page with engagement 0, no details and no parent list.
                        // AddTimesheetCommand, by contrast, passes this view model.
                        await AppNavigationService.NavigateTo(new CreateSowTimesheetPageViewModel(0, null, null), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy)
               );
            }
            set
            {
                _addTimeCommand = value;
            }
        }

        #endregion Commands

        #region Methods
        /// <summary>
        /// Builds the Yes/No confirmation for cancelling SelectedTimesheetItem. Yes runs
        /// CancelTimesheetCommand; No and close dismiss the popup. Engagement mode dismisses
        /// through CloseButtonCommand, which hides both hosts; stand-alone mode uses
        /// CloseConfirmPopupCommand.
        /// </summary>
        private void OpenConfirmPopupforCancelTimesheet()
        {
            try
            {
                if (this.IsFromEngagment)
                {
                    // If the parent popup is already open it is hidden first, so the following
                    // assignment moves the flag from false to true.
                    if (EngDetailVM.IsConfirmPopupVisible)
                    {
                        EngDetailVM.IsConfirmPopupVisible = false;
                    }
                    EngDetailVM.IsConfirmPopupVisible = true;
                    EngDetailVM.ConfirmPopUpContentView = null;
                    EngDetailVM.ConfirmPopUpContentView = new ContentView();
                    EngDetailVM.ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN", false), CultureUtility.GetResxNameByValue("SOWTIMESHEET_CANCEL_MESSAGE", false), CultureUtility.GetResxNameByValue("Yes", false), CultureUtility.GetResxNameByValue("No", false), true, App.IsUSerLoggedIn, false, null)
                    {
                        CloseButtonCommand = CloseButtonCommand,
                        OkButtonCommand = CancelTimesheetCommand,
                        CancelButtonCommand = CloseButtonCommand
                    };
                }
                else
                {

                    IsConfirmPopupVisible = true;
                    ConfirmPopUpContentView = new ContentView();
                    ConfirmPopUpContentView.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN", false), CultureUtility.GetResxNameByValue("SOWTIMESHEET_CANCEL_MESSAGE", false), CultureUtility.GetResxNameByValue("Yes", false), CultureUtility.GetResxNameByValue("No", false), true, App.IsUSerLoggedIn, false, null)
                    {
                        CloseButtonCommand = CloseConfirmPopupCommand,
                        OkButtonCommand = CancelTimesheetCommand,
                        CancelButtonCommand = CloseConfirmPopupCommand
                    };
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the action menu in code: a dimmed background whose tap runs CloseButtonCommand,
        /// and a framed panel listing Edit and Cancel. The host ContentView is created first, and
        /// the layout is attached to it before the panel's rows are added, so later additions land
        /// in the tree already attached. IsFromEditSelection switches to bulk mode, which acts on
        /// checked rows.
        /// </summary>
        public void LoadCancelEditPopUp(bool IsFromEditSelection = false)
        {
            if (IsFromEngagment)
            {
                EngDetailVM.IsConfirmPopupVisible = true;
                EngDetailVM.ConfirmPopUpContentView = null;
                EngDetailVM.ConfirmPopUpContentView = new ContentView();
            }
            else
            {
                ConfirmPopUpContentView = new ContentView();
            }

            AbsoluteLayout mainAbsoluteLayout = new AbsoluteLayout
            {
                IsClippedToBounds = true
            };
            var modalBackground = new BoxView();
            // Styles are fetched by key from the application resources; a missing key throws, and
            // this method has no catch of its own.
            modalBackground.Style = (Xamarin.Forms.Style)Application.Current.Resources["modalBackgroundScreen"];
            var tapGestureFilter = new TapGestureRecognizer
            {
                Command = CloseButtonCommand
            };
            modalBackground.GestureRecognizers.Add(tapGestureFilter);
            mainAbsoluteLayout.Children.Add(modalBackground);
            var messageBorderFrame = new Frame();
            messageBorderFrame.Style = (Xamarin.Forms.Style)Application.Current.Resources["modalPanelDefault"];
            messageBorderFrame.VerticalOptions = LayoutOptions.Center;
            StackLayout mainStackLayout = new StackLayout();
            messageBorderFrame.Content = mainStackLayout;

            mainAbsoluteLayout.Children.Add(messageBorderFrame);

            if (IsFromEngagment)
            {
                EngDetailVM.ConfirmPopUpContentView.Content = mainAbsoluteLayout;
            }
            else
            {
                ConfirmPopUpContentView.Content = mainAbsoluteLayout;
            }


            ContentView cvConfirmPopMsgBtns = new ContentView();
            cvConfirmPopMsgBtns.Style = (Xamarin.Forms.Style)Application.Current.Resources["modalPanelBody"];
            cvConfirmPopMsgBtns.Padding = new Thickness(0, 15, 0, 0);

            var noteSectionLayout = new StackLayout();
            var cvNoteLabel = new ContentView();

            // The later style assignment replaces the modalPanelBody style set above, so
            // mainMenu_rowItem is the one that takes effect.
            cvConfirmPopMsgBtns.Style = (Xamarin.Forms.Style)Application.Current.Resources["mainMenu_rowItem"];
            StackLayout rootStackLayout = new StackLayout();


            // Edit appears only for a single row whose IsEditTimesheetVisible is true. Its tap
            // runs EditTimesheetCommand without a parameter and so relies on
            // SelectedTimesheetItem.
            if (!IsFromEditSelection && SelectedTimesheetItem != null && SelectedTimesheetItem.IsEditTimesheetVisible)
            {
                Label editTimesheet = new Label
                {
                    AutomationId = "EditTimesheetLabel",
                    Text = "Edit Timesheet",
                    Style = (Xamarin.Forms.Style)Application.Current.Resources["mainMenu_parentText"],
                    Margin = new Thickness(10, 0, 0, 0),
                    IsVisible = SelectedTimesheetItem.IsEditTimesheetVisible
                };
                editTimesheet.GestureRecognizers.Add(new TapGestureRecognizer() { Command = EditTimesheetCommand });
                rootStackLayout.Children.Add(editTimesheet);
                BoxView boxView = new BoxView
                {
                    Style = (Xamarin.Forms.Style)Application.Current.Resources["horizontalRule"],
                    Margin = new Thickness(0, -5, 0, 0)
                };
                rootStackLayout.Children.Add(boxView);
            }

            // Cancel is always shown in bulk mode. In single-row mode it follows the row's
            // IsCancelTimesheetVisible, and it shows when no row is stored.
            Label cancelTimesheet = new Label
            {
                AutomationId = "CancelTimesheetLabel",
                Text = CultureUtility.GetResxNameByValue("SOW_CANCEL_TIMESHEET", false),
                Style = (Xamarin.Forms.Style)Application.Current.Resources["mainMenu_parentText"],
                IsVisible = IsFromEditSelection || ((SelectedTimesheetItem != null) ? SelectedTimesheetItem.IsCancelTimesheetVisible : true),
                Margin = new Thickness(10, 0, 0, 0)
            };
            // Bulk mode cancels the checked rows directly, with no confirmation step. Single-row
            // mode goes through CancelTimesheetPopUpMsgCommand, which asks Yes or No first.
            cancelTimesheet.GestureRecognizers.Add(new TapGestureRecognizer() { Command = IsFromEditSelection ? BulkCancelimesheetCommand : CancelTimesheetPopUpMsgCommand });
            rootStackLayout.Children.Add(cancelTimesheet);
            BoxView boxView2 = new BoxView
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["horizontalRule"],
                Margin = new Thickness(0, -5, 0, 0)
            };
            rootStackLayout.Children.Add(boxView2);


            cvNoteLabel.Content = rootStackLayout;
            noteSectionLayout.Children.Add(cvNoteLabel);
            cvConfirmPopMsgBtns.Content = noteSectionLayout;
            mainStackLayout.Children.Add(cvConfirmPopMsgBtns);
        }
        /// <summary>
        /// Loads the engagement's timesheets ten at a time, and sends nothing while IsBusy is set.
        /// Paging example: with 30 rows shown and RecordCount 35, Offset is 30 and the server
        /// returns 5. The next call finds 35 ≥ 35 and stops without a request.
        /// </summary>
        public void LoadSowTimesheet(bool isFromLoadMore = false)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // Stop condition: a non-empty list that already holds RecordCount rows, with no reload
            // requested. ItemTreshold is set to -1, the same value used when a page comes back
            // empty.
            if (SowTimesheetList.Any() && SowTimesheetList.Count >= RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            else if (SowTimesheetList.Count <= 0 || SowTimesheetList.Count < RecordCount || IsFromFilter)
            {
                // Every call in this class passes false or nothing, so ItemTreshold is set to 1
                // whenever a request is built.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }
                // Offset is 0 for a fresh filtered load and otherwise the number of rows already
                // shown. Pages after the first carry only EngagementID, status, updated dates and
                // sort; the other filter fields are filled in only on the IsFromFilter path.
                var request = new FilterSOWTimesheetListRequest()
                {
                    EngagementID = this.EngagementID,
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    Offset = IsFromFilter ? 0 : this.SowTimesheetList.Count,
                    TimesheetStatusID = this.FilterSOWTimesheetVM.StatusValue,
                    MaxUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxUpdatedDt),
                    MinUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinUpdatedDt)
                };
                // A filtered load starts over: the accumulator and the list are emptied and both
                // flags cleared before the request is sent, so a failing request leaves an empty
                // list.
                if (IsFromFilter)
                {
                    this.TempsowTimesheetList = new System.Collections.Generic.List<SOWTimesheetList>();
                    this.SowTimesheetList.Clear();
                    this.IsReloadRequired = false;
                    this.IsFromFilter = false;
                    // A TimesheetID that converts to 0 is rejected with a localized alert, and the
                    // load is abandoned with IsBusy cleared and the list left empty. An empty
                    // field sends ID 0.
                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.TimesheetID))
                    {
                        int id = FilterSOWTimesheetVM.TimesheetID.ConvertToInteger();
                        if (id == 0)
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY", false).Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Timesheet_ID", false)), "Alert");
                            IsBusy = false;
                            return;
                        }
                        request.ID = id;
                    }
                    else
                        request.ID = 0;

                    // Each date field left empty is sent as DateTime.MinValue. Filled ones are
                    // parsed by GetDateValueInEnglish, replacing the updated-date values set in
                    // the initializer.
                    if (FilterSOWTimesheetVM.MinTimesheetEndingDate != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinTimesheetEndingDate))
                    {
                        request.MinTimesheetEndingDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinTimesheetEndingDate);
                    }
                    else
                        request.MinTimesheetEndingDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MaxTimesheetEndingDate != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxTimesheetEndingDate))
                    {
                        request.MaxTimesheetEndingDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxTimesheetEndingDate);
                    }
                    else
                        request.MaxTimesheetEndingDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MinUpdatedDt != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinUpdatedDt))
                    {
                        request.MinUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinUpdatedDt);
                    }
                    else
                        request.MinUpdatedDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MaxUpdatedDt != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxUpdatedDt))
                    {
                        request.MaxUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxUpdatedDt);
                    }
                    else
                        request.MaxUpdatedDate = DateTime.MinValue;

                    // The status and resource first and last name filters are sent only when both
                    // the text and a selected item exist; otherwise an empty string is sent. For
                    // example, status text with no SelectedStatus sends an empty string, replacing
                    // the StatusValue placed in the initializer.
                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.Status) && this.FilterSOWTimesheetVM.SelectedStatus != null)
                        request.TimesheetStatusID = this.FilterSOWTimesheetVM.StatusValue;
                    else
                        request.TimesheetStatusID = string.Empty;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.ResourceFirst) && this.FilterSOWTimesheetVM.SelectedResourceFirst != null)
                        request.ResourceFirstName = this.FilterSOWTimesheetVM.ResourceFirstValue;
                    else
                        request.ResourceFirstName = string.Empty;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.ResourceLast) && this.FilterSOWTimesheetVM.SelectedResourceLast != null)
                        request.ResourceLastName = this.FilterSOWTimesheetVM.ResourceLastValue;
                    else
                        request.ResourceLastName = string.Empty;

                }
                // Sort column and direction are taken from the filter on every page, so load-more
                // pages keep the same order. A null SortBy is sent as an empty string.
                request.SortColumnName = this.FilterSOWTimesheetVM != null && this.FilterSOWTimesheetVM.SortBy != null ? this.FilterSOWTimesheetVM.SortBy : string.Empty;
                request.IsSortInAscendingOrder = this.FilterSOWTimesheetVM.IsSortInAscendingOrder;
                ServiceCaller.CallHostService<FilterSOWTimesheetListRequest, SOWTimesheetListResonse>(request, "FilterSOWTimesheetListRequest",
                    (SOWTimesheetListResonse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // RecordCount from the response drives the stop check above, and
                                // IsVisibleNoRecords turns on only when the server reports zero
                                // matches. The page-level add and cancel flags are replaced by
                                // each response.
                                RecordCount = response.RecordCount;
                                IsVisibleNoRecords = RecordCount == 0;
                                this.IsAddTimesheetVisible = response.IsAddTimesheetVisible;
                                this.IsCancelTimesheetVisible = response.IsCancelTimesheetVisible;
                                // An empty page sets ItemTreshold to -1 and returns; the finally
                                // block still clears IsBusy.
                                if (response.SOWTimesheets.Count == 0)
                                {
                                    ItemTreshold = -1;
                                    return;
                                }

                                foreach (var timesheetItem in response.SOWTimesheets)
                                {
                                    // IsMoreActionVisible is true when the row allows edit or
                                    // cancel, which MoreActionsCommand checks before opening the
                                    // menu.
                                    timesheetItem.IsMoreActionVisible = timesheetItem.IsEditTimesheetVisible || timesheetItem.IsCancelTimesheetVisible;
                                    TempsowTimesheetList.Add(timesheetItem);
                                }
                                // The whole collection is rebuilt from the accumulator rather than
                                // appended to; a second page of 10 yields a new collection of 20.
                                SowTimesheetList = TempsowTimesheetList.ToObservableCollection();
                            }
                            else
                            {
                                // On failure the service message is shown and the list is left as
                                // it was.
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
        /// Follows the same paging and filter flow as LoadSowTimesheet, without an engagement scope
        /// and using SearchSOWTimesheetListRequest. It adds engagement-name and service-provider
        /// filters. On the filtered path it resets only the accumulator, not SowTimesheetList, and
        /// an entered ID that converts to 0 is sent rather than stopping the load.
        /// </summary>
        public void LoadViewSowTimesheet(bool isFromLoadMore = false)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            if (SowTimesheetList.Any() && SowTimesheetList.Count >= RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            if (SowTimesheetList.Count <= 0 || SowTimesheetList.Count < RecordCount || IsFromFilter)
            {
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }
                var request = new SearchSOWTimesheetListRequest()
                {
                    PageSize = 10,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    Offset = IsFromFilter ? 0 : this.SowTimesheetList.Count,
                    TimesheetStatusID = this.FilterSOWTimesheetVM.StatusValue,
                    MaxUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxUpdatedDt),
                    MinUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinUpdatedDt)
                };


                // Only the accumulator is reset here. On a successful non-empty response, the
                // collection rebuilt from it replaces the visible list.
                if (IsFromFilter)
                {
                    this.TempsowTimesheetList = new System.Collections.Generic.List<SOWTimesheetList>();
                    this.IsFromFilter = false;
                    this.IsReloadRequired = false;
                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.TimesheetID))
                    {
                        int id = FilterSOWTimesheetVM.TimesheetID.ConvertToInteger();
                        // No alert is raised here; an entered ID that converts to 0 is sent as 0,
                        // the same as an empty field.
                        request.TimesheetID = id;
                    }
                    else
                        request.TimesheetID = 0;
                    // Engagement and service-provider names follow the same rule as the other text
                    // filters: both the text and a selected item are needed, or an empty string is
                    // sent.
                    if (!string.IsNullOrEmpty(FilterSOWTimesheetVM.EngagementName) && FilterSOWTimesheetVM.SelectedEngagement != null)
                    {
                        request.EngagementName = FilterSOWTimesheetVM.EngagementValue;
                    }
                    else
                        request.EngagementName = string.Empty;
                    if (FilterSOWTimesheetVM.MinTimesheetEndingDate != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinTimesheetEndingDate))
                    {
                        request.MinTimesheetEndingDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinTimesheetEndingDate);
                    }
                    else
                        request.MinTimesheetEndingDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MaxTimesheetEndingDate != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxTimesheetEndingDate))
                    {
                        request.MaxTimesheetEndingDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxTimesheetEndingDate);
                    }
                    else
                        request.MaxTimesheetEndingDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MinUpdatedDt != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinUpdatedDt))
                    {
                        request.MinUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MinUpdatedDt);
                    }
                    else
                        request.MinUpdatedDate = DateTime.MinValue;

                    if (FilterSOWTimesheetVM.MaxUpdatedDt != null && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxUpdatedDt))
                    {
                        request.MaxUpdatedDate = CultureUtility.GetDateValueInEnglish(this.FilterSOWTimesheetVM.MaxUpdatedDt);
                    }
                    else
                        request.MaxUpdatedDate = DateTime.MinValue;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.Status) && this.FilterSOWTimesheetVM.SelectedStatus != null)
                        request.TimesheetStatusID = this.FilterSOWTimesheetVM.StatusValue;
                    else
                        request.TimesheetStatusID = string.Empty;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.ResourceFirst) && this.FilterSOWTimesheetVM.SelectedResourceFirst != null)
                        request.ResourceFirstName = this.FilterSOWTimesheetVM.ResourceFirstValue;
                    else
                        request.ResourceFirstName = string.Empty;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.ResourceLast) && this.FilterSOWTimesheetVM.SelectedResourceLast != null)
                        request.ResourceLastName = this.FilterSOWTimesheetVM.ResourceLastValue;
                    else
                        request.ResourceLastName = string.Empty;

                    if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.ServiceProviderName) && this.FilterSOWTimesheetVM.SelectedServiceProvider != null)
                        request.ServiceProviderName = this.FilterSOWTimesheetVM.ServiceProviderValue;
                    else
                        request.ServiceProviderName = string.Empty;
                }
                request.SortColumnName = this.FilterSOWTimesheetVM != null && this.FilterSOWTimesheetVM.SortBy != null ? this.FilterSOWTimesheetVM.SortBy : string.Empty;
                request.IsSortInAscendingOrder = this.FilterSOWTimesheetVM.IsSortInAscendingOrder;
                ServiceCaller.CallHostService<SearchSOWTimesheetListRequest, SOWTimesheetListResonse>(request, "SearchSOWTimesheetListRequest",
                    (SOWTimesheetListResonse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Response handling matches LoadSowTimesheet. RecordCount and the
                                // flags are stored, an empty page sets ItemTreshold to -1, each
                                // row gets IsMoreActionVisible, and the list is rebuilt from the
                                // accumulator.
                                RecordCount = response.RecordCount;
                                IsVisibleNoRecords = RecordCount == 0;
                                this.IsAddTimesheetVisible = response.IsAddTimesheetVisible;
                                this.IsCancelTimesheetVisible = response.IsCancelTimesheetVisible;
                                if (response.SOWTimesheets.Count == 0)
                                {
                                    ItemTreshold = -1;
                                    return;
                                }
                                foreach (var timesheetItem in response.SOWTimesheets)
                                {
                                    timesheetItem.IsMoreActionVisible = timesheetItem.IsEditTimesheetVisible || timesheetItem.IsCancelTimesheetVisible;
                                    TempsowTimesheetList.Add(timesheetItem);
                                }
                                SowTimesheetList = TempsowTimesheetList.ToObservableCollection();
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
        /// Returns false with a message for an invalid date range or a non-numeric timesheet ID. A
        /// message from any check makes the result false. A later failing check overwrites the
        /// message from an earlier one, so only the last error is shown.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            var isValid = true;
            string errorMessage = string.Empty;
            try
            {
                // The ending-date range is checked only when both ends are filled, and its message
                // is written straight into errorMessage.
                if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinTimesheetEndingDate) && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxTimesheetEndingDate))
                {
                    EntryTextValidation.ValidateMaxMin(this.FilterSOWTimesheetVM.MinTimesheetEndingDate, this.FilterSOWTimesheetVM.MaxTimesheetEndingDate, true, out errorMessage);
                }
                if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MinUpdatedDt) && !string.IsNullOrEmpty(this.FilterSOWTimesheetVM.MaxUpdatedDt))
                {
                    // The updated-date range uses its own variable and copies it only when
                    // non-empty, so a passing second check does not erase a message from the
                    // first.
                    string updatedRangeError;
                    EntryTextValidation.ValidateMaxMin(this.FilterSOWTimesheetVM.MinUpdatedDt, this.FilterSOWTimesheetVM.MaxUpdatedDt, true, out updatedRangeError);
                    if (!string.IsNullOrEmpty(updatedRangeError))
                        errorMessage = updatedRangeError;
                }

                if (!string.IsNullOrEmpty(this.FilterSOWTimesheetVM.TimesheetID))
                {
                    // Any ID that converts to 0 is rejected.
                    int id = FilterSOWTimesheetVM.TimesheetID.ConvertToInteger();

                    if (id == 0)
                    {
                        errorMessage = CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY", false).Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Timesheet_ID", false));
                        isValid = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            // Any non-empty message makes the result false, including one written by a check
            // before a later step threw. An exception with no message written yet returns true.
            error = errorMessage;
            if (!string.IsNullOrEmpty(error))
            { isValid = false; }

            return isValid;

        }

        /// <summary>
        /// Builds a six-row grid that alternates a label and a rule for regular, double and
        /// overtime hours. Each label is a bold caption followed by the value, and a missing value
        /// prints "0"; for example, RegularTime 8 and DoubleTime null give "8" and "0". Rows 0 to 5
        /// use auto height.
        /// </summary>
        private Xamarin.Forms.Grid GetTotalContentView(SOWTimesheetList selectedTimesheet)
        {
            Xamarin.Forms.Grid contentLayout = new Xamarin.Forms.Grid();
            #region row 0
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FormattedString sowRegTimeFormattedString = new FormattedString();
            sowRegTimeFormattedString.Spans.Add(new Span () { Text = CultureUtility.GetResxNameByValue("Reg_Time_Hours", false) + ": ", FontAttributes = FontAttributes.Bold });
            sowRegTimeFormattedString.Spans.Add(new Span() { Text = selectedTimesheet.RegularTime.HasValue ? selectedTimesheet.RegularTime.ToString() : "0" });
            Label sowRegularTime = new Label
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["modalPanelText"],
                AutomationId = "Sow_Timesheet_Regular_Time_Label",
                FormattedText = sowRegTimeFormattedString
            };
            Xamarin.Forms.Grid.SetRow(sowRegularTime, 0);
            contentLayout.Children.Add(sowRegularTime);
            #endregion row 0
            #region row 1
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView regTimeRule = new BoxView
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["horizontalRule"]
            };
            Xamarin.Forms.Grid.SetRow(regTimeRule, 1);
            contentLayout.Children.Add(regTimeRule);
            #endregion row 1
            #region row 2
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FormattedString sowDoubleTimeFormattedString = new FormattedString();
            sowDoubleTimeFormattedString.Spans.Add(new Span() { Text = CultureUtility.GetResxNameByValue("Double_Time_Hours", false) + ": ", FontAttributes = FontAttributes.Bold });
            sowDoubleTimeFormattedString.Spans.Add(new Span() { Text = selectedTimesheet.DoubleTime.HasValue ? selectedTimesheet.DoubleTime.ToString() : "0" });
            Label sowDoubleTime = new Label
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["modalPanelText"],
                AutomationId = "Sow_Timesheet_Double_Time_Label",
                FormattedText = sowDoubleTimeFormattedString
            };
            Xamarin.Forms.Grid.SetRow(sowDoubleTime, 2);
            contentLayout.Children.Add(sowDoubleTime);
            #endregion row 2
            #region row 3
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView doubleTimeRule = new BoxView
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["horizontalRule"]
            };
            Xamarin.Forms.Grid.SetRow(doubleTimeRule, 3);
            contentLayout.Children.Add(doubleTimeRule);
            #endregion row 3
            #region row 4
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FormattedString sowOverTimeFormattedString = new FormattedString();
            sowOverTimeFormattedString.Spans.Add(new Span() { Text = CultureUtility.GetResxNameByValue("Over_Time_Hours", false) + ": ", FontAttributes = FontAttributes.Bold });
            sowOverTimeFormattedString.Spans.Add(new Span() { Text = selectedTimesheet.Overtime.HasValue ? selectedTimesheet.Overtime.ToString() : "0" });
            Label sowOverTime = new Label
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["modalPanelText"],
                AutomationId = "Sow_Timesheet_OverTime_Label",
                FormattedText = sowOverTimeFormattedString
            };
            Xamarin.Forms.Grid.SetRow(sowOverTime, 4);
            contentLayout.Children.Add(sowOverTime);
            #endregion row 4
            #region row 5
            contentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            BoxView overTimeRule = new BoxView
            {
                Style = (Xamarin.Forms.Style)Application.Current.Resources["horizontalRule"]
            };
            Xamarin.Forms.Grid.SetRow(overTimeRule, 5);
            contentLayout.Children.Add(overTimeRule);

            #endregion row 5
            return contentLayout;
        }
        /// <summary>
        /// Hides this view model's popup before the busy check, so the menu closes even when the
        /// request is skipped. On success the message is shown and the list reloads from the start.
        /// On failure the service message is shown and the checked rows stay as they were.
        /// </summary>
        private void HandleBulkCancelTimesheet(System.Collections.Generic.List<int> timesheetIDs)
        {
            try
            {
                IsConfirmPopupVisible = false;
                if (IsBusy)
                    return;
                IsBusy = true;

                ServiceCaller.CallHostService<BulkCancelSOWTimesheetRequest, SubmitCancelSOWTimesheetResponse>(new BulkCancelSOWTimesheetRequest
                {
                    TimesheetIDs = timesheetIDs,
                    LoggedonUser = App.UserSession.LoggedonUser
                }, "BulkCancelSOWTimesheetRequest", (SubmitCancelSOWTimesheetResponse response) =>
                {
                    try
                    {

                        if (response.ResultSuccess)
                        {
                            IsVisibleMessage = true;
                            DisplayMessage = response.DisplayMessage;
                            if (IsFromEngagment)
                            {
                                EngDetailVM.ConfirmPopUpContentView = null;
                                EngDetailVM.IsConfirmPopupVisible = false;
                                // Both flags are set together. IsFromFilter restarts at offset 0,
                                // and IsReloadRequired keeps the stop check from ending the load
                                // when the list already holds RecordCount rows. IsBusy is cleared
                                // first because the loaders return at once while it is set.
                                IsReloadRequired = IsFromFilter = true;
                                IsBusy = false;
                                LoadSowTimesheet(false);

                            }
                            else
                            {
                                IsReloadRequired = IsFromFilter = true;
                                IsBusy = false;
                                LoadViewSowTimesheet(false);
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
        /// Add Time shows for two kinds of user. The first is a ServiceProvider with
        /// IsZCWAccessible and SupplierAllowSOWTimesheet both set, whose supplier type is
        /// StaffingSupplier or MSP. The second is a Resource whose MemSOWTSAddNew is "true" in any
        /// letter case, for example "True". A null MemSOWTSAddNew compares as null and leaves it
        /// hidden.
        /// </summary>
        private void SetAddTimeVisibility()
        {
            IsAddTimeVisible = false;
            if ((App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.ServiceProvider && App.UserSession.CurrentUserInfo.UserPermissions.IsZCWAccessible && App.UserSession.CurrentUserInfo.SupplierAllowSOWTimesheet
                && (App.UserSession.CurrentUserInfo.SupplierTypeID == (int)Common.Enums.SupplierType.StaffingSupplier || App.UserSession.CurrentUserInfo.SupplierTypeID == (int)Common.Enums.SupplierType.MSP))
                || (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource && App.UserSession.CurrentUserInfo.MemSOWTSAddNew?.ToLower() == "true"))
            {
                IsAddTimeVisible = true;
            }
        }
        #endregion Methods
    }
}
