// Stands in for CalbeNex.Droid's device services FileHelper and DroidKeyboardHelper
// (CalbeNex.Droid/DependencyServices): files go to an Attachments folder under the host's
// files folder; there is no soft keyboard to hide.
using System;
using System.Collections.Generic;
using System.IO;
using CalbeNex.Common;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Essentials;

namespace CalbeNex.Droid.DependencyServices
{
    public class FileHelper : IFileHelper
    {
        readonly string _folder;
        readonly Action<string> _show;

        public FileHelper(string folder, Action<string> show)
        {
            _folder = Path.Combine(folder, "Attachments");
            _show = show;
        }

        string GetFilePath(string filename)
        {
            Directory.CreateDirectory(_folder);
            return Path.Combine(_folder, filename);
        }

        public void Delete(string filename) => File.Delete(GetFilePath(filename));
        public bool Exists(string filename) => File.Exists(GetFilePath(filename));
        public IEnumerable<string> GetFiles() => Directory.GetFiles(Path.GetDirectoryName(GetFilePath("x")));

        /// <summary>No image decoder here: the file's bytes come back as they are, not scaled.</summary>
        public TELNOTRAImageInfo GetImageInfo(string filePath, int imageType, FileResult fileResult = null) =>
            new TELNOTRAImageInfo { ByteArray = File.ReadAllBytes(filePath) };

        /// <summary>Returns the full path of the file, not its contents (as on the phone).</summary>
        public string ReadText(string filename) => GetFilePath(filename);

        public bool SaveFiles(string filename, byte[] bytes)
        {
            try
            {
                File.WriteAllBytes(GetFilePath(filename), bytes);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ShareFile(string filename)
        {
        }

        /// <summary>text is Base64 for pdf and images and plain text for .txt; any other type is written, opened and reported false.</summary>
        public bool WriteText(string filename, string text, string type)
        {
            try
            {
                string filePath = GetFilePath(filename);
                var ext = Path.GetExtension(filePath).ToLower();
                if (ext == ".pdf" || ext == ".jpg" || ext == ".jpeg" || ext == ".png")
                {
                    File.WriteAllBytes(filePath, Convert.FromBase64String(text));
                    return true;
                }
                if (ext == ".txt")
                {
                    File.WriteAllText(filePath, text);
                    return true;
                }
                File.WriteAllBytes(filePath, Convert.FromBase64String(text));
                OpenFile(filePath);
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>On a phone another app shows the file; here its path is printed.</summary>
        public void OpenFile(string filePath) => _show("(open file " + GetFilePath(filePath) + ")");
    }

    public class DroidKeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
        }
    }
}
