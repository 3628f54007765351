/*
 * Shows the support contact screen. The constructor sets the header and starts one host-service
 * call, and that call's callback fills four bound strings. A command turns a tapped entry into a
 * mail or phone link. IsBusy ties the two together: it is set before the request and cleared in
 * the callback's finally, and while it is set the command's can-execute returns false. Exceptions
 * in the constructor, the callback and the command are logged, not rethrown.
 */
using System;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model for the contact screen; it loads the support centre's details once when the page
    /// is built.
    /// </summary>
    public class ContactPageViewModel : BaseDetailViewModel
    {
        private string _serviceCenter;
        private string _email;
        private string _phone; 
        private string _fax;
        private ICommand _navigateToContactCommand;

        public string ServiceCenter
        {
            get => _serviceCenter;
            set => SetProperty(ref _serviceCenter, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        public string Fax
        {
            get => _fax;
            set => SetProperty(ref _fax, value);
        }

        public ICommand NavigateToContactCommand
        {
            get
            {
                // The command is built on first read and reused until the setter replaces it. The
                // can-execute check is read only when the command is re-queried, so the button
                // does not follow IsBusy on its own.
                return _navigateToContactCommand ??= new Command<string>(
                  (string selectedType) =>
                  {
                      try
                      {
                          // "1" opens the mail app and "2" opens the phone app; any other value
                          // does nothing. OpenAsync is not awaited, so a failure inside it never
                          // reaches this catch.
                          if (selectedType == "1")
                          {
                                // A null Email gives a bare "mailto:" link.
                                Launcher.OpenAsync(new Uri($"mailto:{Email}"));
                          }
                          if (selectedType == "2")
                          {
                              // The Uri constructor throws on text it cannot parse as a URI, and
                              // the catch below logs that.
                              Launcher.OpenAsync(new Uri($"tel:{Phone}"));
                          }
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
                _navigateToContactCommand = value;
            }
        }

        public ContactPageViewModel()
        {
            try
            {
                // The header is set before loading starts, so it still shows if the load throws.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Contact_Us");
                IsVisibleHamburgerIcon = true;
                GetUserContactData();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Loads email, phone, service centre and fax for the current client; IsBusy blocks the
        /// contact command until the callback clears it.
        /// </summary>
        private void GetUserContactData()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // A null CurrentUserInfo throws here after IsBusy is already true; the constructor's
            // catch logs it, and IsBusy stays set.
            var request = new ContactUsRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ContactUsRequest, ContactUsResponse>(
                  request,
                  "GetContactUsRequest",
                  (r) =>
                  {
                      try
                      {
                          if (r.ResultSuccess)
                          {
                              // On success all four values are replaced as sent, nulls included.
                              // On failure they keep their earlier values and only the message is
                              // shown.
                              Email = r.Email;
                              Phone = r.Phone;
                              ServiceCenter = r.ServiceCenter;
                              Fax = r.Fax;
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
                          // The finally clears IsBusy after success, a failed result or an
                          // exception, which lets the contact command run again.
                          IsBusy = false;
                      }
                  });
        }
    }
}
