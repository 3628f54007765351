/*
 * Builds the submission list view in code: a requisition-name header, a separator, a no-result
 * message and a CollectionView bound to SubmissionList that asks for more items near its end. Each
 * card comes from SubmissionItemTemplate, which searches parentValues in order for resources and
 * reaches page commands through the list's registered name.
 */
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace CalbeNex.Views
{
    public partial class ViewOpenRequisitionSubmissionsListPage : Xamarin.Forms.ContentView
    {
        #region Variables
        int itemTreshold = AppConstants.deviceConstants.itemTreshold;
        /// <summary>
        /// Registered under this same name in the view's name scope. Item cards bind their tap
        /// commands to this list's BindingContext, which it inherits from the view.
        /// </summary>
        private CollectionView viewopenreqsubmissionlist;
        #endregion

        #region Constructors
        /// <summary>
        /// The layout binds by path names (ReqName, SubmissionList, ItemTreshold) against whatever
        /// BindingContext this view receives.
        /// </summary>
        public ViewOpenRequisitionSubmissionsListPage()
        {
            this.Resources.Add("YesNoConvertor", new Controls.TrueFalseToYesNoConverter());
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            InitializeComponent();
        }
        #endregion      

        #region Layout
        /// <summary>
        /// Rows are the requisition name, a one-unit separator row, the no-result message, then the
        /// list in a star row that takes the remaining height. The list runs
        /// ItemTresholdReachedCommand when its remaining items drop to ItemTreshold, which loads
        /// more entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.Resources = new ResourceDictionary
            {
                { "YesNoConvertor", new Controls.TrueFalseToYesNoConverter() }
            };
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.StyleId = "viewopenrequisitionsubmissionslistpage";
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);

            var bodyGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["modalPanelPage_hasFooterButtons_hasHeaderTabs_grid"]
            };
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var requisitionNameLabel = new Label
            {
                Margin = new Thickness(0, -12, 0, 0)
            };
            requisitionNameLabel.SetBinding(Label.TextProperty, "ReqName");
            requisitionNameLabel.Style = (Style)Application.Current.Resources["navTab_label"];
            bodyGrid.Children.Add(requisitionNameLabel);

            var separatorLine = new Xamarin.Forms.Shapes.Line
            {
                Style = (Style)Application.Current.Resources["withoutNavHeaderListSeperaterLine"]
            };
            Grid.SetRow(separatorLine, 1);
            bodyGrid.Children.Add(separatorLine);

            var noResultLabel = new Label();
            Grid.SetRow(noResultLabel, 2);
            noResultLabel.FormattedText = (FormattedString)(string)new CalbeNex.Utilities.Extensions.TranslateExtension { Text = "No_Result" }.ProvideValue(null);
            noResultLabel.Style = (Style)Application.Current.Resources["noRecordFoundLabel"];
            noResultLabel.AutomationId = "NotResultLabel";
            noResultLabel.SetBinding(VisualElement.IsVisibleProperty, "IsAllCanidateVisibleNoRecords");
            bodyGrid.Children.Add(noResultLabel);

            var listView = new CalbeNex.ContentViews.BaseListWithoutNavHeaderView();

            viewopenreqsubmissionlist = new CollectionView
            {
                StyleId = "viewopenreqsubmissionlist"
            };
            // The item template reaches the page commands through this name.
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("viewopenreqsubmissionlist", viewopenreqsubmissionlist);
            Grid.SetRow(viewopenreqsubmissionlist, 3);
            viewopenreqsubmissionlist.SetBinding(ItemsView.ItemsSourceProperty, "SubmissionList");
            viewopenreqsubmissionlist.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            viewopenreqsubmissionlist.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            viewopenreqsubmissionlist.Style = (Style)Application.Current.Resources["screenBody_collectionView"];
            viewopenreqsubmissionlist.AutomationId = "ViewOpenReqSubmissionListCollectionView";
            viewopenreqsubmissionlist.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);

            var itemTemplate = new DataTemplate();
            var templateLoader = new SubmissionItemTemplate();
            templateLoader.parentValues = new object[] { itemTemplate, viewopenreqsubmissionlist, bodyGrid, listView, this };
            templateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            viewopenreqsubmissionlist.ItemTemplate = itemTemplate;
            bodyGrid.Children.Add(viewopenreqsubmissionlist);

            listView.Body = bodyGrid;
            this.Content = listView;
        }
        #endregion
    }
}
