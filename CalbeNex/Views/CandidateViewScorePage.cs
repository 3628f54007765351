/*
 * Builds in code the display for one candidate score item: a styled content view holding a
 * shadowed frame, which holds a six-row grid with one formatted label per row. Each label pairs a
 * translated title span with a value span bound to a property of the item's binding context,
 * passed through the converter registered as TrimStringConverter. Styles and the converter come
 * from the application's resource dictionary, so they must be registered before LoadDataTemplate
 * runs.
 */
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views;

using Style = Xamarin.Forms.Style;

public partial class CandidateViewScorePage : ContentView
{
	private sealed partial class ScoreTemplate
	{
		/// <summary>
		/// Each call builds a new view tree, so every item gets its own controls.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var view = new ContentView { Style = GetResource<Style>("collectionLayout") };
			var frame = new Frame { Style = GetResource<Style>("panelContainer_frameBlue"), HasShadow = true };
			// Six Auto rows, one for each label added below, so each row is as tall as its label.
			var grid = new Grid
			{
				Style = GetResource<Style>("panelContainer_layout"),
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto,Auto")
			};

			grid.Children.Add(CreateScoreLabel(0, "CandidateViewScoreCompetencyLabel", "Competency", "Competency"));
			grid.Children.Add(CreateScoreLabel(1, "CandidateViewScoreRequiredLabel", "Required", "Required"));
			grid.Children.Add(CreateScoreLabel(2, "CandidateViewScoreExperienceLabel", "Req_Minimum_Experience", "RequisitionMinYearsExperience"));
			grid.Children.Add(CreateScoreLabel(3, "CandidateViewScoreMinimumSkillLevelLabel", "Req_Minimum_Skill", "MinimumSkillLevel"));
			grid.Children.Add(CreateScoreLabel(4, "CandidateViewScoreCandidateExperienceLabel", "Candidate_Experience", "CandidateExperience"));
			grid.Children.Add(CreateScoreLabel(5, "CandidateViewScoreApprovalStatusNameLabel", "Candidate_Skill", "CandidateSkillLevel"));

			frame.Content = grid;
			view.Content = frame;
			return view;
		}

		private static Label CreateScoreLabel(int row, string automationId, string titleKey, string valuePath)
		{
			var text = new FormattedString();
			text.Spans.Add(new Span { Text = Translate(titleKey), Style = GetResource<Style>("ApproveSpan") });

			var value = new Span();
			// The binding has no source, so the path resolves against the binding context the
			// label inherits from the item view.
			value.SetBinding(Span.TextProperty, new Binding(valuePath, converter: GetResource<IValueConverter>("TrimStringConverter")));
			text.Spans.Add(value);

			var label = new Label
			{
				Style = GetResource<Style>("panelDataTextLabel"),
				AutomationId = automationId,
				FormattedText = text
			};
			// The attached row index is what stops the labels from stacking in row 0.
			Grid.SetRow(label, row);
			return label;
		}

		private static string Translate(string key)
		{
			// Calls the markup extension directly with IsTitle set and casts its result to a
			// string.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key, IsTitle = true }).ProvideValue(null);
		}

		private static T GetResource<T>(string key)
		{
			// The lookup throws if the key is missing, and the cast throws if the resource is of
			// another type.
			return (T)Application.Current.Resources[key];
		}
	}
}
