/*
 * One SOW document row, built on ModelBase, holding requisition and engagement links, an envelope
 * ID, link enable flags with matching opacities, and a list of non-VMS envelope users. Only
 * IsAssignToSomeOneToolTip is set through ModelBase.SetProperty. Every other member is a plain
 * auto-property, so whatever SetProperty does applies to that one member alone.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWDocumentModel : ModelBase
    {
        public SOWDocumentModel()
        {
        }
        public string DocumentName { get; set; }
        public int AttachmentID { get; set; }
        public int ReqID { get; set; }
        public int RequisitionTypeID { get; set; }
        public bool IsTemplate { get; set; }
        public int ReqTypeID { get; set; }
        public int EngagementID { get; set; }
        public string ReqName { get; set; }
        public string EngagementName { get; set; }
        public string UploadDate { get; set; }
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        public Guid? EnvelopID { get; set; }
        public string RelativePath { get; set; }
        public int ObjectID { get; set; }
        public bool IsArchived { get; set; }
        public bool IsDocusignProcessInit { get; set; }
        /// <summary>
        /// The enable flags and opacities are separate members; nothing here links
        /// EnableDownloadLink to DownloadLinkOpacity, so callers must set both together.
        /// </summary>
        public bool EnableDownloadLink { get; set; }
        public bool EnableDocuSignLink { get; set; }
        public double DownloadLinkOpacity { get; set; }
        public double DocuSignLinkOpacity { get; set; }
        public int EngagementChangeRequestID { get; set; }
        public string Origin { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsVisibleOrigin { get; set; }
        public bool ShowPendingSignatureIcon { get; set; }
        /// <summary>
        /// Null until assigned; the empty constructor creates nothing.
        /// </summary>
        public List<DocuSignEnvelopeStatusTrackHost> NonVMSUserList { get; set; }
        public bool DocuSignAssignToSomeoneElse { get; set; }
        private bool _isAssignToSomeOneToolTip;
        /// <summary>
        /// The setter passes the backing field by ref to SetProperty.
        /// </summary>
        public bool IsAssignToSomeOneToolTip { get => _isAssignToSomeOneToolTip; set => SetProperty(ref _isAssignToSomeOneToolTip, value); }
    }

}
