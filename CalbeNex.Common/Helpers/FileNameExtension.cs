using CalbeNex.Common;

// In the namespace its callers name; it stands in this part because it maps FileConstant to FileExtenstionConstant.
namespace CalbeNex.Utilities
{
    public static class FileNameExtension
    {
        /// <summary>The file extension (with its dot) for a lower-case MIME type; empty for an unknown one.</summary>
        public static string GetFileNameExtension(this string mimeType)
        {
            switch (mimeType)
            {
                case FileConstant.MSWord: return FileExtenstionConstant.MSWord;
                case FileConstant.TextPlain: return FileExtenstionConstant.TextPlain;
                case FileConstant.MSExcel: return FileExtenstionConstant.MSExcel;
                case FileConstant.ImageTIFF: return FileExtenstionConstant.ImageTIFF;
                case FileConstant.ImageJPEG: return FileExtenstionConstant.ImageJPEG;
                case FileConstant.ImagePNG: return FileExtenstionConstant.ImagePNG;
                case FileConstant.PDF: return FileExtenstionConstant.PDF;
                case FileConstant.ImageGIF: return FileExtenstionConstant.ImageGIF;
                default: return string.Empty;
            }
        }
    }
}
