namespace CalbeNex.Common
{
    /// <summary>
    /// File Extenstion Constant Class
    /// </summary>
    public class FileExtenstionConstant
    {
        /// <summary>
        /// Extension for Microsoft Word
        /// </summary>
        public const string MSWord = ".docx";

        /// <summary>
        /// Extension for Plain Text
        /// </summary>
        public const string TextPlain = ".txt";

        /// <summary>
        /// Extension for Microsoft Excel
        /// </summary>
        public const string MSExcel = ".xlsx";

        /// <summary>
        /// Extension for Image Tiff
        /// </summary>
        public const string ImageTIFF = ".tif";

        /// <summary>
        /// Extension for Image Jpeg
        /// </summary>
        public const string ImageJPEG = ".jpeg";

        /// <summary>
        /// Extension for Image Jpg
        /// </summary>
        public const string ImageJPG = ".jpg";

        /// <summary>
        /// Extension for Image Png
        /// </summary>
        public const string ImagePNG = ".png";

        /// <summary>
        /// Extension for Pdf
        /// </summary>
        public const string PDF = ".pdf";

        /// <summary>
        /// Extension for Image Gif
        /// </summary>
        public const string ImageGIF = ".gif";
    }
}
