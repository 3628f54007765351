using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Lists the provisioning acknowledgments of the signed-in user (ProvisionAcknowledgmentListPage)
    /// and opens the detail page of a row.
    /// </summary>
    public class ProvisionAcknowledgmentListPageViewModel : BaseListViewModel
    {
        #region Private Properties

        private ObservableCollection<ProvisionAcknowledgment> _provisionAcknowledgments;
        private ProvisionAcknowledgment _selectedProvisionAck;
        private string _provisioningItemCountString;
        private ICommand _detailPageNavigationCommand;

        #endregion

        #region Constructor

        public ProvisionAcknowledgmentListPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_PROVISIONING");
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

        #endregion

        #region Methods

        /// <summary>
        /// Loads the acknowledgments; the request has no paging, so the whole list comes at once.
        /// </summary>
        private void LoadProvisionAcknowledgments()
        {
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
                            RecordCount = response.TotalCount;
                            ItemTreshold = -1;
                            ProvisionAcknowledgments = response.ProvisionAcknowledgmentList.ToObservableCollection();
                            ProvisioningItemCountString = RecordCount.ToString();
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
                        IsBusy = false;
                    }
                });
        }

        #endregion
    }
}
