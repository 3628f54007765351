/*
 * Xamarin.Forms page that only builds its XAML-defined layout when constructed.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
	public partial class ViewOpenRequisitionCandidateDetailNMICertificatesPage : ContentPage
	{
		public ViewOpenRequisitionCandidateDetailNMICertificatesPage ()
			=> InitializeComponent ();
	}
}
