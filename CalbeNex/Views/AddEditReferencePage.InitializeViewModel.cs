/*
 * Builds the employee-references view model from services obtained through the core-service and
 * utility factories plus the given employee, and sets it as the page's binding context so page
 * bindings resolve against it.
 */
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;

using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// Employee reference page.
    /// </summary>
    public partial class AddEditReferencePage : ContentPage
    {
        #region Fields

        private EmployeeReferencesViewModel viewModel;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <returns>The viewmodel object.</returns>
        private EmployeeReferencesViewModel InitializeViewModel(EmployeeInfo employeeInfo)
        {
            // This local shadows the field of the same name, so the field is not assigned here.
            EmployeeReferencesViewModel viewModel = new EmployeeReferencesViewModel(
                CoreServiceFactory.GetInstance().GetEmployeeReferencesService(),
                UtilityFactory.GetInstance().GetLogService(),
                employeeInfo);

            // Each call replaces any earlier binding context with this new instance.
            BindingContext = viewModel;

            return viewModel;
        }

        #endregion
    }
}
