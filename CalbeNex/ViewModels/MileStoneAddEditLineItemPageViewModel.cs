/*
 * Runs a form for adding, editing or copying one milestone purchase-order line item. The
 * constructor settles the operation, builds the footer buttons and asks the host service for the
 * item's field metadata. A successful reply builds the form grid and fills the bound string and
 * drop-down properties. Track and tax codes are picked through a selection page fed from
 * SelectionList, and ItemSelectedCommand maps SelectedItem back onto the matching list entry. Save
 * validates the required fields and the engagement date limits, posts the values together with the
 * server's read-only amounts and user-defined fields, then pops back and reloads the list page.
 * The pickers, validation and save all read createEditLineItemResponse, which is set only by a
 * successful load.
 */
namespace CalbeNex.ViewModels
{
    #region Using Directives

    using Common.Enums;
    using Controls;
    using Models;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Utilities;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    #endregion

    /// <summary>   View model for adding, editing or copying a milestone line item. </summary>
    public class MileStoneAddEditLineItemPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Set from the constructor flag. It picks the copy service action, and it decides whether
        /// a failed load navigates back.
        /// </summary>
        private bool isCopy;
        /// <summary>
        /// The caller's line item. The constructor overwrites its ControlModeId with the operation,
        /// both service requests send it, and for add Save zeroes its PurchaseOrderLineItemID
        /// before sending.
        /// </summary>
        private POLineItem poLineItem;
        /// <summary>
        /// Add, edit or copy, and Copy wins whenever isCopy is true. It decides whether values are
        /// prefilled, whether the last-updated text shows, whether the order id is blanked and how
        /// many pages Save pops.
        /// </summary>
        private OperationType operationType;
        /// <summary>
        /// Reply from the load, holding the track and tax code lists, the selected ids, the field
        /// metadata and the user-defined fields. It stays null until a load succeeds.
        /// </summary>
        private CreateEditLineItemResponse createEditLineItemResponse;
        /// <summary>
        /// Optional list page that is reset and reloaded after a successful save. When it is null,
        /// that refresh is skipped.
        /// </summary>
        private MilestoneLineItemListPageViewModel milestoneLineItemListPageVM;
        /// <summary>
        /// Chooses which type Validation casts App.ApplicationDataViewModel to when it reads the
        /// engagement start and end dates.
        /// </summary>
        private bool isFromApprove;
        private MilestoneLineItemField _poLineItems;
        private string _description;
        private DropDownItem _trackCode;
        private DropDownItem _taxCode;
        private string _polAmount;
        private string _pOLStartDate;
        private string _pOLEstimatedCompletionDate;
        private string _pOLActualCompletionDate;
        /// <summary>
        /// Opacity bound to the start date picker. It starts at 1.0, and LoadAddEditCopyUI lowers
        /// it to 0.5 when the field cannot be modified; nothing here raises it again.
        /// </summary>
        private double _startdateOpacity = 1.0;
        /// <summary>
        /// Same rule as the start date opacity, for the estimated completion date picker.
        /// </summary>
        private double _estimatedOpacity = 1.0;
        /// <summary>
        /// Same rule, for the actual completion date picker.
        /// </summary>
        private double _actualComOpacity = 1.0;

        /// <summary>   Initializes a new instance of the <see cref="MileStoneAddEditLineItemPageViewModel"/> class. </summary>
        public MileStoneAddEditLineItemPageViewModel(OperationType oprationtype, POLineItem poLineItem, bool isCopy = false, bool isFromAppove = false, MilestoneLineItemListPageViewModel milestoneLineItemListPageViewModel = null)
        {
            try
            {
                // The header is chosen from the ControlModeId passed in, before the assignment
                // below overwrites it. For example, an incoming 3 or 4 gives Edit_Milestone, and
                // any other value gives Add_Milestone, whatever oprationtype says.
                DetailPageHeader = poLineItem.ControlModeId == 3 || poLineItem.ControlModeId == 4 ? CultureUtility.GetResxNameByValue("Edit_Milestone") : CultureUtility.GetResxNameByValue("Add_Milestone");
                this.operationType = oprationtype;
                // The copy flag overrides the passed operation type, so a caller that passes Edit
                // with isCopy true gets copy behaviour everywhere.
                if (isCopy) { this.operationType = OperationType.Copy; }
                this.isCopy = isCopy;
                this.poLineItem = poLineItem;
                // Stores the numeric value of the final operation in the item, so the request
                // built by LoadMileStoneLineItem tells the service which mode is wanted.
                this.poLineItem.ControlModeId = (int)operationType;
                this.isFromApprove = isFromAppove;
                this.milestoneLineItemListPageVM = milestoneLineItemListPageViewModel;
                // The footer is built before the load starts, so Cancel and Save are on screen
                // while the reply is pending. Save depends on createEditLineItemResponse, which is
                // still null until that reply arrives.
                this.LoadFooterButton();
                // Starts the asynchronous load. The form grid is built only in its callback, so
                // the page body stays empty until then.
                LoadMileStoneLineItem();
            }
            catch (Exception exception)
            {
                // Any exception, including one from a null poLineItem at the header check, is
                // logged and swallowed. The view model can then be left only partly set up.
                LoggerService.LogException(exception);
            }
        }

