namespace CalbeNex.Common
{
    /// <summary>
    /// Global Constant
    /// </summary>
    public class GlobalConstant
    {
        /// <summary>
        /// Page size for paging
        /// </summary>
        public const int PAGE_SIZE = 10;

        /// <summary>
        /// Page size for paging
        /// </summary>
        public const int BIGGER_PAGE_SIZE = 20;

        /// <summary>
        /// Bubble Max
        /// </summary>
        public const int BUBBLE_MAX = 100;

        /// <summary>
        /// 150
        /// </summary>
        public const int CONSTANT_150 = 150;

        /// <summary>
        /// Bubble Above Max
        /// </summary>
        public const string BUBBLE_ABOVE_MAX = "99+";

        /// <summary>
        /// Message Type Alert.
        /// </summary>
        public const string MESSAGE_TYPE_ALERT = "Alert";

        /// <summary>
        /// Version Constant
        /// </summary>
        public const string VERSION = "Version";

        /// <summary>
        /// Time Stamp constant
        /// </summary>
        public const string TIMESTAMP = "T";

        /// <summary>
        /// Production app package name
        /// </summary>
        public const string PRODUCTION_APP_PACKAGENAME = "com.velvanix.melratec";

        /// <summary>
        /// Count of successfull login before the logout
        /// </summary>
        public const int SUCCESSFULL_LOGOUT_COUNT = 3;

        /// <summary>
        /// Review Reminder Next Day Count
        /// </summary>
        public const int REVIEW_REMINDER__NEXT_DAYCOUNT = 60;

        /// <summary>
        /// Review Rating Later Day Count
        /// </summary>
        public const int REVIEW_REMINDER_RATELATER_DAYCOUNT = 30;

        /// <summary>
        /// DateFormate DD-MMM-YYYY
        /// </summary>
        public const string DATEFORMATE_DD_MMM_YYYY = "dd-MMM-yyyy";

        /// <summary>
        /// DateFormate DD-MMM-YY
        /// </summary>
        public const string DATEFORMATE_DD_MMM_YY = "dd-MMM-yy";

        /// <summary>
        /// TimeFormate
        /// </summary>
        public const string TIMEFORMATE_HH_MM_SS_TT = "hh:mm:ss tt";

        /// <summary>
        /// TimeFormate
        /// </summary>
        public const string TIMEFORMATE_HH_MM_TT = "hh:mm tt";

        /// <summary>
        /// Only Number RegEx
        /// </summary>
        public const string ONLYNUMBERREGEX = @"^[0-9]{10,13}$";

        /// <summary>
        /// Contact Number Min Length
        /// </summary>
        public const int PHONENUMBERMINLENGTH = 9;

        /// <summary>
        /// Contact Number Max Length
        /// </summary>
        public const int PHONENUMBERMAXLENGTH = 14;

        /// <summary>
        /// Recovery Code Max Length
        /// </summary>
        public const int RECOVERYCODEMAXLENGTH = 6;

        /// <summary>
        /// NotesMax Length
        /// </summary>
        public const int MAXNOTESLENGTH = 4000;

        /// <summary>
        /// PipeLine with spaces
        /// </summary>
        public const string PIPELINE_WITH_SPACES = " | ";

        /// <summary>
        /// Dot with wide space
        /// </summary>
        public const string DOTS_WITH_SPACES = " .. ";       

        /// <summary>
        /// MaxLength value for amount fields.
        /// </summary>
        public const int MAXLENGTHAMOUNT = 999999999;

        /// <summary>
        /// Constant value for SSN length
        /// </summary>
        public const int SSNNUMBERLENGTH = 9;

        /// <summary>
        /// Constant value for National Id length
        /// </summary>
        public const int NATIONALIDLENGTH = 25;

        /// <summary>
        ///Other id Length
        /// </summary>
        public const int ENROLLMENT_OTHERID = 32;

        /// <summary>
        /// Single Space constant
        /// </summary>
        public const string SINGLE_SPACE = " ";
        /// <summary>
        /// Left Parenthesis with space constant
        /// </summary>
        public const string LEFT_PARENTHESIS_WITH_SPACE = " (";

        /// <summary>
        /// Right parenthesis constant
        /// </summary>
        public const string RIGHT_PARENTHESIS = ")";

        /// <summary>
        /// Dash with space constant
        /// </summary>
        public const string DASH_WITH_SPACES = " - ";

