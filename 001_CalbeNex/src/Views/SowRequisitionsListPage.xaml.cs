using Matcha.BackgroundService;
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Extensions;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class SowRequisitionsListPage : ContentPage
    {
        private ContentPage SowRequisitionsList;
        private CollectionView SowRequisitionList;
        private ContentView modalPanel_approve;

        public SowRequisitionsListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; every binding path resolves against whatever BindingContext the
        /// page is later given.
        /// </summary>
        private void InitializeComponent()
        {
            SowRequisitionsList = this;
            if (StyleId == null)
            {
                StyleId = "SowRequisitionsList";
            }

            var managerSowTemplate = new DataTemplate(LoadManagerSowTemplate);
            var spSowTemplate = new DataTemplate(LoadSPSowTemplate);
            var templateSelector = new SOWListDataTemplate
            {
                ManagerSowTemplate = managerSowTemplate,
                SPSowTemplate = spSowTemplate
            };

            Resources = new ResourceDictionary
            {
                { "ManagerSowTemplate", managerSowTemplate },
                { "SPSowTemplate", spSowTemplate },
                { "SOWDataTempalteSelector", templateSelector }
            };

            On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);

            SowRequisitionList = new CollectionView
            {
                StyleId = "SowRequisitionList",
                ItemTemplate = templateSelector,
                Margin = new OnIdiom<Thickness>
                {
                    Tablet = new Thickness(22d),
                    Phone = new Thickness(16d)
                }
            };
            SowRequisitionList.SetBinding(ItemsView.ItemsSourceProperty, "SowRequisitionsList");
            SowRequisitionList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedRequisition");
            SowRequisitionList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "ItemTresholdReachedCommand");
            SowRequisitionList.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemTreshold");
            if (Application.Current != null
                && Application.Current.Resources.TryGetValue("screenBody_collectionView", out var collectionStyle))
            {
                SowRequisitionList.Style = (Style)collectionStyle;
            }

            modalPanel_approve = new ContentView
            {
                StyleId = "modalPanel_approve"
            };
            modalPanel_approve.SetBinding(ContentView.ContentProperty, "ConfirmPopConentview");

            Content = new BaseListContentView
            {
                Body = SowRequisitionList,
                ConfirmPopUp = modalPanel_approve
            };
        }
    }
}
