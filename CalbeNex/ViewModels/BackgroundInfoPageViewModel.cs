/*
 * Builds the background-information step of an enrollment flow from one server response and a
 * parent enrollment view model. It exposes one code-built Grid for each history section (driving
 * licence, education, employment, licences and certifications, references), plus grids for pending
 * and completed documents, and wires each entry to a command that opens an add/edit page, a
 * signing page or a download. Construction copies section data out of the response and builds the
 * licence grid at once. The other history grids are built only after the country list is cached,
 * and the document grids only when the document section is visible. Server calls go through
 * ServiceCaller with callbacks, and most of them check and clear the parent's IsBusy flag so that
 * one request runs at a time. The employment-history explanation has its own validated save path,
 * and RefreshAfterDocusign reloads the response to rebuild only the document grids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Command = Xamarin.Forms.Command;
using CalbeNex.Controls;
using Xamarin.Forms;
using CalbeNex.Views;
using static Xamarin.Essentials.Permissions;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.Markup;

namespace CalbeNex.ViewModels
{ 
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// View model for the background-information enrollment screen. It builds each history section
    /// (driving licence, education, employment, licences and certifications, references) as a Grid
    /// in code, and it lists the consent documents that are pending and completed. The shared busy
    /// flag, popups and confirm dialogs live on BaseEnrollmentPageViewModel, so this class never
    /// runs without one.
    /// </summary>
    public class BackgroundInfoPageViewModel : BaseDetailViewModel
    {
        #region --- Variables ---

        /// <summary>
        /// These three lists hold the document lists taken from CompletedDocumentInfo.
        /// LoadFCRADocument assigns them, and LoadPendingDocListUI and LoadCompletedDocListUI read
        /// them to decide how many rows to build and whether to show the no-data line. They are
        /// references to the server's lists, not copies, so changing an item here changes it in the
        /// response too.
        /// </summary>
        private List<DocumentInfo> PendingDocumentList;
        private List<DocumentInfo> CompletedDocumentList;
        private List<DocumentInfo> CounterSignatureDocumentList;
        /// <summary>
        /// Holds the FileHelper used by the most recent download. A new instance is created for
        /// each successful download that has content, so nothing carries over between downloads
        /// through this field.
        /// </summary>
        private FileHelper _fileHelper;

        /// <summary>
        /// These are public fields, not properties, so assigning them raises no change
        /// notification. Only the Grid, flag and text properties below go through SetProperty.
        /// BackgroundInfoResponse is the whole server answer. GetCountries caches CountriesList on
        /// it, and RefreshAfterDocusign replaces it with a new response.
        /// </summary>
        public BackgroundInfoResponse BackgroundInfoResponse;
        /// <summary>
        /// The section fields point into BackgroundInfoResponse.BackgroundInfo. Vehicle, education,
        /// employment and completed documents are taken in the constructor, licences in LoadData,
        /// and references in LoadCountrySections. RefreshAfterDocusign updates only
        /// CompletedDocumentInfo, so the other fields keep pointing at objects from the response
        /// the view model was built with.
        /// </summary>
        public MotorVehicleInfo MotorVehicleInfo;
        public EducationHistoryInfo EducationHistoryInfo;
        public EmploymentHistoryInfo EmploymentHistoryInfo;
        public ResourceLicenseInfo ResourceLicenseInfo;
        public ReferencesInfo ReferencesInfo;
        public CompletedDocumentInfo CompletedDocumentInfo;
        private string _titlePage;

        /// <summary>
        /// Each backing field holds one section grid. Every Load method builds a brand-new Grid and
        /// assigns it through the property, rather than changing the children of the existing grid,
        /// so whatever holds the old grid sees the change only through the property setter.
        /// </summary>
        private Grid _employmentHistoryContent;
        private Grid _motorVehicalContent;
        private Grid _educationHisotryContent;
        private Grid _licenseCertificationContent;
        private Grid _refrenceContent;
        private Grid _pendingDocumentContent;
        private Grid _completedDocumentContent;

        /// <summary>
        /// Edit mode starts true. If the constructor throws before its status check (for example,
        /// on an empty panel list), the view model stays editable. In this class, only the
        /// constructor switches it off.
        /// </summary>
        private bool _enableEditMode = true;

        /// <summary>
        /// Two separate visibility flags. IsFCRASessionVisible decides whether the pending and
        /// completed document grids are built at all. IsBackgroundInfoFCRAVisible is a second flag
        /// for the FCRA block among the history sections. The constructor and RefreshAfterDocusign
        /// compute both of them from different server fields.
        /// </summary>
        private bool _isFCRASessionVisible;
        private bool _isBackgroundInfoFCRAVisible;
        /// <summary>
        /// The explanation state starts as satisfactory, with the box hidden, no text and ID 0.
        /// These defaults remain unless LoadEmploymentHisotry finds a saved explanation with an ID
        /// above 0, and HandleExamptReasonUpdateCommand sends whatever the four values hold when
        /// the user saves.
        /// </summary>
        private bool _isEmployHistorySatisfactory = true;
        private string _employHistoryExplanation;
        private bool _isEmployHistoryExplanationVisible;
        private int _memberEmploymentExplanationID;

        /// <summary>
        /// Each command is created the first time its getter runs and is then cached in one of
        /// these fields, so every binding and every code-built button gets the same instance. The
        /// public setters let other code replace a command, and later getter calls then return the
        /// replacement.
        /// </summary>
        private ICommand _examptedReasonUpdateCommand;
        private ICommand _examptedReasonCancelCommand;
        private ICommand _addNewEducationCommand;
        private ICommand _addNewVehicleCommand;
        private ICommand _vehicalSelectCommand;
        private ICommand _educationSelectCommand;
        private ICommand _addNewEmploymentCommand;
        private ICommand _employeeSelectCommand;
        private ICommand _addLicenseCertification;
        private ICommand _addReference;
        private ICommand _licenseAndCertificationSelectCommand;
        private ICommand _refrenceSelectCommand;
        private ICommand _pendingDocumentSelectCommand;
        private ICommand _completedDocumentSelectCommand;
        private ICommand _infoIconTappedCommand;
        #endregion


        #region --- Properties ---
        /// <summary>
        /// The parent enrollment view model is used without null checks by nearly every request
        /// method (for its IsBusy flag) and by InfoIconTappedCommand (for its popup properties). It
        /// must be a non-null instance before any of these run.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }
        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }
        public string TitlePage
        {
            get { return _titlePage; }
            set { SetProperty(ref _titlePage, value); }
        }
        public Grid EmploymentHistoryContent
        {
            get { return _employmentHistoryContent; }
            set { SetProperty(ref _employmentHistoryContent, value); }
        }
        public Grid MotorVehicalContent
        {
            get { return _motorVehicalContent; }
            set { SetProperty(ref _motorVehicalContent, value); }
        }
        public Grid EducationHisotryContent
        {
            get { return _educationHisotryContent; }
            set { SetProperty(ref _educationHisotryContent, value); }
        }
        public Grid LicenseCertificationContent
        {
            get { return _licenseCertificationContent; }
            set { SetProperty(ref _licenseCertificationContent, value); }
        }
        public Grid RefrenceContent
        {
            get { return _refrenceContent; }
            set { SetProperty(ref _refrenceContent, value); }
        }
        public Grid PendingDocumentContent
        {
            get { return _pendingDocumentContent; }
            set { SetProperty(ref _pendingDocumentContent, value); }
        }
        public Grid CompletedDocumentContent
        {
            get { return _completedDocumentContent; }
            set { SetProperty(ref _completedDocumentContent, value); }
        }
        /// <summary>
        /// LoadPendingDocListUI and LoadCompletedDocListUI also read this flag to decide whether a
        /// 20-unit spacer and a note label go above their headers. It must therefore be set before
        /// LoadFCRADocument is called, as both the constructor and RefreshAfterDocusign do.
        /// </summary>
        public bool IsFCRASessionVisible
        {
            get { return _isFCRASessionVisible; }
            set { SetProperty(ref _isFCRASessionVisible, value); }
        }        
        public bool IsBackgroundInfoFCRAVisible
        {
            get { return _isBackgroundInfoFCRAVisible; }
            set { SetProperty(ref _isBackgroundInfoFCRAVisible, value); }
        }
        public bool IsEmployHistorySatisfactory
        {
            get
            {
                return _isEmployHistorySatisfactory;
            }

            set
            {
                SetProperty(ref _isEmployHistorySatisfactory, value);
                // Saying the history is satisfactory hides the explanation box, and saying it is
                // not shows it. Any assignment to IsEmployHistorySatisfactory therefore also
                // overwrites IsEmployHistoryExplanationVisible, so code that wants a different
                // visibility must set it afterwards.
                IsEmployHistoryExplanationVisible = !value;   
                
            }
        }
        /// <summary>
        /// The explanation text sent with the save. DisableExplanationFields clears it to an empty
        /// string. LoadEmploymentHisotry fills it from the saved explanation, and that value can be
        /// null if the server sends none, which validation treats the same as empty.
        /// </summary>
        public string EmployHistoryExplanation
        {
            get
            {
                return _employHistoryExplanation;
            }

            set
            {
                SetProperty(ref _employHistoryExplanation, value);
            }
        }
        /// <summary>
        /// Validation reads this flag directly. An unsatisfactory answer fails while the box is
        /// hidden, even when text is present. For example, after Cancel, both the box and the text
        /// are reset, so the user has to make the box visible again before saving.
        /// </summary>
        public bool IsEmployHistoryExplanationVisible
        {
            get
            {
                return _isEmployHistoryExplanationVisible;
            }

            set
            {
                SetProperty(ref _isEmployHistoryExplanationVisible, value);
                
            }
        }
        /// <summary>
        /// The saved explanation's server ID. It is 0 until LoadEmploymentHisotry copies a positive
        /// ID from the response. Nothing in this class updates it after a successful save, so it
        /// keeps the loaded value or 0.
        /// </summary>
        public int MemberEmploymentExplanationID
        {
            get
            {
                return _memberEmploymentExplanationID;
            }

            set
            {
                SetProperty(ref _memberEmploymentExplanationID, value);
            }
        }

        public ICommand ExamptedReasonUpdateCommand
        {
            // The three arguments are read when the command runs, not when it is created. The
            // handler itself reads the same properties again.
            get { return _examptedReasonUpdateCommand ?? (_examptedReasonUpdateCommand = new Command(() => ExecuteClickEventHandler(IsEmployHistorySatisfactory, IsEmployHistoryExplanationVisible, EmployHistoryExplanation))); }
            set { _examptedReasonUpdateCommand = value; }
        }
        public ICommand ExamptedReasonCancelCommand
        {
            // Cancel resets the answer to "not satisfactory" with the explanation box hidden and
            // emptied. Nothing is sent to the server.
            get { return _examptedReasonCancelCommand ?? (_examptedReasonCancelCommand = new Command(() => DisableExplanationFields())); }
            set { _examptedReasonCancelCommand = value; }
        }

        /// <summary>
        /// The Add commands take no parameter and open an empty edit page. The Select commands are
        /// typed Command&lt;T&gt; and get the tapped entry either from the frame's CommandParameter
        /// or from the arrow button's closure. Every one of them passes this view model to the page
        /// it opens.
        /// </summary>
        public ICommand AddNewEducationCommand
        {
            get { return _addNewEducationCommand ?? (_addNewEducationCommand = new Command(() => ExecuteAddNewEducationCommand())); }
            set { _addNewEducationCommand = value; }
        }
        public ICommand AddNewVehicleCommand
        {
            get { return _addNewVehicleCommand ?? (_addNewVehicleCommand = new Command(() => ExecuteAddNewVehicleCommand())); }
            set { _addNewVehicleCommand = value; }
        }
        public ICommand VehicalSelectCommand
        {
            get { return _vehicalSelectCommand ?? (_vehicalSelectCommand = new Command<MemberMotorVehicle>((obj) => ExecuteVehicalSelectCommand(obj))); }
            set { _vehicalSelectCommand = value; }
        }
        public ICommand EducationSelectCommand
        {
            get { return _educationSelectCommand ?? (_educationSelectCommand = new Command<MemberEducation>((obj) => ExecuteEducationSelectCommand(obj))); }
            set { _educationSelectCommand = value; }
        }

        public ICommand AddNewEmploymentCommand
        {
            get { return _addNewEmploymentCommand ?? (_addNewEmploymentCommand = new Command(() => ExecuteAddNewEmploymentCommand())); }
            set { _addNewEmploymentCommand = value; }
        }
        public ICommand EmployeeSelectCommand
        {
            get { return _employeeSelectCommand ?? (_employeeSelectCommand = new Command<MemberJob>((obj) => ExecuteEmployeeSelectCommand(obj))); }
            set { _employeeSelectCommand = value; }
        }
        public ICommand AddLicenseCertification
        {
            get { return _addLicenseCertification ?? (_addLicenseCertification = new Command(() => ExecuteAddLicenseCertification())); }
            set { _addLicenseCertification = value; }
        }
        public ICommand AddReference 
        { 
            get { return _addReference ?? (_addReference= new Command(() => ExecuteAddReference())); }
            set { _addReference = value; }
        }

        public ICommand LicenseAndCertificationSelectCommand
        {
            // The ResourceLicense items reaching this command have already been decrypted in place
            // by DecryptResourceLicenses, so the licence page receives the decrypted title, number
            // and expiry date on the same objects that the list holds.
            get { return _licenseAndCertificationSelectCommand ?? (_licenseAndCertificationSelectCommand = new Command<ResourceLicense>((obj) => ExecuteLicenseAndCertificationSelectCommand(obj))); }
            set { _licenseAndCertificationSelectCommand = value; }
        }

        public ICommand RefrenceSelectCommand
        {
            get { return _refrenceSelectCommand ?? (_refrenceSelectCommand = new Command<ResourceContactReference>((obj) => ExecuteRefrenceSelectCommand(obj))); }
            set { _refrenceSelectCommand = value; }
        }

        /// <summary>
        /// Both pending and counter-signature entries use this command. It does not open anything
        /// itself. It forwards to GetPendingDocumentDetail, which fetches the full document record
        /// and then chooses between the signing page and a download.
        /// </summary>
        public ICommand PendingDocumentSelectCommand
        {
            get { return _pendingDocumentSelectCommand ?? (_pendingDocumentSelectCommand = new Command<DocumentInfo>((obj) => ExecutePendingDocumentSelectCommand(obj))); }
            set { _pendingDocumentSelectCommand = value; }
        }
        public ICommand CompletedDocumentSelectCommand
        {
            get
            {
                return _completedDocumentSelectCommand ?? (_completedDocumentSelectCommand = new Command<DocumentInfo>(async (obj) =>
                {
                    // Only documents whose IsSigned equals 1 can be downloaded from the completed
                    // list. Tapping any other entry does nothing.
                    if (obj.IsSigned.Equals(1))
                    {
                        // DownnloadDocument checks the shared busy flag itself, so a tap on a
                        // signed document while another request is running does nothing and shows
                        // no message.
                        DownnloadDocument(obj);
                    }

                }));
            }
            set { _completedDocumentSelectCommand = value; }
        }

        /// <summary>
        /// Shows the pending-signature explanation in the parent's confirm popup. Each
        /// counter-signature entry's info button runs this command with a null parameter, and the
        /// popup's close button uses the parent's CloseConfirmPopupCommand.
        /// </summary>
        public ICommand InfoIconTappedCommand
        {
            get { return _infoIconTappedCommand ?? (_infoIconTappedCommand = new Command(() => {
                try
                {
                    // The popup is shown first and its content is swapped in afterwards. Setting
                    // the content to null before assigning the new popup makes a change
                    // notification fire even when a popup view was already there.
                    BaseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                    BaseEnrollmentPageViewModel.ConfirmPopUpContentView = null;
                    BaseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                        CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE"),
                        CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT"),
                        string.Empty, string.Empty, false, App.IsUSerLoggedIn, false, null)
                    {
                        CloseButtonCommand = BaseEnrollmentPageViewModel.CloseConfirmPopupCommand
                    };
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            })); }
            set { _infoIconTappedCommand = value; }
        }
        #endregion


        #region --- Constructor ---
        /// <summary>
        /// The constructor can run server requests. LoadData sends the countries request, and that
        /// request builds most of the sections when it answers. Any exception is logged and
        /// swallowed, which leaves the view model partly built instead of throwing.
        /// </summary>
        public BackgroundInfoPageViewModel(BackgroundInfoResponse backgroundInfo,BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                // The response and the parent are stored first, because every later step reads
                // them through these members: LoadData, GetCountries and the section loaders all
                // read BackgroundInfoResponse, and GetCountries sets the parent's busy flag.
                BackgroundInfoResponse = backgroundInfo;
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;

                // The ?. yields null section fields when BackgroundInfo is missing, but
                // BackgroundInfoResponse itself must be non-null, or this line throws into the
                // catch block. A null BackgroundInfo passes these lines but makes LoadData throw
                // inside its own catch, so no section grid is built.
                MotorVehicleInfo = BackgroundInfoResponse.BackgroundInfo?.MotorVehicleInfo ?? null;
                EducationHistoryInfo = BackgroundInfoResponse.BackgroundInfo?.EducationHistoryInfo ?? null;
                EmploymentHistoryInfo = BackgroundInfoResponse.BackgroundInfo?.EmploymentHistoryInfo ?? null;

                // The page title comes from the first enrollment panel, so EnrollmentPanelInfoList
                // must contain at least one entry. If it is empty, the constructor jumps to its
                // catch block and skips every step below.
                TitlePage = BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption;
                CompletedDocumentInfo = BackgroundInfoResponse.BackgroundInfo?.CompletedDocumentInfo ?? null;
                // Editing stays enabled only while EnrollmentStatusID is 0 or 1. Every other
                // status turns edit mode off.
                if (!((BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID == (int)Common.Enums.EnrollmentStatusName.NotStarted)
                    || BackgroundInfoResponse.EnrollmentTemplateInfo.EnrollmentStatusID == (int)Common.Enums.EnrollmentStatusName.InProgress))
                {
                    // Example: with a status of 0 or 1, edit mode stays true. With any other
                    // status ID, for instance 2, the condition inside the negation is false, so
                    // edit mode is turned off here.
                    EnableEditMode = false;
                }
                // This runs before the FCRA flags are computed. LoadData builds the licence
                // section straight away, but the other sections appear only once the country
                // list is available.
                LoadData();

                // In the constructor, the document section is visible when the server marks the
                // pending list visible. A missing CompletedDocumentInfo counts as hidden.
                IsFCRASessionVisible = CompletedDocumentInfo != null ? CompletedDocumentInfo.IsPendingDocumentListVisible : false;
                if (BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null)
                {
                    // The FCRA block inside the background section is shown only when at least one
                    // history section is visible and the pending document list is visible too. It
                    // is never set back to false here.
                    if (BackgroundInfoResponse.BackgroundInfo.VisibleMotorVehicleHistory || BackgroundInfoResponse.BackgroundInfo.VisibleEducationHistory ||
                        BackgroundInfoResponse.BackgroundInfo.VisibleEmploymentHistory || BackgroundInfoResponse.BackgroundInfo.VisibleReferences ||
                            BackgroundInfoResponse.BackgroundInfo.VisibleResourceLicense)
                    {
                        if (CompletedDocumentInfo != null && CompletedDocumentInfo.IsPendingDocumentListVisible)
                        {
                            IsBackgroundInfoFCRAVisible = true;
                        }
                    }
                }


                // Pending and completed documents are loaded only when the document section is
                // visible. Otherwise both content grids stay null.
                if (IsFCRASessionVisible)
                {
                    LoadFCRADocument();
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region --- Methods ---
        /// <summary>
        /// An unsatisfactory history needs an explanation that is both visible and non-empty before
        /// anything is saved. A satisfactory history is always saved.
        /// </summary>
        void ExecuteClickEventHandler(bool examptionValue,bool explanationVisible, string examptionReason)
        {
            // The three parameters are ignored. The checks read IsEmployHistorySatisfactory,
            // IsEmployHistoryExplanationVisible and EmployHistoryExplanation directly, so the
            // decision always reflects the properties at the moment the command runs.
            try
            {
                // This covers two failing cases: the user said "not satisfactory" but the
                // explanation box is hidden, or the explanation text is null or empty. Both show
                // the required-field message and send nothing.
                if ((!IsEmployHistorySatisfactory && !IsEmployHistoryExplanationVisible)||(!IsEmployHistorySatisfactory && string.IsNullOrEmpty(EmployHistoryExplanation)))
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Required_Fields_Validation_For_EMPLOYMENT_HISTORY"));
                }
                else if ((!IsEmployHistorySatisfactory && !string.IsNullOrEmpty(EmployHistoryExplanation)) || IsEmployHistorySatisfactory)
                {
                    HandleExamptReasonUpdateCommand();
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// The order matters. Setting IsEmployHistorySatisfactory to false makes the explanation
        /// box visible through its setter, so the box has to be hidden after that, not before.
        /// </summary>
        void DisableExplanationFields()
        {
            try
            {
                IsEmployHistorySatisfactory = false;
                IsEmployHistoryExplanationVisible = false;
                // With the text cleared and the box hidden, a later save of "not satisfactory"
                // fails validation until the box is shown again and new text is typed. Nothing
                // here touches MemberEmploymentExplanationID.
                EmployHistoryExplanation = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Saves the employment-history answer for the current enrollment.
        /// MemberEmploymentExplanationID is 0 unless an existing explanation was loaded in
        /// LoadEmploymentHisotry.
        /// </summary>
        void HandleExamptReasonUpdateCommand()
        {
            try
            {
                // The busy flag is shared by the whole enrollment screen. While another request is
                // running, this returns without saving and without telling the user.
                if (BaseEnrollmentPageViewModel.IsBusy) return;
                BaseEnrollmentPageViewModel.IsBusy = true;

                // The request combines the current answer with IDs from the session.
                // App.UserSession.CurrentUserInfo and LoggedonUser must both be set when this
                // runs. If reading them throws, the outer catch only logs the exception and does
                // not touch the busy flag set just above.
                SaveEmploymentExplanationDetailsRequest SaveEmploymentExplanationDetailsRequest = new SaveEmploymentExplanationDetailsRequest
                {
                    MemberEmploymentExplanation = new MemberEmploymentExplanationProperties
                    {
                        EmpHistoryExplanation=EmployHistoryExplanation,
                        IsEmpHistorySatisfactory=IsEmployHistorySatisfactory,
                        ResourceID=App.UserSession.CurrentUserInfo.ResourceID,
                        MemberEmploymentExplanationID=MemberEmploymentExplanationID
                    },
                    EnrollmentClientID= App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID= App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<SaveEmploymentExplanationDetailsRequest, SaveEmploymentExplanationDetailsResponse>(SaveEmploymentExplanationDetailsRequest, "SaveEmploymentExplanationDetailsRequest",
                    (responseObject) =>
                    {
                        try
                        {
                            // Both branches show the response message, so the user sees the
                            // server's result on success and on failure alike.
                            if (responseObject.ResultSuccess && responseObject.ResultMessages.Any())
                            {
           
                                DialogService.ShowMessage(responseObject);
                            }
                            else
                            {
                                DialogService.ShowMessage(responseObject);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // The busy flag is cleared here, in the callback's finally block, so
                            // it stays set until the server answers. If CallHostService never
                            // calls back, the flag stays true.
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Fetches the country list, then builds the driving, education, employment and reference
        /// sections. When CountriesList already holds entries, no request is sent and these four
        /// sections are built from the cached list straight away.
        /// </summary>
        void GetCountries()
        {
            try
            {
                // The busy flag is set before the cache check, and it is cleared in the request
                // callback, or once the sections are built from the cached list.
                BaseEnrollmentPageViewModel.IsBusy = true;

                // The request object is built before the cache check, but it is sent only in the
                // first branch. With a cached country list it is simply discarded.
                CountriesRequest request = new CountriesRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                // A null or empty list counts as not loaded. For example, a response whose
                // Countries list came back with 0 entries stores that empty list, so the next call
                // to GetCountries sends the request again.
                if (BackgroundInfoResponse.CountriesList == null || !BackgroundInfoResponse.CountriesList.Any())
                {
                    ServiceCaller.CallHostService<CountriesRequest, CountriesResponse>(request, "GetCountriesRequest", (countriesResponseObject) =>
                    {
                        try
                        {
                            // A null response skips LoadCountrySections, which leaves every
                            // country-dependent section grid null and ReferencesInfo unset. The
                            // finally block still clears the busy flag, and no message is shown.
                            if (countriesResponseObject != null)
                            {
                                // The countries are stored on the shared response object, so later
                                // edit pages that read BackgroundInfoResponse.CountriesList see
                                // the same list.
                                BackgroundInfoResponse.CountriesList = countriesResponseObject.Countries;
                                LoadCountrySections();
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
                }
                else
                {
                    // On the cached path, the four sections are built synchronously within the
                    // caller's own call, so when this runs from the constructor those grids exist
                    // before the constructor returns. The finally block clears the busy flag even
                    // if LoadCountrySections throws, and that exception then goes to the outer
                    // catch.
                    try
                    {
                        LoadCountrySections();
                    }
                    finally
                    {
                        BaseEnrollmentPageViewModel.IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ////Logging
                LoggerService.LogException(ex, true);

            }
        }

        /// <summary>
        /// Builds the driving, education, employment and reference sections, which need the
        /// country list. References are copied from the response only here, so ReferencesInfo
        /// stays null until the country list is available.
        /// </summary>
        void LoadCountrySections()
        {
            // BackgroundInfo must be non-null here. Each loader catches its own exceptions, so a
            // failure while building one section does not stop the next one, but a null
            // BackgroundInfo throws out of this method to the caller's catch. A hidden section
            // leaves its Grid property null.
            if (BackgroundInfoResponse.BackgroundInfo.VisibleMotorVehicleHistory)
            {
                LoadMotorVehicleContent();
            }
            if (BackgroundInfoResponse.BackgroundInfo.VisibleEducationHistory)
            {
                LoadEducationContent();
            }
            if (BackgroundInfoResponse.BackgroundInfo.VisibleEmploymentHistory)
            {
                LoadEmploymentHisotry();
            }
            if (BackgroundInfoResponse.BackgroundInfo.VisibleReferences)
            {
                ReferencesInfo = BackgroundInfoResponse.BackgroundInfo.ReferencesInfo;
                LoadReferences();
            }
        }

        /// <summary>
        /// The licence section is the only one built synchronously. Every other history section
        /// waits for GetCountries.
        /// </summary>
        void LoadData()
        {
            try
            {
                // ResourceLicenseInfo is assigned only when the licence section is visible. A
                // hidden section leaves both it and LicenseCertificationContent null, and no later
                // code in this class assigns them.
                if (BackgroundInfoResponse.BackgroundInfo.VisibleResourceLicense)
                {
                    ResourceLicenseInfo = BackgroundInfoResponse.BackgroundInfo.ResourceLicenseInfo;
                    LoadResourceLicense();
                }
                // GetCountries runs even when every country-dependent section is hidden. The
                // country request is then still sent and the busy flag still toggled, but
                // LoadCountrySections builds nothing.
                GetCountries();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Expects CompletedDocumentInfo to be non-null. A null value throws here, and the catch
        /// block only logs it. The completed list is always rebuilt, but the pending and
        /// counter-signature lists are refreshed only when the pending list is visible.
        /// </summary>
        void LoadFCRADocument()
        {
            try
            {
                if (CompletedDocumentInfo.IsPendingDocumentListVisible)
                {
                    PendingDocumentList = new List<DocumentInfo>();
                    // This takes the server's list instance itself rather than a copy, so the
                    // empty list created just above is discarded.
                    PendingDocumentList = CompletedDocumentInfo.PendingDocumentList;
                    CounterSignatureDocumentList = CompletedDocumentInfo.CounterSignatureDocumentList;
                    LoadPendingDocListUI();
                }
                // The completed list is taken from the current CompletedDocumentInfo on every
                // call, and it is built after the pending grid. Both UI methods read
                // IsFCRASessionVisible, which is true on every path that reaches here, so both
                // grids start with the note row.
                CompletedDocumentList = CompletedDocumentInfo.CompletedDocumentList;                
                LoadCompletedDocListUI();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Fetches the full record for a pending document, then either opens the signing page or
        /// downloads the document.
        /// </summary>
        void GetPendingDocumentDetail(DocumentInfo obj)
        {
            try
            {
                // Taps made while any request is in flight are ignored, which also stops a double
                // tap from opening two pages.
                if (BaseEnrollmentPageViewModel.IsBusy) return;
                BaseEnrollmentPageViewModel.IsBusy = true;

                // ProjID is nullable and falls back to 0 when missing. TemplateID and EnvelopeID
                // are sent as strings through Convert.ToString, which gives an empty string for a
                // null value. So a document that has no envelope yet sends an empty EnvelopId.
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

                ServiceCaller.CallHostService<ResourceDocumentInfoRequest, ResourceDocumentInfoResponse>(request,
                    "ResourceDocumentInfoRequest",
                    (r) =>
                    {
                        // downloadStarted records that the busy flag has already been cleared so
                        // that DownnloadDocument could run. That method sets the flag again for
                        // its own request, so without this guard the finally block below would
                        // clear it while the download is still in flight.
                        bool downloadStarted = false;
                        try
                        {
                            if (r.ResultSuccess)
                            {
                                // EmpClassID is copied from the tapped list item onto the fetched
                                // record before that record is passed on.
                                r.DocumentInfo.EmpClassID = obj.EmpClassID;
                                // With no envelope yet (null or Guid.Empty), the signing page
                                // opens. With an envelope, a document still pending opens the
                                // signing page again, and any other document is downloaded.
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
                                        BaseEnrollmentPageViewModel.IsBusy = false;
                                        DownnloadDocument(r.DocumentInfo);
                                        downloadStarted = true;
                                    }
                                }
                            }
                            else
                            {
                                // A failed lookup opens nothing. It only shows the server's
                                // message, with "Alert" passed as the second argument, and the
                                // finally block clears the busy flag.
                                DialogService.ShowMessage(r, "Alert");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            if (!downloadStarted)
                            {
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Asks the server whether the background section is complete. The callback receives true
        /// only when the call succeeds and IsValid is set; otherwise the message is shown and the
        /// callback receives false. When the screen is busy, the method returns without ever
        /// calling the callback, and an exception inside the response handler also leaves it
        /// uncalled.
        /// </summary>
        public void ValidateBackgroundInfoSection(Action<bool> callback)
        {
            try
            {
                if (BaseEnrollmentPageViewModel.IsBusy) return;

                BaseEnrollmentPageViewModel.IsBusy = true;
                ServiceCaller.CallHostService<ValidateBackgroundInfoSectionRequest, ValidateBackgroundInfoSectionResponse>(
                    new ValidateBackgroundInfoSectionRequest
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    },
                    "ValidateBackgroundInfoSectionRequest",
                    (response) =>
                    {

                        try
                        {
                            // Example: ResultSuccess true with IsValid false shows the server's
                            // messages and calls back with false, the same as a failed call. Only
                            // both values true reports true. The callback runs before the finally
                            // block clears the busy flag.
                            if (response.ResultSuccess && response.IsValid)
                            {
                                callback(true);
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                                callback(false);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Downloads a document, writes it to a local file named after the document, and opens it
        /// in the attachment viewer.
        /// </summary>
        void DownnloadDocument(DocumentInfo documentInfo)
        {
            try
            {
                // When called from GetPendingDocumentDetail's callback, that callback clears the
                // busy flag before this check runs.
                if (BaseEnrollmentPageViewModel.IsBusy) return;
                BaseEnrollmentPageViewModel.IsBusy = true;

                // The resource ID comes from LoggedonUser.UserID, while the enrollment IDs come
                // from CurrentUserInfo, so both session objects must be set. Most other fields are
                // copied straight from the document passed in, which can be a list item or a
                // record fetched by GetPendingDocumentDetail.
                ResourceDocumentDownloadRequest resourceDocumentDownloadRequest = new ResourceDocumentDownloadRequest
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
                    EnvelopID= Convert.ToString( documentInfo.EnvelopeID),
                    IsSigned=documentInfo.IsSigned,
                };
                ServiceCaller.CallHostService<ResourceDocumentDownloadRequest, DownloadAttachmentResponse>(resourceDocumentDownloadRequest,
                    "ResourceDocumentDownloadRequest",
                    (response) =>
                    {
                        try
                        {
                            string FileNameExtension = string.Empty;
                            if (response.ResultSuccess)
                            {
                                // A successful response with no MIME type or no content does
                                // nothing: no file, no message.
                                if (response.MimeType != null && response.FileContent != null)
                                {
                                    _fileHelper = new FileHelper();
                                    // The extension is chosen from the lower-cased MIME type.
                                    FileNameExtension = CalbeNex.Utilities.FileNameExtension.GetFileNameExtension(response.MimeType.ToLower());

                                    // The document name is trimmed before the extension is added
                                    // and the whole name is cleaned. For example, " Consent Form "
                                    // with ".pdf" becomes "Consent Form.pdf" before validation.
                                    string validFileName = FileNameValidator.GetValidFileName(documentInfo.Name.Trim() + FileNameExtension);
                                    // The viewer opens only when the file was written. A failed
                                    // write is silent.
                                    if (_fileHelper.WriteText(validFileName, response.FileContent, response.MimeType))
                                    {
                                        // The attachment page receives the same cleaned file name
                                        // that the file was written under, plus the resource key
                                        // "LBL_Document". If documentInfo.Name is null, the Trim
                                        // call above throws instead. The catch logs the exception
                                        // and the finally block still clears the busy flag.
                                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(validFileName, "LBL_Document"));
                                    }
                                }
                            }
                            else
                            {
                                // When the server reports failure, nothing is written and no page
                                // opens. Only the server's message is shown, with "Alert" as the
                                // second argument.
                                DialogService.ShowMessage(response, "Alert");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            BaseEnrollmentPageViewModel.IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        void ExecuteAddNewEducationCommand()
        {
            try
            {
                // With only this view model passed in, the edit page opens empty for a new entry.
                // The select handlers below also pass the tapped item so an existing entry can be
                // edited.
                AppNavigationService.NavigateTo(new AddEditEducationHistoryPageViewModel(this));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Opens the vehicle page with only this view model, which is how a new driving licence
        /// record is added. The select handler just below passes the tapped MemberMotorVehicle as
        /// well.
        /// </summary>
        void ExecuteAddNewVehicleCommand()
        {
            try
            {
                AppNavigationService.NavigateTo(new MoterVehiclePageViewModel(this));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// The tapped record is passed by reference, so the vehicle page works on the same object
        /// that the vehicle list holds.
        /// </summary>
        void ExecuteVehicalSelectCommand(MemberMotorVehicle obj)
        {
            try
            {
                AppNavigationService.NavigateTo(new MoterVehiclePageViewModel(this, obj));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        void ExecuteEducationSelectCommand(MemberEducation obj)
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditEducationHistoryPageViewModel(this, obj));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// The employment page gets this view model, which lets it reach BackgroundInfoResponse and
        /// the section loaders such as LoadEmploymentHisotry.
        /// </summary>
        void ExecuteAddNewEmploymentCommand()
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditEmploymentHistoryPageViewModel(this));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        void ExecuteEmployeeSelectCommand(MemberJob obj)
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditEmploymentHistoryPageViewModel(this, obj));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Opens the licence page for a new entry. Existing licences arrive through
        /// LicenseAndCertificationSelectCommand instead, with their fields already decrypted.
        /// </summary>
        void ExecuteAddLicenseCertification()
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditLicenseCertificationPageViewModel(this));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// The inner try already catches any exception from building the page or navigating. The
        /// outer catch is reached only if logging inside the inner catch throws.
        /// </summary>
        void ExecuteAddReference()
        {
            try
            {
                try
                {
                    AppNavigationService.NavigateTo(new AddEditReferencePageViewModel(this));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        void ExecuteLicenseAndCertificationSelectCommand(ResourceLicense obj)
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditLicenseCertificationPageViewModel(this, obj));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        void ExecuteRefrenceSelectCommand(ResourceContactReference obj)
        {
            try
            {
                AppNavigationService.NavigateTo(new AddEditReferencePageViewModel(this, obj));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Counter-signature entries also reach this handler, because their arrow buttons and
        /// frames use PendingDocumentSelectCommand.
        /// </summary>
        void ExecutePendingDocumentSelectCommand(DocumentInfo obj)
        {
            try
            {
                GetPendingDocumentDetail(obj);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// The DownArrowIconPendingDocument constant is passed through as an int. Navigation
        /// happens only when the signing view model reports no error while it was being built.
        /// </summary>
        void OpenDocusignPage(DocumentInfo documentInfo)
        {
            try
            {
                // The second argument is EnrollmentStepsProgressSections.BACKGROUNDINFO converted
                // to an int. When the signing view model sets isError during construction, nothing
                // is shown and this method gives no message.
                DocusignPageViewModel docusignPageViewModel = new DocusignPageViewModel(documentInfo, (int)CalbeNex.Common.Enums.EnrollmentStepsProgressSections.BACKGROUNDINFO);
                if (!docusignPageViewModel.isError)
                {
                    AppNavigationService.NavigateTo(docusignPageViewModel);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Decrypts the licence title, number and expiry date in place on the shared list items.
        /// Every call runs Decrypt over whatever those fields hold at that moment.
        /// </summary>
        void DecryptResourceLicenses()
        {
            // ResourceLicenseInfo and its list must be non-null. The only caller in this class,
            // LoadResourceLicense, checks both and requires at least one item first. Because the
            // items are changed in place, every later reader of the list, including the licence
            // edit page, sees the decrypted values.
            foreach (var item in ResourceLicenseInfo.ResourceLicenseList)
            {
                item.LicenseTitle = WELNEVIKEncryptDecryptUtility.Decrypt(item.LicenseTitle);
                item.LicenseNumber = WELNEVIKEncryptDecryptUtility.Decrypt(item.LicenseNumber);
                item.ExpirationDate = WELNEVIKEncryptDecryptUtility.Decrypt(item.ExpirationDate);
            }
        }
        /// <summary>
        /// Reloads the background info after a signing session and rebuilds only the document
        /// sections. The history grids are left as they were.
        /// </summary>
        public void RefreshAfterDocusign()
        {
            try
            {
                try
                {
                    // Unlike the tap handlers, this sets the busy flag without checking it first,
                    // so a refresh starts even while another request is still running. Its own
                    // callback clears the flag when it finishes.
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    // The request body is a plain EnrollmentBase carrying only the two enrollment
                    // IDs and the logged-on user, sent under the operation name
                    // "BackgroundInfoRequest".
                    EnrollmentBase EnrollmentBase = new EnrollmentBase
                    {
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<EnrollmentBase, BackgroundInfoResponse>(EnrollmentBase,
                        "BackgroundInfoRequest",
                        (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // The whole response is replaced, so the edit pages that read
                                    // BackgroundInfoResponse see the new data from now on.
                                    this.BackgroundInfoResponse = response;
                                    // A successful response must carry BackgroundInfo. This line
                                    // reads it without ?., so a missing value throws into the
                                    // catch below, and the document grids are not rebuilt.
                                    CompletedDocumentInfo = BackgroundInfoResponse.BackgroundInfo.CompletedDocumentInfo;
                                    // After a refresh, document visibility comes from
                                    // EnrollmentTemplateInfo.IsBackgroundInfoFCRAVisible. In the
                                    // constructor it comes from
                                    // CompletedDocumentInfo.IsPendingDocumentListVisible instead.
                                    IsFCRASessionVisible = BackgroundInfoResponse.EnrollmentTemplateInfo != null ? BackgroundInfoResponse.EnrollmentTemplateInfo.IsBackgroundInfoFCRAVisible : false;


                                    if (BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null)
                                    {
                                        if (BackgroundInfoResponse.BackgroundInfo.VisibleMotorVehicleHistory || BackgroundInfoResponse.BackgroundInfo.VisibleEducationHistory ||
                                            BackgroundInfoResponse.BackgroundInfo.VisibleEmploymentHistory || BackgroundInfoResponse.BackgroundInfo.VisibleReferences ||
                                                BackgroundInfoResponse.BackgroundInfo.VisibleResourceLicense)
                                        {
                                            // This can only switch IsBackgroundInfoFCRAVisible on.
                                            // A refresh never hides the FCRA block once it is
                                            // shown.
                                            if (BackgroundInfoResponse.EnrollmentTemplateInfo != null && BackgroundInfoResponse.EnrollmentTemplateInfo.IsBackgroundInfoFCRAVisible)
                                            {
                                                IsBackgroundInfoFCRAVisible = true;
                                            }
                                        }
                                    }
                                    // The document grids are rebuilt from the new
                                    // CompletedDocumentInfo only when the section is still
                                    // visible. If the refreshed response hides it, the old
                                    // PendingDocumentContent and CompletedDocumentContent grids
                                    // stay as they were.
                                    if (IsFCRASessionVisible)
                                    {
                                        LoadFCRADocument();
                                    }
                            }
                                else
                                {
                                    DialogService.ShowMessage(response);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                            finally
                            {
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                }
                catch (Exception ex)
                {
                    //Logging
                    LoggerService.LogException(ex, true);
                }
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);

            }
        }


        #endregion
        #region --- Load UI
        /// <summary>
        /// Every section grid follows the same layout. Row 0 is the header, row 1 is the Add
        /// button, and row 2 is an empty 10-unit spacer. Entries start at row 3. The counter i must
        /// move forward once for each row definition added, or children land in the wrong rows.
        /// </summary>
        public void LoadMotorVehicleContent()
        {
            try
            {
                // Every call builds a new grid from MotorVehicleInfo. That field is set only in
                // the constructor, so a later call still reads the vehicle list from the original
                // response.
                MotorVehicalContent = new Grid();
                MotorVehicalContent.RowSpacing = 0;
                // The vehicle section has a 10-unit outer margin, while the education, employment,
                // licence and reference grids use a margin of 0. The document grids set no margin.
                MotorVehicalContent.Margin = new Thickness(10);
                int i = 0;
                MotorVehicalContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The header is a nested grid holding a divider, the caption and a second divider
                // in columns 0, 1 and 2. Column widths come from the formPage_sectionHeaderWrapper
                // style resource, which must exist in the application resources, or the cast
                // throws into the catch.
                MotorVehicalContent.Children.Add(
                   new Grid
                   {
                       Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],
                       Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            FormattedText = CultureUtility.GetResxNameByValue("LBL_DRIVER_LICENSE") + " " +  CultureUtility.GetResxNameByValue("History"),
                                            AutomationId="MotorVehicalCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                MotorVehicalContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The Add button is bound to AddNewVehicleCommand, so a tap opens the vehicle page
                // for a new entry. Its 15-unit bottom margin adds space between the button and the
                // spacer row.
                MotorVehicalContent.Children.Add(
                 new Button
                 {
                     Text = CultureUtility.GetResxNameByValue("Add") + " " + CultureUtility.GetResxNameByValue("LBL_DRIVER_LICENSE"),
                     Command = AddNewVehicleCommand,
                     Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                     Margin = new Thickness(0, 0, 0, 15)
                 }.Row(i));
                i++;
                // A numeric Height makes this an absolute 10-unit row. It holds no child and only
                // adds a fixed gap before the first entry.
                MotorVehicalContent.RowDefinitions.Add(new RowDefinition { Height = 10 });
                // This step moves past the spacer row, which has no child.
                i++;
                // When MotorVehicleInfo is null, only the header and the Add button are shown,
                // with no warning text.
                if (MotorVehicleInfo != null)
                {
                    // The ?. makes a null list count as empty. The comparison of null with 0 is
                    // false, so the server's warning text is shown instead of entries.
                    if (MotorVehicleInfo.MotorVehicleHistoryList?.Count > 0)
                    {
                        // Example: with two vehicles, the frames land in rows 3 and 4, the grid
                        // ends with five row definitions, and i finishes at 5.
                        foreach (var item in MotorVehicleInfo.MotorVehicleHistoryList)
                        {
                            // Each entry adds one Auto row and then places exactly one frame in
                            // it, which keeps i equal to the index of the next free row.
                            MotorVehicalContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            // Each entry nests four containers: the frame, a grid holding the
                            // layout and the arrow button, the layout grid in column 0, and a data
                            // grid whose label sits in its column 1. All four styles come from
                            // application resources.
                            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], };
                            Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"], };
                            Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"], };
                            Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"], };

                            // A missing licence number shows as an empty label rather than
                            // throwing.
                            Label label = new Label { Text = item.LicenseNumb?.FieldValue ?? string.Empty, AutomationId="MotorVehicalNameLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                            griddata.Children.Add(label);
                            gridlayout.Children.Add(griddata);
                            // Column and Row set attached properties on gridlayout itself, so the
                            // result can be ignored.
                            gridlayout.Column(0).Row(0);
                            grid.Children.Add(gridlayout);
                            // The arrow button goes in column 1 of the inner grid, beside the
                            // layout grid in column 0, so the label and the arrow share one line.
                            ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                            // Both the arrow button and a tap anywhere on the frame run the same
                            // select command with the same item.
                            button.Clicked += (ea, sa) =>
                            {
                                if (VehicalSelectCommand != null && VehicalSelectCommand.CanExecute(item))
                                {
                                    VehicalSelectCommand.Execute(item);
                                }
                            };
                            grid.Children.Add(button.Column(1));
                            frame.Content = grid;
                            // A single tap anywhere on the frame runs the command.
                            // CommandParameter carries the item, so the command receives it
                            // without needing the closure that the arrow button uses.
                            frame.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = (VehicalSelectCommand),
                                CommandParameter = item,
                                NumberOfTapsRequired = 1
                            });
                            MotorVehicalContent.Children.Add(frame.Row(i));
                            i++;
                        }
                    }
                    else
                    {
                        //Show Warning Message
                        Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                        // For an empty list, the server's warning text is shown in place of the
                        // entries.
                        NoRecordFoundGrid.Children.Add(new Label { FormattedText = MotorVehicleInfo.WarningMessages, AutomationId = "MotorVehicleWarningMessageLabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                        // The warning grid takes row i, where the first entry would have been. No
                        // RowDefinition is added for it, unlike for each entry above.
                        MotorVehicalContent.Children.Add(NoRecordFoundGrid.Row(i));
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        public void LoadEducationContent()
        {
            try
            {
                // Same row layout as the vehicle section, but with no outer margin, and the
                // caption comes from a single resource string instead of two joined with a space.
                EducationHisotryContent = new Grid();
                EducationHisotryContent.RowSpacing = 0;
                EducationHisotryContent.Margin = new Thickness(0);
                int i = 0;
                EducationHisotryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                EducationHisotryContent.Children.Add(
                   new Grid
                   {
                       Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                       Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            FormattedText = CultureUtility.GetResxNameByValue("Education_History"),
                                            AutomationId="EducationHisotryCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                EducationHisotryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                EducationHisotryContent.Children.Add(
                 new Button
                 {
                     Text = CultureUtility.GetResxNameByValue("Add_Education"),
                     Command = AddNewEducationCommand,
                     Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                     Margin = new Thickness(0, 0, 0, 15)
                 }.Row(i));
                i++;
                EducationHisotryContent.RowDefinitions.Add(new RowDefinition { Height = 10 });
                i++;
                // When EducationHistoryInfo is null, only the header and the Add button are shown.
                if (EducationHistoryInfo != null)
                {
                    // A null EducationHistoryList counts as empty because of the ?., so the
                    // warning text appears, as in the vehicle section.
                    if (EducationHistoryInfo.EducationHistoryList?.Count > 0)
                    {
                        foreach (var item in EducationHistoryInfo.EducationHistoryList)
                        {
                            EducationHisotryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], };
                            Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"], };
                            Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"], };
                            Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"], };

                            // A missing school name shows as an empty label.
                            Label label = new Label { Text = item.SchoolName?.FieldValue ?? string.Empty, AutomationId="EducationHisotrySchoolLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                            griddata.Children.Add(label);
                            gridlayout.Children.Add(griddata);
                            gridlayout.Column(0).Row(0);
                            grid.Children.Add(gridlayout);
                            ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                            // The closure captures the foreach variable. In C# 5 and later, each
                            // iteration gets a fresh variable, so every arrow button opens its own
                            // entry and not the last one in the list.
                            button.Clicked += (ea, sa) =>
                            {
                                if (EducationSelectCommand != null && EducationSelectCommand.CanExecute(item))
                                {
                                    EducationSelectCommand.Execute(item);
                                }
                            };
                            grid.Children.Add(button.Column(1));
                            frame.Content = grid;
                            frame.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = (EducationSelectCommand),
                                CommandParameter = item,
                                NumberOfTapsRequired = 1
                            });
                            EducationHisotryContent.Children.Add(frame.Row(i));
                            i++;
                        }
                    }
                    else
                    {
                        //Show Warning Message
                        Grid NoRecordFoundGrid = new Grid {  Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                        // The education warning sets Text, while the vehicle warning sets
                        // FormattedText. Either way, the label shows the server's WarningMessages
                        // string.
                        NoRecordFoundGrid.Children.Add(new Label { Text = EducationHistoryInfo.WarningMessages, AutomationId = "EducationWarningMessageLabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                        EducationHisotryContent.Children.Add(NoRecordFoundGrid.Row(i));
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Loads any saved employment explanation first, then builds the section grid.
        /// </summary>
        public void LoadEmploymentHisotry()
        {
            try
            {
                // A saved explanation is applied only when its ID is above 0. Otherwise the
                // defaults stay: satisfactory true, explanation box hidden.
                if (BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null &&
                    BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo != null &&
                    BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberEmploymentExplanation != null &&
                    BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberEmploymentExplanation.MemberEmploymentExplanationID > 0)
                {
                    // This setter also sets the explanation box's visibility to the opposite
                    // value.
                    IsEmployHistorySatisfactory = BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberEmploymentExplanation.IsEmpHistorySatisfactory;
                    EmployHistoryExplanation = BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberEmploymentExplanation.EmpHistoryExplanation;
                    MemberEmploymentExplanationID = BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.MemberEmploymentExplanation.MemberEmploymentExplanationID;
                }
                // The grid is built whether or not a saved explanation was found. The explanation
                // fields and this grid are independent, and an exception in either part skips the
                // rest of the method.
                EmploymentHistoryContent = new Grid();
                EmploymentHistoryContent.RowSpacing = 0;
                EmploymentHistoryContent.Margin = new Thickness(0);
                int i = 0;
                EmploymentHistoryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                EmploymentHistoryContent.Children.Add(
                   new Grid
                   {
                       Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                       Children =
                                   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            FormattedText = CultureUtility.GetResxNameByValue("Employment_History"),
                                            AutomationId="EmploymentHisotryCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                // The required-years notice gets its own row only when the server sent text for
                // it. In that case, the Add button moves down one row.
                if (BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null 
                    && BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo != null
                    && BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.BGValidationMessagesList != null
                    && !string.IsNullOrEmpty(BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.BGValidationMessagesList.RequiredYearsOfEmployment))
                {
                    // Example: with the notice, the rows are header 0, notice 1, Add button 2 and
                    // spacer 3, and entries start at row 4. Without it, the Add button is in row 1
                    // and entries start at row 3.
                    EmploymentHistoryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    EmploymentHistoryContent.Children.Add(
                     new Label
                     {
                         AutomationId = "ProvisionAcknowledgmentPageWarningTextLabel",
                         Style = (Style)Application.Current.Resources["formPage_bodyText"],
                         Text = BackgroundInfoResponse!=null && BackgroundInfoResponse.BackgroundInfo!=null 
                         && BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo!=null
                         && BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.BGValidationMessagesList!=null
                         ? BackgroundInfoResponse.BackgroundInfo.EmploymentHistoryInfo.BGValidationMessagesList.RequiredYearsOfEmployment : string.Empty,
                         Margin = new Thickness(0, 0, 0, 21)
                     }.Row(i));
                    i++;
                }
                EmploymentHistoryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                EmploymentHistoryContent.Children.Add(
                 new Button
                 {
                     Text = CultureUtility.GetResxNameByValue("Add_Employment"),
                     Command = AddNewEmploymentCommand,
                     Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                     Margin = new Thickness(0, 0, 0, 15)
                 }.Row(i));
                i++;
                EmploymentHistoryContent.RowDefinitions.Add(new RowDefinition { Height = 10 });

                i++;

                // This reads the EmploymentHistoryInfo field captured in the constructor, while
                // the explanation step above reads through BackgroundInfoResponse. After
                // RefreshAfterDocusign replaces the response, the two can come from different
                // responses.
                if (EmploymentHistoryInfo != null)
                {
                    // EmploymentHistoryList itself must not be null. The ?. only guards
                    // EmploymentHistoryInfo.
                    if (EmploymentHistoryInfo?.EmploymentHistoryList.Count > 0)
                    {
                        // Entries are shown in the server's order, with no sorting. With the
                        // notice and three jobs, the frames land in rows 4, 5 and 6.
                        foreach (var item in EmploymentHistoryInfo.EmploymentHistoryList)
                        {
                            EmploymentHistoryContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], };
                            Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"], };
                            Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"], };
                            Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"], };
                            // Each entry needs an Employer with a value. A null Employer throws,
                            // and the remaining entries are not added.
                            Label label = new Label { Text = item.Employer.FieldValue, AutomationId="EducationHisotrySchoolLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                            griddata.Children.Add(label);
                            gridlayout.Children.Add(griddata);
                            gridlayout.Column(0).Row(0);
                            grid.Children.Add(gridlayout);
                            ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                            button.Clicked += (ea, sa) =>
                            {
                                if (EmployeeSelectCommand != null && EmployeeSelectCommand.CanExecute(item))
                                {
                                    EmployeeSelectCommand.Execute(item);
                                }
                            };
                            grid.Children.Add(button.Column(1));
                            frame.Content = grid;
                            frame.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = (EmployeeSelectCommand),
                                CommandParameter = item,
                                NumberOfTapsRequired = 1
                            });
                            EmploymentHistoryContent.Children.Add(frame.Row(i));
                            i++;
                        }
                    }
                    else
                    {
                        //Show Warning Message
                        Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                        NoRecordFoundGrid.Children.Add(new Label { Text = EmploymentHistoryInfo.WarningMessages, AutomationId = "EmploymentWarningMessageLabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                        EmploymentHistoryContent.Children.Add(NoRecordFoundGrid.Row(i));
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex, true);
                // This resets this view model's own IsBusy, not the shared flag on
                // BaseEnrollmentPageViewModel.
                IsBusy = false;
            }
        }
        public void LoadResourceLicense()
        {
            try
            {
                // This grid is built from LoadData before GetCountries is called, so it does not
                // depend on the country list and exists even if the country request never answers.
                LicenseCertificationContent = new Grid();
                LicenseCertificationContent.RowSpacing = 0;
                LicenseCertificationContent.Margin = new Thickness(0);
                int i = 0;
                LicenseCertificationContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                LicenseCertificationContent.Children.Add(
                   new Grid
                   {
                       Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                       Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            Text = CultureUtility.GetResxNameByValue("Licences_Certifications"),
                                            AutomationId="LicencesCertificationsCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                LicenseCertificationContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                LicenseCertificationContent.Children.Add(
                 new Button
                 {
                     Text = CultureUtility.GetResxNameByValue("Add_License_Certification"),
                     Command = AddLicenseCertification,
                     Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                     Margin = new Thickness(0, 0, 0, 15)
                 }.Row(i));
                i++;
                LicenseCertificationContent.RowDefinitions.Add(new RowDefinition { Height = 10 });
                i++;
                if (ResourceLicenseInfo != null)
                {
                    // ResourceLicenseList must not be null. Decryption runs before the loop, so
                    // the labels show decrypted titles.
                    if (ResourceLicenseInfo?.ResourceLicenseList.Count > 0)
                    {
                        DecryptResourceLicenses();
                        foreach (var item in ResourceLicenseInfo.ResourceLicenseList)
                        {
                            LicenseCertificationContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], };
                            Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"], };
                            Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"], };
                            Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"], };
                            // LicenseTitle must not be null after decryption. This reads its
                            // FieldValue directly.
                            Label label = new Label { Text = item.LicenseTitle.FieldValue, AutomationId = "LicencesCertificationsSchoolLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                            griddata.Children.Add(label);
                            gridlayout.Children.Add(griddata);
                            gridlayout.Column(0).Row(0);
                            grid.Children.Add(gridlayout);
                            ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                            button.Clicked += (ea, sa) =>
                            {
                                if (LicenseAndCertificationSelectCommand != null && LicenseAndCertificationSelectCommand.CanExecute(item))
                                {
                                    LicenseAndCertificationSelectCommand.Execute(item);
                                }
                            };
                            grid.Children.Add(button.Column(1));
                            frame.Content = grid;
                            frame.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = (LicenseAndCertificationSelectCommand),
                                CommandParameter = item,
                                NumberOfTapsRequired = 1
                            });
                            LicenseCertificationContent.Children.Add(frame.Row(i));
                            i++;
                        }
                    }
                    else
                    {
                        //Show Warning Message
                        Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                        NoRecordFoundGrid.Children.Add(new Label { Text = ResourceLicenseInfo.WarningMessages, AutomationId = "ResourceLicenseWarningMessageLabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                        LicenseCertificationContent.Children.Add(NoRecordFoundGrid.Row(i));
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {

                //Logging
                LoggerService.LogException(ex, true);
            }
        }
        public void LoadReferences()
        {
            try
            {
                RefrenceContent = new Grid();
                RefrenceContent.RowSpacing = 0;
                RefrenceContent.Margin = new Thickness(0);
                int i = 0;
                RefrenceContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RefrenceContent.Children.Add(
                   new Grid
                   {
                       Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                       Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            Text = CultureUtility.GetResxNameByValue("References"),
                                            AutomationId="ReferencesCaptio_Label",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                // The references notice gets its own row only when the server sent text for it,
                // and that pushes the Add button down one row.
                if (BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null
                    && BackgroundInfoResponse.BackgroundInfo.ReferencesInfo != null
                    && BackgroundInfoResponse.BackgroundInfo.ReferencesInfo.BGValidationMessagesList != null
                    && !string.IsNullOrEmpty(BackgroundInfoResponse.BackgroundInfo.ReferencesInfo.BGValidationMessagesList.References))
                {
                    // The same shift as in employment: with the references notice present, the Add
                    // button moves to row 2 and entries start at row 4, and without it entries
                    // start at row 3.
                    RefrenceContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    RefrenceContent.Children.Add(
                     new Label
                     {
                         AutomationId = "ProvisionAcknowledgmentPageWarningTextLabel",
                         Style = (Style)Application.Current.Resources["formPage_bodyText"],
                         Text = BackgroundInfoResponse != null && BackgroundInfoResponse.BackgroundInfo != null
                         && BackgroundInfoResponse.BackgroundInfo.ReferencesInfo != null
                         && BackgroundInfoResponse.BackgroundInfo.ReferencesInfo.BGValidationMessagesList != null
                         ? BackgroundInfoResponse.BackgroundInfo.ReferencesInfo.BGValidationMessagesList.References : string.Empty,
                         Margin = new Thickness(0, 0, 0, 21)
                     }.Row(i));
                    i++;
                }
                RefrenceContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RefrenceContent.Children.Add(
                 new Button
                 {
                     Text = CultureUtility.GetResxNameByValue("add_References"),
                     Command = AddReference,
                     Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                     Margin = new Thickness(0, 0, 0, 15)
                 }.Row(i));
                i++;
                RefrenceContent.RowDefinitions.Add(new RowDefinition { Height = 10 });
                i++;
                // ReferencesInfo is assigned only in LoadCountrySections, so when this runs
                // from anywhere else the entries may not be there yet.
                if (ReferencesInfo != null)
                {
                    // As in the vehicle and education sections, a null contact list counts as
                    // empty because of the ?., so the server's warning text is shown.
                    if (ReferencesInfo.ResourceContactReferenceList?.Count > 0)
                    {
                        foreach (var item in ReferencesInfo.ResourceContactReferenceList)
                        {
                            RefrenceContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"], };
                            Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"], };
                            Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"], };
                            Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"], };
                            // Each reference needs a ReferenceName. A null name throws, and later
                            // entries are not added.
                            Label label = new Label { Text = item.ReferenceName.FieldValue, AutomationId = "RefrenceHisotryRefrenceNaameLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                            griddata.Children.Add(label);
                            gridlayout.Children.Add(griddata);
                            gridlayout.Column(0).Row(0);
                            grid.Children.Add(gridlayout);
                            ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                            button.Clicked += (ea, sa) =>
                            {
                                if (RefrenceSelectCommand != null && RefrenceSelectCommand.CanExecute(item))
                                {
                                    RefrenceSelectCommand.Execute(item);
                                }
                            };
                            grid.Children.Add(button.Column(1));
                            frame.Content = grid;
                            frame.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = (RefrenceSelectCommand),
                                CommandParameter = item,
                                NumberOfTapsRequired = 1
                            });
                            RefrenceContent.Children.Add(frame.Row(i));
                            i++;
                        }
                    }
                    else
                    {
                        //Show Warning Message
                        Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                        NoRecordFoundGrid.Children.Add(new Label { Text = ReferencesInfo.WarningMessages, AutomationId = "ReferencesWarningMessageLabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                        RefrenceContent.Children.Add(NoRecordFoundGrid.Row(i));
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the pending documents section: an optional note, a header, pending entries, then
        /// counter-signature entries. When both lists are empty, a no-data line is shown instead.
        /// </summary>
        public void LoadPendingDocListUI()
        {
            try
            {
                // Unlike the history sections, no margin is set on this grid, and there is no Add
                // button or spacer row. The rows are only the optional note, the header and the
                // document entries.
                PendingDocumentContent = new Grid();
                PendingDocumentContent.RowSpacing = 0;
                int i = 0;
                // Row 0 is a 20-unit empty spacer, so the note goes in row 1.
                if (IsFCRASessionVisible)
                {
                    PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 20 });
                    i++;
                    PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    PendingDocumentContent.Children.Add(
                        new Label
                        {
                            FormattedText = CultureUtility.GetResxNameByValue("FCRA_PENDING_LABEL"),
                            AutomationId="PendingFCRADocumentNoteLabel",
                            Style = (Style)Application.Current.Resources["formPage_bodyText"]
                        }.Row(i));
                    i++;
                }
                // The header row index depends on the note. It is row 2 when the note and its
                // spacer are added, and row 0 otherwise.
                PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                PendingDocumentContent.Children.Add(
                    new Grid
                    {
                        Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                        Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            FormattedText = CultureUtility.GetResxNameByValue("LABEL_PENDING_FCRA_DOCUMENTS"),
                                            AutomationId="PendingFCRADocumentCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                // Pending documents use the blue frame and the larger blue button to mark them as
                // waiting for the user.
                if (PendingDocumentList != null && PendingDocumentList.Count > 0)
                {

                    // Pending entries come first. Example: with the note shown and two pending
                    // documents, they fill rows 3 and 4, and i ends at 5 for whatever follows.
                    foreach (var item in PendingDocumentList)
                    {
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };
                        Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        Label label = new Label { Text = item.Name, AutomationId="PendingDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                        griddata.Children.Add(label);
                        gridlayout.Children.Add(griddata);
                        gridlayout.Column(0).Row(0);
                        grid.Children.Add(gridlayout);

                        ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_buttonBlue"], Scale = 1.2 };
                        button.Clicked += (ea, sa) =>
                        {
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);
                            }
                        };
                        grid.Children.Add(button.Column(1));
                        frame.Content = grid;
                        frame.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            Command = (PendingDocumentSelectCommand),
                            CommandParameter = item,
                            NumberOfTapsRequired = 1
                        });
                        PendingDocumentContent.Children.Add(frame.Row(i));
                        i++;
                    }
                }
                // Counter-signature rows continue from the same counter, directly after the
                // pending rows, so the two lists never overlap in the grid.
                if (CounterSignatureDocumentList != null && CounterSignatureDocumentList.Count > 0)
                {
                    foreach (var item in CounterSignatureDocumentList)
                    {
                        // Each counter-signature document takes two rows: an info button that
                        // opens the pending-signature explanation, then the document frame below
                        // it.
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        ImageButton infoButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_buttonInfo"]
                        };
                        infoButton.Clicked += (ea, sa) =>
                        {
                            if (InfoIconTappedCommand != null && InfoIconTappedCommand.CanExecute(null))
                            {
                                InfoIconTappedCommand.Execute(null);
                            }
                        };
                        // The info button sits alone in its row, in the default column 0, and has
                        // no tap recognizer. Only its Clicked handler runs InfoIconTappedCommand.
                        PendingDocumentContent.Children.Add(infoButton.Row(i));

                        // i advances once between the info button and the frame so that each gets
                        // its own row. Example: with the note shown, two pending documents and one
                        // counter-signature document, the info button is in row 5 and its frame in
                        // row 6.
                        i++;
                        Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };
                        Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        Label label = new Label { Text = item.Name, AutomationId = "PendingCounterSignDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                        griddata.Children.Add(label);
                        gridlayout.Children.Add(griddata);
                        gridlayout.Column(0).Row(0);
                        grid.Children.Add(gridlayout);

                        // The counter-signature frame uses the blue frame style but the plain
                        // arrow style at normal scale. Pending entries use the blue arrow style at
                        // scale 1.2.
                        ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                        button.Clicked += (ea, sa) =>
                        {
                            // Counter-signature documents use the same select command as pending
                            // ones, so they follow the same rule for signing or downloading.
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);
                            }
                        };
                        grid.Children.Add(button.Column(1));
                        frame.Content = grid;
                        frame.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            Command = (PendingDocumentSelectCommand),
                            CommandParameter = item,
                            NumberOfTapsRequired = 1
                        });
                        PendingDocumentContent.Children.Add(frame.Row(i));
                        i++;
                    }
                }
                // The no-data line appears only when both the pending list and the
                // counter-signature list are null or empty. No row definition is added for it, so
                // it goes in the next implicit row.
                if ((CounterSignatureDocumentList == null || CounterSignatureDocumentList.Count == 0) && (PendingDocumentList == null || PendingDocumentList.Count == 0))
                {
                    Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                    NoRecordFoundGrid.Children.Add(new Label { FormattedText = CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA"), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                    PendingDocumentContent.Children.Add(NoRecordFoundGrid.Row(i));
                    i++;
                }
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the completed documents section. Tapping an entry downloads it only when it is
        /// signed.
        /// </summary>
        public void LoadCompletedDocListUI()
        {
            try
            {
                CompletedDocumentContent = new Grid();
                CompletedDocumentContent.RowSpacing = 0;
                int i = 0;
                // The note and its 20-unit spacer row are added only when the document section is
                // visible. That matches how LoadFCRADocument is called, so this branch is always
                // taken from the calls in this class.
                if (IsFCRASessionVisible)
                {
                    CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 20 });
                    i++;
                    CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    CompletedDocumentContent.Children.Add(
                        new Label
                        {
                            FormattedText = CultureUtility.GetResxNameByValue("FCRA_COMPLETE_LABEL"),
                            AutomationId = "CompletedFCRADocumentNoteLabel",
                            Style = (Style)Application.Current.Resources["formPage_bodyText"]
                        }.Row(i));
                    i++;
                }
                CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                CompletedDocumentContent.Children.Add(
                    new Grid
                    {
                        Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"],

                        Children =   {
                                       new BoxView
                                       {
                                           Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                       }.Column(0),
                                        new Label
                                        {
                                            FormattedText = CultureUtility.GetResxNameByValue("LABEL_COMPLETED_FCRA_DOCUMENTS"),
                                            AutomationId="CompletedFCRADocumentCaptionLabel",
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
                                        }.Column(1),
                                        new BoxView
                                        {
                                            Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
                                        }.Column(2)
                                   }
                                   }.Row(i));
                i++;
                // A null or empty completed list shows the completed no-data text. Completed
                // entries use the plain frame and arrow styles rather than the blue ones used for
                // pending documents.
                if (CompletedDocumentList != null && CompletedDocumentList.Count > 0)
                {

                    foreach (var item in CompletedDocumentList)
                    {
                        CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frame"] };
                        Grid grid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };
                        Grid gridlayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };
                        Grid griddata = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };
                        // item.Name is shown as it is, without trimming. The name is trimmed only
                        // when it becomes the file name during a download.
                        Label label = new Label { Text = item.Name, AutomationId = "CompletedDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] }.Column(1).Row(0);
                        griddata.Children.Add(label);
                        gridlayout.Children.Add(griddata);
                        gridlayout.Column(0).Row(0);
                        grid.Children.Add(gridlayout);

                        ImageButton button = new ImageButton { Style = (Style)Application.Current.Resources["panelContainer_button"] };
                        // CompletedDocumentSelectCommand ignores entries that are not signed, so
                        // the arrow button and the frame on such an entry do nothing when tapped.
                        button.Clicked += (ea, sa) =>
                        {
                            if (CompletedDocumentSelectCommand != null && CompletedDocumentSelectCommand.CanExecute(item))
                            {
                                CompletedDocumentSelectCommand.Execute(item);
                            }
                        };
                        grid.Children.Add(button.Column(1));
                        frame.Content = grid;
                        frame.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            Command = (CompletedDocumentSelectCommand),
                            CommandParameter = item,
                            NumberOfTapsRequired = 1
                        });
                        CompletedDocumentContent.Children.Add(frame.Row(i));
                        i++;
                    }
                }
                else
                {
                    //Show Warning Message
                    Grid NoRecordFoundGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"],};
                    NoRecordFoundGrid.Children.Add(new Label { FormattedText = CultureUtility.GetResxNameByValue("LBL_COMPLETED_DOCUMENTS_NO_DATA"), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] }.Row(0));
                    CompletedDocumentContent.Children.Add(NoRecordFoundGrid.Row(i));
                    i++;
                }
            }
            catch (Exception ex)
            {
                //Logging
                LoggerService.LogException(ex, true);
            }
        }

        #endregion
    }

}
