/*
 * View model for the SOW timesheet list page. Its constructor only sets DetailPageHeader to the
 * localized SOW timesheet caption; all other members come from BaseListViewModel.
 */
using Matcha.BackgroundService;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeNex.Views;
using static Xamarin.Forms.DataTemplate;

namespace CalbeNex.ViewModels
{
	/// <summary>
	/// view timesheet page view model
	/// </summary>
	public class SowViewTimesheetListPageViewModel : BaseListViewModel
	{
		public SowViewTimesheetListPageViewModel ()
		{
			DetailPageHeader = CultureUtility.GetResxNameByValue ("LBL_SOW_TIMESHEET");
		}
	}
}