        /// <summary>
        /// hash with space
        /// </summary>
        public const string HASH_WITH_SPACE = " #";

        /// <summary>
        /// Max Review Rating
        /// </summary>
        public const int MAX_REVIEW_RATING = 5;

        /// <summary>
        /// Page Type Detail
        /// </summary>
        public const string PAGE_TYPE_DETAIL = "Detail";

        /// <summary>
        /// USA Country Code
        /// </summary>
        public const string USACODE = "USA";

        /// <summary>
        /// Device Details are set with delimeter
        /// </summary>
        public const string DEVICE_DETAILS_DELIMETER = ",";

        /// <summary>
        /// IsProductionLive Variable constant for DataStoreLocal
        /// </summary>
        public const string ISPRODUCTIONLIVE = "IsProductionLive";

        /// <summary>
        /// SelectedDataCenter Constant
        /// </summary>
        public const string SELECTEDDATACENTER = "SelectedDataCenter";

        /// <summary>
        /// SelectLoginType Constant
        /// </summary>
        public const string SELECTLOGINTYPE = "SelectLoginType";
        /// <summary>
        /// SSODeviceFootprint Constant
        /// </summary>
        public const string SSODEVICESFOOTPRINT = "SSODeviceFootprint";

        /// <summary>
        /// UserName Constant
        /// </summary>
        public const string USERNAME = "UserName";

        /// <summary>
        /// Password Constant
        /// </summary>
        public const string PASSWORD = "Password";

        /// <summary>
        /// Remember User Constant
        /// </summary>
        public const string REMEMBEREDUSER = "RememberedUser";

        /// <summary>
        /// isEnbaled Touch Id Constant
        /// </summary>
        public const string ISENABLEDTOUCHID = "IsEnabledTouchId";

        /// <summary>
        /// Device Type Constant
        /// </summary>
        public const string DEVICETYPE = "DeviceType";

        /// <summary>
        /// US Name Constant
        /// </summary>
        public const string USNAME = "United States";

        /// <summary>
        /// Eu Name Constant
        /// </summary>
        public const string EUNAME = "Europe";

        /// <summary>
        /// Device Token is Constant
        /// </summary>
        public const string DEVICETOKEN = "DEVICETOEKN";

        /// <summary>
        /// Subscribed status is constant
        /// </summary>
        public const string ISSUBSCRIBED = "ISSUBSCRIBED";
        /// <summary>
        /// Review Rating Login Count is Constant
        /// </summary>
        public const string REVIEWRATINGLOGINCOUNT = "REVIEWRATINGLOGINCOUNT";
        /// <summary>
        /// USSso Constant
        /// </summary>
        public const string LOGINBYSSOUS = "LoginBySSOUS";

        /// <summary>
        /// EUSso Constant
        /// </summary>
        public const string LOGINBYSSOEU = "LoginBySSOEU";

        /// <summary>
        /// LoginByAuthType
        /// </summary>
        public const string LOGINBYSSOAUTHTYPE = "LoginBySSOAuthType";

        /// <summary>
        /// Never Remind Constant Used for Ratings.
        /// </summary>
        public const string NEVERREMIND = "NeverRemind";

        /// <summary>
        /// Date Remind Constant Used for Ratings
        /// </summary>
        public const string DATEREMIND = "DateRemind";

        /// <summary>
        /// SSO Remember User Constant
        /// </summary>
        public const string REMEMBEREDSSO = "RememberedSSO";

        /// <summary>
        /// SSO_UserType Constant
        /// </summary>
        public const string SSOCLAIMUSERTYPE = "https://velvanix.autho.com/username";

        /// <summary>
        /// SSO_Details page Name
        /// </summary>
        public const string SSO_DETAILS = "sso-details";

        /// <summary>
        /// Requsition StyleId Constant
        /// </summary>
        public const string REQUSITIONDETAILPAGESTYLEID = "requisitiondetailpage";

        /// <summary>
        /// Requsition StyleId Constant
        /// </summary>
        public const string VIEWOPENREQUSITIONDETAILPAGESTYLEID = "viewopenrequistiondetailpage";

        /// <summary>
        /// Yes constant for API
        /// </summary>
        public const string YES = "yes";

        /// <summary>
        /// NO Constant for API
        /// </summary>
        public const string NO = "no";

        /// <summary>
        /// Yes constant for API without lower case for DashlateTypes
        /// </summary>
        public const string YES_PASCALCASE = "Yes";

