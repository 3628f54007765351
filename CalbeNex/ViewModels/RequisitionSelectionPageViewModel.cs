/*
 * Shows the requisition types stored in the user session as a selectable list. Once one is chosen,
 * it saves it back to the session and opens the page tied to the key the caller passed in. The
 * constructor fills SelectionList from App.UserSession.RequisitionTypes, so callers such as
 * SelectAgreementPageViewModel store the fetched types before navigating here. NextPageCommand
 * stores the chosen item as SelectedRequisionType, clears the selection and then switches on
 * PageID to pick the next view model.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class RequisitionSelectionPageViewModel : BaseListViewModel
    {
        private string _pageId;
        /// <summary>
        /// This holds one of the lowercase keys matched exactly in NextPageCommand. Any other
        /// value, or null, still stores the chosen type but leaves the user on this page.
        /// </summary>
        public string PageID
        {
            get => _pageId;
            set
            {
                SetProperty(ref _pageId, value);

            }
        }
        public RequisitionSelectionPageViewModel(string pageId)
        {
            try
            {
                PageID = pageId;
                // The title joins two localized strings with one space between them.
                TitleName = $"{CultureUtility.GetResxNameByValue(Resx.ResourceKey.Requisition)} {CultureUtility.GetResxNameByValue(Resx.ResourceKey.Type)}";
                // The list reflects whatever types were last stored in the session.
                SelectionList = App.UserSession.RequisitionTypes.ToObservableCollection();
                // The no-records message shows when the session holds no requisition types.
                IsVisibleNoRecords = !SelectionList.Any();
                
                IsVisibleSearchIcon = false;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        ICommand _nextPageCommand;
        public ICommand NextPageCommand
        {
            get
            {
                return _nextPageCommand ?? (_nextPageCommand = new Command(() =>
                {
                    try
                    {
                        if (SelectedItem != null)
                        {
                            // The type is stored before navigating, so the page opened below can
                            // read it from the session.
                            App.UserSession.SelectedRequisionType = (DropDownItem)SelectedItem;
                            // Clearing the selection means the command does nothing until a new
                            // item is picked.
                            SelectedItem = null;
                            switch (PageID)
                            {
                                // For this key the type is stored but no page is opened.
                                case "filterrequisitiontype":

                                    break;
                                case "saapprovallist":

                                    AppNavigationService.NavigateTo(new ApproveSARequisitionListPageViewModel());

                                    break;

                                case "submissionsapproval":

                                    AppNavigationService.NavigateTo(new ManageSubmissionPageViewModel(false));

                                    break;
                                case "viewopenrequisition":

                                    AppNavigationService.NavigateTo(new ViewOpenRequisitionPageViewModel(false));

                                    break;

                                case "approveserviceinvoices":

                                    AppNavigationService.NavigateTo(new ApproveServiceInoivceListPageViewModel());

                                    break;
                                case "sowapprovallist":

                                    AppNavigationService.NavigateTo(new ApproveSOWRequisitionListPageViewModel());

                                    break;
                                case "viewengagement":
                                    // For "viewengagement" the list depends on user type: client
                                    // users get ManageEngagementListPageViewModel and all other
                                    // user types get the supplier list. Both receive the arguments
                                    // false, 0, 0, false.
                                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.ClientUserType)
                                        AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false, 0, 0, false));
                                    else
                                        AppNavigationService.NavigateTo(new SupplierManageEngagementListPageViewModel(false, 0, 0, false));

                                    break;
                                case "engagementdocuments":

                                       // This opens the same client list as "viewengagement", but
                                       // with true as the last argument.
                                       AppNavigationService.NavigateTo(new ManageEngagementListPageViewModel(false, 0, 0, true));
                                    
                                    break;
                                case "approveengagement":

                                    AppNavigationService.NavigateTo(new ApproveEngagementListPageViewModel());

                                    break;

                                default:

                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here, including a failed cast of SelectedItem to
                        // DropDownItem, are logged and the user stays on this page.
                        LoggerService.LogException(ex);
                    }
                }));
            }
        }
    }
}
