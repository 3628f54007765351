/*
 * Shows a paged list of documents to sign for one dashlet tab and routes each row's actions.
 * LoadDocusignList asks the host service for pages of ten rows. It adjusts each SOWDocumentModel
 * for the tab and the user type, adds it to TempDocumentsList, and then reassigns SOWDocuments
 * from that list. Row commands open the signing flow, download the attachment, open a detail page
 * chosen by the tab, or build a popup in ConfirmPopConentview. ViewMoreOptionCommand stores the
 * tapped row in selectedSowDocument, which ViewDetailCommand and AssigneToSomeOneCommand read
 * later, so those act on the last row opened in that popup.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CalbeNex.Common.Enums;
    using CalbeNex.Controls;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;

    public class DocusignListPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Chooses the DocumentTab sent to the service and how rows are read: tab 3 uses ReqID and
        /// ReqName, other tabs use EngagementID and EngagementName, and tab 5 also shows the origin
        /// and opens engagement details.
        /// </summary>
        private int _documentTab;
        /// <summary>
        /// Row captured by ViewMoreOptionCommand for the popup's follow-up commands; it is separate
        /// from the bindable SelectedSOWDocuments.
        /// </summary>
        private SOWDocumentModel selectedSowDocument;

        /// <summary>
        /// The first page is requested before ItemTresholdReachedCommand is created, so if that
        /// load throws here the exception is only logged and the command stays unassigned.
        /// </summary>
        public DocusignListPageViewModel(int documentTab)
        {
            try
            {
                this._documentTab = documentTab;
                this.IsVisibleSearch = false;
                this.IsVisibleSearchIcon = false;
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_DOCUMENTS_TOSIGN");
                this.TempDocumentsList = new ObservableCollection<SOWDocumentModel>();
                this.LoadDocusignList();
                // Threshold hits pass isFromLoadMore so the current ItemTreshold is kept; both the
                // canExecute delegate and the IsBusy check inside LoadDocusignList stop a second
                // request while one is running.
                this.ItemTresholdReachedCommand = new Command((obj) =>
                {
                    this.LoadDocusignList(true);
                }, (obj) => !this.IsBusy);
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }

        /// <summary>
        /// Accumulates every row received across pages; SOWDocuments is reassigned from it after
        /// each successful response, so the two hold the same rows once a page lands.
        /// </summary>
        private ObservableCollection<SOWDocumentModel> TempDocumentsList;
        private ObservableCollection<SOWDocumentModel> _sOWDocuments;

        /// <summary>
        /// Gets an collection of documents detail.
        /// </summary>
        public ObservableCollection<SOWDocumentModel> SOWDocuments
        {
            get
            {
                // Created on first read, so bindings and the Count checks in LoadDocusignList
                // never see null.
                return this._sOWDocuments ?? (this._sOWDocuments = new ObservableCollection<SOWDocumentModel>());
            }

            set
            {
                this.SetProperty(ref this._sOWDocuments, value);
            }
        }

        /// <summary>
        /// The selected SOW Documents
        /// </summary>
        private SOWDocumentModel _selectedSOWDocuments;

        /// <summary>
        /// Gets or sets the selected SOW Documents
        /// </summary>
        public SOWDocumentModel SelectedSOWDocuments
        {
            get
            {
                return this._selectedSOWDocuments;
            }

            set
            {
                this.SetProperty(ref this._selectedSOWDocuments, value);
            }
        }

        /// <summary>
        /// The confirm popup content
        /// </summary>
        private ContentView _confirmPopConentview;

        /// <summary>
        /// Confirm popup content view
        /// </summary>
        public ContentView ConfirmPopConentview
        {
            get
            {
                return this._confirmPopConentview;
            }

            set
            {
                // Null is ignored, so a later null assignment keeps the previous content; the
                // popup is actually hidden through IsConfirmPopupVisible.
                if (value != null)
                {
                    this.SetProperty(ref this._confirmPopConentview, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command to call the service while the item threshold is reached.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        private ICommand _signCommand { get; set; }
        public ICommand SignCommand
        {
            get
            {
                // Starts the signing flow only for rows with EnableDocuSignLink set; for
                // non-vendor users LoadDocusignList forces that flag to true, so every loaded row
                // passes the check for them.
                return this._signCommand ?? (this._signCommand = new Command<SOWDocumentModel>(
                    (SOWDocumentModel selectedDocument) =>
                    {
                        try
                        {
                            if (selectedDocument != null && selectedDocument.EnableDocuSignLink)
                                DocusignDownloadMethod(selectedDocument);
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                    }));
            }

            set
            {
                this._signCommand = value;
            }
        }

        /// <summary>
        /// Command to navigate the Detail page
        /// </summary>
        private ICommand _detailPageCommand { get; set; }
        public ICommand DetailPageCommand
        {
            get
            {
                return this._detailPageCommand ?? (this._detailPageCommand = new Command<SOWDocumentModel>(
                    (SOWDocumentModel selectedDocument) =>
                    {
                        try
                        {
                            // Taps are dropped while a load, download or another navigation has
                            // IsBusy set.
                            if (IsBusy) return;

                            IsBusy = true;

                            // Tab 5 opens engagement details and tab 3 opens requisition details;
                            // any other tab value does nothing, and for tabs 3 and 5 a null row
                            // throws and is caught and logged below.
                            if (this._documentTab == 5)
                                AppNavigationService.NavigateTo(new EngagementDetailsPageViewModel(selectedDocument.EngagementID, string.Empty, string.Empty, selectedDocument.ClientID, false, selectedDocument.ReqTypeID, false), false);
                            else if (this._documentTab == 3)
                                AppNavigationService.NavigateTo(new SowRequisitionViewDetailPageViewModel(new SOWRequisitionList() { ReqID = selectedDocument.ReqID, ReqTypeID = selectedDocument.ReqTypeID }, false), false);
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }));
            }

            set
            {
                this._detailPageCommand = value;
            }
        }

        /// <summary>
        /// Command to download the File
        /// </summary>
        private ICommand _downloadFileCommand { get; set; }
        public ICommand DownloadFileCommand
        {
            get
            {
                return this._downloadFileCommand ?? (this._downloadFileCommand = new Command<SOWDocumentModel>(
                    (SOWDocumentModel selectedDocument) =>
                    {
                        try
                        {
                            // Only rows with EnableDownloadLink start a download; the others are
                            // shown at 0.6 opacity by LoadDocusignList.
                            if (selectedDocument != null && selectedDocument.EnableDownloadLink)
                                HandleAttchment(selectedDocument);
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                    }));
            }

            set
            {
                this._downloadFileCommand = value;
            }
        }

        /// <summary>
        /// The pending signature icon popup
        /// </summary>
        private ICommand _pendingSignatureIconClickedCommand;

        /// <summary>
        /// Gets the clicked command view pending signature icon pop
        /// </summary>
        public ICommand PendingSignatureIconClickedCommand
        {
            get
            {
                return this._pendingSignatureIconClickedCommand ?? (this._pendingSignatureIconClickedCommand = new Command(() =>
                {
                    try
                    {

                        // Each tap builds a new ContentView with a resource-text dialog whose
                        // close button runs CloseButtonCommand, which hides the popup.
                        this.ConfirmPopConentview = new ContentView();
                        this.ConfirmPopConentview.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE"), CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT"), CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), false, App.IsUSerLoggedIn, false)
                        {
                            CloseButtonCommand = this.CloseButtonCommand
                        };

                        IsConfirmPopupVisible = true;
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._pendingSignatureIconClickedCommand = value;
            }
        }

        /// <summary>
        /// The assign user tool tip clicked
        /// </summary>
        private ICommand _assignUserToolTipClickedCommand;

        /// <summary>
        /// Gets the clicked command view dependency users
        /// </summary>
        public ICommand AssignUserToolTipClickedCommand
        {
            get
            {
                return this._assignUserToolTipClickedCommand ?? (this._assignUserToolTipClickedCommand = new Command<SOWDocumentModel>((SOWDocumentModel selectedDOcument) =>
                {
                    try
                    {
                        // The container is replaced even when the row does not qualify, but the
                        // popup is shown only inside the condition below.
                        this.ConfirmPopConentview = new ContentView();
                        if (selectedDOcument != null && selectedDOcument.DocuSignAssignToSomeoneElse && selectedDOcument.NonVMSUserList != null)
                        {
                            ContentView contentView = new ContentView();
                            // Each user adds an Auto row for its label and a 1-unit row for a
                            // divider. With two users, rows 0 to 3 hold label, divider, label,
                            // divider. With one user no divider is added and row 1 stays empty.
                            Grid stackLayout = new Grid()
                            {
                                RowSpacing = 0
                            };

                            stackLayout.Padding = 0;
                            int index = 0;
                            foreach (DocuSignEnvelopeStatusTrackHost statusTrackHost in selectedDOcument.NonVMSUserList)
                            {
                                stackLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                stackLayout.RowDefinitions.Add(new RowDefinition() { Height = 1 });
                                // Label text is UserName, a space, InitialName, then the email and
                                // the creation date as dd-MMM-yyyy, each set off by " | ".
                                string userDetail = statusTrackHost.UserName + " " + statusTrackHost.InitialName + " | " + statusTrackHost.ToEmail + " | " + statusTrackHost.CreatedDate.ToString("dd-MMM-yyyy");

                                Label label = new Label()
                                {
                                    Text = userDetail,
                                    Margin = new Thickness(0, 10, 0, 10),
                                    Style = (Style)Application.Current.Resources["modalPanelText"]
                                };

                                Grid.SetRow(label, index);
                                stackLayout.Children.Add(label);
                                index++;

                                if(selectedDOcument.NonVMSUserList.Count > 1)
                                {
                                    BoxView boxView = new BoxView()
                                    {
                                        HeightRequest = 1,
                                        Margin = new Thickness(-15, 0),
                                        BackgroundColor = Color.FromHex("#cccccc")
                                    };

                                    Grid.SetRow(boxView, index);
                                    stackLayout.Children.Add(boxView);
                                    index++;
                                }

                            }

                            contentView.Content = stackLayout;
                            // The grid goes into the dialog as extra content, with an empty
                            // message string.
                            this.ConfirmPopConentview.Content = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Assigned_to_Someone_Else"), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), false, App.IsUSerLoggedIn, false,contentView)
                            {
                                CloseButtonCommand = this.CloseButtonCommand
                            };

                            this.IsConfirmPopupVisible = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._assignUserToolTipClickedCommand = value;
            }
        }

        /// <summary>
        /// The close button command
        /// </summary>
        private ICommand _closeButtonCommand;

        /// <summary>
        /// Gets the clicked command view close tool tip
        /// </summary>
        public ICommand CloseButtonCommand
        {
            get
            {
                return this._closeButtonCommand ?? (this._closeButtonCommand = new Command(() =>
                {
                    try
                    {
                        this.IsConfirmPopupVisible = false;
                        this.ConfirmPopConentview = null;
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._closeButtonCommand = value;
            }
        }

        /// <summary>
        /// The view more option event 
        /// </summary>
        private ICommand _viewMoreOptionCommand;

        /// <summary>
        /// Gets view more option command 
        /// </summary>
        public ICommand ViewMoreOptionCommand
        {
            get
            {
                return this._viewMoreOptionCommand ?? (this._viewMoreOptionCommand = new Command<SOWDocumentModel>((SOWDocumentModel selectedDocument) =>
                {
                    try
                    {
                        this.IsConfirmPopupVisible = true;
                        // Stores the row for ViewDetailCommand and AssigneToSomeOneCommand, which
                        // the popup content can reach because its BindingContext is this view
                        // model.
                        this.selectedSowDocument = selectedDocument;
                        this.ConfirmPopConentview = new ContentView();
                        this.ConfirmPopConentview.Content = new SomeOneAssignPoupContentView()
                        {
                            BindingContext = this
                        };


                        this.IsConfirmPopupVisible = true;
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._viewMoreOptionCommand = value;
            }
        }

        /// <summary>
        /// The view option detail page 
        /// </summary>
        private ICommand _viewDetailCommand;

        /// <summary>
        /// Gets view option detail page command
        /// </summary>
        public ICommand ViewDetailCommand
        {
            get
            {
                return this._viewDetailCommand ?? (this._viewDetailCommand = new Command(() =>
                {
                    try
                    {
                        // Closes the popup, then hands the stored row to DetailPageCommand; if
                        // ViewMoreOptionCommand never ran, the row is null.
                        this.IsConfirmPopupVisible = false;
                        this.ConfirmPopConentview = null;
                        this.DetailPageCommand.Execute(selectedSowDocument);
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._viewDetailCommand = value;
            }
        }

        /// <summary>
        /// The assign to someone command 
        /// </summary>
        private ICommand _assigneToSomeOneCommand;

        /// <summary>
        /// Gets the assign to someone command
        /// </summary>
        public ICommand AssigneToSomeOneCommand
        {
            get
            {
                return this._assigneToSomeOneCommand ?? (this._assigneToSomeOneCommand = new Command(() =>
                {
                    try
                    {
                        this.IsConfirmPopupVisible = false;
                        this.ConfirmPopConentview = null;
                        // Passes the row stored by ViewMoreOptionCommand, which is null if that
                        // command was not run first.
                        AppNavigationService.NavigateTo(new DocusignAssignToSomeOnePageViewModel(selectedSowDocument), true);
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                }));
            }

            set
            {
                this._assigneToSomeOneCommand = value;
            }
        }


        /// <summary>
        /// The method is used to load documents.
        /// </summary>
        /// <param name="isFromLoadMore">The value LoadMore option status.</param>
        public void LoadDocusignList(bool isFromLoadMore = false, bool isFromDocusign = false)
        {
            // Any operation holding IsBusy, including a download or navigation, makes this return,
            // so a threshold hit during it is dropped, not queued.
            if (this.IsBusy) return;
            IsBusy = true;

            // Once the shown count equals the server total, further loads stop and a threshold of
            // -1 turns off incremental loading, unless a reload after signing forces a refresh.
            // Before the first response RecordCount is unset, so an empty list always loads.
            if (this.SOWDocuments.Any() && this.SOWDocuments.Count >= this.RecordCount && !isFromDocusign)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            else
            {
                if (this.SOWDocuments.Count <= 0 || this.SOWDocuments.Count < this.RecordCount || isFromDocusign)
                {
                    {
                        // Calls that are not load-more reset ItemTreshold to 1, which turns
                        // incremental loading back on after an earlier end of list set it to -1.
                        if (!isFromLoadMore)
                            this.ItemTreshold = 1;

                        if (isFromDocusign)
                        {
                            // A reload after signing discards both collections, so the Offset
                            // below starts at 0 and the first page is fetched again.
                            this.SOWDocuments = new ObservableCollection<SOWDocumentModel>();
                            this.TempDocumentsList = new ObservableCollection<SOWDocumentModel>();
                        }

                        // Pages hold ten rows, and Offset is the number of rows already shown, or
                        // 0 when IsFromFilter is set. For example, with 20 rows loaded the next
                        // request starts at offset 20.
                        ServiceCaller.CallHostService(
                        new DocumentDashletDataRequest()
                        {
                            LoggedonUser = App.UserSession.LoggedonUser,
                            ContactId = App.UserSession.CurrentUserInfo.ContactID,
                            DocumentTab = this._documentTab,
                            PageSize = 10,
                            Offset = this.IsFromFilter ? 0 : this.SOWDocuments.Count
                        },
                         "DocumentDashletDataRequest",
          (DocumentDashletDataResponse documentDashletDataResponse) =>
          {
              try
              {
                  if (documentDashletDataResponse.ResultSuccess)
                  {
                      // This still reads the previous RecordCount; the flag is recomputed from the
                      // new total before the success path ends.
                      this.IsVisibleNoRecords = this.RecordCount == 0;
                      this.RecordCount = documentDashletDataResponse.RecordCount;
                      if (documentDashletDataResponse.SOWDocumentList.Count == 0)
                      {
                          // An empty page ends incremental loading even when RecordCount reports
                          // more rows.
                          ItemTreshold = -1;
                          this.IsVisibleNoRecords = this.RecordCount == 0;
                          return;
                      }

                      if (documentDashletDataResponse.SOWDocumentList != null)
                      {
                          documentDashletDataResponse.SOWDocumentList.ForEach(x =>
                          {
                              // Fills shared fields so one row template fits both kinds of
                              // document; a disabled sign or download link is drawn at 0.6 opacity
                              // and an enabled one at 1.
                              x.ID = this._documentTab == 3 ? x.ReqID : x.EngagementID;
                              x.IsVisibleOrigin = this._documentTab == 5;
                              x.Name = this._documentTab == 3 ? x.ReqName : x.EngagementName;
                              x.DocuSignLinkOpacity = x.EnableDocuSignLink ? 1 : 0.6;
                              x.DownloadLinkOpacity = x.EnableDownloadLink ? 1 : 0.6;

                              // Vendors see the pending-signature icon when signing is disabled,
                              // and see the assign tooltip only if some NonVMSUserList entry is a
                              // service provider. Other users need a manager entry, never see the
                              // icon, and always get signing enabled.
                              if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor)
                              {
                                  x.ShowPendingSignatureIcon = !x.EnableDocuSignLink;
                                  x.IsAssignToSomeOneToolTip = x.DocuSignAssignToSomeoneElse && x.NonVMSUserList != null && x.NonVMSUserList.Where(y => y.IsServiceProvider).Count() > 0;
                              }
                              else
                              {
                                  x.IsAssignToSomeOneToolTip = x.DocuSignAssignToSomeoneElse && x.NonVMSUserList != null && x.NonVMSUserList.Where(y => y.IsManager).Count() > 0;
                                  x.ShowPendingSignatureIcon = false;
                                  x.EnableDocuSignLink = true;
                              }

                              this.TempDocumentsList.Add(x);
                          });

                          this.SOWDocuments = this.TempDocumentsList.ToObservableCollection();
                      }

                      this.IsVisibleNoRecords = this.RecordCount == 0;
                  }
                  else
                  {
                      // A failed response shows the service message and leaves the list unchanged;
                      // the finally still clears IsBusy.
                      DialogService.ShowMessage(documentDashletDataResponse, string.Empty);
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
            }
        }

        /// <summary>
        /// The method is used to handle attachment.
        /// </summary>
        /// <param name="sOWDocumentModel">The document whose attachment is downloaded.</param>
        private void HandleAttchment(SOWDocumentModel sOWDocumentModel)
        {
            // IsSubsequentCall marks a download in progress; the callback's finally clears it with
            // IsBusy, and DocusignDownloadMethod reads it when it restores IsBusy.
            this.IsBusy = true;
            this.IsSubsequentCall = true;
            ServiceCaller.CallHostService(
                            new DownloadAttachmentRequest()
                            {
                                LoggedonUser = App.UserSession.LoggedonUser,
                                ObjectID = this._documentTab == 3 ? (int)ObjectType.SOWRequisition : (int)ObjectType.SOWEngagement,
                                AttachmentID = sOWDocumentModel.AttachmentID,
                                RelativePath = sOWDocumentModel.RelativePath,
                                IsSow = sOWDocumentModel.EnvelopID.HasValue
                            },
                "DownloadAttachmentRequest",
                (DownloadAttachmentResponse response) =>
                {
                    try
                    {
                        this.IsBusy = true;
                        FileHelper fileHelper = new FileHelper();
                        if (response.ResultSuccess)
                        {
                            var helper = new FileHelper();
                            // The cleaned name is used both to write the file and to open it in
                            // AttachmentPageViewModel, and navigation happens only when WriteText
                            // returns true.
                            var name = FileNameValidator.GetValidFileName(sOWDocumentModel.DocumentName);
                            if (helper.WriteText(name, response.FileContent, response.MimeType))
                            {
                                AppNavigationService.NavigateTo(new AttachmentPageViewModel(name, "Attachment"), false);
                            }
                        }
                        else
                        {
                            // The service message is shown and no file is written; the finally
                            // still clears both flags.
                            DialogService.ShowMessage(response, string.Empty);
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                    finally
                    {
                        this.IsBusy = this.IsSubsequentCall = false;
                    }

                });
        }

        private void DocusignDownloadMethod(SOWDocumentModel sOWDocumentModel)
        {
            try
            {
                this.IsBusy = true;
                ServiceCaller.CallHostService(
                          new SOWDocumentInfoRequest()
                          {
                              LoggedonUser = App.UserSession.LoggedonUser,
                              ReqId = sOWDocumentModel.ReqID,
                              EngagementId = this._documentTab == 5 ? sOWDocumentModel.EngagementID : 0,
                              EngagementChangeRequestId = this._documentTab == 5 ? sOWDocumentModel.EngagementChangeRequestID : 0,
                              AttachmentId = sOWDocumentModel.AttachmentID
                          },
                    "SOWDocumentInfoRequest",
                    (DocumentInfoResponse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // DocusignPageViewModel reports problems through isError after it
                                // is built; when that is set, no navigation happens and the user
                                // stays on this list.
                                var docusignPageViewModel = new DocusignPageViewModel(response.DocumentInfo, 0, "docusigndashlatelist");
                                if (!docusignPageViewModel.isError)
                                {
                                    AppNavigationService.NavigateTo(docusignPageViewModel, false);
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response, string.Empty);
                            }
                        }
                        catch (Exception exception)
                        {
                            LoggerService.LogException(exception, true);
                        }
                        finally
                        {
                            // IsBusy takes the current IsSubsequentCall value, not false, so it
                            // stays true while a download still has that flag set.
                            this.IsBusy = this.IsSubsequentCall;
                        }
                    });
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }
    }

}
