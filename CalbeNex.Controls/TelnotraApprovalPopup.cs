using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Result panel shown after an approve or decline request: the title, then one line per
    /// MessageApprove with a green check (IsSuccess) or a red cross, then the footer. Close (and the
    /// header close icon) runs CloseActionPopupCommand. When declines are still pending
    /// (isVisibleMailOption, which callers pass as hasDeclines) a Decline button beside it runs
    /// OpenDeclinePopupCommand to go on to the decline step.
    /// </summary>
    public class TelnotraApprovalPopup : ContentView
    {
        #region Properties

        public static BindableProperty HeaderCaptionProperty = BindableProperty.Create(nameof(HeaderCaption), typeof(string), typeof(TelnotraApprovalPopup), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as TelnotraApprovalPopup;
            if (control != null)
                control.headerCaptionLabel.Text = control.HeaderCaption;
        });

        public string HeaderCaption
        {
            get { return (string)GetValue(HeaderCaptionProperty); }
            set { SetValue(HeaderCaptionProperty, value); }
        }

        public ICommand CloseActionPopupCommand { get; set; }

        public ICommand OpenDeclinePopupCommand { get; set; }

        List<MessageApprove> errorMessages;
        /// <summary>
        /// The back end's messages when nothing succeeded; each is shown as a failed line.
        /// </summary>
        public List<MessageApprove> ErrorMessages
        {
            get => errorMessages;
            set { errorMessages = value; ShowMessages(); }
        }

        List<MessageApprove> successMessages;
        /// <summary>
        /// One line per item sent, each marked by its own IsSuccess.
        /// </summary>
        public List<MessageApprove> SuccessMessages
        {
            get => successMessages;
            set { successMessages = value; ShowMessages(); }
        }

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        Label headerCaptionLabel;
        StackLayout messagesLayout;

        /// <summary>
        /// isVisibleManagerSelect is taken for the callers that pass it; no caller gives the panel
        /// managers to pick from, so nothing is built for it.
        /// </summary>
        public TelnotraApprovalPopup(bool isVisibleMailOption, bool isVisibleManagerSelect = true)
        {
            try
            {
                LoadControls(isVisibleMailOption);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Custom view

        void LoadControls(bool isVisibleDeclineButton)
        {
            var popupFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["modalPanelDefault"],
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
            headerCaptionLabel = new Label { Style = (Style)Application.Current.Resources["modalPanelTitle"], AutomationId = "ApprovalPopupHeaderLabel" };
            headerGrid.Children.Add(headerCaptionLabel);
            var closeButton = new ImageButton { Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"], AutomationId = "ApprovalPopupHeaderCloseButton" };
            closeButton.Clicked += (sa, ea) => ExecuteCommand(CloseActionPopupCommand);
            Grid.SetColumn(closeButton, 1);
            headerGrid.Children.Add(closeButton);
            popupStackLayout.Children.Add(headerGrid);
            popupStackLayout.Children.Add(new ModelHeaderDivider());

            // The lines scroll inside a fixed height so the footer stays in view.
            messagesLayout = new StackLayout { Padding = new Thickness(16, 10, 16, 16), Spacing = 10 };
            popupStackLayout.Children.Add(new ScrollView { HeightRequest = 300, Content = messagesLayout });
            popupStackLayout.Children.Add(new BoxView { Style = (Style)Application.Current.Resources["horizontalRule"] });

            var footerGrid = new Grid { Padding = new Thickness(16, 10, 16, 16), ColumnSpacing = 16 };
            var footerButtonClose = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Close"),
                AutomationId = "ApprovalPopupFooterCloseButton",
                Style = (Style)Application.Current.Resources[isVisibleDeclineButton ? "loginButton" : "loginButtonPrimary"]
            };
            footerButtonClose.Clicked += (sa, ea) => ExecuteCommand(CloseActionPopupCommand);
            footerGrid.Children.Add(footerButtonClose, 0, 0);
            if (isVisibleDeclineButton)
            {
                var footerButtonDecline = new Button
                {
                    Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                    AutomationId = "ApprovalPopupFooterDeclineButton",
                    Style = (Style)Application.Current.Resources["loginButtonPrimary"]
                };
                footerButtonDecline.Clicked += (sa, ea) => ExecuteCommand(OpenDeclinePopupCommand);
                footerGrid.Children.Add(footerButtonDecline, 1, 0);
            }
            popupStackLayout.Children.Add(footerGrid);

            popupFrame.Content = popupStackLayout;
            Content = popupFrame;
        }

        /// <summary>
        /// Rebuilds the lines from ErrorMessages, then SuccessMessages; either may be unset.
        /// </summary>
        void ShowMessages()
        {
            messagesLayout.Children.Clear();
            foreach (var messages in new[] { ErrorMessages, SuccessMessages })
            {
                if (messages == null)
                {
                    continue;
                }
                foreach (var message in messages)
                {
                    var lineGrid = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = 22 },
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                        ColumnSpacing = 10
                    };
                    lineGrid.Children.Add(message.IsSuccess ? (View)new IconCheckedCircleGreen() : new Image { Source = "icon_circle_cancel_red_big_2x.png", WidthRequest = 22, HeightRequest = 22 });
                    lineGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["modalPanelText"], Text = message.Title, AutomationId = "ApprovalPopupMessageLabel" }, 1, 0);
                    messagesLayout.Children.Add(lineGrid);
                }
            }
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
