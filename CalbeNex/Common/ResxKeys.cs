namespace CalbeNex.Resx
{
    /// <summary>
    /// Names of keys of AppResources.resx used by the personal document, DocuSign and rebate pages, read with
    /// CultureUtility.GetResxNameByValue.
    /// </summary>
    public static class ResxKeys
    {
        public const string ADD_ATTACHMENT = nameof(ADD_ATTACHMENT);
        public const string Approve_Rebates = nameof(Approve_Rebates);
        public const string BTN_CANCEL = nameof(BTN_CANCEL);
        public const string Btn_Approve = nameof(Btn_Approve);
        public const string Btn_Decline = nameof(Btn_Decline);
        public const string CHOOSE_FROM_ICLOUD = nameof(CHOOSE_FROM_ICLOUD);
        public const string Decline_Reason = nameof(Decline_Reason);
        public const string DOCUSIGN_TEMP_INVAL_ROLENAME = nameof(DOCUSIGN_TEMP_INVAL_ROLENAME);
        public const string DOCUSIGN_URL_NOT_CREATED = nameof(DOCUSIGN_URL_NOT_CREATED);
        public const string CHOOSE_FROM_LIBRARY = nameof(CHOOSE_FROM_LIBRARY);
        public const string FILES_ATTACH = nameof(FILES_ATTACH);
        public const string FILE_SIZE_LIMIT = nameof(FILE_SIZE_LIMIT);
        public const string LBL_DOCSUSIGN_SUBJECT = nameof(LBL_DOCSUSIGN_SUBJECT);
        public const string LBL_Document = nameof(LBL_Document);
        public const string PERSONAL_DOC_FILESIZE_LIMIT = nameof(PERSONAL_DOC_FILESIZE_LIMIT);
        public const string PERSONAL_DOC_FILES_EXTENSION_RESTRICTION = nameof(PERSONAL_DOC_FILES_EXTENSION_RESTRICTION);
        public const string REQUIRED_DESCRIPTION = nameof(REQUIRED_DESCRIPTION);
        public const string SELECT = nameof(SELECT);
        public const string Select_Reason = nameof(Select_Reason);
        public const string TYPE = nameof(TYPE);
        public const string VAL_DOCUMENTTYPE_REQUIRED = nameof(VAL_DOCUMENTTYPE_REQUIRED);
        public const string VIEW_ATTACHMENT = nameof(VIEW_ATTACHMENT);
    }
}
