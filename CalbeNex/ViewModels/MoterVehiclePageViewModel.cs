/*
 * Backs a form for adding or editing one driver's-license record, made of a license number and an
 * issuing state, that belongs to the background-information page. The constructor takes the parent
 * view model, copies field definitions from the parent's response, fills in values when an
 * existing record is passed in, and builds footer buttons to match the mode. Save and delete build
 * a MotorVehiclesActionRequest and send it through ServiceCaller. On success, the returned
 * MotorVehicleInfo is pushed back into the parent, the page navigates back, and the parent is
 * asked to redraw. Choosing a state opens a DynamicSelectionPage whose list feeds SelectedState
 * and returns to this page when a row is tapped.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;
using static CalbeNex.App;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    public class MoterVehiclePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Parent page model; save and delete write their results back into it and ask it to reload
        /// its motor-vehicle content.
        /// </summary>
        private BackgroundInfoPageViewModel? backgroundInfoPageViewModel;
        /// <summary>
        /// Parent's cached response, used for the field definitions and for the StatesList shown by
        /// the state picker; stays null when the parent has none.
        /// </summary>
        private BackgroundInfoResponse? backgroundInfoResponse;
        private CustomizedField? _state;
        private SelectListItem? _selectedState;
        private CustomizedField? _licenseNumb;
        private MemberMotorVehicle? _moterHistory;
        /// <summary>
        /// Starts true and is overwritten with the parent's value in the constructor.
        /// </summary>
        private bool _enableEditMode = true;
        private Grid? _footerButtonsContent;
        private bool _allowEdit;
        private bool _allowAdd;
        private ListView? _commonListView;
        /// <summary>
        /// moterMember is the record to edit, and passing null opens the page in add mode. Any
        /// exception during setup is logged and swallowed, which can leave fields unset and the
        /// footer unbuilt.
        /// </summary>
        public MoterVehiclePageViewModel(BackgroundInfoPageViewModel backgroundInfo, MemberMotorVehicle? moterMember = null)
        {
            try
            {
                // Header is the localized Add or Edit text, a space, then the localized
                // driver-license label.
                DetailPageHeader = (moterMember == null ? CultureUtility.GetResxNameByValue("Add") : CultureUtility.GetResxNameByValue("Edit")) + " " + CultureUtility.GetResxNameByValue("LBL_DRIVER_LICENSE");
                backgroundInfoPageViewModel = backgroundInfo;
                if (backgroundInfoPageViewModel.BackgroundInfoResponse != null)
                {
                    backgroundInfoResponse = backgroundInfoPageViewModel.BackgroundInfoResponse;
                }

                this.EnableEditMode = backgroundInfoPageViewModel.EnableEditMode;

                // A supplied record switches the page to edit mode, and the AllowEdit setter also
                // sets AllowAdd to the opposite value.
                if (moterMember != null)
                {
                    MoterHistory = moterMember;
                    this.AllowEdit = true;
                }
                else
                {
                    this.AllowEdit = false;
                    // In add mode MoterHistory falls back to the parent's template record, so
                    // ResourceCode and ResourceID sent on save still come from the server data.
                    if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo != null && backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo.MemberMotorVehicle != null)
                    {
                        MoterHistory = backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo.MemberMotorVehicle;
                    }
                }
                // The template is looked up again regardless of mode, because the field settings
                // below come only from it.
                MemberMotorVehicle? moterMotorVehicle = null;
                if (backgroundInfoResponse != null && backgroundInfoResponse.BackgroundInfo != null && backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo != null && backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo.MemberMotorVehicle != null)
                {
                    moterMotorVehicle = backgroundInfoResponse.BackgroundInfo.MotorVehicleInfo.MemberMotorVehicle;
                }

                // The field definitions (caption, visibility, required, modifiable, default)
                // always come from the parent's MemberMotorVehicle and not from the edited record.
                // If the parent has none, LicenseNumb and State stay null, validation skips both
                // fields, and saving sends no state value.
                if (MoterHistory != null && moterMotorVehicle != null)
                {
                    // New CustomizedField objects are built rather than reusing the template's
                    // own, so typing into the form never changes the parent's template; the
                    // template's FieldValue is not copied.
                    LicenseNumb = new CustomizedField()
                    {
                        Caption = moterMotorVehicle.LicenseNumb.Caption,
                        IsVisible = moterMotorVehicle.LicenseNumb.IsVisible,
                        IsRequired = moterMotorVehicle.LicenseNumb.IsRequired,
                        IsModify = moterMotorVehicle.LicenseNumb.IsModify,
                        DefaultValue = moterMotorVehicle.LicenseNumb.DefaultValue
                    };

                    State = new CustomizedField()
                    {
                        Caption = moterMotorVehicle.State.Caption,
                        IsVisible = moterMotorVehicle.State.IsVisible,
                        IsRequired = moterMotorVehicle.State.IsRequired,
                        IsModify = moterMotorVehicle.State.IsModify,
                        DefaultValue = moterMotorVehicle.State.DefaultValue
                    };

                    if (AllowEdit)
                    {
                        // Edit mode fills the values from the record being edited.
                        LicenseNumb.FieldValue = MoterHistory.LicenseNumb.FieldValue;
                        State.FieldValue = MoterHistory.State.FieldValue;

                        // The picker item is found by comparing each StatesList Value with the
                        // stored state after trimming, so a stored "TX " selects the item whose
                        // Value is "TX". If nothing matches, SelectedState stays null, and
                        // validation then treats the state as missing.
                        SelectedState = backgroundInfoResponse?.BackgroundInfo?.MotorVehicleInfo?.StatesList?.FirstOrDefault(state => state.Value == MoterHistory?.State?.FieldValue?.Trim());
                    }
                    else
                    {
                        SelectedState = null;
                    }
                }
                // The footer layout depends on AllowEdit and AllowAdd, so it has to run after the
                // mode is set.
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #region [Properities]
        public CustomizedField? State { get => _state; set => this.SetProperty(ref _state, value); }
        public SelectListItem? SelectedState { get => _selectedState; set => this.SetProperty(ref _selectedState, value); }
        public CustomizedField? LicenseNumb { get => _licenseNumb; set => this.SetProperty(ref _licenseNumb, value); }
        /// <summary>
        /// Never returns null, because the first read creates and stores an empty
        /// MemberMotorVehicle.
        /// </summary>
        public MemberMotorVehicle MoterHistory { get => _moterHistory ??= new MemberMotorVehicle(); set => this.SetProperty(ref _moterHistory, value); }
        public bool EnableEditMode { get => _enableEditMode; set => this.SetProperty(ref _enableEditMode, value); }
        /// <summary>
        /// Created lazily on first read, then replaced by LoadFooterButton.
        /// </summary>
        public Grid FooterButtonsContent { get => _footerButtonsContent ??= new Grid(); set => this.SetProperty(ref _footerButtonsContent, value); }
        /// <summary>
        /// AllowEdit and AllowAdd are kept as opposites only through this setter; assigning
        /// AllowAdd directly does not update AllowEdit.
        /// </summary>
        public bool AllowEdit
        {
            get => _allowEdit;
            set
            {
                this.SetProperty(ref _allowEdit, value);
                AllowAdd = !value;
            }
        }
        public bool AllowAdd { get => _allowAdd; set => this.SetProperty(ref _allowAdd, value); }
        /// <summary>
        /// LoadCommonList replaces this with a freshly configured list each time the state picker
        /// opens.
        /// </summary>
        public ListView? CommonListView { get => _commonListView ??= new ListView(); set => this.SetProperty(ref _commonListView, value); }
        #endregion
        #region [Commands]

        private ICommand? _clearCommand;
        /// <summary>
        /// Receives the field name from the view as the command parameter; HandleClearCommand
        /// decides which names it accepts.
        /// </summary>
        public ICommand? ClearCommand
        {
            get
            {
                return _clearCommand ??= new Command<string>(HandleClearCommand);
            }
            set
            {
                _clearCommand = value;
            }
        }

        private ICommand? _selectedItemCommand;
        public ICommand? SelectedItemCommand
        {
            get
            {
                // Runs when a picker row is tapped and only navigates back, because the tapped
                // item reaches SelectedState through the list's SelectedItem binding. Reports
                // itself not executable while IsBusy is true.
                return this._selectedItemCommand ??= new Command<object>(obj =>
                {
                    try
                    {
                        this.AppNavigationService!.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                },
                _ => !this.IsBusy);
            }
            set
            {
                this._selectedItemCommand = value;
            }
        }

        private ICommand? _saveCommand;
        public ICommand? SaveCommand
        {
            get
            {
                // SaveMoterInfo returns as soon as the request is sent and the reply arrives in
                // its callback, so this catch sees only errors from validation or from building
                // the request.
                return _saveCommand ??= new Command(async () =>
                {
                    try
                    {
                        SaveMoterInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                _saveCommand = value;
            }
        }

        private ICommand? _deleteCommand;
        public ICommand? DeleteCommand
        {
            get
            {
                // Only starts the confirmation dialog; the request itself is sent from the dialog
                // callback.
                return _deleteCommand ??= new Command(() =>
                {
                    try
                    {
                        DeleteMoterInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                _deleteCommand = value;
            }
        }

        private ICommand? _commonSelectionCommand;
        public ICommand? CommonSelectionCommand
        {
            get
            {
                // Opens the state picker; the command parameter is ignored.
                return _commonSelectionCommand ??= new Command((obj) =>
                {
                    try
                    {
                        LoadCommonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            set
            {
                _commonSelectionCommand = value;
            }
        }
        #endregion

        #region [User Defined Method]

        /// <summary>
        /// Nothing is sent unless the user confirms the dialog.
        /// </summary>
        private void DeleteMoterInfo()
        {
            DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_RECORD_CONFIRMATION"), CultureUtility.GetResxNameByValue("Alert"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_OK"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_CANCEL"), re =>
            {
                if (re)
                {
                    // A second confirmed delete is ignored while a request is outstanding; IsBusy
                    // is cleared in the callback's finally block.
                    if (this.IsBusy)
                    {
                        return;
                    }
                    this.IsBusy = true;
                    // Identifies the row by MemMVID. The Delete button is built only in edit mode,
                    // where MoterHistory is the record that was passed in.
                    var motorVehicleAction = new MotorVehiclesActionRequest
                    {
                        EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                        ActionName = "DELETE",
                        PkID = MoterHistory.MemMVID,
                        LoggedonUser = UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<MotorVehiclesActionRequest, MotorVehiclesActionResponse>(
                        motorVehicleAction,
                        "MotorVehiclesActionRequest",
                        response =>
                            {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        DialogService.ShowMessage(response, "Alert");
                                        // The parent's MotorVehicleInfo is replaced before
                                        // LoadMotorVehicleContent runs, so the redraw uses the
                                        // server's updated list.
                                        backgroundInfoPageViewModel!.MotorVehicleInfo = response.MotorVehicleInfo;
                                        AppNavigationService!.GoBack();
                                        backgroundInfoPageViewModel.LoadMotorVehicleContent();
                                        // The null-forgiving operators assume the parent still
                                        // holds its response; if it does not, the exception is
                                        // logged after navigation has already happened.
                                        backgroundInfoPageViewModel.BackgroundInfoResponse!.BackgroundInfo!.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
                                    }
                                    else
                                    {
                                        // On failure the page stays open and shows the server's
                                        // message with an empty title.
                                        DialogService.ShowMessage(response, "");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    this.IsBusy = false;
                                }
                            });

                }
            });
        }
        /// <summary>
        /// Sends only after validation passes; otherwise every collected required-field message is
        /// shown in a single dialog.
        /// </summary>
        private void SaveMoterInfo()
        {
            string errorMessage = string.Empty;
            if (ValidateMoterHistory(ref errorMessage))
            {
                // Add and edit both send ActionName "ADD" and differ only in MemMVID, which
                // carries the edited record's id in edit mode and 0 in add mode. State is sent as
                // a new field holding only the picked item's Value rather than State.FieldValue,
                // so clearing the picker clears the saved state.
                ServiceCaller.CallHostService<MotorVehiclesActionRequest, MotorVehiclesActionResponse>(
                    new MotorVehiclesActionRequest
                    {
                        EnrollmentID = UserSession.CurrentUserInfo.EnrollmentID,
                        ActionName = "ADD",
                        EnrollmentClientID = UserSession.CurrentUserInfo.ClientID,
                        LoggedonUser = UserSession.LoggedonUser,
                        PkID = MoterHistory.ResourceID,
                        MotorVehicleInfo = new MotorVehicleInfo()
                        {
                            MemberMotorVehicle = new MemberMotorVehicle()
                            {
                                ResourceCode = MoterHistory.ResourceCode,
                                MemMVID = AllowEdit ? MoterHistory.MemMVID : 0,
                                ResourceID = MoterHistory.ResourceID,
                                LicenseNumb = this.LicenseNumb,
                                State = new CustomizedField()
                                {
                                    FieldValue = this.SelectedState?.Value
                                }
                            }
                        }
                    },
                    "MotorVehiclesActionRequest",
                    response =>
                    {
                        try
                        {
                            // Same success path as delete: update the parent, go back, redraw,
                            // then copy the completion flag.
                            if (response.ResultSuccess)
                            {
                                DialogService.ShowMessage(response, "Alert");
                                backgroundInfoPageViewModel!.MotorVehicleInfo = response.MotorVehicleInfo;
                                this.AppNavigationService!.GoBack();
                                backgroundInfoPageViewModel.LoadMotorVehicleContent();
                                backgroundInfoPageViewModel.BackgroundInfoResponse!.BackgroundInfo!.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;
                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // IsBusy is reset here whether or not the call succeeded.
                            this.IsBusy = false;
                        }
                    });
            }
            else
            {
                DialogService.InfoDailog(errorMessage, "Alert");
            }
        }
        /// <summary>
        /// Returns false when a required field is empty. errorMessage is assigned only on failure,
        /// so on success the caller's value is left as it was. Each failure appends the FIELD_REQ
        /// text with "##" replaced by the field caption, followed by a blank line; with both fields
        /// missing, the message holds two such entries.
        /// </summary>
        private bool ValidateMoterHistory(ref string errorMessage)
        {
            bool validate = true;

            StringBuilder stringBuilder = new StringBuilder();

            // A null LicenseNumb means no field definitions were loaded, so nothing is required.
            // Only null or empty counts as missing, so whitespace passes.
            if (LicenseNumb != null && LicenseNumb.IsRequired && string.IsNullOrEmpty(LicenseNumb.FieldValue))
            {
                stringBuilder.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", LicenseNumb.Caption) + Environment.NewLine);
                validate = false;
            }
            // State is checked through SelectedState rather than State.FieldValue, because the
            // picker selection is what gets saved.
            if (State != null && State.IsRequired && SelectedState == null)
            {
                stringBuilder.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", State.Caption) + Environment.NewLine);
                validate = false;
            }

            if (stringBuilder.Length > 0)
            {
                errorMessage = stringBuilder.ToString();
            }
            return validate;
        }
        /// <summary>
        /// Builds a new Grid on each call, with columns chosen by mode. Edit mode gives Cancel
        /// 0.25, Delete 0.25 and Save 0.50 of the width. Add mode gives Cancel and Save half each.
        /// Otherwise Cancel alone spans the row.
        /// </summary>
        private void LoadFooterButton()
        {
            this.IsFooterButtonsVisible = true;
            FooterButtonsContent = new Grid() { 
                ColumnSpacing = 16,
                BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"]};
            // Every layout has one auto-height row; the buttons differ only in their column.
            this.FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (this.AllowEdit)
            {
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.50, GridUnitType.Star) });
                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);
            }
            else if (this.AllowAdd)
            {
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                SetCancelButton(0);
                SetSaveButton(1);
            }
            else
            {
                this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                SetCancelButton(0);
            }
        }
        /// <summary>
        /// Cancel navigates back without sending anything, so unsaved edits stay only in this view
        /// model.
        /// </summary>
        private void SetCancelButton(int col)
        {
            Button cancelButton = new Button() { Style = (Style)Application.Current.Resources["formPage_button"], AutomationId = "MoterVehicleDetailCancelButton", Command = new Command(() =>
                {
                    this.AppNavigationService!.GoBack();
                }) };
            cancelButton.Text = CultureUtility.GetResxNameByValue("Cancel");
            Grid.SetColumn(cancelButton, col);
            this.FooterButtonsContent.Children.Add(cancelButton);
        }
        /// <summary>
        /// Delete and Save reuse the cached DeleteCommand and SaveCommand, so the footer buttons
        /// and any view binding share one command instance.
        /// </summary>
        private void SetDeleteButton(int col)
        {
            Button deleteButton = new Button() { Style = (Style)Application.Current.Resources["formPage_buttonGray"], AutomationId = "MoterVehicleDetailDeleteButton" };
            deleteButton.Text = CultureUtility.GetResxNameByValue("Btn_delete");
            deleteButton.Command = this.DeleteCommand;
            Grid.SetColumn(deleteButton, col);
            this.FooterButtonsContent.Children.Add(deleteButton);
        }
        private void SetSaveButton(int col)
        {
            Button saveButton = new Button() { Style = (Style)Application.Current.Resources["formPage_buttonPrimary"], AutomationId = "MoterVehicleDetailSaveButton" };
            saveButton.Text = CultureUtility.GetResxNameByValue("Btn_Save");
            saveButton.Command = this.SaveCommand;
            Grid.SetColumn(saveButton, col);
            this.FooterButtonsContent.Children.Add(saveButton);
        }
        /// <summary>
        /// Row template for the state picker: a label bound to each item's Text, above a divider
        /// line.
        /// </summary>
        private StackLayout GeTemplate()
        {
            StackLayout stackLayout = new StackLayout()
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "BackgroundInfoMotorTitileStackLayout"
            };
            Label locationLabel = new Label() { 
                Style = (Style)Application.Current.Resources["selectListMenuLabel"], 
               AutomationId = "MotorTStateitileLabel" };
            locationLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            stackLayout.Children.Add(locationLabel);
            BoxView boxView = new BoxView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "BackgroundInfoEducationTitileBoxView"
            };
            stackLayout.Children.Add(boxView);
            return stackLayout;
        }
        private void LoadCommonList()
        {
            // The factory runs once per row, so each cell gets its own StackLayout.
            DataTemplate dataTemplate = new DataTemplate(() => { return new ViewCell() { View = GeTemplate() }; });
            ListView commonList = new ListView()
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = dataTemplate,
                AutomationId = "BackgroundInfoEducationCommonList"
            };
            // A new ListView is created on every open, so behaviors and bindings from an earlier
            // open do not carry over.
            this.CommonListView = commonList;
            this.CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            this.TitleName = CultureUtility.GetResxNameByValue("State");
            // A null StatesList leaves the picker empty.
            this.CommonListView.ItemsSource = this.backgroundInfoResponse?.BackgroundInfo?.MotorVehicleInfo?.StatesList;
            // Binds the list's selection to a SelectedState property on its binding context; when
            // that context is this view model, tapping a row sets SelectedState.
            this.CommonListView.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedState"));
            // Navigation is queued on the main thread, and this view model is passed to the
            // DynamicSelectionPage after CommonListView and TitleName are already set.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.AppNavigationService!.NavigateTo<MoterVehiclePageViewModel>(new DynamicSelectionPage(false), this, false);
            });
        }
        /// <summary>
        /// Accepts the lowercase names licensenumb and state, and any other name does nothing.
        /// Clearing the license sets an empty string, while clearing the state only drops
        /// SelectedState, which is what save sends. If LicenseNumb is null, the resulting exception
        /// is logged.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case ("licensenumb"):
                        {
                            this.LicenseNumb!.FieldValue = string.Empty;
                            break;
                        }

                    case ("state"):
                        {
                            this.SelectedState = null;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
