using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// The "more" popup of a document to sign: view its detail or assign it to someone else. The
    /// buttons bind to ViewDetailCommand, AssigneToSomeOneCommand and CloseButtonCommand of the
    /// BindingContext.
    /// </summary>
    public class SomeOneAssignPoupContentView : ContentView
    {
        public SomeOneAssignPoupContentView()
        {
            var viewDetailButton = new Button { Text = CultureUtility.GetResxNameByValue("View"), AutomationId = "SomeOneAssignPopupViewDetailButton" };
            viewDetailButton.SetBinding(Button.CommandProperty, "ViewDetailCommand");

            var assignButton = new Button { Text = CultureUtility.GetResxNameByValue("LBL_ASSIGN_TO_SOMEONE_ELSE"), AutomationId = "SomeOneAssignPopupAssignButton" };
            assignButton.SetBinding(Button.CommandProperty, "AssigneToSomeOneCommand");

            var closeButton = new Button { Text = "X", HorizontalOptions = LayoutOptions.End, AutomationId = "SomeOneAssignPopupCloseButton" };
            closeButton.SetBinding(Button.CommandProperty, "CloseButtonCommand");

            Content = new Frame
            {
                Content = new StackLayout
                {
                    Children = { closeButton, viewDetailButton, assignButton }
                }
            };
        }
    }
}
