/*
 * Lets a user mark requisitions in a list for approval or decline and submits the decisions to the
 * host service. Rows are marked through an action popup, for one row or for all rows. Each marked
 * row gets an entry in SelectedItemForApproval, which every request is built from. Approvals go
 * out first. Declines first load the decline reasons, show a popup where the user picks a reason
 * per row on a selection page, and then send. A result popup reports each requisition, and closing
 * it clears the selection and reloads the list after any success. Each host call sets IsBusy, and
 * every command's can-execute check reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CalbeNex.Models;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using System.Windows.Input;
using CalbeNex.Common.Enums;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Passes a flag to the base view model at construction. ManageSubmissions, IsBusy, the popup
    /// visibility flags and the popover content views are used here but not declared in this class.
    /// </summary>
    public class ApproveSARequisitionListPageViewModel : ManageSubmissionPageViewModel
    {

        /// <summary>
        /// Holds one entry per marked requisition. It is the source for every approve or decline
        /// request built here, and the lookup for titles when the result popup is filled.
        /// </summary>
        private List<ApproveDeclineRequisitionInfo> _selectedItemForApproval;
        /// <summary>
        /// Gets or sets the selected items for approval.
        /// </summary>
        /// <value>The selected item for approval.</value>
        public List<ApproveDeclineRequisitionInfo> SelectedItemForApproval
        {
            get
            {
                // Because the getter creates the list lazily, assigning null (as
                // OpenActionPopupCommand does) makes the next read return a new empty list rather
                // than null.
                return _selectedItemForApproval ?? (_selectedItemForApproval = new List<ApproveDeclineRequisitionInfo>());
            }
            set
            {
                SetProperty(ref _selectedItemForApproval, value, nameof(SelectedItemForApproval));
            }
        }

        private DeclineReason _selectedDeclineItem;
        /// <summary>
        /// Gets or sets the selected decline item.
        /// </summary>
        /// <value>The selected decline item.</value>
        public DeclineReason SelectedDeclineItem
        {
            get
            {
                // Never returns null, so SelectedItemCommand can write ReasonID and ReasonText
                // even if no row was tapped first.
                return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason());
            }
            set
            {
                // A null assignment is ignored, which keeps the previously tapped reason.
                if (value != null)
                {
                    SetProperty(ref _selectedDeclineItem, value, nameof(SelectedDeclineItem));
                }
            }
        }

        private ICommand _declineProcessCommand;
        /// <summary>
        /// Gets or sets the decline process command.
        /// </summary>
        /// <value>The decline process command.</value>
        public ICommand DeclineProcessCommand
        {
            get
            {
                return _declineProcessCommand ?? (_declineProcessCommand = new Command(
                  obj =>
                  {
                      try
                      {
                          // Only decline entries go into this request, even when approve entries
                          // are still in the selection.
                          var approveDeclines = SelectedItemForApproval
                                                        .Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                                                        .ToList();

                          // Each DeclineReason was built by CallDeclineProcess with PkID set to a
                          // requisition ID, and its ReasonID was filled by SelectedItemCommand.
                          // Matching on that ID copies the chosen reason and note onto the request
                          // entry. An entry with no match keeps the DeclineReasonID of 0 it was
                          // given when added.
                          foreach (DeclineReason requisition in DeclineReasons)
                          {
                              foreach (var approveDeclineReq in approveDeclines)
                              {
                                  if (approveDeclineReq.RequisitionID == requisition.PkID)
                                  {
                                      approveDeclineReq.DeclineReasonID = requisition.ReasonID;
                                      approveDeclineReq.ReasonNotes = requisition.Note;
                                  }
                              }
                          }

                          // Declines are sent with action ID 4, the same value CallWithZeroReason
                          // uses. Passing hasApprovals false makes the result popup list the
                          // decline entries.
                          CallApproveDeclineServices(approveDeclines, 4, (List<int> result, List<ResultMessage> message) =>
                          {
                              IsBusy = false;
                              // Clears the busy flag before building the result popup;
                              // CallApproveDeclineServices also clears it in its finally block.
                              CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline", false), hasApprovals: false);
                          });


                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _declineProcessCommand = value;
            }
        }

        private ICommand _declineReasonTappedCommand;
        /// <summary>
        /// Gets or sets the decline reason tapped command.
        /// </summary>
        /// <value>The decline reason tapped command.</value>
        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command<DeclineReason>(
                   selectedDeclineItem =>
                  {
                      try
                      {
                          // The tapped object is the same instance held in DeclineReasons, so the
                          // reason picked later on the selection page is written straight into
                          // that list.
                          SelectedDeclineItem = selectedDeclineItem;
                          // The selection page lists the reasons loaded by
                          // GetDeclineRejectionReasons. This view model is handed to the page, so
                          // the user's pick comes back through SelectedItemCommand.
                          SelectionList = CancelReasons.ToObservableCollection();
                          TitleName = CultureUtility.GetResxNameByValue("Decline_Reason", false);
                          AppNavigationService.NavigateTo<ApproveSARequisitionListPageViewModel>(new SelectionPage(), this);
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }

        private ICommand _applyActionDecisionCommand;
        /// <summary>
        /// Gets or sets the apply action decision command.
        /// </summary>
        /// <value>The apply action decision command.</value>
        public ICommand ApplyActionDecisionCommand
        {
            get
            {
                return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command(
                  obj =>
                  {
                      try
                      {
                          // Exceptions thrown while the requests are being set up are logged here.
                          // Failures that happen inside service callbacks are logged by those
                          // callbacks.
                          PerformApprovesAndDeclines();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _applyActionDecisionCommand = value;
            }
        }

        /// <summary>
        /// The flag given to the base constructor is read back as IsFromApproveSA when the list is
        /// reloaded after a decision.
        /// </summary>
        public ApproveSARequisitionListPageViewModel() : base(isfromApproveSA : true)
        {

        }

        private ICommand _closeActionPopupCommand;
        /// <summary>
        /// Gets or sets the close action popup command.
        /// </summary>
        /// <value>The close action popup command.</value>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                  obj =>
                  {
                      try
                      {
                          IsApprovePopupVisible = false;
                          IsActionPopupVisible = false;
                          IsVisibleApplyDecision = false;
                          // Clears the selection and sets every marked row back to None, so the
                          // next round starts with no decisions carried over.
                          // ToObservableCollection enumerates the lazy Select so the setter inside
                          // it actually runs.
                          SelectedItemForApproval.Clear();
                          ManageSubmissions
                                                        .Where(x => x.SelectedActionType != ApprovalActionType.None)
                                                        .Select(c =>
                                                        {
                                                            c.SelectedActionType = ApprovalActionType.None;
                                                            return c;
                                                        })
                                                        .ToObservableCollection();

                          // CallApprovePopup sets IsReloadRequired only when the service returned
                          // at least one success ID. A failed submit therefore closes without
                          // reloading.
                          if (IsReloadRequired)
                          {

                              IsFromFilter = true;
                              // A null requisition type is sent as "0" so the reload still has a
                              // type to filter by. Reloaded as a filter is, from the first row.
                              DisplayManageSubmissionListPage(App.UserSession.SelectedRequisionType == null ? "0" : App.UserSession.SelectedRequisionType.Value, true, IsFromApproveSA);
                          }
                          // Replacing the popover content with an empty view removes the result or
                          // decline popup together with its command bindings.
                          ApprovePopOverConentview.Content = new ContentView();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }

        private ICommand _openDeclinePopupCommand;
        /// <summary>
        /// Gets or sets the open decline popup command.
        /// </summary>
        /// <value>The open decline popup command.</value>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(

                  obj =>
                  {
                      try
                      {
                          GetDeclineRejectionReasons();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _openDeclinePopupCommand = value;
            }
        }

        private ICommand _openActionPopupCommand;
        /// <summary>
        /// Gets or sets the open action popup command.
        /// </summary>
        /// <value>The open action popup command.</value>
        public ICommand OpenActionPopupCommand
        {
            get
            {
                return _openActionPopupCommand ?? (_openActionPopupCommand = new Command(
                  obj =>
                  {
                      try
                      {
                          // IsAllSelected makes the next chosen action apply to every row. Setting
                          // SelectedItemForApproval to null discards any earlier per-row
                          // selection.
                          IsAllSelected = true;
                          SelectedItemForApproval = null;
                          IsActionPopupVisible = true;
                          // ShowActionPopup builds the popup only once. Later calls reuse it, and
                          // its IsAllSelected binding tells it which mode it is in.
                          ShowActionPopup();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _openActionPopupCommand = value;
            }
        }

        private ICommand _applyActionCommand;
        /// <summary>
        /// Gets or sets the apply action command.
        /// </summary>
        /// <value>The apply action command.</value>
        public ICommand ApplyActionCommand
        {
            get
            {
                return _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>(
                  selectedActionType =>
                  {
                      try
                      {
                          // Hides the chooser before applying the action, whether to one row or to
                          // all rows.
                          IsActionPopupVisible = false;
                          SelectToPerformAction(selectedActionType);
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _applyActionCommand = value;
            }
        }

        private ICommand _setDecisionCommand;
        /// <summary>
        /// Gets or sets the set decision command.
        /// </summary>
        /// <value>The set decision command.</value>
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ?? (_setDecisionCommand = new Command<ManageSubmissionRequisitionsInfo>(
                  selectedReqsuition =>
                  {
                      // Single-row mode. The tapped row is stored so SelectToPerformAction knows
                      // which ReqID to mark.
                      IsAllSelected = false;
                      SelectedSARequisition = selectedReqsuition;
                      IsActionPopupVisible = true;
                      ShowActionPopup();

                  },
                  _ => !IsBusy));
            }
            set
            {
                _setDecisionCommand = value;
            }
        }

        private ICommand _selectedItemCommand;
        /// <summary>
        /// Gets or sets the cancel reason selected command.
        /// </summary>
        /// <value>The cancel reason selected command.</value>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                  obj =>
                  {
                      try
                      {
                          // SelectedItem holds what the selection page picked. Its value is
                          // converted with Convert.ToInt32, and if that throws, the exception is
                          // logged and navigation back does not happen.
                          SelectedCancelReason = SelectedItem as DropDownItem;
                          SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                          SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                          // Returns to the decline popup, where the tapped row now shows the
                          // picked reason text.
                          AppNavigationService.GoBack();
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex);
                      }
                  },
                  _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        /// <summary>
        /// Calls the service based on action type.
        /// </summary>
        /// <param name="approveDeclines">The approve declines.</param>
        private void CallApproveDeclineServices(List<ApproveDeclineRequisitionInfo> approveDeclines, int actionTypeID, Action<List<int>, List<ResultMessage>> callback)
        {
            // While this is true, every command's can-execute check fails. The finally block
            // resets it, so even a callback that throws releases the page.
            IsBusy = true;

            var request = new ApproveOrDeclineRequisitionRequest
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser,
                ActionID = actionTypeID,
                RequisitionInfo = approveDeclines
            };

            ServiceCaller.CallHostService(request, "ApproveOrDeclineRequisitionRequest", (ApproveDeclineRequisitionResponse response) =>
            {
                try
                {
                    // Each branch calls the callback with two lists, one of them empty. Success
                    // passes the IDs and no messages; failure passes no IDs and the service's
                    // messages. CallApprovePopup treats an empty ID list as a failed call.
                    if (response.ResultSuccess)
                    {
                        // Success...
                        callback(response.SuccessIds, new List<ResultMessage>());
                    }
                    else
                    {
                        callback(new List<int>(), response.ResultMessages);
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

        private void CallApprovePopup(List<int> resultSuccessIDs, List<ResultMessage> messages, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            var result = resultSuccessIDs;
            // Picks which entries to report: decline entries when hasApprovals is false, approve
            // entries otherwise. For a selection of approve 11 and decline 12, an approval call
            // reports only 11.
            var list = SelectedItemForApproval.Where(item => (int)item.SelectedActionType == (!hasApprovals ? (int)ApprovalActionType.Decline : (int)ApprovalActionType.Approve)).ToList();

            // hasDeclines goes to the popup constructor. When it is true, the popup also gets
            // OpenDeclinePopupCommand so the user can continue to the decline step after the
            // approvals are reported.
            var approvePopUpLayout = new TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title
            };

            if (hasDeclines)
            {
                approvePopUpLayout.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }

            approvePopUpLayout.CloseActionPopupCommand = CloseActionPopupCommand;

            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvePopUpLayout;

            var decisions = new List<MessageApprove>();
            // With no success IDs, the popup shows one error line per service message, or a single
            // empty failed entry when there are none. No per-requisition lines are shown and no
            // reload is flagged.
            if (result.Count == 0)
            {
                if (messages.Count > 0)
                {
                    foreach (var message in messages)
                    {
                        var decisionMessage = new MessageApprove();
                        decisionMessage.Title = message.Message.ToString();
                        decisionMessage.IsSuccess = false;
                        decisions.Add(decisionMessage);
                    }
                }
                else
                {
                    var decisionMessage = new MessageApprove();
                    decisionMessage.IsSuccess = false;
                    decisions.Add(decisionMessage);
                }

                approvePopUpLayout.ErrorMessages = decisions;
                return;
            }

            // Able to refreh list only on successful decision making
            IsReloadRequired = true;


            // Each reported entry starts as failed and is switched to success if its ID is among
            // the returned IDs. For example, entries 11 and 12 with result [12] give 11 failed and
            // 12 succeeded.
            foreach (var item in list)
            {
                var decision = new MessageApprove()
                {
                    PkID = item.RequisitionID.ToString(),
                    Title = item.Name,
                    IsSuccess = false
                };

                foreach (var resultSuccessID in result)
                {
                    if (resultSuccessID == item.RequisitionID)
                    {
                        decision.IsSuccess = true;
                    }
                }
                decisions.Add(decision);
            }
            approvePopUpLayout.SuccessMessages = decisions;
        }

        private void GetDeclineRejectionReasons()
        {
            var request = new RequisitionDeclineReasonsRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // Set before the call so the commands are blocked until the reasons arrive; the
            // finally block in the callback clears it.
            IsBusy = true;

            ServiceCaller.CallHostService(request, "GetRequisitionDeclineReasonsRequest", (RequisitionDeclineReasonsResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // A non-empty list replaces CancelReasons and opens the decline popup. An
                        // empty list sends the declines at once with no reason step.
                        if (response.DeclineReasons.Any())
                        {
                            // Success...
                            CancelReasons.Clear();

                            foreach (SelectListItem item in response.DeclineReasons)
                            {
                                CancelReasons.Add(new DropDownItem
                                {
                                    Name = item.Text,
                                    Value = item.Value
                                });
                            }

                            CallDeclineProcess();
                        }
                        else
                        {
                            CallWithZeroReason();
                        }

                    }
                    else
                    {
                        // A failed reasons call only shows the service message; no decline popup
                        // opens and nothing is sent.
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

        private void CallWithZeroReason()
        {
            // These entries still carry DeclineReasonID 0 and empty notes from when
            // SelectToPerformAction added them.
            var declines = SelectedItemForApproval
                            .Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();

            CallApproveDeclineServices(declines, 4, (List<int> result, List<ResultMessage> message) =>
            {
                try
                {
                    // With both flags false, the popup reports the decline entries and offers no
                    // further decline button.
                    CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline", false), false, false);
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

        private void CallDeclineProcess()
        {
            var declines = SelectedItemForApproval
                                .Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();

            // If no decline entries exist, nothing is shown, and the busy flag is cleared by the
            // caller's finally block.
            if (declines.Any())
            {
                // A new collection is built on each call, so reasons from earlier rounds are not
                // carried over. Each row's Title joins the requisition name and ID, for example
                // "Name | 42", and ReasonText shows a placeholder until a reason is picked.
                DeclineReasons = new ObservableCollection<DeclineReason>();

                foreach (var item in declines)
                {
                    DeclineReasons.Add(new DeclineReason
                    {
                        PkID = item.RequisitionID,
                        Title = item.ReasonName.ToString() + " | " + item.RequisitionID.ToString(),
                        ReasonText = CultureUtility.GetResxNameByValue("Select_Reason", false)
                    });
                }

                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;

                    // The popup is wired so that tapping a row opens the selection page, the
                    // process command sends the declines, and close resets everything.
                    var declinePopUp = new TelnotraDeclinePopup(true)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand,
                    };
                    ApprovePopOverConentview.Content = declinePopUp;
                }
            }
        }

        private void ShowActionPopup()
        {
            // Built once and cached; the IsAllSelected binding keeps the same popup usable for
            // both single-row and all-row choices.
            if (ActionSelectionPopupContent == null)
            {
                var selectionPopup = new TelnotraActionSelectionPopup(chartViewClick: false, isFromSA: true);
                selectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, nameof(IsAllSelected));
                selectionPopup.ApplyActionCommand = ApplyActionCommand;
                var contentView = new ContentView()
                {
                    Content = selectionPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ActionSelectionPopupContent = contentView;
            }
        }

        private void SelectToPerformAction(ApprovalActionType actionType)
        {

            // IsAllSelected decides the mode. SetDecisionCommand sets it false for one row, and
            // OpenActionPopupCommand sets it true for all rows.
            if (!IsAllSelected)
            {
                // Marks only the row whose ReqID matches the stored row. ToObservableCollection
                // forces the lazy Select to run its setter.
                ManageSubmissions
                                           .Where(x => x.ReqID == SelectedSARequisition.ReqID)
                                           .Select(c =>
                                           {
                                               c.SelectedActionType = actionType;
                                               return c;
                                           }).ToObservableCollection();

                var selectedItem = SelectedItemForApproval
                                   .FirstOrDefault(x => x.RequisitionID == SelectedSARequisition.ReqID);

                // Choosing Approve and then Decline on the same row updates that row's one entry
                // instead of adding a second. Choosing None removes the entry if there is one.
                if (actionType != ApprovalActionType.None)
                {
                    // Add selected Requests to the list.
                    if (selectedItem == null)
                    {
                        // Name joins the requisition name and ID with " .. ". CallApprovePopup
                        // uses it as the title of that requisition's result line.
                        SelectedItemForApproval.Add(new ApproveDeclineRequisitionInfo
                        {
                            ReasonNotes = string.Empty,
                            DeclineReasonID = 0,
                            RequisitionID = SelectedSARequisition.ReqID,
                            ReasonName = SelectedSARequisition.ReqName != null ? SelectedSARequisition.ReqName.FieldValue : string.Empty,
                            SelectedActionType = actionType,
                            Name = SelectedSARequisition.ReqName?.FieldValue + " .. " + SelectedSARequisition.ReqID
                        });
                    }
                    else
                    {
                        selectedItem.SelectedActionType = actionType;
                    }
                }
                else
                {

                    if (selectedItem != null)
                    {
                        // Remove the selected Reques from selected colletion
                        SelectedItemForApproval.Remove(selectedItem);
                    }
                    selectedItem = null;

                }
            }
            else
            {
                // Marks every row and rebuilds the selection from scratch. Choosing None therefore
                // leaves the selection empty.
                ManageSubmissions
                                           .Select(c =>
                                           {
                                               c.SelectedActionType = actionType;
                                               return c;
                                           }).ToObservableCollection();

                SelectedItemForApproval.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    // If clicked all, add it to the list.
                    foreach (var item in ManageSubmissions)
                    {
                        SelectedItemForApproval.Add(new ApproveDeclineRequisitionInfo
                        {
                            ReasonNotes = string.Empty,
                            DeclineReasonID = 0,
                            RequisitionID = item.ReqID,
                            ReasonName = item.ReqName != null ? item.ReqName.FieldValue : string.Empty,
                            SelectedActionType = actionType,
                            Name = item.ReqName?.FieldValue + " .. " + item.ReqID
                        });

                    }
                }

                // Reset so that the next per-row choice is not applied to all rows.
                IsAllSelected = false;
            }

            // The apply-decision button is shown only while at least one entry is selected.
            IsVisibleApplyDecision = SelectedItemForApproval.Any();
        }

        private void PerformApprovesAndDeclines()
        {
            IsAllSelected = false;
            // Rows set back to None have no entry, so only Approve and Decline entries reach the
            // service.
            if (SelectedItemForApproval?.Any() == true)
            {
                var approves = SelectedItemForApproval
                               .Where(item => item.SelectedActionType == ApprovalActionType.Approve)
                               .ToList();

                var declines = SelectedItemForApproval
                               .Where(item => item.SelectedActionType == ApprovalActionType.Decline)
                               .ToList();

                // With both kinds selected, approvals are sent first with action ID 3 and
                // hasDeclines true. The declines wait until the user presses the decline button in
                // the result popup, which runs OpenDeclinePopupCommand and then
                // GetDeclineRejectionReasons.
                if (approves != null && approves.Any() && declines != null && declines.Any())
                {

                    CallApproveDeclineServices(approves, 3, (List<int> result, List<ResultMessage> message) =>
                    {
                        try
                        {
                            CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Approve", false), hasDeclines: true);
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
                else if (approves != null && approves.Count > 0)
                {
                    // Approvals only: the result popup gets no decline button.
                    CallApproveDeclineServices(approves, 3, (List<int> result, List<ResultMessage> message) =>
                    {
                        try
                        {
                            CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Approve", false), hasDeclines: false);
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
                else if (declines != null && declines.Any())
                {
                    // Declines only: no approval call is made, and the flow goes straight to
                    // loading the decline reasons, which then leads to either the decline popup or
                    // CallWithZeroReason.
                    IsBusy = false;
                    GetDeclineRejectionReasons();

                }

            }
        }
    }
}
