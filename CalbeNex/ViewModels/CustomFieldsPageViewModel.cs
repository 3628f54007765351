/*
 * Edits the user-defined fields of a time entry on their own page and hands them back. The
 * constructor takes the field collection and sets the header and shows the footer buttons. Tapping
 * a field opens a SelectionPage for it on the main thread. Saving asks AppNavigationService for
 * the "TimesheetEntry" page, assigns the collection to that page's TimesheetEntryPageViewModel and
 * goes back.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalbeNex.CoreServices;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
    public class CustomFieldsPageViewModel : BaseViewModel
    {
        public CustomFieldsPageViewModel(ObservableCollection<UserDefinedFields> userDefinedFields)
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Custom_Fields");
            IsFooterButtonsVisible = true;
            TimeDetailCustomFields = userDefinedFields;
        }

        ObservableCollection<UserDefinedFields> _timeDetailCustomFields;
        public ObservableCollection<UserDefinedFields> TimeDetailCustomFields
        {
            get { return _timeDetailCustomFields; }
            set
            {
                SetProperty(ref _timeDetailCustomFields, value);
            }
        }

        ICommand _saveCustomFieldsCommand;
        public ICommand SaveCustomFieldsCommand
        {
            get
            {
                return _saveCustomFieldsCommand ?? (_saveCustomFieldsCommand = new Command(() =>
                {
                    // Precondition: the entry page exists and its BindingContext is a
                    // TimesheetEntryPageViewModel; with any other context the as-cast gives null
                    // and the assignment below throws, since this command has no catch.
                    var timeEntryCustomFieldPage = AppNavigationService.GetCurrentPage("TimesheetEntry");
                    var timeEntryPageVM = timeEntryCustomFieldPage.BindingContext as TimesheetEntryPageViewModel;
                    // Passes back the collection this page worked on, then pops this page.
                    timeEntryPageVM.TimeDetailCustomFields = TimeDetailCustomFields;
                    AppNavigationService.GoBack();
                }));
            }
            set { _saveCustomFieldsCommand = value; }
        }


        ICommand _navigateToCustomFieldCommand;
        public ICommand NavigateToCustomFieldCommand
        {
            get
            {
                return _navigateToCustomFieldCommand ?? (_navigateToCustomFieldCommand = new Command((obj) =>
                {
                    try
                    {
                        // A parameter that is not a UDFClass becomes null and is still passed to
                        // the selection page.
                        UDFClass item = obj as UDFClass;
                        // Navigation is queued to the UI thread; the surrounding catch covers only
                        // the queuing, not the navigation that runs later.
                        Device.BeginInvokeOnMainThread(() =>
                            AppNavigationService.NavigateTo<UDFClass>(new SelectionPage(), item));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => !IsBusy));
            }
            set { _navigateToCustomFieldCommand = value; }
        }


        ICommand _navigateToBackCommand;
        public ICommand NavigateToBackCommand
        {
            get
            {
                return _navigateToBackCommand ?? (_navigateToBackCommand = new Command(() =>
                {
                    try
                    {
                        // Returns without writing the collection into the entry page's view model.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }));
            }
            set { _navigateToBackCommand = value; }
        }
    }
}
