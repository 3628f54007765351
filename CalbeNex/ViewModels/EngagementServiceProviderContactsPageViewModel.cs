/*
 * Shows the service provider contact of an engagement and controls the button that opens the
 * update page. The constructor stores the IDs, reads the user's permission matrix, starts loading
 * the contact details, and sets footer button visibility from the matrix when one exists. On
 * success, the load callback keeps the whole response in ContactDetails and copies its name and
 * IDs into properties. It also derives the page header and the update button's visibility, enabled
 * state and opacity. The update command opens UpdateServiceProviderContactPageViewModel with the
 * vendor IDs taken from ContactDetails.
 */
using System;


using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Response = CalbeNex.Models.ResponseBase;

using Xamarin.Forms;

using System.Windows.Input;

namespace CalbeNex.ViewModels
{
    public class EngagementServiceProviderContactsPageViewModel : BaseDetailViewModel
    {
        #region Fields

        private int engagementId;

        private int clientId;

        private int requisitionTypeId;

        /// <summary>
        /// Starts at full opacity; after loading it becomes 1 or 0.5, depending on
        /// UpdateButtonEnabled.
        /// </summary>
        private double _updateButtonOpacity = 1;

        /// <summary>
        /// Null means no matrix was available. In that case the load callback may set footer
        /// visibility instead.
        /// </summary>
        private CustomPermissionMatrix customPermissionMatrix;

        private int _vendorContactID;

        private int _contactID;

        private string _contactName;

        private ContactDetailResponse _contactDetails;

        private string _pageHeader;

        private bool _updateButtonVisibile;

        private bool _updateButtonEnabled;

        private ICommand _updateServiceProvideContactCommand;

        #endregion

        #region Properties

        /// <summary>
        /// The setter also writes the new value into ContactDetails, but only once details are
        /// loaded and the value differs. ContactID and ContactName follow the same rule.
        /// </summary>
        public int VendorContactID
        {
            get { return _vendorContactID; }
            set
            {
                SetProperty(ref _vendorContactID, value);

                if (ContactDetails != null && value != ContactDetails.VendorContactID)
                {
                    ContactDetails.VendorContactID = value;
                }
            }
        }

        public int ContactID
        {
            get { return _contactID; }
            set
            {
                SetProperty(ref _contactID, value);

                if (ContactDetails != null && value != ContactDetails.ContactID)
                {
                    ContactDetails.ContactID = value;
                }
            }
        }

        public string ContactName
        {
            get { return _contactName; }
            set
            {
                SetProperty(ref _contactName, value);

                if (ContactDetails != null && value != ContactDetails.ContactName)
                {
                    ContactDetails.ContactName = value;
                }
            }
        }
 
        public ContactDetailResponse ContactDetails
        {
            get { return _contactDetails; }
            set { SetProperty(ref _contactDetails, value); }
        }

        public string PageHeader
        {
            get { return _pageHeader; }
            set { SetProperty(ref _pageHeader, value); }
        }

        public bool UpdateButtonVisibile
        {
            get { return _updateButtonVisibile; }
            set { SetProperty(ref _updateButtonVisibile, value); }
        }

        public bool UpdateButtonEnabled
        {
            get { return _updateButtonEnabled; }
            set { SetProperty(ref _updateButtonEnabled, value); }
        }

        public double UpdateButtonOpacity
        {
            get { return _updateButtonOpacity; }
            set { SetProperty(ref _updateButtonOpacity, value); }
        }

        public ICommand UpdateServiceProvideContactCommand
        {
            get
            {
                // The command is created on first read and can run only while IsBusy is false. The
                // footer visibility is passed on to the update page.
                return _updateServiceProvideContactCommand ?? (_updateServiceProvideContactCommand = new Command(
                    obj => 
                    {
                        try
                        {
                            AppNavigationService.NavigateTo(new UpdateServiceProviderContactPageViewModel(engagementId, requisitionTypeId,
                                                                         ContactDetails.VendorID, ContactDetails.VendorContactID,
                                                                         IsFooterContentButtonsVisible));
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    },
                    _ => !IsBusy));
            }
            set { _updateServiceProvideContactCommand = value; }
        }

        #endregion

        #region constructor
        /// <summary>
        /// clientManagerID is stored as clientId and sent as ClientManagerID in the details
        /// request.
        /// </summary>
        public EngagementServiceProviderContactsPageViewModel(int engagementId, 
                                                              int clientManagerID,
                                                              int requisitionTypeId)
        {
            try
            {
                this.engagementId = engagementId;
                customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix;
                clientId = clientManagerID;
                this.requisitionTypeId = requisitionTypeId;

                // The load starts before the matrix check below. The callback touches footer
                // visibility only when the matrix is null, and this constructor only when it is
                // not, so the two never overwrite each other.
                LoadServiceProviderContactDetails();

                if (customPermissionMatrix != null)
                {
                    IsFooterContentButtonsVisible = customPermissionMatrix.EngPermissionMatrix.EngManageServiceProviderContact;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The optional callback receives the response only on success. The constructor passes
        /// none.
        /// </summary>
        private void LoadServiceProviderContactDetails(Action<ContactDetailResponse> callback = null)
        {
            try
            {
                // A load already in progress makes this call a no-op.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                var requestObj = new ServiceProviderContactDetailsRequest()
                {
                    EngagementID = engagementId,
                    ClientManagerID = clientId,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<ServiceProviderContactDetailsRequest, ContactDetailResponse>
                    (requestObj, "GetServiceProviderContactDetailsRequest", r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // ContactDetails is assigned before the three properties, so their
                            // setters compare against the response's own values and write nothing
                            // back.
                            ContactDetails = r;
							ContactName = ContactDetails.ContactName;
							ContactID = ContactDetails.ContactID;
							VendorContactID = ContactDetails.VendorContactID;

                            // The header caption is used only when the header exists and is marked
                            // visible; otherwise it is empty.
                            PageHeader = r != null && r.EngagementContactsHeader != null && r.EngagementContactsHeader.IsVisible
                                         ? r.EngagementContactsHeader.Caption
                                         : string.Empty;
                    
                            UpdateButtonEnabled = !ContactDetails.IsUpdateContactDisable;

                            UpdateButtonVisibile = ContactDetails.IsUpdateContactVisible;

							// For non-Resource users without a permission matrix, the footer
							// follows the update button's visibility.
							if (App.UserSession.CurrentUserInfo.UserTypeID != (int)Common.Enums.UserType.Resource && customPermissionMatrix == null)
							{
								IsFooterContentButtonsVisible = UpdateButtonVisibile;
							}

                            // For example, IsUpdateContactDisable true gives UpdateButtonEnabled
                            // false and an opacity of 0.5.
                            UpdateButtonOpacity = UpdateButtonEnabled ? 1 : 0.5;

							callback?.Invoke(r);
                        }
                        else
                        {
                            DialogService.ShowMessage(r, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is cleared in finally so the update command becomes available
                        // again even if processing throws.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // This outer handler logs exceptions raised while building or sending the request,
                // before any response arrives.
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
