/*
 * Returns an engagement's attachments, along with page-level flags for which upload, description,
 * checkbox, DocuSign and statement-of-work controls to show or require. Each EngagementAttachment
 * describes one file: its origin and paths, who may see it, its statement-of-work state, signer
 * IDs and dates for client, service-provider and MSP users, DocuSign envelope and document
 * details, and change-request requirements. The public attachment list has no initialiser, so it
 * is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The response when retrieving a set of engagement attachments
    /// </summary>
    public class GetEngagementAttachmentsResponse : ResponseBase
    {
        /// <summary>
        /// The returned attachments
        /// </summary>
        public List<EngagementAttachment> EngagementAttachment;

        #region props

        public bool IsSowAttachment { get; set; }
        public bool IsUploadRequired { get; set; }
        public bool IsDescriptionRequired { get; set; }
        public bool IsVisibleBySuppilerVisible { get; set; }
        public bool IsCheckBoxRequired { get; set; }
        public bool IsSOWAllCheckBoxDisabled { get; set; }
        public bool IsDocuSignRequired { get; set; }
        public bool IsStatementOfWorkVisible { get; set; }
        public string CheckBoxTitle { get; set; }
        #endregion
    }

    /// <summary>
    /// An attachment that is associated with an engagement 
    /// </summary>
    public class EngagementAttachment : ModelBase
    {
        /// <summary>
        /// Backing field for IsDocuSignBtnVisible, the only property of this class whose setter
        /// goes through ModelBase.SetProperty; every other property is a plain auto-property.
        /// </summary>
        private bool _isDocuSignBtnVisible;
        public int EngagementAttachmentID { get; set; }

        public int AttachmentID { get; set; }

        public string AttachmentName { get; set; }

        public string Description { get; set; }

        public string UploadDate { get; set; }

        public string RelativePath { get; set; }

        public string Origin { get; set; }

        public string FileName { get; set; }

        public int EngagementID { get; set; }

        public bool IsFromRequisition { get; set; }

        public bool IsVisibleToServiceProvider { get; set; }

        public bool IsArchived { get; set; }

        public bool DisplayOnTop { get; set; }

        public int? CreatedByUserTypeID { get; set; }

        /// <summary>
        /// These past-state flags are stored apart from IsVisibleToServiceProvider and
        /// IsStatementOfWork, and nothing here keeps them in step with the current flags.
        /// </summary>
        public bool HasBeenVisibleToServiceProvider { get; set; }

        public bool HasBeenStatementOfWork { get; set; }

        public bool IsStatementOfWork { get; set; }

        /// <summary>
        /// Signer IDs and signed dates are nullable, so a party with no recorded signature can
        /// leave both null.
        /// </summary>
        public int? SignedClientUserID { get; set; }
        public int? SignedServiceProviderUserID { get; set; }

        public int? SignedMSPUserID { get; set; }

        public DateTime? ClientUserSignedDate { get; set; }

        public DateTime? ServiceProviderUserSignedDate { get; set; }

        public DateTime? MSPUserSignedDate { get; set; }

        //Docusign related attributes.
        public Guid? EnvelopID { get; set; }

        public short? DocSectionID { get; set; }

        public int? OriginalAttachmentID { get; set; }

        /// <summary>
        /// Not nullable, unlike DocumentID below, so an unset status reads as 0.
        /// </summary>
        public int DocumentStatusID { get; set; }

        public int? DocumentID { get; set; }

        /// <summary>
        /// Stored apart from IsStatementOfWork; nothing in this class copies one into the other.
        /// </summary>
        public bool OldIsStatementOfWork { get; set; }

        /// <summary>
        /// Nullable, while EngagementChangeRequestStatusID below is a plain int that reads 0 when
        /// unset.
        /// </summary>
        public int? EngagementChangeRequestID { get; set; }

        public int EngagementChangeRequestStatusID { get; set; }
        public bool RequireChangeRequestAttachment { get; set; }

        public bool RequireChangeRequestAttachmentSignature { get; set; }

        public bool RequireServiceProviderChangeRequestSignature { get; set; }

        public bool RequireChangeRequestAttachmentMSPSignature { get; set; }
        public string UploadedBy { get; set; }

        /// <summary>
        /// These string forms sit beside the bool flags for display, and nothing here derives them
        /// from those flags.
        /// </summary>
        public string SowValue { get; set; }

        public string DisplayOnTopValue { get; set; }

        public string VisibleBySupplerValue { get; set; }

        public bool IsSOWDisbled { get; set; }

        public bool IsDisabled { get; set; }

        public bool DisplayRemoveLink { get; set; }

        public bool DisplayCancelLink { get; set; }

        public StatementOfWorkVisiblitySetting StatementOfWorkVisiblitySetting { get; set; }

        public bool IsChangeRequestAttachment { get; set; }

        /// <summary>
        /// The getter reads the backing field directly, and only the setter passes through
        /// SetProperty.
        /// </summary>
        public bool IsDocuSignBtnVisible
        {
            get
            {
                return _isDocuSignBtnVisible;
            }
            set { SetProperty(ref _isDocuSignBtnVisible, value); }
        }
    }
}
