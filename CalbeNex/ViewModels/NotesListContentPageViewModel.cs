/*
 * Shows a paged history of notes for the Note held in App.ApplicationDataViewModel.
 * LoadNotesHistory asks the host for ten notes at a time, using the count of rows already received
 * as the offset. ItemTresholdReachedCommand calls it again for later pages until the host's
 * RecordCount is reached. Every received row is kept in TotalNotesHisotryList, cleaned rows
 * collect in TempNotesHisotryList, and NotesHisotryList is rebuilt from the latter after each
 * page. Choosing a note stores it in SelectedNotes, builds a grid of its share-with groups and
 * navigates to the details page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.IServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class NotesListContentPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// The note context read in the constructor. The request fields and the add-note rule all
        /// come from it.
        /// </summary>
        private Note note;
        /// <summary>
        /// Every row the host returned, kept or not. Its Count is the next page's offset and is
        /// compared with RecordCount to decide when loading is done. All three list getters create
        /// an empty list on first read, and their setters ignore null.
        /// </summary>
        private List<NoteHistory> _totalNotesHisotryList;
        private ObservableCollection<NoteHistory> _notesHisotryList;
        /// <summary>
        /// Only rows with non-empty Note text and a NotesID above zero, after cleanup. It grows
        /// across pages and is the source of NotesHisotryList.
        /// </summary>
        private List<NoteHistory> _tempnotesHisotryList;
        public List<NoteHistory> TotalNotesHisotryList { get => _totalNotesHisotryList ?? (_totalNotesHisotryList = new List<NoteHistory>()); set { if (value != null) { SetProperty(ref _totalNotesHisotryList, value); } } }
        public ObservableCollection<NoteHistory> NotesHisotryList { get => _notesHisotryList ?? (_notesHisotryList = new ObservableCollection<NoteHistory>()); set { if (value != null) { SetProperty(ref _notesHisotryList, value); } } }

        public List<NoteHistory> TempNotesHisotryList { get => _tempnotesHisotryList ?? (_tempnotesHisotryList = new List<NoteHistory>()); set { if (value != null) { SetProperty(ref _tempnotesHisotryList, value); } } }
        /// <summary>
        /// These are copied from note on every load and then sent in the request.
        /// </summary>
        public int ClientID { get; set; }
        public int PKID { get; set; }
        public int ObjectID { get; set; }
        public int RequisitionTypeID { get; set; }
        public bool IsPIReq { get; set; }

        NoteHistory _selectedNotes;
        public NoteHistory SelectedNotes
        {
            get
            {
                return _selectedNotes;
            }
            set
            {
                SetProperty(ref _selectedNotes, value);
            }
        }

        /// <summary>
        /// Rebuilt by NavigateToNotesDetailsPage for the selected note, with one row per share-with
        /// group.
        /// </summary>
        Grid _shareWithGrid;

        public Grid ShareWithGrid
        {
            get
            {
                return _shareWithGrid;
            }
            set
            {
                SetProperty(ref _shareWithGrid, value);
            }
        }

        bool _showAddNoteButton;

        public bool ShowAddNoteButton
        {
            get
            {
                return _showAddNoteButton;
            }
            set
            {
                SetProperty(ref _showAddNoteButton, value);
            }
        }

        bool _isHeaderVisible;

        public bool IsHeaderVisible
        {
            get
            {
                return _isHeaderVisible;
            }
            set
            {
                SetProperty(ref _isHeaderVisible, value);
            }
        }

        /// <summary>
        /// note comes from an "as" cast. If App.ApplicationDataViewModel is not a Note, reading
        /// ShowAddNoteButton throws and the catch logs it; no load starts and
        /// ItemTresholdReachedCommand stays null. The first load runs before the paging command
        /// exists, with isFromLoadMore false.
        /// </summary>
        public NotesListContentPageViewModel()
        {
            try
            {
                IsVisibleNoRecords = false;
                note = App.ApplicationDataViewModel as Note;
                IsHeaderVisible = ShowAddNoteButton = note.ShowAddNoteButton;
                LoadNotesHistory();
                // Fetches the next page. Its CanExecute is false while a load is in flight.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadNotesHistory(true);
                },
                _ =>
                {
                    return !IsBusy;
                });
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        ICommand _addNoteCommand;
        public ICommand AddNoteCommand
        {
            get
            {
                // Passes this view model to the add-note page. IsRequiredNote is true only when
                // note exists and its ObjectID is 46.
                return _addNoteCommand ?? (_addNoteCommand = new Command((obj) =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new AddNotePageViewModel(this) { IsRequiredNote = note != null && note.ObjectID == 46 }, false);
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }, _ =>
                {
                    return !IsBusy;
                }));
            }
            set
            {
                _addNoteCommand = value;
            }
        }

        ICommand _notesDetailPageCommand;
        public ICommand NotesDetailPageCommand
        {
            get
            {
                // SelectedNotes must be set before navigating, because NavigateToNotesDetailsPage
                // reads it to build the grid.
                return _notesDetailPageCommand ?? (_notesDetailPageCommand = new Command<NoteHistory>((NoteHistory selectedItem) =>
                {
                    try
                    {
                        SelectedNotes = selectedItem;
                        NavigateToNotesDetailsPage();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set
            {
                _notesDetailPageCommand = value;
            }
        }
        /// <summary>
        /// Pages through the note history. Example with a host RecordCount of 25: calls send
        /// offsets 0, 10 and 20, leaving 25 rows. The next call finds 25 &gt;= 25, sets
        /// ItemTreshold to -1 and returns without a request. IsBusy set here is cleared on that
        /// early return or in the callback's finally block.
        /// </summary>
        public void LoadNotesHistory(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // While the list is empty this check is skipped, so the first call always reaches
                // the host whatever RecordCount holds.
                if (TotalNotesHisotryList.Any() && TotalNotesHisotryList.Count >= RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }
                bool hasPermission = true;
                if (TotalNotesHisotryList.Count <= 0 || TotalNotesHisotryList.Count < RecordCount)
                {
                    // A fresh load resets ItemTreshold to 1; load-more calls leave it as it is.
                    if (!isFromLoadMore)
                    {
                        ItemTreshold = 1;
                    }
                    ClientID = note.ClientID;
                    // When ObjectID is 14 and IsPIReq is false, ReqSubID is sent as PKID;
                    // otherwise note.PKID is sent.
                    PKID = note.ObjectID == 14 && !note.IsPIReq ? note.ReqSubID : note.PKID;
                    ObjectID = note.ObjectID;
                    RequisitionTypeID = note.RequisitionTypeID;
                    IsPIReq = note.IsPIReq;
                    // VendorID is sent only for vendor users whose VendorContatcs is loaded,
                    // otherwise null. OffSet is the number of rows already received, and PageSize
                    // fixes the page at ten.
                    var request = new NotesHistoryRequest()
                    {
                        ClientID = ClientID,
                        PKID = PKID,
                        LoggedonUser = App.UserSession.LoggedonUser,
                        ObjectID = ObjectID,
                        VendorID = App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor && App.UserSession.VendorContatcs!=null? App.UserSession.VendorContatcs.VendorID : (int?)null ,
                        OffSet = TotalNotesHisotryList.Count,
                        PageSize = 10,
                        RequisitionTypeID = RequisitionTypeID,
                        IsPIReq = IsPIReq,
                        IsSOWRequisition = note.IsSOWRequisition,
                        ObjectSubtypeID = note.ObjectSubtypeID,
                        ReqDistID = note.ReqDistID,
                        UserID = App.UserSession.LoggedonUser.UserID,
                        UserTypeID = App.UserSession.LoggedonUser.UserType,
                        UserPreferredLanguageID = App.UserSession.LoggedonUser.UserPreferredLanguageID,
                        UserPreferredCNLanguageID = App.UserSession.LoggedonUser.UserPreferredCNLanguageID
                    };

                    ServiceCaller.CallHostService(request, "GetNotesHistoryRequest", (NotesHistoryResponse result) =>
                    {
                        try
                        {
                            if (result.ResultSuccess)
                            {
                                // RecordCount is refreshed from each successful response, so the
                                // next completion check uses the host's latest total.
                                RecordCount = result.RecordCount;

                                // Only ObjectID 8 and 9 check a permission; every other object
                                // keeps hasPermission true.
                                switch (ObjectID)
                                {
                                    case 8:
                                        hasPermission = PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcename", RequisitionTypeID, 5, false);
                                        break;

                                    case 9:
                                        hasPermission = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcename", RequisitionTypeID, 9, false);
                                        break;
                                }

                                // Every row goes into the total, including those the filter below
                                // drops, so the offset matches what the host has already sent.
                                TotalNotesHisotryList.AddRange(result.MELBETONoteList);
                                foreach (var item in result.MELBETONoteList.Where(x => !string.IsNullOrEmpty(x.Note) && x.NotesID > 0))
                                {
                                    // CreatedBy is blanked only when the permission check failed
                                    // and the creator's user type is Admin. Otherwise a null
                                    // CreatedBy becomes an empty string.
                                    item.CreatedBy = hasPermission || item.CreatedByUserTypeID != (int)UserType.Admin ? item.CreatedBy ?? string.Empty : string.Empty;
                                    // Line breaks become spaces; for example, "a", a new line,
                                    // then "b" gives "a b".
                                    item.Note = item.Note.Replace(Environment.NewLine, " ");
                                    TempNotesHisotryList.Add(item);
                                }
                                // NotesHisotryList is replaced by a new collection holding every
                                // kept row so far, not appended to.
                                NotesHisotryList = TempNotesHisotryList.ToObservableCollection();
                            }
                            else
                            {
                                DialogService.ShowMessage(result,"");
                            }
                            // Runs after success or failure. An empty list shows the no-records
                            // state and sets ItemTreshold to -1, the same value used once all
                            // records are loaded.
                            IsVisibleNoRecords = NotesHisotryList.Count == 0;
                            if (NotesHisotryList.Count == 0)
                            {
                                ItemTreshold = -1;
                            }
                        }
                        catch (Exception ex) { LoggerService.LogException(ex); }
                        finally { IsBusy = false; }
                    });
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Rebuilds ShareWithGrid from scratch on each call, so groups from a previously selected
        /// note never remain.
        /// </summary>
        private void NavigateToNotesDetailsPage()
        {
            try
            {
                ShareWithGrid = new Grid();
                ShareWithGrid.ColumnSpacing = 0;
                ShareWithGrid.Margin = 0;
                var details = SelectedNotes;
                if (details != null)
                {
                    // Rows are added only when the note has email-to or share-with groups;
                    // otherwise the grid stays empty.
                    if ((details.EmailToGroups != null && details.EmailToGroups.Count > 0) || (details.ShareWithGroups != null && details.ShareWithGroups.Count > 0))
                    {
                        ShareWithGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                        ShareWithGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                        ShareWithGrid.RowSpacing = 14;
                        int stackpanelIndex = 0;
                        for (int i = 0; i < details.ShareWithGroupsWithTotalCount.Count; i++)
                        {
                            // Each entry's Item1 is split on ')'. For "(3)Team" the parts are "(3"
                            // and "Team". The first part, with '(' removed, becomes "3" in the
                            // filled frame in column 0, and the last becomes the underlined "Team"
                            // label in column 1. Text without ')' gives one part, used in both
                            // places.
                            List<string> stringList = details.ShareWithGroupsWithTotalCount[i].Item1.Split(')').ToList();
                            string roundBracketValue = stringList.FirstOrDefault().ToString();

                            Label label = new Label()
                            {
                                Padding = new Thickness(8, 0),
                                TextColor = Color.FromHex("#293F96"),
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Start,
                                Text = stringList.LastOrDefault(),
                                TextDecorations = TextDecorations.Underline,
                                FontFamily = "FontRegular",
                                FontSize = 15
                            };

                            Label innerLabel = new Label();
                            Frame innerLabelFrame = new Frame()
                            {
                                BackgroundColor = Color.FromHex("#293F96"),
                                HasShadow = false,
                                CornerRadius = 12,
                                Margin = 0,
                                Padding = new Thickness(8, 0, 8, 2),
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Start,
                                Content = innerLabel
                            };
                            innerLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_readOnlyGroup_data"];
                            innerLabel.Padding = new Thickness(5, 0);
                            innerLabel.Text = roundBracketValue.Replace("(", "");
                            innerLabel.TextColor = Color.White;
                            // Each group takes its own row, indexed by stackpanelIndex.
                            ShareWithGrid.Children.Add(innerLabelFrame, 0, stackpanelIndex);
                            ShareWithGrid.Children.Add(label, 1, stackpanelIndex);
                            stackpanelIndex++;
                        }
                    }
                }
                // Hides the footer buttons and sets the header on this view model. It then
                // navigates, passing this view model along with a new NotesDetailsPageViewModel.
                IsFooterButtonsVisible = false;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Notes_Details");
                AppNavigationService.NavigateTo(this, new NotesDetailsPageViewModel());
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }
    }
}
