/*
 * Hosts the submittals list for one requisition inside a content page. The constructor builds a
 * ManageSubmittalsListPageViewModel from the tapped requisition and places its resolved view in
 * ManageSubmittalsContentView, which the page binds to. SearchCommand copies the list's agreement
 * caption onto the list's filter view model, then navigates from the list model to that filter
 * page.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Windows.Input;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;
    using Xamarin.Forms;
    using CalbeNex.Utilities;

    public class ManageSubmittalsListContentPageViewModel : BaseListViewModel
    {
        private ManageSubmittalsListPageViewModel _manageSubmittalsListPageVM;
        public ManageSubmittalsListPageViewModel ManageSubmittalsListPageVM
        {
            get { return _manageSubmittalsListPageVM; }
            set { SetProperty(ref _manageSubmittalsListPageVM, value); }
        }

        private ContentView _manageSubmittalsContentView;
        public ContentView ManageSubmittalsContentView
        {
            // Created on first read so the constructor can set Content on it directly.
            get { return _manageSubmittalsContentView ?? (_manageSubmittalsContentView = new ContentView()); }
            set { SetProperty(ref _manageSubmittalsContentView, value); }
        }

        public ManageSubmittalsListContentPageViewModel(ManageSubmissionRequisitionsInfo item)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Submittals");
                // A requisition without a name object passes an empty string for the name.
                ManageSubmittalsListPageVM = new ManageSubmittalsListPageViewModel(item.ReqID, item.ReqName != null ? item.ReqName.FieldValue : "", false, item.RequisitionTypeID);
                ManageSubmittalsContentView.Content = AppNavigationService.GetContentView(ManageSubmittalsListPageVM);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ICommand _searchCommand;
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // The caption is copied before navigating so the filter page shows the
                        // same agreement label as the list.
                        ManageSubmittalsListPageVM.FilterManageSubmittalsListPageVM.AgreementCaption = ManageSubmittalsListPageVM.AgreementCaption;
                        AppNavigationService.NavigateTo(ManageSubmittalsListPageVM, ManageSubmittalsListPageVM.FilterManageSubmittalsListPageVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }
    }
}
