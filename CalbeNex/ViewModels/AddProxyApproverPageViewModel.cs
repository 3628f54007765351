/*
 * Backs a page for adding or editing a proxy approver and the rights that approver holds. The
 * constructor takes the settings data, picks the header text and starts an asynchronous host call
 * that fills the rights rows. The view's toggle commands then flip a row's transaction or approval
 * state and keep the ID 0 "all" row in step with the others. Saving checks the date texts, turns
 * the rows into a flat rights list, sends one insert-or-update request, then navigates back and
 * opens the proxy list. IsBusy is shared by the load and save calls, so each call skips its work
 * while the other is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class AddProxyApproverPageViewModel : BaseDetailViewModel
    {
        int _dateHeight;
        private ProxyManager _selectedProxyManager;
        /// <summary>
        /// The text forms are what the load step fills from the selected manager and what the save
        /// step checks and parses into dates.
        /// </summary>
        private string _startDateText;
        private string _endDateText;
        private DateTime _startDate;
        private DateTime _endDate;
        private ProxyManagerRightsMatrix _selectedProxyManagerRight;
        private ObservableCollection<ProxyManagerRightsMatrix> _proxyManagerRightsMatrices;
        private ProxyManagerRights _selectedProxyManagerRights;
        private ICommand _addProxyApproverCommand;
        private ICommand _updateProxyTransactionRightsCommand;
        private ICommand _updateProxyApprovalRightsCommand;

        public int DateHeight
        {
            get => _dateHeight;
            set => SetProperty(ref _dateHeight, value);
        }

        public ProxyManager SelectedProxyManager
        {
            get => _selectedProxyManager;
            set => SetProperty(ref _selectedProxyManager, value);
        }

        public string StartDateText
        {
            get => _startDateText;
            set => SetProperty(ref _startDateText, value);
        }

        public string EndDateText
        {
            get => _endDateText;
            set => SetProperty(ref _endDateText, value);
        }
        /// <summary>
        /// Supplies the manager being edited, the ProxyAdded flag that picks the header, and the
        /// out-of-office flags sent on save; ProxyAdded is reset to false after a successful save.
        /// </summary>
        public UpdateProxyManagerSettingsData UpdatedProxySettingsData { get; set; }

        public DateTime StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        public DateTime EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        public ProxyManagerRightsMatrix SelectedProxyManagerRight
        {
            get => _selectedProxyManagerRight;
            set => SetProperty(ref _selectedProxyManagerRight, value);
        }
        public ObservableCollection<ProxyManagerRightsMatrix> ProxyManagerRightsMatrices
        {
            // A null field yields a fresh empty collection, so readers never get null, but
            // anything added to that temporary collection is not stored and raises no change
            // notice.
            get => _proxyManagerRightsMatrices ?? new ObservableCollection<ProxyManagerRightsMatrix>();
            set => SetProperty(ref _proxyManagerRightsMatrices, value);
        }

        public ProxyManagerRights SelectedProxyManagerRights
        {
            get => _selectedProxyManagerRights;
            set => SetProperty(ref _selectedProxyManagerRights, value);
        }

        public ICommand AddProxyApproverCommand
        {
            get
            {
                // Built lazily on first read and then reused; it can run only while IsBusy is
                // false, and any exception from the save path is logged rather than passed to the
                // view.
                return _addProxyApproverCommand ??= new Command(
                  obj =>
                  {
                      try
                      {
                          AddUpdateProxyApprover();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex, true);
                      }
                  },
                  (_) => !IsBusy);
            }
            set
            {
                _addProxyApproverCommand = value;
            }
        }

        public ICommand UpdateProxyTransactionRightsCommand
        {
            get
            {
                // The parameter is the ProxyObjectsID of the row the user tapped, as bound in the
                // view.
                return _updateProxyTransactionRightsCommand ??= new Command<int>(
                  (int proxyObjectsID) =>
                  {
                      try
                      {
                          UpdateProxyTransactionRightsMatrices(proxyObjectsID);
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex, true);
                      }
                  },
                  (_) => !IsBusy);
            }
            set
            {
                _updateProxyTransactionRightsCommand = value;
            }
        }

        public ICommand UpdateProxyApprovalRightsCommand
        {
            get
            {
                // Same pattern as the transaction command, but it drives the approval column.
                return _updateProxyApprovalRightsCommand ??= new Command<int>(
                  (int proxyObjectsID) =>
                  {
                      try
                      {
                          UpdateProxyApprovalRightsMatrices(proxyObjectsID);
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex, true);
                      }
                  },
                  (_) => !IsBusy);
            }
            set
            {
                _updateProxyApprovalRightsCommand = value;
            }
        }
        public AddProxyApproverPageViewModel(UpdateProxyManagerSettingsData updatedProxySettingsData)
        {
            try
            {
                // ProxyAdded false gives the header "Edit" + " " + "Proxy_Approver" from two
                // resources; true gives the single "Add_Proxy_Approver" resource. A null argument
                // throws here, and that exception is caught and logged below.
                DetailPageHeader = (!updatedProxySettingsData.ProxyAdded? CultureUtility.GetResxNameByValue("Edit") + " " + CultureUtility.GetResxNameByValue("Proxy_Approver") :
                                    CultureUtility.GetResxNameByValue("Add_Proxy_Approver"));
                UpdatedProxySettingsData = updatedProxySettingsData;
                // Only starts the host call; the rows arrive later in the callback, so the footer
                // is shown before they exist.
                LoadProxyManagerRights();
                IsFooterButtonsVisible = true;

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        void LoadProxyManagerRights()
        {
            // Returning while busy means no load is started and the rows stay empty.
            if (IsBusy)
                return;

            IsBusy = true;

            if (UpdatedProxySettingsData is not null)
            {
                // Without a manager to edit, an empty ProxyManager is used, so its IDs keep their
                // default values and later code can read it without null checks.
                SelectedProxyManager = UpdatedProxySettingsData.UpdatedProxyManager ?? new ProxyManager();
                StartDateText = SelectedProxyManager.StartDate;
                EndDateText = SelectedProxyManager.EndDate;
            }
            var req = new ProxyManagerRightsRequest()
            {
                ClientID = SelectedProxyManager.ClientID == null ? App.UserSession.CurrentUserInfo.ClientID : (int)SelectedProxyManager.ClientID,
                ProxyManagerContactID=SelectedProxyManager.ProxyManagerContactID,
                ProxyManagerID= SelectedProxyManager.ProxyManagerID,
                ContactID = SelectedProxyManager.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ProxyManagerRightsRequest, ProxyManagerRightsResponse>(
                  req,
                  "GetProxyManagerRightsRequest",
                  (r) =>
                  {
                      try
                      {
                          // IsBusy is cleared in the finally block on every outcome: success, a
                          // failed result or an exception.
                          if (r.ResultSuccess)
                          {
                              foreach(var p in r.ProxyManagerRightsMatrices)
                              {
                                  // With a ProxyManagerContactID of 0, every row starts with both
                                  // columns checked. Otherwise the checked flags from the server
                                  // decide which icon is shown. In both branches each
                                  // Unchecked/Checked visibility pair stays opposite.
                                  if(SelectedProxyManager.ProxyManagerContactID==0)
                                  {
                                      p.IsTranUncheckedVisible = false;
                                      p.IsTranCheckedVisible = true;
                                      p.IsApprovalUncheckedVisible = false;
                                      p.IsApprovalCheckedVisible = true;
                                      p.TransactionChecked = true;
                                      p.ApprovalChecked = true;
                                  }
                                  else
                                  {
                                      p.IsTranUncheckedVisible = !p.TransactionChecked;
                                      p.IsTranCheckedVisible = p.TransactionChecked;
                                      p.IsApprovalUncheckedVisible = !p.ApprovalChecked;
                                      p.IsApprovalCheckedVisible = p.ApprovalChecked;
                                  }
                                  // Rights that are not enabled are drawn at half opacity; their
                                  // checked state is still set above.
                                  p.TransactionOpacity = p.TransactionEnable ? 1 : 0.5;
                                  p.ApprovalOpacity = p.ApprovalEnable ? 1 : 0.5;
                              }
                              // Every row is prepared first and the whole collection is then
                              // replaced, so the binding sees one change.
                              ProxyManagerRightsMatrices = r.ProxyManagerRightsMatrices;
                          }
                          else
                          {
                              // On a failed result the server's message is shown and the old rows
                              // stay as they were.
                              DialogService.ShowMessage(r, "");
                          }
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex, true);
                      }
                      finally
                      {
                          IsBusy = false;
                      }
                  });
        }

        /// <summary>
        /// Flips the transaction state of one row. If that row has ID 0, its new state is copied to
        /// every visible and enabled row. Otherwise the row at index 0 is recomputed: it is
        /// unchecked if any other visible and enabled row is unchecked, and checked if none is.
        /// Example with rows 0, 5 and 7 all checked: toggling 7 unchecks 7 and then row 0, and
        /// toggling 7 again rechecks both.
        /// </summary>
        void UpdateProxyTransactionRightsMatrices(int proxyObjectId)
        {
            if(ProxyManagerRightsMatrices != null && ProxyManagerRightsMatrices.Any())
            {
                // When no row has this ID, matrix is null and the next line throws; the command's
                // handler catches and logs that.
                var matrix = ProxyManagerRightsMatrices.Where(x => x.ProxyObjectsID == proxyObjectId).FirstOrDefault();
                matrix.IsTranUncheckedVisible = !matrix.IsTranUncheckedVisible;
                matrix.IsTranCheckedVisible = !matrix.IsTranCheckedVisible;
                matrix.TransactionChecked = !matrix.TransactionChecked;
                // The ID 0 row toggles the whole column, so the sibling recount below is skipped.
                if(matrix.ProxyObjectsID == 0)
                {
                    for(var i=0;i<ProxyManagerRightsMatrices.Count;i++)
                    {
                        // Hidden or disabled rows keep their own state. The ID 0 row, if visible
                        // and enabled, is simply given its own values again.
                        if(ProxyManagerRightsMatrices[i].TransactionVisible && ProxyManagerRightsMatrices[i].TransactionEnable)
                        {
                            ProxyManagerRightsMatrices[i].IsTranUncheckedVisible = matrix.IsTranUncheckedVisible;
                            ProxyManagerRightsMatrices[i].IsTranCheckedVisible = matrix.IsTranCheckedVisible;
                            ProxyManagerRightsMatrices[i].TransactionChecked = matrix.TransactionChecked;
                        }
                    }
                    return;
                }
                // The ID 0 row is left out of the count. The master that gets updated is the entry
                // at index 0, so this only works if the server lists the ID 0 row first.
                if(ProxyManagerRightsMatrices.Any(x=>x.ProxyObjectsID != 0 && x.TransactionVisible && x.TransactionEnable && !x.TransactionChecked))
                {
                    ProxyManagerRightsMatrices[0].TransactionChecked = false;
                    ProxyManagerRightsMatrices[0].IsTranCheckedVisible = false;
                    ProxyManagerRightsMatrices[0].IsTranUncheckedVisible = true;
                    return;
                }
                else
                {
                    ProxyManagerRightsMatrices[0].TransactionChecked = true;
                    ProxyManagerRightsMatrices[0].IsTranCheckedVisible = true;
                    ProxyManagerRightsMatrices[0].IsTranUncheckedVisible = false;
                }
            }
        }

        /// <summary>
        /// The approval column counterpart of the transaction toggle, with the same propagation and
        /// recount rules applied to the Approval fields.
        /// </summary>
        void UpdateProxyApprovalRightsMatrices(int proxyObjectId)
        {
            if (ProxyManagerRightsMatrices != null && ProxyManagerRightsMatrices.Any())
            {
                var matrix = ProxyManagerRightsMatrices.Where(x => x.ProxyObjectsID == proxyObjectId).FirstOrDefault();
                matrix.IsApprovalUncheckedVisible = !matrix.IsApprovalUncheckedVisible;
                matrix.IsApprovalCheckedVisible = !matrix.IsApprovalCheckedVisible;
                matrix.ApprovalChecked = !matrix.ApprovalChecked;
                if (matrix.ProxyObjectsID == 0)
                {
                    for (var i = 0; i < ProxyManagerRightsMatrices.Count; i++)
                    {
                        if (ProxyManagerRightsMatrices[i].ApprovalVisible && ProxyManagerRightsMatrices[i].ApprovalEnable)
                        {
                            ProxyManagerRightsMatrices[i].IsApprovalUncheckedVisible = matrix.IsApprovalUncheckedVisible;
                            ProxyManagerRightsMatrices[i].IsApprovalCheckedVisible = matrix.IsApprovalCheckedVisible;
                            ProxyManagerRightsMatrices[i].ApprovalChecked = matrix.ApprovalChecked;
                        }
                    }
                    return;
                }
                if (ProxyManagerRightsMatrices.Any(x => x.ProxyObjectsID != 0 && x.ApprovalVisible && x.ApprovalEnable && !x.ApprovalChecked))
                {
                    ProxyManagerRightsMatrices[0].ApprovalChecked = false;
                    ProxyManagerRightsMatrices[0].IsApprovalCheckedVisible = false;
                    ProxyManagerRightsMatrices[0].IsApprovalUncheckedVisible = true;
                    return;
                }
                else
                {
                    ProxyManagerRightsMatrices[0].ApprovalChecked = true;
                    ProxyManagerRightsMatrices[0].IsApprovalCheckedVisible = true;
                    ProxyManagerRightsMatrices[0].IsApprovalUncheckedVisible = false;
                }
            }
        }

        void AddUpdateProxyApprover()
        {
            // Both date checks run before the busy guard, so the alert can appear even while a
            // call is in progress.
            if(string.IsNullOrEmpty(StartDateText))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("startDate_required"),"Alert");
                return;
            }
            if (string.IsNullOrEmpty(EndDateText))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("endDate_required"), "Alert");
                return;
            }
            // A save already in flight, or a load still running, makes this call do nothing.
            if (IsBusy)
                return;
            IsBusy = true;
            var proxyManager = new ReqProxyManager
            {
                ClientID = SelectedProxyManager.ClientID,
                Invalid = SelectedProxyManager.Invalid,
                ContactID = SelectedProxyManager.ContactID == 0 ? App.UserSession.CurrentUserInfo.ContactID : SelectedProxyManager.ContactID,
                StartDate = CultureUtility.GetDateValueInEnglish(StartDateText).Date,
                EndDate = CultureUtility.GetDateValueInEnglish(EndDateText).Date,
                IsDeleted = SelectedProxyManager.IsDeleted,
                ProxyManagerContactID = SelectedProxyManager.ProxyManagerContactID,
                ProxyManagerID=SelectedProxyManager.ProxyManagerID,
                ProxyManagerName = SelectedProxyManager.ProxyManagerName            
            };
            // The request's ClientID comes from the session rather than the manager, and the
            // single manager is wrapped in a one-element list.
            var req = new InsertOrUpdateProxyManagerRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                ProxyManagers = new List<ReqProxyManager>() { proxyManager },
                ProxyManagerRights = ConvertToProxyManagerRights(ProxyManagerRightsMatrices),
                LoggedonUser = App.UserSession.LoggedonUser,
                OutOfOfficeActive = UpdatedProxySettingsData.IsOutOfOffice,
                ReceiveEmailDuringOutOfOffice = UpdatedProxySettingsData.CanReceiveEmails
            };
            // The callback is async, so its finally block clears IsBusy only after both
            // navigations have finished.
            ServiceCaller.CallHostService<InsertOrUpdateProxyManagerRequest, InsertOrUpdateProxyManagerResponse>(
                 req,
                 "InsertOrUpdateProxyManagerRequest",
                 async (response) =>
                 {
                     try
                     {
                         if (response.ResultSuccess)
                         {
                             DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Settings_updated1"), string.Empty);
                             // Two back-navigations are done in a row, so two pages are popped
                             // before the settings page's view model is looked up.
                             await AppNavigationService.NavigateBack();
                             await AppNavigationService.NavigateBack();
                             // The "settingspage" key must resolve to a SettingPageViewModel;
                             // otherwise the cast gives null, and the call below throws and is
                             // logged.
                             var settingPageViewModel = AppNavigationService.GetPageViewModel(
                                        "settingspage") as SettingPageViewModel;
                             // Reset so that reopening this settings data is treated as an edit.
                             UpdatedProxySettingsData.ProxyAdded = false;
                             settingPageViewModel.NavigateToProxyManagerList(true);
                         }
                         else
                         {
                             DialogService.ShowMessage(response, "");
                         }
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex, true);
                     }
                     finally
                     {
                         IsBusy = false;
                     }
                 });
        }

        /// <summary>
        /// Turns each row with ProxyObjectsID above 0 into two entries, Approval first and then
        /// Transaction; the aggregate ID 0 row is never sent. Every qualifying row is sent whether
        /// it changed or not, with checked mapped to IsAdded and unchecked to IsDeleted. Example:
        /// rows 0, 5 and 7 give four entries. A null or empty input gives an empty list.
        /// </summary>
        private List<ProxyManagerRights> ConvertToProxyManagerRights(IList<ProxyManagerRightsMatrix> proxyMatracies)
        {
            List<ProxyManagerRights> proxyManagerRights = new List<ProxyManagerRights>();
            if (proxyMatracies != null && proxyMatracies.Any())
            {
                foreach (var item in proxyMatracies)
                {
                    if (item.ProxyObjectsID > 0)
                    {
                        // UserType is the fixed value 2 for both entries, and both carry the
                        // selected manager's ProxyManagerID and ProxyManagerContactID.
                        proxyManagerRights.Add(new ProxyManagerRights
                        {
                            ProxyManagerRightsID=item.ApprovalProxyManagerRightsID,
                            ProxyObjectRightsID=item.ApprovalProxyObjectRightsID,
                            ProxyManagerID = SelectedProxyManager.ProxyManagerID,
                            ProxyRightsName = "Approval",
                            UserType = 2,
                            ProxyObjectsName = item.ProxyObjectsName,
                            Visible = item.ApprovalVisible,
                            Checked = item.ApprovalChecked,
                            ProxyManagerContactID =SelectedProxyManager.ProxyManagerContactID,
                            IsDeleted =!item.ApprovalChecked,
                            IsAdded =item.ApprovalChecked
                        });
                        proxyManagerRights.Add(new ProxyManagerRights
                        {
                            ProxyManagerRightsID=item.TransactionProxyManagerRightsID,
                            ProxyObjectRightsID = item.TransactionProxyObjectRightsID,
                            ProxyManagerID = SelectedProxyManager.ProxyManagerID,
                            ProxyRightsName = "Transaction",
                            UserType = 2,
                            ProxyObjectsName = item.ProxyObjectsName,
                            Visible = item.TransactionVisible,
                            Checked = item.TransactionChecked,
                            ProxyManagerContactID = SelectedProxyManager.ProxyManagerContactID,
                            IsDeleted = !item.TransactionChecked,
                            IsAdded = item.TransactionChecked
                        });
                    }
                }
            }
            // The list is never null, so the request always carries a rights collection, even when
            // it is empty.
            return proxyManagerRights;
        }
    }
}
