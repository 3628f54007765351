namespace CalbeNex.ViewModels
{
    using System;
    using static CalbeNex.App;
    using CalbeNex.Models;

    /// <summary>
    /// SOW Requisition Service Providers Page Page View Model
    /// </summary>
    public class SOWRequisitionServiceProvidersPageViewModel : BaseDetailViewModel
    {
        #region Fields

        /// <summary>
        /// The requisition Service Provider.
        /// </summary>
        private ServiceProvider _sowRequisitionServiceProvider;

        /// <summary>
        /// The reqID
        /// </summary>
        private int _reqID;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SOWRequisitionServiceProvidersPageViewModel"/> class
        /// </summary>
        /// <param name="reqID">The req Id.</param>
        public SOWRequisitionServiceProvidersPageViewModel(int reqID)
        {
            try
            {
                this.ReqID = reqID;
                // The load starts from the constructor; the provider stays null until a successful
                // response arrives.
                this.GetSowRequisitionServiceProvider();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Requisition ServiceProvider text
        /// </summary>
        public ServiceProvider SowRequisitionServiceProvider
        {
            get
            {
                return this._sowRequisitionServiceProvider;
            }
            set
            {
                this.SetProperty<ServiceProvider>(ref this._sowRequisitionServiceProvider, value);
            }
        }

        /// <summary>
        /// Gets or sets the req identifier.
        /// </summary>
        /// <value>
        /// The req identifier.
        /// </value>
        public int ReqID
        {
            get
            {
                return this._reqID;
            }

            set
            {
                this._reqID = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets Requisition ServiceProvider Description
        /// </summary>
        private void GetSowRequisitionServiceProvider()
        {
            try
            {
                // If view model is busy whilst getting data, do nothing.
                if (this.IsBusy)
                {
                    return;
                }

                // Busy Indicator true
                this.IsBusy = true;

                // This request takes the requisition ID as a string, unlike the engagement
                // request.
                SowRequisitionServiceProviderRequest sowRequisitionServiceProviderRequest = new SowRequisitionServiceProviderRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    ReqID = this.ReqID.ToString(),
                };

                ServiceCaller.CallHostService<SowRequisitionServiceProviderRequest, SowRequisitionServiceProviderResponse>(sowRequisitionServiceProviderRequest, "GetSOWRequisitionServiceProviderRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // On failure the previous value is kept and the message is shown in a
                            // dialog.
                            this.SowRequisitionServiceProvider = response.ServiceProvider;
                        }
                        else
                        {
                            //// Show pop-up message
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // IsBusy is released in finally so a failed response does not block the
                        // page permanently.
                        this.IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion
    }
}
