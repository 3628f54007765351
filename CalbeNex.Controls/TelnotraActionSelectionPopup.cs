using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Decision list shown over an approval list, built like ProvisioningYesNoReturnSelectDecision:
    /// a title row, then Approve, Decline and No Selection rows split by grey lines. A tap runs
    /// ApplyActionCommand with ApprovalActionType.Approve, .Decline or .None (the choice taken
    /// back); hiding the panel is the command's work. The title reads "All" while IsAllSelected is
    /// true (the choice goes to every row) and "Select Decision" otherwise.
    /// </summary>
    public class TelnotraActionSelectionPopup : Frame
    {
        #region BindableProperties

        public static readonly BindableProperty IsAllSelectedProperty = BindableProperty.Create(nameof(IsAllSelected), typeof(bool), typeof(TelnotraActionSelectionPopup), false, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as TelnotraActionSelectionPopup;
            if (control != null)
            {
                control.ShowTitle();
            }
        });

        /// <summary>
        /// False hides the Decline row and the line above it.
        /// </summary>
        public static readonly BindableProperty ShowDeclineOptionProperty = BindableProperty.Create(nameof(ShowDeclineOption), typeof(bool), typeof(TelnotraActionSelectionPopup), true, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as TelnotraActionSelectionPopup;
            if (control != null)
            {
                control.declineLine.IsVisible = (bool)newValue;
                control.declineRow.IsVisible = (bool)newValue;
            }
        });

        #endregion

        #region Properties

        public bool IsAllSelected
        {
            get { return (bool)GetValue(IsAllSelectedProperty); }
            set { SetValue(IsAllSelectedProperty, value); }
        }

        public bool ShowDeclineOption
        {
            get { return (bool)GetValue(ShowDeclineOptionProperty); }
            set { SetValue(ShowDeclineOptionProperty, value); }
        }

        /// <summary>
        /// Run with the chosen ApprovalActionType; CanExecute is asked with the same value, as a
        /// Command&lt;ApprovalActionType&gt; refuses null.
        /// </summary>
        public ICommand ApplyActionCommand { get; set; }

        #endregion

        Label titleLabel;
        BoxView declineLine;
        ContentView declineRow;

        public TelnotraActionSelectionPopup() : this(false, true)
        {
        }

        public TelnotraActionSelectionPopup(bool isVisibleAllOption) : this(isVisibleAllOption, true)
        {
        }

        /// <summary>
        /// isVisibleDeclineOption gives ShowDeclineOption its first value. isVisibleAllOption is
        /// taken for the callers that pass it; every caller passes false, so no All row is built.
        /// </summary>
        public TelnotraActionSelectionPopup(bool isVisibleAllOption, bool isVisibleDeclineOption)
        {
            LoadControl();
            ShowDeclineOption = isVisibleDeclineOption;
        }

        /// <summary>
        /// The staff-aug requisition list (chartViewClick, isFromSA) and the RFP list (useTemplate,
        /// useRFPs) name the same two flags after their screens: the first pair member stands for
        /// isVisibleAllOption, the second for isVisibleDeclineOption.
        /// </summary>
        public TelnotraActionSelectionPopup(bool chartViewClick = false, bool isFromSA = true, bool useTemplate = false, bool useRFPs = true) : this(chartViewClick || useTemplate, isFromSA && useRFPs)
        {
        }

        #region Custom view

        void LoadControl()
        {
            Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpFrame"];
            // Tablets get wider side insets than phones, as in ProvisioningYesNoReturnSelectDecision.
            Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(16, 0, 15.5, 0) : new Thickness(24, 0, 23.5, 0);
            HasShadow = false;
            var gridMain = new Grid { Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpGrid"] };
            // Rows: 0 title, then a 1-high line before each of Approve, Decline and No Selection.
            for (int row = 0; row < 4; row++)
            {
                if (row > 0)
                {
                    gridMain.RowDefinitions.Add(new RowDefinition { Height = 1 });
                }
                gridMain.RowDefinitions.Add(new RowDefinition { Height = 48 });
            }

            titleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpApproveLabelNew"],
                Margin = new Thickness(16, 0, 0, 0),
                AutomationId = "ActionSelectionTitleLabel"
            };
            gridMain.Children.Add(new ContentView { Content = titleLabel }, 0, 0);
            ShowTitle();

            AddRow(gridMain, 1, "Btn_Approve", "Approve_Option_Button", ApprovalActionType.Approve);
            declineLine = AddRow(gridMain, 3, "Btn_Decline", "Decline_Option_Button", ApprovalActionType.Decline);
            declineRow = (ContentView)gridMain.Children[gridMain.Children.Count - 1];
            AddRow(gridMain, 5, "No_Selection", "NoSelection_Option_Button", ApprovalActionType.None);

            Content = gridMain;
        }

        /// <summary>
        /// Adds the grey line at lineRow and the tappable option in the row below it; returns the
        /// line.
        /// </summary>
        BoxView AddRow(Grid gridMain, int lineRow, string captionKey, string automationId, ApprovalActionType actionType)
        {
            var line = new BoxView { Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpGrayLine"] };
            gridMain.Children.Add(line, 0, lineRow);

            var optionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpApproveLabelNew"],
                Text = CultureUtility.GetResxNameByValue(captionKey),
                AutomationId = automationId,
                Margin = new Thickness(16, 0, 0, 0),
                FontFamily = "FontBold"
            };
            var option = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = optionLabel
            };
            var tap = new TapGestureRecognizer();
            // The command is read at tap time, so one set after construction still works.
            tap.Tapped += (sa, ea) =>
            {
                if (ApplyActionCommand != null && ApplyActionCommand.CanExecute(actionType))
                {
                    ApplyActionCommand.Execute(actionType);
                }
            };
            // The same recognizer goes on the label and its row, so a tap anywhere in the row
            // counts.
            optionLabel.GestureRecognizers.Add(tap);
            option.GestureRecognizers.Add(tap);
            gridMain.Children.Add(option, 0, lineRow + 1);
            return line;
        }

        void ShowTitle()
        {
            titleLabel.Text = CultureUtility.GetResxNameByValue(IsAllSelected ? "All" : "Select_Decision");
        }

        #endregion
    }
}
