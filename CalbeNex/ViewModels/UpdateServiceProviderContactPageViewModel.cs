/*
 * Lets the user pick a different vendor contact for an engagement and save it. The constructor
 * fetches the current contact and the list of choices; the reply fills VendorContactDetails, the
 * assistance message and SelectedContact. NavigateToContactListCommand builds a fresh ListView
 * over that list and opens a selection page whose selection is bound back to SelectedContact,
 * while tapping a row only navigates back. SaveCommand sends the selected contact ID. When the
 * engagement details page is underneath, it returns there and copies the new name and ID into that
 * page's contacts view model. IsBusy guards both service calls.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class UpdateServiceProviderContactPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Set once by the constructor; engagementId is used only for the save request, while
        /// vendorContactId, requisitionTypeId and vendorId are used only for the initial fetch.
        /// </summary>
        int engagementId = 0;
        int requisitionTypeId = 0;
        int vendorId = 0;
        int vendorContactId = 0;
        bool isFooterVisible = false;
        public UpdateServiceProviderContactPageViewModel(int engagementId, int requisitionTypeId, int vendorId, int vendorContactId, bool isFooterVisible)
        {
            try
            {
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("Update_Contact", false);
                this.engagementId = engagementId;
                this.requisitionTypeId = requisitionTypeId;
                this.vendorId = vendorId;
                this.vendorContactId = vendorContactId;
                this.isFooterVisible = isFooterVisible;
                IsFooterButtonsVisible = true;
                GetUpdateContactDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Get the contact details to display in page
        /// </summary>
        private void GetUpdateContactDetails()
        {
            // Skips the fetch when a request is already pending; the callback's finally block
            // clears IsBusy.
            if (IsBusy)
                return;
            IsBusy = true;
            // RequisitionTypeID falls back to the session's selected requisition type when the
            // argument is not positive, and to 0 when the session has none. Example: argument 0
            // with session value "3" gives 3, and argument 5 gives 5 whatever the session holds.
            var request = new EngagementUpdateVendorContactsRequest
            {
                VendorContactID = vendorContactId,
                RequisitionTypeID = requisitionTypeId > 0 ? requisitionTypeId : App.UserSession.SelectedRequisionType != null && !string.IsNullOrEmpty(App.UserSession.SelectedRequisionType.Value) ? Convert.ToInt32(App.UserSession.SelectedRequisionType.Value) : 0,
                VendorID = vendorId,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "GetEngagementUpdateVendorContactsRequest", (EngagementVendorContactsResponse r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // The whole reply is kept so the contact list can later be opened from
                        // VendorContactsList.
                        VendorContactDetails = r;
                        CustomMessage = $"{ CultureUtility.GetResxNameByValue("updateContact_CustomMessage", false)} : {r.AssistanceEmail}";
                        // Updates the existing SelectedContact object in place rather than
                        // assigning a new one, so the property setter and its change notification
                        // are not used here.
                        SelectedContact.ContactID = Convert.ToInt32(r.SelectedValue);
                        // The name is empty when the reply has no list, and null when no listed
                        // contact has the selected ID.
                        SelectedContact.ContactName = r.VendorContactsList != null ? r.VendorContactsList.FirstOrDefault(contact => contact.ContactID == SelectedContact.ContactID)?.ContactName : string.Empty;
                        // The empty state shows when the list is missing or has no entries.
                        IsVisibleNoRecords = ((r.VendorContactsList == null || r.VendorContactsList.Count < 1));
                    }
                    else
                    {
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
        /// Rebuilt by LoadCommonList each time the contact list is opened; before that, the getter
        /// only supplies a blank list.
        /// </summary>
        private ListView _commonListView;
        public ListView CommonListView
        {
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value, "CommonListView"); }
        }

        private EngagementVendorContactsResponse _vendorContactDetails;
        public EngagementVendorContactsResponse VendorContactDetails
        {
            // Returns a new empty response until the fetch assigns the real one.
            get { return _vendorContactDetails ?? (_vendorContactDetails = new EngagementVendorContactsResponse()); }
            set { SetProperty(ref _vendorContactDetails, value, "VendorContactDetails"); }
        }

        private string _customMessage;
        public string CustomMessage
        {
            get { return _customMessage; }
            set { SetProperty(ref _customMessage, value, "CustomMessage"); }
        }

        private ContactLightResponse _selectedContact;

        public ContactLightResponse SelectedContact
        {
            get { return _selectedContact ?? (_selectedContact = new ContactLightResponse()); }
            // Null assignments are ignored, so a list clearing its selection keeps the last chosen
            // contact; clearing is done by HandleClearCommand instead.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedContact, value, "SelectedContact");
                }
            }
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                // Tapping a contact only navigates back; the choice itself reaches SelectedContact
                // through the SelectedItem binding set up in LoadCommonList.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(obj =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set => _selectedItemCommand = value;
        }

        private ICommand _navigateToContactListCommand;
        public ICommand NavigateToContactListCommand
        {
            get
            {
                // CanExecute is false while IsBusy is set, as it is during the initial contact
                // fetch.
                return _navigateToContactListCommand ?? (_navigateToContactListCommand = new Command(obj =>
                {

                    try
                    {
                        LoadCommonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set => _navigateToContactListCommand = value;
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                // The command parameter names the field to clear; only the exact, case-sensitive
                // value "contactname" has an effect.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set => _clearCommand = value;
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new Command(obj =>
                {
                    try
                    {
                        SaveVendorContactData();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set => _saveCommand = value;
        }

        /// <summary>
        /// To save the update vendor contact data
        /// </summary>
        private void SaveVendorContactData()
        {
            // Ignores a save while another request is pending; IsBusy is cleared in the callback's
            // finally block.
            if (IsBusy)
                return;
            IsBusy = true;

            // Sends the selected ContactID; clearing the selection resets that ID.
            var request = new UpdateEngagementVendorContactIDRequest
            {
                EngagementID = engagementId,
                VendorContactID = SelectedContact.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            // The callback is async, so the finally block that clears IsBusy runs only after the
            // awaited navigation back has completed or thrown.
            ServiceCaller.CallHostService(request, "UpdateEngagementVendorContactIDRequest", async (UpdateEngagementVendorContactIDResponse r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        //For Open from Engagement details page
                        var previousPage = AppNavigationService.GetCurrentPage("engagementserviceprovidercontacts").BindingContext;
                        if (previousPage is EngagementDetailsPageViewModel engagementDetailsPageViewModel)
                        {
                            await AppNavigationService.NavigateBack();
                            // After returning, the contacts view model nested in the details
                            // page's content receives the saved name and ID.
                            if (engagementDetailsPageViewModel.DetailContentView.BindingContext is EngagementDetailsPageViewModel detailsPageViewModel)
                            {
                                if (detailsPageViewModel.DetailContentView.Content.BindingContext is EngagementServiceProviderContactsPageViewModel engagementServiceProviderContactsPageViewModel)
                                {
                                    engagementServiceProviderContactsPageViewModel.ContactName = SelectedContact.ContactName;
                                    engagementServiceProviderContactsPageViewModel.VendorContactID = SelectedContact.ContactID;
                                    engagementServiceProviderContactsPageViewModel.ContactID = SelectedContact.ContactID;
                                }
                            }
                        }
                    }
                    else
                    {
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
        /// Method to handle clear command of selction icon
        /// </summary>
        /// <param name="fieldName"></param>
        private void HandleClearCommand(string fieldName)
        {
            // Replaces the selection with an empty contact, so neither the name nor the ID is kept.
            if (fieldName == "contactname")
                this.SelectedContact = new ContactLightResponse { ContactName = string.Empty };
        }

        /// <summary>
        /// Laoding the contact common page to select contact
        /// </summary>
        private void LoadCommonList()
        {
            IsBusy = false;

            // The template factory runs once per cell, so each row gets its own panel from
            // GetOptionsTemplate.
            var itemTemplate = new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();
                viewCell.View = GetOptionsTemplate();

                return viewCell;
            });
            // A new ListView is built each time the list is opened, so the tap behavior below is
            // attached once per list rather than piling up on one list.
            CommonListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = itemTemplate,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single
            };
            CommonListView.Behaviors.Add(new EventToCommandBehavior()
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });
            TitleName = CultureUtility.GetResxNameByValue("Select_Contacts", false);
            // Items come from the last fetched reply; before that reply arrives, this is the list
            // of an empty response.
            CommonListView.ItemsSource = VendorContactDetails.VendorContactsList;
            // The path is resolved against the list's binding context, so a selection is written
            // to SelectedContact when that context is this view model.
            CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedContact");
            AppNavigationService.NavigateTo(new Controls.DynamicSelectionPage(false), this, false);
        }

        /// <summary>
        /// Method to return the control for each contact in the list.
        /// </summary>
        /// <returns></returns>
        private StackLayout GetOptionsTemplate()
        {
            // Styles are read by key from the application resources; the dictionary indexer throws
            // if a key is missing.
            StackLayout panel = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"]
            };

            Label lblName = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };
            // Binds to the row item's ContactName, so each row shows the name of its own contact.
            lblName.SetBinding(Label.TextProperty, "ContactName");
            panel.Children.Add(lblName);

            BoxView boxLine = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"]
            };
            panel.Children.Add(boxLine);
            return panel;
        }
    }
}
