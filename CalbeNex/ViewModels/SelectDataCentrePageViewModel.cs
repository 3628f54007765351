/*
 * Handles the data centre choice: the tapped value sets the app's endpoints, picks the next screen
 * and is stored in the app properties.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Select DataCentre PageView Model
    /// </summary>
    public class SelectDataCentrePageViewModel : BaseLoginViewModel
    {
        #region Private variables and Constants

        private ICommand _selectCommand;

        #endregion Private variables and Constants

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SelectDataCentrePageViewModel()
        {
            
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Select Command
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ??
                    (_selectCommand = new Command<string>(selectedDataCentre =>
                    {
                        SelectDataCentre(selectedDataCentre);
                    },
                _ =>
                {
                    return !IsBusy;
                }));
            }

            set { _selectCommand = value; }
        }

        #endregion Public Properties

        #region Private Methods

        private void SelectDataCentre(string dataCentre)
        {
            try
            {
                // Busy disables the select command while endpoints are set and the next page is
                // shown; the finally block clears it even if a step throws.
                IsBusy = true;
                App.SetEndpointsForEUAndUS(dataCentre);
                // An unset or "true" login-type flag leads to the login-type chooser. Any other
                // value, such as the "false" written once a type is picked, goes straight to the
                // login page.
                if (string.IsNullOrEmpty(App.UserSession.SelectLoginType) || App.UserSession.SelectLoginType == "true") 
                {
                    AppNavigationService.PresentAsMainPage(new SelectLoginTypePageViewModel());
                }
                else
                {
                    AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                }
                // Stores the session's selected data centre rather than the raw argument, and
                // saves without waiting for the write to finish.
                Application.Current.Properties["SelectedDataCenter"] = App.UserSession.SelectedDataCenter;
                Application.Current.SavePropertiesAsync();
            }

            catch (Exception ex) { LoggerService.LogException(ex); }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion Private Methods




    }
}
