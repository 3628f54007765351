/*
 * Drives the add/edit screen for one license or certification record that belongs to a parent
 * BackgroundInfoPageViewModel. The constructor takes the parent's loaded background data and
 * builds the five form fields from the response's field templates. When an existing record is
 * passed, it copies that record's values in, then builds footer buttons whose layout depends on
 * whether a record was given. Save builds an action request, checks required fields and sends it
 * through ServiceCaller, while delete asks for confirmation first. Both share the IsBusy guard,
 * and on success they push the returned license data back into the parent, navigate back and have
 * the parent reload.
 */
using System;
using System.Linq;
using System.Text;

using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.Models;
using System.Windows.Input;
using CalbeNex.Utilities;

 
namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Holds a reference to the parent view model and writes service results back into it, so the
    /// parent page shows changes made here once it reloads its list.
    /// </summary>
    public class AddEditLicenseCertificationPageViewModel : BaseDetailViewModel
    {
        #region Fields
        /// <summary>
        /// Holds Background information view model object
        /// </summary>
        private BackgroundInfoPageViewModel backgroundInfoViewModel;

        /// <summary>
        /// Hold background informaion
        /// </summary>
        private BackgroundInfoResponse backgroundInfoResponse;

        /// <summary>
        /// Holds state values
        /// </summary>
        private StatesResponse _stateResponse;

        /// <summary>
        /// Holds the selected state
        /// </summary>
        private State _selectedState;

        ///<summary>
        /// Holds the selected state record Id
        /// </summary>
        private string _stateRecId;

        /// <summary>
        /// Holds whether allow to edit the field
        /// </summary>
        private bool _allowEdit;

        /// <summary>
		/// Holds whether allow to add the field
		/// </summary>
		private bool _allowAdd;

        /// <summary>
        /// Flag to identify if edit mode of the page is enable
        /// </summary>
        private bool _enableEditMode = true;

        /// <summary>
        /// Holds the resourceLicense details
        /// </summary>
        private ResourceLicense _resourceLicenseDetail;

        /// <summary>
        /// Form field for the license title; its caption and flags come from the response's
        /// template in SetData and its value from the edited record, if any.
        /// </summary>
        private CustomizedField _licenseTitle;

        /// <summary>
        /// Form field for the license number, filled the same way as the title.
        /// </summary>
        private CustomizedField _licenseNumber;

        /// <summary>
        /// Form field for the state; its FieldValue holds the edited record's state text, while the
        /// state picked in the list is kept in SelectedState.
        /// </summary>
        private CustomizedField _state;

        /// <summary>
        /// Form field for the issued date; unlike the title, number and expiration date, it is sent
        /// without passing through the encrypt utility.
        /// </summary>
        private CustomizedField _issuedDate;

        /// <summary>
        /// Form field for the expiration date, filled from the template and the edited record like
        /// the other fields.
        /// </summary>
        private CustomizedField _expirationDate;

        /// <summary>
        /// Holds common list view instance
        /// </summary>
        private ListView _commonListView;

        /// <summary>
        /// Holds the Grid content instance for footer buttons content
        /// </summary>
        private Grid _footerButtonsContent;

        /// <summary>
        /// Holds command for save action
        /// </summary>
        private ICommand _saveCommand;

        /// <summary>
        /// Holds command for delete action
        /// </summary>
        private ICommand _deleteCommand;

        /// <summary>
        /// Holds command for cancel action
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// Holds command used to load common selection list 
        /// </summary>
        private ICommand _commonSelectionCommand;

        /// <summary>
        /// Holds command for selecting an item from selection list
        /// </summary>
        private ICommand _selectedItemCommand;

        /// <summary>
        /// Holds command for clearing a field value
        /// </summary>
        private ICommand _clearCommand;
        #endregion
        #region Constructor

        /// <summary>
        /// A null resourceLicense means add mode: it picks the add header here and, through
        /// SetData, leaves AllowEdit false. The steps run in this order because SetData reads
        /// backgroundInfoResponse and sets AllowEdit, and LoadFooterButton then uses AllowEdit to
        /// choose its buttons.
        /// </summary>
        public AddEditLicenseCertificationPageViewModel(BackgroundInfoPageViewModel obj, ResourceLicense resourceLicense = null)
        {

            try
            {
                DetailPageHeader = (resourceLicense == null) ? CultureUtility.GetResxNameByValue("Add_License_Certification") : CultureUtility.GetResxNameByValue("Edit_License_Certification");

                backgroundInfoViewModel = obj;
                // backgroundInfoResponse is copied only when present; SetData reads it without a
                // check, so a null response throws there, the catch below logs it and
                // LoadFooterButton is never reached.
                if (backgroundInfoViewModel.BackgroundInfoResponse != null)
                {
                    backgroundInfoResponse = backgroundInfoViewModel.BackgroundInfoResponse;
                }
                // The parent's edit-mode flag is copied once at construction; later changes on the
                // parent are not followed.
                EnableEditMode = backgroundInfoViewModel.EnableEditMode;
                // Set before SetData because SetData uses it to decide between add and edit mode
                // and to match the selected state.
                ResourceLicenseDetail = resourceLicense;
                SetData();
                LoadFooterButton();                
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged and swallowed, leaving the page with whatever
                // properties were set before the failure.
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Public Propeties
        /// <summary>
        /// Identifier of the record being edited; it stays 0 when adding, and that 0 is then sent
        /// as both PkID and ResourceLicenseID in the save request.
        /// </summary>
        public int ResourceLicenseID { get; set; }

        /// <summary>
        /// Gets or sets StateResponse values
        /// </summary>
        public StatesResponse StateResponse
        {
            get
            {
                return _stateResponse;
            }
            set
            {
                SetProperty(ref _stateResponse, value);
            }
        }

        /// <summary>
        /// Gets or sets SelectedState value
        /// </summary>
        public State SelectedState
        {
            get
            {
                return _selectedState;
            }
            set
            {
                SetProperty(ref _selectedState, value);
                // StateRecId is reset before the new id is read, so a null value leaves it at "0"
                // (see its setter) and a non-null value ends with that state's StateID; for
                // example, picking a state whose StateID is "12" leaves StateRecId as "12".
                StateRecId = null;
                if (value != null)
                {
                    StateRecId = value.StateID;
                }
            }
        }

        /// <summary>
        /// Gets or sets StateRecId
        /// </summary>
        public string StateRecId
        {
            get
            {
                return _stateRecId;
            }
            set
            {
                SetProperty(ref _stateRecId, value);
                // After notifying with null, the backing field is overwritten with "0" without a
                // second notification, so the getter returns "0" rather than null, and
                // Convert.ToInt32 in SaveInfo turns that into RecID 0.
                if (value == null)
                {
                    _stateRecId = "0";
                }
            }
        }
         
        /// <summary>
        /// Gets or sets whether allow to edit or not
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return _allowEdit;
            }
            set
            {
                SetProperty(ref _allowEdit, value);
                // AllowAdd is kept as the inverse of AllowEdit every time AllowEdit is assigned,
                // so an edit page never also counts as an add page.
                AllowAdd = !value;

            }
        }

        /// <summary>
        /// Gets or sets wether allow to add or not
        /// </summary>
        public bool AllowAdd
        {
            get { return _allowAdd; }
            // Plain setter without change notification; in this class it is only written from the
            // AllowEdit setter.
            set { _allowAdd = value; }
        }

        /// <summary>
        /// Gets or sets whether page is enable edit mode
        /// </summary>
        public bool EnableEditMode
        {
            get
            {
                return _enableEditMode;
            }
            set
            {
                SetProperty(ref _enableEditMode, value);
            }
        }

        /// <summary>
        /// Gets or sets the resourceLicense details
        /// </summary>
        public ResourceLicense ResourceLicenseDetail
        {
            get
            {
                return _resourceLicenseDetail;
            }
            set
            {
                SetProperty(ref _resourceLicenseDetail, value);
            }
        }

        public CustomizedField LicenseTitle
        {
            get
            {
                return _licenseTitle;
            }
            set
            {
                SetProperty(ref _licenseTitle, value);
            }
        }

        public CustomizedField LicenseNumber
        {
            get
            {
                return _licenseNumber;
            }
            set
            {
                SetProperty(ref _licenseNumber, value);
            }
        }

        public CustomizedField State
        {
            get
            {
                return _state;
            }
            set
            {
                SetProperty(ref _state, value);
            }
        }

        public CustomizedField IssuedDate
        {
            get
            {
                return _issuedDate;
            }
            set
            {
                SetProperty(ref _issuedDate, value);
            }
        }

        public CustomizedField ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
            set
            {
                SetProperty(ref _expirationDate, value);
            }
        }
        /// <summary>
        /// Gets or sets common list control instance
        /// </summary>
        public ListView CommonListView
        {
            // Created lazily without notification so a binding never receives null; LoadCommonList
            // later replaces it with a configured list through the setter, which does notify.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// Gets or sets content instance for footer buttons content
        /// </summary>
        public Grid FooterButtonsContent
        {
            // Same lazy pattern: an empty Grid is returned until LoadFooterButton assigns the
            // built one.
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        /// <summary>
        /// Gets or sets save command
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Built on first read and cached, so the Save button made in SetSaveButton and any
                // binding share one instance.
                return _saveCommand ?? (_saveCommand = new Command(() =>
                {
                    try
                    {
                        SaveInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            // Assigning here replaces the cached command without notification; buttons already
            // created keep the instance they read earlier.
            set { _saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets delete command
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // Cached like SaveCommand; the Delete button reads it once when the footer is
                // built.
                return _deleteCommand ?? (_deleteCommand = new Command(() =>
                {
                    try
                    {
                        DeleteInfo();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _deleteCommand = value; }
        }

        /// <summary>
        /// Gets or sets cancel command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Navigates back without sending any request, so edits made on the form are not
                // submitted.
                return _cancelCommand ?? (_cancelCommand = new Command(() =>
                {
                    try
                    {
                        AppNavigationService.GoBack();                        
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets CommonSelectionCommand value
        /// </summary>
        public ICommand CommonSelectionCommand
        {
            get
            {
                // Builds and shows the state picker through LoadCommonList; an exception is
                // logged, and the form page stays where it is.
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command(() =>
                {

                    try
                    {
                        LoadCommonList();

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _commonSelectionCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets selection of an item from selection list
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                // A tap only navigates back: the chosen state reaches SelectedState through the
                // SelectedItem binding set in LoadCommonList, not through this parameter.
                // CanExecute is false while IsBusy is true, but Command only re-evaluates it when
                // ChangeCanExecute is called.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>((obj) =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }         

        /// <summary>
        /// Gets or sets clear command
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                // Command<string> passes the bound CommandParameter through as the field key that
                // HandleClearCommand switches on.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set { _clearCommand = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Setting the given controls response values 
        /// </summary>
        private void SetData()
        {
           

           // The state list is taken straight from the parent's response, so the picker shows the
           // states the server returned, in their original order.
           StateResponse = new StatesResponse()
            {
                States = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.StatesList
            };
            
            // Matches by display name, not by id. The edited record's state text is trimmed and
            // compared to each StateName; for example, " Texas " becomes "Texas" and selects the
            // state with that name. With no record, the whole chain is null and no state is
            // selected.
            SelectedState = StateResponse.States.FirstOrDefault(state => state.StateName == ResourceLicenseDetail?.State?.FieldValue.Trim());

            // The template supplies each field's caption, visibility, required and modify flags
            // and default value. FieldValue is not copied here, so in add mode every field starts
            // empty, and if the template is null the five field properties are not created.
            if (backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense != null)
                {

                LicenseTitle = new CustomizedField()
                {
                    Caption = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseTitle.Caption,
                    IsVisible = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseTitle.IsVisible,
                    IsRequired = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseTitle.IsRequired,
                    IsModify = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseTitle.IsModify,
                    DefaultValue = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseTitle.DefaultValue
                };
                LicenseNumber = new CustomizedField()
                {
                    Caption = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseNumber.Caption,
                    IsVisible = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseNumber.IsVisible,
                    IsRequired = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseNumber.IsRequired,
                    IsModify = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseNumber.IsModify,
                    DefaultValue = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.LicenseNumber.DefaultValue
                };
                State = new CustomizedField()
                {
                    Caption = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.State.Caption,
                    IsVisible = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.State.IsVisible,
                    IsRequired = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.State.IsRequired,
                    IsModify = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.State.IsModify,
                    DefaultValue = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.State.DefaultValue
                };
                IssuedDate = new CustomizedField()
                {
                    Caption = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.IssuedDate.Caption,
                    IsVisible = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.IssuedDate.IsVisible,
                    IsRequired = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.IssuedDate.IsRequired,
                    IsModify = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.IssuedDate.IsModify,
                    DefaultValue = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.IssuedDate.DefaultValue
                };
                ExpirationDate = new CustomizedField()
                {
                    Caption = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.ExpirationDate.Caption,
                    IsVisible = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.ExpirationDate.IsVisible,
                    IsRequired = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.ExpirationDate.IsRequired,
                    IsModify = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.ExpirationDate.IsModify,
                    DefaultValue = backgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo.ResourceLicense.ExpirationDate.DefaultValue
                };
            }


            // Edit mode copies each value from the passed record into the template-built fields,
            // so those fields must already exist. The state text goes into State.FieldValue, while
            // SelectedState was already chosen above.
            if (ResourceLicenseDetail != null)
            {
                AllowEdit = true;
                // Kept so SaveInfo can send it as both PkID and the license's own id.
                ResourceLicenseID = ResourceLicenseDetail.ResourceLicenseID;

                LicenseTitle.FieldValue = ResourceLicenseDetail.LicenseTitle.FieldValue;
                LicenseNumber.FieldValue = ResourceLicenseDetail.LicenseNumber.FieldValue;
                IssuedDate.FieldValue = ResourceLicenseDetail.IssuedDate.FieldValue;
                ExpirationDate.FieldValue = ResourceLicenseDetail.ExpirationDate.FieldValue;
                State.FieldValue = ResourceLicenseDetail.State.FieldValue;
            }
            else
            {
                // Add mode: through the AllowEdit setter this also sets AllowAdd to true, which
                // gives the two-button footer.
                AllowEdit = false;
            }
        }

        /// <summary>
        /// Builds one request from the current form, checks it and, if it is valid and no call is
        /// running, sends it. The service response then drives the parent refresh and navigation.
        /// </summary>
        private void SaveInfo()
        {

            try
            {
                string errorMessage = string.Empty;
                // When the response's EmploymentHistoryInfo.MemberJob is null, nothing is
                // validated or sent and no message is shown.
                if (backgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberJob != null)
                {
                    // ActionName is "ADD" for both new and edited records, and PkID and
                    // ResourceLicenseID tell them apart (0 when adding). LicenseTitle,
                    // LicenseNumber and ExpirationDate go through
                    // WELNEVIKEncryptDecryptUtility.Encrypt, while IssuedDate and State are sent
                    // as the view model's own field objects. RecID is the picked state's id parsed
                    // from StateRecId.
                    ResourceLicenseActionRequest request = new ResourceLicenseActionRequest()
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        ActionName = "ADD",
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PkID = ResourceLicenseID,
                        ResourceLicenseInfo = new ResourceLicenseInfo()
                        {
                            ResourceLicense = new ResourceLicense
                            {
                                ResourceLicenseID = ResourceLicenseID,
                                LicenseTitle = WELNEVIKEncryptDecryptUtility.Encrypt(LicenseTitle),
                                LicenseNumber = WELNEVIKEncryptDecryptUtility.Encrypt(LicenseNumber),
                                IssuedDate = IssuedDate,
                                ExpirationDate = WELNEVIKEncryptDecryptUtility.Encrypt(ExpirationDate),
                                State = State,
                                RecID = Convert.ToInt32(StateRecId)
                            }
                        }
                    };

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        LoggerService.CreateAndLogException(errorMessage);
                        errorMessage = string.Empty;
                    }

                    // Validation runs on the request's license, so the required checks see
                    // whatever the Encrypt calls returned for those three fields.
                    if (ValidateResourceLicense(request.ResourceLicenseInfo.ResourceLicense, ref errorMessage))
                    {
                            // The busy check comes after validation, so a second tap during a
                            // running call still shows validation messages but sends nothing.
                            if (IsBusy)
                                return;
                            IsBusy = true;
                            // The callback runs when the host service answers. IsBusy is cleared
                            // in its finally block, so an exception in the success path still
                            // allows later saves.
                            ServiceCaller.CallHostService<ResourceLicenseActionRequest, ResourceLicenseActionResponse>(request, "ResourceLicenseActionRequest", response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    DialogService.ShowMessage(response, "Alert");
                                    // Order matters for the parent: its license data is replaced
                                    // first, then this page is popped and the parent rebuilds its
                                    // list from that data, and then the completion flag is copied.
                                    backgroundInfoViewModel.ResourceLicenseInfo = response.ResourceLicenseInfo;
                                    AppNavigationService.GoBack();
                                    backgroundInfoViewModel.LoadResourceLicense();
                                    backgroundInfoViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;


                                }
                                else
                                {
                                    // On failure the response is shown with an empty title, and
                                    // the page stays open with its values intact.
                                    DialogService.ShowMessage(response, "");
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
                    else
                    {
                        // errorMessage holds one entry per missing required field, built by
                        // ValidateResourceLicense.
                        DialogService.InfoDailog(errorMessage, "Alert");
                    } 
                } 
            }

            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Deletes the record being edited after the user confirms. It reads
        /// ResourceLicenseDetail.ResourceLicenseID, so it needs edit mode, which is the only mode
        /// in which LoadFooterButton adds the Delete button.
        /// </summary>
        private void DeleteInfo()
        {
            try
            {
                // The request is built before the dialog opens, so it carries the id as it was
                // when Delete was pressed. Unlike the save request, it sets no client id and no
                // license payload.
                ResourceLicenseActionRequest request = new ResourceLicenseActionRequest()
                {
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    PkID = ResourceLicenseDetail.ResourceLicenseID,
                    ActionName = "DELETE",
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("DELETE_RECORD_CONFIRMATION"), CultureUtility.GetResxNameByValue("Alert"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_OK"), CultureUtility.GetResxNameByValue("BTN_ENROLL_CONFIRM_CANCEL"), re =>
                {
                    // When re is false, nothing is sent and the page stays as it is.
                    if (re)
                    {
                        // Same busy guard as SaveInfo: a confirmation that arrives while a call is
                        // running is ignored.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        ServiceCaller.CallHostService<ResourceLicenseActionRequest, ResourceLicenseActionResponse>(request, "ResourceLicenseActionRequest", response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    DialogService.ShowMessage(response, "Alert");
                                    // Success handling mirrors SaveInfo: the parent's data is
                                    // replaced before navigating back and reloading the parent's
                                    // list.
                                    backgroundInfoViewModel.ResourceLicenseInfo = response.ResourceLicenseInfo;
                                    AppNavigationService.GoBack();
                                    backgroundInfoViewModel.LoadResourceLicense();
                                    backgroundInfoViewModel.BackgroundInfoResponse.BackgroundInfo.IsBackGroundInformationSectionsCompleted = response.IsBackGroundInformationSectionsCompleted;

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
                                IsBusy = false;
                            }

                        });
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Checks every present field instead of stopping at the first failure, so the user sees
        /// all missing required fields at once. A field is checked only when the request carries it
        /// and its IsRequired flag is set. Title, number and dates fail on a null or empty
        /// FieldValue, while state fails when SelectedState is null or has no name, whatever
        /// State.FieldValue holds.
        /// </summary>
        private bool ValidateResourceLicense(ResourceLicense resLicense, ref string errorMessage)
        {
            bool isResourceLicenseValid = true;
            StringBuilder sb = new StringBuilder();
            if (resLicense.LicenseTitle != null)
            {
                if (resLicense.LicenseTitle.IsRequired && string.IsNullOrEmpty(resLicense.LicenseTitle.FieldValue))
                {
                    // Each message is the localized FIELD_REQ text with "##" replaced by the
                    // caption of this view model's field, and AppendLine plus Environment.NewLine
                    // leaves a blank line after each. For example, an empty required title and
                    // number give two messages, each followed by two line breaks.
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", LicenseTitle.Caption) + Environment.NewLine);
                    isResourceLicenseValid = false;
                }
            }
            if (resLicense.LicenseNumber != null)
            {
                if (resLicense.LicenseNumber.IsRequired && string.IsNullOrEmpty(resLicense.LicenseNumber.FieldValue))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", LicenseNumber.Caption) + Environment.NewLine);
                    isResourceLicenseValid = false;
                }
            }
            if (resLicense.State != null)
            {
                if (resLicense.State.IsRequired && (SelectedState == null || string.IsNullOrEmpty(SelectedState.StateName)))
                {
                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", State.Caption) + Environment.NewLine);
                    isResourceLicenseValid = false;
                }
                
                
            }
      
            if (resLicense.IssuedDate != null)
            {
                if (resLicense.IssuedDate.IsRequired && string.IsNullOrEmpty(resLicense.IssuedDate.FieldValue))
                {

                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", IssuedDate.Caption) + Environment.NewLine);
                    isResourceLicenseValid = false;
                }
                
            }
            if (resLicense.ExpirationDate != null)
            {
                if (resLicense.ExpirationDate.IsRequired && string.IsNullOrEmpty(resLicense.ExpirationDate.FieldValue))
                {

                    sb.AppendLine(CultureUtility.GetResxNameByValue("FIELD_REQ").Replace("##", ExpirationDate.Caption) + Environment.NewLine);
                    isResourceLicenseValid = false;
                }
            }
            // errorMessage is overwritten only when at least one check failed; otherwise the
            // caller's value is left unchanged.
            if (sb.Length > 0)
            {
                errorMessage = sb.ToString();
            }
            return isResourceLicenseValid;
        }
        /// <summary>
        /// Builds the row layout for one state in the picker: a label bound to the item's StateName
        /// with a divider below it. The DataTemplate in LoadCommonList calls it once per created
        /// cell, so each row gets its own controls.
        /// </summary>
        private StackLayout GeTemplate()
        {
            StackLayout templateStackLayout;
            templateStackLayout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"], AutomationId = "BackgroundInfoEducationTitileStackLayout" };

            const string textLabelPath = "StateName";
            var textLabelControl = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "BackgroundInfoEducationTitileLabel" };
            // The path resolves against the cell's item, which is a State from StatesList.
            textLabelControl.SetBinding(Label.TextProperty, textLabelPath);
            templateStackLayout.Children.Add(textLabelControl);
            var dividerControl = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"], AutomationId = "BackgroundInfoEducationTitileBoxView" };
            templateStackLayout.Children.Add(dividerControl);
            return templateStackLayout;
        }

        /// <summary>
        /// This method loads common selection list
        /// </summary>
        private void LoadCommonList()
        {
            // The factory form of DataTemplate creates fresh controls for each cell, which is why
            // GeTemplate builds new views on every call.
            var cellTemplate = new DataTemplate(() =>
            {
                var viewCell = new ViewCell();
                viewCell.View = GeTemplate();
                return viewCell;
            });
            // A new list is created on every call and replaces the previous one; the negative left
            // margin shifts it 20 units to the left.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = cellTemplate,
                AutomationId = "BackgroundInfoEducationCommonList"
            };
            // Tapping a row fires SelectedItemCommand, which closes the picker page.
            CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand, EventName = "ItemTapped" });
            TitleName = CultureUtility.GetResxNameByValue("State");

            CommonListView.ItemsSource = StateResponse.States;
            // This binding resolves against the ListView's BindingContext; when that context is
            // this view model, the tapped State lands in SelectedState, and its setter updates
            // StateRecId.
            CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedState");

            // Navigation is queued on the main thread and passes this instance along, so the
            // picker page works with the same CommonListView and SelectedState.
            Device.BeginInvokeOnMainThread(delegate { AppNavigationService.NavigateTo<AddEditLicenseCertificationPageViewModel>(new DynamicSelectionPage(false), this); });
        }

        /// <summary>
        /// A HandleClearCommand parameterized command action.
        /// </summary>
        /// <param name="fieldName"></param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {

                // Keys are matched case-sensitively in lower case, and any other value, such as
                // the date fields, changes nothing. Clearing "state" sets SelectedState to null,
                // which makes StateRecId "0", but it leaves State.FieldValue as it was.
                switch (fieldName)
                {
                    case "licensetitle":
                        LicenseTitle.FieldValue = string.Empty;
                        break;
                    case "licensenumber":
                        LicenseNumber.FieldValue = string.Empty;
                        break;
                    case "state":
                        SelectedState = null;
                        break;
                } 
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Method to add Cancel,Delete,Save Buttons for License/Certification Add/Edit page based on the permission
        /// </summary>
        private void LoadFooterButton()
        {
            // Must run after SetData, since AllowEdit and AllowAdd decide the layout: edit mode
            // gets Cancel, Delete and Save, add mode gets Cancel and Save, and otherwise only
            // Cancel is shown.
            IsFooterButtonsVisible = true;
            // A new Grid replaces any earlier footer; its background colour is read from the
            // application's resources.
            FooterButtonsContent = new Grid { ColumnSpacing = 16, BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"] };
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (AllowEdit)
            {
                // Star widths of 0.25, 0.25 and 0.50 share the width 1:1:2, so Save is twice as
                // wide as Cancel or Delete; for example, 360 units minus two 16-unit gaps leave
                // 328, split into 82, 82 and 164.
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });

                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);
            }
            else
            {
                if (AllowAdd)
                {
                    // Two equal star columns, one for Cancel and one for Save.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });

                    SetCancelButton(0);
                    SetSaveButton(1);
                }
                else
                {
                    // A single full-width column for Cancel alone.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    SetCancelButton(0);
                }
            }
        }

        /// <summary>
        /// This function assigns the localization value in 
        /// Cancel Button for footer content
        /// </summary>
        /// <param name="col"></param>
        private void SetCancelButton(int col)
        {
            // Gets a new Command that calls GoBack directly rather than the cached CancelCommand.
            var cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],

                Text = CultureUtility.GetResxNameByValue("Cancel"),
                Command = new Command(() => AppNavigationService.GoBack()),
                AutomationId = "EducationHistoryDetailCancelButton",
            };

            // Places the button in the column index chosen by LoadFooterButton; all buttons share
            // the single auto-height row 0.
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }
        /// <summary>
        /// This function assigns the localization value in 
        /// Delete Button for footer content
        /// </summary>
        /// <param name="col"></param> 

        private void SetDeleteButton(int col)
        {
            // Uses the cached DeleteCommand, so the button and any binding share one instance.
            var deleteButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Text = CultureUtility.GetResxNameByValue("Btn_delete"),
                Command = DeleteCommand,
                AutomationId = "EducationHistoryDetailDeleteButton",
            };

            Grid.SetColumn(deleteButton, col);
            FooterButtonsContent.Children.Add(deleteButton);
        }

        /// <summary>
        /// This function assigns the localization value in 
        /// Save Button for footer content
        /// </summary>
        /// <param name="col"></param>

        private void SetSaveButton(int col)
        {
            // Uses the cached SaveCommand, which has no CanExecute check; validation and the busy
            // guard run inside SaveInfo, so the button stays enabled while a save is running.
            var saveButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Command = SaveCommand,
                AutomationId = "EducationHistoryDetailSaveButton",
            };

            Grid.SetColumn(saveButton, col);
            FooterButtonsContent.Children.Add(saveButton);
        }

        #endregion
    }
}
