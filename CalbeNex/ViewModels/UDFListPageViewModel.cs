using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using MetaData = CalbeNex.Controls.UDFClass;
namespace CalbeNex.ViewModels
{
    /// <summary>
    /// UserDefined page viewmodel contain property to display data on UserDefined fields This view model is especially for View profile UserDefined fields.
    /// </summary>

    public class UDFListPageViewModel : BaseListViewModel
    {
        #region local variables
        private bool _isUdfListVisible;
        private bool _isUdfEditVisible;
        private ObservableCollection<UserDefinedFields> _customFields;
        private ICommand _navigateToCustomFieldCommand;
        private ICommand _navigateToBackCommand;
        /// <summary>
        /// Holds command to save custom fields
        /// </summary>
        private ICommand _saveCustomFieldsCommand;
        #endregion

        #region Properties
        /// <summary>
        /// controls the (non edit mode )visibility of userdefined field list 
        /// </summary>
        public bool IsUdfListVisible
        {
            get => _isUdfListVisible;
            set => SetProperty(ref _isUdfListVisible, value);
        }

        /// <summary>
        /// Control the visibilty of UDF list in edit mode
        /// </summary>
        public bool IsUdfEditVisible
        {
            get => _isUdfEditVisible;
            set => SetProperty(ref _isUdfEditVisible, value);
        }

        /// <summary>
        /// list of UserDefined fields
        /// </summary>
        public ObservableCollection<UserDefinedFields> CustomFields
        {
            get => _customFields;
            set => SetProperty(ref _customFields, value);
        }

        /// <summary>
        /// Holds ICommand for Navigate to custom fields 
        /// </summary>
        public System.Windows.Input.ICommand NavigateToCustomFieldCommand
        {
            // The command is disabled while the view model is busy.
            get => _navigateToCustomFieldCommand ?? (_navigateToCustomFieldCommand = new Command((
                    (obj) =>
                    {
                        // Navigate to selection Popup for each UDF with list of values
                        try
                        {
                            // A non-UDFClass parameter yields null data, which is still passed to
                            // the navigation.
                            UDFClass data = (obj as UDFClass);
                            // Navigation is posted to the main thread because page changes must
                            // happen on the UI thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                AppNavigationService.NavigateTo<UDFClass>(new SelectionPage(), data, false);
                            });
                        }
                        catch (Exception iex)
                        {
                            LoggerService.LogException(iex);
                        }

                    }),
                    _ => (!IsBusy))
                    );
            set => _navigateToCustomFieldCommand = value;
        }

        /// <summary>
        /// Navigataion command for back to userprofie 
        /// </summary>
        public System.Windows.Input.ICommand NavigateToBackCommand
        {
            // Goes back one page; navigation errors are logged instead of reaching the UI.
            get => _navigateToBackCommand ?? (_navigateToBackCommand = new Command(
                    () =>
                    {
                        try
                        {
                            AppNavigationService.GoBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }

                    }));
            set => _navigateToBackCommand = value;
        }

        #region SaveCustomFieldsCommand
        /// <summary>
        /// Holds ICommand for Save for custom fields
        /// </summary>
        public System.Windows.Input.ICommand SaveCustomFieldsCommand
        {
            // Executing this command does nothing.
            get => _saveCustomFieldsCommand ?? (_saveCustomFieldsCommand = new Command(() =>
            {
            }));

            set => _saveCustomFieldsCommand = value;
        }
        #endregion

        #endregion
        #region Constructor

        /// <summary>
        /// default coonstructur 
        /// </summary>
        public UDFListPageViewModel()
        {
            // Loads the header page name for custom fields
            DetailPageHeader = CultureUtility.GetResxNameByValue("Custom_Fields");
            // Footer buttons are hidden because this list is for viewing custom fields.
            IsFooterButtonsVisible = false;
        }

        #endregion
    }
}
