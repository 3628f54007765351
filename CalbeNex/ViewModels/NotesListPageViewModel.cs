/*
 * Hosts the notes list page, embedding a content view for a new NotesListContentPageViewModel,
 * which starts loading notes as it is constructed.
 */
using Xamarin.Forms;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class NotesListPageViewModel : BaseListViewModel
    {
        public NotesListPageViewModel()
        {
            IsVisibleSearchIcon = false;
            DetailPageHeader = CultureUtility.GetResxNameByValue("Notes");
            // Works before any assignment because the NotesContentView getter creates an empty
            // ContentView on first read.
            NotesContentView.Content = AppNavigationService.GetContentView(new NotesListContentPageViewModel());
        }
        private ContentView _notesContentView;
        public ContentView NotesContentView
        {
            get
            {
                // Created on first read, so the constructor can set its Content directly.
                return _notesContentView ?? (_notesContentView = new ContentView());
            }
            set
            {
                SetProperty(ref _notesContentView, value);
            }
        }
    }
}
