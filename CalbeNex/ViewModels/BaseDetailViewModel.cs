/*
 * Holds the shared bindable state for detail pages: the bottom more-info popup flag, primary and
 * secondary captions, cancel reasons and selection, the no-records flag, detail content, the
 * track-code view model and the more-info tabs. Several getters lazily create an empty object, so
 * bindings never read null. Several setters ignore null or empty input, so once such a value is
 * set it can only be replaced, never cleared.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class BaseDetailViewModel : BaseViewModel
    {
        #region Private Variables
        private bool _isBottomMoreInfoPopupVisible;
        private List<DropDownItem> _cancelReasons;
        private DropDownItem _selectedCancelReason;
        private bool _isVisibleNoRecords;
        /// <summary>
        /// A public field, so replacing the collection raises no change notification.
        /// </summary>
        public ObservableCollection<DeclineReason> DeclineReasons;
        private bool _secondaryClicked;
        /// <summary>
        /// The primary caption starts as the localized "Summary" text, and the secondary caption
        /// starts empty.
        /// </summary>
        private string _primaryCaption = CultureUtility.GetResxNameByValue("Summary", false);
        private string _secondaryCaption = string.Empty;
        private ContentView _detailContentView;
        private TrackCodePageViewModel _trackCodeViewModel;
        private ObservableCollection<MoreInfoTab> _moreInfoOptions;

        #endregion

        #region Public Properties

        public bool IsBottomMoreInfoPopupVisible
        {
            get => _isBottomMoreInfoPopupVisible;
            set
            {
                SetProperty(ref _isBottomMoreInfoPopupVisible, value, nameof(IsBottomMoreInfoPopupVisible));
            }
        }

        public string PrimaryCaption
        {
            get => _primaryCaption;
            set
            {
                // Null or empty input is ignored, so an assignment can change the caption but
                // never blank it.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _primaryCaption, value, nameof(PrimaryCaption));
                }
               
            }
        }
        public List<DropDownItem> CancelReasons
        {
            get
            {
               
                // Created empty on first read. The setter skips SetProperty, so replacing the list
                // notifies no bindings.
                return _cancelReasons ?? (_cancelReasons = new List<DropDownItem>());
            }
            set { _cancelReasons = value; }
        }
        public DropDownItem SelectedCancelReason
        {
            get
            {
                // Reading with no selection stores a new empty item. Assigning null is ignored, so
                // a selection can only be replaced by another item.
                return _selectedCancelReason ?? (_selectedCancelReason = new DropDownItem());
            }
            set
            {
                if (value != null)
                    SetProperty(ref _selectedCancelReason, value, nameof(SelectedCancelReason));
            }
        }

        public string SecondaryCaption {
            get => _secondaryCaption;
            set
            {
                // Starts empty; once given text, it cannot be set back to empty through this
                // setter.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _secondaryCaption, value, nameof(SecondaryCaption));
                }
                
            }
        }

        public bool IsVisibleNoRecords
        {
            get { return _isVisibleNoRecords; }
            set { SetProperty(ref _isVisibleNoRecords, value, nameof(IsVisibleNoRecords)); }
        }

        public bool SecondaryClicked
        {
            get { return _secondaryClicked; }
            set
            {
                SetProperty(ref _secondaryClicked, value, nameof(SecondaryClicked));
            }
        }

        public ContentView DetailContentView {
            // Created on first read without raising a notification; later assignments notify
            // bindings as usual.
            get { return _detailContentView ?? (_detailContentView = new ContentView()); }
            set
            {
                SetProperty(ref _detailContentView, value, nameof(DetailContentView));
            }
        }

        public TrackCodePageViewModel TrackCodeViewModel
        {
            get => _trackCodeViewModel;
            set => SetProperty(ref _trackCodeViewModel, value, nameof(TrackCodeViewModel));
        }

        public ObservableCollection<MoreInfoTab> MoreInfoOptions
        {
            get { return _moreInfoOptions ?? (_moreInfoOptions = new ObservableCollection<MoreInfoTab>()); }
            set
            {
                // Null assignments are ignored, so the getter's lazily created collection, or a
                // collection assigned later, is kept.
                if (value != null)
                    SetProperty(ref _moreInfoOptions, value, nameof(MoreInfoOptions));
            }
        }
        #endregion
    }
}
