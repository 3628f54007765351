/*
 * Lets the user edit one direct deposit record from the payment information step: bank name,
 * routing and account numbers, payment distribution type and, for fixed-amount distributions, the
 * deposit amount. The constructor builds the entries, the amount grid and the footer buttons in
 * code, starting from the given DirectDeposit and the parent PaymentInformationPageViewModel.
 * Choosing a distribution opens DynamicSelectionPage with this view model. The list's SelectedItem
 * binding then writes into SelectedPaymentDistributionType, which changes the deposit at once and
 * reloads the parent's grids. Saving copies the entry texts into that same DirectDeposit object,
 * reloads the parent grids and navigates back.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Add Payment Detail Page View Model.
    /// </summary>
    public class AddPaymentDetailPageViewModel : BaseDetailViewModel
    {
        #region Private Member

        /// <summary>
        /// Holds the value last passed to CommonSelectionCommand; SelectedItemCommand sets it back
        /// to 0 after a tap.
        /// </summary>
        private int commonSelection;
        /// <summary>
        /// Typed to the payment information page view model, next to the deposit and background
        /// info models.
        /// </summary>
        private PaymentInformationPageViewModel paymentInformationPageView;
        private DirectDeposit directDeposit;
        private BackgroundInfoResponse backgroundInfoResponse;
        private string paymentDistTypeIDCaption;
        private SelectListItem selectedPaymentDistributionType;
        private ListView commonListView;
        private ICommand commonSelectionCommand;
        private ICommand selectedItemCommand;
        private ICommand clearCommand;

        #endregion Private Member

        #region Constructor

        /// <summary>
        /// Opened from a direct deposit row of the payment information step; the entries start
        /// with that record's bank details.
        /// </summary>
        public AddPaymentDetailPageViewModel(PaymentInformationPageViewModel paymentInformationPageViewModel, DirectDeposit deposit)
        {
            try
            {
                paymentInformationPageView = paymentInformationPageViewModel;
                directDeposit = deposit;
                // Any null along this chain leaves the header null instead of throwing.
                DetailPageHeader = paymentInformationPageView.PaymentInfoDetails.EnrollmentTemplateInfo?.EnrollmentPanelInfoList?.FirstOrDefault()?.Caption;
                // The order bank name, routing number, account number matters: ExecuteSaveCommand
                // reads these entries back by index 0, 1 and 2.
                DynamicGridContent.Children.Add(new Entry { Text = deposit.BankName, AutomationId = "PaymentDetailBankNameEntry" });
                DynamicGridContent.Children.Add(new Entry { Text = deposit.RoutingNum, AutomationId = "PaymentDetailRoutingNumEntry" });
                DynamicGridContent.Children.Add(new Entry { Text = deposit.AcctNum, AutomationId = "PaymentDetailAcctNumEntry" });
                // Example: a PaymentDistributionTypeID of 3 matches the list item whose Value is
                // "3". If there is no match or no list, the description stored on the deposit is
                // shown.
                PaymentDistTypeIDCaption = paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.PaymentDistributionTypes?.FirstOrDefault(x => x.Value == directDeposit.PaymentDistributionTypeID?.ToString())?.Text ?? directDeposit.PaymentDistributionTypeDesc;
                PaymentInfoDetailGrid.Children.Add(new Label { Text = paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.DepositAmt?.Caption, AutomationId = "PaymentDetailDepositAmtLabel" });
                // Placed in row 1, under the caption label in row 0.
                Entry depositAmtEntry = new Entry { Text = deposit.DepositAmt.ToString(), Keyboard = Keyboard.Numeric, AutomationId = "PaymentDetailDepositAmtEntry" };
                Grid.SetRow(depositAmtEntry, 1);
                PaymentInfoDetailGrid.Children.Add(depositAmtEntry);
                // The amount is shown only for fixed-amount distributions, and ExecuteSaveCommand
                // reads it only while the grid is visible.
                PaymentInfoDetailGrid.IsVisible = deposit.PaymentDistributionTypeID == (int)PaymentDistributionType.Deposit_fixed_amounts;
                // Two equal star columns: Cancel sits in column 0 by default and Save in column 1.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                // Cancel only goes back. A distribution type already chosen stays on the deposit,
                // because the setter applies it at once, but typed bank details are dropped.
                Button cancelButton = new Button() { Style = (Style)Application.Current.Resources["formPage_button"], AutomationId = "PaymentDetailCancelButton", Text = CultureUtility.GetResxNameByValue("Cancel"), Command = new Command(() => AppNavigationService.GoBack()) };
                // IsEnabled is read from the parent's edit mode only here, so a later change there
                // does not update the button.
                Button saveButton = new Button() { Style = (Style)Application.Current.Resources["formPage_buttonPrimary"], AutomationId = "PaymentDetailSaveButton", Text = CultureUtility.GetResxNameByValue("Btn_Save"), Command = new Command(ExecuteSaveCommand), IsEnabled = PaymentdistTypeDropdownListIsEnabled };
                Grid.SetColumn(saveButton, 1);
                FooterButtonsContent.Children.Add(cancelButton);
                FooterButtonsContent.Children.Add(saveButton);
                IsFooterButtonsVisible = true;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the page can open with part of its controls built.
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        public string PaymentDistributionTypeLabelCaption => paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.PaymentDistributionTypeID?.Caption;

        /// <summary>The deposit's distribution; a choice from the list replaces it.</summary>
        public string PaymentDistTypeIDCaption
        {
            get => paymentDistTypeIDCaption;
            set => SetProperty(ref paymentDistTypeIDCaption, value);
        }

        /// <summary>
        /// The distribution chosen from PaymentInfo.PaymentDistributionTypes goes onto the deposit
        /// and its row; a fixed amount shows the deposit amount's entry.
        /// </summary>
        public SelectListItem SelectedPaymentDistributionType
        {
            get => selectedPaymentDistributionType;
            set
            {
                SetProperty(ref selectedPaymentDistributionType, value);
                // A null selection clears both the ID and the description on the deposit.
                directDeposit.PaymentDistributionTypeID = value != null ? Convert.ToInt32(value.Value) : (int?)null;
                directDeposit.PaymentDistributionTypeDesc = value?.Text;
                PaymentDistTypeIDCaption = value?.Text;
                // A null ID never equals the fixed-amount value, so clearing the type hides the
                // amount grid.
                PaymentInfoDetailGrid.IsVisible = directDeposit.PaymentDistributionTypeID == (int)PaymentDistributionType.Deposit_fixed_amounts;
                // The parent's rows are rebuilt right away, so the new distribution shows there
                // before Save is pressed.
                paymentInformationPageView.LoadPaymentInfoGrids();
            }
        }

        public bool PaymentdistTypeDropdownListIsEnabled => paymentInformationPageView.EnableEditMode;

        /// <summary>The bank name, routing and account number entries of the record.</summary>
        public StackLayout DynamicGridContent { get; } = new StackLayout();

        public Grid FooterButtonsContent { get; } = new Grid();

        /// <summary>The deposit amount, entered when the distribution is a fixed amount.</summary>
        public Grid PaymentInfoDetailGrid { get; } = new Grid();

        public ListView CommonListView
        {
            // Created on first read, so the page always binds to a list even before LoadCommonList
            // runs.
            get => commonListView ?? (commonListView = new ListView());
            set => SetProperty(ref commonListView, value);
        }

        #endregion

        #region Commands

        /// <summary>76 (MultiSelectTypes.PaymentDistribution) opens the distribution types.</summary>
        public ICommand CommonSelectionCommand
        {
            get => commonSelectionCommand ?? (commonSelectionCommand = new Command<int>((obj) =>
            {
                try
                {
                    commonSelection = obj;
                    // Only the payment distribution kind opens a list; any other value is stored
                    // and nothing more happens.
                    if (commonSelection == (int)MultiSelectTypes.PaymentDistribution)
                    {
                        LoadCommonList();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => commonSelectionCommand = value;
        }

        /// <summary>The tapped item reaches SelectedPaymentDistributionType through the list's binding; this closes the list.</summary>
        public ICommand SelectedItemCommand
        {
            get => selectedItemCommand ?? (selectedItemCommand = new Command<object>((obj) =>
            {
                try
                {
                    // The selection has already reached SelectedPaymentDistributionType through
                    // the binding, so this only closes the list. It cannot run while IsBusy is
                    // set.
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs even if GoBack throws, so the selection kind never stays set.
                    commonSelection = 0;
                }
            }, (_) => !IsBusy));
            set => selectedItemCommand = value;
        }

        public ICommand ClearCommand
        {
            get => clearCommand ?? (clearCommand = new Command<string>((fieldName) =>
            {
                try
                {
                    // Only "paymentdisttypeid" is handled. Clearing goes through the setter, so
                    // the deposit's type and description are emptied and the amount grid is
                    // hidden.
                    if (fieldName == "paymentdisttypeid")
                    {
                        SelectedPaymentDistributionType = null;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set => clearCommand = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps the entered bank details in the record; they are sent with the payment
        /// information when the step is saved.
        /// </summary>
        private void ExecuteSaveCommand()
        {
            try
            {
                // If fewer than three entries are found, the indexing below throws, the error is
                // logged and the page stays open without navigating back.
                var entries = DynamicGridContent.Children.OfType<Entry>().ToList();
                directDeposit.BankName = entries[0].Text;
                directDeposit.RoutingNum = entries[1].Text;
                directDeposit.AcctNum = entries[2].Text;
                // An empty or unparsable amount leaves the previous DepositAmt unchanged. The
                // parse follows the current culture's number format.
                if (PaymentInfoDetailGrid.IsVisible && decimal.TryParse(PaymentInfoDetailGrid.Children.OfType<Entry>().First().Text, out decimal amount))
                {
                    directDeposit.DepositAmt = amount;
                }
                // The parent grids are reloaded before going back, so the edited record is shown
                // on return.
                paymentInformationPageView.LoadPaymentInfoGrids();
                AppNavigationService.GoBack();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Lists PaymentInfo.PaymentDistributionTypes on the selection page, bound to
        /// SelectedPaymentDistributionType.
        /// </summary>
        private void LoadCommonList()
        {
            // A new list is built each time the selection opens, so it always reflects the current
            // distribution types.
            CommonListView = new ListView { Style = (Style)Application.Current.Resources["selectListMenuWrapper"], Margin = new Thickness(-20, 0, 0, 0), SeparatorVisibility = SeparatorVisibility.None, HasUnevenRows = true, SelectionMode = ListViewSelectionMode.Single, AutomationId = "PaymentDetailCommonList" };
            CommonListView.ItemTemplate = new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"] };
                Label label = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"] };
                label.SetBinding(Label.TextProperty, "Text");
                stackLayout.Children.Add(label);
                stackLayout.Children.Add(new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"] });
                return new ViewCell { View = stackLayout };
            });
            // A tap is routed to SelectedItemCommand, which closes the page.
            CommonListView.Behaviors.Add(new Utilities.Behaviors.EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            TitleName = PaymentDistributionTypeLabelCaption;
            CommonListView.ItemsSource = paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.PaymentDistributionTypes;
            // The binding is by name, so it writes into SelectedPaymentDistributionType on the
            // list's binding context. The selection page is opened with this view model.
            CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedPaymentDistributionType));
            // Navigation is posted to the main thread after the list is fully set up.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<AddPaymentDetailPageViewModel>(new DynamicSelectionPage(false), this);
            });
        }

        #endregion

    }
}