        /// <summary>
        /// NO Constant for API without lower case DashlateTypes
        /// </summary>
        public const string NO_PASCALCASE = "No";

        /// <summary>
        /// DistanceFormate Constant
        /// </summary>
        public const string DISTANCEFORMATE = "{0:0.00}";

        /// <summary>
        /// True Constant
        /// </summary>
        public const string TRUE = "true";

        /// <summary>
        /// False Constant
        /// </summary>
        public const string FALSE = "false";

        /// <summary>
        /// IN App Messge Size Constant
        /// </summary>
        public const int IN_APP_MESSAGE_SIZE = 300;

        /// <summary>
        /// IN App messgae Local Storage Constants
        /// </summary>
        public const string IN_APP_MESSAGE_LOCALSTORAGE = "INAPPLOCALSTORAGE";

        /// <summary>
        /// Interview Date Time Count is 4
        /// </summary>
        public const int INTERVIEWDATETIMECOUNT = 4;

        /// <summary>
        /// Messagge Icon Delete
        /// </summary>
        public const string BTN_DELETE = "btn_delete.png";

        /// <summary>
        /// Message Icon Reply
        /// </summary>
        public const string BTN_REPLY = "btn_reply.png";

        /// <summary>
        /// Message Icon Send
        /// </summary>
        public const string ICON_SENT = "message_sent.png";

        /// <summary>
        /// Message  Icon Replied
        /// </summary>
        public const string ICON_REPLIED = "message_replied.png";

        /// <summary>
        /// Message Category
        /// </summary>
        public const string CAT_INTERVIEW = "interview";

        /// <summary>
        /// Message Cateory
        /// </summary>
        public const string CAT_PROJECT = "project";

        /// <summary>
        /// Next Arrrow key
        /// </summary>
        public const string ARROW_NEXT = "nextmessage";

        /// <summary>
        /// Previous Arrow Key
        /// </summary>
        public const string ARROW_PREVIOUS = "previousmessage";

        /// <summary>
        /// Blue Down Arrow Icon
        /// </summary>
        public const string BLUE_DOWN_ARROW = "blue_down_arrow.png";

        /// <summary>
        /// Light Blue Arrow Up Icon
        /// </summary>
        public const string LIGHT_BLUE_ARROW_UP = "light_blue_arrow_up.png";

        /// <summary>
        /// Arraffinity
        /// </summary>
        public const string Cookie_Arraffinity = "arraffinity=";

        /// <summary>
        /// Date Formate Ddd DD-MMM
        /// </summary>
        public const string DATEFORMATE_DDD_DD_MMM = "ddd dd-MMM";

        /// <summary>
        /// Approve Icon
        /// </summary>
        public const string APPROVEICON = "icon_btn_decision_approve_2x";

        /// <summary>
        /// Color B3444444
        /// </summary>
        public const string COLOR_B3444444 = "#B3444444";

        /// <summary>
        /// Color 293F96
        /// </summary>
        public const string COLOR_293F96 = "#293F96";

        /// <summary>
        /// Color 777777
        /// </summary>
        public const string COLOR_777777 = "#777777";

        /// <summary>
        /// Approve Icon Gray
        /// </summary>
        public const string APPROVEICON_GRAY = "icon_btn_decision_approve_gray_2x";

        /// <summary>
        /// Pending Icon
        /// </summary>
        public const string PENDINGICON = "icon_btn_pending_orange_2x";

        /// <summary>
        /// Color FB9800
        /// </summary>
        public const string COLOR_FB9800 = "#FB9800";

        /// <summary>
        /// Color 428A77
        /// </summary>
        public const string COLOR_428A77 = "#428A77";

        /// <summary>
        /// Attention Icon Gray
        /// </summary>
        public const string ATTENTIONICON_GRAY = "icon_btn_attention_gray_2x";
        
        /// <summary>
        /// Client Interview StageOrder
        /// </summary>
        public const string CLIENT_INTERVIEW_REQUEST = "14";

        /// <summary>
        /// Scheduled Interview StageOrder
        /// </summary>
        public const string SCHEDULED_INTERVIEW_REQUEST = "15";

        /// <summary>
        /// Supplier Interview StageOrder
        /// </summary>
        public const string SUPPLIER_INTERVIEW_REQUEST = "16";

        /// <summary>
        /// -SELECT- Constant
        /// </summary>
        public const string DEFAULT_LIST_SELECTION_OPTION = "-SELECT-";

