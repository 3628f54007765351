/*
 * Loads one enrollment's documents from the host service and turns them into Xamarin.Forms grids
 * built in code. The constructor picks one of two modes: pending, completed and countersignature
 * lists, or other documents grouped by section. Each load sends a request, and its callback fills
 * the observable collections and then rebuilds CommonGridContent, PendingDocumentContent or
 * CompletedDocumentContent. Taps on rows run the select commands, which either open the signing
 * page or download the file, save it and navigate to an attachment page. IsBusy is shared by all
 * of these: loads return early while it is set, select commands cannot execute, and each response
 * callback clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// One instance serves a single enrollment in a single mode, both fixed by the constructor
    /// arguments; later reloads go through the public LoadPendingDocuments.
    /// </summary>
    public class OtherDocumentDetailsPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Set only by the pending-documents callback. It is false only when the enrollment is
        /// Active and its project is Open, and it decides whether the pending grid is rebuilt. It
        /// raises no change notification.
        /// </summary>
        private bool _isPendingDocumentsSectionVisible;
        private bool _isPendingDocumentsVisible;
        private bool _isOhterDocumentsVisible;
        /// <summary>
        /// The two visibility flags are kept as complements: setting this to true sets
        /// IsOhterDocumentsVisible to false, and setting it to false sets it to true.
        /// </summary>
        public bool IsPendingDocumentsVisible
        {
            get => _isPendingDocumentsVisible;
            set
            {
                SetProperty(ref _isPendingDocumentsVisible, value);
                // This runs even when SetProperty found the value unchanged, so the complement is
                // reasserted on every assignment.
                IsOhterDocumentsVisible = !value;
            }

        }
        public bool IsOhterDocumentsVisible
        {
            get => _isOhterDocumentsVisible;
            set => SetProperty(ref _isOhterDocumentsVisible, value);
        }
        /// <summary>
        /// The load methods and DownnloadDocument read EnrollmentID from this, so it must be set
        /// before any of them runs. The constructor assigns it before it starts a load.
        /// </summary>
        public EnrollmentLight EnrollmentData { get; set; }

        #region Class Variables
        /// <summary>
        /// Each backing field stays null until its getter first runs. The getter then creates an
        /// empty collection, so the public properties never return null.
        /// </summary>
        private ObservableCollection<DocumentInfo> _completedDocumentList;
        private ObservableCollection<DocumentInfo> _pendingDocumentList;
        private ObservableCollection<DocumentInfo> _counterSignatureDocumentList;
        private ObservableCollection<OtherDocument> _otherdocumentsList;
        private List<OtherDocument> _docSectionList;
        private Grid _commonGridContent;
        private Grid _pendingDocumentContent;
        private Grid _completedDocumentContent;
        private ContentView _confirmPopUpContentView;
        /// <summary>
        /// Each command is created on first read of its property and then cached. A setter can
        /// replace it with another ICommand.
        /// </summary>
        ICommand _infoIconTappedCommand;
        ICommand _alertIconTappedCommand;
        ICommand _pendingDocumentSelectCommand;
        ICommand _completedDocumentSelectCommand;
        ICommand _otherDcoumentSelectCommand;
        /// <summary>
        /// A new helper is created for every successful download, so this only ever holds the one
        /// from the last save.
        /// </summary>
        Controls.FileHelper _fileHelper;
        /// <summary>
        /// Written by the alert-button click handlers just before they execute
        /// AlertIconTappedCommand, which reads them. They hold the last tapped item's title and
        /// date, and stay empty strings until an alert icon is clicked.
        /// </summary>
        string alertPopupTitle = string.Empty;
        string alertPopupMessage = string.Empty;
        #endregion
        #region Public Properties

        /// <summary>
        /// Assigning null is ignored, so the list can be replaced but never cleared to null.
        /// Replacing the instance raises change notification through SetProperty, but changes to
        /// its items trigger no grid rebuild.
        /// </summary>
        public ObservableCollection<DocumentInfo> CompletedDocumentList
        {
            get
            {
                return _completedDocumentList ?? (_completedDocumentList = new ObservableCollection<DocumentInfo>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _completedDocumentList, value);
            }
        }

        public ObservableCollection<DocumentInfo> PendingDocumentList
        {
            get
            {
                return _pendingDocumentList ?? (_pendingDocumentList = new ObservableCollection<DocumentInfo>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _pendingDocumentList, value);
            }
        }

        public ObservableCollection<DocumentInfo> CounterSignatureDocumentList
        {
            get
            {
                return _counterSignatureDocumentList ?? (_counterSignatureDocumentList = new ObservableCollection<DocumentInfo>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _counterSignatureDocumentList, value);
            }
        }

        public ObservableCollection<OtherDocument> OtherDocumentsList
        {
            get
            {
                return _otherdocumentsList ?? (_otherdocumentsList = new ObservableCollection<OtherDocument>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _otherdocumentsList, value);
            }
        }
        /// <summary>
        /// Unlike the other lists this is a plain List, so only a reassignment notifies. LoadData
        /// iterates it in order, and that order decides the section order on screen.
        /// </summary>
        public List<OtherDocument> DocSectionList
        {
            get
            {
                return _docSectionList ?? (_docSectionList = new List<OtherDocument>());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _docSectionList, value);
            }
        }

        /// <summary>
        /// The three grid properties hold views built in code. Every rebuild assigns a new Grid
        /// instance, so anything bound to them sees a property change rather than changes to its
        /// children.
        /// </summary>
        public Grid CommonGridContent
        {
            get => _commonGridContent;

            set => SetProperty(ref _commonGridContent, value);

        }
        public Grid PendingDocumentContent
        {
            get => _pendingDocumentContent;

            set => SetProperty(ref _pendingDocumentContent, value);

        }
        public Grid CompletedDocumentContent
        {
            get => _completedDocumentContent;

            set => SetProperty(ref _completedDocumentContent, value);
        }
        /// <summary>
        /// The command bodies set this to null and then to a new popup, so each tap produces a
        /// fresh view instance.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;

            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Setting IsPendingDocumentsVisible first also settles IsOhterDocumentsVisible. The header
        /// resource key is chosen from the same flag. The load calls only send requests, and the
        /// lists fill later in their callbacks.
        /// </summary>
        public OtherDocumentDetailsPageViewModel(EnrollmentLight enrollment, bool isFromPendingDocuments = false)
        {
            IsPendingDocumentsVisible = isFromPendingDocuments;
            EnrollmentData = enrollment;
            DetailPageHeader = IsPendingDocumentsVisible ? CultureUtility.GetResxNameByValue("Pending_Documents") : CultureUtility.GetResxNameByValue("Documents");
            if (IsPendingDocumentsVisible)
            {
                // Passing false skips the step that first empties the three lists, because on a
                // new instance they are still empty.
                LoadPendingDocuments(false);
            }
            else
            {
                LoadDocuments();
            }
        }
        #endregion

        #region Custom methods

        /// <summary>
        /// Public so the list can be refreshed after signing. With isFromdocusign true, the three
        /// lists are first replaced with empty collections and then replaced again by the response
        /// lists, so each list gets two change notifications.
        /// </summary>
        public void LoadPendingDocuments(bool isFromdocusign = false)
        {
            // A call made while any request is outstanding is dropped silently, not queued. IsBusy
            // is cleared only in the response callback's finally block.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                GetCompletedAndPendingDocumentsRequest request = new GetCompletedAndPendingDocumentsRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    EnrollmentID = EnrollmentData.EnrollmentID
                };
                // The lambda runs when the host service answers. On failure the response is handed
                // to DialogService with an empty title, and the lists and grids keep their
                // previous contents.
                ServiceCaller.CallHostService<GetCompletedAndPendingDocumentsRequest, CompletedAndPendingDocumentsResponse>(request, "GetCompletedAndPendingDocumentsRequest", documentResponse =>
                {
                    try
                    {
                        if (documentResponse.ResultSuccess)
                        {
                            if (isFromdocusign)
                            {
                                PendingDocumentList = new ObservableCollection<DocumentInfo>();
                                CompletedDocumentList = new ObservableCollection<DocumentInfo>();
                                CounterSignatureDocumentList = new ObservableCollection<DocumentInfo>();
                            }
                            PendingDocumentList = documentResponse.PendingDocumentList.ToObservableCollection();

                            CompletedDocumentList = documentResponse.CompletedDocumentList.ToObservableCollection();

                            CounterSignatureDocumentList = documentResponse.CounterSignatureDocumentList.ToObservableCollection();
                            // Example: Active status with an Open project gives false, so only the
                            // completed grid is rebuilt and PendingDocumentContent stays as it
                            // was, which is null on a first load. Any other combination gives
                            // true.
                            _isPendingDocumentsSectionVisible = (EnrollmentData.EnrollmentStatusID == (int)TelnotraConstants.EnrollmentStatusType.Active && EnrollmentData.ProjStatusID == (int)TelnotraConstants.ProjectStatusID.Open) ? false : true;
                            // Runs after all three lists are assigned, because the pending grid
                            // reads both PendingDocumentList and CounterSignatureDocumentList.
                            LoadPendingAndCompletedDocumentsData();
                        }
                        else
                        {
                            DialogService.ShowMessage(documentResponse, "");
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The other-documents mode of loading uses the same busy guard and callback pattern as
        /// LoadPendingDocuments. The response supplies the documents and the sections they are
        /// grouped under.
        /// </summary>
        private void LoadDocuments()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                GetOtherDocumentsAndDocumentSectionsRequest request = new GetOtherDocumentsAndDocumentSectionsRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    EnrollmentID = EnrollmentData.EnrollmentID
                };
                ServiceCaller.CallHostService<GetOtherDocumentsAndDocumentSectionsRequest, OtherDocumentsAndDocumentSectionsResponse>(request, "GetOtherDocumentsAndDocumentSectionsRequest", documentResponse =>
                {
                    try
                    {
                        if (documentResponse.ResultSuccess)
                        {
                            OtherDocumentsList = documentResponse.DocumentList.ToObservableCollection();

                            // A null section list from the response is ignored by the setter, so
                            // the previous sections remain.
                            DocSectionList = documentResponse.DocSectionList;

                            // Builds the section grid only after both lists are assigned, because
                            // LoadCommonGrid filters OtherDocumentsList by each section's
                            // DocSectionID.
                            LoadData();
                        }
                        else
                        {
                            DialogService.ShowMessage(documentResponse, "");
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The pending grid is built only when the flag allows it, and the completed grid is always
        /// rebuilt. Each builder has its own try/catch, so a failure in one does not stop the
        /// other.
        /// </summary>
        private void LoadPendingAndCompletedDocumentsData()
        {
            try
            {
                if (_isPendingDocumentsSectionVisible)
                {
                    LoadPendingDocListUI();
                }
                LoadCompletedDocListUI();
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Creates one Auto-height row per section and puts section i in row i. Example: three
        /// sections fill rows 0, 1 and 2. An empty or null section list leaves an empty grid.
        /// </summary>
        private void LoadData()
        {
            try
            {
                // A new Grid is assigned first, so the property change fires before its rows and
                // children are added.
                CommonGridContent = new Grid();

                var gridRowNumber = 0;

                if (DocSectionList != null && DocSectionList.Count > 0)
                {
                    foreach (var documentInfo in DocSectionList)
                    {
                        CommonGridContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        LoadCommonGrid(documentInfo, gridRowNumber);

                        gridRowNumber++;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }


        }

        /// <summary>
        /// Builds one section as a nested grid. Row 0 holds the header, row 1 is a 15-unit spacer,
        /// and each document in the section takes one row from row 2 on. Example: two documents use
        /// rows 0 to 3.
        /// </summary>
        private void LoadCommonGrid(OtherDocument documentInfo, int gridRowNumber)
        {
            try
            {
                // A deferred query, evaluated again by Count() and by the foreach. It matches
                // documents whose DocSectionID equals the section's.
                var currentDocList = OtherDocumentsList.Where(x => x.DocSectionID == documentInfo.DocSectionID);
                var gridRow = new Grid();
                gridRow.RowSpacing = 0;

                var row = 0;
                gridRow.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The header is a divider, the caption and a second divider in columns 0, 1 and 2,
                // with styles taken from application resources.
                var headerGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };

                var lineLabel = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel, 0);
                headerGrid.Children.Add(lineLabel);

                // The caption's resource key is built from the section name, uppercased with
                // spaces turned into underscores. Example: "Tax Forms" gives key "LBL_TAX_FORMS".
                // The AutomationId uses the raw name.
                var headerLabel = new Label { FormattedText = (CultureUtility.GetResxNameByValue("LBL_" + (documentInfo.SectionName.ToUpper().Replace((" "), ("_"))))), AutomationId = documentInfo.SectionName + "CaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerLabel, 1);
                headerGrid.Children.Add(headerLabel);

                var lineLabel1 = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel1, 2);
                headerGrid.Children.Add(lineLabel1);

                Grid.SetRow(headerGrid, row);
                gridRow.Children.Add(headerGrid);
                row++;

                // The spacer row holds no children. It only separates the header from the first
                // document.
                gridRow.RowDefinitions.Add(new RowDefinition { Height = 15 });
                row++;
                if (currentDocList != null && currentDocList.Count() > 0)
                {
                    foreach (var doc in currentDocList)
                    {
                        // One Auto row is added per document, matching the row counter that places
                        // its frame.
                        gridRow.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        var dataframe = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };
                        var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        var dataLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        var dataInnerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        var label = new Label { FormattedText = doc.Name, AutomationId = "PendingDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(label, 1);
                        Grid.SetRow(label, 0);
                        dataInnerGrid.Children.Add(label);
                        dataLayout.Children.Add(dataInnerGrid);

                        Grid.SetColumn(dataLayout, 0);
                        Grid.SetRow(dataLayout, 0);
                        dataGrid.Children.Add(dataLayout);

                        dataframe.Content = dataGrid;
                        // A single tap passes this document to OtherDcoumentSelectCommand. The
                        // command instance is captured now, so replacing the property later does
                        // not reach grids already built.
                        var frameTap = new TapGestureRecognizer { Command = OtherDcoumentSelectCommand, CommandParameter = doc, NumberOfTapsRequired = 1 };
                        dataframe.GestureRecognizers.Add(frameTap);
                        Grid.SetRow(dataframe, row);
                        gridRow.Children.Add(dataframe);
                        row++;
                    }
                }
                else
                {
                    // With no documents in the section, a no-data label is placed at row 2. It
                    // reuses the pending-documents no-data resource key.
                    var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                    var label = new Label { FormattedText = CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA"), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };
                    Grid.SetRow(label, 0);
                    dataGrid.Children.Add(label);
                    Grid.SetRow(dataGrid, row);
                    gridRow.Children.Add(dataGrid);
                }

                // Places the finished section at its index in CommonGridContent.
                Grid.SetRow(gridRow, gridRowNumber);
                CommonGridContent.Children.Add(gridRow);
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Downloads an other-section document. The request carries the section and client document
        /// ids, the logged-on user's UserID as resource id, and EnrollmentData's EnrollmentID. On
        /// success, with both a MIME type and content present, the file is saved and then opened in
        /// the attachment page.
        /// </summary>
        private void DownnloadDocument(OtherDocument documentInfo)
        {

            try
            {
                // This sets IsBusy directly without checking it first. The select command's
                // CanExecute is what keeps a second download from starting through a tap.
                IsBusy = true;
                var request = new ResourceDocumentDownloadRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientDocId = documentInfo.ClientDocID,
                    DocSectionId = documentInfo.DocSectionID,
                    ResourceId = App.UserSession.LoggedonUser.UserID,
                    EnrollmentID = EnrollmentData.EnrollmentID
                };

                ServiceCaller.CallHostService<ResourceDocumentDownloadRequest, DownloadAttachmentResponse>(request, "ResourceDocumentDownloadRequest", response =>
                 {
                     try
                     {
                         string fileName = string.Empty;
                         if (response.ResultSuccess)
                         {

                             // If the response succeeds but lacks a MIME type or content, nothing
                             // is shown and only IsBusy is cleared.
                             if ((response.MimeType != null) && (response.FileContent != null))
                             {
                                 _fileHelper = new CalbeNex.Controls.FileHelper();

                                 // The extension comes from the lowercased MIME type and is
                                 // appended to the trimmed document name. GetValidFileName then
                                 // adjusts the result. Example: name " W4 " becomes "W4" followed
                                 // by whatever GetFileNameExtension returns.
                                 fileName = response.MimeType.ToLower().GetFileNameExtension();
                                 var validFleName = documentInfo.Name.Trim() + fileName;
                                 validFleName = validFleName.GetValidFileName();
                                 // Navigation happens only when WriteText reports success, and the
                                 // same file name is passed to AttachmentPageViewModel.
                                 var isFileSaved = _fileHelper.WriteText(validFleName, response.FileContent, response.MimeType);
                                 if (isFileSaved)
                                 {

                                     AppNavigationService.NavigateTo(new AttachmentPageViewModel(validFleName, "LBL_Document"));
                                 }

                             }
                         }
                         else
                         {
                             DialogService.ShowMessage(response, "Alert");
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #region Load Pending and Completed Document List UI
        /// <summary>
        /// Rows are handed out in order: header 0, spacer 1, then for each pending document an
        /// optional alert row and a frame row, then an info row and a frame row for each
        /// countersignature document. Example: one pending item with a due date plus one
        /// countersignature item uses rows 2 to 5.
        /// </summary>
        private void LoadPendingDocListUI()
        {
            try
            {

                PendingDocumentContent = new Grid();
                PendingDocumentContent.RowSpacing = 0;

                var row = 0;

                PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var headerGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };

                var lineLabel = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel, 0);
                headerGrid.Children.Add(lineLabel);

                var headerLabel = new Label { FormattedText = (CultureUtility.GetResxNameByValue("Pending_Documents")), AutomationId = "PendingDocumentCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerLabel, 1);
                headerGrid.Children.Add(headerLabel);

                var lineLabel1 = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel1, 2);
                headerGrid.Children.Add(lineLabel1);

                Grid.SetRow(headerGrid, row);
                PendingDocumentContent.Children.Add(headerGrid);
                row++;

                PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 15 });
                row++;
                if (PendingDocumentList != null && PendingDocumentList.Count > 0)
                {
                    foreach (var item in PendingDocumentList)
                    {
                        // The alert row is added above the document's frame only when a due date
                        // exists, so items without one take a single row.
                        if (item.DueDate.HasValue)
                        {                            
                            PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            var alertImageButton = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_buttonAlert"] };
                            // The handler captures this item. It writes the popup title and the
                            // date, formatted as dd-MMM-yyyy by GetCultureDateWithformat, into the
                            // shared fields before executing the command that reads them.
                            alertImageButton.Clicked += (sender, e) =>
                            {
                                if (AlertIconTappedCommand != null && AlertIconTappedCommand.CanExecute(null))
                                {
                                    alertPopupTitle = CultureUtility.GetResxNameByValue("GRD_HDR_DUE_DATE");
                                    alertPopupMessage = CultureUtility.GetCultureDateWithformat(item.DueDate.Value, "dd-MMM-yyyy");
                                    AlertIconTappedCommand.Execute(null);
                                }

                            };
                            Grid.SetRow(alertImageButton, row);
                            PendingDocumentContent.Children.Add(alertImageButton);
                            row++;
                        }
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        var dataframe = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };
                        var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        var dataLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        var dataInnerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        var label = new Label { FormattedText = item.Name, AutomationId = "PendingDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(label, 1);
                        Grid.SetRow(label, 0);
                        dataInnerGrid.Children.Add(label);
                        dataLayout.Children.Add(dataInnerGrid);

                        Grid.SetColumn(dataLayout, 0);
                        Grid.SetRow(dataLayout, 0);
                        dataGrid.Children.Add(dataLayout);

                        var button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_buttonBlue"] };
                        // On iOS the action button is drawn 1.3 times larger. Other platforms keep
                        // the style's size.
                        if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                        {
                            button.Scale = 1.3;
                        }

                        // The button reads PendingDocumentSelectCommand at click time and checks
                        // CanExecute itself. The frame's tap recognizer below holds the command
                        // instance captured when the grid was built.
                        button.Clicked += (sender, e) =>
                        {
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);


                            }
                        };

                        Grid.SetColumn(button, 1);
                        dataGrid.Children.Add(button);


                        dataframe.Content = dataGrid;


                        var docusignTap = new TapGestureRecognizer { Command = PendingDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };
                        dataframe.GestureRecognizers.Add(docusignTap);
                        Grid.SetRow(dataframe, row);
                        PendingDocumentContent.Children.Add(dataframe);
                        row++;


                    }
                }

                // Two Auto rows are added per countersignature document: one for the info button
                // and one for its frame.
                if (CounterSignatureDocumentList != null && CounterSignatureDocumentList.Count > 0)
                {
                    foreach (var item in CounterSignatureDocumentList)
                    {
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // The info button always shows the same pending-signature popup and passes
                        // no item. The bottom margin of 6 separates it from the frame below.
                        var infoImageButton = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_buttonInfo"], Margin = new Thickness(0, 0, 0, 6) };
                        infoImageButton.Clicked += (sender, e) =>
                        {
                            if (InfoIconTappedCommand != null && InfoIconTappedCommand.CanExecute(null))
                            {
                                InfoIconTappedCommand.Execute(null);
                            }

                        };
                        Grid.SetRow(infoImageButton, row);
                        PendingDocumentContent.Children.Add(infoImageButton);
                        row++;

                        var dataframe = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };
                        var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        var dataLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        var dataInnerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        var label = new Label { FormattedText = item.Name, AutomationId = "PendingCounterSignDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(label, 1);
                        Grid.SetRow(label, 0);
                        dataInnerGrid.Children.Add(label);
                        dataLayout.Children.Add(dataInnerGrid);

                        Grid.SetColumn(dataLayout, 0);
                        Grid.SetRow(dataLayout, 0);
                        dataGrid.Children.Add(dataLayout);

                        // This button uses the plain panel button style and gets no iOS scaling,
                        // unlike the pending-document button.
                        var button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };

                        button.Clicked += (sender, e) =>
                        {
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);


                            }
                        };
                        Grid.SetColumn(button, 1);
                        dataGrid.Children.Add(button);


                        dataframe.Content = dataGrid;


                        var docusignTap = new TapGestureRecognizer { Command = PendingDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };
                        dataframe.GestureRecognizers.Add(docusignTap);
                        Grid.SetRow(dataframe, row);
                        PendingDocumentContent.Children.Add(dataframe);
                        row++;


                    }
                }

                // The no-data label appears only when both lists are empty. It is placed at row 2,
                // just after the spacer.
                if ((CounterSignatureDocumentList == null || CounterSignatureDocumentList.Count == 0) && (PendingDocumentList == null || PendingDocumentList.Count == 0))
                {
                    var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                    var label = new Label { FormattedText = CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA"), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };
                    Grid.SetRow(label, 0);
                    dataGrid.Children.Add(label);
                    Grid.SetRow(dataGrid, row);
                    PendingDocumentContent.Children.Add(dataGrid);
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Builds the completed grid with the same header and spacer as the pending one. Each item
        /// takes an optional expiration-alert row and a frame row. An empty list shows the
        /// completed no-data label instead.
        /// </summary>
        private void LoadCompletedDocListUI()
        {
            try
            {

                CompletedDocumentContent = new Grid();
                CompletedDocumentContent.RowSpacing = 0;

                var row = 0;

                CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var headerGrid = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };

                var lineLabel = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel, 0);
                headerGrid.Children.Add(lineLabel);

                var headerLabel = new Label { FormattedText = (CultureUtility.GetResxNameByValue("Completed_Documents")), AutomationId = "CompletedDocumentCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerLabel, 1);
                headerGrid.Children.Add(headerLabel);

                var lineLabel1 = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(lineLabel1, 2);
                headerGrid.Children.Add(lineLabel1);

                Grid.SetRow(headerGrid, row);
                CompletedDocumentContent.Children.Add(headerGrid);
                row++;

                CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 15 });
                row++;
                if (CompletedDocumentList != null && CompletedDocumentList.Count > 0)
                {
                    foreach (var item in CompletedDocumentList)
                    {

                        // The frame's row is added before the expiration check, and the alert row
                        // after it. The counter still places the alert first and the frame second,
                        // so the number of definitions matches the rows used.
                        CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        if (item.ExpirationDate.HasValue)
                        {
                            CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            var alertImageButton = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_buttonAlert"], Margin = new Thickness(0, 0, 0, 6) };
                            alertImageButton.Clicked += (sender, e) =>
                            {
                                if (AlertIconTappedCommand != null && AlertIconTappedCommand.CanExecute(null))
                                {
                                    alertPopupTitle = CultureUtility.GetResxNameByValue("Expiration_Date");
                                    alertPopupMessage = CultureUtility.GetCultureDateWithformat(item.ExpirationDate.Value, "dd-MMM-yyyy");
                                    AlertIconTappedCommand.Execute(null);
                                }

                            };
                            Grid.SetRow(alertImageButton, row);
                            CompletedDocumentContent.Children.Add(alertImageButton);
                            row++;
                        }

                        // Completed frames use the non-blue frame style and a bottom margin of 20.
                        var dataframe = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], Margin = new Thickness(0, 0, 0, 20) };
                        var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        var dataLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        var dataInnerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        var label = new Label { FormattedText = item.Name, AutomationId = "CompletedDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(label, 1);
                        Grid.SetRow(label, 0);
                        dataInnerGrid.Children.Add(label);
                        dataLayout.Children.Add(dataInnerGrid);

                        Grid.SetColumn(dataLayout, 0);
                        Grid.SetRow(dataLayout, 0);
                        dataGrid.Children.Add(dataLayout);

                        var button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };

                        button.Clicked += (sender, e) =>
                        {
                            if (CompletedDocumentSelectCommand != null && CompletedDocumentSelectCommand.CanExecute(item))
                            {
                                CompletedDocumentSelectCommand.Execute(item);


                            }
                        };
                        Grid.SetColumn(button, 1);
                        dataGrid.Children.Add(button);


                        dataframe.Content = dataGrid;


                        // Taps go to CompletedDocumentSelectCommand, which downloads only
                        // documents whose IsSigned equals 1.
                        var docusignTap = new TapGestureRecognizer { Command = CompletedDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };
                        dataframe.GestureRecognizers.Add(docusignTap);
                        Grid.SetRow(dataframe, row);
                        CompletedDocumentContent.Children.Add(dataframe);
                        row++;


                    }
                }
                else
                {
                    var dataGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                    var label = new Label { FormattedText = CultureUtility.GetResxNameByValue("LBL_COMPLETED_DOCUMENTS_NO_DATA"), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };
                    Grid.SetRow(label, 0);
                    dataGrid.Children.Add(label);
                    Grid.SetRow(dataGrid, row);
                    CompletedDocumentContent.Children.Add(dataGrid);
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Downloads a document from the pending and completed lists. It is called by
        /// CompletedDocumentSelectCommand and by GetPendingDocumentDetail for signed envelopes.
        /// Unlike DownnloadDocument, it takes EnrollmentID and EnrollmentClientID from the current
        /// user's info, sends ProjId 0 when ProjID is null, and sends an empty EnvelopID string
        /// when EnvelopeID is null.
        /// </summary>
        private void DownnloadCompletedDocument(DocumentInfo documentInfo)
        {

            try
            {
                IsBusy = true;
                var request = new ResourceDocumentDownloadRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientDocId = documentInfo.ClientDocID,
                    DocSectionId = documentInfo.DocSectionID,
                    ResourceId = App.UserSession.LoggedonUser.UserID,
                    ProjId = documentInfo.ProjID.GetValueOrDefault(),
                    DocumentStatusID = documentInfo.DocumentStatusID,
                    AttachmentID = documentInfo.AttachmentID,
                    DocId = documentInfo.DocID,
                    RequireSignature = documentInfo.RequireSignature,
                    ResourceChangeRequestDocumentID = documentInfo.ResourceChangeRequestDocumentID,
                    VendorId = documentInfo.VendorID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnvelopID = Convert.ToString(documentInfo.EnvelopeID),
                    IsSigned = documentInfo.IsSigned
                };

                ServiceCaller.CallHostService<ResourceDocumentDownloadRequest, DownloadAttachmentResponse>(request, "ResourceDocumentDownloadRequest", response =>
                {
                    try
                    {
                        string fileName = string.Empty;
                        if (response.ResultSuccess)
                        {

                            // Save and navigation follow the same steps as DownnloadDocument: the
                            // file is named from the trimmed document name plus the extension for
                            // its MIME type, and the attachment page opens only if the write
                            // succeeded.
                            if ((response.MimeType != null) && (response.FileContent != null))
                            {
                                _fileHelper = new Controls.FileHelper();

                                fileName = response.MimeType.ToLower().GetFileNameExtension();
                                var validFleName = documentInfo.Name.Trim() + fileName;
                                validFleName = validFleName.GetValidFileName();
                                var isFileSaved = _fileHelper.WriteText(validFleName, response.FileContent, response.MimeType);
                                if (isFileSaved)
                                {

                                    AppNavigationService.NavigateTo(new AttachmentPageViewModel(validFleName, "LBL_Document"));
                                }

                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "Alert");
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches full details for the tapped document, then either opens the signing page or
        /// downloads the signed file. A tapped item without a ProjID is sent with ProjId 0.
        /// </summary>
        private void GetPendingDocumentDetail(DocumentInfo obj)
        {
            try
            {
                IsBusy = true;
                ResourceDocumentInfoRequest request = new ResourceDocumentInfoRequest
                {
                    ClientDocId = obj.ClientDocID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    DocId = obj.DocID,
                    ProjId = obj.ProjID.GetValueOrDefault(),
                    TemplateID = Convert.ToString(obj.TemplateID),
                    LoggedonUser = App.UserSession.LoggedonUser,
                    EnvelopId = Convert.ToString(obj.EnvelopeID)
                };
                // The response's DocumentInfo is patched with values from the tapped item before
                // the route is chosen.
                ServiceCaller.CallHostService<ResourceDocumentInfoRequest, ResourceDocumentInfoResponse>(request, "ResourceDocumentInfoRequest", async r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // A ProjID of 0 from the service is replaced by the tapped item's
                            // ProjID. EmpClassID is always taken from the tapped item.
                            if (r.DocumentInfo.ProjID == 0)
                                r.DocumentInfo.ProjID = obj.ProjID;
                            r.DocumentInfo.EmpClassID = obj.EmpClassID;
                            if (r.DocumentInfo != null)
                            {
                                // A positive ClientDocID from the service is kept, and anything
                                // else falls back to the tapped item's value.
                                r.DocumentInfo.ClientDocID = r.DocumentInfo.ClientDocID > 0 ? r.DocumentInfo.ClientDocID : obj.ClientDocID;
                            }
                            // Routing: no envelope, or Guid.Empty, opens the signing page. An
                            // envelope that IsPendingDocument also opens it. An envelope that is
                            // not pending is downloaded as a completed document.
                            if (r.DocumentInfo.EnvelopeID == null || r.DocumentInfo.EnvelopeID == Guid.Empty)
                            {
                                OpenDocusignPage(r.DocumentInfo);
                            }
                            else if (r.DocumentInfo.EnvelopeID != null && r.DocumentInfo.EnvelopeID != Guid.Empty)
                            {
                                if (r.DocumentInfo.IsPendingDocument)
                                {
                                    OpenDocusignPage(r.DocumentInfo);
                                }
                                else
                                {
                                    // DownnloadCompletedDocument sets IsBusy again, and the
                                    // finally block below then clears it while the download
                                    // request may still be outstanding.
                                    DownnloadCompletedDocument(r.DocumentInfo);
                                }

                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(r, "Alert");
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                // This method also clears IsBusy when the request cannot be sent, because
                // otherwise no callback would ever reset it.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the signing page view model for the document and navigates to it only when that
        /// view model reports no error after construction. Errors are only logged.
        /// </summary>
        private void OpenDocusignPage(DocumentInfo documentInfo)
        {

            try
            {
                var docViewModel = new DocusignPageViewModel(documentInfo, 0, "otherdocumentsdetailpage");
                if (!docViewModel.isError)
                {
                    AppNavigationService.NavigateTo(docViewModel);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #endregion

        #region Commands
        /// <summary>
        /// Gets the info icon tapped command.
        /// </summary>
        /// <value>The info icon tapped command.</value>
        public ICommand InfoIconTappedCommand
        {
            get
            {
                // Opens the pending-signature popup with fixed resource texts and no item-specific
                // content. The flag is set first, then the old view is cleared and replaced by a
                // new one whose close button runs CloseConfirmPopupCommand.
                return _infoIconTappedCommand ?? (_infoIconTappedCommand = new Command(() =>
                {
                    try
                    {
                        IsConfirmPopupVisible = true;
                        ConfirmPopUpContentView = null;
                        ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE"), CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT"), string.Empty, string.Empty, false, App.IsUSerLoggedIn) { CloseButtonCommand = CloseConfirmPopupCommand };

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _infoIconTappedCommand = value; }
        }
        /// <summary>
        /// Gets the alert icon tapped command.
        /// </summary>
        /// <value>The alert icon tapped command.</value>
        public ICommand AlertIconTappedCommand
        {
            get
            {
                // Shows whatever alertPopupTitle and alertPopupMessage hold when it runs, so
                // callers must write them first. Executing it before any alert click shows empty
                // strings.
                return _alertIconTappedCommand ?? (_alertIconTappedCommand = new Command(() =>
                {
                    try
                    {
                        IsConfirmPopupVisible = true;
                        ConfirmPopUpContentView = null;
                        ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(alertPopupTitle, alertPopupMessage, string.Empty, string.Empty, false, App.IsUSerLoggedIn) { CloseButtonCommand = CloseConfirmPopupCommand };

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _alertIconTappedCommand = value; }
        }

        public ICommand PendingDocumentSelectCommand
        {
            get
            {
                // CanExecute is false while IsBusy is set, so taps are refused during a load or a
                // detail request. The item is passed unchanged to GetPendingDocumentDetail.
                return _pendingDocumentSelectCommand ?? (_pendingDocumentSelectCommand = new Command<DocumentInfo>((obj) =>
                {
                    try
                    {
                        GetPendingDocumentDetail(obj);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _pendingDocumentSelectCommand = value; }
        }

        public ICommand CompletedDocumentSelectCommand
        {
            get
            {
                return _completedDocumentSelectCommand ?? (_completedDocumentSelectCommand = new Command<DocumentInfo>((obj) =>
                {
                    try
                    {

                        // Only a document whose IsSigned equals 1 is downloaded. Any other value
                        // makes the tap do nothing.
                        if (obj.IsSigned.Equals(1))
                        {
                            DownnloadCompletedDocument(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _completedDocumentSelectCommand = value; }
        }

        public ICommand OtherDcoumentSelectCommand
        {
            get
            {
                return _otherDcoumentSelectCommand ?? (_otherDcoumentSelectCommand = new Command<OtherDocument>((obj) =>
                {
                    try
                    {
                        // Documents flagged RequireDocumentToCollectPII are not downloaded, and
                        // the tap has no other effect.
                        if (!obj.RequireDocumentToCollectPII)
                        {
                            DownnloadDocument(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _otherDcoumentSelectCommand = value; }
        }
        #endregion
    }
}
