namespace CalbeNex.Common
{
    /// <summary>
    /// File Constant Class
    /// </summary>
    public class FileConstant
    {
        /// <summary>
        /// Content Type for Microsoft Word
        /// </summary>
        public const string MSWord = "application/msword";

        /// <summary>
        /// Content Type for Plain Text
        /// </summary>
        public const string TextPlain = "text/plain";

        /// <summary>
        /// Content Type for Microsoft Excel
        /// </summary>
        public const string MSExcel = "application/vnd.ms-excel";

        /// <summary>
        /// Content Type for Image Tiff
        /// </summary>
        public const string ImageTIFF = "image/tiff";

        /// <summary>
        /// Content Type for Image Jpg
        /// </summary>
        public const string ImageJPEG = "image/jpeg";

        /// <summary>
        /// Content Type for Image Png
        /// </summary>
        public const string ImagePNG = "image/png";

        /// <summary>
        /// Content Type for Pdf
        /// </summary>
        public const string PDF = "application/pdf";

        /// <summary>
        /// Content Type for Image Gif
        /// </summary>
        public const string ImageGIF = "image/gif";

        /// <summary>
        /// File Size Limit Constant-2.5MB
        /// </summary>
        public const int FILE_SIZE_LIMIT = 2621440;

        /// <summary>
        /// File Size for Personal Documents- 50MB
        /// </summary>
        public const int PERSONAL_DOC_FILE_SIZE_LIMIT = 50000000;

        /// <summary>
        /// Allowed Extension Constant
        /// </summary>
        public const string ALLOWED_EXTENSION = ".doc,.pdf,.tif,.jpg,.docx,.xls,.xlsx,.jpeg";

        /// <summary>
        /// Allowed Extension for personal documents
        /// </summary>
        public const string PERSONAL_DOC_ALLOWED_EXTENSION = ".doc,.pdf,.tif,.jpg,.docx,.jpeg";

        /// <summary>
        /// Allowed Extension for SOW attachments
        /// </summary>
        public const string SOW_ATTACHMENT_EXTENSION = ".doc,.docx,.pdf";
    }
}
