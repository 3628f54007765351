/*
 * Adds nothing to BaseViewModel; the class has only an empty constructor, so all its state and
 * behaviour come from the base.
 */
using System.Net.NetworkInformation;
using Xamarin.Essentials;
using CalbeNex.Utilities;
using CalbeNex.Models;
using Xamarin.Forms;
using CalbeNex.Controls;

namespace CalbeNex.ViewModels
{
	public class AddAttachmentPageViewModel : BaseViewModel
	{
		public AddAttachmentPageViewModel()
		{
		}
	}
}
