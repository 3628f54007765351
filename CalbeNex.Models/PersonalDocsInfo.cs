/*
 * Carries what an attachment panel needs for a resource's personal documents: the owning object,
 * where files are stored or moved, display and requirement flags, size and name limits,
 * document-type selection and the existing attachments. The constructor creates only the
 * attachment, dropdown and customized-field lists, so they start empty; every string and nullable
 * value starts null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class PersonalDocsInfo
    {
        public PersonalDocsInfo()
        {
            // Only these three lists are created; every other reference member starts null.
            Attachments = new List<ResourceDocumentAttachment>();
            DropdownItems = new List<SelectListItem>();
            CustomizedFieldsCollection = new List<CustomizedField>();
        }
        public bool ResourceHasEOREnrollment { get; set; }
        public int ResourceID { get; set; }

        public bool IsUpdateButtonVisible { get; set; }
        public bool IsResumeRequired { get; set; }
        public bool IsDescriptionRequired { get; set; }
        public bool IsReadOnly { get; set; }
        public int ObjectPKID { get; set; }
        public ObjectType ObjectType { get; set; }
        public string AttachmentPath { get; set; }
        public bool ChangeFileName { get; set; }
        public bool IsMoveOldFile { get; set; }
        public string MoveNewFilePath { get; set; }
        public string MoveOldFilePath { get; set; }
        public bool ProcessAttachment { get; set; }
        public string Extensions { get; set; }
        public string AttachmentCaption { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsFormSubmitted { get; set; }
        public string FileTypesErrorMessage { get; set; }
        public int ClientId { get; set; }
        /// <summary>
        /// Nullable, so an unset value (null) stays distinct from false.
        /// </summary>
        public bool? AllowOnlyOneFile { get; set; }
        /// <summary>
        /// Nullable int, so an absent view type is null rather than 0.
        /// </summary>
        public int? AttachmentViewType { get; set; }
        public bool IsAttachmentGridExist { get; set; }
        public string Description { get; set; }
        public bool IsResume { get; set; }
        /// <summary>
        /// Nullable and not tied in code to IsResume above; each is set on its own.
        /// </summary>
        public int? ResumeId { get; set; }
        public bool IsUploadRequired { get; set; }
        public string SavedFilePath { get; set; }
        public List<ResourceDocumentAttachment> Attachments { get; set; }
        public bool IsTemplatePage { get; set; }
        public bool IsUpdateVisible { get; set; }
        public List<SelectListItem> DropdownItems { get; set; }
        public bool IsSowAttachment { get; set; }
        public string SelectedDropdownItem { get; set; }
        public string SavedFileName { get; set; }
        public string Origin { get; set; }
        public bool IsCheckBoxRequired { get; set; }
        public bool IsCheckBoxChecked { get; set; }
        public string CheckBoxTitle { get; set; }
        public bool IsColumnVisible { get; set; }

        /// <summary>
        /// Plain int, so it defaults to 0 when no attachment ID is set, unlike the nullable IDs in
        /// this class.
        /// </summary>
        public int AttachmentID { get; set; }

        public int AttachmentFileSize { get; set; }

        public int MaxFileNameLength { get; set; }

        public bool IsArchived { get; set; }      

        public int DocID { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsRFPCreate { get; set; }
        public string AdjustmentDocType { get; set; }
        public bool IsVisibleBySuppiler { get; set; }
        public bool DisplayOnTop { get; set; }
        public bool ShowSelectAllCheckBox { get; set; }
        public bool IsVisibleBySuppilerVisible { get; set; }
        public bool IsSOWAllCheckBoxDisabled { get; set; }
        public bool IsDocuSignRequired { get; set; }
        public bool IsStatementOfWork { get; set; }
        public bool IsReqNotionForCandSkillProfile { get; set; }
        public bool IsStatementOfWorkVisible { get; set; }

        public bool IsDocumentTypeRequired { get; set; }

        /// <summary>
        /// Nullable, so a document without a type holds null; DocTypeName is set separately and is
        /// not derived from this ID.
        /// </summary>
        public int? DocTypeID { get; set; }

        public string DocTypeName { get; set; }

        /// <summary>
        /// Kept apart from AttachmentFileSize; nothing in this class derives one from the other.
        /// </summary>
        public int ActualFileSize { get; set; }

        public List<CustomizedField> CustomizedFieldsCollection { get; set; }
    }
}
