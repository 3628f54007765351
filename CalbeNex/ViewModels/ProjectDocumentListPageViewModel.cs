/*
 * Lists the current user's enrollment documents, either the pending ones or all project documents,
 * as chosen by the constructor flag. LoadProjectDocuments sends one
 * GetEnrollmentListByDivisionRequest and replaces ProjectDocumentsList with every returned row. It
 * sets RecordCount to that row count, so after the first successful load further loads stop unless
 * a filter or a reload after signing forces another. Tapping a row opens
 * OtherDocumentDetailsPageViewModel with the same pending flag.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;

    /// <summary>
    /// View model listing the project documents.
    /// </summary>
    public class ProjectDocumentListPageViewModel : BaseListViewModel
    {
        private bool _isFromPendingDocuments;
        private bool _isFromOtherDocuments;

        /// <summary>
        /// Gets or sets IsFromPendingDocuments
        /// </summary>
        public bool IsFromPendingDocuments
        {
            get
            {
                return this._isFromPendingDocuments;
            }

            set
            {
                this.SetProperty(ref this._isFromPendingDocuments, value);
                // Whenever this setter runs, IsFromOtherDocuments is set to the inverse; setting
                // IsFromOtherDocuments directly leaves this flag unchanged.
                this.IsFromOtherDocuments = !value;
            }
        }

        /// <summary>
        /// Gets or sets IsFromOtherDocuments
        /// </summary>
        public bool IsFromOtherDocuments
        {
            get
            {
                return this._isFromOtherDocuments;
            }

            set
            {
                this.SetProperty(ref this._isFromOtherDocuments, value);
            }
        }

        private EnrollmentLight _selectedDocument;
        public EnrollmentLight SelectedDocument
        {
            get
            {
                return this._selectedDocument;
            }
            set
            {
                // Null is ignored, so clearing the selection in the view keeps the last document
                // selected.
                if (value != null)
                {
                    this.SetProperty(ref this._selectedDocument, value);
                }
            }
        }

        private ObservableCollection<EnrollmentLight> _projectdocumentsList;
        public ObservableCollection<EnrollmentLight> ProjectDocumentsList
        {
            get
            {
                // Created on first read, so the Count and Any checks in LoadProjectDocuments never
                // see null; the setter ignores null for the same reason.
                return this._projectdocumentsList ?? (this._projectdocumentsList = new ObservableCollection<EnrollmentLight>());
            }
            set
            {
                if (value != null)
                {
                    this.SetProperty(ref this._projectdocumentsList, value);
                }
            }
        }

        private ObservableCollection<EnrollmentLight> _projecttempDocumentsList;
        public ObservableCollection<EnrollmentLight> TempProjectDocumentsList
        {
            get
            {
                return this._projecttempDocumentsList ?? (this._projecttempDocumentsList = new ObservableCollection<EnrollmentLight>());
            }
            set
            {
                if (value != null)
                {
                    this.SetProperty(ref this._projecttempDocumentsList, value);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the ProjectDocumentListPageViewModel class.
        /// </summary>
        public ProjectDocumentListPageViewModel(bool isFromPendingDocuments = false)
        {
            try
            {
                this.IsFromPendingDocuments = isFromPendingDocuments;
                this.IsVisibleSearchIcon = false;
                // Pending mode uses the pending-documents header; otherwise the project and
                // documents labels are joined with a space.
                this.DetailPageHeader = IsFromPendingDocuments ? CultureUtility.GetResxNameByValue("Pending_Documents") : CultureUtility.GetResxNameByValue("COM_PROJECT") + " " + CultureUtility.GetResxNameByValue("Documents");
                this.LoadProjectDocuments();
                // Threshold hits pass isFromLoadMore so ItemTreshold is not reset to 1; the
                // canExecute delegate and the IsBusy check both block a load while one is running.
                this.ItemTresholdReachedCommand = new Command((obj) =>
                {
                    this.LoadProjectDocuments(true);
                }, (obj) => !this.IsBusy);
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }

        /// <summary>
        /// Command to Load more data when threshold view is shown
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }
        private ICommand _detailPageCommand;
        public ICommand DetailPageCommand
        {
            get
            {
                return this._detailPageCommand ?? (this._detailPageCommand = new Command<EnrollmentLight>(
                    (EnrollmentLight item) =>
                    {
                        try
                        {
                            // The pending flag goes with the row, so the detail page knows which
                            // list it came from.
                            AppNavigationService.NavigateTo(new OtherDocumentDetailsPageViewModel(item,IsFromPendingDocuments), false);
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                    }));
            }

            set
            {
                this._detailPageCommand = value;
            }
        }

        /// <summary>
        /// Method to Load project documents.
        /// </summary>
        /// <param name="isFromLoadMore">Specifies the value to indicate whether it is from loadmore option or not</param>
        public void LoadProjectDocuments(bool isFromLoadMore = false, bool isFromDocusign = false)
        {
            if (this.IsBusy) return;
            IsBusy = true;

            try
            {
                // After a successful load RecordCount equals the rows shown, so a later threshold
                // hit lands here and sets ItemTreshold to -1.
                if (this.ProjectDocumentsList.Any() && this.ProjectDocumentsList.Count >= this.RecordCount && !isFromDocusign)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // The request has no paging fields, so every call returns the full list; each
                // response replaces the rows shown.
                if (this.ProjectDocumentsList.Count <= 0 || this.ProjectDocumentsList.Count < this.RecordCount || this.IsFromFilter || isFromDocusign)
                {
                    if (!isFromLoadMore)
                        this.ItemTreshold = 1;

                    var request = new GetEnrollmentListByDivisionRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = (App.UserSession.CurrentUserInfo.EnrollmentClientID),
                    };

                    if (this.IsFromPendingDocuments)
                    {
                        // IsPendingDocuments is set only in pending mode; otherwise the request
                        // keeps its default value.
                        request.IsPendingDocuments = true;
                    }

                    if (isFromDocusign)
                    {
                        this.TempProjectDocumentsList = new ObservableCollection<EnrollmentLight>();
                    }

                    ServiceCaller.CallHostService(request, "GetEnrollmentListByDivisionRequest",
                        (EnrollmentListByDivisionResponse documentResponse) =>
                        {
                            try
                            {
                                if (documentResponse.ResultSuccess)
                                {
                                    // RecordCount is the length of the returned list, not a server
                                    // total; for example, 12 returned rows give RecordCount 12,
                                    // and 12 rows are shown.
                                    this.RecordCount = documentResponse.EnrollmentList.Count;
                                    this.IsVisibleNoRecords = this.RecordCount == 0;
                                    // An empty result ends incremental loading and keeps the
                                    // previous ProjectDocumentsList, with the no-records flag
                                    // already set from RecordCount 0.
                                    if (documentResponse.EnrollmentList.Count == 0)
                                    {
                                        ItemTreshold = -1;
                                        return;
                                    }

                                    // The response holds the full list, so every row of it is
                                    // shown, including several documents of one project.
                                    this.TempProjectDocumentsList = new ObservableCollection<EnrollmentLight>();
                                    foreach (EnrollmentLight item in documentResponse.EnrollmentList)
                                    {
                                        this.TempProjectDocumentsList.Add(item);
                                    }

                                    this.ProjectDocumentsList = this.TempProjectDocumentsList.ToObservableCollection();
                                }
                                else
                                {
                                    // A failed response shows the service message and leaves the
                                    // list as it was; the finally still clears IsBusy.
                                    DialogService.ShowMessage(documentResponse, string.Empty);
                                }
                            }
                            catch (Exception exception)
                            {
                                LoggerService.LogException(exception, true);
                            }
                            finally
                            {
                                this.IsBusy = false;
                            }
                        });
                }
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }
    }
}
