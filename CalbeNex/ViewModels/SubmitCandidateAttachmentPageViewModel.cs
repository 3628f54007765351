/*
 * Shows a candidate's submission attachments and drives an action-selection popup over them. The
 * constructor takes the attachment list and a localized page title. OpenActionPopupCommand acts on
 * the whole list and SetDecisionCommand on a single row; each sets IsAllSelected and
 * IsActionPopupVisible before calling ShowActionPopup. ShowActionPopup builds the popup once and
 * keeps it in ActionSelectionPopupContent. When an action is chosen in the popup, it runs
 * ApplyActionCommand, which hides the popup again. All three commands can run only while IsBusy is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using CalbeNex.Models;
using CalbeNex.Controls;
using CalbeNex.Common.Enums;
using Xamarin.Forms;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class SubmitCandidateAttachmentPageViewModel : BaseApproveListViewModel
    {
        #region --- Fields ---

        private string _pageName;

        private List<CandidateSubmissionAttachment> _multiAttachmentsAttachementList;

        private ICommand _openActionPopupCommand;
        private ICommand _setDecisionCommand;
        private ICommand _applyActionCommand;

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// If the title lookup throws, the error is logged and the list is never assigned, so the
        /// getter later returns a new empty list.
        /// </summary>
        public SubmitCandidateAttachmentPageViewModel(List<CandidateSubmissionAttachment> candidateSubmissionAttachments)
        {
            try
            {
                PageName =  CultureUtility.GetResxNameByValue("Attachments");
                MultiAttachmentsAttachementList = candidateSubmissionAttachments;

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion



        public string PageName
        {
            get { return _pageName; }

            set { SetProperty(ref _pageName, value); }
        }

        public List<CandidateSubmissionAttachment> MultiAttachmentsAttachementList
        {
            // Creates an empty list on first read, so bindings never see null. A null passed to
            // the setter is also replaced by a new empty list on the next read.
            get => _multiAttachmentsAttachementList ??
                (_multiAttachmentsAttachementList = new List<CandidateSubmissionAttachment>());
            set => SetProperty(ref _multiAttachmentsAttachementList, value);
        }

        public ICommand OpenActionPopupCommand
        {
            get
            {
                // Built once and cached. The setter lets a caller replace the cached instance.
                return _openActionPopupCommand ??
                    (_openActionPopupCommand = new Command((obj) =>
                    {
                        try
                        {
                            // Setting IsAllSelected to true marks the chosen action as applying to
                            // every attachment. The popup picks this value up through its
                            // IsAllSelected binding.
                            IsAllSelected = true;
                            IsActionPopupVisible = true;
                            ShowActionPopup();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => !IsBusy));
            }
            set { _openActionPopupCommand = value; }
        }
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ??
                    (_setDecisionCommand = new Command<CandidateSubmissionAttachment>((selectedItem) =>
                    {
                        // Clearing IsAllSelected marks a decision for a single attachment rather
                        // than the bulk action opened by OpenActionPopupCommand.
                        IsAllSelected = false;
                        IsActionPopupVisible = true;
                        ShowActionPopup();
                    }, (_) => !IsBusy));
            }
            set { _setDecisionCommand = value; }
        }
        public ICommand ApplyActionCommand
        {
            get
            {
                return _applyActionCommand ??
                    (_applyActionCommand = new Command<ApprovalActionType>((selectedActionType) =>
                    {
                        try
                        {
                            IsActionPopupVisible = false;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }, (_) => !IsBusy));
            }
            set { _applyActionCommand = value; }
        }

        private void StartApproveDeclineProcess()
        {
        }


        #region --- Pop Ups ---

        private void ShowActionPopup()
        {
            // The popup is built only the first time. Later calls return at once and depend on the
            // caller having set IsActionPopupVisible and IsAllSelected.
            if (ActionSelectionPopupContent == null)
            {
                //Open Popup
#pragma warning disable CS0618 // Type or member is obsolete
                var actionPopup = new TelnotraActionSelectionPopup(false, true)
#pragma warning restore CS0618 // Type or member is obsolete
                {
                    ApplyActionCommand = ApplyActionCommand
                };
                // The binding names only a path, so it resolves against the BindingContext the
                // popup inherits. This keeps the popup's bulk or single-item mode in step with
                // IsAllSelected.
                actionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, "IsAllSelected");
                //Add content to content view
                ActionSelectionPopupContent = new ContentView
                {
                    Content = actionPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
            }
        }

       

        #endregion
    }
}
