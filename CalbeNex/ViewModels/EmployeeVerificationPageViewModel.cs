/*
 * Drives an employee verification form. The form has a residency section with radio rows and visa
 * fields, and three document lists A, B and C, whose grids are built in code and bound back to
 * this view model. The constructor decrypts a loaded record and replays the saved choices through
 * the property setters, so restored data takes the same paths as user input. Choosing a residency
 * runs SelectCitizenLoad, which sets visibility flags, rebuilds the list grids, clears them and
 * reloads the record from the server. Choosing a document title starts a per-document settings
 * call that decides which inputs show. All pickers share one ListView built by LoadCommonList, and
 * SaveMethod encrypts and sends the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    public class EmployeeVerificationPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// The parent enrollment view model. Every confirm popup and the shared busy indicator go
        /// through it. This class sets its IsConfirmPopupVisible and ConfirmPopUpContentView, and
        /// wires popup Close and Cancel buttons to its CloseConfirmPopupCommand. It also copies its
        /// own IsBusy onto the parent around each server call, and SaveMethod clears the parent's
        /// busy flag when the save reply is handled.
        /// </summary>
        BaseEnrollmentPageViewModel baseEnrollmentPageViewModel;
        /// <summary>
        /// The full record behind the screen. LoadData reads the panel caption, the benefit class
        /// and the residency list from it. GetResidencyObject swaps in each successful reply and
        /// carries the residency list over, so after a residency switch this field holds a
        /// different object than the constructor received.
        /// </summary>
        private EmployeeVerificationInfoResponse employeeVerificationInfo;
        /// <summary>
        /// A shortcut to employeeVerificationInfo.EmployeeVerificationInfo. The two must always be
        /// reassigned together, as the constructor and GetResidencyObject do. Otherwise the pickers
        /// would read their lookup lists (document titles, countries, states, visa types) from a
        /// different record than the one the restore logic and captions use.
        /// </summary>
        private EmployeeVerificationInfoRequest employeeVerificationRequest;
        /// <summary>
        /// The MultiSelectTypes value of the picker that is open, or 0 when none is.
        /// CommonSelectionCommand sets it, and GeTemplate and LoadCommonList branch on it.
        /// SelectedItemCommand resets it only after a tap, so it still holds the picker type while
        /// the ListView creates its rows through GeTemplate.
        /// </summary>
        private int commonSelection = 0;
        /// <summary>
        /// Records which document list (A, B or C) the shared TitleDocumentListSelected pick
        /// belongs to. LoadCommonList sets it only for the three document pickers, and nothing
        /// resets it. It therefore keeps the last document list opened, and opening the visa,
        /// country or state picker leaves it unchanged.
        /// </summary>
        private int documentTypeSelection = 0;
        /// <summary>
        /// Starts true. The constructor turns it off for any enrollment status other than
        /// NotStarted and InProgress. It does so before LoadData and the list builders run, so the
        /// controls that copy this value once at build time already see the final value. SaveMethod
        /// also sends nothing while it is false.
        /// </summary>
        bool _enableEditMode = true;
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
        /// Supplies the text of the bound first span in the alien-number label. It starts as the
        /// record's VisaAlienNumber caption. For LAWFULL_PERMENANT_RESIDENT and
        /// ALIEN_ATHUORISED_TO_WORK, it is replaced with the residency-specific caption. SaveMethod
        /// sends the current text back as that field's caption.
        /// </summary>
        string _visaALienNumberLabel;
        public string VisaALienNumberLabel
        {
            get
            {
                return _visaALienNumberLabel;
            }
            set
            {
                SetProperty(ref _visaALienNumberLabel, value);
            }
        }

        /// <summary>
        /// The residency section built by LoadData. Each LoadData call creates a new Grid and
        /// assigns it here; it does not add rows to the old grid.
        /// </summary>
        public Grid _commonGrid;
        public Grid CommonGrid
        {
            get
            {
                return _commonGrid;
            }
            set
            {
                SetProperty(ref _commonGrid, value);
            }
        }


        /// <summary>
        /// The List A section. LoadListA assigns a new Grid here on each call. It is called once
        /// per matched residency case in SelectCitizenLoad, and once in the constructor when no
        /// residency is saved.
        /// </summary>
        public Grid _listAGrid;
        public Grid ListAGrid
        {
            get
            {
                return _listAGrid;
            }
            set
            {
                SetProperty(ref _listAGrid, value);
            }
        }

        /// <summary>
        /// The List B section. LoadListB rebuilds it at the same points as ListAGrid.
        /// </summary>
        public Grid _listBGrid;
        public Grid ListBGrid
        {
            get
            {
                return _listBGrid;
            }
            set
            {
                SetProperty(ref _listBGrid, value);
            }
        }

        /// <summary>
        /// The List C section. LoadListC rebuilds it at the same points as the other two list
        /// grids.
        /// </summary>
        public Grid _listCGrid;
        public Grid ListCGrid
        {
            get
            {
                return _listCGrid;
            }
            set
            {
                SetProperty(ref _listCGrid, value);
            }
        }


        /// <summary>
        /// Shows the alien-number label and entry. SelectCitizenLoad sets it true only for
        /// LAWFULL_PERMENANT_RESIDENT and ALIEN_ATHUORISED_TO_WORK. The visa flags below are set in
        /// the same switch, and all of them keep their last values when the residency ID matches no
        /// case.
        /// </summary>
        public bool _alienNumberVisible;
        public bool AlienNumberVisible
        {
            get
            {
                return _alienNumberVisible;
            }
            set
            {
                SetProperty(ref _alienNumberVisible, value);
            }
        }

        /// <summary>
        /// Shows the visa expiration block, for ALIEN_ATHUORISED_TO_WORK only. CallEnabledListGrid
        /// requires ExpirationDate for that residency by reading the value itself, not this flag.
        /// </summary>
        public bool _expirationDateVisible;
        public bool ExpirationDateVisible
        {
            get
            {
                return _expirationDateVisible;
            }
            set
            {
                SetProperty(ref _expirationDateVisible, value);
            }
        }

        /// <summary>
        /// Shows the visa start-date block, again only for ALIEN_ATHUORISED_TO_WORK. The start date
        /// plays no part in the list gate.
        /// </summary>
        public bool _startDateVisible;
        public bool StartDateVisible
        {
            get
            {
                return _startDateVisible;
            }
            set
            {
                SetProperty(ref _startDateVisible, value);
            }
        }

        /// <summary>
        /// Shows the visa-type picker in the residency section. Only the ALIEN_ATHUORISED_TO_WORK
        /// case of SelectCitizenLoad turns it on.
        /// </summary>
        public bool _visaTypeVisible;
        public bool VisaTypeVisible
        {
            get
            {
                return _visaTypeVisible;
            }
            set
            {
                SetProperty(ref _visaTypeVisible, value);
            }
        }

        /// <summary>
        /// Shows the free-text visa-type block. CallEnabledListGrid asks for VisaTypeOther only
        /// while this flag is true and no visa type is picked. Hiding the block therefore drops
        /// that requirement from the gate.
        /// </summary>
        public bool _visaTypeVisibleOther;
        public bool VisaTypeVisibleOther
        {
            get
            {
                return _visaTypeVisibleOther;
            }
            set
            {
                SetProperty(ref _visaTypeVisibleOther, value);
            }
        }

        string _alienNumber;
        /// <summary>
        /// An existing alien number makes the entry read-only, and an empty one makes it editable.
        /// Every change re-evaluates the list gate, because LPR and non-resident alien need this
        /// value.
        /// </summary>
        public string AlienNumber
        {
            get
            {
                return _alienNumber;
            }
            set
            {
                SetProperty(ref _alienNumber, value);
                try
                {
                    AlienNumberIsEditable = string.IsNullOrEmpty(_alienNumber);
                    CallEnabledListGrid();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Holds the visa expiration as the dd-MMM-yyyy text of the bound date picker. The list
        /// gate checks only whether the text is empty. The text is never parsed here, and
        /// SaveMethod encrypts it as text instead of converting it to a date.
        /// </summary>
        string _expirationDate;
        public string ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
            set
            {
                SetProperty(ref _expirationDate, value);
                // A filled expiration date locks the field and re-runs the list gate through
                // ExpirationDaterIsEditable.
                ExpirationDaterIsEditable = _expirationDate == null || string.IsNullOrEmpty(_expirationDate) ? true : false; ;
            }
        }

        /// <summary>
        /// Holds the visa start date as the picker's text; SaveMethod encrypts it as text. Unlike
        /// ExpirationDate, setting it does not re-run the list gate.
        /// </summary>
        string _startDate;
        public string StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        string _visaTypeOther;
        public string VisaTypeOther
        {
            get
            {
                return _visaTypeOther;
            }
            set
            {
                SetProperty(ref _visaTypeOther, value);
                // Changing the free-text visa type re-runs the list gate. A non-resident alien
                // with no visa type picked needs this text.
                VisaTypeVisibleOtherIsEditable = string.IsNullOrEmpty(_visaTypeOther);
                CallEnabledListGrid();
            }
        }

        /// <summary>
        /// Bound to ListAGrid.IsEnabled, so a false value locks every List A control, whatever the
        /// control's own flags say. SelectCitizenLoad writes it, turning it off first and back on
        /// only for the two citizen-type cases. CallEnabledListGrid writes it on every relevant
        /// edit.
        /// </summary>
        bool _listAEnabled;
        public bool ListAEnabled
        {
            get
            {
                return _listAEnabled;
            }
            set
            {
                SetProperty(ref _listAEnabled, value);
            }
        }

        /// <summary>
        /// True only while a List A title is chosen; the DocumentTitleA setter sets and clears it.
        /// The List A inputs bind their IsEnabled to it, so they stay locked until a title is
        /// picked, even when ListAEnabled is true.
        /// </summary>
        bool _listAChildEnabled;
        public bool ListAChildEnabled
        {
            get
            {
                return _listAChildEnabled;
            }
            set
            {
                SetProperty(ref _listAChildEnabled, value);
            }
        }

        EnrollVerificationDoc _documentTitleA;
        public EnrollVerificationDoc DocumentTitleA
        {
            get
            {
                return _documentTitleA;
            }
            // Picking a List A title requests its field settings and enables the child inputs.
            // Clearing the title wipes the List A details and disables them. The else branch also
            // clears IssueinAuthoritySelectItemListB, as ClearListA does.
            set
            {
                try
                {
                    SetProperty(ref _documentTitleA, value);
                    if (_documentTitleA != null)
                    {
                        // Option 1 routes the settings reply to List A. This call sits after
                        // SetProperty and runs whether or not the title changed. Picking the same
                        // title again therefore still requests its settings again.
                        GetListAListBListCControllVisibilty(_documentTitleA.VerifiyDocID, 1);

                        ListAChildEnabled = true;
                    }
                    else
                    {
                        IssuingAUthorityListA = null;
                        IssueinAuthoritySelectItemListB = null;
                        ExpiringIssueListA = null;
                        SecondExpiringIssueListA = null;
                        DocumentNumberListA = null;
                        SecondDocumentNumberForA = null;
                        SelectCountry = null;
                        ListAChildEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Free-text issuing authority for List A. It is shown through
        /// IsVisibleIssuingAUthorityListAEntry and refilled from the saved record whenever List A
        /// settings arrive; SaveMethod sends it as IssuingAuthority. The clear button sets it to an
        /// empty string, while ClearListA and the title setter set it to null.
        /// </summary>
        string _issuingAUthorityListA;
        public string IssuingAUthorityListA
        {
            get
            {
                return _issuingAUthorityListA;
            }
            set
            {
                SetProperty(ref _issuingAUthorityListA, value);
            }
        }
        /// <summary>
        /// Copied straight from the settings reply; the issuing-authority label binds to it. The
        /// Entry and Selection flags below are derived from this value and the document ID.
        /// </summary>
        bool _isVisibleIssuingAUthorityListA;
        public bool IsVisibleIssuingAUthorityListA
        {
            get
            {
                return _isVisibleIssuingAUthorityListA;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListA, value);
            }
        }

        bool _isVisibleIssuingAUthorityListAEntry;
        public bool IsVisibleIssuingAUthorityListAEntry
        {
            get
            {
                return _isVisibleIssuingAUthorityListAEntry;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListAEntry, value);
            }
        }

        bool _isVisibleIssuingAUthorityListASelection;
        public bool IsVisibleIssuingAUthorityListASelection
        {
            get
            {
                return _isVisibleIssuingAUthorityListASelection;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListASelection, value);
            }
        }

        /// <summary>
        /// List A expiration as dd-MMM-yyyy text. SaveMethod converts a non-empty value to a date
        /// with GetDateValueInEnglish, and sends null for null or empty text.
        /// </summary>
        string _expiringIssueListA;
        public string ExpiringIssueListA
        {
            get
            {
                return _expiringIssueListA;
            }
            set
            {
                SetProperty(ref _expiringIssueListA, value);
            }
        }

        bool _isVisibleExpiringIssueListA;
        public bool IsVisibleExpiringIssueListA
        {
            get
            {
                return _isVisibleExpiringIssueListA;
            }
            set
            {
                SetProperty(ref _isVisibleExpiringIssueListA, value);
            }
        }

        /// <summary>
        /// List A document number, sent as typed. Its entry binds IsEnabled to ListAChildEnabled,
        /// so it stays locked until a List A title is chosen.
        /// </summary>
        string _documentNumberListA;
        public string DocumentNumberListA
        {
            get
            {
                return _documentNumberListA;
            }
            set
            {
                SetProperty(ref _documentNumberListA, value);
            }
        }

        /// <summary>
        /// Visibility of the List A document-number block, copied from the settings reply's
        /// IsVisibleDocumentNumber.
        /// </summary>
        bool _isVisibleDocumentNumberListA;
        public bool IsVisibleDocumentNumberListA
        {
            get
            {
                return _isVisibleDocumentNumberListA;
            }
            set
            {
                SetProperty(ref _isVisibleDocumentNumberListA, value);
            }
        }

        List<EnrollVerificationDoc> _titleDocumentList;
        public List<EnrollVerificationDoc> TitleDocumentList
        {
            get
            {
                return _titleDocumentList;
            }
            set
            {
                SetProperty(ref _titleDocumentList, value);
            }
        }
        EnrollVerificationDoc _titleDocumentListSelected;
        /// <summary>
        /// Receives a pick from the shared selection list. TitleDocumentListSelectedMethod uses
        /// documentTypeSelection to decide which list the pick belongs to.
        /// </summary>
        public EnrollVerificationDoc TitleDocumentListSelected
        {
            get
            {
                return _titleDocumentListSelected;
            }
            set
            {
                try
                {
                    SetProperty(ref _titleDocumentListSelected, value);
                    if (_titleDocumentListSelected != null)
                    {
                        TitleDocumentListSelectedMethod();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// The last settings reply for List A. SaveMethod reads DocumentTypeID from it behind a
        /// null check, so until List A settings arrive, the saved DocumentTypeID is null.
        /// </summary>
        ListABCControlSetting _listABCControlSettingForA;
        public ListABCControlSetting ListABCControlSettingForA
        {
            get
            {
                return _listABCControlSettingForA;
            }
            set
            {
                SetProperty(ref _listABCControlSettingForA, value);
            }
        }

        /// <summary>
        /// The second List A document number. It is shown when the settings reply sets
        /// IsVisibleSecondDocumentNumber, and sent as SecondDocumentNumber.
        /// </summary>
        string _secondDocumentNumberForA;
        public string SecondDocumentNumberForA
        {
            get
            {
                return _secondDocumentNumberForA;
            }
            set
            {
                SetProperty(ref _secondDocumentNumberForA, value);
            }
        }

        bool _isVisibleSecondDocumentNumberListA;
        public bool IsVisibleSecondDocumentNumberListA
        {
            get
            {
                return _isVisibleSecondDocumentNumberListA;
            }
            set
            {
                SetProperty(ref _isVisibleSecondDocumentNumberListA, value);
            }
        }

        /// <summary>
        /// The second List A expiration, in the same dd-MMM-yyyy text form as ExpiringIssueListA.
        /// It is converted to a date in the same way on save.
        /// </summary>
        string _secondExpiringIssueListA;
        public string SecondExpiringIssueListA
        {
            get
            {
                return _secondExpiringIssueListA;
            }
            set
            {
                SetProperty(ref _secondExpiringIssueListA, value);
            }
        }

        bool _isVisibleSecondExpiringIssueListA;
        public bool IsVisibleSecondExpiringIssueListA
        {
            get
            {
                return _isVisibleSecondExpiringIssueListA;
            }
            set
            {
                SetProperty(ref _isVisibleSecondExpiringIssueListA, value);
            }
        }


        SelectListItem _issueinAuthoritySelectItemListA;
        public SelectListItem IssueinAuthoritySelectItemListA
        {
            get
            {
                return _issueinAuthoritySelectItemListA;
            }
            set
            {
                SetProperty(ref _issueinAuthoritySelectItemListA, value);
            }
        }

        /// <summary>
        /// Bound to ListBGrid.IsEnabled, and written at the same points as ListAEnabled.
        /// </summary>
        bool _listBEnabled;
        public bool ListBEnabled
        {
            get
            {
                return _listBEnabled;
            }
            set
            {
                SetProperty(ref _listBEnabled, value);
            }
        }

        /// <summary>
        /// Set by the DocumentTitleListB setter. The List B free-text entry, state picker,
        /// non-state switch, document number and date picker all bind IsEnabled to it.
        /// </summary>
        bool _listBChildEnabled;
        public bool ListBChildEnabled
        {
            get
            {
                return _listBChildEnabled;
            }
            set
            {
                SetProperty(ref _listBChildEnabled, value);
            }
        }

        EnrollVerificationDoc _documentTitleListB;
        /// <summary>
        /// Picking a List B title requests its settings. Clearing it resets the issuing authority,
        /// the non-state switch, the expiration date and the state, and disables the child inputs.
        /// </summary>
        public EnrollVerificationDoc DocumentTitleListB
        {
            get
            {
                return _documentTitleListB;
            }
            set
            {
                try
                {
                    SetProperty(ref _documentTitleListB, value);
                    if (_documentTitleListB != null)
                    {
                        // Option 2 routes the settings reply to List B. That reply also decides
                        // whether the issuing authority uses the state picker or free text.
                        GetListAListBListCControllVisibilty(_documentTitleListB.VerifiyDocID, 2);

                        ListBChildEnabled = true;
                    }
                    else
                    {
                        IssuingAUthorityListB = null;
                        NonState = false;
                        ExpiringIssueListB = null;
                        SelectState = null;
                        ListBChildEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Free-text List B issuing authority, used when the state picker is hidden. SaveMethod
        /// sends it as IssuingAuthority and sends SelectState's value as IssuingAuthorityCode, so
        /// when both hold values, both go out.
        /// </summary>
        string _issuingAUthorityListB;
        public string IssuingAUthorityListB
        {
            get
            {
                return _issuingAUthorityListB;
            }
            set
            {
                SetProperty(ref _issuingAUthorityListB, value);
            }
        }
        bool _isVisibleIssuingAUthorityListB;
        public bool IsVisibleIssuingAUthorityListB
        {
            get
            {
                return _isVisibleIssuingAUthorityListB;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListB, value);
            }
        }

        bool _isVisibleIssuingAUthorityListBEntry;
        public bool IsVisibleIssuingAUthorityListBEntry
        {
            get
            {
                return _isVisibleIssuingAUthorityListBEntry;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListBEntry, value);
            }
        }

        bool _isVisibleIssuingAUthorityListBSelection;
        public bool IsVisibleIssuingAUthorityListBSelection
        {
            get
            {
                return _isVisibleIssuingAUthorityListBSelection;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListBSelection, value);
            }
        }

        /// <summary>
        /// List B expiration as dd-MMM-yyyy text, converted on save the same way as List A's.
        /// </summary>
        string _expiringIssueListB;
        public string ExpiringIssueListB
        {
            get
            {
                return _expiringIssueListB;
            }
            set
            {
                SetProperty(ref _expiringIssueListB, value);
            }
        }

        bool _isVisibleExpiringIssueListB;
        public bool IsVisibleExpiringIssueListB
        {
            get
            {
                return _isVisibleExpiringIssueListB;
            }
            set
            {
                SetProperty(ref _isVisibleExpiringIssueListB, value);
            }
        }

        /// <summary>
        /// The List B document number. Its entry binds both Text and IsEnabled in TwoWay mode.
        /// </summary>
        string _documentNumberListB;
        public string DocumentNumberListB
        {
            get
            {
                return _documentNumberListB;
            }
            set
            {
                SetProperty(ref _documentNumberListB, value);
            }
        }

        bool _isVisibleDocumentNumberListB;
        public bool IsVisibleDocumentNumberListB
        {
            get
            {
                return _isVisibleDocumentNumberListB;
            }
            set
            {
                SetProperty(ref _isVisibleDocumentNumberListB, value);
            }
        }

        List<EnrollVerificationDoc> _titleDocumentListB;
        public List<EnrollVerificationDoc> TitleDocumentListB
        {
            get
            {
                return _titleDocumentListB;
            }
            set
            {
                SetProperty(ref _titleDocumentListB, value);
            }
        }

        /// <summary>
        /// The last settings reply for List B. SaveMethod takes DocumentTypeID from it.
        /// </summary>
        ListABCControlSetting _listABCControlSettingForB;
        public ListABCControlSetting ListABCControlSettingForB
        {
            get
            {
                return _listABCControlSettingForB;
            }
            set
            {
                SetProperty(ref _listABCControlSettingForB, value);
            }
        }

        /// <summary>
        /// Shows the non-state switch block. The settings callback sets it true only for List B
        /// document 28, and false for every other List B document.
        /// </summary>
        bool _isNonStateVisible;
        public bool IsNonStateVisible
        {
            get
            {
                return _isNonStateVisible;
            }
            set
            {
                SetProperty(ref _isNonStateVisible, value);
            }
        }

        /// <summary>
        /// Bound to the non-state switch. Because the switch is bound here, a value set in code,
        /// such as false from ClearListB, also reaches the switch and can raise its Toggled
        /// handler, which swaps the entry and picker flags. SaveMethod sends the value as
        /// IsNonState.
        /// </summary>
        bool _nonState;
        public bool NonState
        {
            get
            {
                return _nonState;
            }
            set
            {
                SetProperty(ref _nonState, value);
            }
        }

        string _nonStateImage;
        public string NonStateImage
        {
            get
            {
                return _nonStateImage;
            }
            set
            {
                SetProperty(ref _nonStateImage, value);
            }
        }

        SelectListItem _issueinAuthoritySelectItemListB;
        public SelectListItem IssueinAuthoritySelectItemListB
        {
            get
            {
                return _issueinAuthoritySelectItemListB;
            }
            set
            {
                SetProperty(ref _issueinAuthoritySelectItemListB, value);
            }
        }

        /// <summary>
        /// Set together with ListAEnabled and ListBEnabled, in SelectCitizenLoad and
        /// CallEnabledListGrid.
        /// </summary>
        bool _listCEnabled;
        public bool ListCEnabled
        {
            get
            {
                return _listCEnabled;
            }
            set
            {
                SetProperty(ref _listCEnabled, value);
            }
        }

        /// <summary>
        /// Set by the DocumentTitleListC setter. The List C title picker, issuing-authority entry,
        /// document number, date picker and first SSN entry bind to it.
        /// </summary>
        bool _listCChildEnabled;
        public bool ListCChildEnabled
        {
            get
            {
                return _listCChildEnabled;
            }
            set
            {
                SetProperty(ref _listCChildEnabled, value);
            }
        }

        EnrollVerificationDoc _documentTitleListC;
        /// <summary>
        /// Picking a List C title requests its settings. Clearing it resets the issuing authority,
        /// expiration, SSN pair and document number, and disables the child inputs.
        /// </summary>
        public EnrollVerificationDoc DocumentTitleListC
        {
            get
            {
                return _documentTitleListC;
            }
            set
            {
                try
                {
                    SetProperty(ref _documentTitleListC, value);
                    if (_documentTitleListC != null)
                    {
                        // Option 3 routes the settings reply to List C. That reply also decides
                        // whether the SSN pair replaces the document number.
                        GetListAListBListCControllVisibilty(_documentTitleListC.VerifiyDocID, 3);

                        ListCChildEnabled = true;
                    }
                    else
                    {
                        IssuingAUthorityListC = null;
                        ExpiringIssueListC = null;
                        SsnConfirmNumber = null;
                        SSNNumber = null;
                        DocumentNumberListC = null;
                        ListCChildEnabled = false;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>
        /// The List C issuing authority. For document 18, the settings callback overwrites it with
        /// fixed text, so any typed value is replaced when that title's settings arrive.
        /// </summary>
        string _issuingAUthorityListC;
        public string IssuingAUthorityListC
        {
            get
            {
                return _issuingAUthorityListC;
            }
            set
            {
                SetProperty(ref _issuingAUthorityListC, value);
            }
        }

        bool _isVisibleIssuingAUthorityListC;
        public bool IsVisibleIssuingAUthorityListC
        {
            get
            {
                return _isVisibleIssuingAUthorityListC;
            }
            set
            {
                SetProperty(ref _isVisibleIssuingAUthorityListC, value);
            }
        }

        string _expiringIssueListC;
        public string ExpiringIssueListC
        {
            get
            {
                return _expiringIssueListC;
            }
            set
            {
                SetProperty(ref _expiringIssueListC, value);
            }
        }

        bool _isVisibleExpiringIssueListC;
        public bool IsVisibleExpiringIssueListC
        {
            get
            {
                return _isVisibleExpiringIssueListC;
            }
            set
            {
                SetProperty(ref _isVisibleExpiringIssueListC, value);
            }
        }

        /// <summary>
        /// The List C document number. The clear button sets it to an empty string, while the title
        /// setter and ClearListC set it to null.
        /// </summary>
        string _documentNumberListC;
        public string DocumentNumberListC
        {
            get
            {
                return _documentNumberListC;
            }
            set
            {
                SetProperty(ref _documentNumberListC, value);
            }
        }

        bool _isVisibleDocumentNumberListC;
        public bool IsVisibleDocumentNumberListC
        {
            get
            {
                return _isVisibleDocumentNumberListC;
            }
            set
            {
                SetProperty(ref _isVisibleDocumentNumberListC, value);
            }
        }

        List<EnrollVerificationDoc> _titleDocumentListC;
        public List<EnrollVerificationDoc> TitleDocumentListC
        {
            get
            {
                return _titleDocumentListC;
            }
            set
            {
                SetProperty(ref _titleDocumentListC, value);
            }
        }

        /// <summary>
        /// The last settings reply for List C. SaveMethod takes DocumentTypeID from it.
        /// </summary>
        ListABCControlSetting _listABCControlSettingForC;
        public ListABCControlSetting ListABCControlSettingForC
        {
            get
            {
                return _listABCControlSettingForC;
            }
            set
            {
                SetProperty(ref _listABCControlSettingForC, value);
            }
        }

        string _ssnNumber;
        /// <summary>
        /// Accepts at most nine characters. A longer value is dropped and the previous one is kept.
        /// A null or empty value clears the current SSN.
        /// </summary>
        public string SSNNumber
        {
            get
            {
                return _ssnNumber;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length <= 9)
                    {
                        if (value.Length <= 9)
                        {
                            SetProperty(ref _ssnNumber, value);
                        }
                    }
                }
                else
                {
                    SetProperty(ref _ssnNumber, value);
                }
            }
        }

        string _ssnConfirmNumber;
        /// <summary>
        /// The same nine-character rule as SSNNumber applies, and a null or empty value clears it
        /// in the same way.
        /// </summary>
        public string SsnConfirmNumber
        {
            get
            {
                return _ssnConfirmNumber;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length <= 9)
                    {
                        SetProperty(ref _ssnConfirmNumber, value);
                        _ssnConfirmNumber = value;
                    }
                }
                else
                {
                    SetProperty(ref _ssnConfirmNumber, value);
                }
            }
        }

        /// <summary>
        /// True only while List C document 18 is chosen. Both SSN blocks and the first SSN entry
        /// bind their visibility to it.
        /// </summary>
        bool _isVisibleSSN;
        public bool IsVisibleSSN
        {
            get
            {
                return _isVisibleSSN;
            }
            set
            {
                SetProperty(ref _isVisibleSSN, value);
            }
        }

        /// <summary>
        /// Items for the visa-type picker. Only the ALIEN_ATHUORISED_TO_WORK branch of
        /// GetResidencyObject fills it, so it stays null until the first such reply arrives.
        /// </summary>
        List<ResourceClass> _visaTypeList;
        public List<ResourceClass> VisaTypeList
        {
            get
            {
                return _visaTypeList;
            }
            set
            {
                SetProperty(ref _visaTypeList, value);
            }
        }

        /// <summary>
        /// The picked visa type. The picker's SelectedItem binding writes it, and the
        /// residency-section dropdown shows its VisaType text. SaveMethod sends its encrypted
        /// VisaTypeID, unless its text equals the SelectWithDots resource text.
        /// </summary>
        ResourceClass _selectVisaTypeList;
        public ResourceClass SelectVisaTypeList
        {
            get
            {
                return _selectVisaTypeList;
            }
            set
            {
                try
                {
                    SetProperty(ref _selectVisaTypeList, value);
                    // Picking a visa type makes IsEditableValue false, and clearing it makes it
                    // true. Both paths re-run the list gate.
                    IsEditableValue = (_selectVisaTypeList == null);
                    CallEnabledListGrid();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }

            }
        }

        /// <summary>
        /// Caption for the visa expiration label, bound to the label's first span. It is filled
        /// from the residency-specific caption.
        /// </summary>
        string _visaExpirationLabel;
        public string VisaExpirationLabel
        {
            get
            {
                return _visaExpirationLabel;
            }
            set
            {
                SetProperty(ref _visaExpirationLabel, value);
            }
        }

        /// <summary>
        /// Caption for the visa start-date label. Only the ALIEN_ATHUORISED_TO_WORK paths set it.
        /// </summary>
        string _visaStartLabel;
        public string VisaStartLabel
        {
            get
            {
                return _visaStartLabel;
            }
            set
            {
                SetProperty(ref _visaStartLabel, value);
            }
        }

        /// <summary>
        /// True when no visa type is picked. Like the three editable flags below, its setter
        /// re-runs CallEnabledListGrid. The gate reads only current values, so running it from both
        /// this setter and the setter that set this flag gives the same result.
        /// </summary>
        bool _isEditableValue = true;
        public bool IsEditableValue
        {
            get
            {
                return _isEditableValue;
            }
            set
            {
                SetProperty(ref _isEditableValue, value);
                CallEnabledListGrid();
            }
        }

        /// <summary>
        /// Tracks whether VisaTypeOther is empty. LoadData copies it once into the free-text
        /// entry's IsEnabled. The constructor restores VisaTypeOther before LoadData runs, so a
        /// restored text makes that entry start disabled.
        /// </summary>
        bool _visaTypeVisibleOtherIsEditable = true;
        public bool VisaTypeVisibleOtherIsEditable
        {
            get
            {
                return _visaTypeVisibleOtherIsEditable;
            }
            set
            {
                SetProperty(ref _visaTypeVisibleOtherIsEditable, value);
                CallEnabledListGrid();
            }
        }

        /// <summary>
        /// Tracks whether ExpirationDate is empty. Its setter is the route by which an expiration
        /// change reaches the list gate.
        /// </summary>
        bool _expirationDaterIsEditable = true;
        public bool ExpirationDaterIsEditable
        {
            get
            {
                return _expirationDaterIsEditable;
            }
            set
            {
                SetProperty(ref _expirationDaterIsEditable, value);
                CallEnabledListGrid();
            }
        }

        /// <summary>
        /// Tracks whether AlienNumber is empty. LoadData copies it once into the alien-number
        /// entry, and the constructor restores AlienNumber before LoadData, so a restored alien
        /// number makes that entry start disabled. The List A, B and C document-number entries also
        /// copy it at build time, but their IsEnabled bindings then replace that value.
        /// </summary>
        bool _alienNumberIsEditable = true;
        public bool AlienNumberIsEditable
        {
            get
            {
                return _alienNumberIsEditable;
            }
            set
            {
                SetProperty(ref _alienNumberIsEditable, value);
                CallEnabledListGrid();
            }
        }

        /// <summary>
        /// The residency that was applied, or null before any is applied. SaveMethod sends nothing
        /// while it is null. CallEnabledListGrid treats null like a citizen choice and enables all
        /// three lists.
        /// </summary>
        private ResidencyType _selectedResidencyType;
        public ResidencyType SelectedResidencyType
        {
            get
            {
                return _selectedResidencyType;
            }
            set
            {
                SetProperty(ref _selectedResidencyType, value);
            }
        }

        /// <summary>
        /// The List A issuing authority picked from CountryList. Its Value goes out as
        /// IssuingAuthorityCode, or null when nothing is picked.
        /// </summary>
        SelectListItem _selectCountry;
        public SelectListItem SelectCountry
        {
            get
            {
                return _selectCountry;
            }
            set
            {
                SetProperty(ref _selectCountry, value);
            }
        }

        List<SelectListItem> _selectCountryList;
        public List<SelectListItem> SelectCountryList
        {
            get
            {
                return _selectCountryList;
            }
            set
            {
                SetProperty(ref _selectCountryList, value);
            }
        }

        /// <summary>
        /// The List B issuing authority picked from StateCodeList. Its Value goes out as
        /// IssuingAuthorityCode, or an empty string when nothing is picked.
        /// </summary>
        SelectListItem _selectState;
        public SelectListItem SelectState
        {
            get
            {
                return _selectState;
            }
            set
            {
                SetProperty(ref _selectState, value);
            }
        }

        List<SelectListItem> _selectStateList;
        public List<SelectListItem> SelectStateList
        {
            get
            {
                return _selectStateList;
            }
            set
            {
                SetProperty(ref _selectStateList, value);
            }
        }

        /// <summary>
        /// The list shown on the selection page. The getter creates an empty ListView whenever the
        /// field is null, so reads after SelectedItemCommand drops the list never return null.
        /// LoadCommonList replaces it with a configured list each time a picker opens.
        /// </summary>
        ListView _commonListView;
        public ListView CommonListView
        {
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// Builds the screen from a record that has already been loaded. Enrollment status 0 or 1
        /// keeps the screen editable; any other status makes it read-only. If a residency type is
        /// already saved, the constructor replays the saved selections through the property
        /// setters, so the same visibility and server lookups run as they would for a user. Any
        /// exception is logged, and the screen is left partly built.
        /// </summary>
        public EmployeeVerificationPageViewModel(EmployeeVerificationInfoResponse employeeVerificationInfoResponse, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                baseEnrollmentPageViewModel = enrollmentPageViewModel;
                employeeVerificationInfo = employeeVerificationInfoResponse;
                // Requires the record to carry EnrollmentTemplateInfo. For example, status
                // InProgress keeps editing on, while any status outside NotStarted and InProgress
                // turns it off.
                if (employeeVerificationInfo.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.NotStarted && employeeVerificationInfo.EnrollmentTemplateInfo.EnrollmentStatusID != (int)EnrollmentStatusName.InProgress)
                {
                    EnableEditMode = false;
                }

                // From here on, employeeVerificationRequest is the object that the restore steps,
                // the pickers and LoadData read.
                employeeVerificationRequest = employeeVerificationInfo.EmployeeVerificationInfo;
                // Seeds the alien-number caption from the loaded record. SelectCitizenLoad and
                // GetResidencyObject overwrite it for the two residency types that show the field.
                VisaALienNumberLabel = employeeVerificationRequest.VisaAlienNumber.Caption;

                if (employeeVerificationInfo != null)
                {
                    // Decrypts in place before any FieldValue is read below, so the setters
                    // receive plain text.
                    DecryptEmployeeVerificationInfo();
                    // A saved residency is restored only when both the ResidencyID field and the
                    // list exist. The match compares ResidencyID.ToString() with the stored text:
                    // ID 3 matches a FieldValue of "3" but not "03". An unmatched value restores
                    // nothing, and because the else branch is not taken either, the list grids are
                    // not built.
                    if (employeeVerificationRequest.ResidencyID != null && employeeVerificationRequest.ResidencyTypeList != null)
                    {
                        var selectedResidencyType = employeeVerificationRequest.ResidencyTypeList.FirstOrDefault(x => x.ResidencyID.ToString() == employeeVerificationRequest.ResidencyID.FieldValue);
                        if (selectedResidencyType != null)
                        {
                            // SelectCitizenLoad clears all document fields and starts a server
                            // reload. The saved values are therefore assigned after this call, not
                            // before it.
                            SelectCitizenLoad(selectedResidencyType);
                            // Each list's saved title is looked up by VerifiyDocID among that
                            // list's title options. A saved ID that is not among the options, or a
                            // missing VerifiyDocID, leaves the title unset, and its inputs stay
                            // disabled after the ClearData inside SelectCitizenLoad.
                            if (employeeVerificationRequest.ListA != null)
                            {
                                if (employeeVerificationRequest.ListA.VerifiyDocID.HasValue)
                                {
                                    var resultA = employeeVerificationRequest.ListADocumentTitleList.FirstOrDefault(x => x.VerifiyDocID == employeeVerificationRequest.ListA.VerifiyDocID);
                                    if (resultA != null)
                                    {
                                        // Assigning through the property, not the field, triggers
                                        // the per-document settings call, which shows the right
                                        // inputs for the saved title.
                                        DocumentTitleA = resultA;

                                    }
                                }
                            }
                            if (employeeVerificationRequest.ListB != null)
                            {
                                if (employeeVerificationRequest.ListB.VerifiyDocID.HasValue)
                                {
                                    var resultB = employeeVerificationRequest.ListBDocumentTitleList.FirstOrDefault(x => x.VerifiyDocID == employeeVerificationRequest.ListB.VerifiyDocID);
                                    if (resultB != null)
                                    {
                                        DocumentTitleListB = resultB;

                                    }
                                }
                            }

                            if (employeeVerificationRequest.ListC != null)
                            {
                                if (employeeVerificationRequest.ListC.VerifiyDocID.HasValue)
                                {
                                    var resultC = employeeVerificationRequest.ListCDocumentTitleList.FirstOrDefault(x => x.VerifiyDocID == employeeVerificationRequest.ListC.VerifiyDocID);
                                    if (resultC != null)
                                    {
                                        DocumentTitleListC = resultC;

                                    }
                                }
                            }


                            // Assigned through the property, so a non-empty alien number turns
                            // AlienNumberIsEditable off and re-runs the list gate. For
                            // LAWFULL_PERMENANT_RESIDENT, this is the step that enables the three
                            // lists.
                            AlienNumber = employeeVerificationRequest.VisaAlienNumber != null && employeeVerificationRequest.VisaAlienNumber.FieldValue != null ? employeeVerificationRequest.VisaAlienNumber.FieldValue : null;


                            // The visa type and its free text are restored only when the visa list
                            // and both visa fields exist, so a missing VisaTypeID also leaves
                            // VisaTypeOther unrestored. The ID is matched as text, in the same way
                            // as the residency ID.
                            if (employeeVerificationRequest.VisaTypeList != null)
                            {
                                if (employeeVerificationRequest.VisaType != null && employeeVerificationRequest.VisaTypeID != null)
                                {
                                    var selectedVisaTypeList = employeeVerificationRequest.VisaTypeList.FirstOrDefault(x => x.VisaTypeID.ToString() == employeeVerificationRequest.VisaTypeID.FieldValue);
                                    SelectVisaTypeList = selectedVisaTypeList != null ? selectedVisaTypeList : null;
                                    VisaTypeOther = employeeVerificationRequest.VisaType != null && employeeVerificationRequest.VisaType.FieldValue != null ? employeeVerificationRequest.VisaType.FieldValue : null;
                                }
                            }


                            // ExpirationDate goes through its setter, which re-runs the gate. The
                            // gate runs after each restored value, and the result of the last run
                            // stands. For ALIEN_ATHUORISED_TO_WORK with an alien number and a
                            // picked visa type, the lists are enabled only when a non-empty
                            // expiration date is set here.
                            ExpirationDate = employeeVerificationRequest.VisaExpirationDate != null && employeeVerificationRequest.VisaExpirationDate.FieldValue != null ? employeeVerificationRequest.VisaExpirationDate.FieldValue : null;
                            StartDate = employeeVerificationRequest.VisaStartDate != null && employeeVerificationRequest.VisaStartDate.FieldValue != null ? employeeVerificationRequest.VisaStartDate.FieldValue : null;
                            // The SSN setters apply their nine-character limit here. A stored
                            // value of eleven characters, such as one with two dashes, is dropped,
                            // and the field keeps the empty string that ClearData put there during
                            // SelectCitizenLoad.
                            SSNNumber = employeeVerificationRequest.SSN?.FieldValue;
                            SsnConfirmNumber = employeeVerificationRequest.ConfirmSSN?.FieldValue;
                            // The saved List A and List B details are restored only when ListC is
                            // present. A record with a List A entry but no List C entry leaves
                            // those fields empty.
                            if (employeeVerificationRequest != null && employeeVerificationRequest.ListC != null)
                            {
                                var listC = employeeVerificationRequest.ListC;
                                // Dates are shown as dd-MMM-yyyy text, for example 05-Mar-2024,
                                // which is the same format the date pickers use. SaveMethod parses
                                // them back with GetDateValueInEnglish.
                                ExpiringIssueListC = listC.ExpirationDate.HasValue ? listC.ExpirationDate.Value.ToString("dd-MMM-yyyy") : null;
                                DocumentNumberListC = listC.DocumentNumber != null ? listC.DocumentNumber : null;
                                IssuingAUthorityListC = listC.IssuingAuthority != null ? listC.IssuingAuthority : null;

                                var listB = employeeVerificationRequest.ListB;
                                // NonState is restored before the List B issuing authority.
                                // Because the switch is bound to it, restoring true can swap the
                                // free-text entry in for the state picker.
                                NonState = listB != null && listB.IsNonState;
                                DocumentNumberListB = listB?.DocumentNumber;
                                ExpiringIssueListB = listB?.ExpirationDate?.ToString("dd-MMM-yyyy");
                                IssuingAUthorityListB = listB?.IssuingAuthority;
                                // The state and the country are found by matching each item's
                                // Value against the saved IssuingAuthorityCode. No match leaves
                                // the picker empty, even though a code was saved.
                                SelectState = employeeVerificationRequest.StateCodeList != null && employeeVerificationRequest.ListB?.IssuingAuthorityCode != null ? employeeVerificationRequest.StateCodeList.FirstOrDefault(x => x.Value == employeeVerificationRequest.ListB.IssuingAuthorityCode) : null;

                                SelectCountry = employeeVerificationRequest.CountryList != null && employeeVerificationRequest.ListA?.IssuingAuthorityCode != null ? employeeVerificationRequest.CountryList.FirstOrDefault(x => x.Value == employeeVerificationRequest.ListA.IssuingAuthorityCode) : null;
                                ExpiringIssueListA = employeeVerificationRequest.ListA?.ExpirationDate?.ToString("dd-MMM-yyyy");
                                SecondExpiringIssueListA = employeeVerificationRequest.ListA?.SecondExpirationDate?.ToString("dd-MMM-yyyy");
                                DocumentNumberListA = employeeVerificationRequest.ListA?.DocumentNumber;
                                SecondDocumentNumberForA = employeeVerificationRequest.ListA?.SecondDocumentNumber;
                            }
                        }
                    }
                    else
                    {
                        // When no residency type is saved, the three list grids are still built so
                        // the page has content to show. They stay disabled because the
                        // List*Enabled flags default to false.
                        LoadListA();
                        LoadListB();
                        LoadListC();
                    }
                }

                // The residency section is built last, after the selections above have been
                // replayed.
                LoadData();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private ICommand _selectCitizenCommand;
        /// <summary>
        /// Tapping a residency row. If any document title is already chosen, the user must confirm,
        /// because switching residency clears all document data. Without any title, the switch
        /// happens directly.
        /// </summary>
        public ICommand SelectCitizenCommand
        {
            get
            {
                // A Command<ResidencyType>. LoadData passes the tapped ResidencyType object itself
                // as the parameter, so the same instance whose Selected flag drives the radio
                // circle reaches SelectCitizenLoad.
                return _selectCitizenCommand ?? (_selectCitizenCommand = new Command<ResidencyType>(
                    (ResidencyType residencyType) =>
                    {
                        try
                        {
                            // The confirm step checks only the three document titles. Values in
                            // the residency section, such as the alien number or visa fields, are
                            // not checked here, and ClearData does not clear them.
                            if (DocumentTitleA != null || DocumentTitleListB != null || DocumentTitleListC != null)
                            {
                                baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                                // The popup content is first set to an empty view, so the next
                                // assignment always counts as a change and the popup is rebuilt.
                                baseEnrollmentPageViewModel.ConfirmPopUpContentView = new ContentView();
                                baseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Please_Confirm"), CultureUtility.GetResxNameByValue("JS_VAL_ENROLL_RESOURCE_VERI_RESIDENCY_CHANGE_CONFIRM"), CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn, true);
                                (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).OkButtonCommand = new Command(
                                  () =>
                                  {
                                      // Hides the popup, then clears and applies the new
                                      // residency. SelectCitizenLoad also runs its own ClearData
                                      // after rebuilding the grids.
                                      baseEnrollmentPageViewModel.IsConfirmPopupVisible = false;
                                      ClearData();
                                      SelectCitizenLoad(residencyType);
                                  });
                                (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                                (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CancelButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                            }
                            else
                            {
                                SelectCitizenLoad(residencyType);
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set { _selectCitizenCommand = value; }
        }

        private ICommand _clearCommand;
        /// <summary>
        /// A single Command&lt;string&gt; shared by every clear button. Each control's
        /// CommandParameter key is passed to HandleClearCommand.
        /// </summary>
        public ICommand ClearCommand { get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); } set { _clearCommand = value; } }

        private ICommand _commonSelectionCommand;
        /// <summary>
        /// Opens the shared selection page for the field type passed in. A parameter that is not an
        /// int falls back to 0, which matches no case in LoadCommonList.
        /// </summary>
        public ICommand CommonSelectionCommand
        {
            get
            {
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<int>(
                    (obj) =>
                    {
                        try
                        {
                            commonSelection = obj as int? ?? 0;
                            LoadCommonList();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set { _commonSelectionCommand = value; }
        }

        private ICommand _selectedItemCommand;

        /// <summary>
        /// Runs on ItemTapped, after the SelectedItem binding has already stored the choice.
        /// Removing the behavior and dropping the list releases the command from the old view. The
        /// next access of CommonListView creates an empty list. commonSelection is reset in the
        /// finally block, even if navigation throws.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {

                        // Tapping the row that is already selected raises ItemTapped without
                        // changing SelectedItem. The page still closes, but no property setter
                        // runs.
                        CommonListView.Behaviors.Clear();
                        CommonListView = null;
                        // Returns from the DynamicSelectionPage that LoadCommonList opened.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        commonSelection = 0;
                    }
                }));
            }
            set { _selectedItemCommand = value; }
        }

        private ICommand _infoIconTappedCommand;
        public ICommand InfoIconTappedCommand
        {
            get
            {
                return _infoIconTappedCommand ?? (_infoIconTappedCommand = new Command(
                    () =>
                    {
                        try
                        {
                            baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                            baseEnrollmentPageViewModel.ConfirmPopUpContentView = new ContentView();
                            // Shows the SSN help text in the shared popup, with empty strings for
                            // both button texts. Cancel and Close both route to the parent's close
                            // command.
                            baseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Social_Security_Number"), CultureUtility.GetResxNameByValue("TOOLTIP_VALID_SSN_HELP"), string.Empty, string.Empty, false, App.IsUSerLoggedIn, false);
                            (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CancelButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                            (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set { _infoIconTappedCommand = value; }
        }

        /// <summary>
        /// Builds the row template for the shared list. Each field type binds a different display
        /// property: DocTitle for document titles, VisaType for visas and Text for the country and
        /// state items.
        /// </summary>
        StackLayout GeTemplate()
        {
            // Runs once for each row the DataTemplate creates, so it reads commonSelection when
            // the rows are made. commonSelection therefore must not be reset before the rows
            // exist.
            var infoTitleStackLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "EmployeeTitileStackLayout",
            };

            var infoTitleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"],
                AutomationId = "EmployeeInfoTitileLabel",
            };

            // A value that matches no case, such as 0, leaves the label unbound, so each row shows
            // only its divider.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.DocumentA:
                case (int)MultiSelectTypes.DocumentB:
                case (int)MultiSelectTypes.DocumentC:
                    infoTitleLabel.SetBinding(Label.TextProperty, "DocTitle");
                    break;
                case (int)MultiSelectTypes.Visa:
                    infoTitleLabel.SetBinding(Label.TextProperty, "VisaType");
                    break;
                case (int)MultiSelectTypes.Country:
                case (int)MultiSelectTypes.State:
                    infoTitleLabel.SetBinding(Label.TextProperty, "Text");
                    break;
            }

            infoTitleStackLayout.Children.Add(infoTitleLabel);

            var infoTitleBoxView = new BoxView
            {
                Style = (Style)Application.Current.Resources["selectListMenuDivider"],
                AutomationId = "EmployeeTitileBoxView",
            };

            infoTitleStackLayout.Children.Add(infoTitleBoxView);

            return infoTitleStackLayout;
        }


        /// <summary>
        /// Builds a single ListView for whichever field opened it. The view's SelectedItem is bound
        /// to the matching view model property, so a tap writes the choice back directly. The three
        /// document-title lists all bind to TitleDocumentListSelected and record which list is
        /// active in documentTypeSelection. Navigation is posted to the main thread, which lets the
        /// list finish building first.
        /// </summary>
        private void LoadCommonList()
        {

            // The factory builds a new ViewCell for each row, each with its own label and divider
            // from GeTemplate.
            var template = new Xamarin.Forms.DataTemplate(() =>
            {
                return new ViewCell
                {
                    View = GeTemplate(),
                };
            });

            // A new ListView replaces any earlier one, so the bindings and tap behavior of a
            // previous picker are not carried over.
            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = template,
                AutomationId = "EmployeeInfoCommonList"
            };
            // Routes ItemTapped to SelectedItemCommand, which leaves the selection page. The
            // chosen value itself arrives through the SelectedItem binding set in the switch
            // below.
            CommonListView.Behaviors.Add(new EventToCommandBehavior()
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });

            // A commonSelection with no matching case still navigates, and shows a list with no
            // ItemsSource and no SelectedItem binding.
            switch (commonSelection)
            {
                case (int)MultiSelectTypes.Visa:
                    TitleName = employeeVerificationRequest.VisaType.Caption;
                    CommonListView.ItemsSource = VisaTypeList;
                    // Binds SelectedItem by property name, so a tap writes straight into
                    // SelectVisaTypeList, whose setter updates IsEditableValue and re-runs the
                    // list gate.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectVisaTypeList));
                    break;
                case (int)MultiSelectTypes.DocumentA:
                    {
                        // Recorded only for the document pickers. The three document lists share
                        // one target property, so TitleDocumentListSelectedMethod needs this value
                        // to know which list was opened.
                        documentTypeSelection = commonSelection;
                        TitleName = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN");
                        // The options come from employeeVerificationRequest, so after a residency
                        // reload they are the title list from the residency-specific reply.
                        CommonListView.ItemsSource = employeeVerificationRequest.ListADocumentTitleList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(TitleDocumentListSelected));
                    }
                    break;
                case (int)MultiSelectTypes.DocumentB:
                    {
                        documentTypeSelection = commonSelection;
                        TitleName = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN");
                        CommonListView.ItemsSource = employeeVerificationRequest.ListBDocumentTitleList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(TitleDocumentListSelected));
                    }
                    break;
                case (int)MultiSelectTypes.DocumentC:
                    {
                        documentTypeSelection = commonSelection;
                        TitleName = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN");
                        CommonListView.ItemsSource = employeeVerificationRequest.ListCDocumentTitleList;
                        CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(TitleDocumentListSelected));
                    }
                    break;
                case (int)MultiSelectTypes.Country:
                    TitleName = CultureUtility.GetResxNameByValue("Select_Country");
                    CommonListView.ItemsSource = employeeVerificationRequest.CountryList;
                    // A tap writes straight into SelectCountry, whose setter does nothing more
                    // than store it.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectCountry));

                    break;
                case (int)MultiSelectTypes.State:
                    TitleName = CultureUtility.GetResxNameByValue("Select_State");
                    CommonListView.ItemsSource = employeeVerificationRequest.StateCodeList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectState));
                    break;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                AppNavigationService.NavigateTo<EmployeeVerificationPageViewModel>(new DynamicSelectionPage(), this);
            });
        }

        /// <summary>
        /// Builds the residency section, with rows added in order and index tracking the next row
        /// number. Each block that sits in a child grid uses rows 0 and 1 inside that grid, and
        /// takes one row in CommonGrid. The visa fields are created once and shown or hidden
        /// through their Visible flags; they are not rebuilt.
        /// </summary>
        private void LoadData()
        {
            // Starts a fresh grid on each call; the rows and children of any earlier CommonGrid
            // are not reused.
            CommonGrid = new Grid { RowSpacing = 0 };
            // Rows are numbered in build order. With every section present and three residency
            // rows, the layout is: caption 0, benefit note 1, attestation 2, residency rows 3 to
            // 5, spacer 6, alien number 7, start date 8, expiration 9, visa picker 10, free-text
            // visa 11, closing note 12. That matches the 13 row definitions added.
            int index = 0;

            CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Reads the first panel caption, so EnrollmentPanelInfoList must hold at least one
            // entry.
            var sectionCaptionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_headerTitle"],
                Text = employeeVerificationInfo.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption,
                AutomationId = "EmployeeInfoCaptionLabel",
            };
            Grid.SetRow(sectionCaptionLabel, index++);
            CommonGrid.Children.Add(sectionCaptionLabel);

            if (employeeVerificationInfo.EmployeeVerificationInfo != null)
            {
                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var benefitCaptionlabel = new Label
                {
                    AutomationId = "EmployeeInfoBenefitCaptionLabel",
                    Style = (Style)Application.Current.Resources["formPage_bodyText"],
                };

                Grid.SetRow(benefitCaptionlabel, index++);
                CommonGrid.Children.Add(benefitCaptionlabel);
                // Benefit class 26 and benefit class 6 each show their own note resource, and
                // every other class shows the default note.
                if(employeeVerificationInfo.EmployeeVerificationInfo.BenefitClassID == 26)
                {
                    benefitCaptionlabel.Text = CultureUtility.GetResxNameByValue("LBL_VERIFICATION_NOTEVALUE_T4");
                }
                else if (employeeVerificationInfo.EmployeeVerificationInfo.BenefitClassID == 6)
                {
                    benefitCaptionlabel.Text = CultureUtility.GetResxNameByValue("LBL_VERIFICATION_NOTEVALUE_SNP");
                }
                else
                {
                    // This branch sets FormattedText instead of Text. The resource string is
                    // converted implicitly into a FormattedString with a single span.
                    benefitCaptionlabel.FormattedText = CultureUtility.GetResxNameByValue("LBL_VERIFICATION_NOTEVALUE");
                }
            }

            if (employeeVerificationInfo.EmployeeVerificationInfo.ResidencyTypeList != null)
            {
                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var attestLabel = new Label
                {
                    AutomationId = "EmployeeInfoAttestCaption_Label",
                    Text = CultureUtility.GetResxNameByValue("LBL_ATTESTATION"),
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                };
                Grid.SetRow(attestLabel, index++);
                CommonGrid.Children.Add(attestLabel);
                // Residency rows are built in list order, one grid row each, so the on-screen
                // order follows ResidencyTypeList.
                foreach (var residency in employeeVerificationInfo.EmployeeVerificationInfo.ResidencyTypeList)
                {
                    // Entries with ResidencyID 0 or below get no radio row.
                    if (residency.ResidencyID > 0)
                    {
                        CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        TapGestureRecognizer carrierSelectedTapRecognizer = new TapGestureRecognizer { Command = SelectCitizenCommand, NumberOfTapsRequired = 1 };
                        // The parameter is the ResidencyType object itself, which
                        // SelectCitizenCommand receives on a tap.
                        carrierSelectedTapRecognizer.CommandParameter = residency;

                        var gridRow = new Grid
                        {
                            Style = (Style)Application.Current.Resources["formPage_readOnlyGroupInline_gridWrapper"],
                            Margin = new Thickness(10, 5, 10, 5),
                            GestureRecognizers = { carrierSelectedTapRecognizer }
                        };

                        // The circle's BindingContext is the ResidencyType, not this view model.
                        // Its IsChecked binding therefore reads that object's Selected flag, which
                        // SelectCitizenLoad sets.
                        CheckUncheckedCircle circle = new CheckUncheckedCircle
                        {
                            HeightRequest = 22,
                            WidthRequest = 22,
                            Margin = new Thickness(0, 0, 10, 0),
                            VerticalOptions = LayoutOptions.Center,
                            AutomationId = "EmployeeInfoResidencyChekBox",
                            BindingContext = residency,
                        };
                        Grid.SetColumn(circle, 0);
                        gridRow.Children.Add(circle);
                        circle.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "Selected");

                        // The ResidencyID is appended to the AutomationId, so ID 3 gives
                        // EmployeeInfoResidencyCaptionLabel3 and each row's label can be told
                        // apart.
                        var typeRadioLabel = new Label
                        {
                            AutomationId = "EmployeeInfoResidencyCaptionLabel" + residency.ResidencyID.ToString(),
                            Text = residency.ResidencyDesc,
                            Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                            VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        };
                        Grid.SetColumn(typeRadioLabel, 1);
                        gridRow.Children.Add(typeRadioLabel);
                        Grid.SetRow(gridRow, index++);
                        CommonGrid.Children.Add(gridRow);
                    }
                }
                // A fixed 15-unit spacer row; the index is advanced so it is not reused.
                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });
                index++;
                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var gridAlein = new Grid
                {
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
                };
                var alienNumbertLabel = new FormattedString();
                var aLienNumberLabel = new Label
                {
                    AutomationId = "EmployeeInforesidencyCaptionAlienNumberLabel",
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                    FormattedText = alienNumbertLabel,
                };

                var arlineNumberSpan = new Span();
                alienNumbertLabel.Spans.Add(arlineNumberSpan);
                // The first span shows VisaALienNumberLabel through a binding, so a caption change
                // after a residency reload appears without rebuilding the grid. The second span is
                // a fixed asterisk.
                arlineNumberSpan.SetBinding(Span.TextProperty, nameof(VisaALienNumberLabel));
                alienNumbertLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
                // The label and the entry both follow AlienNumberVisible.
                aLienNumberLabel.SetBinding(VisualElement.IsVisibleProperty, "AlienNumberVisible", BindingMode.TwoWay);
                Grid.SetRow(aLienNumberLabel, 0);
                gridAlein.Children.Add(aLienNumberLabel);
                Grid.SetRow(gridAlein, index);
                CommonGrid.Children.Add(gridAlein);
                index++;
                // IsEnabled is read once, when the grid is built; it is not bound. Later changes
                // to AlienNumberIsEditable do not reach this entry.
                var aLienNumberEntry = new TelnotraEntry
                {
                    FrameStyle = "entryTextWrapper",
                    EntryStyle = "entryText",
                    AutomationId = "EmployeeInfoResidencyCaptionAlienNumberEntry",
                    ClearCommand = ClearCommand,
                    CommandParameter = "aliennumber",
                    IsEnabled = AlienNumberIsEditable,
                };
                aLienNumberEntry.SetBinding(TelnotraEntry.TextProperty, nameof(AlienNumber));
                aLienNumberEntry.SetBinding(VisualElement.IsVisibleProperty, "AlienNumberVisible");
                Grid.SetRow(aLienNumberEntry, 1);
                gridAlein.Children.Add(aLienNumberEntry);

                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var gridStart = new Grid
                {
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
                };
                // The start-date block and its label both follow StartDateVisible.
                gridStart.SetBinding(VisualElement.IsVisibleProperty, nameof(StartDateVisible));

                var vIsaStartDateLabel = new FormattedString();
                var vIsaStartDateLabelSpan = new Span();

                vIsaStartDateLabel.Spans.Add(vIsaStartDateLabelSpan);
                vIsaStartDateLabelSpan.SetBinding(Span.TextProperty, nameof(VisaStartLabel));

                vIsaStartDateLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
                var visaStartDateLabel = new Label
                {
                    FormattedText = vIsaStartDateLabel,
                    AutomationId = "EmployeeInfoResidencyCaptionVisaStartLabel",
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],

                };
                visaStartDateLabel.SetBinding(Label.IsVisibleProperty, nameof(StartDateVisible));
                Grid.SetRow(visaStartDateLabel, 0);
                gridStart.Children.Add(visaStartDateLabel);
                Grid.SetRow(gridStart, index);
                CommonGrid.Children.Add(gridStart);
                index++;

                // IsEnabledEntry copies EnableEditMode once, when the picker is built. The
                // constructor sets EnableEditMode before calling LoadData, so a read-only record
                // builds this picker with IsEnabledEntry false.
                var startEntryWrapper = new TelnotraDatePicker
                {
                    AutomationId = "EmployeeInfoResidencyCaptionExpirtationEntry",
                    Margin = new Thickness(0, 0, 0, 16),
                    DateFormate = "dd-MMM-yyyy",
                    IsEnabledEntry = EnableEditMode,
                    IsFutureDateRequired = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                // The picker's text is bound to StartDate in the same dd-MMM-yyyy form that the
                // other date pickers use.
                startEntryWrapper.SetBinding(TelnotraDatePicker.TextProperty, nameof(StartDate));
                Grid.SetColumnSpan(startEntryWrapper, 2);
                Grid.SetRow(startEntryWrapper, 1);
                gridStart.Children.Add(startEntryWrapper);


                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var gridExpiration = new Grid
                {
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
                };
                gridExpiration.SetBinding(VisualElement.IsVisibleProperty, nameof(ExpirationDateVisible));
                var vIsaExpirationLabel = new FormattedString();
                var vIsaExpirationLabelSpan = new Span();
                vIsaExpirationLabel.Spans.Add(vIsaExpirationLabelSpan);
                vIsaExpirationLabelSpan.SetBinding(Span.TextProperty, nameof(VisaExpirationLabel));
                vIsaExpirationLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
                var vefSvaExpirationLabel = new Label
                {
                    FormattedText = vIsaExpirationLabel,
                    AutomationId = "EmployeeInfoResidencyCaptionVisaStartLabel",
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                };
                Grid.SetRow(vefSvaExpirationLabel, 0);
                gridExpiration.Children.Add(vefSvaExpirationLabel);
                Grid.SetRow(gridExpiration, index);
                CommonGrid.Children.Add(gridExpiration);
                index++;

                var expirationEntryWrapper = new TelnotraDatePicker
                {
                    AutomationId = "EmployeeInfoResidencyCaptionExpirtationEntry",
                    Margin = new Thickness(0, 0, 0, 16),
                    DateFormate = "dd-MMM-yyyy",
                    IsEnabledEntry = EnableEditMode,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // Any value that reaches ExpirationDate, through this binding or from the
                // constructor, re-runs the list gate via ExpirationDaterIsEditable. For
                // ALIEN_ATHUORISED_TO_WORK, that can be the last condition that enables the lists.
                expirationEntryWrapper.SetBinding(TelnotraDatePicker.TextProperty, nameof(ExpirationDate));
                Grid.SetColumnSpan(expirationEntryWrapper, 2);
                Grid.SetRow(expirationEntryWrapper, 1);
                gridExpiration.Children.Add(expirationEntryWrapper);


                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The caption comes from the record's VisaTypeID field and is read once here, so
                // later reloads do not change it. Tapping opens the shared picker in Visa mode,
                // and clearing sends the key visatypelist.
                var visaTypeDropDownEntry = new TelnotraDropDownEntry
                {
                    AutomationId = "DiverSityInfoGenderReadOnlyEntry",
                    Caption = employeeVerificationRequest.VisaTypeID.Caption,
                    TappedCommand = CommonSelectionCommand,
                    TappedCommandParameter = (int)MultiSelectTypes.Visa,
                    ClearCommand = ClearCommand,
                    CommandParameter = "visatypelist",
                    IsClearedEnable = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsEnabled = EnableEditMode,
                    IsRequired =true,
                };

                // Shows the picked item's VisaType text. With nothing picked, the path resolves to
                // nothing and the field is empty.
                visaTypeDropDownEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectVisaTypeList.VisaType", BindingMode.TwoWay);
                visaTypeDropDownEntry.SetBinding(TelnotraDropDownEntry.IsVisibleProperty, nameof(VisaTypeVisible), BindingMode.TwoWay);

                Grid.SetRow(visaTypeDropDownEntry, index);
                CommonGrid.Children.Add(visaTypeDropDownEntry);
                index++;

                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var gridVisa = new Grid
                {
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"]
                };
                // The free-text visa block follows VisaTypeVisibleOther. Its label caption is the
                // record's VisaType caption, read once when the grid is built.
                gridVisa.SetBinding(VisualElement.IsVisibleProperty, nameof(VisaTypeVisibleOther), BindingMode.TwoWay);
                var vIsaTypeOtherLabel = new FormattedString();
                vIsaTypeOtherLabel.Spans.Add(new Span { Text = employeeVerificationRequest.VisaType.Caption });
                vIsaTypeOtherLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
                var startDateOLabel = new Label
                {
                    FormattedText = vIsaTypeOtherLabel,
                    AutomationId = "EmployeeInfoResidencyCaptionVisaStartLabel",
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                };
                Grid.SetRow(startDateOLabel, 0);
                gridVisa.Children.Add(startDateOLabel);
                Grid.SetRow(gridVisa, index);
                CommonGrid.Children.Add(gridVisa);
                index++;

                // IsEnabled copies VisaTypeVisibleOtherIsEditable at build time. The clear button
                // sends the key visatypeother.
                var startDateOEntryWrapper = new TelnotraEntry
                {
                    FrameStyle = "entryTextWrapper_isolated_Profile",
                    EntryStyle = "entryText",
                    AutomationId = "EmployeeInfoResidencyCaptionAlienNumberEntry",
                    ClearCommand = ClearCommand,
                    CommandParameter = "visatypeother",
                    IsEnabled = VisaTypeVisibleOtherIsEditable,
                };
                // A TwoWay binding, so typing writes VisaTypeOther, whose setter re-runs the list
                // gate.
                startDateOEntryWrapper.SetBinding(TelnotraEntry.TextProperty, nameof(VisaTypeOther), BindingMode.TwoWay);
                startDateOEntryWrapper.SetBinding(TelnotraEntry.IsVisibleProperty, nameof(VisaTypeVisibleOther), BindingMode.TwoWay);
                Grid.SetColumnSpan(startDateOEntryWrapper, 2);
                Grid.SetRow(startDateOEntryWrapper, 1);
                gridVisa.Children.Add(startDateOEntryWrapper);

                CommonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The closing note takes the last row, and index advances once more.
                var verificationNoteLabel = new Label
                {
                    AutomationId = "EmployeeInfoResidencyCaption_Style_Label",
                    Style = (Style)Application.Current.Resources["formPage_bodyText"],
                    FormattedText = CultureUtility.GetResxNameByValue("LBL_VERIFICATION_NOTE3VALUE"),
                    Margin = new Thickness(0, 20, 0, 20),
                };
                Grid.SetRow(verificationNoteLabel, index);
                CommonGrid.Children.Add(verificationNoteLabel);
                index++;
            }
        }

        /// <summary>
        /// Resets the field that matches the clear button's key. The keys must match the
        /// CommandParameter strings given to the entries and pickers exactly, including their
        /// spelling. An unknown key changes nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // For example, the List A issuing-authority entry sends issuingsuthoritylista,
                // which reaches the IssuingAUthorityListA case, and the List A title picker sends
                // documenttitlea.
                switch (fieldName)
                {
                    case "ssnnumber":
                        SSNNumber = string.Empty;
                        break;
                    case "confrimssn":
                        SsnConfirmNumber = string.Empty;
                        break;
                    case "visatypeother":
                        VisaTypeOther = string.Empty;
                        break;
                    case "aliennumber":
                        // The AlienNumber setter and the gate treat null and empty the same way.
                        // For LAWFULL_PERMENANT_RESIDENT, clearing the alien number therefore
                        // disables all three lists again.
                        AlienNumber = null;
                        break;
                    case "visatypelist":
                        // Clearing the visa type sets IsEditableValue to true and re-runs the
                        // gate. For ALIEN_ATHUORISED_TO_WORK, if the free-text row is shown and
                        // empty, the lists then lock.
                        SelectVisaTypeList = null;
                        break;
                    case "documenttitlea":
                        // Clearing a title runs its setter's else branch, which wipes that list's
                        // details and disables its child inputs. Titles B and C behave the same
                        // way.
                        DocumentTitleA = null;
                        break;
                    case "selectcountry":
                        SelectCountry = null;
                        break;
                    case "documentnumberlista":
                        DocumentNumberListA = null;
                        break;
                    case "documenttitleb":
                        DocumentTitleListB = null;
                        break;
                    case "issuingauthoritylistb":
                        IssuingAUthorityListB = string.Empty;
                        break;
                    case "issuingsuthoritylista":
                        IssuingAUthorityListA = string.Empty;
                        break;
                    case "selectstate":
                        SelectState = null;
                        break;
                    case "documentnumberlistb":
                        DocumentNumberListB = null;
                        break;
                    case "documenttitlelistc":
                        DocumentTitleListC = null;
                        break;
                    case "issuingauthoritylistc":
                        IssuingAUthorityListC = string.Empty;
                        break;
                    case "documentnumberlistc":
                        DocumentNumberListC = string.Empty;
                        break;
                    case "seconddocumentnumberfora":
                        SecondDocumentNumberForA = string.Empty;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }

        /// <summary>
        /// Replaces the encrypted customized fields with plain text. This must run before any
        /// FieldValue is read.
        /// </summary>
        private void DecryptEmployeeVerificationInfo()
        {
            // Each call returns a field that replaces the one passed in. Only these seven fields
            // are decrypted; the List A, B and C details are used as received.
            employeeVerificationRequest.VisaAlienNumber = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.VisaAlienNumber);
            employeeVerificationRequest.VisaExpirationDate = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.VisaExpirationDate);
            employeeVerificationRequest.VisaTypeID = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.VisaTypeID);
            employeeVerificationRequest.VisaType = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.VisaType);
            employeeVerificationRequest.SSN = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.SSN);
            employeeVerificationRequest.ConfirmSSN = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.ConfirmSSN);
            employeeVerificationRequest.VisaStartDate = WELNEVIKEncryptDecryptUtility.Decrypt(employeeVerificationRequest.VisaStartDate);
        }

        /// <summary>
        /// Applies a residency choice. It first disables the lists, then marks only the chosen
        /// ResidencyType as Selected, which drives the bound radio circles. Next it sets which visa
        /// fields are visible and rebuilds the three list grids. Finally it clears all document
        /// data and reloads the record from the server. For LPR and non-resident alien, the lists
        /// stay disabled here; CallEnabledListGrid turns them on once the visa fields are filled
        /// in.
        /// </summary>
        private void SelectCitizenLoad(ResidencyType action)
        {
            try
            {
                // Locks all three lists first. After this method they stay locked for
                // LAWFULL_PERMENANT_RESIDENT, ALIEN_ATHUORISED_TO_WORK and any ID that matches no
                // case, until CallEnabledListGrid runs.
                ListAEnabled = false;
                ListBEnabled = false;
                ListCEnabled = false;
                // Stored before the switch, so that when later edits trigger CallEnabledListGrid,
                // it judges by the new residency.
                SelectedResidencyType = action;
                // ToList forces the Select to run; without it, the lambda that clears Selected
                // would never execute, because LINQ is lazy.
                employeeVerificationInfo.EmployeeVerificationInfo.ResidencyTypeList.Select(c => { c.Selected = false; return c; }).ToList();
                // Marks the chosen ResidencyType. The radio circles bound to these objects follow
                // it.
                action.Selected = true;
                // An ID that matches no case keeps the previous visibility flags and grids, but
                // the clear and the server reload below still run.
                switch (action.ResidencyID)
                {
                    // The citizen case shows no residency-section fields and opens all three lists
                    // at once.
                    case (int)EnrollResidencyType.A_CITIZEN_OF_UNITED_STAT:
                        AlienNumberVisible = false;
                        VisaTypeVisible = false;
                        ExpirationDateVisible = false;
                        StartDateVisible = false;
                        VisaTypeVisibleOther = false;

                        LoadListA();
                        LoadListB();
                        LoadListC();

                        ListAEnabled = true;
                        ListBEnabled = true;
                        ListCEnabled = true;
                        break;

                    // NON_CITIZEN_NATIONAL is handled exactly like the citizen case.
                    case (int)EnrollResidencyType.NON_CITIZEN_NATIONAL:
                        AlienNumberVisible = false;
                        VisaTypeVisible = false;
                        ExpirationDateVisible = false;
                        StartDateVisible = false;
                        VisaTypeVisibleOther = false;

                        LoadListA();
                        LoadListB();
                        LoadListC();

                        ListAEnabled = true;
                        ListBEnabled = true;
                        ListCEnabled = true;
                        break;

                    // Only the alien number is shown. The lists stay locked until
                    // CallEnabledListGrid sees a non-empty alien number.
                    case (int)EnrollResidencyType.LAWFULL_PERMENANT_RESIDENT:
                        VisaTypeVisibleOther = false;
                        AlienNumberVisible = true;
                        VisaTypeVisible = false;
                        ExpirationDateVisible = false;
                        StartDateVisible = false;
                        VisaExpirationLabel = employeeVerificationRequest.AlienNumberExpDateCaptionFromResidencyFieldsDatabase;
                        VisaALienNumberLabel = employeeVerificationRequest.AlienNumberCaptionFromResidencyFieldsDatabase;

                        LoadListA();
                        LoadListB();
                        LoadListC();

                        break;

                    // Every visa field is shown, including the free-text visa type, and the
                    // start-date caption is also set.
                    case (int)EnrollResidencyType.ALIEN_ATHUORISED_TO_WORK:
                        AlienNumberVisible = true;
                        VisaTypeVisibleOther = true;
                        VisaTypeVisible = true;
                        ExpirationDateVisible = true;
                        StartDateVisible = true;
                        VisaExpirationLabel = employeeVerificationRequest.AlienNumberExpDateCaptionFromResidencyFieldsDatabase;
                        VisaALienNumberLabel = employeeVerificationRequest.AlienNumberCaptionFromResidencyFieldsDatabase;
                        VisaStartLabel = employeeVerificationRequest.AlienNumberVisaStartDateCaptionFromResidencyFieldsDatabase;

                        LoadListA();
                        LoadListB();
                        LoadListC();
                        break;
                }

                // ClearData runs after the list grids are rebuilt, so the fresh grids start empty.
                // The server reload runs last, so the new captions arrive after the visibility
                // flags have been set.
                ClearData();
                GetResidencyObject(action.ResidencyID);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);

            }
        }

        /// <summary>
        /// Gates all three document lists on the residency details. For LPR, the lists stay
        /// disabled until an alien number is entered. For a non-resident alien, they also need an
        /// expiration date, and a visa type or, when the free-text visa field is shown, its text.
        /// Every other residency type, and the case where nothing is selected yet, enables all
        /// three lists. The editable-flag setters call this method after each change, so the gate
        /// is re-evaluated on every edit.
        /// </summary>
        private void CallEnabledListGrid()
        {
            if (SelectedResidencyType != null && SelectedResidencyType.ResidencyID == (int)EnrollResidencyType.LAWFULL_PERMENANT_RESIDENT && (AlienNumber == null || string.IsNullOrEmpty(AlienNumber)))
            {
                ListAEnabled = false;
                ListBEnabled = false;
                ListCEnabled = false;
            }
            else if (SelectedResidencyType != null && SelectedResidencyType.ResidencyID == (int)EnrollResidencyType.ALIEN_ATHUORISED_TO_WORK && (AlienNumber == null || string.IsNullOrEmpty(AlienNumber)
                || ExpirationDate == null || string.IsNullOrEmpty(ExpirationDate) || ((SelectVisaTypeList == null && VisaTypeVisibleOther) && (VisaTypeOther == null || string.IsNullOrEmpty(VisaTypeOther)))))
            {
                // Example for ALIEN_ATHUORISED_TO_WORK: with alien number A1, expiration
                // 05-Mar-2024, no visa type picked, and the free-text row shown but empty, the
                // last clause is true and the lists lock. Typing any text into VisaTypeOther, or
                // picking a visa type, opens them.
                ListAEnabled = false;
                ListBEnabled = false;
                ListCEnabled = false;
            }
            else
            {
                // Reached for a citizen, NON_CITIZEN_NATIONAL, an unmatched ID, no residency, or a
                // residency whose required values are all present.
                ListAEnabled = true;
                ListBEnabled = true;
                ListCEnabled = true;
            }
        }

        /// <summary>
        /// Builds the List A grid. The whole grid is bound to ListAEnabled, so CallEnabledListGrid
        /// can lock every field in it at once. The child inputs are also bound to
        /// ListAChildEnabled, so they stay locked until a title is picked. Calling this again
        /// replaces the grid with a new one.
        /// </summary>
        private void LoadListA()
        {

            // Creates a new List A grid. By index, the rows are: header 0, title 1,
            // issuing-authority label 2, free-text entry 3, country picker 4, document number 5,
            // expiration 6, second document number 7, second expiration 8.
            ListAGrid = new Grid { RowSpacing = 0 };
            // Grid.IsEnabled follows ListAEnabled, which disables all children when false.
            ListAGrid.SetBinding(Grid.IsEnabledProperty, nameof(ListAEnabled));
            int index = 0;
            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var sectionHeader = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"]
            };
            var sectionLeftDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionLeftDivider, 0);
            sectionHeader.Children.Add(sectionLeftDivider);
            var sectionTitle = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"],
                Text = CultureUtility.GetResxNameByValue("LBL_LISTA"),
                AutomationId = "EmployeeInfoListALabel",
            };
            Grid.SetColumn(sectionTitle, 1);
            sectionHeader.Children.Add(sectionTitle);

            var sectionRightDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionRightDivider, 2);
            sectionHeader.Children.Add(sectionRightDivider);
            Grid.SetRow(sectionHeader, index++);
            ListAGrid.Children.Add(sectionHeader);
            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Tapping opens the shared picker in DocumentA mode, and clearing sends
            // documenttitlea. IsEnabled copies EnableEditMode once, at build time.
            var documentTitleA = new TelnotraDropDownEntry
            {
                AutomationId = "EmployeeInfoListADocumentEntry",
                Caption = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_TITLE_WO_COLN"),
                TappedCommand = CommonSelectionCommand,
                TappedCommandParameter = (int)MultiSelectTypes.DocumentA,
                ClearCommand = ClearCommand,
                CommandParameter = "documenttitlea",
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = EnableEditMode,
                IsRequired = true,
            };

            // Shows the chosen title's DocTitle; it is empty while DocumentTitleA is null.
            documentTitleA.SetBinding(TelnotraDropDownEntry.TextProperty, "DocumentTitleA.DocTitle");
            Grid.SetRow(documentTitleA, index++);
            ListAGrid.Children.Add(documentTitleA);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vLabelListADocument = new Label
            {
                AutomationId = "EmployeeInfoListA_DocumentLabel",
                Text = CultureUtility.GetResxNameByValue("COM_ISSUING_AUTHORITY"),
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            vLabelListADocument.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListA));
            Grid.SetRow(vLabelListADocument, index++);
            ListAGrid.Children.Add(vLabelListADocument);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The free-text issuing authority. It is visible only when the settings choose text
            // over the country picker.
            var vEntryListADocument = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper_isolated",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoListADocumentEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "issuingsuthoritylista",
            };
            vEntryListADocument.SetBinding(TelnotraEntry.TextProperty, nameof(IssuingAUthorityListA));
            vEntryListADocument.SetBinding(TelnotraEntry.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListAEntry));
            vEntryListADocument.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListAChildEnabled));
            Grid.SetRow(vEntryListADocument, index++);
            ListAGrid.Children.Add(vEntryListADocument);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The country picker for the List A issuing authority. Its initial IsEnabled is
            // replaced by the binding to ListAChildEnabled just below.
            var issuingAuthorityDropDown = new TelnotraDropDownEntry
            {
                AutomationId = "EmployeeInfoIssuingAuthoritySelection",
                TappedCommand = CommonSelectionCommand,
                TappedCommandParameter = (int)MultiSelectTypes.Country,
                ClearCommand = ClearCommand,
                CommandParameter = "selectcountry",
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = ListAChildEnabled, 
                IsRequired =true,
                HideLabelCaption =true,
            };

            issuingAuthorityDropDown.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectCountry.Text");
            issuingAuthorityDropDown.SetBinding(TelnotraDropDownEntry.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListASelection));
            issuingAuthorityDropDown.SetBinding(TelnotraDropDownEntry.IsEnabledProperty, nameof(ListAChildEnabled));
            Grid.SetRow(issuingAuthorityDropDown, index++);
            ListAGrid.Children.Add(issuingAuthorityDropDown);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // This wrapper is a Grid. Label.IsVisibleProperty is the VisualElement property that
            // Label inherits, so the binding applies to the Grid.
            var documentNubmerEntry = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            documentNubmerEntry.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleDocumentNumberListA));
            var vLabelListADocumentLabel = new Label
            {
                AutomationId = "EmployeeInfoListADocumentLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN"),
            };
            Grid.SetRow(vLabelListADocumentLabel, 0);
            documentNubmerEntry.Children.Add(vLabelListADocumentLabel);
            Grid.SetRow(documentNubmerEntry, index++);
            ListAGrid.Children.Add(documentNubmerEntry);
            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vEntryListADocumentLabel = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoResidencyCaptionAlienNumberEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "documentnumberlista",
                IsEnabled = AlienNumberIsEditable

            };
            Grid.SetRow(vEntryListADocumentLabel, 1);
            documentNubmerEntry.Children.Add(vEntryListADocumentLabel);
            vEntryListADocumentLabel.SetBinding(TelnotraEntry.TextProperty, nameof(DocumentNumberListA));
            vEntryListADocumentLabel.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListAChildEnabled));

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var entryListAExpirationDate = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            entryListAExpirationDate.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleExpiringIssueListA));

            var vListAExpirationDateLabel = new Label
            {
                FormattedText = CultureUtility.GetResxNameByValue("COM_EXPIRATION_DATE"),
                AutomationId = "EmployeeInfoListADocumentLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };

            Grid.SetRow(vListAExpirationDateLabel, 0);
            entryListAExpirationDate.Children.Add(vListAExpirationDateLabel);

            Grid.SetRow(entryListAExpirationDate, index++);
            ListAGrid.Children.Add(entryListAExpirationDate);

            // The List A expiration date picker, in dd-MMM-yyyy format and bound to
            // ExpiringIssueListA.
            var vListAExpirationDate = new TelnotraDatePicker
            {
                AutomationId = "EmployeeInfoListADocumentExpirationDatePicker",
                Margin = new Thickness(0, 0, 0, 16),
                DateFormate = "dd-MMM-yyyy",
                IsMinDateSet=true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            vListAExpirationDate.SetBinding(TelnotraDatePicker.TextProperty, nameof(ExpiringIssueListA));
            Grid.SetColumnSpan(vListAExpirationDate, 2);
            Grid.SetRow(vListAExpirationDate, 1);
            entryListAExpirationDate.Children.Add(vListAExpirationDate);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var documentNumberGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            documentNumberGrid.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleSecondDocumentNumberListA));
            var vSecondDocumentNumber = new Label
            {
                FormattedText = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN"),
                AutomationId = "EmployeeInfoListASecondDocument_Label",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            Grid.SetRow(vSecondDocumentNumber, 0);
            documentNumberGrid.Children.Add(vSecondDocumentNumber);
            Grid.SetRow(documentNumberGrid, index++);
            ListAGrid.Children.Add(documentNumberGrid);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The second document number entry. It is enabled only while a List A title is set.
            var vDocumentNumber = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoListASecondDocumentNumberEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "seconddocumentnumberfora",
                IsEnabled = ListAChildEnabled

            };
            vDocumentNumber.SetBinding(TelnotraEntry.TextProperty, nameof(SecondDocumentNumberForA));
            vDocumentNumber.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListAChildEnabled));
            Grid.SetRow(vDocumentNumber, 1);
            documentNumberGrid.Children.Add(vDocumentNumber);

            ListAGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var vSecondExpirationDateEntry = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            vSecondExpirationDateEntry.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleSecondExpiringIssueListA));
            var vSecondExpirationDate = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("COM_EXPIRATION_DATE"),
                AutomationId = "EmployeeInfoListASecondExpirationLabel",
            };

            Grid.SetRow(vSecondExpirationDate, 0);
            vSecondExpirationDateEntry.Children.Add(vSecondExpirationDate);
            Grid.SetRow(vSecondExpirationDateEntry, index++);
            ListAGrid.Children.Add(vSecondExpirationDateEntry);

            // The second expiration picker. Its Text and IsEnabled are both bound, in the same way
            // as the second document number.
            var vSecondExpirationDatePicker = new TelnotraDatePicker
            {
                AutomationId = "EmployeeInfoListASecondDocumentExpirationDateEntry",
                Margin = new Thickness(0, 0, 0, 16),
                DateFormate = "dd-MMM-yyyy",
                IsMinDateSet =true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                
            };
            Grid.SetColumnSpan(vSecondExpirationDatePicker, 2);
            Grid.SetRow(vSecondExpirationDatePicker, 1);
            vSecondExpirationDateEntry.Children.Add(vSecondExpirationDatePicker);
            vSecondExpirationDatePicker.SetBinding(TelnotraDatePicker.TextProperty, nameof(SecondExpiringIssueListA));
            vSecondExpirationDatePicker.SetBinding(TelnotraDatePicker.IsEnabledProperty, nameof(ListAChildEnabled));
        }

        /// <summary>
        /// Routes a picked document title to List A, B or C. A List A title combined with a List B
        /// or C title needs a confirmation first. When confirmed, the other lists are cleared,
        /// because the form keeps either one A title or a B/C combination. In the same way, picking
        /// B or C while A is set asks first and then clears A. Cancelling leaves every field as it
        /// was.
        /// </summary>
        private void TitleDocumentListSelectedMethod()
        {
            switch (documentTypeSelection)
            {
                case (int)MultiSelectTypes.DocumentA:
                    // With no B or C title, the List A details are wiped and the new title is
                    // assigned without asking. ClearListA leaves DocumentTitleA in place.
                    // Assigning the new title replaces it, and the setter requests fresh settings
                    // even when the same title is picked again.
                    if(DocumentTitleListB == null && DocumentTitleListC == null)
                    {
                        ClearListA();
                        DocumentTitleA = TitleDocumentListSelected;
                    }
                    else
                    {
                        // Builds the shared popup with a List A message. The OK command reads
                        // TitleDocumentListSelected when it is pressed, not when the popup opens.
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new ContentView();
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Please_Confirm"), CultureUtility.GetResxNameByValue("JS_VAL_ENROLL_RESOURCE_LISTA_DOCTITLE_CHANGE_CONFIRM"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn, true);
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).OkButtonCommand = new Command(
                          () =>
                          {
                              baseEnrollmentPageViewModel.IsConfirmPopupVisible = false;
                              // ClearData runs before the new title is assigned. Reversing the
                              // order would wipe the pick that was just made.
                              ClearData();
                              ClearListA();
                              DocumentTitleListB = null;
                              DocumentTitleListC = null;
                              DocumentTitleA = TitleDocumentListSelected;
                          });
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CancelButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                    }
                    break;
                case (int)MultiSelectTypes.DocumentB:
                    // A B or C pick asks for confirmation only when A is set. Replacing one B
                    // title with another goes straight through.
                    if (DocumentTitleA == null)
                    {
                        // ClearListB nulls DocumentTitleListB first, so its setter cleanup runs
                        // before the new title is assigned.
                        ClearListB();
                        DocumentTitleListB = TitleDocumentListSelected;
                    }
                    else
                    {
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new ContentView();
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Please_Confirm"), CultureUtility.GetResxNameByValue("JS_VAL_ENROLL_RESOURCE_LIST_BC_DOCTITLE_CHANGE_CONFIRM"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn, true);
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).OkButtonCommand = new Command(
                          () =>
                          {
                              baseEnrollmentPageViewModel.IsConfirmPopupVisible = false;
                              // A confirmed B pick clears all three lists, List C included, so
                              // afterwards only the new B title is set.
                              ClearData();
                              ClearListB();
                              DocumentTitleA = null;
                              DocumentTitleListB = TitleDocumentListSelected;
                          });
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CancelButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                    }
                    break;
                case (int)MultiSelectTypes.DocumentC:
                    if (DocumentTitleA == null)
                    {
                        // ClearListC nulls the C title first, which runs its setter cleanup, and
                        // then resets the remaining fields.
                        ClearListC();
                        DocumentTitleListC = TitleDocumentListSelected;
                    }
                    else
                    {
                        baseEnrollmentPageViewModel.IsConfirmPopupVisible = true;
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new ContentView();
                        baseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Please_Confirm"), CultureUtility.GetResxNameByValue("JS_VAL_ENROLL_RESOURCE_LIST_BC_DOCTITLE_CHANGE_CONFIRM"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Cancel"), true, App.IsUSerLoggedIn, true);
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).OkButtonCommand = new Command(
                          () =>
                          {
                              baseEnrollmentPageViewModel.IsConfirmPopupVisible = false;
                              // A confirmed C pick clears all three lists, List B included, before
                              // the new title is assigned.
                              ClearData();
                              ClearListC();
                              DocumentTitleA = null;
                              DocumentTitleListC = TitleDocumentListSelected;
                          });
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CloseButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                        (baseEnrollmentPageViewModel.ConfirmPopUpContentView as TelnotraConfirmDiloagPopup).CancelButtonCommand = baseEnrollmentPageViewModel.CloseConfirmPopupCommand;
                    }
                    break;
            }
        }

        private void LoadListB()
        {
            // Creates a new List B grid. By index, the rows are: header 0, title 1,
            // issuing-authority label 2, free-text entry 3, state picker 4, non-state switch block
            // 5, document number 6, expiration 7.
            ListBGrid = new Grid { RowSpacing = 0 };
            // Grid.IsEnabled follows ListBEnabled.
            ListBGrid.SetBinding(Grid.IsEnabledProperty, nameof(ListBEnabled));
            int index = 0;
            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var sectionHeader = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"]
            };
            var sectionLeftDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionLeftDivider, 0);
            sectionHeader.Children.Add(sectionLeftDivider);
            var sectionTitle = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"],
                Text = CultureUtility.GetResxNameByValue("LBL_LISTB"),
                AutomationId = "EmployeeInfoListBLabel",
            };
            Grid.SetColumn(sectionTitle, 1);
            sectionHeader.Children.Add(sectionTitle);

            var sectionRightDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionRightDivider, 2);
            sectionHeader.Children.Add(sectionRightDivider);
            Grid.SetRow(sectionHeader, index++);
            ListBGrid.Children.Add(sectionHeader);
            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Tapping opens the shared picker in DocumentB mode, and clearing sends
            // documenttitleb.
            var documentTitleB = new TelnotraDropDownEntry
            {
                AutomationId = "EmployeeInfoListBDocumentLabel",
                Caption = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_TITLE_WO_COLN"),
                TappedCommand = CommonSelectionCommand,
                TappedCommandParameter = (int)MultiSelectTypes.DocumentB,
                ClearCommand = ClearCommand,
                CommandParameter = "documenttitleb",
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = EnableEditMode,
                IsRequired = true,
            };
            documentTitleB.SetBinding(TelnotraDropDownEntry.TextProperty, "DocumentTitleListB.DocTitle");
            Grid.SetRow(documentTitleB, index++);
            ListBGrid.Children.Add(documentTitleB);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vLabelListBDocument = new Label
            {
                AutomationId = "EmployeeInfoListBDocumentLabel",
                Text = CultureUtility.GetResxNameByValue("COM_ISSUING_AUTHORITY"),
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            vLabelListBDocument.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListB));
            Grid.SetRow(vLabelListBDocument, index++);
            ListBGrid.Children.Add(vLabelListBDocument);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The free-text issuing authority. It is visible through
            // IsVisibleIssuingAUthorityListBEntry, which both the settings callback and the switch
            // handler set.
            var vEntryListBDocument = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper_isolated",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoListBDocumentEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "issuingauthoritylistb",
                IsEnabled = AlienNumberIsEditable
            };
            vEntryListBDocument.SetBinding(TelnotraEntry.TextProperty, nameof(IssuingAUthorityListB));
            vEntryListBDocument.SetBinding(TelnotraEntry.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListBEntry));
            vEntryListBDocument.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListBChildEnabled));
            Grid.SetRow(vEntryListBDocument, index++);
            ListBGrid.Children.Add(vEntryListBDocument);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The state picker for List B. Its initial IsEnabled copies ListAChildEnabled, but the
            // binding to ListBChildEnabled a few lines down decides the value from then on.
            var issuingAuthorityStateDropDown = new TelnotraDropDownEntry
            {
                AutomationId = "EmployeeInfoIssuingAuthorityStateSelection",
                 TappedCommand = CommonSelectionCommand,
                TappedCommandParameter = (int)MultiSelectTypes.State,
                ClearCommand = ClearCommand,
                CommandParameter = "selectstate",
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = ListAChildEnabled,
                IsRequired =true,
                HideLabelCaption =true,
            };
            issuingAuthorityStateDropDown.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectState.Text");
            issuingAuthorityStateDropDown.SetBinding(TelnotraDropDownEntry.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListBSelection));
            issuingAuthorityStateDropDown.SetBinding(TelnotraDropDownEntry.IsEnabledProperty, nameof(ListBChildEnabled));
            Grid.SetRow(issuingAuthorityStateDropDown, index++);
            ListBGrid.Children.Add(issuingAuthorityStateDropDown);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var nonStateGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            nonStateGrid.SetBinding(Label.IsVisibleProperty, nameof(IsNonStateVisible));
            var vLabelNonSateLabel = new Label
            {
                AutomationId = "EmployeeInfoListBNonStateLabel",
                Text = CultureUtility.GetResxNameByValue("LBL_ENROLL_VERIFICATION_NON_STATE"),
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            Grid.SetRow(vLabelNonSateLabel, 0);
            nonStateGrid.Children.Add(vLabelNonSateLabel);
            Grid.SetRow(nonStateGrid, index++);
            ListBGrid.Children.Add(nonStateGrid);

            // The switch sits in row 1 of the non-state block, under its label.
            var vSwithcNonState = new Xamarin.Forms.Switch
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["switchColor"],
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 16),
                IsEnabled = EnableEditMode,
                AutomationId = "EmployeeInfoListBNonStateSwitch"
            };
            // IsToggled binds two-way by default in Xamarin.Forms, so a user toggle reaches
            // NonState and, through it, SaveMethod.
            vSwithcNonState.SetBinding(Switch.IsToggledProperty, nameof(NonState));
            // Switches the List B issuing authority between free text (non-state) and the state
            // picker.
            vSwithcNonState.Toggled += (sender, e) =>
            {

                IsVisibleIssuingAUthorityListBEntry = NonState;
                IsVisibleIssuingAUthorityListBSelection = !NonState;
            };
            vSwithcNonState.SetBinding(Switch.IsEnabledProperty, nameof(ListBChildEnabled));
            Grid.SetRow(vSwithcNonState, 1);
            nonStateGrid.Children.Add(vSwithcNonState);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var documentNubmerEntry = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            documentNubmerEntry.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleDocumentNumberListB));
            var vLabelListBDocumentLabel = new Label
            {
                AutomationId = "EmployeeInfoListBDocumentLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN"),
            };
            Grid.SetRow(vLabelListBDocumentLabel, 0);
            documentNubmerEntry.Children.Add(vLabelListBDocumentLabel);
            Grid.SetRow(documentNubmerEntry, index++);
            ListBGrid.Children.Add(documentNubmerEntry);

            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vEntryListBDocumentNumber = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoListBDocumentNumberEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "documentnumberlistb",
                IsEnabled = AlienNumberIsEditable

            };
            // Text and IsEnabled are bound TwoWay here, while the matching List A and List C
            // entries use the default mode.
            vEntryListBDocumentNumber.SetBinding(TelnotraEntry.TextProperty, nameof(DocumentNumberListB), BindingMode.TwoWay);
            vEntryListBDocumentNumber.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListBChildEnabled), BindingMode.TwoWay);

            Grid.SetRow(vEntryListBDocumentNumber, 1);
            documentNubmerEntry.Children.Add(vEntryListBDocumentNumber);


            ListBGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var entryListBExpirationDate = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            entryListBExpirationDate.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleExpiringIssueListB));
            var vListBDocumentExpirationLabel = new Label
            {
                Text = CultureUtility.GetResxNameByValue("COM_EXPIRATION_DATE"),
                AutomationId = "EmployeeInfo_ListB_Document_Label",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };

            Grid.SetRow(vListBDocumentExpirationLabel, 0);
            entryListBExpirationDate.Children.Add(vListBDocumentExpirationLabel);

            Grid.SetRow(entryListBExpirationDate, index++);
            ListBGrid.Children.Add(entryListBExpirationDate);

            // The List B expiration picker. It hides together with its block when the settings say
            // so.
            var vListBExpirationDate = new TelnotraDatePicker
            {
                AutomationId = "EmployeeInfoListBDocumentExpirationDatePicker",
                Margin = new Thickness(0, 0, 0, 16),
                DateFormate = "dd-MMM-yyyy",
                 IsEnabledEntry = EnableEditMode,
                 HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            vListBExpirationDate.SetBinding(TelnotraDatePicker.TextProperty, nameof(ExpiringIssueListB));

            vListBExpirationDate.SetBinding(TelnotraDatePicker.IsVisibleProperty, nameof(IsVisibleExpiringIssueListB));
            vListBExpirationDate.SetBinding(TelnotraDatePicker.IsEnabledProperty, nameof(ListBChildEnabled));
            Grid.SetColumnSpan(vListBExpirationDate, 2);
            Grid.SetRow(vListBExpirationDate, 1);
            entryListBExpirationDate.Children.Add(vListBExpirationDate);
        }

        private void LoadListC()
        {
            // ListCGrid has no IsEnabled binding, unlike A and B. Its title picker is gated
            // through IsEnabledEntry on ListCChildEnabled.
            ListCGrid = new Grid { RowSpacing = 0 };
            // By index, the List C rows are: header 0, title 1, issuing-authority label 2, entry
            // 3, document number 4, expiration 5, SSN 6, confirm SSN 7.
            int index = 0;
            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var sectionHeader = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"]
            };
            var sectionLeftDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionLeftDivider, 0);
            sectionHeader.Children.Add(sectionLeftDivider);
            var sectionTitle = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"],
                Text = CultureUtility.GetResxNameByValue("LBL_LISTC"),
                AutomationId = "EmployeeInfoListCLabel",
            };
            Grid.SetColumn(sectionTitle, 1);
            sectionHeader.Children.Add(sectionTitle);

            var sectionRightDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
            };
            Grid.SetColumn(sectionRightDivider, 2);
            sectionHeader.Children.Add(sectionRightDivider);
            Grid.SetRow(sectionHeader, index++);
            ListCGrid.Children.Add(sectionHeader);
            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Tapping opens the shared picker in DocumentC mode, and clearing sends
            // documenttitlelistc.
            var documentTitleC = new TelnotraDropDownEntry
            {
                AutomationId = "EmployeeInfoListCDocumentDropDown",
                Caption = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_TITLE_WO_COLN"),
                TappedCommand = CommonSelectionCommand,
                TappedCommandParameter = (int)MultiSelectTypes.DocumentC,
                ClearCommand = ClearCommand,
                CommandParameter = "documenttitlelistc",
                IsClearedEnable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsRequired = true,
            };

            documentTitleC.SetBinding(TelnotraDropDownEntry.TextProperty, "DocumentTitleListC.DocTitle");
            documentTitleC.SetBinding(TelnotraDropDownEntry.IsEnabledEntryProperty, nameof(ListCChildEnabled));
            Grid.SetRow(documentTitleC, index++);
            ListCGrid.Children.Add(documentTitleC);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vLabelListCDocument = new Label
            {
                AutomationId = "EmployeeInfoListCDocumentLabel",
                Text = CultureUtility.GetResxNameByValue("COM_ISSUING_AUTHORITY"),
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            vLabelListCDocument.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListC));
            Grid.SetRow(vLabelListCDocument, index++);
            ListCGrid.Children.Add(vLabelListCDocument);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The issuing-authority entry, which the settings for document 18 fill with fixed
            // text.
            var vEntryListCDocument = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper_isolated",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoListCDocumentEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "issuingauthoritylistc",
                IsEnabled = ListCChildEnabled
            };

            vEntryListCDocument.SetBinding(TelnotraEntry.TextProperty, nameof(IssuingAUthorityListC));
            vEntryListCDocument.SetBinding(TelnotraEntry.IsVisibleProperty, nameof(IsVisibleIssuingAUthorityListC));
            vEntryListCDocument.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListCChildEnabled));

            Grid.SetRow(vEntryListCDocument, index++);
            ListCGrid.Children.Add(vEntryListCDocument);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var documentNumberGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            documentNumberGrid.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleDocumentNumberListC));
            var vLabelListCDocumentLabel = new Label
            {
                AutomationId = "EmployeeInfoListCDocumentLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("LBL_DOCUMENT_NUMBER_WO_COLN"),
            };
            Grid.SetRow(vLabelListCDocumentLabel, 0);
            documentNumberGrid.Children.Add(vLabelListCDocumentLabel);
            Grid.SetRow(documentNumberGrid, index++);
            ListCGrid.Children.Add(documentNumberGrid);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vEntryListCDocumentLabel = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "EmployeeInfoResidencyCaptionAlienNumberEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "documentnumberlistc",
                IsEnabled = AlienNumberIsEditable
            };
            Grid.SetRow(vEntryListCDocumentLabel, 1);
            documentNumberGrid.Children.Add(vEntryListCDocumentLabel);

            vEntryListCDocumentLabel.SetBinding(TelnotraEntry.TextProperty, nameof(DocumentNumberListC));
            vEntryListCDocumentLabel.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListCChildEnabled));

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var entryListCExpirationDate = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            entryListCExpirationDate.SetBinding(Label.IsVisibleProperty, nameof(IsVisibleExpiringIssueListC));

            var vListBDocumentExpirationLabel = new Label
            {
                Text = CultureUtility.GetResxNameByValue("COM_EXPIRATION_DATE"),
                AutomationId = "EmployeeInfoListCDocumentLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
            };
            Grid.SetRow(vListBDocumentExpirationLabel, 0);
            entryListCExpirationDate.Children.Add(vListBDocumentExpirationLabel);
            Grid.SetRow(entryListCExpirationDate, index++);
            ListCGrid.Children.Add(entryListCExpirationDate);

            var vListBExpirationDate = new TelnotraDatePicker
            {
                AutomationId = "EmployeeInfoListBDocumentExpirationDatePicker",
                Margin = new Thickness(0, 0, 0, 16),
                DateFormate = "dd-MMM-yyyy",
                IsEnabledEntry = EnableEditMode,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            vListBExpirationDate.SetBinding(TelnotraDatePicker.TextProperty, nameof(ExpiringIssueListC));
            vListBExpirationDate.SetBinding(TelnotraDatePicker.IsVisibleProperty, nameof(IsVisibleExpiringIssueListC));
            vListBExpirationDate.SetBinding(TelnotraDatePicker.IsEnabledProperty, nameof(ListCChildEnabled));
            Grid.SetColumnSpan(vListBExpirationDate, 2);
            Grid.SetRow(vListBExpirationDate, 1);
            entryListCExpirationDate.Children.Add(vListBExpirationDate);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The SSN block: the label is in row 0, and row 1 holds an icon-shim BoxView spanning
            // two columns, the masked entry, and a help image in column 2.
            var ssnNumberGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper_2"],
                Margin = new Thickness(0, 0, 0, 16),
            };
            ssnNumberGrid.SetBinding(Grid.IsVisibleProperty, nameof(IsVisibleSSN));
            var ssnNumberLabel = new FormattedString();
            ssnNumberLabel.Spans.Add(new Span { Text = employeeVerificationRequest.SSN.Caption });
            ssnNumberLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
            var vPersonalInfoSSN = new Label
            {
                AutomationId = "EmployeeInfoListCSSNLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                FormattedText = ssnNumberLabel,
            };

            Grid.SetRow(vPersonalInfoSSN, 0);

            ssnNumberGrid.Children.Add(vPersonalInfoSSN);
            Grid.SetRow(ssnNumberGrid, index++);
            ListCGrid.Children.Add(ssnNumberGrid);

            var circleSsn = new BoxView
            {
                Style = (Style)Application.Current.Resources["entryTextHelpBtn_iconShim"],
            };

            Grid.SetColumnSpan(circleSsn, 2);
            Grid.SetRow(circleSsn, 1);
            ssnNumberGrid.Children.Add(circleSsn);

            // IsPassword masks the SSN, and the text passes through the SSNNumber setter with its
            // nine-character limit.
            var vSSNEntry = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "PerosnalInfoSSNEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "ssnnumber",
                BorderColor = (Color)Application.Current.Resources["Color_FB9800"],
                IsEnabled = EnableEditMode,
                IsPassword = true,
                Margin = new Thickness(0),
            };

            vSSNEntry.SetBinding(TelnotraEntry.TextProperty, nameof(SSNNumber));
            vSSNEntry.SetBinding(TelnotraEntry.IsVisibleProperty, nameof(IsVisibleSSN));
            vSSNEntry.SetBinding(TelnotraEntry.IsEnabledProperty, nameof(ListCChildEnabled));
            Grid.SetRow(vSSNEntry, 1);
            ssnNumberGrid.Children.Add(vSSNEntry);

            var imgHelpButton = new Image
            {
                Style = (Style)Application.Current.Resources["imageHelpButton"]
            };
            // Tapping the help image shows the SSN help popup.
            var imgSSNTapRecognizer = new TapGestureRecognizer { Command = InfoIconTappedCommand };
            imgHelpButton.GestureRecognizers.Add(imgSSNTapRecognizer);
            Grid.SetColumn(imgHelpButton, 2);
            Grid.SetRow(imgHelpButton, 1);
            ssnNumberGrid.Children.Add(imgHelpButton);

            ListCGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The confirm block. Its label has no row set, so it sits in row 0, above the entry in
            // row 1.
            var gridConfirmSsn = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_gridWrapper"],
            };
            gridConfirmSsn.SetBinding(Grid.IsVisibleProperty, nameof(IsVisibleSSN), BindingMode.TwoWay);
            Grid.SetRow(gridConfirmSsn, index++);
            ListCGrid.Children.Add(gridConfirmSsn);

            var ssnConfirmNumberLabel = new FormattedString();
            ssnConfirmNumberLabel.Spans.Add(new Span { Text = employeeVerificationRequest.ConfirmSSN.Caption });
            ssnConfirmNumberLabel.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
            var vPersonalConfirmInfoSSN = new Label
            {
                AutomationId = "EmployeeInfoListCSSNLabel",
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                FormattedText = ssnConfirmNumberLabel,
            };

            gridConfirmSsn.Children.Add(vPersonalConfirmInfoSSN);

            // The masked confirm entry. Clearing sends the key confrimssn, which
            // HandleClearCommand matches exactly as written.
            var confirmSSNEntry = new TelnotraEntry
            {
                FrameStyle = "entryTextWrapper",
                EntryStyle = "entryText",
                AutomationId = "ContactInfoPreferredNameEntry",
                ClearCommand = ClearCommand,
                CommandParameter = "confrimssn",
                BorderColor = (Color)Application.Current.Resources["Color_FB9800"],
                IsEnabled = EnableEditMode,
                IsPassword = true,
            };
            confirmSSNEntry.SetBinding(TelnotraEntry.TextProperty, nameof(SsnConfirmNumber));
            Grid.SetRow(confirmSSNEntry, 1);
            gridConfirmSsn.Children.Add(confirmSSNEntry);
        }

        /// <summary>
        /// Resets every document field in all three lists. Clearing each title also runs that
        /// title's setter cleanup and disables its child inputs.
        /// </summary>
        private void ClearData()
        {
            // Runs from SelectCitizenLoad and from each confirmed title switch. It leaves the
            // residency-section fields (alien number, visa type, visa dates) and the list-enabled
            // flags untouched.
            IssueinAuthoritySelectItemListA = null;
            // Nulling DocumentTitleA runs its else branch, which clears most List A values and
            // disables its inputs. The lines that follow cover the rest.
            DocumentTitleA = null;
            IssuingAUthorityListA = null;
            IssueinAuthoritySelectItemListB = null;
            ExpiringIssueListA = null;
            SecondExpiringIssueListA = null;
            DocumentNumberListA = null;
            SecondDocumentNumberForA = null;
            SelectCountry = null;

            IssuingAUthorityListB = null;
            DocumentTitleListB = null;
            NonState = false;
            ExpiringIssueListB = null;
            SelectState = null;
            DocumentNumberListB = null;

            DocumentTitleListC = null;
            IssuingAUthorityListC = null;
            ExpiringIssueListC = null;
            // The SSN fields get an empty string, which both setters accept, not null.
            SsnConfirmNumber = string.Empty;
            SSNNumber = string.Empty;
            DocumentNumberListC = null;
        }

        private void ClearListC()
        {
            DocumentTitleListC = null;
            IssuingAUthorityListC = null;
            ExpiringIssueListC = null;
            SsnConfirmNumber = string.Empty;
            SSNNumber = string.Empty;
            DocumentNumberListC = null;
        }

        private void ClearListA()
        {
            // Clears the List A details but not DocumentTitleA, so callers assign the title
            // afterwards.
            IssuingAUthorityListA = null;
            IssueinAuthoritySelectItemListB = null;
            ExpiringIssueListA = null;
            SecondExpiringIssueListA = null;
            DocumentNumberListA = null;
            SecondDocumentNumberForA = null;
            SelectCountry = null;
        }

        private void ClearListB()
        {
            // Starts with the title, so that setter's cleanup runs before the remaining fields are
            // reset. DocumentNumberListB is cleared here, but that cleanup does not clear it.
            DocumentTitleListB = null;
            DocumentNumberListB = null;
            IssuingAUthorityListB = null;
            NonState = false;
            ExpiringIssueListB = null;
            SelectState = null;
        }

        /// <summary>
        /// Reloads the verification record for the chosen residency type. It returns at once while
        /// another call holds IsBusy, so a residency tap made during a pending load is dropped, not
        /// queued. The server reply replaces employeeVerificationRequest, which means the later
        /// lookups (visa types, country and state lists, document title lists) all come from the
        /// residency-specific response.
        /// </summary>
        private void GetResidencyObject(int residencyId)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            baseEnrollmentPageViewModel.IsBusy = IsBusy;
            // The request carries the session's enrollment IDs and user, plus the chosen residency
            // ID. The reply is handled in the callback.
            ServiceCaller.CallHostService<EmployeeVerificationRequest, EmployeeVerificationInfoResponse>(new EmployeeVerificationRequest
            {
                EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                LoggedonUser = App.UserSession.LoggedonUser,
                ResidencyID = residencyId,
            }, "EmployeeVerificationInfoRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // The residency list from the first load is carried over into the new
                        // response. The radio circles in CommonGrid are bound to those same
                        // ResidencyType objects, so replacing them would disconnect the on-screen
                        // selection.
                        response.EmployeeVerificationInfo.ResidencyTypeList = employeeVerificationInfo.EmployeeVerificationInfo.ResidencyTypeList;
                        employeeVerificationInfo = response;
                        employeeVerificationRequest = employeeVerificationInfo.EmployeeVerificationInfo;
                        // Only the two residency types that show visa fields refresh their
                        // captions. The citizen cases keep whatever captions were set before.
                        if (residencyId == (int)EnrollResidencyType.LAWFULL_PERMENANT_RESIDENT)
                        {
                            VisaExpirationLabel = employeeVerificationRequest.AlienNumberExpDateCaptionFromResidencyFieldsDatabase;
                            VisaALienNumberLabel = employeeVerificationRequest.AlienNumberCaptionFromResidencyFieldsDatabase;
                        }
                        else if (residencyId == (int)EnrollResidencyType.ALIEN_ATHUORISED_TO_WORK)
                        {
                            // Only the non-resident alien path refreshes VisaTypeList. For the
                            // other residency types the list keeps whatever it last held.
                            VisaTypeList = employeeVerificationInfo.EmployeeVerificationInfo.VisaTypeList;
                            VisaStartLabel = employeeVerificationRequest.AlienNumberVisaStartDateCaptionFromResidencyFieldsDatabase;
                            VisaExpirationLabel = employeeVerificationRequest.AlienNumberExpDateCaptionFromResidencyFieldsDatabase;
                            VisaALienNumberLabel = employeeVerificationRequest.AlienNumberCaptionFromResidencyFieldsDatabase;
                        }

                    }
                    else
                    {
                        // On failure, the server message is shown and the current record is kept.
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // The finally block releases the busy flag on both view models whether the
                    // call succeeds, fails or throws. Without it, the next GetResidencyObject call
                    // would return at the guard forever.
                    IsBusy = false;
                    baseEnrollmentPageViewModel.IsBusy = IsBusy;
                }
            });
        }

        /// <summary>
        /// Fetches the per-document field settings for one list and applies them when the reply
        /// arrives. Option 1 updates List A, 2 updates List B and 3 updates List C; any other value
        /// changes nothing. The busy flag is set on this view model and on the parent enrollment
        /// view model, so the shared busy indicator covers the call. Unlike GetResidencyObject,
        /// this method has no busy guard, so a second document pick can start another call while
        /// the first is still pending.
        /// </summary>
        private void GetListAListBListCControllVisibilty(int verifyDocID,int Option)
        {
            IsBusy = true;
            baseEnrollmentPageViewModel.IsBusy = IsBusy;
            ServiceCaller.CallHostService<ListABCControlSettingRequest, ListABCControlSettingResponse>(new ListABCControlSettingRequest
            {
                VerifyDocID = verifyDocID,
                LoggedonUser = App.UserSession.LoggedonUser,
            }, "ListABCControlSettingRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        switch (Option)
                        {
                            case 1:
                                // Stores the whole reply; SaveMethod later reads its
                                // DocumentTypeID.
                                ListABCControlSettingForA = response.ListABCControlSetting;

                                // The document type from the settings is copied onto the selected
                                // List A title as well as kept in ListABCControlSettingForA. This
                                // runs after the reply arrives, so DocumentTitleA must still be
                                // non-null at that point; if it was cleared in the meantime, the
                                // null reference is caught and logged below.
                                DocumentTitleA.DocumentTypeID = ListABCControlSettingForA.DocumentTypeID;
                                // Each visibility flag is copied from the reply, and the bound
                                // blocks in the List A grid follow.
                                IsVisibleDocumentNumberListA = ListABCControlSettingForA.IsVisibleDocumentNumber;
                                IsVisibleExpiringIssueListA = ListABCControlSettingForA.IsVisibleExpirationDate;
                                IsVisibleIssuingAUthorityListA = ListABCControlSettingForA.IsVisibleIssuingAuthority;
                                IsVisibleSecondDocumentNumberListA = ListABCControlSettingForA.IsVisibleSecondDocumentNumber;
                                IsVisibleSecondExpiringIssueListA = ListABCControlSettingForA.IsVisibleSecondExpirationDate;
                                // For List A, document IDs 8, 6 and 3 take their issuing authority
                                // from the country picker, and all other IDs use free text.
                                // Selection and Entry are derived from
                                // IsVisibleIssuingAUthorityListA, so at most one of the two is
                                // ever shown, and neither is shown when the settings hide the
                                // issuing authority.
                                IsVisibleIssuingAUthorityListASelection = IsVisibleIssuingAUthorityListA && (verifyDocID == 8 || verifyDocID == 6 || verifyDocID == 3);
                                IsVisibleIssuingAUthorityListAEntry = IsVisibleIssuingAUthorityListA && !IsVisibleIssuingAUthorityListASelection;
                                // Restores the issuing authority saved on the server record. This
                                // means that picking a List A title again brings back the stored
                                // text instead of leaving the field empty.
                                IssuingAUthorityListA = employeeVerificationRequest.ListA?.IssuingAuthority;
                                break;
                            case 2:
                                ListABCControlSettingForB = response.ListABCControlSetting;
                                IsVisibleDocumentNumberListB = ListABCControlSettingForB.IsVisibleDocumentNumber;
                                IsVisibleExpiringIssueListB = ListABCControlSettingForB.IsVisibleExpirationDate;
                                IsVisibleIssuingAUthorityListB = ListABCControlSettingForB.IsVisibleIssuingAuthority;
                                // The non-state switch appears only for List B document 28. For
                                // that document, the state picker is used while NonState is false
                                // and the free-text entry is used while it is true. Document 11
                                // always uses the state picker. The Toggled handler in LoadListB
                                // keeps these two flags in step when the switch changes later.
                                IsNonStateVisible = verifyDocID == 28;
                                IsVisibleIssuingAUthorityListBSelection = IsVisibleIssuingAUthorityListB && ((verifyDocID == 28 && !NonState) || verifyDocID == 11);
                                // Example: document 28 with the authority visible and NonState
                                // false gives Selection true and Entry false; with NonState true,
                                // it gives Selection false and Entry true. Document 11 gives
                                // Selection true. Any other document with the authority visible
                                // gives Entry true.
                                IsVisibleIssuingAUthorityListBEntry = IsVisibleIssuingAUthorityListB && !IsVisibleIssuingAUthorityListBSelection;
                                break;
                            case 3:
                                ListABCControlSettingForC = response.ListABCControlSetting;
                                IsVisibleDocumentNumberListC = ListABCControlSettingForC.IsVisibleDocumentNumber;
                                IsVisibleExpiringIssueListC = ListABCControlSettingForC.IsVisibleExpirationDate;
                                IsVisibleIssuingAUthorityListC = ListABCControlSettingForC.IsVisibleIssuingAuthority;
                                // Document 18 in List C collects the SSN pair instead of a
                                // document number, and it fills in a fixed issuing-authority text.
                                // Every other List C document hides the SSN fields.
                                if (verifyDocID == 18)
                                {
                                    IsVisibleSSN = true;
                                    IsVisibleDocumentNumberListC = false;
                                    // This fixed text is sent as IssuingAuthority on save, unless
                                    // it is changed afterwards.
                                    IssuingAUthorityListC = "Social Security Administration";
                                }
                                else
                                {
                                    // Other List C documents hide the SSN pair and keep
                                    // IsVisibleDocumentNumberListC as the reply set it.
                                    IsVisibleSSN = false;
                                    
                                }
                                break;
                            default:
                                break;
                        }

                    }
                    else
                    {
                        // On failure, the message is shown and the previous visibility flags stay.
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Released on success, failure or exception, as in GetResidencyObject.
                    IsBusy = false;
                    baseEnrollmentPageViewModel.IsBusy = IsBusy;
                }
            });
        }

        /// <summary>
        /// Sends the form to the server and reports the result through the callback. In read-only
        /// mode, or before any residency is chosen, it reports success without sending anything.
        /// Sensitive fields (alien number, visa values, dates and both SSNs) are encrypted with an
        /// included IV before sending. The parent busy flag is cleared in the finally block. If the
        /// response handler throws, the callback is never invoked.
        /// </summary>
        public void SaveMethod(Action<bool> callback)
        {
            if (EnableEditMode && SelectedResidencyType != null)
            {
                // Each list is packed into an EnrollVerificationDocTrackInfo. When no title is
                // chosen, the ID fields come out null and only the typed values, if any, are sent.
                var ListAContct = new EnrollVerificationDocTrackInfo
                {
                    DocumentID = DocumentTitleA?.DocumentID == null ? (int?)null : DocumentTitleA.DocumentID,
                    IsArchived = DocumentTitleA?.IsArchived,
                    DocumentTypeID = ListABCControlSettingForA?.DocumentTypeID == null ? (int?)null : ListABCControlSettingForA.DocumentTypeID,
                    VerifiyDocID = DocumentTitleA?.VerifiyDocID == null ? (int?)null : DocumentTitleA.VerifiyDocID,
                    SupportdocID = DocumentTitleA?.SupportdocID == null ? (int?)null : DocumentTitleA.SupportdocID,
                    IssuingAuthority = IssuingAUthorityListA,
                    IssuingAuthorityCode = SelectCountry?.Value,
                    ExpirationDate = ExpiringIssueListA == null || string.IsNullOrEmpty(ExpiringIssueListA) ? (DateTime?)null : CultureUtility.GetDateValueInEnglish(ExpiringIssueListA),
                    SecondExpirationDate = SecondExpiringIssueListA == null || string.IsNullOrEmpty(SecondExpiringIssueListA) ? (DateTime?)null : CultureUtility.GetDateValueInEnglish(SecondExpiringIssueListA),
                    DocumentNumber = DocumentNumberListA,
                    SecondDocumentNumber = SecondDocumentNumberForA,
                };

                // List B sends SelectState's Value, or an empty string when no state is picked,
                // along with the non-state switch as IsNonState.
                var ListBContct = new EnrollVerificationDocTrackInfo
                {
                    DocumentID = DocumentTitleListB?.DocumentID == null ? (int?)null : DocumentTitleListB.DocumentID,
                    IsArchived = DocumentTitleListB?.IsArchived,
                    DocumentTypeID = ListABCControlSettingForB?.DocumentTypeID == null ? (int?)null : ListABCControlSettingForB.DocumentTypeID,
                    VerifiyDocID = DocumentTitleListB?.VerifiyDocID == null ? (int?)null : DocumentTitleListB.VerifiyDocID,
                    SupportdocID = DocumentTitleListB?.SupportdocID == null ? (int?)null : DocumentTitleListB.SupportdocID,
                    IssuingAuthority = IssuingAUthorityListB,
                    IssuingAuthorityCode = SelectState != null ? SelectState.Value : string.Empty,
                    ExpirationDate = ExpiringIssueListB == null || string.IsNullOrEmpty(ExpiringIssueListB) ? (DateTime?)null : CultureUtility.GetDateValueInEnglish(ExpiringIssueListB),
                    IsNonState = NonState,
                    DocumentNumber = DocumentNumberListB,
                };

                // List C has no issuing-authority code. Its SSN values travel separately, in the
                // SSN fields below.
                var ListCContct = new EnrollVerificationDocTrackInfo
                {
                    DocumentID = DocumentTitleListC?.DocumentID == null ? (int?)null : DocumentTitleListC.DocumentID,
                    IsArchived = DocumentTitleListC?.IsArchived,
                    DocumentTypeID = ListABCControlSettingForC?.DocumentTypeID == null ? (int?)null : ListABCControlSettingForC.DocumentTypeID,
                    VerifiyDocID = DocumentTitleListC?.VerifiyDocID == null ? (int?)null : DocumentTitleListC.VerifiyDocID,
                    SupportdocID = DocumentTitleListC?.SupportdocID == null ? (int?)null : DocumentTitleListC.SupportdocID,
                    IssuingAuthority = IssuingAUthorityListC,
                    ExpirationDate = ExpiringIssueListC == null || string.IsNullOrEmpty(ExpiringIssueListC) ? (DateTime?)null : CultureUtility.GetDateValueInEnglish(ExpiringIssueListC),
                    DocumentNumber = DocumentNumberListC,
                };

                // Sensitive values go through EncryptStringIncludeIV. VisaTypeID is sent as null
                // when the picked item's text equals the SelectWithDots resource text, and as its
                // encrypted ID otherwise; with no visa type picked, the helper receives null for
                // the ID. BenefitClassID comes from SelectedResidencyType, which the guard above
                // ensures is non-null.
                var request = new SaveEmployeeVerificationInfoRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EmployeeVerificationInfo = new EmployeeVerificationInfoRequest
                    {
                        VisaAlienNumber = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(AlienNumber), Caption = VisaALienNumberLabel },
                        VisaType = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(VisaTypeOther) },
                        VisaTypeID = new CustomizedField { FieldValue = SelectVisaTypeList?.VisaType != CultureUtility.GetResxNameByValue("SelectWithDots").ToString() ? CryptographyHelper.EncryptStringIncludeIV(SelectVisaTypeList?.VisaTypeID.ToString()) : null, },
                        VisaExpirationDate = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(ExpirationDate) },
                        VisaStartDate = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(StartDate) },
                        ResidencyID = new CustomizedField { FieldValue = SelectedResidencyType?.ResidencyID.ToString() },
                        BenefitClassID = SelectedResidencyType.BenefitClassID,
                        EnrollmentStatusID = App.UserSession.CurrentUserInfo.EnrollStatusID,
                        ListA = ListAContct,
                        ListB = ListBContct,
                        ListC = ListCContct,
                        SSN = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(SSNNumber) },
                        ConfirmSSN = new CustomizedField { FieldValue = CryptographyHelper.EncryptStringIncludeIV(SsnConfirmNumber) },
                    },
                };

                // The reply is a SaveContactInfoResponse, and only ResultSuccess is checked. On
                // failure, the server message is shown before callback(false) runs.
                ServiceCaller.CallHostService<SaveEmployeeVerificationInfoRequest, SaveContactInfoResponse>(request, "SaveEmployeeVerificationInfoRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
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
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Only the parent's busy flag is cleared here; SaveMethod never changes
                        // this view model's own IsBusy.
                        baseEnrollmentPageViewModel.IsBusy = false;
                    }
                });
            }
            else
            {

                // Runs the callback with true before this method returns.
                callback(true);
            }
        }
    }

}
