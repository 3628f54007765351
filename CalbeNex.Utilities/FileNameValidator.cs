using System.Text.RegularExpressions;

namespace CalbeNex.Utilities
{
    public static class FileNameValidator
    {
        /// <summary>
        /// A name that can be used as a local file name: each run of characters other than
        /// letters, digits, '_', '.' and space (Common.FILE_NAME_REGEX) becomes one '_'.
        /// </summary>
        public static string GetValidFileName(this string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? fileName : Regex.Replace(fileName, Common.FILE_NAME_REGEX, "_");
        }
    }
}
