/*
 * Sends each file operation on to the platform's IFileHelper implementation from the
 * DependencyService, so shared view models get platform file access through a plain new
 * FileHelper(). The class holds no state of its own; every member reads Platform and passes its
 * arguments and result through unchanged.
 */
using System.Collections.Generic;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The shared-code file helper the view models create with <c>new FileHelper()</c>. Each call goes
    /// to the platform's <see cref="IFileHelper"/> registered with the DependencyService.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        #region Private Members

        /// <summary>
        /// Looked up again on each access rather than cached, so each call uses whatever
        /// implementation is registered at that moment.
        /// </summary>
        private IFileHelper Platform => DependencyService.Get<IFileHelper>();

        #endregion

        #region IFileHelper

        public bool Exists(string filename) => Platform.Exists(filename);

        public bool WriteText(string filename, string text, string type) => Platform.WriteText(filename, text, type);

        public string ReadText(string filename) => Platform.ReadText(filename);

        public IEnumerable<string> GetFiles() => Platform.GetFiles();

        public void Delete(string filename) => Platform.Delete(filename);

        public void ShareFile(string filename) => Platform.ShareFile(filename);

        /// <summary>
        /// The optional picker result is passed on as given, null included.
        /// </summary>
        public TELNOTRAImageInfo GetImageInfo(string filePath, int imageType, FileResult fileResult = null) => Platform.GetImageInfo(filePath, imageType, fileResult);

        public bool SaveFiles(string filename, byte[] bytes) => Platform.SaveFiles(filename, bytes);

        #endregion
    }
}
