/*
 * Page backed by XAML markup; the constructor's only work is loading that markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Controls;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    public partial class SowRequisitionDetailPage : ContentPage
    {
        public SowRequisitionDetailPage ()
		{
			// Builds the XAML-declared elements, so members named in markup are null before this
			// call.
			InitializeComponent ();
		}
    }
}