        /// <summary>
        /// Colon Constant
        /// </summary>
        public const string COLON = ":";

        /// <summary>
        /// Semi colon with space constant
        /// </summary>
        public const string SEMICOLON_WITH_SPACE = ": ";

        /// <summary>
        /// Notification Received notifcation.
        /// </summary>
        public const string NOTIFICATIONRECEIVEDKEY = "NotificationReceived";

        /// <summary>
        /// PDF File Extensions
        /// </summary>
        public const string PDF_FILE_EXTENSION = ".pdf";

        /// <summary>
        /// Asterix constant with space
        /// </summary>
        public const string ASTERIX = " *";

        /// <summary>
        /// Percentage sign constant
        /// </summary>
        public const string PERCENTAGESIGN = "%";

        /// <summary>
        /// Locale US constant
        /// </summary>
        public const string LOCALE_US = "en-US";

        /// <summary>
        /// Locale ES constant
        /// </summary>
        public const string LOCALE_ES = "es-ES";

        /// <summary>
        /// Locale DE constant
        /// </summary>
        public const string LOCALE_DE = "de-DE";

        /// <summary>
        /// Locale NL constant
        /// </summary>
        public const string LOCALE_NL = "nl-NL";

        /// <summary>
        /// Locale SE constant
        /// </summary>
        public const string LOCALE_SE = "sv-SE";

        /// <summary>
        /// Locale FR constant
        /// </summary>
        public const string LOCALE_FR = "fr-FR";

        /// <summary>
        /// Locale PL constant
        /// </summary>
        public const string LOCALE_PL = "pl-PL";

        /// <summary>
        /// Ascending Constant
        /// </summary>
        public const string ASCENDING = "Ascending";

        /// <summary>
        /// Dseneding Constant
        /// </summary>
        public const string DESENDING = "Descending";

        /// <summary>
        /// Decimal Format for long decimal
        /// </summary>
        public const string LONG_DECIMAL_VALUE_FORMAT = "#,##0.00";

        /// <summary>
        /// Decimal Format for short decimal
        /// </summary>
        public const string SHORT_DECIMAL_VALUE_FORMAT = "0.00";

        /// <summary>
        /// Checkbox
        /// </summary>
        public const string CHECKIMG = "round_check.png";

        /// <summary>
        /// Checkbox Image
        /// </summary>
        public const string CHECKIMGEMPTY = "round_grey.png";

        /// <summary>
        /// blue round image
        /// </summary>
        public const string BLUEUNCHECK = "blue_round.png";

        /// <summary>
        /// Approve Checkbox Image
        /// </summary>
        public const string APPROVECHECK = "Icon4.png";

        /// <summary>
        /// Blue Star Full Image
        /// </summary>
        public const string BLUE_STAR_FULL = "blue_star_full.png";

        /// <summary>
        /// Orange Star Full Image
        /// </summary>
        public const string ORANGE_STAR_FULL = "orange_star_full";

        /// <summary>
        /// White Star Full Image
        /// </summary>
        public const string WHITE_STAR_FULL = "white_star_full.png";

        /// <summary>
        /// Blue Star Half Image
        /// </summary>
        public const string BLUE_STAR_HALF = "blue_star_half.png";

        /// <summary>
        /// Light Blue star half
        /// </summary>
        public const string LIGHT_BLUE_STAR_HALF = "lightblue_star_half.png";

        /// <summary>
        /// Light Blue Star full
        /// </summary>
        public const string LIGHT_BLUE_STAR_FULL = "lightblue_star_full.png";

        /// <summary>
        /// Cheq payment Image Constants
        /// </summary>
        public const string CHEQ_PAYMENT_IMAGE = "checkinformationimage";

        /// <summary>
        /// Yes Constant
        /// </summary>
        public const string YES_CONSTANT = "YES";

        /// <summary>
        /// No Constant
        /// </summary>
        public const string NO_CONSTANT = "NO";

        /// <summary>
        /// Add Constant
        /// </summary>
        public const string ADD_CONSTANT = "ADD";

        /// <summary>
        /// DELETE Constant
        /// </summary>
        public const string DELETE_CONSTANT = "DELETE";

        /// <summary>
        /// StringHash constant
        /// </summary>
        public const string STRING_HASH = "##";

        /// <summary>
        /// On Boarding Email
        /// </summary>
        public const string ONBOARDING_EMAIL = "onboarding_TELNOTRA@fabrikam.example";

