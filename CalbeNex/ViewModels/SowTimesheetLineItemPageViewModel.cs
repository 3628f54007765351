/*
 * Builds a read-only Xamarin.Forms view of a statement-of-work timesheet from the
 * SOWTimesheetDetailsResponse given to the constructor, creating its controls in code. LoadDetail
 * groups the response's detail rows by track code and pay code. It creates one panel per group,
 * each holding a slot per day plus a Total slot, and copies each row's units into the slot with
 * the matching date. It then builds the layout: TimesheetEntryGrid holds SowAddLineItemMainGrid,
 * which stacks AddLineItemDetailGrid (one frame per panel) above a footer of daily and
 * per-pay-code totals. After that it fills the totals. Labels bind to Units, TotalHours,
 * PayCodeCodeName and TrackCodeName on the model objects, so totals written after the controls
 * exist are shown through those bindings. The panel list, numberOfSowPanel and each day slot's
 * PanelId must stay in step, because totals look panels up by that index.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
#pragma warning disable 1998

    /// <summary>
    /// All loading happens in the constructor through the private LoadDetail, so each instance is
    /// built once for one response and the collections are empty when loading starts.
    /// </summary>
    public class SowTimesheetLineItemPageViewModel : BaseViewModel
    {
        private SOWTimesheetDetailModel sOWTimesheetDetailModel;
        private SOWTimesheetDetailsResponse sOWTimesheetDetailsResponse;
        /// <summary>
        /// Count of panels appended by AddNewLineItemInlist so far. Panels are only ever appended,
        /// so this is also the index the next panel takes, and LoadDetail reads the newest panel at
        /// numberOfSowPanel - 1.
        /// </summary>
        private int numberOfSowPanel;
        /// <summary>
        /// Row of AddLineItemDetailGrid where the next panel frame goes. LoadAddLineItemUI resets
        /// it to 0 and LoadDetail advances it once per panel. The footer and panel builders declare
        /// their own local rowCount, which hides this field inside those methods.
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Any exception during loading is logged rather than rethrown, for example a style key
        /// missing from Application.Current.Resources or a null part of the response. The view
        /// model then keeps whatever collections and grids were built before the failure.
        /// </summary>
        public SowTimesheetLineItemPageViewModel(SOWTimesheetDetailsResponse sOWTimesheetDetailsResponseObject)
        {
            try
            {
                sOWTimesheetDetailsResponse = sOWTimesheetDetailsResponseObject;
                LoadDetail();
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception, true);
            }
        }

        private ContentView _detailContentView;

        public ContentView DetailContentView
        {
            // Created on first read and never filled by this class, so it stays an empty
            // ContentView unless a caller assigns one.
            get { return _detailContentView ?? (_detailContentView = new ContentView()); }
            set { SetProperty(ref _detailContentView, value); }
        }

        /// <summary>
        /// Panels, one per track-code and pay-code group. The getter creates the collection on
        /// first read so it is never null, and the setter ignores null so that stays true after
        /// assignment.
        /// </summary>
        ObservableCollection<SOWAddLineItemEntryGroup> _sOWAddLineItemEntryGroupList;
        public ObservableCollection<SOWAddLineItemEntryGroup> SOWAddLineItemEntryGroupList
        {
            get { return _sOWAddLineItemEntryGroupList ?? (_sOWAddLineItemEntryGroupList = new ObservableCollection<SOWAddLineItemEntryGroup>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sOWAddLineItemEntryGroupList, value);
                }
            }
        }

        /// <summary>
        /// Two-row container with the panels in row 0 and the footer in row 1. The lazy instance is
        /// only a default; LoadAddLineItemUI replaces it.
        /// </summary>
        private Grid _sowAddLineItemMainGrid;
        public Grid SowAddLineItemMainGrid
        {
            get
            {
                return _sowAddLineItemMainGrid ?? (_sowAddLineItemMainGrid = new Grid());
            }
            set
            {
                SetProperty(ref _sowAddLineItemMainGrid, value);
            }
        }

        /// <summary>
        /// Holds one frame per panel, one row each. It is replaced by LoadAddLineItemUI before any
        /// frame is added.
        /// </summary>
        private Grid _addLineItemDetailGrid;
        public Grid AddLineItemDetailGrid
        {
            get
            {
                return _addLineItemDetailGrid ?? (_addLineItemDetailGrid = new Grid());
            }
            set
            {
                SetProperty(ref _addLineItemDetailGrid, value);
            }
        }

        /// <summary>
        /// Outermost container. When the response has no detail rows, LoadAddLineItemUI never runs
        /// and this stays the lazily created empty StackLayout.
        /// </summary>
        private StackLayout _timesheetEntryGrid;
        public StackLayout TimesheetEntryGrid
        {
            get
            {
                return _timesheetEntryGrid ?? (_timesheetEntryGrid = new StackLayout());
            }
            set
            {
                SetProperty(ref _timesheetEntryGrid, value);
            }
        }
        /// <summary>
        /// Footer entries: one per DayList day followed by a Total entry. Uses the same lazy,
        /// null-ignoring pattern as the panel list.
        /// </summary>
        ObservableCollection<SowTimesheetEntryDetailDisplay> _sOWAddLineItemTotalHourList;
        public ObservableCollection<SowTimesheetEntryDetailDisplay> SOWAddLineItemTotalHourList
        {
            get { return _sOWAddLineItemTotalHourList ?? (_sOWAddLineItemTotalHourList = new ObservableCollection<SowTimesheetEntryDetailDisplay>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _sOWAddLineItemTotalHourList, value);
                }
            }
        }

        /// <summary>
        /// Pay codes of the timesheet. CalculateSowAddLineTotalHour overwrites each item's
        /// TotalHours, and the footer shows it per pay code.
        /// </summary>
        ObservableCollection<EngagementPayCode> _engagementPayCodeList;
        public ObservableCollection<EngagementPayCode> EngagementPayCodeList
        {
            get { return _engagementPayCodeList ?? (_engagementPayCodeList = new ObservableCollection<EngagementPayCode>()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _engagementPayCodeList, value);
                }
            }
        }

        /// <summary>
        /// Runs the whole load in order: footer entries, then panels with their day slots filled,
        /// then the controls, then the totals. The footer list must exist before LoadAddLineItemUI,
        /// because SowFotterDetailGrid lays out its cells from it.
        /// </summary>
        private void LoadDetail()
        {
            EngagementPayCodeList = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.PayCodes.ToObservableCollection();
            var trackCodes = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.TrackCodes;
            var payCodes = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.PayCodes;

            SOWAddLineItemTotalHourList = new ObservableCollection<SowTimesheetEntryDetailDisplay>();
            foreach (var item in sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.DayList)
            {
                // IsDisabled takes the inverse of the day's own flag. SowFotterDetailGrid later
                // sets it to true on every footer entry anyway.
                var sOWTimesheetEntryDetailDisplay = new SowTimesheetEntryDetailDisplay() { DayName = item.DayName, TimesheetDate = item.DateValue, IsDisabled = !item.IsDisabled };
                SOWAddLineItemTotalHourList.Add(sOWTimesheetEntryDetailDisplay);
            }

            // The footer Total entry leaves TimesheetDate unset, like each panel's Total slot.
            // That shared unset date is how CalculateSowAddLineTotalHour pairs them.
            var sOWTimesheetEntryDetail = new SowTimesheetEntryDetailDisplay() { DayName = CultureUtility.GetResxNameByValue("Total", false), IsDisabled = false };
            SOWAddLineItemTotalHourList.Add(sOWTimesheetEntryDetail);

            numberOfSowPanel = 0;
            // A null detail list is treated as empty, which gives no groups and so no panels,
            // layout or totals. Rows sharing a TrackCodeID and EngagementPaycodeID pair form one
            // group. Example: rows (T1,P1,Mon), (T1,P1,Tue) and (T1,P2,Mon) give two panels.
            var  sOWTimesheetDetailsResponseDetailModelList = (sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel ?? new List<SOWTimesheetDetailsResponseDetailModel>()).GroupBy(x => new { x.TrackCodeID, x.EngagementPaycodeID });
            if (sOWTimesheetDetailsResponseDetailModelList != null)
            {
                var sOWAddLineItemEntryGroup = new SOWAddLineItemEntryGroup();
                     sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel = new List<SowTimesheetEntryDetailDisplay>();

                foreach (var sowTimesheetDetailsResponseItem in sOWTimesheetDetailsResponseDetailModelList.ToList())
                {
                    // AddNewLineItemInlist appends the panel and increments numberOfSowPanel, so
                    // the index below is the panel just added.
                    AddNewLineItemInlist();
                    var group = SOWAddLineItemEntryGroupList[numberOfSowPanel - 1];
                    foreach (var subitem in sowTimesheetDetailsResponseItem)
                    {
                        // Every row in a group has the same key pair, so reassigning the codes per
                        // row gives the same result. When no code matches, the property becomes
                        // null and the display name is left unset.
                        group.PayCodes = payCodes.FirstOrDefault(x => x.EngagementPaycodeID == subitem.EngagementPaycodeID);
                        if (group.PayCodes != null)
                        {
                            group.PayCodeCodeName = group.PayCodes.EngagementPayCodeTypeName;
                        }

                        group.TrackCodes = trackCodes.FirstOrDefault(x => x.TrackCodeID == subitem.TrackCodeID);
                        if (group.TrackCodes != null)
                        {
                            group.TrackCodeName = group.TrackCodes.TrackCodeName;
                            group.TrackCodeID = group.TrackCodes.TrackCodeID;
                        }

                        // Rows are matched to day slots by TimesheetDate. A row whose date is not
                        // in DayList is dropped, and a later row with the same date overwrites an
                        // earlier one.
                        var entryItem = group.SOWTimesheetDetailsResponseDetailModel.FirstOrDefault(x => x.TimesheetDate == subitem.TimesheetDate);
                        if (entryItem != null)
                        {
                            entryItem.Units = subitem.Units;
                            entryItem.BillableUnits = subitem.BillableUnits;
                            entryItem.EngagementPaycodeID = subitem.EngagementPaycodeID;
                            // The slot's EngagementPayCodeTypeID is taken from the row's
                            // PaycodeRateTypeID.
                            entryItem.EngagementPayCodeTypeID = subitem.PaycodeRateTypeID;
                            entryItem.TrackCodeID = subitem.TrackCodeID;
                            entryItem.TrackCodeName = subitem.TrackCodeName;
                            entryItem.TotalHours = subitem.TotalHours;
                            entryItem.TimesheetID = subitem.TimesheetID;
                            entryItem.TimesheetDetailID = subitem.TimesheetDetailID;
                        }
                    }
                }

                if (SOWAddLineItemEntryGroupList != null && SOWAddLineItemEntryGroupList.Any())
                {
                    int index = 0;
                    // Builds fresh containers and the footer before any panel frame is added. The
                    // footer therefore exists before the totals are computed and shows them
                    // through its bindings.
                    LoadAddLineItemUI();
                    foreach (var SOWAddLineItemEntryGroupItem in SOWAddLineItemEntryGroupList)
                    {
                        IsBusy = true;
                        // One row per panel is added on top of the row LoadAddLineItemUI already
                        // added. With n panels the grid has n + 1 auto rows, and the last one
                        // stays empty.
                        AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // index moves in step with the loop, so this is the same panel as
                        // SOWAddLineItemEntryGroupItem.
                        var LoadAddLineItemPanelUI = LoadAddLineItemPanel(SOWAddLineItemEntryGroupList[index]);
                        Grid.SetRow(LoadAddLineItemPanelUI, rowCount);
                        AddLineItemDetailGrid.Children.Add(LoadAddLineItemPanelUI);
                        if (SOWAddLineItemEntryGroupItem.SOWTimesheetDetailsResponseDetailModel.Any())
                        {
                            foreach (var detailItem in SOWAddLineItemEntryGroupItem.SOWTimesheetDetailsResponseDetailModel)
                            {
                                // Each call recounts the Total of the panel at the slot's PanelId
                                // and recalculates the whole footer. With seven days that is eight
                                // recalculations per panel.
                                EntryCalculateTotalHours(detailItem);
                            }
                        }
                        rowCount++;
                        IsBusy = false;
                        index++;
                    }

                    CalculateSowAddLineTotalHour();
                }
            }
        }

        /// <summary>
        /// Appends one empty panel: a slot per DayList day, in the same order as the footer, then a
        /// Total slot last. The Total slot gets neither PanelId nor TimesheetDate, so both keep
        /// their defaults.
        /// </summary>
        private void AddNewLineItemInlist()
        {
            var sOWAddLineItemEntryGroup = new SOWAddLineItemEntryGroup();
            sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel = new List<SowTimesheetEntryDetailDisplay>();
            foreach (var item in sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.DayList)
            {
                // PanelId is the index this panel will have once added. EntryCalculateTotalHours
                // uses it to find the panel again.
                var sowTimesheetEntryDetailDisplay = new SowTimesheetEntryDetailDisplay() { DayName = item.DayName, TimesheetDate = item.DateValue, PanelId = numberOfSowPanel, IsDisabled = !item.IsDisabled };
                sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Add(sowTimesheetEntryDetailDisplay);
            }

            var sOWTimesheetEntryDetail = new SowTimesheetEntryDetailDisplay { DayName = CultureUtility.GetResxNameByValue("Total", false), IsDisabled = false };
            sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Add(sOWTimesheetEntryDetail);
            SOWAddLineItemEntryGroupList.Add(sOWAddLineItemEntryGroup);
            // Incremented only after the add, so the count and the next free index stay equal.
            numberOfSowPanel++;
        }

        /// <summary>
        /// Replaces all three containers and resets rowCount, so an earlier layout is discarded
        /// rather than added to. The detail grid and footer are attached only when panels exist.
        /// </summary>
        private void LoadAddLineItemUI()
        {
            rowCount = 0;
            SowAddLineItemMainGrid = new Grid();

            SowAddLineItemMainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            SowAddLineItemMainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TimesheetEntryGrid = new StackLayout();

            AddLineItemDetailGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(10)
            };

            if (SOWAddLineItemEntryGroupList.Any())
            {
                AddLineItemDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The detail grid keeps the default row 0 of the main grid; the footer is placed
                // in row 1.
                SowAddLineItemMainGrid.Children.Add(AddLineItemDetailGrid);

                var SowFotterDetailGridUI = SowFotterDetailGrid();
                Grid.SetRow(SowFotterDetailGridUI, 1);
                SowAddLineItemMainGrid.Children.Add(SowFotterDetailGridUI);

                TimesheetEntryGrid.Children.Add(SowAddLineItemMainGrid);
            }
        }

        /// <summary>
        /// Section header with a caption between two dividers in columns 0, 1 and 2. No column
        /// definitions are added here, so column sizing is left to the wrapper style or the grid's
        /// defaults.
        /// </summary>
        Grid HeaderGrid(string headerCaption)
        {
            var headerGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"]
            };
            var leftDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
            };
            Grid.SetColumn(leftDivider, 0);
            headerGrid.Children.Add(leftDivider);

            var captionLabel = new Label
            {
                AutomationId = $"TimesheetheaderCaptionLabel",
                FormattedText = headerCaption,
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"]
            };
            Grid.SetColumn(captionLabel, 1);
            headerGrid.Children.Add(captionLabel);
            var rightDivider = new BoxView
            {
                Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"]
            };
            Grid.SetColumn(rightDivider, 2);
            headerGrid.Children.Add(rightDivider);

            return headerGrid; ;
        }

        /// <summary>
        /// Footer of four rows: a Total Hours header, the daily totals three per row, a horizontal
        /// rule, and one "Total &lt;pay code&gt;:" line per pay code bound to its TotalHours.
        /// </summary>
        Grid SowFotterDetailGrid()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerGrid = HeaderGrid(CultureUtility.GetResxNameByValue("LBL_TOTALHOURS", false));
            Grid.SetRow(headerGrid, 0);
            grid.Children.Add(headerGrid);

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            if (SOWAddLineItemTotalHourList != null && SOWAddLineItemTotalHourList.Any())
            {
                var Grid_Units_Enteries = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(1)
                };
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                int rowCount = 0;
                // Entries are read in slices of three. Example: seven days plus Total is eight
                // entries, read as 0-2, 3-5 and 6-7. That gives three rows, with the Total in row
                // 2, column 1.
                for (var i = 0; i < SOWAddLineItemTotalHourList.Count; i = i + 3)
                {
                    List<SowTimesheetEntryDetailDisplay> sOWTimesheetDetailList = SOWAddLineItemTotalHourList.Skip(i).Take(3).ToList();
                    Grid_Units_Enteries.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto
                    });

                    int columnCount = 0;
                    foreach (var item in sOWTimesheetDetailList)
                    {
                        // Marks every footer entry disabled, overwriting the value LoadDetail
                        // derived from DayList.
                        item.IsDisabled = true;
                        var entryUnit = LabelEntryUnitUI(item);
                        Grid.SetColumn(entryUnit, columnCount);
                        Grid.SetRow(entryUnit, rowCount);
                        Grid_Units_Enteries.Children.Add(entryUnit);
                        columnCount++;
                    }
                    rowCount++;
                }
                Grid.SetRow(Grid_Units_Enteries, 1);
                grid.Children.Add(Grid_Units_Enteries);
            }

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var BoxView_Divider = new BoxView
            {
                Style = (Style)Application.Current.Resources["horizontalRule"]
            };
            Grid.SetRow(BoxView_Divider, 2);
            grid.Children.Add(BoxView_Divider);
            var Grid_Total_Hours_List = new Grid();
            int lableRow = 0;
            // Every pay code gets a line whether or not any panel uses it. A pay code no panel
            // uses shows the TotalHours set by CalculateSowAddLineTotalHour, which is 0.
            foreach (var item in EngagementPayCodeList)
            {
                Grid_Total_Hours_List.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                var Grid_Total_Hours_Entry = new Grid
                {
                    Style = (Style)Application.Current.Resources["formPage_readOnlyGroupInline_gridWrapper"]
                };
                // The AutomationIds embed the pay code type name, so pay codes sharing a name get
                // the same ids.
                var label = new Label
                {
                    AutomationId = $"Timesheet" + item.EngagementPayCodeTypeName + "Label",
                    FormattedText = $"{CultureUtility.GetResxNameByValue("Total", false)} {item.EngagementPayCodeTypeName}:",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"]
                };
                Grid.SetColumn(label, 0);
                Grid_Total_Hours_Entry.Children.Add(label);
                var TotalHoursEntryLabel = new Label
                {
                    AutomationId = $"Timesheet" + item.EngagementPayCodeTypeName + "ValueLabel",
                    Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data_2"],
                    BindingContext = item
                };
                TotalHoursEntryLabel.SetBinding(Label.TextProperty, "TotalHours");
                Grid.SetColumn(TotalHoursEntryLabel, 1);
                Grid_Total_Hours_Entry.Children.Add(TotalHoursEntryLabel);
                Grid.SetRow(Grid_Total_Hours_Entry, lableRow);
                Grid_Total_Hours_List.Children.Add(Grid_Total_Hours_Entry);
                lableRow++;
            }

            Grid.SetRow(Grid_Total_Hours_List, 3);
            grid.Children.Add(Grid_Total_Hours_List);
            return grid;
        }

        /// <summary>
        /// Footer cell with the day name in row 0 and the bound Units in row 1. The AutomationId
        /// includes the entry's TimesheetDate, so the daily cells get distinct ids.
        /// </summary>
        Grid LabelEntryUnitUI(SowTimesheetEntryDetailDisplay sOWTimesheetDetailDays)
        {
            var Sub_Units_Grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Sub_Units_Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Sub_Units_Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var label = new Label
            {
                AutomationId = $"TimesheetEngagementPayCodeTypeNameLabel",
                FormattedText = sOWTimesheetDetailDays.DayName,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"]
            };
            Grid.SetColumn(label, 0);
            Sub_Units_Grid.Children.Add(label);

            var unitsEntryLabel = new Label
            {
                AutomationId = $"TimesheetEngagementDateTypeNameLabel" + sOWTimesheetDetailDays.TimesheetDate,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BindingContext = sOWTimesheetDetailDays,
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data_2"],
            };

            unitsEntryLabel.SetBinding(Label.TextProperty, "Units");
            Grid.SetRow(unitsEntryLabel, 1);
            Sub_Units_Grid.Children.Add(unitsEntryLabel);

            return Sub_Units_Grid;
        }

        /// <summary>
        /// Read-only frame for one panel: pay code caption and value in rows 0-1, track code
        /// caption and value in rows 2-3, then the day grid in row 4. row tracks the next free row,
        /// and row definitions are added before each pair is placed.
        /// </summary>
        Frame LoadAddLineItemPanel(SOWAddLineItemEntryGroup sOWAddLineItemEntryGroup)
        {
            int row = 0;
            var frame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frame"]
            };

            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(10)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var payCodeCodeNameLabel = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label_2"],
                Text = CultureUtility.GetResxNameByValue("GRD_PAYCODE_HDR", false)
            };

            var payCodeCodeNameEntry = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"],
                BindingContext = sOWAddLineItemEntryGroup
            };
            payCodeCodeNameEntry.SetBinding(Label.TextProperty, "PayCodeCodeName");
            Grid.SetRow(payCodeCodeNameLabel, row);
            grid.Children.Add(payCodeCodeNameLabel);
            row++;

            Grid.SetRow(payCodeCodeNameEntry, row);
            grid.Children.Add(payCodeCodeNameEntry);
            row++;

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var trackCodeNameLabel = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label_2"],
                Text = CultureUtility.GetResxNameByValue("Track_Code", false)
            };

            var trackCodeNameEntry = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"],
                BindingContext = sOWAddLineItemEntryGroup,
            };
            trackCodeNameEntry.SetBinding(Label.TextProperty, "TrackCodeName");
            Grid.SetRow(trackCodeNameLabel, row);
            grid.Children.Add(trackCodeNameLabel);
            row++;

            Grid.SetRow(trackCodeNameEntry, row);
            grid.Children.Add(trackCodeNameEntry);
            row++;

            // Every panel built by AddNewLineItemInlist has at least its Total slot, so this
            // branch runs for each panel in this class.
            if (sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel != null && sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Any())
            {
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                var Grid_Units_Enteries = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(1)
                };
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Grid_Units_Enteries.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                int rowCount = 0;
                for (var i = 0; i < sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Count; i = i + 3)
                {
                    List<SowTimesheetEntryDetailDisplay> sOWTimesheetDetailList = sOWAddLineItemEntryGroup.SOWTimesheetDetailsResponseDetailModel.Skip(i).Take(3).ToList();
                    Grid_Units_Enteries.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto
                    });

                    int columnCount = 0;
                    foreach (var item in sOWTimesheetDetailList)
                    {
                        var entryUnit = EntryUnitUI(item);
                        // The Total slot is recognised by its localized name. With seven days it
                        // is index 7, so it lands in row 2, column 1 and spans columns 1 and 2.
                        if (item.DayName == CultureUtility.GetResxNameByValue("Total", false))
                        {
                            Grid.SetColumnSpan(entryUnit, 2);
                        }
                        Grid.SetColumn(entryUnit, columnCount);
                        Grid.SetRow(entryUnit, rowCount);
                        Grid_Units_Enteries.Children.Add(entryUnit);
                        columnCount++;
                    }
                    rowCount++;
                }
                Grid.SetRow(Grid_Units_Enteries, row);
                grid.Children.Add(Grid_Units_Enteries);
                row++;
            }

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Panel counterpart of LabelEntryUnitUI. It uses the panel label and data styles and gives
        /// every cell the same fixed AutomationIds.
        /// </summary>
        Grid EntryUnitUI(SowTimesheetEntryDetailDisplay sOWTimesheetDetailDays)
        {
            var Sub_Units_Grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Sub_Units_Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Sub_Units_Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var label = new Label
            {
                AutomationId = $"TimesheetEngagementPayCodeTypeNameLabel",
                FormattedText = sOWTimesheetDetailDays.DayName,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label_2"]
            };
            Grid.SetColumn(label, 0);
            Sub_Units_Grid.Children.Add(label);

            var unitsEntryLabel = new Label
            {
                AutomationId = $"TimesheetEntryPageEntryUnits",
                BindingContext = sOWTimesheetDetailDays,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"]
            };
            unitsEntryLabel.SetBinding(Label.TextProperty, "Units");
            Sub_Units_Grid.Children.Add(unitsEntryLabel);

            return Sub_Units_Grid;
        }

        /// <summary>
        /// Recomputes all totals from the panels. Each footer entry gets the sum of the matching
        /// slots across panels, then each pay code gets the sum of its panels' Total slots. Both
        /// passes overwrite rather than add, so repeated calls give the same result.
        /// </summary>
        private void CalculateSowAddLineTotalHour()
        {
            foreach (var item in SOWAddLineItemTotalHourList)
            {
                decimal totalHours = 0;
                foreach (var sowListItem in SOWAddLineItemEntryGroupList)
                {
                    // Slots are matched by TimesheetDate. The footer Total entry and every panel
                    // Total slot leave it unset, so the footer Total becomes the sum of the panel
                    // Totals. Example: two panels with Monday 8 and 4 and Totals 20 and 10 give
                    // Monday 12 and Total 30.
                    var list = sowListItem.SOWTimesheetDetailsResponseDetailModel.FirstOrDefault(x => x.TimesheetDate == item.TimesheetDate);
                    if (list != null)
                    {
                        totalHours += list.Units;
                    }
                }
                item.Units = totalHours;
            }

            foreach (var item in EngagementPayCodeList)
            {
                decimal totalHours = 0;
                // The filter tolerates a null panel or a null PayCodes. A panel whose pay code
                // lookup failed yields null here, so it is not counted under any pay code that has
                // an ID.
                foreach (SOWAddLineItemEntryGroup sowTimesheetLineItem in SOWAddLineItemEntryGroupList.Where(x =>  x?.PayCodes?.EngagementPaycodeID ==  item.EngagementPaycodeID))
                {
                    if (sowTimesheetLineItem != null && sowTimesheetLineItem.SOWTimesheetDetailsResponseDetailModel!= null && sowTimesheetLineItem.SOWTimesheetDetailsResponseDetailModel.Any())
                    {
                        // The last entry is only read when the panel list is non-empty. It depends
                        // on the panel holding one slot per day followed by Total, as built in
                        // AddNewLineItemInlist, whatever the number of days.
                        totalHours += sowTimesheetLineItem.SOWTimesheetDetailsResponseDetailModel.Last().Units; // Last Object is Total Hours
                    }
                }
                // Overwrites TotalHours, which the footer's pay-code value label is bound to.
                item.TotalHours = totalHours;
            }
        }

        /// <summary>
        /// Recounts the Total slot of the panel at the entry's PanelId, then recalculates every
        /// footer total. Only positive day units are summed, and the sum is written only when it is
        /// positive. A panel whose days are all zero or negative therefore keeps its previous
        /// Total. Example: days of 8, 0, -2 and 4 give 12.
        /// </summary>
        private void EntryCalculateTotalHours(SowTimesheetEntryDetailDisplay sowTimesheetEntryDetailDisplay)
        {
            if (sowTimesheetEntryDetailDisplay != null)
            {
                // PanelId indexes the panel list directly, so it must lie within the list. A Total
                // slot's PanelId is never set and keeps its default.
                var group = SOWAddLineItemEntryGroupList[sowTimesheetEntryDetailDisplay.PanelId];
                decimal dayUnits = 0;
                foreach (var item in group.SOWTimesheetDetailsResponseDetailModel)
                {
                    if (item.Units > 0 && item.DayName != CultureUtility.GetResxNameByValue("Total", false))
                    {
                        dayUnits += item.Units;
                    }
                    // One pass is enough because the Total slot is last, so dayUnits already holds
                    // every day's units when the Total slot is reached.
                    if (item.DayName == CultureUtility.GetResxNameByValue("Total", false) && dayUnits > 0)
                    {
                        item.Units = dayUnits;
                    }
                }
                CalculateSowAddLineTotalHour();
            }
        }
    }
}
