/*
 * Builds, in code, the visual tree for one row of the provisioning acknowledgment list and returns
 * it as a ContentView. Two local helpers are used throughout: one looks up styles, the other gets
 * translated captions. Item fields are bound by property name against the row's own binding
 * context. Command bindings use the element named "ProvisionAcknowledgment" as their source, so
 * taps reach that element's view model with the row item as parameter. Five detail lines sit in a
 * two-column grid, stacked with a divider and an action button, then wrapped in a frame, a shadow
 * and a content view.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.ViewModels;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Controls;
using Xamarin.Essentials;
using Xamarin.Forms.Shapes;
namespace CalbeNex.Views
{
    using Style = Xamarin.Forms.Style;

    public partial class ProvisionAcknowledgmentListPage : ContentPage
    {
        /// <summary>
        /// Builds one item of the provisioning acknowledgment list.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Page resources are checked first, so a page-level style overrides an application
            // style of the same key. If neither dictionary has the key, the application
            // dictionary's indexer throws. A value that is not a Style fails the cast.
            Style StaticStyle(string key)
            {
                if (Resources.TryGetValue(key, out var value))
                    return (Style)value;
                return (Style)Application.Current.Resources[key];
            }

            string Translate(string key)
            {
                // The markup extension is invoked directly with a null service provider. The
                // result is plain text fixed when the row is built, not a binding, so it does not
                // follow later changes to the translation.
                return (string)((IMarkupExtension)new TranslateExtension { Text = key, IsTitle = true }).ProvideValue(null);
            }

            // Resolved once per call from the page's name scope. Command bindings below use this
            // element as their source so they read its BindingContext rather than the row item's.
            var listPage = FindByName("ProvisionAcknowledgment");

            //
            // Project id
            //
            var idCaptionSpan = new Span { AutomationId = "ProvisionAcknowledgmentListProjIDLabelSpan", Style = StaticStyle("ApproveSpan") };
            // This caption comes from the item's IdCaption property, whereas the equipment, model
            // and cost captions are translated once at build time.
            idCaptionSpan.SetBinding(Span.TextProperty, "IdCaption");
            var idSeparatorSpan = new Span { Text = ": ", Style = StaticStyle("ApproveSpan") };
            // This span has no style; its color and underline are set inline, unlike the caption
            // spans.
            var idValueSpan = new Span
            {
                AutomationId    = "ProvisionAcknowledgmentListProjIDLabelSpanValue",
                TextColor       = Color.FromRgb(1, 68, 107),
                TextDecorations = TextDecorations.Underline
            };
            idValueSpan.SetBinding(Span.TextProperty, "ID");

            var projectIdLabel = new Label
            {
                AutomationId  = "ProvisionAcknowledgmentListProjIDLabel",
                Style         = StaticStyle("panelDataTextLabel"),
                FormattedText = new FormattedString { Spans = { idCaptionSpan, idSeparatorSpan, idValueSpan } }
            };
            // Row 0 spans both grid columns, so the ID line is not split by the Auto/Star column
            // boundary.
            Grid.SetColumn(projectIdLabel, 0);
            Grid.SetColumnSpan(projectIdLabel, 2);
            Grid.SetRow(projectIdLabel, 0);

            //
            // Project caption
            //
            var nameCaptionSpan = new Span { AutomationId = "ProvisionAcknowledgmentListProjectLabelSpan", Style = StaticStyle("ApproveSpan") };
            nameCaptionSpan.SetBinding(Span.TextProperty, "NameCaption");
            var nameSeparatorSpan = new Span { Text = ": ", Style = StaticStyle("ApproveSpan") };

            // Only the caption and separator go here, in column 0 of row 1. The bound Name is
            // shown beside it in the framed label in column 1.
            var projectLabel = new Label
            {
                AutomationId          = "ProvisionAcknowledgmentListProjectLabel",
                Style                 = StaticStyle("panelDataTextLabel"),
                VerticalOptions       = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText         = new FormattedString { Spans = { nameCaptionSpan, nameSeparatorSpan } }
            };
            Grid.SetRow(projectLabel, 1);
            Grid.SetColumn(projectLabel, 0);

            //
            // Project name
            //
            var projectNameLabel = new Label
            {
                AutomationId = "ProvisionAcknowledgmentListProjectNameLabel",
                Style        = StaticStyle("panelDataTextLabel"),
                TextColor    = Color.FromRgb(74, 113, 179),
                Margin       = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS }, Value = new Thickness(15, 5, 15, 5) },
                        new On { Platform = new List<string> { Device.Android }, Value = new Thickness(10, 0, 10, 0) }
                    }
                }
            };
            projectNameLabel.SetBinding(Label.TextProperty, "Name");

            var projectNameTap = new TapGestureRecognizer();
            // The binding path starts at BindingContext of listPage, so the command is looked up
            // on the page's view model, not on the item.
            projectNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ProjectNameClickedCommand", source: listPage));
            // The "." path passes the row's own binding context, the list item, as the command
            // parameter.
            projectNameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var projectNameFrame = new Frame
            {
                Style   = StaticStyle("ProvisiongBlueFrame"),
                Content = projectNameLabel
            };
            // The tap recognizer is attached to the frame, not the inner label, so the whole
            // framed area including its padding responds.
            Grid.SetRow(projectNameFrame, 1);
            Grid.SetColumn(projectNameFrame, 1);
            projectNameFrame.GestureRecognizers.Add(projectNameTap);

            //
            // Equipment
            //
            var equipmentCaptionSpan = new Span
            {
                AutomationId = "ProvisionAcknowledgmentListProvisioningNameLabelSpan",
                Text         = Translate("LBL_EQUIPMENT"),
                Style        = StaticStyle("ApproveSpan")
            };
            // No separator span sits between the translated caption and the value, unlike the ID
            // and project lines.
            var equipmentValueSpan = new Span { AutomationId = "ProvisionAcknowledgmentListProvisioningNameLabelSpanValue" };
            equipmentValueSpan.SetBinding(Span.TextProperty, "ProvisioningName");

            var equipmentLabel = new Label
            {
                AutomationId  = "ProvisionAcknowledgmentListProvisioningNameLabel",
                Style         = StaticStyle("panelDataTextLabel"),
                FormattedText = new FormattedString { Spans = { equipmentCaptionSpan, equipmentValueSpan } }
            };
            Grid.SetRow(equipmentLabel, 2);
            Grid.SetColumn(equipmentLabel, 0);
            Grid.SetColumnSpan(equipmentLabel, 2);

            //
            // Model number
            //
            var modelCaptionSpan = new Span
            {
                AutomationId = "ProvisionAcknowledgmentListModelNumberLabelSpan",
                Text         = Translate("LBL_MODEL_NUMBER"),
                Style        = StaticStyle("ApproveSpan")
            };
            var modelValueSpan = new Span { AutomationId = "ProvisionAcknowledgmentListModelNumberLabelSpanValue" };
            modelValueSpan.SetBinding(Span.TextProperty, "ModelNumber");

            var modelNumberLabel = new Label
            {
                AutomationId  = "ProvisionAcknowledgmentListModelNumberLabel",
                Style         = StaticStyle("panelDataTextLabel"),
                FormattedText = new FormattedString { Spans = { modelCaptionSpan, modelValueSpan } }
            };
            Grid.SetRow(modelNumberLabel, 3);
            Grid.SetColumn(modelNumberLabel, 0);
            Grid.SetColumnSpan(modelNumberLabel, 2);

            //
            // Replacement cost
            //
            var costCaptionSpan = new Span
            {
                AutomationId = "ProvisionAcknowledgmentListReplacemenCostUSDLabelSpan",
                Text         = Translate("PROVISIONING_REPLACEMENT_COST"),
                Style        = StaticStyle("ApproveSpan")
            };
            // A literal "$" precedes the bound value. The value gets no number formatting here; it
            // is shown as the binding converts ReplacemenCostUSD to text.
            var costCurrencySpan = new Span { Text = "$" };
            var costValueSpan = new Span { AutomationId = "ProvisionAcknowledgmentListReplacemenCostUSDLabelSpanValue" };
            costValueSpan.SetBinding(Span.TextProperty, "ReplacemenCostUSD");

            var replacementCostLabel = new Label
            {
                AutomationId  = "ProvisionAcknowledgmentListReplacemenCostUSDLabel",
                Style         = StaticStyle("panelDataTextLabel"),
                FormattedText = new FormattedString { Spans = { costCaptionSpan, costCurrencySpan, costValueSpan } }
            };
            // Rows 0 to 4 used by these labels match the five Auto row definitions of detailsGrid.
            // Adding another detail line needs another RowDefinition there.
            Grid.SetRow(replacementCostLabel, 4);
            Grid.SetColumn(replacementCostLabel, 0);
            Grid.SetColumnSpan(replacementCostLabel, 2);

            //
            // Detail row
            //
            var detailsGrid = new Grid
            {
                Style = StaticStyle("panelContainer_layout"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children = { projectIdLabel, projectLabel, projectNameFrame, equipmentLabel, modelNumberLabel, replacementCostLabel }
            };

            //
            // Line separator
            //
            var divideLine = new Line { Style = StaticStyle("modalHeaderDivideLine") };
            // detailsGrid gets no row, so it stays in the default row 0 of the item grid, with
            // this divider under it in row 1 and the button in row 2.
            Grid.SetRow(divideLine, 1);

            var actionButton = new SelectProvisioningActionButton
            {
                HorizontalOptions          = LayoutOptions.FillAndExpand,
                VerticalOptions            = LayoutOptions.End,
                SelectDecisionAutomationId = "SelectDecisionProvisioningListButton"
            };
            Grid.SetRow(actionButton, 2);
            // The two-way mode lets the button write a chosen user type back to the item's
            // SelectedUserType, not only display it.
            actionButton.SetBinding(SelectProvisioningActionButton.UserTypeValueProperty, "SelectedUserType", BindingMode.TwoWay);
            actionButton.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            // The decision and detail commands both come from the page's view model via listPage.
            // Each receives the row item through the "." parameter bindings that follow.
            actionButton.SetBinding(SelectProvisioningActionButton.SelectDecisionCommandProperty, new Binding("BindingContext.SetDecisionCommand", source: listPage));
            actionButton.SetBinding(SelectProvisioningActionButton.SelectDecisionCommandParameterProperty, ".");
            actionButton.SetBinding(SelectProvisioningActionButton.DetailCommandProperty, new Binding("BindingContext.DetailPageNavigationCommand", source: listPage));
            actionButton.SetBinding(SelectProvisioningActionButton.DetailCommandParameterProperty, ".");
            // The image selection is also two-way, so the button can write the chosen action back
            // to SelectedActionType on the item.
            actionButton.SetBinding(SelectProvisioningActionButton.SelectedImageProperty, "SelectedActionType", BindingMode.TwoWay);

            //
            // Main item container
            //
            var itemGrid = new Grid
            {
                Style    = StaticStyle("panelContainer_grid_2"),
                Children = { detailsGrid, divideLine, actionButton }
            };

            // Wrapping order is grid, then white frame, then shadow, then content view. Each layer
            // takes its look only from its named style.
            var itemFrame = new Frame
            {
                Style   = StaticStyle("panelContainer_frameWhite"),
                Content = itemGrid
            };

            var itemShadow = new Sharpnado.Shades.Shadows
            {
                Style   = StaticStyle("collectionShadowRow"),
                Content = itemFrame
            };

            var itemView = new ContentView
            {
                Style   = StaticStyle("collectionLayout"),
                Content = itemShadow
            };

            // Each row gets its own name scope so "btnAction" can be registered once per row
            // without clashing with the page's names or with other rows.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(itemView, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("btnAction", actionButton);
            // StyleId carries the same name as the registration above, so the button can be found
            // by either means.
            actionButton.StyleId = "btnAction";

            // Every call builds and returns a new tree, so no controls are shared between rows.
            return itemView;
        }
    }
}
