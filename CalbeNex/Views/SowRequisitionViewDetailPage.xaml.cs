/*
 * Code-behind for a Xamarin.Forms page; its constructor only loads the XAML-defined layout.
 */
using CalbeNex.Controls;
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
 public partial class SowRequisitionViewDetailPage : ContentPage
 {
    public SowRequisitionViewDetailPage()
  {
   // Builds the paired XAML's controls; named elements stay null until this runs.
   InitializeComponent();
  }
 }
}
