namespace CalbeNex.ViewModels
{
    using System;
    using static CalbeNex.App;
    using CalbeNex.Models;

    /// <summary>
    /// SOW Requisition Engagement Description Page Page View Model
    /// </summary>
    public class SOWRequisitionEngagementDetailPageViewModel : BaseDetailViewModel
    {
        #region Fields

        /// <summary>
        /// The requisition Engagement Detail.
        /// </summary>
        private CustomizedField _sowRequisitionEngagementDetail;

        /// <summary>
        /// The clientID
        /// </summary>
        private int _clientID;

        /// <summary>
        /// The reqID
        /// </summary>
        private int _reqID;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SOWRequisitionEngagementDetailPageViewModel"/> class
        /// </summary>
        /// <param name="reqId">The req Id.</param>
        public SOWRequisitionEngagementDetailPageViewModel(int reqId)
        {
            try
            {
                // The client ID is captured here, but the request below reads it again from the
                // session.
                this.ClientID = UserSession.CurrentUserInfo.ClientID;
                this.ReqID = reqId;
                // The load starts from the constructor, so the description may arrive after the
                // page is already shown.
                this.GetSowRequisitionEngagementDetail();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Requisition Engagement Text
        /// </summary>
        public CustomizedField SowRequisitionEngagementDetail
        {
            get
            {
                return this._sowRequisitionEngagementDetail;
            }
            set
            {
                this.SetProperty<CustomizedField>(ref this._sowRequisitionEngagementDetail, value);
            }
        }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>
        /// The client identifier.
        /// </value>
        public int ClientID
        {
            get
            {
                return this._clientID;
            }

            set
            {
                this._clientID = value;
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
        /// Gets Requisition Engagement Description
        /// </summary>
        private void GetSowRequisitionEngagementDetail()
        {
            // Errors raised before the callback are logged here; errors inside the callback are
            // handled by its own try block.
            try
            {
                // If view model is busy whilst getting data, do nothing.
                if (this.IsBusy)
                {
                    return;
                }

                // Busy Indicator true
                this.IsBusy = true;

                // This service takes the requisition ID as an int and also needs the client ID.
                SowRequisitionEngagementDetailRequest sowRequisitionEngagementDetailRequest = new SowRequisitionEngagementDetailRequest
                {
                    LoggedonUser = UserSession.LoggedonUser,
                    ReqID = this.ReqID,
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                };

                ServiceCaller.CallHostService<SowRequisitionEngagementDetailRequest, SowRequisitionEngagementDetailResponse>(sowRequisitionEngagementDetailRequest, "GetSOWEngagementDescriptionRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The description stays null until a successful response arrives, and
                            // it is left null on failure.
                            this.SowRequisitionEngagementDetail = response.EngagementDescription;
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
                        // The busy flag is always released, even when the response handling
                        // throws.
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
