using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Reason panel for cancelling or declining an interview or submission, laid out like
    /// TelnotraDeclinePopup with the texts of a ReasonPopupUI: the title with a close icon, one
    /// form per DeclineReason of ReasonsUpdateList (reason picker when IsVisibalReason, then the
    /// comment), and Cancel / Submit. The picker shows the row's ReasonText and its tap runs
    /// ReasonTappedCommand with the row; the comment is bound two-way to Note. Cancel and the close
    /// icon run CloseActionPopupCommand, Submit runs SubmitProccessCommand; the host reads the
    /// reason and note from ReasonsUpdateList and checks them itself.
    /// </summary>
    public class TELNOTRAInterviewReasonPopup : ContentView
    {
        #region Properties

        public ICommand ReasonTappedCommand { get; set; }

        public ICommand SubmitProccessCommand { get; set; }

        public ICommand CloseActionPopupCommand { get; set; }

        ObservableCollection<DeclineReason> reasonsUpdateList;
        /// <summary>
        /// Each assignment builds the forms again for the new list.
        /// </summary>
        public ObservableCollection<DeclineReason> ReasonsUpdateList
        {
            get => reasonsUpdateList;
            set { reasonsUpdateList = value; ShowReasons(); }
        }

        public ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        #endregion

        readonly ReasonPopupUI reasonPopupUI;
        StackLayout reasonsLayout;

        public TELNOTRAInterviewReasonPopup(ReasonPopupUI reasonPopupUI)
        {
            try
            {
                this.reasonPopupUI = reasonPopupUI;
                LoadControls();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Custom view

        void LoadControls()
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
            headerGrid.Children.Add(new Label { Style = (Style)Application.Current.Resources["modalPanelTitle"], Text = reasonPopupUI.PopupTitle, AutomationId = "ReasonPopupHeaderLabel" });
            var closeButton = new ImageButton { Style = (Style)Application.Current.Resources["modalPanelHeaderNav_Close"], AutomationId = "ReasonPopupHeaderCloseButton" };
            closeButton.Clicked += (sa, ea) => ExecuteCommand(CloseActionPopupCommand, null);
            Grid.SetColumn(closeButton, 1);
            headerGrid.Children.Add(closeButton);
            popupStackLayout.Children.Add(headerGrid);
            popupStackLayout.Children.Add(new ModelHeaderDivider());

            reasonsLayout = new StackLayout { Padding = new Thickness(16, 0, 16, 16) };
            popupStackLayout.Children.Add(new ScrollView { Content = reasonsLayout });
            popupStackLayout.Children.Add(new BoxView { Style = (Style)Application.Current.Resources["horizontalRule"] });

            var footerGrid = new Grid
            {
                Padding = new Thickness(16, 10, 16, 16),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 16
            };
            var cancelButton = new Button { Text = reasonPopupUI.CancelButtonText, AutomationId = "ReasonPopupFooterCancelButton", Style = (Style)Application.Current.Resources["loginButton"] };
            cancelButton.Clicked += (sa, ea) => ExecuteCommand(CloseActionPopupCommand, null);
            footerGrid.Children.Add(cancelButton, 0, 0);
            var submitButton = new Button { Text = reasonPopupUI.SubmitButtonText, AutomationId = "ReasonPopupFooterSubmitButton", Style = (Style)Application.Current.Resources["loginButtonPrimary"] };
            submitButton.Clicked += (sa, ea) => ExecuteCommand(SubmitProccessCommand, null);
            footerGrid.Children.Add(submitButton, 1, 0);
            popupStackLayout.Children.Add(footerGrid);

            popupFrame.Content = popupStackLayout;
            Content = popupFrame;
        }

        void ShowReasons()
        {
            reasonsLayout.Children.Clear();
            if (ReasonsUpdateList == null)
            {
                return;
            }
            foreach (var declineReason in ReasonsUpdateList)
            {
                if (reasonPopupUI.IsVisibalReason)
                {
                    // ReasonTappedCommand is read at tap time: callers set it after ReasonsUpdateList.
                    var reasonEntry = new TelnotraDropDownEntry
                    {
                        Caption = reasonPopupUI.TelnotraDropDownCaption,
                        AutomationId = "ReasonPopupReasonDropdownEntry",
                        BindingContext = declineReason,
                        TappedCommand = new Command(() => ExecuteCommand(ReasonTappedCommand, declineReason)),
                        IsRequired = true
                    };
                    reasonEntry.SetBinding(TelnotraDropDownEntry.TextProperty, nameof(DeclineReason.ReasonText), BindingMode.TwoWay);
                    reasonsLayout.Children.Add(reasonEntry);
                }
                var commentEditor = new TelnotraMultiLineEditor
                {
                    Caption = reasonPopupUI.CommentLabel,
                    AutomationId = "ReasonPopupCommentEditor",
                    BindingContext = declineReason,
                    IsRequired = true
                };
                commentEditor.SetBinding(TelnotraMultiLineEditor.TextProperty, nameof(DeclineReason.Note), BindingMode.TwoWay);
                reasonsLayout.Children.Add(commentEditor);
            }
        }

        /// <summary>
        /// CanExecute is asked with null, as in TelnotraDeclinePopup, while Execute gets the
        /// parameter.
        /// </summary>
        void ExecuteCommand(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(parameter);
            }
        }

        #endregion
    }
}
