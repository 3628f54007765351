/*
 * Loads the signed-in user's provisioning acknowledgments in one host call and lets the user pick
 * Yes, No or will-not-return on each row, storing the choice on the row itself.
 * AcknowledgeButtonCommand gathers the Yes and will-not-return rows into
 * SelectedNoOrYesProvisionAck for a confirmation popup. ContinueCommand then sends those rows
 * split into two ID maps and reloads the list on success. A second popup shows a row's project
 * dates, with its height worked out from whether the row is a non-root project. IsBusy gates the
 * load, the send and several commands, and IsConfirmPopupVisible is raised with either popup and
 * cleared by the shared cancel.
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
    /// <summary>
    /// Lists the provisioning acknowledgments of the signed-in user (ProvisionAcknowledgmentListPage)
    /// opens the detail page of a row, and sends the Yes / will-not-return decisions once the user
    /// confirms them.
    /// </summary>
    public class ProvisionAcknowledgmentListPageViewModel : BaseListViewModel
    {
        #region Private Properties

        /// <summary>
        /// Backing list for ProvisionAcknowledgments. It is created on first read so bindings never
        /// see null, and each successful load replaces it whole rather than appending.
        /// </summary>
        private ObservableCollection<ProvisionAcknowledgment> _provisionAcknowledgments;
        /// <summary>
        /// The row whose decision options are open. SetDecisionCommand sets it and SetDecision
        /// writes the chosen action onto it.
        /// </summary>
        private ProvisionAcknowledgment _selectedProvisionAck;
        private string _provisioningItemCountString;
        private ICommand _detailPageNavigationCommand;
        private ContentView _approveDeclineSelectDecisonContent;
        /// <summary>
        /// Rows listed in the confirmation and sent by ContinueCommand. It stays null until
        /// AcknowledgeButtonCommand first runs.
        /// </summary>
        private ObservableCollection<ProvisionAcknowledgment> _selectedNoOrYesProvisionAck;
        private bool _isConfirmationPopUpVisible;
        private double _confimationPopUpHeight;
        private Thickness _popupMargin;
        private string _nameCaption;
        private string _startDate;
        private string _effectStartDate;
        private string _endDate;
        private bool _isNotRootProject;
        /// <summary>
        /// Height of the effective-start row in the dates popup: 50 for a non-root project, else 0.
        /// </summary>
        private int _rowHeight;
        /// <summary>
        /// Height of the separator under that row: 1 or 0, following RowHeight.
        /// </summary>
        private int _boxViewHeight;
        private double _provisioningPopUpHeight;
        private bool _isProvisiongingPopUpVisible;
        private ICommand _projectNameClickedCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the header, cancel behaviour and popup margin, then starts the load at once. Any
        /// failure during setup is logged instead of thrown.
        /// </summary>
        public ProvisionAcknowledgmentListPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_PROVISIONING");
                // The confirmation's No button closes the popup instead of leaving the page.
                CancelCommand = PopupCancelTapped;
                IsFooterContentButtonsVisible = true;
                // The margin is worked out once, when the page is built. A phone gets 16 left and
                // right, 130 top and 30 bottom. Other devices get a uniform 160 in portrait or 200
                // in landscape, so a tablet in landscape has 200 on every side.
                PopupMargin = Device.Idiom == TargetIdiom.Phone ? new Thickness(16, 130, 16, 30) : new Thickness(IsPortrait ? 160 : 200);
                LoadProvisionAcknowledgments();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the listed acknowledgments.
        /// </summary>
        public ObservableCollection<ProvisionAcknowledgment> ProvisionAcknowledgments
        {
            // Created empty on first read so the list binding has something before the first
            // response arrives.
            get { return _provisionAcknowledgments ?? (_provisionAcknowledgments = new ObservableCollection<ProvisionAcknowledgment>()); }
            set { SetProperty(ref _provisionAcknowledgments, value); }
        }

        /// <summary>
        /// Gets or sets the selected acknowledgment.
        /// </summary>
        public ProvisionAcknowledgment SelectedProvisionAck
        {
            get { return _selectedProvisionAck; }
            set { SetProperty(ref _selectedProvisionAck, value); }
        }

        /// <summary>
        /// Gets or sets the item count shown in the header.
        /// </summary>
        public string ProvisioningItemCountString
        {
            get { return _provisioningItemCountString; }
            set { SetProperty(ref _provisioningItemCountString, value); }
        }

        /// <summary>
        /// Opens the detail page of the tapped acknowledgment.
        /// </summary>
        public ICommand DetailPageNavigationCommand
        {
            // Built on first read and reused after that. It does nothing while IsBusy is true, and
            // it hands the tapped row to the detail page view model.
            get => _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<ProvisionAcknowledgment>(
                (item) =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new ProvisionAcknowledgmentDetailPageViewModel(item));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
        }

        /// <summary>
        /// Gets or sets the decision options shown over the list.
        /// </summary>
        public ContentView ApproveDeclineSelectDecisonContent
        {
            get { return _approveDeclineSelectDecisonContent; }
            set { SetProperty(ref _approveDeclineSelectDecisonContent, value); }
        }

        /// <summary>
        /// Gets or sets the items the confirmation lists: those answered Yes or will-not-return.
        /// </summary>
        public ObservableCollection<ProvisionAcknowledgment> SelectedNoOrYesProvisionAck
        {
            get { return _selectedNoOrYesProvisionAck; }
            set { SetProperty(ref _selectedNoOrYesProvisionAck, value); }
        }

        public bool IsConfirmationPopUpVisible
        {
            get { return _isConfirmationPopUpVisible; }
            set { SetProperty(ref _isConfirmationPopUpVisible, value); }
        }

        /// <summary>
        /// Gets or sets whether the project-name dates popup shows; it shares the popup stack with
        /// the confirmation.
        /// </summary>
        public bool IsProvisiongingPopUpVisible
        {
            get { return _isProvisiongingPopUpVisible; }
            set { SetProperty(ref _isProvisiongingPopUpVisible, value); }
        }

        public string NameCaption
        {
            get { return _nameCaption; }
            set { SetProperty(ref _nameCaption, value); }
        }

        public string StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }

        public string EffectStartDate
        {
            get { return _effectStartDate; }
            set { SetProperty(ref _effectStartDate, value); }
        }

        public string EndDate
        {
            get { return _endDate; }
            set { SetProperty(ref _endDate, value); }
        }

        public bool IsNotRootProject
        {
            get { return _isNotRootProject; }
            set { SetProperty(ref _isNotRootProject, value); }
        }

        public int RowHeight
        {
            get { return _rowHeight; }
            set { SetProperty(ref _rowHeight, value); }
        }

        public int BoxViewHeight
        {
            get { return _boxViewHeight; }
            set { SetProperty(ref _boxViewHeight, value); }
        }

        public double ProvisioningPopUpHeight
        {
            get { return _provisioningPopUpHeight; }
            set { SetProperty(ref _provisioningPopUpHeight, value); }
        }

        public double ConfimationPopUpHeight
        {
            get { return _confimationPopUpHeight; }
            set { SetProperty(ref _confimationPopUpHeight, value); }
        }

        public Thickness PopupMargin
        {
            get { return _popupMargin; }
            set { SetProperty(ref _popupMargin, value); }
        }

        /// <summary>
        /// Opens the Yes / No (/ will-not-return for an issuer) options for the tapped item.
        /// </summary>
        public ICommand SetDecisionCommand => new Command<ProvisionAcknowledgment>((item) =>
        {
            try
            {
                // The row is remembered first because the option commands act on
                // SelectedProvisionAck, not on the item passed here.
                SelectedProvisionAck = item;
                // Each of the control's three commands writes one fixed action type through
                // SetDecision. A new control is built on every tap.
                ApproveDeclineSelectDecisonContent = new ProvisioningYesNoReturnSelectDecision
                {
                    UserTypeValue = item.SelectedUserType,
                    YesCommand = new Command(() => SetDecision(ApprovalActionType.Yes)),
                    NoCommand = new Command(() => SetDecision(ApprovalActionType.No)),
                    WillNotReturnedCommand = new Command(() => SetDecision(ApprovalActionType.WillNotReturn))
                };
                // The overlay shows ApproveDeclineSelectDecisonContent. SetDecision or
                // RemoveOverlayCommand hides it again.
                IsVisibleOverlay = true;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }, _ => !IsBusy);

        /// <summary>
        /// Closes the options overlay without changing the row's current choice.
        /// </summary>
        public ICommand RemoveOverlayCommand => new Command(() => IsVisibleOverlay = false);

        /// <summary>
        /// Asks the user to confirm the items answered Yes or will-not-return.
        /// </summary>
        public ICommand AcknowledgeButtonCommand => new Command(() =>
        {
            // Rows answered No and rows left unanswered are dropped. For example, with 5 rows of
            // which 2 are Yes, 1 is No, 1 is WillNotReturn and 1 is unanswered, the confirmation
            // lists 3 rows.
            SelectedNoOrYesProvisionAck = ProvisionAcknowledgments.Where(x => x.SelectedActionType == ApprovalActionType.Yes || x.SelectedActionType == ApprovalActionType.WillNotReturn).ToObservableCollection();
            // The confirmation popup always gets a fixed height of 306, whatever the number of
            // rows.
            ConfimationPopUpHeight = 156 + 150;
            // The chained assignment sets IsConfirmPopupVisible first and then gives the same true
            // to IsConfirmationPopUpVisible.
            IsConfirmationPopUpVisible = IsConfirmPopupVisible = true;
        });

        /// <summary>
        /// Opens the dates popup of the tapped row's project.
        /// </summary>
        public ICommand ProjectNameClickedCommand
        {
            get => _projectNameClickedCommand ?? (_projectNameClickedCommand = new Command<ProvisionAcknowledgment>(
                (item) =>
                {
                    try
                    {
                        NameCaption = item.NameCaption;
                        StartDate = item.StartDate;
                        EffectStartDate = item.EffectStartDate;
                        EndDate = item.EndDate;
                        // The effective-start row and its separator show only for a project that is
                        // not a root project: 253 units tall with them, 202 without.
                        IsNotRootProject = item.IsProject && !item.IsRootProject;
                        // These two heights feed the popup height below and are also bound to the
                        // view.
                        RowHeight = IsNotRootProject ? 50 : 0;
                        BoxViewHeight = IsNotRootProject ? 1 : 0;
                        ProvisioningPopUpHeight = 202 + RowHeight + BoxViewHeight;
                        // Raises both the dates popup flag and the shared popup flag.
                        // PopupCancelTapped lowers them together.
                        IsProvisiongingPopUpVisible = IsConfirmPopupVisible = true;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
        }

        /// <summary>
        /// Clears all three flags, so it closes whichever of the two popups is open. The
        /// constructor also wires it as CancelCommand.
        /// </summary>
        public ICommand PopupCancelTapped => new Command(() => IsProvisiongingPopUpVisible = IsConfirmationPopUpVisible = IsConfirmPopupVisible = false);

        /// <summary>
        /// Sends the confirmed decisions and reloads the list.
        /// </summary>
        public ICommand ContinueCommand => new Command(() =>
        {
            // The popup closes before the busy check, so a tap while a call is running still
            // dismisses it but sends nothing.
            IsConfirmationPopUpVisible = IsConfirmPopupVisible = false;
            if (IsBusy) return;
            IsBusy = true;
            // Needs SelectedNoOrYesProvisionAck from AcknowledgeButtonCommand. Yes rows go into
            // AcknowledgeIDs and will-not-return rows into NotReturnedIDs, each keyed by the ID's
            // text; ProvisioningID 42 becomes the pair "42" to 42.
            ServiceCaller.CallHostService<AcknowledgeDecisionRequest, AcknowledgeDecisionResponse>(
                new AcknowledgeDecisionRequest
                {
                    AcknowledgeIDs = SelectedNoOrYesProvisionAck.Where(x => x.SelectedActionType == ApprovalActionType.Yes).ToDictionary(x => x.ProvisioningID.ToString(), x => x.ProvisioningID),
                    NotReturnedIDs = SelectedNoOrYesProvisionAck.Where(x => x.SelectedActionType == ApprovalActionType.WillNotReturn).ToDictionary(x => x.ProvisioningID.ToString(), x => x.ProvisioningID),
                    LoggedonUser = App.UserSession.LoggedonUser
                },
                "AcknowledgeDecisionRequest",
                (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // IsBusy is cleared before the reload because
                            // LoadProvisionAcknowledgments returns at once while IsBusy is true.
                            IsBusy = false;
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Successfully_updated"), "Alert");
                            LoadProvisionAcknowledgments();
                        }
                        else
                        {
                            // On failure the service's message is shown, and the list and the
                            // rows' choices stay as they were.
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
        });

        #endregion

        #region Methods

        /// <summary>
        /// Stores the choice on the row itself, where AcknowledgeButtonCommand later reads it. It
        /// relies on SetDecisionCommand having set SelectedProvisionAck first.
        /// </summary>
        private void SetDecision(ApprovalActionType actionType)
        {
            SelectedProvisionAck.SelectedActionType = actionType;
            IsVisibleOverlay = false;
        }

        /// <summary>
        /// Loads the acknowledgments; the request has no paging, so the whole list comes at once.
        /// </summary>
        private void LoadProvisionAcknowledgments()
        {
            // Skips the call while another host call is in flight.
            if (IsBusy) return;
            IsBusy = true;
            ServiceCaller.CallHostService<ProvisionAcknowledgmentRequest, ProvisionAcknowledgmentResponse>(
                new ProvisionAcknowledgmentRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                },
                "ProvisionAcknowledgmentRequest",
                (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The header count comes from the response's TotalCount, not from the
                            // number of rows received.
                            RecordCount = response.TotalCount;
                            ItemTreshold = -1;
                            ProvisionAcknowledgments = response.ProvisionAcknowledgmentList.ToObservableCollection();
                            ProvisioningItemCountString = RecordCount.ToString();
                            // The no-records view shows only when the count is 0.
                            IsVisibleNoRecords = RecordCount == 0;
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
                        // Runs on success, failure or exception, so the page is never left busy by
                        // this call.
                        IsBusy = false;
                    }
                });
        }

        #endregion
    }
}
