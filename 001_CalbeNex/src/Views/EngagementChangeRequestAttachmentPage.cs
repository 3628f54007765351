using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Extensions;

namespace CalbeNex.Views
{
	public partial class EngagementChangeRequestAttachmentPage : ContentView
	{
		private sealed partial class yc
		{
			private const string PageReferenceName = "EngAttachmentsListPage";

			internal object LoadDataTemplate()
			{
				// Resolves the named page from the enclosing elements so item bindings can reach
				// page-level commands and flags; if no parent is found, page is null and those
				// bindings fall back to the item's own context.
				object page = FindReference(PageReferenceName);

				var container = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					}
				};

				var infoButton = new ImageButton();
				infoButton.SetDynamicResource(VisualElement.StyleProperty, "panelContainer_buttonInfo");
				// The command lives on the page's view model, not the item, so the binding goes
				// through the page's BindingContext.
				infoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.InfoIconTappedCommand", source: page));
				// Visibility comes from the item itself, since this binding has no source.
				infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDocuSignBtnVisible"));
				container.Children.Add(infoButton);

				var frame = new Frame();
				Grid.SetRow(frame, 1);
				frame.SetDynamicResource(VisualElement.StyleProperty, "panelContainer_frameBlue");

				var panelGrid = new Grid();
				panelGrid.SetDynamicResource(VisualElement.StyleProperty, "panelContainer_grid");

				var dataLayout = new Grid();
				dataLayout.SetDynamicResource(VisualElement.StyleProperty, "panelContainer_layout");
				// Nine auto-height rows, one per AddDataLabel call below; adding a field needs a
				// new row here too.
				for (int row = 0; row < 9; row++)
				{
					dataLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				}

				AddDataLabel(dataLayout, 0, "AttachmentListPageFileNameLabel", "File_Name", "FileName", null, page);
				AddDataLabel(dataLayout, 1, "AttachmentListPageDocumentTypeLabel", "Document_Type", "DocumentTypeName", "BindingContext.IsDocumentTypeVisible", page);
				AddDataLabel(dataLayout, 2, "AttachmentListPageDescriptionLabel", "Description", "Description", null, page);
				AddDataLabel(dataLayout, 3, "AttachmentListPageResumeLabel", "Resume", "IsResume", "BindingContext.IsResumeVisible", page);
				AddDataLabel(dataLayout, 4, "AttachmentListUpdatedByLabel", "Updated_By", "UploadedBy", null, page);
				AddDataLabel(dataLayout, 5, "AttachmentListPageUpdatedOnLabel", "Updated_On", "CreateDateString", null, page);
				// The path spelling must match the view model property exactly, or the binding
				// silently fails and the label stays visible.
				AddDataLabel(dataLayout, 6, "AttachmentListPageSowLabel", "Is_Sow", "SowValue", "BindingContext.IsSOWVisilbe", page);
				AddDataLabel(dataLayout, 7, "AttachmentListPageDispTopLabel", "Disp_ON_Top", "DisplayOnTopValue", "BindingContext.IsDispTopVisible", page);
				AddDataLabel(dataLayout, 8, "AttachmentListPageSPLabel", "Visible_by_SP", "VisibleBySupplerValue", "BindingContext.IsVisibleBySupplier", page);

				panelGrid.Children.Add(dataLayout);

				var detailImage = new Image();
				Grid.SetColumn(detailImage, 1);
				detailImage.SetDynamicResource(VisualElement.StyleProperty, "panelContainer_buttonBlue");
				detailImage.AutomationId = "AttachmentListPageDetailPageCommand";

				var detailTap = new TapGestureRecognizer();
				detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailPageCommand", source: page));
				// Passes the whole item to the detail command, so the handler receives the tapped
				// attachment.
				detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				detailImage.GestureRecognizers.Add(detailTap);

				panelGrid.Children.Add(detailImage);

				frame.Content = panelGrid;
				container.Children.Add(frame);

				return container;
			}

			private static void AddDataLabel(Grid layout, int row, string automationId, string titleKey, string valuePath, string visibilityPath, object page)
			{
				var label = new Label();
				label.SetDynamicResource(VisualElement.StyleProperty, "panelDataTextLabel");
				Grid.SetRow(label, row);
				// Rows without a visibility path are always shown; the others follow a page-level
				// flag that applies to every item alike.
				if (visibilityPath != null)
				{
					label.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, source: page));
				}
				label.AutomationId = automationId;

				var titleSpan = new Span { Text = Translate(titleKey) };
				titleSpan.SetDynamicResource(Span.StyleProperty, "ApproveSpan");

				var valueSpan = new Span();
				valueSpan.SetBinding(Span.TextProperty, new Binding(valuePath));

				var formattedText = new FormattedString();
				formattedText.Spans.Add(titleSpan);
				formattedText.Spans.Add(valueSpan);
				label.FormattedText = formattedText;

				layout.Children.Add(label);
			}

			private static string Translate(string key)
			{
				// Called through IMarkupExtension with a null service provider, so the extension
				// has to work without one.
				IMarkupExtension extension = new TranslateExtension { Text = key, IsTitle = true };
				return (string)extension.ProvideValue(null);
			}

			private object FindReference(string name)
			{
				// Null when the template is built outside a parent chain; callers then get a null
				// page source.
				if (parentValues == null)
					return null;

				foreach (object parent in parentValues)
				{
					// Only Elements can be searched by name; other parent values are skipped.
					if (parent is Element element)
					{
						object found = element.FindByName<object>(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}
		}
	}
}
