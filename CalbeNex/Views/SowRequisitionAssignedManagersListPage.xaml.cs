/*
 * A Xamarin.Forms content view whose only behavior is loading its XAML-defined layout on
 * construction.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
    public partial class SowRequisitionAssignedManagersListPage : ContentView
    {
        public SowRequisitionAssignedManagersListPage()
        {
            // Builds the controls from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
