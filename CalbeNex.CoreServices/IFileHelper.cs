/*
 * Declares file operations by file name: existence checks, reading and writing text, listing,
 * deleting, sharing, saving raw bytes, and building image info from a path and an optional picked
 * FileResult.
 */
using System.Collections.Generic;
using CalbeNex.Models;
using Xamarin.Essentials;

namespace CalbeNex.CoreServices
{
    public interface IFileHelper
    {
        bool Exists(string filename);
        bool WriteText(string filename, string text, string type);
        string ReadText(string filename);
        IEnumerable<string> GetFiles();
        void Delete(string filename);
        void ShareFile(string filename);
        TELNOTRAImageInfo GetImageInfo(string filePath, int imageType, FileResult fileResult = null);
        bool SaveFiles(string filename, byte[] bytes);
    }
}
