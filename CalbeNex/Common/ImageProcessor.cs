using System;
using System.Linq;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex
{
    /// <summary>
    /// Asks how a photo is to be uploaded before it is read.
    /// </summary>
    public static class ImageProcessor
    {
        /// <summary>
        /// Offers the sizes of <see cref="ImageResizedTypes"/> and calls <paramref name="callback"/>
        /// with the chosen one's value; with 0 when the choice is cancelled (the original is kept).
        /// </summary>
        public static async void ConfirmImageResizeOptions(Action<int> callback)
        {
            var options = Enum.GetValues(typeof(ImageResizedTypes)).Cast<ImageResizedTypes>().ToArray();
            var texts = options.Select(option => CultureUtility.GetResxNameByValue(option.ToString())).ToArray();
            var choice = await Application.Current.MainPage.DisplayActionSheet(null, CultureUtility.GetResxNameByValue("Cancel"), null, texts);
            var index = Array.IndexOf(texts, choice);
            callback?.Invoke(index >= 0 ? (int)options[index] : 0);
        }
    }
}
