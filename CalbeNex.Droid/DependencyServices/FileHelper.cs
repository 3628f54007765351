/*
 * Android file helper that keeps attachments in an "Attachments" folder under the app's external
 * files directory and opens them in other apps. Every name-based method resolves its path through
 * GetFilePath, which calls GetDocsPath and creates the folder on first use. WriteText decodes
 * Base64 content by extension and can hand unknown types to OpenFile, which builds a VIEW intent
 * with a MIME type and a content or file URI. Images are decoded, scaled down and re-encoded as
 * JPEG bytes. Exceptions are logged and turned into false or default results instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content;
using CalbeNex.Controls.ImageProcessor;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Path = System.IO.Path;

namespace CalbeNex.Droid.DependencyServices
{
    public class FileHelper:IFileHelper
    {
         public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();
        public IDialogService DialogService => DependencyService.Get<IDialogService>();
        
        public void Delete(string filename)
        {
            File.Delete(GetFilePath(filename));
        }

        public bool Exists(string filename)
        {
            string filePath = GetFilePath(filename);
            return File.Exists(filePath);
        }

        public IEnumerable<string> GetFiles()
        {
            return Directory.GetFiles(GetDocsPath());
        }

        public TELNOTRAImageInfo GetImageInfo(string filePath, int imageType, FileResult fileResult = null)
        {
            TELNOTRAImageInfo imageInfo = new TELNOTRAImageInfo();
            try
            {
                // If decoding fails and returns null, the next line throws; the catch logs it and
                // an imageInfo with no size or bytes is returned.
                Bitmap bitmap = BitmapFactory.DecodeFile(filePath);

                imageInfo.Width = bitmap.Width;
                imageInfo.Height = bitmap.Height;
                var imgResizeFactor = Processor.GetImageResizeFactorNumber(imageType, imageInfo.Width, imageInfo.Height);

                // Integer division scales both sides by the same factor, for example 4000x3000
                // with a factor of 2 gives 2000x1500.
                Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, (int)imageInfo.Width / imgResizeFactor, (int)imageInfo.Height / imgResizeFactor, true);

                using (MemoryStream stream = new MemoryStream())
                {
                    resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    imageInfo.ByteArray = stream.ToArray();
                }

                // Both native bitmaps are recycled and disposed, and a collection is forced, so
                // their large pixel buffers are released before the next image loads.
                bitmap.Recycle();
                resizedBitmap.Recycle();
                bitmap.Dispose();
                resizedBitmap.Dispose();

                System.GC.Collect();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return imageInfo;
        }

        public string ReadText(string filename)
        {
            return GetFilePath(filename);
        }

        public bool SaveFiles(string filename, byte[] bytes)
        {
            try
            {
                string filePath = GetFilePath(filename);
                File.WriteAllBytes(filePath, bytes);
                return true;
            }
            catch (Exception ex)
            {
                // A write failure shows a localized toast asking the user to enable external
                // storage, then logs the exception and reports false.
                Toast.MakeText(global::Android.App.Application.Context, CultureUtility.GetResxNameByValue("cm_please_enable_external_storage_and_then_try_again"), ToastLength.Short).Show();
                LoggerService.LogException(ex);
                return false;
            }
        }

        public void ShareFile(string filename)
        {
        }

        public bool WriteText(string filename, string text, string type)
        {
            try
            {
                string filePath = GetFilePath(filename);
                var ext = Path.GetExtension(filePath);
                // PDF and image extensions are treated as Base64 and written as raw bytes.
                if (ext.ToLower() == ".pdf" || ext.ToLower() == ".jpg" || ext.ToLower() == ".jpeg" || ext.ToLower() == ".png")
                {
                    File.WriteAllBytes(filePath, Convert.FromBase64String(text));
                    return true;
                }
                else if (ext.ToLower() == ".txt")
                {
                    string result = Convert.ToString(text);
                    File.WriteAllText(filePath, result);
                    return true;
                }
                else
                {
                    // Unknown extensions are also decoded from Base64, then opened at once; the
                    // method returns false here even though the write succeeded, so false does not
                    // always mean failure.
                    File.WriteAllBytes(filePath, Convert.FromBase64String(text));
                    OpenFile(filePath);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Path.Combine returns the second argument unchanged when it is already rooted, so passing
        /// a full path, as WriteText does with OpenFile, still resolves to that same file.
        /// </summary>
        string GetFilePath(string filename)
        {
            return Path.Combine(GetDocsPath(), filename);
        }

        string GetDocsPath()
        {
            Context ctx = Android.App.Application.Context;
            // GetExternalFilesDir(null) is the app's own external folder, so no storage permission
            // is needed to write there.
            var path = ctx.GetExternalFilesDir(null).AbsolutePath;
            var file = new Java.IO.File($"{path}/Attachments/");
            if (!file.Exists())
            { 
                file.Mkdirs(); 
            }
            return new Java.IO.File($"{path}/Attachments/").ToString();
        }

        public void OpenFile(string filePath)
        {
            var attPath = GetFilePath(filePath);
            string sdCardPath = global::Android.OS.Environment.ExternalStorageState;

            string type = "";
            var ext = Path.GetExtension(attPath);
            switch (ext.ToLower())
            {
                case ".doc":
                case ".docx":
                    type = "application/msword";
                    break;
                case ".pdf":
                    type = "application/pdf";
                    break;
                case ".xls":
                case ".xlsx":
                    type = "application/vnd.ms-excel";
                    break;
                case ".jpg":
                case ".jpeg":
                case ".png":
                    type = "image/jpeg";
                    break;
                default:
                    type = "*/*";
                    break;
            }

            Java.IO.File file = new Java.IO.File(attPath);

            file.SetReadable(true);

            Android.Net.Uri path;
            Intent intent = new Intent(Intent.ActionView);

            if ((int)global::Android.OS.Build.VERSION.SdkInt < 21)
            {
                path = global::Android.Net.Uri.FromFile(file);
            }
            else
            {
                // The authority is the package name plus ".fileprovider", which must match a
                // provider declared with that authority in the manifest.
                path = FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", file);

                // SetFlags replaces earlier flags while AddFlags adds to them, so after these
                // lines the intent carries read and write grants plus NewTask and NewDocument.
                // NewTask is needed because the activity is started from the application context
                // rather than an Activity.
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetFlags(ActivityFlags.GrantWriteUriPermission);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask | ActivityFlags.NewDocument);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);

                intent.PutExtra(global::Android.Content.Intent.ExtraStream, path);

            }
            intent.SetDataAndType(path, type);

            try
            {
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException ex)
            {
                // Only the "no handler" case shows the user a dialog; any other
                // ActivityNotFoundException is just logged.
                if (ex.Message.Contains("No Activity found to handle Intent"))
                {
                    DialogService.InfoDailog("We could not find a suitable application to display this attachment. Please install one and try again.", "Alert");
                }
                else
                {
                    LoggerService.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
