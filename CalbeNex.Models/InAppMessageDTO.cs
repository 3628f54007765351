/*
 * Data shapes for the in-app message center: filtering and paging messages, sort columns,
 * composing, viewing, replying, saving, marking messages read and dismissing them. Shared fields
 * come through inheritance. FilterMessageCenterDataRequest and MessageCenterData extend
 * MessageCenter, which extends RequestBase, and NewInAppMessage extends
 * CreateNewInAppMessageRequest. MessageInfo is the central record, used in configuration
 * responses, in the save request and in the view-or-reply response, and a few of its display
 * members set through SetProperty. A Color property from Xamarin.Forms ties this model layer to
 * that UI framework.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Xamarin.Forms;
#region New Implementation
namespace CalbeNex.Models
{
    /// <summary>
    /// Inherits every MessageCenter field and adds filter, paging and sort settings. Offset and
    /// PageSize are plain ints with no range checks, and both default to zero.
    /// </summary>
    public class FilterMessageCenterDataRequest : MessageCenter
    {
        /// <summary>
        /// Nullable, so null is a third state for IsRead and IsComposed, distinct from false.
        /// </summary>
        public bool? IsRead { get; set; }
        public bool? IsComposed { get; set; }

        public int Offset { get; set; }

        public int PageSize { get; set; }

        public string SortColumnName { get; set; }

        public bool IsSortInAscendingOrder { get; set; }

        /// <summary>
        /// MessageDate is a non-nullable DateTime, so an unset value arrives as DateTime.MinValue.
        /// </summary>
        public DateTime MessageDate { get; set; }

    }

    /// <summary>
    /// Adds context ids on top of MessageCenter. Because they are nullable, each can be absent
    /// rather than zero.
    /// </summary>
    public class MessageCenterData : MessageCenter
    {        
        public int? ReqSubID { get; set; }        
        public int? OrgLevelID { get; set; }       
        public int? ReqSubStatusID { get; set; }     
        public int? ProjStatusID { get; set; }
        public bool IsViewMessage { get; set; }
    }

    /// <summary>
    /// Shared base for message center requests. It spells VendorId and ClientId with a lower-case
    /// d, while other types here use VendorID and ClientID, so any mapping by name between them
    /// must allow for the casing.
    /// </summary>
    public class MessageCenter : RequestBase
    {
       public int? RequisitionID { get; set; }   
       public string RequisitionName { get; set; }
       public string CandidateName { get; set; }        
       public string ResourceName { get; set; }      
       public string ProjectVersion { get; set; }     
       public bool? IsFromInterviewList { get; set; }
       public bool? IsFromProjectList { get; set; }
       public bool? IsFromProjectDetail { get; set; }
       public int VendorId { get; set; }      
       public int ClientId { get; set; }
       public int? CandidateId { get; set; }
    }
    public class InAppMessageColumnsToSortRequest : RequestBase
    {
    }

    public class InAppMessageColumnsToSortResponse : ResponseBase
    {
        private Dictionary<string, string> columnNames;
        public InAppMessageColumnsToSortResponse()
        {
            // The column map starts empty. Keys use default case-sensitive comparison, and adding
            // a duplicate key with Add throws.
            columnNames = new Dictionary<string, string>();
        }

        public Dictionary<string, string> ColumnNames
        {
            get { return columnNames; }
            set { columnNames = value; }
        }
    }

    public class InAppDevicesLocalStorageValue
    {
        public string UserName { get; set; }
        public bool IsInAppRunBackgroundServices { get; set; }
    }

    /// <summary>
    /// The message record carried by MessageList, SaveInAppMessageRequest.MessageData and
    /// MessageCenterViewReplyActionResponse. Most members are plain auto-properties, and only the
    /// label colors and ImageMessage set through SetProperty.
    /// </summary>
    public class MessageInfo : ModelBase
    {
        public int MessageTypesID { get; set; }
        public int MessageCenterDetailsID { get; set; }
        public string MessageType { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public string Category { get; set; }
        public string Tokens { get; set; }
        public string TokensName { get; set; }
        public int OrgLevelMessageTypesID { get; set; }
        public int? ClientID { get; set; }
        public int? ParentMessageCenterDetailID { get; set; }
        public bool Active { get; set; }
        public int ManagerID { get; set; }
        public bool SendEmail { get; set; }
        public int? OrgLevelID { get; set; }
        public int? ManagerContactID { get; set; }
        public bool IsAvailableToSupplier { get; set; }
        public bool IsAvailableToPrimaryManager { get; set; }
        public bool IsAvailableToOtherManager { get; set; }        
        /// <summary>
        /// This int is separate from OrgLevelMessageTypesDetailsID below, and nothing here links
        /// the two.
        /// </summary>
        public int MessOrgLevelMessageTypesDetailsIDageTypesID { get; set; }
        public string Subject { get; set; }       
        public string MessageBody { get; set; }
        public int? ReqSubID { get; set; }
        public int LanguageID { get; set; }
        public bool IsRootBU { get; set; }
        public int OrgLevelMessageTypesDetailsID { get; set; }
        public int? ReqID { get; set; }
        public string ReqName { get; set; }               
        public int MessageConfigurationOrgLevelID { get; set; }        
        public string UsedTokens { get; set; }
        public bool IsRead { get; set; }
        public bool IsDismissed { get; set; }         
        public bool IsReplied { get; set; }       
        public bool IsComposed { get; set; }      
        public int UserTypeID { get; set; }
        public bool IsFromInterviewList { get; set; }    
        public int ReqSubStatusID { get; set; }     
        /// <summary>
        /// A nullable int here, while SaveInAppMessageRequest carries its reason ID as a string, so
        /// moving the value between them needs conversion.
        /// </summary>
        public int? CancellatioStatusReasonID { get; set; }     
        public string CancellatioReasonText { get; set; }     
        public int ContactID { get; set; }      
        public bool IsFromProjectList { get; set; }
        public int TotalCount { get; set; }
        public int SendMessageFromCategory { get; set; }        
        public string Sender { get; set; }       
        public string Receiver { get; set; }       
        public int ProjStatusID { get; set; }
        public int VendorID { get; set; }
        public int ReqCandID { get; set; }    
        public string CandidateName { get; set; }
        public string ProjectVersion { get; set; }
        public bool IsProxySender { get; set; }           
        public int MessageCenterContactMappingID { get; set; }
        public int RequisitionID { get; set; }
        public string RequisitionName { get; set; }
        public string ResourceName { get; set; }
        public string SenderName { get; set; }
        public int MELBETOUserID { get; set; }
        public bool ToFillMessageType { get; set; }
        public bool IsFromProjectDetail { get; set; }
        public bool IsViewMessage { get; set; }

        /// <summary>
        /// A string here but a nullable DateTime in MessageConfigurationInfoResponse, so copying
        /// between them needs formatting or parsing.
        /// </summary>
        public string CreatedDate { get; set; }

        /// <summary>
        /// Computed on each read with no backing field, and true only when the message is neither
        /// replied nor composed. With IsReplied and IsComposed both false it is true, and if either
        /// is true it is false. IsReplied and IsComposed are plain auto-properties, so nothing here
        /// signals when this value changes.
        /// </summary>
        public bool IsReplyButtonVisible
        {
            get
            {
                return !IsReplied && !IsComposed;
            }
        }        

        private string _labelTextColor;
        /// <summary>
        /// LabelTextColor holds the color as a string, while LabelTypeTextColor below is a
        /// Xamarin.Forms Color. Both set through SetProperty.
        /// </summary>
        public string LabelTextColor
        {
            get { return _labelTextColor; }
            set { SetProperty(ref _labelTextColor, value); }
        }

        private Color _labelTypeTextColor;
        public Color LabelTypeTextColor
        {
            get { return _labelTypeTextColor; }
            set
            {
                SetProperty(ref _labelTypeTextColor, value);
            }
        }

        /// <summary>
        /// IsImageDisplay is a plain property, separate from ImageMessage, and nothing keeps the
        /// two in agreement.
        /// </summary>
        public bool IsImageDisplay { get; set; }

        private string _imageMessage;
        public string ImageMessage
        {
            get
            {
                return _imageMessage;
            }
            set
            {
                SetProperty(ref _imageMessage, value);
            }
        }  

        /// <summary>
        /// ReplyEnabled and DismissEnabled are stored flags set from outside. They are independent
        /// of the computed IsReplyButtonVisible.
        /// </summary>
        public bool ReplyEnabled { get; set; }

        public bool DismissEnabled { get; set; }
    }

    
    /// <summary>
    /// Context for starting a new message. These ids are non-nullable, so absent values arrive as
    /// zero, unlike the nullable ids on MessageCenter.
    /// </summary>
    public class CreateNewInAppMessageRequest : RequestBase
    {               
        public int OrgLevelID { get; set; }
        public int ReqID { get; set; }
        public int ReqSubID { get; set; }
        public int ReqSubStatusID { get; set; }
        public int ProjID { get; set; }
        public int ProjStatusID { get; set; }
        public bool IsViewMessage { get; set; }
        public int VendorId { get; set; }      
        public int ClientID { get; set; }
        public bool IsFromInterviewList { get; set; }      
        public bool IsFromProjectList { get; set; }
        public bool IsFromProjectDetail { get; set; }
    }

    /// <summary>
    /// Adds the current page and its title to the creation context.
    /// </summary>
    public class NewInAppMessage : CreateNewInAppMessageRequest
    {
        public string CurrentPageTitle { get; set; }
        public string CurrentPage { get; set; }
    }
    public class MessageConfigurationInfoResponse : ResponseBase
    {        
        /// <summary>
        /// Only MessageList and ActiveLanguages are created here. MessageTypeSelectListItem,
        /// InterviewCancellationListItem, InterviewList and ProjectList stay null until assigned.
        /// </summary>
        public MessageConfigurationInfoResponse()
        {            
            MessageList = new List<MessageInfo>();
            ActiveLanguages = new List<SelectListItem>();
        }
       
        public int MessageTypesID { get; set; }
        public string MessageType { get; set; }
        public string Category { get; set; }
        public string Tokens { get; set; }
        public string TokensName { get; set; }
        public int OrgLevelMessageTypesID { get; set; }
        public int? ClientID { get; set; }
        public bool Active { get; set; }
        public bool SendEmail { get; set; }
        public int? OrgLevelID { get; set; }
        public int ManagerID { get; set; }
        public bool IsAvailableToSupplier { get; set; }
        public bool IsAvailableToPrimaryManager { get; set; }
        public bool IsAvailableToOtherManager { get; set; }
        public int MessOrgLevelMessageTypesDetailsIDageTypesID { get; set; }
        public string Subject { get; set; }
        public string MessageBody { get; set; }
        /// <summary>
        /// ReqID, ReqSubID and IsFromInterviewList have internal setters, so only code in this
        /// assembly can assign them; elsewhere they are read-only.
        /// </summary>
        public int? ReqID { get; internal set; }
        public int ReqSubID { get; internal set; }
        public int LanguageID { get; set; }
        public bool IsRootBU { get; set; }
        public int OrgLevelMessageTypesDetailsID { get; set; }
        public List<SelectListItem> ActiveLanguages { get; set; }
        public int MessageConfigurationOrgLevelID { get; set; }
        public string UsedTokens { get; set; }
        public List<SelectListItem> MessageTypeSelectListItem { get; set; }  
        public List<SelectListItem> InterviewCancellationListItem { get; set; } 
        public int CancellatioStatusReasonID { get; set; }        
        public bool IsFromInterviewList { get; internal set; }
        public List<Interview> InterviewList { get; set; }
        public List<Project> ProjectList { get; set; }  
        public int ContactID { get; set; }        
        public List<MessageInfo> MessageList { get; set; }     
        public bool IsOpenFromReqDetailForAdmin { get; set; } 
        public bool IsFromMvc1Page { get; set; } 
        public bool IsFromProjectList { get; set; }
        public int ProjID { get; set; }
        /// <summary>
        /// TotalCount is stored separately, and nothing here ties it to MessageList.Count.
        /// </summary>
        public int TotalCount { get; set; }    
        public bool IsRead { get; set; }       
        public bool IsDismissed { get; set; }       
        public bool IsReplied { get; set; }      
        public bool IsComposed { get; set; }       
        public string Sender { get; set; }       
        public DateTime? CreatedDate { get; set; }   
        public int ProjStatusID { get; set; }
        public int VendorID { get; set; }
        public string CandidateName { get; set; }    
        public int ReqSubStatusID { get; set; }     
        public string ResourceCode { get; set; }      
        public string ResourceName { get; set; }       
        public string ProjectVersion { get; set; }
        public bool IsFromProjectDetail { get; set; }
        public bool IsViewMessage { get; set; }  
        /// <summary>
        /// A string, so it needs parsing before use as a number or a duration.
        /// </summary>
        public string RefreshBubbleDuration { get; set; }
    }

    public class GetInAppResourcesRequest : RequestBase
    {
        public int MessageTypeID { get; set; }
        public int ClientID { get; set; }
        public int VendorID { get; set; }
    }

    public class GetInAppResourcesResponse : ResponseBase
    {
        /// <summary>
        /// The resource list starts empty, so a response with no matches reads as empty rather than
        /// null.
        /// </summary>
        public GetInAppResourcesResponse()
        {
            InAppResources = new List<InAppResource>();
        }

        public List<InAppResource> InAppResources { get; set; }
    }   

    public class InAppResource
    {
        public int ReqSubID { get; set; }
        public int ReqID { get; set; }
        public int ReqCandID { get; set; }
        public int OrgLevelID { get; set; }       
        public string CandidateFirstName { get; set; }        
        public string CandidateLastName { get; set; }
        public int ProjID { get; set; }
        public string ProjectVersion { get; set; }
        public string ResourceName { get; set; }
        public string ResourceLabel { get; set; }
        /// <summary>
        /// IsInterview and IsProject are independent flags, and nothing here stops both, or
        /// neither, from being true.
        /// </summary>
        public bool IsInterview { get; set; }
        public bool IsProject { get; set; }
    }    

    public class InAppMessageSubjectAndBodyRequest : RequestBase
    {
        public int MessageTypeID { get; set; }
        public int OrgLevelID { get; set; }
        public int ReqID { get; set; }
        public int ReqSubID { get; set; }
        public int ProjID { get; set; }        
    }

    public class InAppMessageSubjectAndBodyResponse : ResponseBase
    {
        public string Subject { get; set; }        
        public string Body { get; set; }        
    }

    /// <summary>
    /// Wraps a MessageInfo with reply and cancellation details. ParentMessageCenterDetailID exists
    /// both here and on MessageData, and the two are not linked.
    /// </summary>
    public class SaveInAppMessageRequest : RequestBase
    {
        public MessageInfo MessageData { get; set; }
        public bool IsFromReply { get; set; }        
        public string CancellationReasonID { get; set; }        
        public string CancellationReasonText { get; set; }        
        public int? ParentMessageCenterDetailID { get; set; }        
    }  

    public class SaveInAppMessageResponse : ResponseBase
    {
        public bool HasPrimaryManagerAvailable { get; set; }
    }    

    /// <summary>
    /// Identifies the message by MessageCenterContactMappingID plus VendorID, the same pair
    /// DismissInAppMessageRequest uses. MessageCenterViewReplyActionRequest uses
    /// MessageCenterDetailsID instead.
    /// </summary>
    public class MarkReadInAppMessageRequest : RequestBase
    {
        public int MessageCenterContactMappingID { get; set; }
        public int VendorID { get; set; }
    }

    /// <summary>
    /// Looks a message up by MessageCenterDetailsID. Category is a free string, and the flags
    /// travel independently of one another.
    /// </summary>
    public class MessageCenterViewReplyActionRequest : RequestBase
    {
        public int MessageCenterDetailsID { get; set; }
        public string Category { get; set; }
        public bool IsViewAction { get; set; }
        public bool IsFromInterviewList { get; set; }
        public bool IsFromProjectDetail { get; set; }        
    }
    public class MessageCenterViewReplyActionResponse : ResponseBase
    {
        /// <summary>
        /// A single MessageInfo, which stays null unless the sender assigns it.
        /// </summary>
        public MessageInfo MessageInfo { get; set; }        
    }
    /// <summary>
    /// Same fields as MarkReadInAppMessageRequest; only the type tells the two requests apart.
    /// </summary>
    public class DismissInAppMessageRequest : RequestBase
    {
        public int MessageCenterContactMappingID { get; set; }
        public int VendorID { get; set; }
    }
}
#endregion
