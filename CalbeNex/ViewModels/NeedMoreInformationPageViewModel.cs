using System;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Services;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.Models;
using System.Collections.ObjectModel;
using CalbeNex.Common;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Need More Information Page View Model
    /// </summary>
    public class NeedMoreInformationPageViewModel : BaseViewModel
    {
        #region Private Variables

        /// <summary>
        /// The page offers recipients for a "need more information" request on one approval step of
        /// a project.
        /// </summary>
        bool _isVisibleNoRecords;
        string _recipientName, _question;

        DropDownItem _selectedRecipient;

        ICommand _cancelCommand, _chooseRecipientCommand, _sendCommand, _selectedItemCommand;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the record count.
        /// </summary>
        /// <value>The record count.</value>
        public int RecordCount
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible no records.
        /// </summary>
        /// <value><c>true</c> if this instance is visible no records; otherwise, <c>false</c>.</value>
        public bool IsVisibleNoRecords
        {
            get
            {
                return _isVisibleNoRecords;
            }
            set
            {
                SetProperty(ref _isVisibleNoRecords, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the recipient.
        /// </summary>
        /// <value>The name of the recipient.</value>
        public string RecipientName
        {
            get
            {
                return _recipientName;
            }
            set
            {
                SetProperty(ref _recipientName, value);
            }
        }

        /// <summary>
        /// Gets or sets the question.
        /// </summary>
        /// <value>The question.</value>
        public string Question
        {
            get
            {
                return _question;
            }
            set
            {
                SetProperty(ref _question, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected recipient.
        /// </summary>
        /// <value>The selected recipient.</value>
        public DropDownItem SelectedRecipient
        {
            get
            {
                // The getter never returns null. It creates an empty DropDownItem when nothing is
                // selected.
                return _selectedRecipient ?? (_selectedRecipient = new DropDownItem());
            }
            set
            {
                // A null value is ignored entirely, so a recipient cannot be cleared through this
                // setter.
                if (value != null)
                {
                    SetProperty(ref _selectedRecipient, value);
                    RecipientName = value.Name;
                }
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>The project identifier.</value>
        int projectID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the approval step identifier.
        /// </summary>
        /// <value>The approval step identifier.</value>
        int approvalStepID
        {
            get;
            set;
        }
        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="NeedMoreInformationPageViewModel"/> class.
        /// </summary>
        /// <param name="projId">Proj identifier.</param>
        /// <param name="approvalStepId">Approval step identifier.</param>
        public NeedMoreInformationPageViewModel(int projId, int approvalStepId)
        {
            IsFooterContentButtonsVisible = true;
            // The ids are stored before the load, because LoadRecepientList puts projectID into
            // its request.
            projectID = projId;
            approvalStepID = approvalStepId;
            // Loading starts from the constructor, so the recipient list is requested as soon as
            // the page model is created.
            LoadRecepientList();
        }
        #endregion

        #region ICommand
        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand
        {
            get
            {
                // This command has no IsBusy guard, so cancel stays available during loading.
                return _cancelCommand ?? (_cancelCommand = new Command(() => AppNavigationService.GoBack()));
            }
            set
            {
                _cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the choose recipient command.
        /// </summary>
        /// <value>The choose recipient command.</value>
        public ICommand ChooseRecipientCommand
        {
            get
            {
                return _chooseRecipientCommand ?? (_chooseRecipientCommand = new Command((obj) =>
                {
                    try
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Need_More_Information", false);
                        // The shared SelectionPage is opened with this view model, so the pick
                        // comes back through SelectedItemCommand.
                        AppNavigationService.NavigateTo<NeedMoreInformationPageViewModel>(new SelectionPage(), this, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _chooseRecipientCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the send command.
        /// </summary>
        /// <value>The send command.</value>
        public ICommand SendCommand
        {
            get
            {
                return _sendCommand ?? (_sendCommand = new Command((obj) => Send(), _ => !IsBusy));
            }
            set
            {
                _sendCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected item command.
        /// </summary>
        /// <value>The selected item command.</value>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        SelectedRecipient = SelectedItem as DropDownItem;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads the recepient list.
        /// </summary>
        void LoadRecepientList()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var request = new NMIProjectApproversRequest
                {
                    ProjectID = projectID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<NMIProjectApproversRequest, NMIProjectApproversResponse>(request, "GetNMIProjectApproversRequest", (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // The service items are mapped to DropDownItem, with Text as Name and
                            // Value as Value.
                            RecordCount = r.ProjectApprovars.Count;
                            IsVisibleNoRecords = RecordCount == 0;
                            SelectionList = new ObservableCollection<DropDownItem>();
                            foreach (var a in r.ProjectApprovars)
                            {
                                SelectionList.Add(new DropDownItem
                                {
                                    Name = a.Text,
                                    Value = a.Value
                                });
                            }
                            // The first approver is preselected, so a send without an explicit
                            // pick goes to that approver. With no approvers, the selection stays
                            // as it was.
                            if (SelectionList.Count > 0)
                            {
                                SelectedRecipient = SelectionList[0];
                                RecipientName = SelectionList[0].Name;
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Send this instance.
        /// </summary>
        void Send()
        {
            try
            {
                var request = new NeedMoreInformationRequest
                {
                    ProjectID = projectID,
                    ApprovalStepID = approvalStepID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    NeedMoreInfoText = Question,
                    RecipientNMIEmail = RecipientName == CultureUtility.GetResxNameByValue("SelectWithDots", false) ? string.Empty : RecipientName,
                    ContactID=App.UserSession.CurrentUserInfo.ContactID
                };

                (AppNavigationService.GetCurrentPage("approveprojectlist").BindingContext as ApproveProjectPageViewModel).NeedMoreInfoSendOperation(request);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
