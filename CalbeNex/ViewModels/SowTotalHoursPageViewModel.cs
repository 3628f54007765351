/*
 * Turns a SOW timesheet details response into a read-only summary layout of hours. The constructor
 * stores the response and calls LoadDetail, which groups the detail entries by timesheet date into
 * SowTimesheetEntryGroupList and then calls LoadEntry. LoadEntry combines those groups with the
 * response's pay codes to build a Grid with one block per date and a closing totals block, and
 * puts it into DetailContentView. HeaderGrid and DetailTotalGrid build the repeated header and
 * caption/value rows. The layout is built once, during construction, and nothing here rebuilds it
 * when the lists change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.CoreServices;
using Xamarin.Forms;
using CalbeNex.ViewModels;

namespace CalbeNex.ViewModels
{
	/// <summary>
	/// ViewModel for the SOW timesheet total hours page.
	/// </summary>
	public class SowTotalHoursPageViewModel : BaseViewModel
	{
		/// <summary>
		/// Header part of the response, set in LoadDetail; its DayList supplies day names and its
		/// PayCodes supply pay code type names.
		/// </summary>
		SOWTimesheetDetailModel sOWTimesheetDetailModel;
		SOWTimesheetDetailsResponse sOWTimesheetDetailsResponse;
		private ContentView _detailContentView;
		private List<SOWTimesheetDetailsResponseDetailModel> _timesheetListEntry;
		private List<SowTimesheetEntryGroup> _sowTimesheetEntryGroup;
		/// <summary>
		/// Initializes a new instance of the view model.
		/// </summary>
		/// <param name="sOWTimesheetDetailsResponseObject">Timesheet details response.</param>
		public SowTotalHoursPageViewModel (SOWTimesheetDetailsResponse sOWTimesheetDetailsResponseObject)
		{
			// Any exception while loading is logged and swallowed, for example when an entry date
			// has no DayList item. The view model can then be left with partly filled lists and an
			// empty DetailContentView.
			try {
				sOWTimesheetDetailsResponse = sOWTimesheetDetailsResponseObject;
				LoadDetail();

			} catch (Exception ex) {
				LoggerService.LogException (ex, true);
			}
		}
		/// <summary>
		/// detail content
		/// </summary>
		public ContentView DetailContentView {
			get {
				// Created lazily, so the property is never null even when loading failed.
				return _detailContentView ?? (_detailContentView = new ContentView ());
			}
			set {
				SetProperty (ref _detailContentView, value);
			}
		}
		/// <summary>
		/// timesheet entry list
		/// </summary>
		public List<SOWTimesheetDetailsResponseDetailModel> TimesheetListEntry {
			get {
				return _timesheetListEntry ?? (_timesheetListEntry = new List<SOWTimesheetDetailsResponseDetailModel> ());
			}
			set {

				// Null is ignored and the current list is kept. When the response has no detail
				// list, LoadDetail therefore groups an empty list instead of throwing.
				if (value != null) {
					SetProperty (ref _timesheetListEntry, value);
				}
			}
		}
		/// <summary>
		/// timesheet entry list grouped by date
		/// </summary>
		public List<SowTimesheetEntryGroup> SowTimesheetEntryGroupList {
			get {
				return _sowTimesheetEntryGroup ?? (_sowTimesheetEntryGroup = new List<SowTimesheetEntryGroup> ());
			}
			set {

				if (value != null) {
					SetProperty (ref _sowTimesheetEntryGroup, value);
				}
			}
		}
		/// <summary>
		/// Loads the detail.
		/// </summary>
		void LoadDetail ()
		{
			sOWTimesheetDetailModel = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel;
			TimesheetListEntry = sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel;
			// GroupBy keeps the order in which dates first appear. For example, entries dated Mon,
			// Tue, Mon give two groups: Mon with two entries and Tue with one.
			var byDateGroup = TimesheetListEntry.GroupBy (x => x.TimesheetDate);
			SowTimesheetEntryGroupList = new List<SowTimesheetEntryGroup> ();
			if (byDateGroup != null && byDateGroup.Any ()) {
				foreach (var entryGroup in byDateGroup) {
					decimal dateTotalHours = 0;
					SowTotalHourDispaly sowTotalHourDispaly = new SowTotalHourDispaly ();
					// Precondition: DayList must hold an item whose DateValue equals this date.
					// Otherwise date is null and reading DayName throws, which the constructor
					// catches.
					var date = sOWTimesheetDetailModel.DayList.FirstOrDefault (x => x.DateValue == entryGroup.Key);
					sowTotalHourDispaly.DateDisplay = date.DayName;
					List<SowTimesheetEntryDetailDisplay> detailDisplayList = new List<SowTimesheetEntryDetailDisplay> ();
					foreach (SOWTimesheetDetailsResponseDetailModel entry in entryGroup) {
						// This is null when the entry's pay code ID is not in PayCodes, and the
						// type name then stays null.
						var payCode = sOWTimesheetDetailModel.PayCodes.FirstOrDefault (x => x.EngagementPaycodeID == entry.EngagementPaycodeID);

						SowTimesheetEntryDetailDisplay sowTimesheetEntryDetailDisplay = new SowTimesheetEntryDetailDisplay () {
							BillableUnits = entry.BillableUnits,
							DayName = date.DayName,
							EngagementPaycodeID = entry.EngagementPaycodeID,
							EngagementPayCodeTypeName = payCode?.EngagementPayCodeTypeName,
							Multiplier = entry.Multiplier,
							TimesheetDate = entry.TimesheetDate,
							Units = entry.Units,
							TimesheetID = entry.TimesheetID,
							TimesheetDetailID = entry.TimesheetDetailID,
							PaycodeRateTypeID = entry.PaycodeRateTypeID
						};
						dateTotalHours = dateTotalHours + entry.Units;
						detailDisplayList.Add (sowTimesheetEntryDetailDisplay);

					}
					sowTotalHourDispaly.TotalHours = dateTotalHours;
					// Each group carries its per-entry display items, which LoadEntry later
					// searches by pay code ID.
					var currEntryGroup = new SowTimesheetEntryGroup (date.DayName, date.DateValue, detailDisplayList);
					SowTimesheetEntryGroupList.Add (currEntryGroup);

				}
			}
			// Must run after the groups are built, because LoadEntry reads
			// SowTimesheetEntryGroupList.
			LoadEntry ();
		}

		/// <summary>
		/// Loads the entry form.
		/// </summary>
		void LoadEntry ()
		{
			Grid contentLayout = new Grid ();
			contentLayout = new Grid {
				RowSpacing = 0,
				Margin = new Thickness (10),
			};
			var paycodeslen = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.PayCodes.Count;
			var row = 0;

			// Each date group takes one auto-height row holding a four-row block: header, hourly
			// unit-type caption, pay code grid, and the date's total.
			if (SowTimesheetEntryGroupList.Any ()) {
				foreach (var entryGroup in SowTimesheetEntryGroupList) {
					contentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					var detailContentLayout = new Grid { RowSpacing = 0, Margin = 0 };
					detailContentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					detailContentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					detailContentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					detailContentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					var titleGrid = HeaderGrid (entryGroup.DateDisplay);
					Grid.SetRow (titleGrid, 0);
					detailContentLayout.Children.Add (titleGrid);

					Label typeLabel = new Label () { AutomationId = "TimesheetUnitTypeLabel", Text = CultureUtility.GetResxNameByValue ("Unit_Type_hourly"), Style = (Style)Application.Current.Resources ["formPage_bodyTextItalic"] };
					Grid.SetRow(typeLabel, 1);
					detailContentLayout.Children.Add (typeLabel);

					var detailNamesRow = new Grid {
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};
					detailNamesRow.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					detailNamesRow.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					var namecol = 0;
					decimal dateTotal = 0;
					// There is one star-width column per pay code, in PayCodes order, so every
					// date block has the same columns. Row 0 holds the name and row 1 holds that
					// day's units, which is blank when the date has no entry for the code.
					foreach (var payCode in sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.PayCodes) {
						detailNamesRow.ColumnDefinitions.Add (new ColumnDefinition () { Width = GridLength.Star });
						var typeLabelEntry = new Label () {
							AutomationId = "TimesheetEngagementPayCodeTypeNameLabel",
							FormattedText = payCode.EngagementPayCodeTypeName,
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Style = (Style)Application.Current.Resources ["formPage_readOnlyGroup_label"],
						};
						Grid.SetColumn (typeLabelEntry, namecol);
						detailNamesRow.Children.Add (typeLabelEntry);

						// Only the first entry for this pay code on this date is shown and
						// counted; further same-day entries with that code are left out of this
						// block.
						var currentEntryPayCode = entryGroup.FirstOrDefault (x => x.EngagementPaycodeID == payCode.EngagementPaycodeID);
						var typeLabelContent = new Label () {
							FormattedText = currentEntryPayCode?.Units.ToString(),
							AutomationId = "TimesheetEngagementPayCodeTypeNameLabel",
							Style = (Style)Application.Current.Resources ["formPage_readOnlyGroup_data"],
						};
						// Only positive units count toward the date total. For example, Regular 8
						// and Overtime 2 give 10, while an entry of 0 or -1 is shown but adds
						// nothing.
						if(currentEntryPayCode!=null){
							if(currentEntryPayCode.Units>0){
								dateTotal = dateTotal + currentEntryPayCode.Units;
							}
						}
						Grid.SetRow (typeLabelContent, 1);
						Grid.SetColumn(typeLabelContent, namecol);
						detailNamesRow.Children.Add(typeLabelContent);
						namecol++;
					}
					Grid.SetRow (detailNamesRow, 2);
					detailContentLayout.Children.Add (detailNamesRow);
					var totalGridRow = DetailTotalGrid (CultureUtility.GetResxNameByValue ("LBL_TOTALHOURS"), dateTotal.ToString ());
					Grid.SetRow (totalGridRow, 3);
					detailContentLayout.Children.Add (totalGridRow);
					Grid.SetRow (detailContentLayout, row);
					contentLayout.Children.Add (detailContentLayout);
					row++;
				}
			}


			// The totals block goes in the row after the last date block. Inside it, total_row
			// runs from the header at 0, through one row per pay code, to the overall total.
			var total_row = 0;
			contentLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			var totalLayout = new Grid { RowSpacing = 0, Margin = 0 };
			totalLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			var totalTitleGrid = HeaderGrid (CultureUtility.GetResxNameByValue ("LBL_TOTALHOURS"));
			Grid.SetRow (totalTitleGrid, total_row);
			totalLayout.Children.Add (totalTitleGrid);
			total_row++;
			decimal overAllTotal = 0;
			foreach (var payCode in sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.PayCodes) {
				decimal grandtotal = 0;
				totalLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				// These totals come from the raw entries, not the date groups, so same-day repeats
				// and non-positive units are included. A null list is treated as empty and gives
				// 0.
				var detailTimeList = (sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel ?? new List<SOWTimesheetDetailsResponseDetailModel> ()).Where (x => x.EngagementPaycodeID == payCode.EngagementPaycodeID);
				if (detailTimeList.Any ()) {
					grandtotal = detailTimeList.Sum (x => x.Units);
					// Example: Regular entries 8 and 8 plus Overtime 2 give rows of 16 and 2 and
					// an overAllTotal of 18.
					overAllTotal = overAllTotal + grandtotal;
				}
				var totalGrid = DetailTotalGrid(CultureUtility.GetResxNameByValue ("Total") +" "+payCode.EngagementPayCodeTypeName, grandtotal.ToString());
				Grid.SetRow (totalGrid, total_row);
				totalLayout.Children.Add (totalGrid);
				total_row++;
			}


			totalLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			// Entries whose pay code ID matches no PayCodes item are not part of this total.
			var totalGrid1 = DetailTotalGrid (CultureUtility.GetResxNameByValue ("LBL_TOTALHOURS"), overAllTotal.ToString ());
			Grid.SetRow (totalGrid1, total_row);
			totalLayout.Children.Add (totalGrid1);


			Grid.SetRow (totalLayout, row);
			contentLayout.Children.Add (totalLayout);
			row++;
			DetailContentView.Content = contentLayout;
		}

		/// <summary>
		/// create timesheet header
		/// </summary>
		/// <returns>The grid.</returns>
		/// <param name="headerCaption">Header caption.</param>
		Grid HeaderGrid (string headerCaption)
		{
			// Three parts: a divider in column 0, the caption in column 1 and a second divider in
			// column 2. No ColumnDefinitions are added here.
			var headerGrid = new Grid {
				Style = (Style)Application.Current.Resources ["formPage_sectionHeaderWrapper"],
			};
			var divider = new BoxView { Style = (Style)Application.Current.Resources ["formPage_sectionHeaderDivider"] };
			if (divider != null) {
				Grid.SetColumn (divider, 0);
				headerGrid.Children.Add (divider);
			}

			var title = new Label {
				AutomationId = "TimesheetheaderCaptionLabel",
				FormattedText = headerCaption,
				Style = (Style)Application.Current.Resources ["formPage_sectionHeaderLabel"],
			};
			if (title != null) {
				Grid.SetColumn (title, 1);
				headerGrid.Children.Add (title);
			}

			var divider2 = new BoxView { Style = (Style)Application.Current.Resources ["formPage_sectionHeaderDivider"] };
			if (divider2 != null) {
				Grid.SetColumn (divider2, 2);
				headerGrid.Children.Add (divider2);
			}

			return headerGrid;
		}

		/// <summary>
		/// generate total field area
		/// </summary>
		/// <returns>The total grid.</returns>
		/// <param name="labelCaption">Label caption.</param>
		/// <param name="labelValue">Label value.</param>
		Grid DetailTotalGrid (string labelCaption, string labelValue)
		{
			// The caption, with a colon appended, goes in column 0 and the value goes in column 1.
			var detailTotalGrid = new Grid {
				Style = (Style)Application.Current.Resources ["formPage_readOnlyGroupInline_gridWrapper"],
			};
			// The AutomationId comes from the localized caption text, so it changes with culture;
			// for example, the caption Total gives TimesheetTotalLabel.
			var label = new Label {
				AutomationId = "Timesheet"+labelCaption+"Label",
				FormattedText = labelCaption + ":",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Style = (Style)Application.Current.Resources ["formPage_readOnlyGroup_label"],
			};
			if (label != null) {
				Grid.SetColumn (label, 0);
				detailTotalGrid.Children.Add (label);
			}

			// This AutomationId includes the value itself, for example Timesheet10Label for 10, so
			// it changes whenever the total changes.
			var data = new Label {
				AutomationId = "Timesheet"+labelValue+"Label",
				FormattedText = labelValue.ToString (),
				Style = (Style)Application.Current.Resources ["formPage_readOnlyGroup_data_2"],
			};
			if (data != null) {
				Grid.SetColumn (data, 1);
				detailTotalGrid.Children.Add (data);
			}
			return detailTotalGrid;
		}
	}
}
