/*
 * Xamarin.Forms view code-behind; its controls are defined in XAML.
 */
namespace CalbeNex.Views;

using Xamarin.Forms;

/// <inheritdoc cref="ContentView"/>
public partial class InterviewReqSummaryPage: ContentView
{
    /// <inheritdoc/>
    public InterviewReqSummaryPage()
    {
        // Builds the XAML-defined controls; run before touching them.
        this.InitializeComponent();
    }
}
