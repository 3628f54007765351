/*
 * Shows one document as a labelled summary and lets the user switch between that summary and an
 * attachments list. The constructor stores the document and tab id, sets the header, builds the
 * summary grid inside DucumentsDetailScrollview, adds an Attachments tab (ID 5), and then calls
 * LoadNMIOptionsData(0) to show the summary. The tab id decides the rows: 1 gives signed date and
 * status, and any other value gives description and selected status. Choosing option 5 builds a
 * fresh attachments view model. Each step logs its own exceptions instead of throwing.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.Controls;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Documents details Page ViewModel.
    /// </summary>
    public class DocumentsDetailsPageViewModel : BaseDetailWithTabViewModel
    {
        #region local variables
        /// <summary>
        /// local variable for holding Supplier Documents TabId
        /// </summary>
        private int supplierDocumentsTabId;
        /// <summary>
        /// Holds DucumentsDetailsGrid
        /// </summary>
        private Grid _ducumentsDetailGrid;
        /// <summary>
        /// Holds DocumentsDetailsStackLayout
        /// </summary>
        private StackLayout _documentsDetailsStackLayout;
        /// <summary>
        /// Holds DucumentsDetailScrollview
        /// </summary>
        private ScrollView _ducumentsDetailScrollview;
        /// <summary>
        /// Holds DucumentsDetailsContentView
        /// </summary>
        private ContentView _ducumentsDetailsContentView;
        /// <summary>
        /// Holds DocumentAttachmentsVM
        /// </summary>
        private DocumentAttachmentsListPageViewModel _documentAttachmentsVM;

        /// <summary>
        /// Holds ConfirmPopUpContentView
        /// </summary>
        private ContentView _confirmPopUpContentView;
        #endregion

        #region properties
        /// <summary>
        /// Selected Document
        /// </summary>
        private DocumentsData selectedDocument { get; set; }
        /// <summary>
        /// Holds DucumentsDetailGrid
        /// </summary>
        public Grid DucumentsDetailGrid
        {
            get { return _ducumentsDetailGrid; }
            set { SetProperty(ref _ducumentsDetailGrid, value); }
        }
        /// <summary>
        /// Holds DocumentsDetailsStackLayout
        /// </summary>
        public StackLayout DocumentsDetailsStackLayout
        {
            get { return _documentsDetailsStackLayout; }
            set { SetProperty(ref _documentsDetailsStackLayout, value); }
        }
        /// <summary>
        /// Holds DucumentsDetailScrollview
        /// </summary>
        public ScrollView DucumentsDetailScrollview
        {
            // Created lazily on first read, so LoadDocumentDetailSummary can set Padding and
            // Content without assigning a view first.
            get { return _ducumentsDetailScrollview ?? (_ducumentsDetailScrollview = new ScrollView()); }
            set
            {
                // A null assignment is ignored, which keeps the existing scroll view and its
                // content in place.
                if (value != null)
                    SetProperty(ref _ducumentsDetailScrollview, value);
            }

        }
        /// <summary>
        /// Holds DucumentsDetailsContentView
        /// </summary>
        public ContentView DucumentsDetailsContentView
        {
            get { return _ducumentsDetailsContentView; }
            set { SetProperty(ref _ducumentsDetailsContentView, value); }
        }
        /// <summary>
        /// Holds DocumentAttachmentsVM
        /// </summary>
        public DocumentAttachmentsListPageViewModel DocumentAttachmentsVM
        {
            get { return _documentAttachmentsVM; }
            set { SetProperty(ref _documentAttachmentsVM, value); }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentsDetailsPageViewModel"/> class.
        /// </summary>
        public DocumentsDetailsPageViewModel(DocumentsData documentsData, int supplierDocumentsTabId)
        {
            try
            {
                // The stored tab id also picks the summary rows and is passed on to the
                // attachments view model.
                this.supplierDocumentsTabId = supplierDocumentsTabId;
                // A tab id of exactly 1 uses the document header, and every other value uses the
                // diversity certification header.
                DetailPageHeader = supplierDocumentsTabId == 1 ? CultureUtility.GetResxNameByValue("LBL_Document") : CultureUtility.GetResxNameByValue("HDR_DIVERSITY_CERTIFICATION");
                 selectedDocument= documentsData;
                // The summary is built first, so the scroll view that option 0 displays already
                // holds the document rows.
                LoadDocumentDetailSummary();
                LoadMoreInfoData();
                LoadNMIOptionsData(0);
            }
            catch (Exception ex)
            {
                // If any step throws, the steps after it are skipped: a failed summary means no
                // Attachments tab is added and nothing is shown.
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Confirmation popup
        /// <summary>
        /// contentview to show popup
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get { return this._confirmPopUpContentView; }
            set
            {
                this.SetProperty(ref _confirmPopUpContentView, value);
            }
        }
        #endregion

        #region Load Documents Details Summary
        /// <summary>
        /// This Method is used to Load Document Details on Page.
        /// </summary>
        private void LoadDocumentDetailSummary()
        {
            try
            {
                // Bottom padding is 60 while the other sides are 22, which leaves extra space
                // below the last row.
                DucumentsDetailScrollview.Padding = new Thickness(22, 22, 22, 60);

                DucumentsDetailsContentView = new ContentView();
                DocumentsDetailsStackLayout = new StackLayout();

                int rowCount = 0;

                // Three auto-height rows are enough because both branches place exactly three
                // labels, in rows 0, 1 and 2.
                Grid documentsDetailsLayout = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
                documentsDetailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                documentsDetailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                documentsDetailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
   

              
                    SmartContentPageLabel document = new SmartContentPageLabel()
                    {
                        Caption =  CultureUtility.GetResxNameByValue("LBL_Document"),
                        AutomationId = "DocumentsDetailPageDocumentsValue",                      
                        Text = selectedDocument.DisplayedDocumentName
                    };
                // If the document has any expired attachment, its name is shown in the same red
                // that status 4 uses.
                if (selectedDocument.HasExpiredAttachments)
                {
                    document.DataLabelColor = "#FF0000";

                }

                Grid.SetRow(document, rowCount);
                    documentsDetailsLayout.Children.Add(document);
                    rowCount++;

                    // Tab 1 adds DateApproved and the coloured status. Otherwise Notes is shown as
                    // the description, and the status text appears under the "Selected" caption.
                    if (supplierDocumentsTabId == 1)
                    {
                    
                        SmartContentPageLabel signedDate = new SmartContentPageLabel()
                        {
                            Caption = CultureUtility.GetResxNameByValue("Signed_Date"),
                            AutomationId = "DocumentsDetailPageSignedDateValue",
                            Text = selectedDocument.DateApproved
                        };

                        Grid.SetRow(signedDate, rowCount);
                        documentsDetailsLayout.Children.Add(signedDate);
                        rowCount++;

                        SmartContentPageLabel status = new SmartContentPageLabel()
                        {
                            Caption = CultureUtility.GetResxNameByValue("Status"),
                            AutomationId = "DocumentsDetailPageStatusValue",
                            Text = selectedDocument.DocumentStatus,
                            DataLabelColor = GetDocumentStatusLabelColor(selectedDocument.DocumentStatusID)
                        };
                        Grid.SetRow(status, rowCount);
                        documentsDetailsLayout.Children.Add(status);
                    }
                    else
                    {
                    SmartContentPageLabel description = new SmartContentPageLabel()
                    {
                        Caption =  CultureUtility.GetResxNameByValue("Description"),
                        AutomationId = "DocumentsDetailPageDescriptionValue",                       
                        Text = selectedDocument.Notes
                    };
                    Grid.SetRow(description, rowCount);
                        documentsDetailsLayout.Children.Add(description);
                        rowCount++;

                    SmartContentPageLabel selected = new SmartContentPageLabel()
                    {
                        Caption =  CultureUtility.GetResxNameByValue("Selected"),
                        AutomationId = "DocumentsDetailPageSelectedValue",                       
                        Text = selectedDocument.DocumentStatus,
                        DataLabelColor = GetDocumentStatusLabelColor(selectedDocument.DocumentStatusID)
                    };
                    Grid.SetRow(selected, rowCount);
                        documentsDetailsLayout.Children.Add(selected);
                    }
                        // The nesting is grid into stack layout, stack layout into content view,
                        // and content view into the scroll view.
                        DocumentsDetailsStackLayout.Children.Add(documentsDetailsLayout);


                DucumentsDetailsContentView.Content = DocumentsDetailsStackLayout;
                DucumentsDetailScrollview.Content = DucumentsDetailsContentView;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
        #region Load More Info Data

        /// <summary>
        /// This Method is used to load More Info data
        /// </summary>
        private void LoadMoreInfoData()
        {
            try
            {
                // TabID 5 matches the case in LoadNMIOptionsData that opens the attachments list,
                // and each call appends another entry.
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = 5 });

                // A tab already chosen in the base class is kept as the secondary tab; otherwise
                // the first option, here Attachments, is used.
                if (currentTab != null)
                {
                    secondaryTab = this.currentTab;
                    SecondaryCaption = secondaryTab.TabCaption;
                }
                else {
                    secondaryTab = MoreInfoOptions.FirstOrDefault();
                    // The count check keeps the caption as an empty string when no options exist,
                    // instead of reading a caption from null.
                    SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : String.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Tab Navigation

        /// <summary>
        /// This Method is used to handle the more info tab navigation
        /// </summary>
        /// <param name="nmiOption">Selected tab- base or more info</param>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                // Footer buttons are hidden for every option, including ones not handled below.
                IsFooterContentButtonsVisible = false;
                switch (nmiOption)
                {
                    case 0:
                        // Option 0 puts the prebuilt summary back into the detail area and clears
                        // the secondary-tab flag.
                        this.DetailContentView.Content = DucumentsDetailScrollview;
                        SecondaryClicked = false;
                        break;
                    case 5:
                        // A new attachments view model is created each time, with this page passed
                        // in, and it replaces any earlier one.
                        DocumentAttachmentsVM = new DocumentAttachmentsListPageViewModel(selectedDocument, supplierDocumentsTabId, this);
                        this.DetailContentView.Content = AppNavigationService.GetContentView(DocumentAttachmentsVM);
                        break;
                    default:
                        // Unknown options leave the current content as it is.
                        IsFooterContentButtonsVisible = false;
                        break;

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }


        #endregion

        #region GetDocumentStatusLabelColor

        /// <summary>
        /// Return LableColor for Status based on status
        /// </summary>
        /// <param name="statusID"></param>
        /// <returns></returns>
        private string GetDocumentStatusLabelColor(int statusID)
        {
            // The default grey applies to statuses 3, 5–8 and any unlisted id. Only 4 (red), 9
            // (orange) and 10 (green) differ; for example, 9 returns "#FFA500".
            string color = "#CC444444";
            switch (statusID)
            {
                case 3:
                    return color;
                case 4:
                    color = "#FF0000";
                    return color;
                case 5:
                    return color;
                case 6:
                    return color;
                case 7:
                    return color;
                case 8:
                    return color;
                case 9:
                    color = "#FFA500";
                    return color;
                case 10:
                    color = "#008000";
                    return color;
                default:
                    return color;
            }
        }

        #endregion
    }
}
