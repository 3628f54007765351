
/*
 * Drives the emergency-contact form view: the constructor builds the popup and selection commands,
 * attaches an EmergencyInfoPageViewModel as binding context and then loads it. Loading fills the
 * phone-type pickers, awaits the view model's emergency info and initializes the city. Saving goes
 * through the Yes popup command, awaits the view model's save and, only on success, raises
 * _notifyParent and cancels the scheduled resume-later background job. Text-changed handlers strip
 * a trailing non-digit character from numeric entries, and return-key handlers drop focus from the
 * street and email fields.
 */
namespace CalbeNex.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using CalbeNex.ViewModels;
    using CalbeNex.CoreServices;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Plugin.Fingerprint;
    using Xamarin.CommunityToolkit.Extensions;
    using Matcha.BackgroundService;
    using Newtonsoft.Json;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : ContentView
    {
        /// <summary>
        /// Raised only after a successful save, with ReportType.AddressInfomationSubmited; nothing
        /// is raised when no handler is attached.
        /// </summary>
        public event EventHandler<ReportEventArgs> _notifyParent;
        public ICommand commonSelectionCommand;
        /// <summary>
        /// The underscore fields hold the command instances created in the constructor, and the
        /// properties below expose them read-only for binding.
        /// </summary>
        public ICommand _confirmNoCommand;
        public ICommand _confirmYesCommand;
        public ICommand _changeRequestCommand;
        public ICommand confirmNoCommand { get { return _confirmNoCommand; } }

        public ICommand confirmYesCommand { get { return _confirmYesCommand; } }

        public ICommand changeRequestCommand { get { return _changeRequestCommand; } }
        public EmergencyInfoPage()
        {
            InitializeComponent();



            _changeRequestCommand = new Command(ChangeRequestTapped);


            // Yes hides the confirmation popup and starts the save; OnSave also hides the popup
            // before its own work.
            _confirmYesCommand = new Command(() =>
            {
                PopupConfirmYes.IsVisible = false;

                //Save Data;
                OnSave();

               

            });

            // No only records the choice and hides the popup, so nothing is saved.
            _confirmNoCommand = new Command(() =>
            {

                Analytics.TrackEvent("Enrollment resume - Emergency Information No button");

                PopupConfirmYes.IsVisible = false;
            });

            commonSelectionCommand = new Command<BindEditableState>(executeCommonSelectionCommand);


            // The view model must be attached before LoadModel, which reads it through the
            // ViewModel property.
            BindingContext = new EmergencyInfoPageViewModel();
            LoadModel();
        }

        public async void executeCommonSelectionCommand(BindEditableState state)
        {
            // Options are rebuilt only when the drop-down is being shown; a null state or any
            // other state does nothing.
            if (state != null && state.State == BindEditableState.BindableState.DropDownShow)
            {
                LoadEmergencyOptions();
                await Task.Delay(500);
            }
        }

        public async void LoadModel()
        {
     
         
            // While the view model is busy, loading is skipped entirely and only the Android label
            // hiding is applied.
            if (ViewModel.IsBusy == true)
            {

                //fixed for android any how statelabel is too big in Android so hiding it only
                if (Device.RuntimePlatform == Device.Android)
                {
                    stateLabel.IsVisible = false;
                    stateLabelAlt.IsVisible = false;
                }
                return;
            }
            // Picker options are filled before the awaited load, and InitCity runs only after that
            // load finishes.
            LoadEmergencyOptions();

            await ViewModel.LoadEmergencyInfo();
            ViewModel.InitCity();

            SetAutoPosition();
            if (Device.RuntimePlatform == Device.Android)
            {
                stateLabel.IsVisible = false;
                stateLabelAlt.IsVisible = false;
            }
        }



        /// <summary>
        /// Returns null if BindingContext holds an object of another type, because of the as cast.
        /// </summary>
        public EmergencyInfoPageViewModel ViewModel => BindingContext as EmergencyInfoPageViewModel;


        /// <summary>
        /// Specify the default position of the iOS autocomplete control loaded from Xaml, Android do not need that.
        /// </summary>
        public void SetAutoPosition()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                //iOS sepcific binding by xaml so iOS do not need to set by logic.
            }



        }


        #region  虚拟回车事件。
        public void OnReturnStreet(object sender, EventArgs e)
        {
            // Does nothing while the street field is hidden.
            if (ViewModel.IsStreetShow == false) return;

            edtStreet.Unfocus();

            if (NonEditable == false)
            {
                edtStreet.Unfocus();

            }
        }
        public void OnReturnEmail(object sender, EventArgs e)
        {

             

            // Exceptions from unfocusing or the Android relayout are only written to the console
            // and are not rethrown.
            try
            {
                edtEmail.Unfocus();

                if (Device.RuntimePlatform == Device.Android)
                {
                    scrollView.RequestLayout();
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }



        }
        #endregion

        #region 字符串验证
        private void NumberPhoneValidation(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            String val = entry.Text;
            // Only the last character is checked, so typing "12a" gives "12". Setting entry.Text
            // raises TextChanged again, and that second pass finds a digit at the end and stops.
            if (val.Length > 0 && (val[val.Length - 1] < '0' || val[val.Length - 1] > '9'))
            {
                entry.Text = val.Remove(val.Length - 1);// remove last char
            }

            Console.WriteLine(DateTime.Now.ToString() + ":" + e.NewTextValue);
        }
        /// <summary>
        /// This is a global event for all numbers and decimal point only event, simply register it to any control who needs this setting.
        /// Global event has overhead of forwarding from Input control to Content View than to Main Page.
        /// But There is not a good method to link to input control directly in Xaml.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numberDotOnlyValidation(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            String val = entry.Text;
            // Same rule as NumberPhoneValidation except that '.' is also kept, so "3.5" passes
            // while "3.5x" becomes "3.5".
            if (val.Length > 0 && ((val[val.Length - 1] < '0' || val[val.Length - 1] > '9') && val[val.Length - 1] != '.'))
            {
                entry.Text = val.Remove(val.Length - 1);// remove last char
            }

            Console.WriteLine(e.NewTextValue);
        }
        #endregion

        #region Button OK Action handler
        async void OnSave()
        {

            PopupConfirmYes.IsVisible = false;


            Analytics.TrackEvent("Enrollment Ellario Platform -Emergency information Resume later");



            await ViewModel.SaveEmergencyInfo();

            Analytics.TrackEvent("Enrollment Ellario Platform -Emergency information Resume later saved");


            //pressed yes and submitted.
            if (ViewModel.IsSaved == true)
            {
                //inform parent saving is done.
                if (this._notifyParent != null)
                    this._notifyParent(this, new ReportEventArgs(ReportEventArgs.ReportType.AddressInfomationSubmited));

                await BackgroundScheduler.Instance.CancelJob("EnrollmentResumeLater");
            }
        }



        #endregion

        public async void LoadEmergencyOptions()
        {


            // Values "1", "2" and "3" are the stored codes for home, cell and work, while the
            // display text comes from Messages.
            var pickerItems = new List<DropDownItem>() {
                                     new DropDownItem{ Text=Messages.Options_Home ,Value = "1"},
                                     new DropDownItem{Text=Messages.Options_Cell ,Value = "2"},
                                     new DropDownItem{Text=Messages.Options_Work ,Value = "3"}};

            // Both pickers share the same list instance.
            this.typePhoneOptions.ItemsSource = pickerItems;
            this.typeAltPhoneOptions.ItemsSource = pickerItems;




            var result = await SettingLoad.GetList();
        }
    }
}
