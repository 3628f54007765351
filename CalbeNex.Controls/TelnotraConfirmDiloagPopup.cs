using System;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// In-page confirmation panel that a view model puts into its popup content view: a title row
    /// with a close button, the message and/or a caller's view, then the footer buttons. OK shows
    /// when it has a text, both when isCancelButtonVisbile is true (an empty text is OK or Cancel). Each
    /// button runs its command, read at tap time; hiding the panel is the commands' work.
    /// </summary>
    public class TelnotraConfirmDiloagPopup : ContentView
    {
        #region Properties

        public ICommand OkButtonCommand { get; set; }

        public ICommand CancelButtonCommand { get; set; }

        public ICommand CloseButtonCommand { get; set; }

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        /// <summary>
        /// isUserLoggedIn picks the panel look of the signed-in screens or of the sign-in screens;
        /// isColorChange gives the OK button the blue background. contentView, when given, is shown
        /// under the message.
        /// </summary>
        public TelnotraConfirmDiloagPopup(string title, string message, string okButtonText, string cancelButtonText, bool isCancelButtonVisbile, bool isUserLoggedIn, bool isColorChange = false, View contentView = null)
        {
            try
            {
                LoadControls(title, message, okButtonText, cancelButtonText, isCancelButtonVisbile, isUserLoggedIn, isColorChange, contentView);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Custom view

        void LoadControls(string title, string message, string okButtonText, string cancelButtonText, bool isCancelButtonVisbile, bool isUserLoggedIn, bool isColorChange, View contentView)
        {
            var popupFrame = new Frame
            {
                Style = (Style)Application.Current.Resources[isUserLoggedIn ? "modalPanelDefault" : "modalPanelDefaultCustome"],
                VerticalOptions = LayoutOptions.Center
            };
            var popupStackLayout = new StackLayout();

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 48 }
                },
                ColumnSpacing = 0
            };
            headerGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["modalPanelTitle"], Text = title, AutomationId = "ConfirmPopupTitleLabel" });
            var closeButton = new ImageButton { Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"], AutomationId = "ConfirmPopupCloseButton" };
            closeButton.Clicked += (sa, ea) => ExecuteCommand(CloseButtonCommand);
            Grid.SetColumn(closeButton, 1);
            headerGrid.Children.Add(closeButton);
            popupStackLayout.Children.Add(headerGrid);
            popupStackLayout.Children.Add(new ModelHeaderDivider());

            if (!string.IsNullOrEmpty(message))
            {
                popupStackLayout.Children.Add(new Label { Style = (Style)Application.Current.Resources["modalPanelText"], Text = message, AutomationId = "ConfirmPopupMessageLabel" });
            }
            if (contentView != null)
            {
                popupStackLayout.Children.Add(contentView);
            }

            var footerGrid = new Grid { ColumnSpacing = 16 };
            if (isCancelButtonVisbile)
            {
                var cancelButton = new Button { Text = string.IsNullOrEmpty(cancelButtonText) ? CultureUtility.GetResxNameByValue("Btn_CANCEL") : cancelButtonText, AutomationId = "ConfirmPopupCancelButton" };
                cancelButton.Clicked += (sa, ea) => ExecuteCommand(CancelButtonCommand);
                footerGrid.Children.Add(cancelButton, footerGrid.Children.Count, 0);
            }
            if (isCancelButtonVisbile || !string.IsNullOrEmpty(okButtonText))
            {
                var okButton = new Button { Text = string.IsNullOrEmpty(okButtonText) ? CultureUtility.GetResxNameByValue("Btn_OK") : okButtonText, AutomationId = "ConfirmPopupOkButton" };
                if (isColorChange)
                {
                    okButton.BackgroundColor = Color.FromHex("#3267B0");
                    okButton.TextColor = Color.White;
                }
                okButton.Clicked += (sa, ea) => ExecuteCommand(OkButtonCommand);
                footerGrid.Children.Add(okButton, footerGrid.Children.Count, 0);
            }
            if (footerGrid.Children.Count > 0)
            {
                popupStackLayout.Children.Add(footerGrid);
            }

            popupFrame.Content = popupStackLayout;
            Content = popupFrame;
        }

        void ExecuteCommand(ICommand command)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        #endregion
    }
}