        /// <summary>
        /// Max Length for justification
        /// </summary>
        public const int JUSTIFICATION_MAX_LENGTH = 1000;

        /// <summary>
        /// PayMethod value for Direct Deposit
        /// </summary>
        public const string PAYMENTDIRECTDEPOSIT = "1";

        /// <summary>
        /// DocumentPage StyleID
        /// </summary>
        public const string DOCUMENT_WORKERORDER_PAGE_LIST_STYLEID = "workorderlist";

        /// <summary>
        /// Document filter page StyleId.
        /// </summary>
        public const string DOCUMENT_FILTER_WORKERORDER_PAGE_LIST_STYLEID = "filterworkorderdocumentlist";

        /// <summary>
        /// Engagement Edit View Attachement PageStyleID
        /// </summary>
        public const string ENGAGEMENT_EDITVIEW_ATTACHEMENT_PAGE_STYLEID = "editviewattachment";

        /// <summary>
        /// Sow Edit View Attachement PageStyleID
        /// </summary>
        public const string SOW_EDITVIEW_ATTACHEMENT_PAGE_STYLEID = "soweditviewattachment";

        /// <summary>
        /// Other Documents PageStyleID
        /// </summary>
        public const string OTHER_DOCUMENTS_DETAIL_PAGE_STYLEID = "otherdocumentsdetailpage";

        /// <summary>
        /// Docusign Dashlate Constant
        /// </summary>
        public const string DOCUSIGN_DASHLATE = "docusigndashlatelist";

        /// <summary>
        /// Common baselist_Attachment
        /// </summary>
        public const string COMMONBASE_STYLE_ATTACHMENT = "commonbasepageattachment";

        /// <summary>
        /// Required Document DashLate
        /// </summary>
        public const string REQUIRED_DOCUMENT_DASHLATE = "documentslist";

        /// <summary>
        /// Sign complete constant
        /// </summary>
        public const string SIGN_COMPLETE = "signing_complete";

        /// <summary>
        /// Sign complete constant
        /// </summary>
        public const string SIGNCOMPLETE = "signcomplete";
        
        /// <summary>
        /// Sign cancel constant
        /// </summary>
        public const string SIGN_CANCEL = "cancel";

        /// <summary>
        /// Sign decline constant
        /// </summary>
        public const string SIGN_DECLINE = "decline";
        /// <summary>
        /// MFA Remember user Constant
        /// </summary>
        public const string ISMFAREMEBERUSER = "MFARememberedUser";

        /// <summary>
        /// Is MFA Rememeber User Date Constant
        /// </summary>
        public const string ISMFAREMEBERUSERDATE = "MFARememberedUserDATE";

        /// <summary>
        /// MFA Cookie Day limit informs how long the app can remeber the user 
        /// </summary>
        public const int MFACOOKIEDAYLIMIT = 30;

        /// <summary>
        /// Micosoft itune app
        /// </summary>
        public const string MICROSOFTITUNEAPP = "https://apps.apple.com/us/app/microsoft-authenticator/id983156458";

        /// <summary>
        /// Microsoft play store app
        /// </summary>
        public const string MICROSOFTPLAYSTOREAPP = "https://play.google.com/store/apps/details?id=com.azure.authenticator&referrer=adjust_reftag%3DcSxQX1Qv9ItWM%26utm_source%3DLanding%2BPage%2BOrganic%2B-%2Bapp%2Bstore%2Bbadges%26utm_campaign%3Dappstore_android";

        /// <summary>
        /// Google titune app
        /// </summary>
        public const string GOOGLETITUNEAPP = "https://apps.apple.com/us/app/google-authenticator/id388497605";

        /// <summary>
        /// Google play store app
        /// </summary>
        public const string GOOGLETPLAYSTOREAPP = "https://play.google.com/store/apps/details?id=com.google.android.apps.authenticator2&hl=en_US&gl=US";

        /// <summary>
        /// Credit Memo constant
        /// </summary>
        public const string CREDIT_MEMO = "Credit Memo";

        /// <summary>
        /// Rebates constant
        /// </summary>
        public const string REBATES = "Rebates";

        /// <summary>
        /// Rating Email Subject
        /// </summary>
        public const string RATINGEMAILSUBJECT = "Feedback from Fabrikam VMS (TELNOTRA) {0}";

        /// <summary>
        /// Email body
        /// </summary>
        public const string EMAILBODY = "We value your feedback. Please share your experiences with our mobile app below.";
    }
}
