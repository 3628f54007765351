/*
 * Base class for page view models, giving them property change notification, shared navigation and
 * popup commands, visibility flags for views to bind, and network tracking. Changes go through
 * SetProperty into a weak event manager, so subscribers are held weakly and need not unsubscribe
 * for the view model to be collected. Commands are created lazily on first read, and subclasses
 * can replace them through the setters. The constructor subscribes to connectivity changes through
 * a weak reference and copies each connectivity state into the shared ServiceCaller. Dispose or
 * the finalizer removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.IServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable, IViewModelLifecycle
    {

        #region Declaration

        private ObservableCollection<LeftNavigationData> _leftMenuItems;
        /// <summary>
        /// Stores the PropertyChanged handlers through weak references, so a bound view does not
        /// keep this view model alive.
        /// </summary>
        private readonly DelegateWeakEventManager _propertyChangedEventManager = new DelegateWeakEventManager();
        private ICommand _hamburgerTappedCommand;
        private ICommand _goBackCommand;
        private ICommand _cancelButtonCommand;
        private ICommand _okButtonCommand;
        private ICommand _closeConfirmPopupCommand;
        private ICommand _closeButtonCommand;
        private ICommand _privacyPolicyCommand;
        private ICommand _contactUsCommand;

        private IAsyncCommand<string> _openEmailCommand;

        private string _notificationText;
        /// <summary>
        /// Resolved once per instance at construction from the resource key, so a later culture
        /// change does not update it unless ButtonText is set again.
        /// </summary>
        private string _buttonText = CultureUtility.GetResxNameByValue("Btn_OK");
        private bool _isVisibleHamburgerIcon;
        private bool _isVisibleGoBackIcon;
        private bool _isVisibleUpArrowIcon;
        private bool _isVisibleDownArrowIcon;

        private bool _isConfirmPopupVisible;
        private bool _isFooterButtonsVisible;
        private bool _isFooterContentButtonsVisible;
        private bool _isMoreInfoPopupVisible;
        private bool _isApprovePopupVisible;
        /// <summary>
        /// The search and NMI icons start visible, unlike the other icon flags.
        /// </summary>
        private bool _isVisibleSearchIcon = true;
        private bool _isVisibleNMIIcon = true;
        private object _selectedItem;
        private string _selectiontype;
        private ObservableCollection<DropDownItem> _selectionlist;
        private bool _isPopUpActionVisible;
        private bool _isEmailSupressedVisible;
        private bool _isPNHandlingConfirmPopUpVisible;
        /// <summary>
        /// Starts at 90 even though the footer content flag starts false. Only the
        /// IsFooterContentButtonsVisible setter keeps the two in step.
        /// </summary>
        private int _footerContentHeight = 90;

        #endregion

        #region Property

        /// <summary>
        /// These service properties resolve from DependencyService on every read rather than
        /// caching the instance.
        /// </summary>
        public IServices.INavigationService AppNavigationService => DependencyService.Get<IServices.INavigationService>();
        public IServiceCaller ServiceCaller => DependencyService.Get<IServiceCaller>();
        public IServices.IViewLocator ViewLocatorService => DependencyService.Get<IServices.IViewLocator>();
        /// <summary>
        /// Resolves the registered IDialogService and casts it, so that implementation must also
        /// implement ILoggerService or every log call throws InvalidCastException.
        /// </summary>
        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();
        public IDialogService DialogService => DependencyService.Get<IDialogService>();

        public ObservableCollection<LeftNavigationData> LeftMenuItems// Only raise the change when the collection actually changes.
        {
            get => _leftMenuItems;
            set
            {
                if (value != _leftMenuItems) SetProperty(ref _leftMenuItems, value);
            }
        }

        public ICommand HamburgerTappedCommand
        {
            // Created on first read and then reused. It toggles the root page's flyout menu and
            // reports itself unavailable while IsBusy is true.
            get => _hamburgerTappedCommand ??= new Command(obj =>
                    {
                        App.RootPage.IsPresented = !App.RootPage.IsPresented;
                    }, _ => !IsBusy);
            // Assigning null makes the next read build the default command again, because the
            // getter uses ??=.
            set => _hamburgerTappedCommand = value;
        }

        public virtual ICommand GoBackCommand
        {
            get => _goBackCommand ??= new Command(async obj => await AppNavigationService.NavigateBack(), _ => !IsBusy);
            set => _goBackCommand = value;
        }

        public ICommand CancelButtonCommand
        {
            get
            {
                // Cancel, Close and OK all only hide the push notification confirm popup. The
                // catch hides it again and logs, so the popup closes even if a property change
                // handler throws.
                return _cancelButtonCommand ??= new Command(() =>
                    {
                        try
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                        }
                        catch (Exception ex)
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                            LoggerService.LogException(ex);
                        }
                    });
            }
            set => _cancelButtonCommand = value;
        }

        public virtual ICommand OkButtonCommand
        {
            // Virtual so a subclass can give OK real behavior. Unlike Cancel and Close, it reports
            // itself unavailable while IsBusy is true.
            get => _okButtonCommand ??= new Command(obj =>
                    {
                        try
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                        }
                        catch (Exception ex)
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                            LoggerService.LogException(ex);
                        }
                    }, _ => !IsBusy);
            set => _okButtonCommand = value;
        }

        public ICommand CloseConfirmPopupCommand
        {
            get => _closeConfirmPopupCommand ??= new Command(() => IsConfirmPopupVisible = false);
            set => _closeConfirmPopupCommand = value;
        }

        public ICommand CloseButtonCommand
        {
            get
            {
                return _closeButtonCommand ??= new Command(() =>
                    {
                        try
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                        }
                        catch (Exception ex)
                        {
                            IsPNHandlingConfirmPopUpVisible = false;
                            LoggerService.LogException(ex);
                        }
                    });
            }
            set => _closeButtonCommand = value;
        }

        public ICommand PrivacyPolicyCommand
        {
            // The command parameter from the view becomes the page name passed to the privacy
            // policy view model.
            get => _privacyPolicyCommand ??= new Command<string>(OpenPrivacyPolicyPopup);
            set => _privacyPolicyCommand = value;
        }

        public ICommand ContactUsCommand
        {
            get => _contactUsCommand ??= new Command(ContactUsOpenMethod);
            set => _contactUsCommand = value;
        }

        public IAsyncCommand<string> OpenEmailCommand
        {
            // The bound parameter is the recipient address handed to OpenEmail.
            get => _openEmailCommand ??= new AsyncCommand<string>(OpenEmail);
            set => _openEmailCommand = value;
        }

        public string NotificationText
        {
            get => _notificationText;
            set
            {
                SetProperty(ref _notificationText, value);
            }
        }

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                SetProperty(ref _buttonText, value);
            }
        }

        public bool IsVisibleHamburgerIcon
        {
            get => _isVisibleHamburgerIcon;
            set
            {
                SetProperty(ref _isVisibleHamburgerIcon, value);
            }
        }

        public bool IsVisibleGoBackIcon
        {
            get => _isVisibleGoBackIcon;
            set
            {
                SetProperty(ref _isVisibleGoBackIcon, value);
            }
        }

        public bool IsVisibleSearchIcon
        {
            get => _isVisibleSearchIcon;
            set
            {
                SetProperty(ref _isVisibleSearchIcon, value);
            }
        }

        public bool IsVisibleUpArrowIcon
        {
            get => _isVisibleUpArrowIcon;
            set
            {
                SetProperty(ref _isVisibleUpArrowIcon, value);
            }
        }

        public bool IsVisibleDownArrowIcon
        {
            get => _isVisibleDownArrowIcon;
            set
            {
                SetProperty(ref _isVisibleDownArrowIcon, value);
            }
        }

        public bool IsVisibleNMIIcon
        {
            get => _isVisibleNMIIcon;
            set
            {
                SetProperty(ref _isVisibleNMIIcon, value);
            }
        }

        public bool IsConfirmPopupVisible
        {
            get => _isConfirmPopupVisible;
            set => SetProperty(ref _isConfirmPopupVisible, value);
        }

        public bool IsFooterButtonsVisible
        {
            get => _isFooterButtonsVisible;
            set => SetProperty(ref _isFooterButtonsVisible, value);
        }

        public int FooterContentHeight
        {
            get => _footerContentHeight;
            set => SetProperty(ref _footerContentHeight, value);
        }

        public bool IsFooterContentButtonsVisible
        {
            get => _isFooterContentButtonsVisible;
            set
            {
                // Height is set before the flag, so listeners see 90 (shown) or 0 (hidden) before
                // the visibility change itself is raised.
                FooterContentHeight = value ? 90 : 0;
                SetProperty(ref _isFooterContentButtonsVisible, value);
            }
        }

        public bool IsMoreInfoPopupVisible
        {
            get => _isMoreInfoPopupVisible;
            set => SetProperty(ref _isMoreInfoPopupVisible, value);
        }
        public bool IsApprovePopupVisible
        {
            get => _isApprovePopupVisible;
            set => SetProperty(ref _isApprovePopupVisible, value);
        }

        private string _titleName = string.Empty;
        public string TitleName
        {
            get => _titleName;
            set { SetProperty(ref _titleName, value); }
        }
        public object SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
        public string SelectionType
        {
            get => _selectiontype;
            set => SetProperty(ref _selectiontype, value);
        }
        public ObservableCollection<DropDownItem> SelectionList
        {
            get => _selectionlist;
            set => SetProperty(ref _selectionlist, value);
        }

        public bool IsPopUpActionVisible
        {
            get => _isPopUpActionVisible;
            set => SetProperty(ref _isPopUpActionVisible, value);
        }

        public bool IsEmailSupressedVisible
        {
            get => _isEmailSupressedVisible;
            set
            {
                // The assigned value is ignored, and the session's email suppressed flag is stored
                // instead. Assigning anything only re-reads the session.
                SetProperty(ref _isEmailSupressedVisible, App.UserSession.IsEmailSupressed);
            }
        }

        // Push notification-based confirmation popup
        public bool IsPNHandlingConfirmPopUpVisible
        {
            get => _isPNHandlingConfirmPopUpVisible;
            set
            {
                SetProperty(ref _isPNHandlingConfirmPopUpVisible, value);
            }
        }
        /// <summary>
        /// A plain auto property: changes raise no PropertyChanged, so bindings to it are not
        /// refreshed.
        /// </summary>
        public bool IsNotConnected { get; set; }
        private string _detailPageHeader = string.Empty;
        public string DetailPageHeader
        {
            get => _detailPageHeader;
            set
            {
                // Null or empty values are ignored, so the header keeps its previous text and
                // cannot be cleared through this setter.
                if (!string.IsNullOrEmpty(value))
                    SetProperty(ref _detailPageHeader, $"{value}");
            }
        }
        private string _detailPageHeader1 = string.Empty;
        public string DetailPageHeader1
        {
            get => _detailPageHeader1;
            set
            {
                if (!string.IsNullOrEmpty(value))
                    SetProperty(ref _detailPageHeader1, $"{value}");
            }
        }
        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        string title = string.Empty;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        bool isSubsequentCall;
        public bool IsSubsequentCall
        {
            get => isSubsequentCall;
            set => SetProperty(ref isSubsequentCall, value);
        }

        /// <summary>
        /// Computed on each read and never announced through PropertyChanged. With no main page it
        /// returns false, and a square page (height equal to width) also counts as not portrait.
        /// </summary>
        public bool IsPortrait
        {
            get
            {
                if (Application.Current.MainPage == null)
                    return false;

                return Application.Current.MainPage.Height > Application.Current.MainPage.Width;
            }
        }

        private  bool _isVisibleSearch;
        public bool IsVisibleSearch
        {
            get => _isVisibleSearch;
            set
            {
                SetProperty(ref _isVisibleSearch, value);
            }
        }
        private int _footerButtonHeight;
        public int FooterButtonHeight
        {
            get => _footerButtonHeight;
            set => SetProperty(ref _footerButtonHeight, value);
        }
        private bool _isRequiredFieldsValidationFrameVisible;
        public bool IsRequiredFieldsValidationFrameVisible
        {
            get => _isRequiredFieldsValidationFrameVisible;
            set => SetProperty(ref _isRequiredFieldsValidationFrameVisible, value);
        }
        /// <summary>
        /// Phones get a top margin of -60 to pull content up, and tablets get none. The choice is
        /// made once, when the instance is created.
        /// </summary>
        private Thickness _tabletBaseStackLayoutContainerMargin =
            (Device.Idiom == TargetIdiom.Tablet)
                ? new Thickness(0)
                : new Thickness(0, -60, 0, 0);
        public Thickness TabletBaseStackLayoutContainerMargin
        {
            get => _tabletBaseStackLayoutContainerMargin;
            set => SetProperty(ref _tabletBaseStackLayoutContainerMargin, value);
        }

        /// <summary>
        /// Tablets fill the available height, while phones center the container vertically.
        /// </summary>
        private LayoutOptions _tabletBaseStackLayoutContainerVerticalOptions =
               (Device.Idiom == TargetIdiom.Tablet)
                   ? LayoutOptions.Fill
                   : LayoutOptions.Center;

        public LayoutOptions TabletBaseStackLayoutContainerVerticalOptions
        {
            get => _tabletBaseStackLayoutContainerVerticalOptions;
            set => SetProperty(ref _tabletBaseStackLayoutContainerVerticalOptions, value);
        }

        /// <summary>
        /// Returns false and raises nothing when the default comparer finds the values equal.
        /// Otherwise it stores the value, runs onChanged before the notification, and raises
        /// PropertyChanged with the caller's property name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Unlike SetProperty, it skips the equality check: assigning 5 over 5 still raises
        /// PropertyChanged and returns true.
        /// </summary>
        protected bool SetNumericProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        private bool _isContactUsVisible;

        public bool IsContactUsVisible
        {
            get => _isContactUsVisible;
            set
            {
                SetProperty(ref _isContactUsVisible, value);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Handlers are kept by the weak event manager rather than a delegate field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedEventManager.AddEventHandler(value);
            remove => _propertyChangedEventManager.RemoveEventHandler(value);
        }

        #endregion
        /// <summary>
        /// Called whenever a property on the view model is changed
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed</param>
        private void OnPropertyChanged([CallerMemberName] in string propertyName = "")
        {
            // The event name passed here must match the name the manager stores the handlers
            // under, which is the PropertyChanged event itself.
            _propertyChangedEventManager.RaiseEvent(this, new PropertyChangedEventArgs(propertyName), nameof(PropertyChanged));
        }

        #region Constructor
        public BaseViewModel()
        {
            // Connectivity.ConnectivityChanged is a static event, so a direct handler would keep
            // every view model alive. The weak reference lets this instance be collected, and the
            // handler then removes itself on the next connectivity change.
            var weakSelf = new WeakReference<BaseViewModel>(this);
            EventHandler<ConnectivityChangedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (weakSelf.TryGetTarget(out var vm))
                    vm.Connectivity_ConnectivityChanged(s, e);
                else
                    Connectivity.ConnectivityChanged -= handler;
            };
            // Kept in a field so Dispose and the finalizer can remove the same delegate instance
            // that was added.
            _connectivityHandler = handler;
            Connectivity.ConnectivityChanged += _connectivityHandler;
            // Any access level other than Internet, such as Local or None, counts as not
            // connected. ServiceCaller is a shared service, so the most recently constructed or
            // notified view model sets its flag.
            IsNotConnected = Connectivity.NetworkAccess != NetworkAccess.Internet;
            ServiceCaller.IsNotConnected = IsNotConnected;
        }

        #endregion


        #region Finalize and Dispose

        /// <summary>
        /// Removing the handler here and again in Dispose(false) does no harm, because removing an
        /// absent delegate has no effect.
        /// </summary>
        ~BaseViewModel()
        {
            Connectivity.ConnectivityChanged -= _connectivityHandler;
            Dispose(false);
        }


        private EventHandler<ConnectivityChangedEventArgs> _connectivityHandler;
        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {

            // Guards against repeated Dispose calls, so the second and later calls do nothing.
            if (_disposed)
                return;

            Connectivity.ConnectivityChanged -= _connectivityHandler;
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // The subscription is already removed, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IViewModelLifecycle implementation
        /// <summary>
        /// Default lifecycle hooks that do nothing, for subclasses to override.
        /// </summary>
        public virtual Task BeforeFirstShown() => Task.CompletedTask;
        public virtual Task AfterDismissed() => Task.CompletedTask;
        #endregion

        /// <summary>
        /// Runs on each connectivity change. It updates the local flag and ServiceCaller, and shows
        /// the no-internet dialog for any state other than Internet, including when the connection
        /// is only partly lost.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            IsNotConnected = !(e.NetworkAccess == NetworkAccess.Internet);
            ServiceCaller.IsNotConnected = IsNotConnected;
            if (e.NetworkAccess != NetworkAccess.Internet)
            {
                DialogService.InfoDailog("Oops, looks like you don't have internet connection", "");
            }
        }

        private void OpenPrivacyPolicyPopup(string pageName)
        {
            // Closes the flyout menu first, so the privacy page is not covered by the menu.
            if (App.RootPage != null)
                App.RootPage.IsPresented = false;

            try
            {
                // Navigation is queued on the main thread. The catch only covers queuing the call,
                // because the lambda runs later, outside this try.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var privacyPolicyViewModel = new PrivacyPolicyPageViewModel();
                    privacyPolicyViewModel.PageName = pageName;

                    // A signed-in user gets the page pushed onto the navigation stack. Otherwise
                    // it replaces the main page.
                    if (App.IsUSerLoggedIn)
                        AppNavigationService.NavigateTo(privacyPolicyViewModel);
                    else
                        AppNavigationService.PresentAsMainPage(privacyPolicyViewModel);
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private void ContactUsOpenMethod()
        {
            // A signed-in user navigates to the contact page. Otherwise the inline contact section
            // is toggled instead.
            if (App.IsUSerLoggedIn)
            {
                if (App.RootPage != null)
                    App.RootPage.IsPresented = false;

                AppNavigationService.NavigateTo(new ContactUsPageViewModel());
            }
            else
            {
                IsContactUsVisible = !IsContactUsVisible;
            }
        }
        public void RefreshPullCount(int ObjectId)
        {
            try
            {
                // Does nothing unless the flyout's binding context is a NavigationCommonViewModel
                // with a menu loaded. The ObjectId is passed on to refresh its notification
                // counts.
                if (App.RootPage != null && App.RootPage.Flyout != null)
                {
                    var viewModel = App.RootPage.Flyout.BindingContext as NavigationCommonViewModel;
                    if (viewModel != null && viewModel.LeftMenuItems != null)
                    {
                        viewModel.GetNotificationCounts(ObjectId);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private async Task OpenEmail(string email)
        {
            try
            {
                // Opens the platform mail composer with the single given address as recipient.
                // Failures, such as no mail app being available, are logged rather than thrown to
                // the command.
                var message = new EmailMessage
                {
                    To = new List<string> { email }
                };
                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
