using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Views
{
	public partial class ApproveExpensePage : ContentPage
	{
		private ContentPage ApproveExpense;
		private ContentView modalPanel_approve;
		public ApproveExpensePage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Bindings use paths only, so they resolve against whatever BindingContext the page is
		/// given later.
		/// </summary>
		private void InitializeComponent()
		{
			var collectionView = new CollectionView();
			var baseView = new BaseApproveListContentView();
			modalPanel_approve = new ContentView();
			var popupGrid = new Grid();

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("ApproveExpense", this);
			if (StyleId == null)
				StyleId = "ApproveExpense";
			nameScope.RegisterName("modalPanel_approve", modalPanel_approve);
			if (modalPanel_approve.StyleId == null)
				modalPanel_approve.StyleId = "modalPanel_approve";
			ApproveExpense = this;

			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			SetValue(NavigationPage.HasNavigationBarProperty, false);
			StyleId = "approveexpenselist";

			collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ExpenseApprovals"));
			collectionView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("SelectedApproveExpense"));
			collectionView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, new Binding("ItemTresholdReachedCommand"));
			collectionView.SetBinding(ItemsView.RemainingItemsThresholdProperty, new Binding("ItemTreshold"));
			if (Application.Current != null && Application.Current.Resources.TryGetValue("screenBody_collectionView", out object style))
				collectionView.Style = (Style)style;

			var templateFactory = new ym { root = this };
			var itemTemplate = new DataTemplate(templateFactory.LoadDataTemplate);
			templateFactory.parentValues = new object[]
			{
				itemTemplate,
				collectionView,
				baseView,
				this
			};
			collectionView.ItemTemplate = itemTemplate;
			baseView.Body = collectionView;

			modalPanel_approve.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsApprovePopupVisible"));
			modalPanel_approve.SetBinding(ContentView.ContentProperty, new Binding("ApprovePopOverConentview"));
			popupGrid.Children.Add(modalPanel_approve);
			baseView.ActionDecisionPopup = popupGrid;
			Content = baseView;
		}

		private sealed partial class ym
		{
			internal object[] parentValues;
			internal ApproveExpensePage root;
		}
	}
}
