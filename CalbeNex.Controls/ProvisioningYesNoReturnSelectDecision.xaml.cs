/*
 * Shows a framed popup with a Yes option, a No option and, for issuer users only, a third "will
 * not return" option, with thin separator rows between them. Each option row runs its bound
 * command when tapped. LoadControl builds the entire layout from scratch and sets it as the
 * frame's content. It runs once at construction and again each time UserTypeValue changes, so the
 * row count always follows the current user type.
 */
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Popup panel of stacked options, each running a bindable command. Its rows are built in the
    /// constructor and rebuilt whenever UserTypeValue changes.
    /// </summary>
    public class ProvisioningYesNoReturnSelectDecision : Frame
    {
        public ProvisioningYesNoReturnSelectDecision()
        {
            // Builds the whole visual tree. Setting UserTypeValue afterwards rebuilds it, adding or
            // removing the third option.
            LoadControl();
        }
        #region BindableProperties

        /// <summary>
        /// The command properties are only read when a tap happens. Binding or replacing a command
        /// after the layout is built takes effect without a rebuild.
        /// </summary>
        public static readonly BindableProperty YesCommandProperty =
        BindableProperty.Create("YesCommand", typeof(ICommand), typeof(ProvisioningYesNoReturnSelectDecision), null, BindingMode.TwoWay);

        public static readonly BindableProperty NoCommandProperty =
        BindableProperty.Create("NoCommand", typeof(ICommand), typeof(ProvisioningYesNoReturnSelectDecision), null, BindingMode.TwoWay);

        public static readonly BindableProperty WillNotReturnedCommandProperty =
        BindableProperty.Create("WillNotReturnedCommand", typeof(ICommand), typeof(ProvisioningYesNoReturnSelectDecision), null, BindingMode.TwoWay);

        /// <summary>
        /// The change callback rebuilds the layout through LoadControl. The `as` cast with `?.`
        /// makes the callback do nothing when the bindable object is of another type.
        /// </summary>
        public static readonly BindableProperty UserTypeValueProperty =
       BindableProperty.Create(nameof(UserTypeValue), typeof(UserType), typeof(SelectProvisioningActionButton), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
       {
           (bindable as ProvisioningYesNoReturnSelectDecision)?.LoadControl();
       });
        #endregion
        #region Properties

        public ICommand YesCommand
        {
            get { return (ICommand)GetValue(YesCommandProperty); }
            set { SetValue(YesCommandProperty, value); }
        }
        public ICommand NoCommand
        {
            get { return (ICommand)GetValue(NoCommandProperty); }
            set { SetValue(NoCommandProperty, value); }
        }

        public ICommand WillNotReturnedCommand
        {
            get { return (ICommand)GetValue(WillNotReturnedCommandProperty); }
            set { SetValue(WillNotReturnedCommandProperty, value); }
        }
        public UserType UserTypeValue
        {
            get { return (UserType)GetValue(UserTypeValueProperty); }
            set { SetValue(UserTypeValueProperty, value); }
        }
        #endregion
        /// <summary>
        /// Each call creates a new Grid, new labels and new tap recognizers, then replaces Content
        /// with them, so the rows built by the previous call are dropped. Option rows are 48 units
        /// high and alternate with 1-unit separator rows. That gives three rows (Yes, line, No) for
        /// most users and five rows for Issuer.
        /// </summary>
        void LoadControl()
        {
            // All styles are looked up by key in the application resources. Each of these keys
            // must exist before this control is constructed.
            Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpFrame"];
            // Phones get a 16 / 15.5 horizontal inset and other idioms get 24 / 23.5. Top and
            // bottom stay at 0.
            Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(16, 0, 15.5, 0) : new Thickness(24, 0, 23.5, 0);
            Grid gridMain = new Grid { Style = (Style)Application.Current.Resources["ApproveListPageMoreInfoPopUpGrid"] };
            int rowNum = 0;
            HasShadow = false;
            gridMain.RowDefinitions.Add(new RowDefinition { Height = 48 });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = 1 });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = 48 });
            // These two extra row definitions must stay in step with the Issuer branch below,
            // which places children in rows 3 and 4.
            if (UserTypeValue==UserType.Issuer)
            {
                gridMain.RowDefinitions.Add(new RowDefinition { Height = 1 });
                gridMain.RowDefinitions.Add(new RowDefinition { Height = 48 });
            }
            ContentView cwYes = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cwYes, rowNum);
            gridMain.Children.Add(cwYes);
            Label lbYes = new Label
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["ApproveListPageMoreInfoPopUpApproveLabelNew"],
                Text = CultureUtility.GetResxNameByValue("Yes"),
                AutomationId = "Yes_Option_Button",
                Margin = new Thickness(16, top: 0, 0, 0),
                FontFamily = "FontBold"
            };
            cwYes.Content = lbYes;
            TapGestureRecognizer tapYesvalue = new TapGestureRecognizer();
            // The handler checks for null and for CanExecute before calling Execute. A missing or
            // disabled command turns the tap into a no-op. No parameter is passed.
            tapYesvalue.Tapped += (ea, sa) => { if (YesCommand != null && YesCommand.CanExecute(null)) { YesCommand.Execute(null); } };
            lbYes.GestureRecognizers.Add(tapYesvalue);
            // The same recognizer is attached to both the label and its container, so a tap on the
            // text or on the empty part of the row runs the same command.
            cwYes.GestureRecognizers.Add(tapYesvalue);
            rowNum++;

            BoxView boxViewLineYes = new BoxView
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["ApproveListPageMoreInfoPopUpGrayLine"]
            };
            Grid.SetRow(boxViewLineYes, rowNum);
            gridMain.Children.Add(boxViewLineYes);

            // rowNum is now 2, which places the No option below the separator row.
            rowNum++;
            ContentView cwNo = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Label lbNo = new Label
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["ApproveListPageMoreInfoPopUpApproveLabelNew"],
                Text = CultureUtility.GetResxNameByValue("No"),
                AutomationId = "No_Option_Button",
                Margin = new Thickness(16, top: 0, 0, 0),
                FontFamily = "FontBold"
            };
            cwNo.Content = lbNo;
            Grid.SetRow(cwNo, rowNum);
            gridMain.Children.Add(cwNo);
            TapGestureRecognizer tapNovalue = new TapGestureRecognizer();
            tapNovalue.Tapped += (ea, sa) => { if (NoCommand != null && NoCommand.CanExecute(null)) { NoCommand.Execute(null); } };
            lbNo.GestureRecognizers.Add(tapNovalue);
            cwNo.GestureRecognizers.Add(tapNovalue);
            rowNum++;
            // The separator and the third option are added only for Issuer, matching the rows
            // defined at the start.
            if (UserTypeValue == UserType.Issuer)
            {
                BoxView boxViewLineNo = new BoxView
                {
                    Margin = new Thickness(left: -16, 0, 0, 0),

                    Style = (Style)Xamarin.Forms.Application.Current.Resources["ApproveListPageMoreInfoPopUpGrayLine"]
                };

                Grid.SetRow(boxViewLineNo, rowNum);
                gridMain.Children.Add(boxViewLineNo);

                rowNum++;
                ContentView cWillNotReturned = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Label lbWillNotReturned = new Label
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["ApproveListPageMoreInfoPopUpApproveLabelNew"],
                    Text = CultureUtility.GetResxNameByValue("LBL_DEPROVISIONED_WILLNOTRETURN_TEXT"),
                    AutomationId = "WillNotReturned_Option_Button",
                    Margin = new Thickness(16, top: 0, 0, 0),
                    FontFamily = "FontBold"
                };
                cWillNotReturned.Content = lbWillNotReturned;
                Grid.SetRow(cWillNotReturned, rowNum);
                gridMain.Children.Add(cWillNotReturned);
                TapGestureRecognizer tapWillNotReturnedvalue = new TapGestureRecognizer();
                // As with Yes and No, the command is read at tap time and run only when it is
                // non-null and can execute.
                tapWillNotReturnedvalue.Tapped += (ea, sa) => { if (WillNotReturnedCommand != null && WillNotReturnedCommand.CanExecute(null)) { WillNotReturnedCommand.Execute(null); } };
                lbWillNotReturned.GestureRecognizers.Add(tapWillNotReturnedvalue);
                cWillNotReturned.GestureRecognizers.Add(tapWillNotReturnedvalue);
                rowNum++;
            }
            // Replacing Content discards the previous grid and its recognizers, so a rebuild never
            // leaves handlers from an earlier layout on screen.
            Content = gridMain;
        }
    }
}