        public MilestoneLineItemField PoLineItems
        {
            get
            {
                // Creates an empty MilestoneLineItemField on first read, and again after null is
                // assigned, so reads never return null.
                return _poLineItems ?? (_poLineItems = new MilestoneLineItemField());
            }
            set
            {
                SetProperty(ref _poLineItems, value);
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value);
            }
        }

        public DropDownItem TrackCode
        {
            get
            {
                return _trackCode;
            }
            set
            {
                SetProperty(ref _trackCode, value);
            }
        }

        public DropDownItem TaxCode
        {
            get
            {
                return _taxCode;
            }
            set
            {
                SetProperty(ref _taxCode, value);
            }
        }

        public string POLAmount
        {
            get
            {
                return _polAmount;
            }
            set
            {
                // Input passes through EntryTextValidation.AllowNumeric before SetNumericProperty
                // stores it. The stored text is therefore the filtered form of what was typed,
                // which is also what Validation and Save read.
                SetNumericProperty(ref _polAmount, EntryTextValidation.AllowNumeric(value));
            }
        }

        /// <summary>
        /// Dates are held as the display strings the pickers bind to. Validation parses them with
        /// GetDateValueInEnglish, and Save converts them with GetDateValueStringInEnglish.
        /// </summary>
        public string POLStartDate
        {
            get
            {
                return _pOLStartDate;
            }
            set
            {
                SetProperty(ref _pOLStartDate, value);
            }
        }

        public string POLEstimatedCompletionDate
        {
            get
            {
                return _pOLEstimatedCompletionDate;
            }
            set
            {
                SetProperty(ref _pOLEstimatedCompletionDate, value);
            }
        }

        public string POLActualCompletionDate
        {
            get
            {
                return _pOLActualCompletionDate;
            }
            set
            {
                SetProperty(ref _pOLActualCompletionDate, value);
            }
        }

        public double StartDateOpacity
        {
            get
            {
                return _startdateOpacity;
            }
            set
            {
                SetProperty(ref _startdateOpacity, value);
            }
        }

        public double EstimateOpacity
        {
            get
            {
                return _estimatedOpacity;
            }
            set
            {
                SetProperty(ref _estimatedOpacity, value);
            }
        }
        public double ActualComOpacity
        {
            get
            {
                return _actualComOpacity;
            }
            set
            {
                SetProperty(ref _actualComOpacity, value);
            }
        }

        #region AddEditCopy
        private Grid _addEditCopyContent;

        /// <summary>
        /// Grid holding every form row. LoadAddEditCopyUI replaces it on each successful load.
        /// </summary>
        public Grid AddEditCopyContent
        {
            get
            {
                return _addEditCopyContent;
            }

            set
            {
                SetProperty(ref _addEditCopyContent, value);
            }
        }
        #endregion AddEditCopy

        #region FooterButtonsContent
        private Grid _footerButtonsContent;

        public Grid FooterButtonsContent
        {
            get
            {
                // Created lazily so the footer always has a grid to add buttons to, even before
                // LoadFooterButton replaces it.
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }
        #endregion

        #region AddEdits
        private ScrollView _detailsContentScrollview;

        public ScrollView DetailsContentScrollview
        {
            get
            {
                return _detailsContentScrollview ?? (_detailsContentScrollview = new ScrollView());
            }

            set
            {
                // A null assignment is ignored, so the getter keeps returning the existing or
                // lazily created ScrollView that LoadAddEditCopyUI fills.
                if (value != null)
                {
                    this.SetProperty(ref _detailsContentScrollview, value);
                }
            }
        }

        private ContentView _detailsContent;

        /// <summary>
        /// Wrapper set as the scroll view's content. LoadAddEditCopyUI creates a new one each load
        /// and puts the stack layout inside it.
        /// </summary>
        public ContentView DetailsContent
        {
            get
            {
                return _detailsContent;
            }

            set
            {
                SetProperty(ref _detailsContent, value);
            }
        }


        private StackLayout _detailsStackLayout;

        /// <summary>
        /// Stack layout holding the form grid. It is recreated per load, so old rows are not kept.
        /// </summary>
        public StackLayout DetailsStackLayout
        {
            get
            {
                return _detailsStackLayout;
            }
            set
            {
                SetProperty(ref _detailsStackLayout, value);
            }
        }
        #endregion AddEdits

        #region Navigation logic for detail views

        #region Button Actions

        private ICommand _clearCommand;
        private ICommand _itemSelectedCommand;
        private ICommand _trackTaxCodeCommand;
        private ICommand _saveCommand;

        public ICommand ClearCommand
        {
            get
            {
                // Built once on first read. The parameter is the field key "track" or "taxcode",
                // which matches the CommandParameter given to each drop-down.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set
            {
                _clearCommand = value;
            }
        }

        public ICommand ItemSelectedCommand
        {
            get
            {
                // Built once on first read. The parameter chooses which code receives the entry
                // chosen on the selection page.
                return _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            }
            set
            {
                _itemSelectedCommand = value;
            }
        }

        public ICommand TrackTaxCodeCommand
        {
            get
            {
                // Opens the picker for one code. It fills SelectionList, SelectionType and
                // TitleName from the loaded response, then navigates with this view model as the
                // source. An unknown option does nothing, and before a load completes the null
                // response throws, which is logged.
                return _trackTaxCodeCommand ?? (_trackTaxCodeCommand = new Command<string>((string option) =>
                {
                    try
                    {
                        switch (option)
                        {
                            case "track":
                                // The track list is placed in SelectionList, so the lookup in
                                // HandleItemSelectedCommand searches this list while the track
                                // picker is open.
                                this.SelectionList = createEditLineItemResponse.TrackCodeSelectList.ToObservableCollection();
                                SelectionType = "track";
                                TitleName = CultureUtility.GetResxNameByValue("Select_Track_Code");
                                // All selection state is set before navigating, so it is in place
                                // when the selection page opens.
                                AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                                break;
                            case "taxcode":
                                // The tax list replaces SelectionList, so SelectionList always
                                // holds whichever list was opened last.
                                this.SelectionList = createEditLineItemResponse.TaxTrackCodeSelectList.ToObservableCollection();
                                SelectionType = "taxcode";
                                TitleName = CultureUtility.GetResxNameByValue("Select_Tax_Track_Code");
                                AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                                break;

                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _trackTaxCodeCommand = value;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new Command(() =>
                {
                    try
                    {
                        // Save runs inside the command, so an exception from it is logged instead
                        // of propagated. For example, Convert.ToInt32 on a non-numeric code value
                        // would throw here.
                        Save();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _saveCommand = value;
            }
        }
        #endregion Button Actions
        #endregion

        #region Service Call
        private void LoadMileStoneLineItem()
        {
            // Guards against overlapping loads: a call made while busy returns without sending a
            // request. IsBusy is cleared only in the callback's finally.
            if (this.IsBusy) { return; }
            this.IsBusy = true;
            string actionName = string.Empty;
            // Copy uses its own service action. Add and edit share CreateEditLineItemRequest, and
            // the mode travels in poLineItem.ControlModeId.
            if (isCopy)
            {
                actionName = "CopyEngagementMilestonePOLineItemsRequest";
            }
            else
            {
                actionName = "CreateEditLineItemRequest";
            }

            CreateEditLineItemRequest createEditLineItemRequest = new CreateEditLineItemRequest()
            {
                POLineItem = poLineItem,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            // The callback builds the UI first and fills the values afterwards. Controls bind by
            // property name, so values set after they are created still reach them.
            ServiceCaller.CallHostService<CreateEditLineItemRequest, CreateEditLineItemResponse>(createEditLineItemRequest, actionName, response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Stored first, because LoadAddEditCopyUI, LoadDefaultData, the pickers,
                        // Validation and Save all read it.
                        createEditLineItemResponse = response;

                        this.PoLineItems = createEditLineItemResponse.PoLineItems;
                        LoadAddEditCopyUI();
                        // Copy and edit prefill the editable properties from the server values;
                        // add leaves title, description, amount and dates empty.
                        if (operationType != OperationType.Add)
                        {
                            LoadDefaultData();
                        }
                        else
                        {
                            #region Track code
                            if (createEditLineItemResponse != null && createEditLineItemResponse.TrackCodeSelectList != null && createEditLineItemResponse.TrackCodeSelectList.Any())
                            {
                                // For add the track code defaults to the first entry in the
                                // list, not to the server's selected id as copy and edit do.
                                TrackCode = createEditLineItemResponse.TrackCodeSelectList.FirstOrDefault();
                            }
                            #endregion Track code

                            #region Tax code
                            if (createEditLineItemResponse != null && createEditLineItemResponse.TaxTrackCodeSelectList != null && createEditLineItemResponse.TaxTrackCodeSelectList.Any())
                            {
                                // For add, the tax code is matched to the server's selected id
                                // ignoring case. For example, SelectedTaxTrackCodeId 7 matches an
                                // entry whose Value is "7". With no match TaxCode stays null, and
                                // Validation then reports the tax code as required.
                                TaxCode = createEditLineItemResponse.TaxTrackCodeSelectList.FirstOrDefault(x => x.Value.Equals(createEditLineItemResponse.SelectedTaxTrackCodeId.ToString(), StringComparison.OrdinalIgnoreCase));
                            }
                            #endregion Tax code

                            // Clears the last-updated text for add; the label built above
                            // already shows empty for this mode.
                            this.PoLineItems.Updated = string.Empty;
                        }
                    }
                    else
                    {
                        // On failure the server messages are shown. Only copy navigates back; add
                        // and edit stay on a page with no form grid.
                        DialogService.ShowMessage(response, string.Empty);
                        if (isCopy)
                        {
                            AppNavigationService.GoBack();
                        }
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.LogException(exception);
                }
                finally
                {
                    // Cleared in finally, so a failed reply or an exception in the callback does
                    // not leave the page busy and blocking later loads or saves.
                    IsBusy = false;
                }
            });
        }
        #endregion Service Call
        /// <summary>   Load add edit copy user interface. </summary>
        private void LoadAddEditCopyUI()
        {
            // A new content view is placed into the scroll view each time, so a repeat load
            // replaces the old form instead of adding to it.
            DetailsContent = new ContentView();
            DetailsContentScrollview.Content = DetailsContent;
            DetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            DetailsStackLayout = new StackLayout();
            Grid mainGrid = new Grid()
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
            };

            AddEditCopyContent = mainGrid;

            // Three fixed rows for the order id label, Last Updated By and Last Updated.
            AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The rows defined here must stay in step with the controls placed below: two rows for
            // each labelled field, one for each drop-down, and one for the UDF list. For example,
            // with every field visible there are 3 + 2 + 2 + 1 + 1 + 2 + 2 + 2 + 2 + 1 = 18 rows,
            // numbered 0 to 17, and the UDF list lands in row 17.
            if (PoLineItems != null)
            {
                if (PoLineItems.POLTitle != null && PoLineItems.POLTitle.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.POLDescription != null && PoLineItems.POLDescription.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.TrackCodeName != null && PoLineItems.TrackCodeName.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.TaxTrackCodeName != null && PoLineItems.TaxTrackCodeName.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.POLAmount != null && PoLineItems.POLAmount.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.POLStartDate != null && PoLineItems.POLStartDate.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (PoLineItems.POLEstimatedCompletionDate != null && PoLineItems.POLEstimatedCompletionDate.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                if (PoLineItems.POLActualCompletionDate != null && PoLineItems.POLActualCompletionDate.IsVisible)
                {
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // Last row, for the user-defined field list, which is always added.
                AddEditCopyContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Advanced after each control in the same order as the definitions above. Adding a
                // field here without its row definition, or the reverse, shifts every later
                // control.
                int row = 0;

                #region WELNEVIK Label
                WELNEVIKLabel newforOpenServiceInvoiceItemBinding = new WELNEVIKLabel()
                {
                    PageType = "Detail",
                };
                if (operationType == OperationType.Add)
                {
                    // For add, the order id is blanked on the field object itself, so the label
                    // and anything else reading PoLineItems see it empty. POLineItemOrderId is
                    // read without a null check.
                    PoLineItems.POLineItemOrderId.FieldValue = string.Empty;
                }

                // The order id field object is handed to the label as its data.
                newforOpenServiceInvoiceItemBinding.WELNEVIKData = PoLineItems.POLineItemOrderId;

                Grid.SetRow(newforOpenServiceInvoiceItemBinding, row);
                AddEditCopyContent.Children.Add(newforOpenServiceInvoiceItemBinding);
                row++;
                #endregion
                #region Last Updated By
                SmartContentPageLabel smartContentPageLabelForLastUpdatedBy = new SmartContentPageLabel()
                {
                    Caption = CultureUtility.GetResxNameByValue("Last_Updated_By"),

                    AutomationId = "MilestoneAddEditLineItemLastUpdatedByLabel",
                    Text = PoLineItems.UpdatedBy
                };
                // Shows the server's UpdatedBy in every mode, unlike the Last Updated label below.
                Grid.SetRow(smartContentPageLabelForLastUpdatedBy, row);
                AddEditCopyContent.Children.Add(smartContentPageLabelForLastUpdatedBy);
                row++;
                #endregion


                #region Last Updated
                SmartContentPageLabel smartContentPageLabelForLastUpdated = new SmartContentPageLabel()
                {
                    Caption = CultureUtility.GetResxNameByValue("Last_Updated"),
                    AutomationId = "MilestoneAddEditLineItemLastUpdatedLabel",
                    Text = operationType == OperationType.Copy ? PoLineItems.Updated : string.Empty
                };
                Grid.SetRow(smartContentPageLabelForLastUpdated, row);
                AddEditCopyContent.Children.Add(smartContentPageLabelForLastUpdated);
                row++;
                #endregion Last Updated


                #region POL Title
                if (PoLineItems.POLTitle != null && PoLineItems.POLTitle.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLTitle.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLTitleLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    TelnotraEntry txtPOLTitle = new TelnotraEntry()
                    {
                        EntryStyle = "entryText",
                        AutomationId = "MilestoneAddEditLineItemPOTitleEntry"
                    };
                    // Binds by path to Title, which Validation and Save read. For edit and copy,
                    // LoadDefaultData fills it from POLTitle.FieldValue; for add it starts empty.
                    txtPOLTitle.SetBinding(TelnotraEntry.TextProperty, "Title");
                    Grid.SetRow(txtPOLTitle, row);
                    AddEditCopyContent.Children.Add(txtPOLTitle);
                    row++;
                }
                #endregion POL Title

                #region Description
                if (PoLineItems.POLDescription != null && PoLineItems.POLDescription.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLDescription.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLDescriptionLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    TelnotraEntry txtPOLDescription = new TelnotraEntry()
                    {
                        EntryStyle = "entryText",
                        AutomationId = "MilestoneAddEditLineItemPODescriptionEntry"
                    };
                    // Binds to Description, which LoadDefaultData fills for edit and copy and
                    // Validation requires.
                    txtPOLDescription.SetBinding(TelnotraEntry.TextProperty, "Description");
                    Grid.SetRow(txtPOLDescription, row);
                    AddEditCopyContent.Children.Add(txtPOLDescription);
                    row++;
                }
                #endregion Description

                #region Track Code
                if (PoLineItems.TrackCodeName != null && PoLineItems.TrackCodeName.IsVisible)
                {
                    // Tapping runs TrackTaxCodeCommand with "track", and clearing runs
                    // ClearCommand with "track". The text binds to TrackCode.Name, so a selection
                    // or a clear shows as soon as TrackCode changes.
                    TelnotraDropDownEntry dropDownEntryTrackCode = new TelnotraDropDownEntry()
                    {
                        Caption = PoLineItems.TrackCodeName.Caption,
                        TappedCommand = TrackTaxCodeCommand,
                        TappedCommandParameter = "track",
                        ClearCommand = ClearCommand,
                        CommandParameter = "track",
                        AutomationId = "MilestoneAddEditLineItemTrackCodeNameEntry"
                    };
                    dropDownEntryTrackCode.SetBinding(TelnotraDropDownEntry.TextProperty, "TrackCode.Name");
                    Grid.SetRow(dropDownEntryTrackCode, row);
                    AddEditCopyContent.Children.Add(dropDownEntryTrackCode);
                    row++;
                }
                #endregion Track Code

                #region Tax
                if (PoLineItems.TaxTrackCodeName != null && PoLineItems.TaxTrackCodeName.IsVisible)
                {
                    // Same wiring as the track drop-down, but with the "taxcode" key and text
                    // bound to TaxCode.Name.
                    TelnotraDropDownEntry dropDownEntryTaxCode = new TelnotraDropDownEntry()
                    {
                        Caption = PoLineItems.TaxTrackCodeName.Caption,
                        TappedCommand = TrackTaxCodeCommand,
                        TappedCommandParameter = "taxcode",
                        ClearCommand = ClearCommand,
                        CommandParameter = "taxcode",
                        AutomationId = "MilestoneAddEditLineItemTaxTrackCodeNameEntry"
                    };
                    dropDownEntryTaxCode.SetBinding(TelnotraDropDownEntry.TextProperty, "TaxCode.Name");
                    Grid.SetRow(dropDownEntryTaxCode, row);
                    AddEditCopyContent.Children.Add(dropDownEntryTaxCode);
                    row++;
                }
                #endregion Tax

                #region POL Amount
                if (PoLineItems.POLAmount != null && PoLineItems.POLAmount.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLAmount.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLAmountLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    // Numeric keyboard and a 24-character limit. The text binds to POLAmount, so
                    // each edit goes through that setter's filtering.
                    TelnotraEntry txtPOLAmount = new TelnotraEntry()
                    {
                        EntryStyle = "entryText",
                        KeyboardType = Keyboard.Numeric,
                        MaxLength = 24,
                        AutomationId = "MilestoneAddEditLineItemPOLAmountEntry"
                    };
                    txtPOLAmount.SetBinding(TelnotraEntry.TextProperty, "POLAmount");
                    Grid.SetRow(txtPOLAmount, row);
                    AddEditCopyContent.Children.Add(txtPOLAmount);
                    row++;
                }
                #endregion POL Amount

                #region POL Start Date
                if (PoLineItems.POLStartDate != null && PoLineItems.POLStartDate.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLStartDate.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLStartDateLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    // Picker showing its date as dd-MMM-yy, with the localized placeholder shown
                    // while the bound string is empty.
                    TelnotraDatePicker txtPOLStartDate = new TelnotraDatePicker()
                    {
                        DateFormate = "dd-MMM-yy",
                        Style = (Style)Application.Current.Resources["FilterPageReadOnlyaEntry"],
                        PlaceHolder = CultureUtility.GetResxNameByValue("SelectWithDots"),
                        AutomationId = "MilestoneAddEditLineItemPOLStartDateDatePicker"
                    };
                    txtPOLStartDate.SetBinding(TelnotraDatePicker.TextProperty, "POLStartDate");
                    // Opacity is bound to the view model instead of set on the control, so dimming
                    // follows StartDateOpacity.
                    txtPOLStartDate.SetBinding(Label.OpacityProperty, "StartDateOpacity");


                    // A field that cannot be modified is dimmed to half opacity and disabled. It
                    // still shows its prefilled value, and Validation and Save still use it.
                    if (!PoLineItems.POLStartDate.IsModify)
                    {
                        StartDateOpacity = 0.5;
                    }

                    txtPOLStartDate.IsEnabled = PoLineItems.POLStartDate.IsModify;
                    Grid.SetRow(txtPOLStartDate, row);
                    AddEditCopyContent.Children.Add(txtPOLStartDate);
                    row++;
                }
                #endregion POL Start Date

                #region POL Estimated Completion Date
                if (PoLineItems.POLEstimatedCompletionDate != null && PoLineItems.POLEstimatedCompletionDate.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLEstimatedCompletionDate.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLEstimatedCompletionDateLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    TelnotraDatePicker txtPOLEstimatedCompletionDate = new TelnotraDatePicker()
                    {
                        DateFormate = "dd-MMM-yy",
                        Style = (Style)Application.Current.Resources["FilterPageReadOnlyaEntry"],
                        PlaceHolder = CultureUtility.GetResxNameByValue("SelectWithDots"),
                        AutomationId = "MilestoneAddEditLineItemPOLEstimatedCompletionDateDatePicker"
                    };
                    txtPOLEstimatedCompletionDate.SetBinding(TelnotraDatePicker.TextProperty, "POLEstimatedCompletionDate");
                    // Same dimming and disabling rule, driven by EstimateOpacity and the field's
                    // IsModify.
                    txtPOLEstimatedCompletionDate.SetBinding(Label.OpacityProperty, "EstimateOpacity");

                    if (!PoLineItems.POLEstimatedCompletionDate.IsModify)
                    {
                        EstimateOpacity = 0.5;
                    }
                    txtPOLEstimatedCompletionDate.IsEnabled = PoLineItems.POLEstimatedCompletionDate.IsModify;
                    Grid.SetRow(txtPOLEstimatedCompletionDate, row);
                    AddEditCopyContent.Children.Add(txtPOLEstimatedCompletionDate);
                    row++;
                }
                #endregion POL Estimated Completion Date

                #region POL Actual Completion Date
                if (PoLineItems.POLActualCompletionDate != null && PoLineItems.POLActualCompletionDate.IsVisible)
                {
                    Label label = new Label
                    {
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        FormattedText = PoLineItems.POLActualCompletionDate.Caption,
                        AutomationId = "MilestoneAddEditLineItemPOLActualCompletionDateLabel"
                    };
                    Grid.SetRow(label, row);
                    AddEditCopyContent.Children.Add(label);
                    row++;
                    TelnotraDatePicker txtPOLActualCompletionDate = new TelnotraDatePicker()
                    {
                        DateFormate = "dd-MMM-yy",
                        Style = (Style)Application.Current.Resources["FilterPageReadOnlyaEntry"],
                        PlaceHolder = CultureUtility.GetResxNameByValue("SelectWithDots"),
                        AutomationId = "MilestoneAddEditLineItemPOLActualCompletionDateDatePicker"
                    };
                    txtPOLActualCompletionDate.SetBinding(TelnotraDatePicker.TextProperty, "POLActualCompletionDate");
                    // Same rule for the actual completion date, driven by ActualComOpacity.
                    txtPOLActualCompletionDate.SetBinding(Label.OpacityProperty, "ActualComOpacity");
                    if (!PoLineItems.POLActualCompletionDate.IsModify)
                    {
                        ActualComOpacity = 0.5;
                    }
                    txtPOLActualCompletionDate.IsEnabled = PoLineItems.POLActualCompletionDate.IsModify;
                    Grid.SetRow(txtPOLActualCompletionDate, row);
                    AddEditCopyContent.Children.Add(txtPOLActualCompletionDate);
                    row++;
                }
                #endregion POL Actual Completion Date

                #region UDF
                // The UDF control gets PoLineItems.UserDefinedFields. Save sends the list read
                // from createEditLineItemResponse.PoLineItems, the object PoLineItems was set from
                // during the load.
                TelnotraUDFListControl telnotraUDFListControlPLineItems = new TelnotraUDFListControl()
                {
                    UDFEditList = PoLineItems.UserDefinedFields,
                    AutomationId = "MilestoneAddEditLineItemUserDefinedFields"
                };
                Grid.SetRow(telnotraUDFListControlPLineItems, row);
                AddEditCopyContent.Children.Add(telnotraUDFListControlPLineItems);

                #endregion UDF
                // The grid goes into the new stack layout, and the stack becomes the content
                // view's content, completing the chain from scroll view to grid.
                this.DetailsStackLayout.Children.Add(AddEditCopyContent);
                DetailsContent.Content = DetailsStackLayout;
            }
        }

        /// <summary>
        /// Copies the server's field values into the editable properties for copy and edit. Fields
        /// absent from the response keep their current values, and the track and tax codes become
        /// null when no list entry matches the selected id.
        /// </summary>
        private void LoadDefaultData()
        {

            if (PoLineItems.POLTitle != null)
            {
                // Only fields the server described are copied. On a first load the others stay
                // null, which Validation reports as missing where they are required.
                this.Title = PoLineItems.POLTitle.FieldValue;
            }
            if (PoLineItems.POLDescription != null)
            {
                this.Description = PoLineItems.POLDescription.FieldValue;
            }
            if (createEditLineItemResponse.TrackCodeSelectList != null && createEditLineItemResponse.TrackCodeSelectList.Any())
            {
                // Matches the entry whose Value string equals the selected id exactly. For
                // example, SelectedTrackCodeId 12 needs Value "12", and no match leaves TrackCode
                // null.
                TrackCode = createEditLineItemResponse.TrackCodeSelectList.Where(p => p.Value == createEditLineItemResponse.SelectedTrackCodeId.ToString()).FirstOrDefault();
            }
            if (createEditLineItemResponse.TaxTrackCodeSelectList != null && createEditLineItemResponse.TaxTrackCodeSelectList.Any())
            {
                // Exact match as for the track code, unlike the case-insensitive lookup used for
                // add.
                TaxCode = createEditLineItemResponse.TaxTrackCodeSelectList.Where(p => p.Value == createEditLineItemResponse.SelectedTaxTrackCodeId.ToString()).FirstOrDefault();
            }

            if (PoLineItems.POLAmount != null)
            {
                // The amount passes through the POLAmount setter, so it gets the same numeric
                // filtering as typed input.
                this.POLAmount = PoLineItems.POLAmount.FieldValue;
            }
            if (PoLineItems.POLStartDate != null)
            {
                // Dates are copied as the server's strings, and the pickers bind to them as-is.
                this.POLStartDate = PoLineItems.POLStartDate.FieldValue;
            }
            if (PoLineItems.POLEstimatedCompletionDate != null)
            {
                this.POLEstimatedCompletionDate = PoLineItems.POLEstimatedCompletionDate.FieldValue;
            }
            if (PoLineItems.POLActualCompletionDate != null)
            {
                this.POLActualCompletionDate = PoLineItems.POLActualCompletionDate.FieldValue;
            }
        }

        private void Save()
        {

            string errorMeassage;

            // Validation runs before the busy check, so an invalid form shows its message even
            // while a save is pending.
            if (this.Validation(out errorMeassage))
            {
                // The busy guard stops a second submission while one is in flight. IsBusy is
                // cleared in the callback's finally.
                if (this.IsBusy) { return; }
                this.IsBusy = true;

                // Title, description and amount come from the form, while the released, invoiced
                // and remaining amounts are echoed from the loaded response, or empty when absent.
                // An unset track code sends -1 and an unset tax code sends 0; for example, a
                // TrackCode with Value "12" sends 12.
                SaveLineItemRequest saveLineItemRequest = new SaveLineItemRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    POLineItem = poLineItem,
                    POLTitle = this.Title,
                    POLDescription = this.Description,
                    POLAmount = this.POLAmount,
                    POLAmountReleasedForInvoicing = createEditLineItemResponse != null && createEditLineItemResponse.PoLineItems != null && createEditLineItemResponse.PoLineItems.POLAmountReleasedForInvoicing != null ? createEditLineItemResponse.PoLineItems.POLAmountReleasedForInvoicing.FieldValue : string.Empty,
                    POLAmountInvoiced = createEditLineItemResponse != null && createEditLineItemResponse.PoLineItems != null && createEditLineItemResponse.PoLineItems.POLAmountInvoiced != null ? createEditLineItemResponse.PoLineItems.POLAmountInvoiced.FieldValue : string.Empty,
                    POLAmountRemaining = createEditLineItemResponse != null && createEditLineItemResponse.PoLineItems != null && createEditLineItemResponse.PoLineItems.POLAmountRemaining != null ? createEditLineItemResponse.PoLineItems.POLAmountRemaining.FieldValue : string.Empty,
                    POLStartDate = CultureUtility.GetDateValueStringInEnglish(this.POLStartDate),
                    POLEstimatedCompletionDate = CultureUtility.GetDateValueStringInEnglish(this.POLEstimatedCompletionDate),
                    POLActualCompletionDate = CultureUtility.GetDateValueStringInEnglish(this.POLActualCompletionDate),
                    TrackCodeId = TrackCode != null && !string.IsNullOrEmpty(TrackCode.Value) ? Convert.ToInt32(TrackCode.Value) : -1,
                    TaxTrackCodeId = TaxCode != null && !string.IsNullOrEmpty(TaxCode.Value) ? Convert.ToInt32(TaxCode.Value) : 0,
                    UserDefinedFields = createEditLineItemResponse.PoLineItems.UserDefinedFields
                };
                if (operationType == OperationType.Add)
                {
                    // For add, the id is forced to 0 on the shared poLineItem before sending,
                    // whatever the caller passed in.
                    saveLineItemRequest.POLineItem.PurchaseOrderLineItemID = 0;
                }
                ServiceCaller.CallHostService<SaveLineItemRequest, ResponseBase>(saveLineItemRequest, "SaveLineItemRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The success message is shown before navigating.
                            DialogService.InfoDailog(
                                    CultureUtility.GetResxNameByValue("MILESTONELI_INSERT_SUCESS"), "Alert");
                            // Pops two pages for add and three for edit and copy. These counts
                            // must match how each mode reaches this page.
                            AppNavigationService.GoBack();
                            AppNavigationService.GoBack();
                            if (operationType != OperationType.Add)
                            {
                                AppNavigationService.GoBack();
                            }
                            if (this.milestoneLineItemListPageVM != null)
                            {
                                // Resets the list page's collection, temporary list and record
                                // count before reloading, so the reload starts from empty instead
                                // of appending to the old rows.
                                this.milestoneLineItemListPageVM.MileStoneLineItemCollection = new ObservableCollection<MilestoneItemField>();
                                this.milestoneLineItemListPageVM.TempPOItemsMilestoneFieldCollection = new List<MilestoneItemField>();
                                this.milestoneLineItemListPageVM.RecordCount = 0;
                                this.milestoneLineItemListPageVM.LoadEngagementLineItem(false);
                            }
                        }
                        else
                        {
                            // For the one message key whose text arrived empty, fixed English text
                            // is filled in before display. All other messages are shown as the
                            // server sent them.
                            response.ResultMessages.Where(result => result.Key == "Engagement_Owner_Inactive_ServiceInvoice" && result.Message == string.Empty).ForEach(result => result.Message = "Service Invoice cannot be submitted for approval. Manager assigned on the engagement is inactive.");
                            DialogService.ShowMessage(response, string.Empty);
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception);
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });
            }
            else
            {
                // When validation fails, the first error is shown, nothing is sent and IsBusy is
                // left untouched.
                DialogService.InfoDailog(errorMeassage, string.Empty);
            }
        }

        /// <summary>   Validation. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        private bool Validation(out string errorMessage)
        {
            // Stays false unless every check passes. Each failing branch leaves errorMessage set.
            bool result = false;
            errorMessage = string.Empty;
            // At most one of the two casts succeeds. If the stored object is neither type, both
            // engagement dates stay null or empty, and every engagement date check below is
            // skipped.
            SOWEngagementDetailsResponse sowEngagementDetailsResponse = App.ApplicationDataViewModel as SOWEngagementDetailsResponse;
            SOWEngagementInfo sowEngagementInfo = App.ApplicationDataViewModel as SOWEngagementInfo;
            string engagementStartdate = string.Empty;
            string engagementEnddate = string.Empty;
            // Approval flows read the dates from SOWEngagementInfo; all other flows read them from
            // SOWEngagementDetailsResponse.
            if (isFromApprove)
            {
                engagementStartdate = sowEngagementInfo?.StartDate.FieldValue;
                engagementEnddate = sowEngagementInfo?.EndDate.FieldValue;
            }
            else
            {
                engagementStartdate = sowEngagementDetailsResponse?.StartDate.FieldValue;
                engagementEnddate = sowEngagementDetailsResponse?.EndDate.FieldValue;
            }

            // Required fields are checked in a fixed order, and only the first missing one is
            // reported. The actual completion date is not required.
            if (string.IsNullOrEmpty(Title))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Title_Required");
            }
            else if (string.IsNullOrEmpty(Description))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Description_Required");
            }
            else if (string.IsNullOrEmpty(POLAmount))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Amount_Required");
            }
            else if ((createEditLineItemResponse.TrackCodeSelectList != null && createEditLineItemResponse.TrackCodeSelectList.Any() &&
                    TrackCode == null) || (TrackCode != null && string.IsNullOrEmpty(TrackCode.Value)))
            {
                // The track code is required only when the server offered a non-empty list, or
                // when the chosen entry has an empty Value. With a missing or empty list, a null
                // code passes.
                errorMessage = CultureUtility.GetResxNameByValue("Track_Code_Name_Required");
            }
            else if ((createEditLineItemResponse.TaxTrackCodeSelectList != null && createEditLineItemResponse.TaxTrackCodeSelectList.Any() &&
                TaxCode == null) || (TaxCode != null && string.IsNullOrEmpty(TaxCode.Value)))
            {
                // Same rule for the tax code, checked against the tax track code list.
                errorMessage = CultureUtility.GetResxNameByValue("Tax_Track_Code_Name_Required");
            }
            else if (string.IsNullOrEmpty(POLStartDate))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Start_Date_Required");
            }
            else if (string.IsNullOrEmpty(POLEstimatedCompletionDate))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Estimated_Completion_Date_Required");
            }

            else
            {
                // The start date is checked against the engagement end only when the engagement
                // end is present.
                if (!string.IsNullOrEmpty(engagementEnddate) && !string.IsNullOrEmpty(POLStartDate))
                {
                    // Compares date parts only: a start on the engagement's last day passes, and
                    // one a day later fails.
                    if (CultureUtility.GetDateValueInEnglish(POLStartDate).Date > CultureUtility.GetDateValueInEnglish(engagementEnddate).Date)
                    {
                        errorMessage = CultureUtility.GetResxNameByValue("POLSTARTDATE_GREATERTHAN_ENGENDDATE");
                        return result;
                    }
                }
                if (!string.IsNullOrEmpty(engagementStartdate) && !string.IsNullOrEmpty(POLStartDate))
                {
                    // A start date before the engagement start fails; the same day passes.
                    if (CultureUtility.GetDateValueInEnglish(POLStartDate).Date < CultureUtility.GetDateValueInEnglish(engagementStartdate).Date)
                    {
                        errorMessage = CultureUtility.GetResxNameByValue("POLSTARTDATE_LESSTHAN_ENGSTARTDATE");
                        return result;
                    }
                }
                if (!string.IsNullOrEmpty(engagementEnddate) && !string.IsNullOrEmpty(POLEstimatedCompletionDate))
                {
                    // An estimated completion after the engagement end fails.
                    if (CultureUtility.GetDateValueInEnglish(engagementEnddate).Date < CultureUtility.GetDateValueInEnglish(POLEstimatedCompletionDate).Date)
                    {
                        errorMessage = CultureUtility.GetResxNameByValue("POLCOMPLITIONDATE_LESSTHAN_ENGENDDATE");
                        return result;
                    }
                }
                if (!string.IsNullOrEmpty(engagementEnddate) && !string.IsNullOrEmpty(POLActualCompletionDate))
                {
                    // An actual completion after the engagement end fails; an empty actual date
                    // skips this check.
                    if (CultureUtility.GetDateValueInEnglish(engagementEnddate).Date < CultureUtility.GetDateValueInEnglish(POLActualCompletionDate).Date)
                    {
                        errorMessage = CultureUtility.GetResxNameByValue("POLI_ACTUAL_COMPLITIONDATE_LESSTHAN_ENGENDDATE");
                        return result;
                    }
                }
                // An estimated completion before the start fails. This comparison uses the full
                // parsed values rather than only their date parts, unlike the checks above.
                if (!string.IsNullOrEmpty(POLStartDate) && !string.IsNullOrEmpty(POLEstimatedCompletionDate) && CultureUtility.GetDateValueInEnglish(POLEstimatedCompletionDate) < (CultureUtility.GetDateValueInEnglish(POLStartDate)))
                {
                    // No early return here; control falls through to the final return with result
                    // still false.
                    errorMessage = CultureUtility.GetResxNameByValue("Estimated_Completion_Date_Should_Be_Greater_StartDate_Validation");
                }
                else
                {
                    if (!string.IsNullOrEmpty(engagementStartdate) && !string.IsNullOrEmpty(POLEstimatedCompletionDate))
                    {
                        // An estimated completion before the engagement start fails. This is
                        // reached only once the estimated date is not before the task start.
                        if (CultureUtility.GetDateValueInEnglish(POLEstimatedCompletionDate).Date < CultureUtility.GetDateValueInEnglish(engagementStartdate).Date)
                        {
                            errorMessage = CultureUtility.GetResxNameByValue("POLCOMPLITIONDATE_GREATEREQUAL_STARTDATE");
                            return result;
                        }
                    }
                    if (!string.IsNullOrEmpty(POLStartDate) && !string.IsNullOrEmpty(POLActualCompletionDate) && CultureUtility.GetDateValueInEnglish(POLActualCompletionDate) < (CultureUtility.GetDateValueInEnglish(POLStartDate)))
                    {
                        // An actual completion before the start fails, and control falls through
                        // with result false.
                        errorMessage = CultureUtility.GetResxNameByValue("Actual_Completion_Date_Should_Be_Greater_StartDate_Validation");
                    }
                    else
                    {
                        {
                            if (!string.IsNullOrEmpty(engagementStartdate) && !string.IsNullOrEmpty(POLActualCompletionDate))
                            {
                                // An actual completion before the engagement start fails. This is
                                // the last date rule before success.
                                if (CultureUtility.GetDateValueInEnglish(POLActualCompletionDate).Date < CultureUtility.GetDateValueInEnglish(engagementStartdate).Date)
                                {
                                    errorMessage = CultureUtility.GetResxNameByValue("POLI_ACTUAL_COMPLITIONDATE_GREATERTHAN_ENGSTARTDATE");
                                    return result;
                                }
                            }
                        }
                        // Reached only when every required field is present and every date rule
                        // holds.
                        result = true;
                    }
                }
            }
            return result;
        }

        #region Footer Buttons
        /// <summary>
        /// The footer has one row with 16 units between columns: Cancel in column 0 and Save in
        /// column 1.
        /// </summary>
        private void LoadFooterButton()
        {
            this.IsFooterButtonsVisible = true;
            this.FooterButtonsContent = new Grid();
            this.FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            FooterButtonsContent.ColumnSpacing = 16;
            this.SetCancelButton(0);
            this.SetSaveButton(1);
        }

        private void SetCancelButton(int col)
        {
            // Cancel uses GoBackCommand, leaving without saving anything.
            Button btnCancel = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                AutomationId = "Engagement_AddEditMileLineItem_Button_Cancel",
                Command = GoBackCommand
            };
            Grid.SetColumn(btnCancel, col);
            this.FooterButtonsContent.Children.Add(btnCancel);
        }

        private void SetSaveButton(int col)
        {
            // Save uses SaveCommand, which wraps Save so its exceptions are logged.
            Button btnSave = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                AutomationId = "Engagement_AddEditMileLineItem_Button_Save",
                Command = SaveCommand
            };
            Grid.SetColumn(btnSave, col);
            this.FooterButtonsContent.Children.Add(btnSave);
        }
        #endregion

        /// <summary>
        /// Clearing sets the code to null. If the server offered a non-empty list for that code,
        /// Validation then reports it as required. An unknown key changes nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "track":
                        TrackCode = null;
                        break;
                    case "taxcode":
                        TaxCode = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                // SelectedItem is read as a DropDownItem. Any other type, or nothing selected,
                // gives null, which clears the chosen code.
                DropDownItem _selectedItem = this.SelectedItem as DropDownItem;

                switch (fieldName)
                {
                    case "track":
                        // Looks up the entry in SelectionList with the same Value string, so the
                        // stored code is the list's own instance. No match gives null.
                        // SelectionList holds whichever list was opened last, so fieldName must
                        // match that picker.
                        TrackCode = _selectedItem == null ? null : SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == _selectedItem.Value);
                        break;
                    case "taxcode":
                        // Same lookup for the tax code, against the tax list placed in
                        // SelectionList when its picker opened.
                        TaxCode = _selectedItem == null ? null : SelectionList.FirstOrDefault(x => Convert.ToString(x.Value) == _selectedItem.Value);
                        break;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

    }
}
