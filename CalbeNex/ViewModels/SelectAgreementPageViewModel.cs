/*
 * Lets the user pick an agreement (a VendorDetails record) and routes to the next step based on
 * flags the caller sets. Those steps are open requisitions, SOW requisitions, the supplier
 * engagement list, required documents, or the resource, project and end-date/expense chain. The
 * constructor loads agreements for an object type. LoadAgreement fills AgreementList, builds
 * SelectionList and auto-selects a lone agreement. NextPageCommand maps the choice back to a
 * VendorDetails, stores it in App.UserSession.VendorContatcs and follows the first matching flag.
 * The default path runs LoadResourceList, then NavigateResourceList, then DispalyProjectList; each
 * step skips the next selection page when one item comes back. All of them share IsBusy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SelectAgreementPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// These routing flags are set by the caller after construction. NextPageCommand tests them
        /// in declaration order, so isFromManagesubmission wins when several are true.
        /// </summary>
        public bool isFromManagesubmission { get; set; }
        public bool isFromSOWList { get; set; }
        /// <summary>
        /// Set only by the constructor that takes an object type. RequiredDocuments sends the user
        /// to the documents list; other values fall through to LoadResourceList.
        /// </summary>
        Common.Enums.ObjectType _objectType { get; set; }
        public bool isFromSupplierEngagmentList { get; set; }
        /// <summary>
        /// This picks the expense or the timesheet permission check in LoadResourceList, and it is
        /// passed on to the resource and project view models.
        /// </summary>
        public bool isfromExpense = false;

        #region Properties

        private ObservableCollection<VendorDetails> _agreementList;
        public ObservableCollection<VendorDetails> AgreementList
        {
            // Created on first read, so LoadAgreement can call Any and Add on it without a null
            // check.
            get => _agreementList ?? (_agreementList = new ObservableCollection<VendorDetails>());
            set
            {
                SetProperty(ref _agreementList, value);

            }
        }

        private VendorDetails _selectedAgreement;
        public VendorDetails SelectedAgreement
        {
            get => _selectedAgreement;
            set
            {
                SetProperty(ref _selectedAgreement, value);
            }
        }
        #endregion

        /// <summary>
        /// Nothing is loaded here, so AgreementList stays empty and _objectType keeps its default
        /// until LoadAgreement is called.
        /// </summary>
        public SelectAgreementPageViewModel()
        {

        }

        public SelectAgreementPageViewModel(Common.Enums.ObjectType objectType, bool isFromExpensevTemp = false)
        {
            try
            {
                _objectType = objectType;
                isfromExpense = isFromExpensevTemp;
                // The load runs with no callback; a lone agreement is selected but no navigation
                // follows.
                LoadAgreement(objectType, null);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Commands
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
                            // SelectedItem's Value is the VendorID as a string, set in
                            // LoadAgreement, so "7" finds VendorID 7. If several agreements share
                            // that VendorID, the first one wins.
                            SelectedAgreement = AgreementList.FirstOrDefault(x => x.VendorID == Convert.ToInt32(((DropDownItem)SelectedItem).Value));

                            // This is null when no agreement matches. Pages opened next read the
                            // chosen agreement from the session.
                            App.UserSession.VendorContatcs = SelectedAgreement != null ? SelectedAgreement : null;
                            if (isFromManagesubmission)
                            {
                                ViewOpenRequistion();
                            }
                            else if (isFromSOWList)
                            {
                                AppNavigationService.NavigateTo(new SowRequisitionsListPageViewModel(false));
                            }
                            else if (isFromSupplierEngagmentList)
                            {
                                NavigateToSupplierEngagementListPage();
                            }
                            else if (_objectType == Common.Enums.ObjectType.RequiredDocuments)
                            {
                                // The argument 1 is passed as it stands to
                                // DocumentsListPageViewModel.
                                AppNavigationService.NavigateTo(new DocumentsListPageViewModel(1));
                            }
                            else
                            {
                                // On the default path, navigation continues only after the
                                // permission check in LoadResourceList passes.
                                LoadResourceList();
                            }

                            // Clearing the selection means the command does nothing until a new
                            // item is picked.
                            SelectedItem = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _nextPageCommand = value; }
        }
        #endregion



        /// <summary>
        /// The callback runs only on success with at least one agreement. It gets the agreement
        /// when exactly one exists, and null when there are more. IsBusy is cleared in the
        /// response's finally block.
        /// </summary>
        public void LoadAgreement(Common.Enums.ObjectType objectType, Action<VendorDetails, bool> callback)
        {
            IsBusy = true;
            // The request carries the current user's ContactID and the object type's integer
            // value.
            var request = new VendorContactsByContactIDRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                ObjectID = (int)objectType,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<VendorContactsByContactIDRequest, VendorContactsByContactIDResponse>(request, HostServices.GET_VENDORCONTACTS_BY_CONTACTID_REQUEST, response =>
             {
                 try
                 {
                     if (response.ResultSuccess)
                     {
                         //Remove duplicate Agreement
                         foreach (var item in response.VendorContacts)
                         {
                             // An item is added unless both its ClientID and its VendorID already
                             // appear in the list, even on different entries. For example, with
                             // (C1,V1) held, (C1,V2) is added and (C1,V1) is skipped.
                             if (!AgreementList.Any(p => p.ClientID == item.ClientID)
                             || !AgreementList.Any(p => p.VendorID == item.VendorID))
                             {
                                 AgreementList.Add(item);

                             }
                         }
                         // Value carries the VendorID as a string for NextPageCommand, and
                         // BubbleCount shows each agreement's Counts.
                         SelectionList = AgreementList.Select(x => new DropDownItem { Name = x.VendorName, Value = Convert.ToString(x.VendorID), BubbleCount = x.Counts }).ToObservableCollection();
                         //Only one agreement available: select it.
                         if (AgreementList.Count == 1)
                         {
                             // Both the agreement and its drop-down item are selected, so
                             // NextPageCommand can run without the user picking anything.
                             SelectedAgreement = AgreementList.FirstOrDefault();
                             SelectedItem = SelectionList.FirstOrDefault();
                             callback?.Invoke(SelectedAgreement, response.ResultSuccess);
                         }
                         else if (AgreementList.Count == 0)
                         {
                             // With no agreements only a dialog is shown; the callback is not run.
                             DialogService.InfoDailog(CultureUtility.GetResxNameByValue(Resx.ResourceKey.one_agreement_required), "");
                         }
                         else
                         {
                             callback?.Invoke(null, response.ResultSuccess);

                         }

                     }
                     else
                     {
                         // On a failed reply the service message is shown and the callback is not
                         // run.
                         DialogService.ShowMessage(response);
                     }
                 }
                 catch (Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
                 finally
                 {
                     IsBusy = false;
                 }
             });
        }

        /// <summary>
        /// This reads SelectedAgreement.VendorID, so an agreement must be selected first. IsBusy
        /// stays set when navigation continues, and is cleared on each branch that stops.
        /// </summary>
        public void LoadResourceList()
        {
            IsBusy = true;
            var request = new AgreementLevelPermissionsRequest()
            {
                VendorID = SelectedAgreement.VendorID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<AgreementLevelPermissionsRequest, AgreementLevelPermissionsResponse>(request, HostServices.GET_AGREEMENT_LEVEL_PERMISSIONS_REQUEST, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // The whole permissions reply is stored app-wide before either permission
                        // is checked.
                        App.ApplicationDataViewModel = response;
                        if (isfromExpense)
                        {
                            // The expense flow needs AllowToAddExpense, and the timesheet flow
                            // needs AllowToAddTimesheet.
                            if (response.AllowToAddExpense)
                            {
                                // IsBusy is left set here; NavigateResourceList manages it from
                                // this point.
                                NavigateResourceList();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(Resx.ResourceKey.agreement_is_not_allowed_to_add_expense));
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            if (response.AllowToAddTimesheet)
                            {
                                NavigateResourceList();
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue(Resx.ResourceKey.Agreement_not_allowed_Add_Timesheet));
                                IsBusy = false;
                            }
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                        IsBusy = false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Returns at once if another request is in flight. Otherwise it fetches requisition types
        /// for the selected agreement's client, and either lets the user pick one or goes straight
        /// to the open requisitions list.
        /// </summary>
        private void ViewOpenRequistion()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // The agreement's client is written into the session user info, which later requests
            // read; ProjectSelectionPageViewModel uses it for the division id.
            App.UserSession.CurrentUserInfo.ClientID = SelectedAgreement.ClientID;
            var request = new RequisitionSelectionRequest()
            {
                ClientID = SelectedAgreement.ClientID,
                ReqTypeId = "1",
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // This uses the same service as NavigateToSupplierEngagementListPage, which sends
            // ReqTypeId "2" instead of "1".
            ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(request, HostServices.GET_REQUISITION_TYPES_REQUEST, r =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        App.UserSession.RequisitionTypes = r.reqTypes;
                        // With more than one type the user chooses. With one the type is stored,
                        // and with none null is stored; in both cases the list opens directly.
                        if (r.reqTypes.Count > 1)
                        {

                            AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel("viewopenrequisition") { IsVisibleGoBackIcon = true }, new TelnotraSelectionWithHeaderPageViewModel());
                            IsBusy = false;
                        }
                        else
                        {
                            App.UserSession.SelectedRequisionType = r.reqTypes.Count > 0 ? r.reqTypes[0] : null;
                            App.UserSession.VendorContatcs = SelectedAgreement;
                            AppNavigationService.NavigateTo(new ViewOpenRequisitionPageViewModel(false));
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // IsBusy is cleared on every path, including after the failure dialog.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// This loads resources for the selected agreement before any page is shown, so the
        /// resource page opens only when needed.
        /// </summary>
        private void NavigateResourceList()
        {
            IsBusy = true;
            try
            {
                var resourceVM = new SelectResourceNamePageViewModel(isfromExpense, true);
                resourceVM.VendorID = SelectedAgreement.VendorID;
                // A resource handed back skips the resource page and goes to the project step. A
                // null resource opens the resource page, reusing this already loaded view model.
                // Nothing happens when the load reports failure.
                resourceVM.LoadResources((resource, isSucess) =>
                {
                    if (isSucess)
                    {
                        IsBusy = true;
                        try
                        {
                            if (resource != null)
                            {
                                // If a DivisionSelectionPageViewModel is registered under this
                                // key, it handles the project step; otherwise this class's
                                // DispalyProjectList does.
                                var divisionVM = AppNavigationService.GetPageViewModel("wfqselectionwithheaderpage") as DivisionSelectionPageViewModel;
                                if (divisionVM != null)
                                    divisionVM.DispalyTimesheetProjectList(resource, true);
                                else
                                    DispalyProjectList(resource, true);
                            }
                            else
                            {
                                AppNavigationService.NavigateTo(resourceVM, new TelnotraSelectionWithHeaderPageViewModel());
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The ProjectSelectionPageViewModel constructor already starts one load, and LoadProjects
        /// is called again here with a local callback. When a single project comes back, the
        /// project page is skipped. Otherwise the project page opens.
        /// </summary>
        public void DispalyProjectList(Resource resource = null, bool isCurrentPage = true)
        {
            try
            {
                IsBusy = true;
                var projVM = new ProjectSelectionPageViewModel(resource, isfromExpense);
                projVM.LoadProjects(dispalyEndDatePage);
                // This local function is declared after its use, which C# allows, and it captures
                // resource from the enclosing call.
                void dispalyEndDatePage(Project project, bool isSucess)
                {
                    // When the load fails, the callback does nothing and no page opens.
                    if (isSucess)
                    {
                        IsBusy = true;
                        try
                        {
                            if (project != null)
                            {
                                if (isfromExpense)
                                {
                                    // The expense path reads resource's IDs, so a non-null
                                    // resource is needed whenever a project comes back.
                                    var expenseReport = new ExpenseReport
                                    {
                                        ResourceID = resource.ResourceID,
                                        ProjID = project.ProjectID,
                                        VendorID = resource.VendorID
                                    };
                                    AppNavigationService.NavigateTo(new ExpenseDetailPageViewModel(expenseReport));
                                }
                                else
                                    AppNavigationService.NavigateTo(new EndDateSelectionViewModel(resource, project)
                                    {
                                        Title = CultureUtility.GetResxNameByValue(Resx.ResourceKey.Select_End_Date),
                                        IsVisibleGoBackIcon = true,
                                        IsVisibleSearchIcon = false,
                                    }, new TelnotraSelectionWithHeaderPageViewModel());
                            }
                            else
                            {
                                // A fresh ProjectSelectionPageViewModel is built instead of
                                // reusing projVM, and its constructor starts its own load.
                                AppNavigationService.NavigateTo(new ProjectSelectionPageViewModel(resource, isfromExpense)
                                {
                                    Title = CultureUtility.GetResxNameByValue(Resx.ResourceKey.Select_Project),
                                    IsVisibleGoBackIcon = true,
                                    IsVisibleSearchIcon = false,
                                }, new TelnotraSelectionWithHeaderPageViewModel());
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        /// <summary>
        /// Follows the same steps as ViewOpenRequistion, but sends ReqTypeId "2", uses the
        /// "viewengagement" key and ends at the supplier engagement list.
        /// </summary>
        private void NavigateToSupplierEngagementListPage()
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                // As in ViewOpenRequistion, the agreement's client becomes the session user's
                // ClientID before the request.
                App.UserSession.CurrentUserInfo.ClientID = SelectedAgreement.ClientID;
                var request = new RequisitionSelectionRequest()
                {
                    ClientID = SelectedAgreement.ClientID,
                    ReqTypeId = "2",
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<RequisitionSelectionRequest, RequisitionSelectionResponse>(request, HostServices.GET_REQUISITION_TYPES_REQUEST, r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            App.UserSession.RequisitionTypes = r.reqTypes;
                            // With more than one type the user chooses. With one the type is
                            // stored, and with none null is stored; in both cases the supplier
                            // list opens directly.
                            if (r.reqTypes.Count > 1)
                            {
                                AppNavigationService.NavigateTo(new RequisitionSelectionPageViewModel("viewengagement") { IsVisibleGoBackIcon = true }, new TelnotraSelectionWithHeaderPageViewModel());
                                IsBusy = false;
                            }
                            else
                            {
                                App.UserSession.SelectedRequisionType = r.reqTypes.Count > 0 ? r.reqTypes[0] : null;
                                App.UserSession.VendorContatcs = SelectedAgreement;
                                AppNavigationService.NavigateTo(new SupplierManageEngagementListPageViewModel(false, 0, 0, false));
                                IsBusy = false;

                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // IsBusy is cleared on every path of the reply, including after the
                        // failure dialog.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Errors raised before the request is sent are logged here, and IsBusy may stay
                // set.
                LoggerService.LogException(ex);
            }
        }
    }
}
