/*
 * Holds display state for a page that shows a file. The constructor takes a path and an optional
 * title, shows the text header only when the title is non-empty, translates the title into
 * DetailPageHeader and stores the path in URL. Any exception during this setup is logged rather
 * than thrown.
 */
using System;
using System.Net.NetworkInformation;
using CalbeNex.Models;
using Xamarin.Essentials;
using CalbeNex.Utilities;
using CalbeNex.Common;
using CalbeNex.Controls;
using Xamarin.Forms;
using CalbeNex.CoreServices;
using Xamarin.CommunityToolkit.ObjectModel;
using Matcha.BackgroundService;

namespace CalbeNex.ViewModels
{
	public class AttachmentPageViewModel : BaseViewModel
	{
		#region [..Properties..]
		private bool _isImageHeaderVisible;
		private bool _isTextHeaderVisible;
		private string _url;
		public bool IsImageHeaderVisible
		{
			get => _isImageHeaderVisible;
			set { SetProperty(ref _isImageHeaderVisible, value); }
		}
		public bool IsTextHeaderVisible
		{
			get => _isTextHeaderVisible;
			// Each assignment also sets IsImageHeaderVisible to the opposite value, so exactly one
			// of the two headers is visible once this setter has run.
			set { SetProperty(ref _isTextHeaderVisible, value);
				IsImageHeaderVisible = !value;
			}
		}
		public string URL
		{
			get => _url;
			set
			{
				// A null assignment is ignored and the previous value is kept, so a null filePath
				// in the constructor leaves URL null.
				if (value != null)
				{
					SetProperty(ref _url, value);
				}
			}
		}
		#endregion
		#region [..Constructor..]
		public AttachmentPageViewModel(string filePath, string title = "")
		{
			try
			{
				IsTextHeaderVisible = (string.IsNullOrEmpty(title)) ? false : true;
				DetailPageHeader =CultureUtility.GetResxNameByValue(title);
				URL = filePath;
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex, true);
			}
		}
		#endregion



	}
}
