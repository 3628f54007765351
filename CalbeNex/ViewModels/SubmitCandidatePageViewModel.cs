/*
 * View model for a page that loads a candidate's submission details for a requisition from the
 * host service and then posts the submission, either right away or after the user confirms a
 * resubmission. The constructor starts the load, and its callback stores the response and fills
 * the attachment lists. That callback then either builds the rate fields through LoadCustomFields
 * or first shows a confirm popup whose OK button builds them. The page's content is built in code:
 * a rate grid, an attachments tab with All, Assigned and Unassigned filters over one shared list,
 * and footer buttons that change with the active tab. Editing a rate recomputes the supplier
 * markup; submitting runs validation, an optional server-side rate calculation, the submit call
 * and, when the service asks for it, a confirm-and-resend or a max-markup submit, with IsBusy
 * guarding each round trip and released in the callbacks' finally blocks.
 */
using Matcha.BackgroundService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using static CalbeNex.App;

namespace CalbeNex.ViewModels
{
    using System.Collections.ObjectModel;

    using CalbeNex.Common.Enums;
    using CalbeNex.Controls;
    using CalbeNex.Models;

    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// Submit candidate page view model.
    /// </summary>
    public class SubmitCandidatePageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// The requisition detail.
        /// </summary>
        private OpenRequisition requisitionDetail;

        /// <summary>
        /// Last value passed to CommonSelectionCommand, cast from CommonSelection. GeTemplate and
        /// LoadCommonList read it to decide what the selection list shows and binds, and
        /// SelectedItemCommand resets it to 0 after a pick so a later list does not reuse a stale
        /// choice.
        /// </summary>
        private int commonSelection;

        /// <summary>
        /// Requisition candidate id from the constructor; it is sent with the load request and the
        /// submit request, and handed to the resume viewer opened from CommonSelectionCommand.
        /// </summary>
        private int reqCandid;
        /// <summary>
        /// Tab last opened from the more-info popup. It is null until one is chosen, and
        /// NavigateToMoreInfoPageCommand compares against it so that picking the tab already shown
        /// does not reload it.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Tab that the secondary tab button opens when no more-info tab has been chosen yet.
        /// LoadMoreInfoData sets it to currentTab if one exists, or else to the first option, which
        /// is Attachments.
        /// </summary>
        private MoreInfoTab secondaryTab;
        /// <summary>
        /// Attachment filter tab stored by AttachmentsTab. RefreshAttachmentListAfterSelection maps
        /// 1 to every attachment, 2 to assigned ones and 3 to unassigned ones; any other value
        /// shows an empty list.
        /// </summary>
        private int selectedTab;
        /// <summary>
        /// True when the customer rate is the rate the user enters, so SubmitCandidateMethod asks
        /// the service for the supplier rate; when false it may ask for the customer rate instead.
        /// LoadCustomFields sets it from field 0 and then again from field 2, so when both are
        /// visible the later field decides.
        /// </summary>
        private bool IsCustomerRate;

        #region Fields
        /// <summary>
        /// Load response. LoadCustomFields, Calculate, Validation, ValidateOnSave and the submit
        /// methods all read it and index into its CustomizedFieldsCollection, so they expect the
        /// load to have succeeded first.
        /// </summary>
        private CandidateDetailsToSubmitCandidateResponse _submitCandidateResponse;
        private string _reqName;
        private string _rateInformationMessage;
        private ContentView _attachementGridtackLyaout;
        private ContentView _confirmPopUpContentView;
        private string _selectedAttachement;
        private string _selectedResume;
        private Grid _customeFieldsContent;
        private string _maxMarkCaption;
        private string _maxMarkValue;
        private bool _isVisibaleMaxMarkup;
        private bool _isResumeVisible;
        private string _maxMarkSupplierCaption;
        private string _supplierMarkUp;
        private string _maxMarkSupplierValue;
        private bool _isVisibaleSupplierMaxMarkup;
        private bool _isDetailSummaryVisible;
        private bool _isNotesVisible;
        private bool _isAttachmentsVisible;
        private bool _isAllSelected;
        private bool _isAssignedSelected;
        private bool _isUnAssignedSelected;
        private DropDownOptionItem _selectedSupplier;
        /// <summary>
        /// Rates start as zero formatted for the current culture. These initializers write the
        /// fields directly, bypassing the setters, so Calculate does not run while the view model
        /// is constructed, before any response exists.
        /// </summary>
        private string _supplierRate = CultureUtility.GetDecimalValueCultureWiseForDisplay("0.00");
        private string _resourceRate = CultureUtility.GetDecimalValueCultureWiseForDisplay("0.00");
        private string _customerRate = CultureUtility.GetDecimalValueCultureWiseForDisplay("0.00");
        private ListView _commonListView;
        private Grid _footerButtonsContent;
        private Grid _attachementsGrid;
        private string _notes;
        /// <summary>
        /// Full attachment set whose IsSelected flags record which items are assigned to the
        /// submission; the submit sends this list, whatever filter tab is showing.
        /// </summary>
        private List<CandidateSubmissionAttachment> _tempAttachmentList;
        /// <summary>
        /// Filtered list shown by the attachments cards; it is rebuilt from TempAttachmentList on
        /// each tab change or assignment toggle.
        /// </summary>
        private List<CandidateSubmissionAttachment> _attachmentList;
        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SubmitCandidatePageViewModel"/> class.
        /// </summary>
        /// <param name="reqCandID">The requisition candidate id.</param>
        /// <param name="reqDetails">The requisition details.</param>
        public SubmitCandidatePageViewModel(int reqCandID, OpenRequisition reqDetails)
        {
            try
            {
                // The requisition and candidate id are stored before LoadSubmitCandidate because
                // its request reads both; the response is handled in that method's callback, where
                // the fields or confirm popup are built, while the name and default Cancel and
                // Save footer are set here.
                this.DetailPageHeader = CultureUtility.GetResxNameByValue("Submit_Candidate");
                this.requisitionDetail = reqDetails;
                this.reqCandid = reqCandID;
                this.LoadSubmitCandidate();
                this.ReqName = this.requisitionDetail.RequisitionName;
                this.LoadFooterButton();
            }
            catch (Exception exception)
            {
                // A failure is only logged; any steps after the failing one are skipped, so the
                // page may lack its name or footer.
                LoggerService.LogException(exception);
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the submit candidate response.
        /// </summary>
        public CandidateDetailsToSubmitCandidateResponse SubmitCandidateResponse
        {
            get => this._submitCandidateResponse;
            set => this.SetProperty(ref this._submitCandidateResponse, value);
        }

        /// <summary>
        /// Gets or sets the requisition name.
        /// </summary>
        public string ReqName
        {
            get => this._reqName;
            set => this.SetProperty(ref this._reqName, value);
        }

        /// <summary>
        /// Gets or sets the rate information message.
        /// </summary>
        public string RateInformationMessage
        {
            get => this._rateInformationMessage;
            set => this.SetProperty(ref this._rateInformationMessage, value);
        }

        /// <summary>
        /// Gets or sets the attachement grid content holder.
        /// </summary>
        public ContentView AttachementGridStackLyaout
        {
            get => this._attachementGridtackLyaout;
            set => this.SetProperty(ref this._attachementGridtackLyaout, value);
        }

        /// <summary>
        /// Gets or sets the confirm pop up content view.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get => this._confirmPopUpContentView;
            set => this.SetProperty(ref this._confirmPopUpContentView, value);
        }

        /// <summary>
        /// Gets or sets the selected attachement.
        /// </summary>
        public string SelectedAttachement
        {
            get => this._selectedAttachement;
            set => this.SetProperty(ref this._selectedAttachement, value);
        }

        /// <summary>
        /// Gets or sets the selected resume.
        /// </summary>
        public string SelectedResume
        {
            get => this._selectedResume;
            set => this.SetProperty(ref this._selectedResume, value);
        }

        /// <summary>
        /// Gets or sets the custom fields content.
        /// </summary>
        public Grid CustomeFieldsContent
        {
            get => this._customeFieldsContent;
            set => this.SetProperty(ref this._customeFieldsContent, value);
        }

        /// <summary>
        /// Gets or sets the max markup caption.
        /// </summary>
        public string MaxMarkCaption
        {
            get => this._maxMarkCaption;
            set => this.SetProperty(ref this._maxMarkCaption, value);
        }

        /// <summary>
        /// Gets or sets the max markup value.
        /// </summary>
        public string MaxMarkValue
        {
            get => this._maxMarkValue;
            set => this.SetProperty(ref this._maxMarkValue, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the max markup is visible.
        /// </summary>
        public bool IsVisibaleMaxMarkup
        {
            get => this._isVisibaleMaxMarkup;
            set => this.SetProperty(ref this._isVisibaleMaxMarkup, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the resume is visible.
        /// </summary>
        public bool IsResumeVisible
        {
            get => this._isResumeVisible;
            set => this.SetProperty(ref this._isResumeVisible, value);
        }

        /// <summary>
        /// Gets or sets the supplier markup caption.
        /// </summary>
        public string MaxMarkSupplierCaption
        {
            get => this._maxMarkSupplierCaption;
            set => this.SetProperty(ref this._maxMarkSupplierCaption, value);
        }

        /// <summary>
        /// Gets or sets the supplier markup.
        /// </summary>
        public string SupplierMarkUp
        {
            get => this._supplierMarkUp;
            set => this.SetProperty(ref this._supplierMarkUp, value);
        }

        /// <summary>
        /// Gets or sets the supplier markup value.
        /// </summary>
        public string MaxMarkSupplierValue
        {
            get => this._maxMarkSupplierValue;
            set => this.SetProperty(ref this._maxMarkSupplierValue, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the supplier markup is visible.
        /// </summary>
        public bool IsVisibaleSupplierMaxMarkup
        {
            get => this._isVisibaleSupplierMaxMarkup;
            set => this.SetProperty(ref this._isVisibaleSupplierMaxMarkup, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the detail summary is visible.
        /// </summary>
        public bool IsDetailSummaryVisible
        {
            get => this._isDetailSummaryVisible;
            set => this.SetProperty(ref this._isDetailSummaryVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the notes are visible.
        /// </summary>
        public bool IsNotesVisible
        {
            get => this._isNotesVisible;
            set => this.SetProperty(ref this._isNotesVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the attachments are visible.
        /// </summary>
        public bool IsAttachmentsVisible
        {
            get => this._isAttachmentsVisible;
            set => this.SetProperty(ref this._isAttachmentsVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the all tab is selected.
        /// </summary>
        public bool IsAllSelected
        {
            get => this._isAllSelected;
            set => this.SetProperty(ref this._isAllSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the assigned tab is selected.
        /// </summary>
        public bool IsAssignedSelected
        {
            get => this._isAssignedSelected;
            set => this.SetProperty(ref this._isAssignedSelected, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the unassigned tab is selected.
        /// </summary>
        public bool IsUnAssignedSelected
        {
            get => this._isUnAssignedSelected;
            set => this.SetProperty(ref this._isUnAssignedSelected, value);
        }

        /// <summary>
        /// Gets or sets the selected supplier.
        /// </summary>
        public DropDownOptionItem SelectedSupplier
        {
            // The getter never returns null: after a clear, or a supplier lookup with no match,
            // stores null, the next read creates an empty item. Bindings to SelectedSupplier.Text
            // therefore still resolve, and Validation sees an empty Value rather than a null
            // supplier.
            get => this._selectedSupplier ?? (this._selectedSupplier = new DropDownOptionItem());
            set => this.SetProperty(ref this._selectedSupplier, value);
        }

        /// <summary>
        /// Gets or sets the supplier rate.
        /// </summary>
        public string SupplierRate
        {
            get => this._supplierRate;
            set
            {
                // Input is filtered by AllowNumericWithSign before it is stored, and Calculate
                // runs on every set, even when the value did not change, so the supplier markup
                // follows the rates as the user types or as service values are written back.
                this.SetProperty(ref this._supplierRate, EntryTextValidation.AllowNumericWithSign(value));
                this.Calculate("SupplierRate");
            }
        }

        /// <summary>
        /// Gets or sets the resource rate.
        /// </summary>
        public string ResourceRate
        {
            get => this._resourceRate;
            set
            {
                // Same filter and recalculation as SupplierRate. The resource rate is the
                // denominator of the markup formula in Calculate, so a zero here switches the
                // markup to its default of 100.
                this.SetProperty(ref this._resourceRate, EntryTextValidation.AllowNumericWithSign(value));
                this.Calculate("ResourceRate");
            }
        }

        /// <summary>
        /// Gets or sets the customer rate.
        /// </summary>
        public string CustomerRate
        {
            get => this._customerRate;
            set
            {
                // Customer rate goes through the same filter and Calculate call, but the markup
                // formula uses only the supplier and resource rates, so a change here leaves the
                // markup value as it was.
                this.SetProperty(ref this._customerRate, EntryTextValidation.AllowNumericWithSign(value));
                this.Calculate("CustomerRate");
            }
        }

        /// <summary>
        /// Gets or sets the common list view.
        /// </summary>
        public ListView CommonListView
        {
            // Created on first read. SelectedItemCommand sets it to null after a pick, so the next
            // read yields a fresh, empty list view until LoadCommonList builds another.
            get => this._commonListView ?? (this._commonListView = new ListView());
            set => this.SetProperty(ref this._commonListView, value);
        }

        /// <summary>
        /// Gets or sets the footer buttons content.
        /// </summary>
        public Grid FooterButtonsContent
        {
            // Created on first read; LoadFooterButton and LoadAttachmentTabFooterButtons each
            // replace it with a new grid, so buttons from the previous tab do not remain.
            get => this._footerButtonsContent ?? (this._footerButtonsContent = new Grid());
            set => this.SetProperty(ref this._footerButtonsContent, value);
        }

        /// <summary>
        /// Gets or sets the attachements grid.
        /// </summary>
        public Grid AttachementsGrid
        {
            get => this._attachementsGrid;
            set => this.SetProperty(ref this._attachementsGrid, value);
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public string Notes
        {
            get => this._notes;
            set => this.SetProperty(ref this._notes, value);
        }

        /// <summary>
        /// Gets or sets the full attachment list.
        /// </summary>
        public List<CandidateSubmissionAttachment> TempAttachmentList
        {
            // Right after loading this is the same list instance as AttachmentList. Filtering
            // later gives AttachmentList new lists, but they hold the same item objects, so a flag
            // set through either list is seen by both.
            get => this._tempAttachmentList ?? (this._tempAttachmentList = new List<CandidateSubmissionAttachment>());
            set => this.SetProperty(ref this._tempAttachmentList, value);
        }

        /// <summary>
        /// Gets or sets the displayed attachment list.
        /// </summary>
        public List<CandidateSubmissionAttachment> AttachmentList
        {
            get => this._attachmentList ?? (this._attachmentList = new List<CandidateSubmissionAttachment>());
            set => this.SetProperty(ref this._attachmentList, value);
        }

        /// <summary>
        /// Gets or sets the bottom more info options.
        /// </summary>
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            // Created on first read, and the setter ignores null, so the bottom popup keeps a
            // collection to bind to; AttachmentMoreButtonCommand relies on it being empty to know
            // the options still need adding.
            get => this._bottomMoreInfoOptions ?? (this._bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>());
            set
            {
                if (value != null)
                {
                    this.SetProperty(ref this._bottomMoreInfoOptions, value);
                }
            }
        }

        #endregion

        #region Command
        private ICommand _navigateToMoreInfoPageCommand;

        private ICommand _primaryTabCommand;

        private ICommand _secondaryTabCommand;

        private ICommand _moreTabsCloseCommand;

        private ICommand _moreTabsOpenCommand;

        private ICommand _matchingCandidateCommand;
        private ICommand _submitCandidateCommandPopup;
        private ICommand _closeButtonCommand;
        private ICommand _submitCandidateCommand;
        private Command<int> _attachementTabCommand;
        private ICommand _commonSelectionCommand;
        private ICommand _clearCommand;
        private ICommand _selectedItemCommand;
        private ICommand _attachmentMoreButtonCommand;
        private ICommand _submitAttachmentButtonCommand;
        private Command<CandidateSubmissionAttachment> _attachmentListAssignButtonCommand;
        private Command<CandidateSubmissionAttachment> _attachmentListPreviewButtonCommand;
        private ICommand _bottomMoreInfoPageTappedCommand;
        private ICommand _bottomMoreTabsCloseCommand;

        /// <summary>
        /// Gets or sets the navigate to more info page command.
        /// </summary>
        /// <value>The navigate to more info page command.</value>
        public ICommand NavigateToMoreInfoPageCommand
        {
            // Opens a tab picked from the more-info popup. Only a tab whose id differs from
            // currentTab is loaded and remembered, and its caption becomes the secondary caption
            // with SecondaryClicked set; the popup closes in either case.
            get => this._navigateToMoreInfoPageCommand ?? (this._navigateToMoreInfoPageCommand = new Command<MoreInfoTab>(
                     (MoreInfoTab selectedTab) =>
                         {
                             try
                             {
                                 if (this.currentTab == null || selectedTab.TabID != this.currentTab.TabID)
                                 {
                                     this.LoadNMIOptionsData(selectedTab.TabID);
                                     this.currentTab = selectedTab;
                                     this.SecondaryCaption = selectedTab.TabCaption;
                                     this.SecondaryClicked = true;
                                 }

                                 this.IsMoreInfoPopupVisible = false;
                             }
                             catch (Exception exception)
                             {
                                 LoggerService.LogException(exception);
                             }
                         },
                     _ => !this.IsBusy));
            set => this._navigateToMoreInfoPageCommand = value;
        }

        /// <summary>
        /// Gets or sets the primary tab command.
        /// </summary>
        /// <value>The primany tab command.</value>
        public ICommand PrimaryTabCommand
        {
            // Primary tab passes option 0 to LoadNMIOptionsData, which switches on NMIOption
            // values to decide which panels and footer to show.
            get => this._primaryTabCommand ?? (this._primaryTabCommand = new Command(
                     (obj) =>
                     {
                         try
                         {
                             this.LoadNMIOptionsData(0);
                         }
                         catch (Exception ex)
                         {
                             LoggerService.LogException(ex);
                         }
                     },
                     _ => !this.IsBusy));
            set => this._primaryTabCommand = value;
        }

        /// <summary>
        /// Gets or sets the secondary tab command.
        /// </summary>
        /// <value>The secondary tab command.</value>
        public ICommand SecondaryTabCommand
        {
            // Reopens the secondary tab. With no tab chosen yet it falls back to secondaryTab from
            // LoadMoreInfoData, and a tab whose id is 0 or less is not loaded.
            get => this._secondaryTabCommand ?? (this._secondaryTabCommand = new Command(
                     (obj) =>
                     {
                         try
                         {
                             if (this.currentTab == null)
                             {
                                 this.currentTab = this.secondaryTab;
                             }


                             if (this.currentTab != null && this.currentTab.TabID > 0)
                             {
                                 this.LoadNMIOptionsData(this.currentTab.TabID);
                                 this.SecondaryClicked = true;
                             }
                         }
                         catch (Exception exception)
                         {
                             LoggerService.LogException(exception);
                         }
                     },
                     _ => !this.IsBusy));
            set => this._secondaryTabCommand = value;
        }

        /// <summary>
        /// Gets or sets more tabs close command.
        /// </summary>
        /// <value>More tabs close command.</value>
        public ICommand MoreTabsCloseCommand
        {
            // Hides the more-info popup without changing the active tab or its content.
            get => this._moreTabsCloseCommand ?? (this._moreTabsCloseCommand = new Command(
                     (obj) =>
                     {
                         this.IsMoreInfoPopupVisible = false;
                     },
                     _ => !this.IsBusy));
            set => this._moreTabsCloseCommand = value;
        }

        /// <summary>
        /// Gets or sets more tabs open command.
        /// </summary>
        /// <value>More tabs open command.</value>
        public ICommand MoreTabsOpenCommand
        {
            // Shows the more-info popup; its tabs come from MoreInfoOptions, filled by
            // LoadMoreInfoData after the load response.
            get => this._moreTabsOpenCommand ?? (this._moreTabsOpenCommand = new Command(
                     (obj) =>
                     {
                         this.IsMoreInfoPopupVisible = true;
                     },
                     _ => !this.IsBusy));
            set => this._moreTabsOpenCommand = value;
        }

        /// <summary>
        /// Gets or sets the submit candidate command popup.
        /// </summary>
        /// <value>The submit candidate command popup.</value>
        public ICommand SubmitCandidateCommandPopup
        {
            // OK handler of the already-submitted confirm popup from LoadSubmitCandidate: it hides
            // the popup and builds the rate fields that the load callback did not build in that
            // case.
            get => this._submitCandidateCommandPopup ?? (this._submitCandidateCommandPopup = new Command(
                      obj =>
                          {
                              try
                              {
                                  this.IsConfirmPopupVisible = false;
                                  this.LoadCustomFields();
                              }
                              catch (Exception fail)
                              {
                                  LoggerService.LogException(fail);
                              }
                          }));
            set => this._submitCandidateCommandPopup = value;
        }

        /// <summary>
        /// Gets or sets the close button command.
        /// </summary>
        /// <value>The close button command.</value>
        public ICommand CloseButtonCommand
        {
            // Close and Cancel handler of the same popup: it leaves the page instead of
            // resubmitting. The popup flag is cleared in the catch as well, so a failed navigation
            // does not leave the popup showing over the page.
            get => this._closeButtonCommand ?? (this._closeButtonCommand = new Command(
                      () =>
                          {
                              try
                              {
                                  this.IsConfirmPopupVisible = false;
                                  this.AppNavigationService.GoBack();
                              }
                              catch (Exception exception)
                              {
                                  this.IsConfirmPopupVisible = false;
                                  LoggerService.LogException(exception);
                              }
                          }));
            set => this._closeButtonCommand = value;
        }

        /// <summary>
        /// Gets or sets the submit candidate command.
        /// </summary>
        /// <value>The submit candidate command.</value>
        public ICommand SubmitCandidateCommand
        {
            // Bound to the Save button of the summary and notes footers; exceptions thrown by the
            // submit chain before any service callback runs are logged here.
            get => this._submitCandidateCommand ?? (this._submitCandidateCommand = new Command(
                     () =>
                         {
                             try
                             {
                                 this.SubmitCandidateMethod();
                             }
                             catch (Exception failed)
                             {
                                 LoggerService.LogException(failed);
                             }
                         }));
            set => this._submitCandidateCommand = value;
        }

        /// <summary>
        /// Tap handler for the All, Assigned and Unassigned filters built in LoadAttachementsGrid;
        /// the parameter is an AttachementTabEnum value cast to int, and the command is disabled
        /// while busy.
        /// </summary>
        public Command<int> AttachementTabCommand
        {
            get => this._attachementTabCommand ?? (this._attachementTabCommand = new Command<int>((tabSelected) =>
            {
                try
                {
                    this.AttachmentsTab(tabSelected);
                }
                catch (Exception fail)
                {
                    LoggerService.LogException(fail);
                }
            }, (_) => !this.IsBusy));
            set => this._attachementTabCommand = value;
        }


        /// <summary>
        /// Gets or sets the common selection command.
        /// </summary>
        /// <value>The common selection command.</value>
        public ICommand CommonSelectionCommand
        {
            // Handles taps on selection entries. The value is stored before the switch because
            // LoadCommonList and GeTemplate read commonSelection; Attachment and Resume open their
            // own pages with data from the loaded response, and Supplier opens the shared
            // selection list.
            get => this._commonSelectionCommand ?? (this._commonSelectionCommand = new Command<int>(
                     (obj) =>
                         {
                             try
                             {
                                 this.commonSelection = obj;
                                 switch (this.commonSelection)
                                 {
                                     case (int)CommonSelection.Attachment:
                                         this.AppNavigationService.NavigateTo(new SubmitCandidateAttachmentPageViewModel(this.SubmitCandidateResponse.MultiAttachmentsAttachementList));
                                         break;
                                     case (int)CommonSelection.Resume:
                                         // Resume viewer receives the candidate id and the
                                         // submission id from the response converted to int; the
                                         // third argument is passed as true.
                                         this.AppNavigationService.NavigateTo(new CandidateViewResumeContentPageViewModel(this.reqCandid, Convert.ToInt32(this.SubmitCandidateResponse.ReqSubID), true));
                                         break;
                                     case (int)CommonSelection.Supplier:
                                         this.LoadCommonList();
                                         break;
                                     default:
                                         break;
                                 }
                             }
                             catch (Exception failed)
                             {
                                 LoggerService.LogException(failed);
                             }
                         }));
            set => this._commonSelectionCommand = value;
        }

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        /// <value>The clear command.</value>
        public ICommand ClearCommand
        {
            // Clear buttons on the supplier and rate entries pass their CommandParameter string,
            // which HandleClearCommand matches to pick the property to empty.
            get => this._clearCommand ?? (this._clearCommand = new Command<string>(this.HandleClearCommand));
            set => this._clearCommand = value;
        }

        /// <summary>
        /// Gets or sets the selected item command.
        /// </summary>
        /// <value>The selected item command.</value>
        public ICommand SelectedItemCommand
        {
            // Runs on ItemTapped from the selection list; the SelectedItem binding set in
            // LoadCommonList is what stores the tapped supplier. Removing the behavior and
            // dropping the list view before going back means the next selection builds a new list.
            get => this._selectedItemCommand ?? (this._selectedItemCommand = new Command(
                                                     (obj) =>
                                                     {
                                                         try
                                                         {
                                                             this.CommonListView.Behaviors.Clear();
                                                             this.CommonListView = null;

                                                             this.AppNavigationService.GoBack();
                                                         }
                                                         catch (Exception e)
                                                         {
                                                             LoggerService.LogException(e);
                                                         }
                                                         finally
                                                         {
                                                             // Reset even when going back fails, so a later
                                                             // GeTemplate call does not bind rows for the
                                                             // previous selection.
                                                             this.commonSelection = 0;
                                                         }
                                                     }));

            set => this._selectedItemCommand = value;
        }

        public ICommand AttachmentMoreButtonCommand
        {
            // Adds the Assign all and Unassign all options only while the collection is empty, so
            // repeated taps on More reuse the same two options, then shows the bottom popup.
            get => this._attachmentMoreButtonCommand ?? (this._attachmentMoreButtonCommand = new Command((obj) =>
            {
                try
                {
                    if (this.BottomMoreInfoOptions != null && !this.BottomMoreInfoOptions.Any())
                    {
                        this.LoadAttachmentMoreButtonPopup();
                    }

                    this.IsBottomMoreInfoPopupVisible = true;
                }
                catch (Exception fail)
                {
                    LoggerService.LogException(fail);
                }
            }));
            set => this._attachmentMoreButtonCommand = value;
        }

        public ICommand SubmitAttachmentButtonCommand
        {
            // Submit button in the attachments footer; it runs the same submit chain as Save,
            // which sends the assignment flags currently held in TempAttachmentList.
            get => this._submitAttachmentButtonCommand ?? (this._submitAttachmentButtonCommand = new Command((obj) =>
            {
                try
                {
                    this.SubmitCandidateMethod();
                }
                catch (Exception fail)
                {
                    LoggerService.LogException(fail);
                }
            }));
            set => this._submitAttachmentButtonCommand = value;
        }

        public Command<CandidateSubmissionAttachment> AttachmentListAssignButtonCommand
        {
            // Flips IsSelected on each attachment in the full list whose id matches the tapped
            // card. ToList forces the lazy Select to run; without it no flag would change. The
            // filtered view is rebuilt afterwards, so an item unassigned while on the Assigned tab
            // disappears from it.
            get => this._attachmentListAssignButtonCommand ?? (this._attachmentListAssignButtonCommand = new Command<CandidateSubmissionAttachment>(new Action<CandidateSubmissionAttachment>((selectedAttachment) =>
            {
                try
                {
                    this.TempAttachmentList.Where(attachment => attachment.AttachmentId == selectedAttachment.AttachmentId)
                        .Select(attachment =>
                            {
                                attachment.IsSelected = !attachment.IsSelected;
                                return attachment.IsSelected;
                            }).ToList();

                    this.RefreshAttachmentListAfterSelection();
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
            }), _ => !this.IsBusy));
            set => this._attachmentListAssignButtonCommand = value;
        }

        public Command<CandidateSubmissionAttachment> AttachmentListPreviewButtonCommand
        {
            // Preview on a card passes that card's attachment to HandleAttachment, which downloads
            // and opens it.
            get => this._attachmentListPreviewButtonCommand ?? (this._attachmentListPreviewButtonCommand = new Command<CandidateSubmissionAttachment>(new Action<CandidateSubmissionAttachment>((candidateAttachment) =>
            {
                try
                {
                    this.HandleAttachment(candidateAttachment);
                }
                catch (Exception fail)
                {
                    LoggerService.LogException(fail);
                }
            }), _ => !this.IsBusy));
            set => this._attachmentListPreviewButtonCommand = value;
        }

        public ICommand BottomMoreInfoPageTappedCommand
        {
            // The tapped option's ID is an AttachmentAction value; the popup is set visible and
            // then PerformMoreButtonPopupAction acts and closes it.
            get => this._bottomMoreInfoPageTappedCommand ?? (this._bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>(
                     (BottomMoreInfoOption selectedOption) =>
                     {
                         try
                         {
                             this.IsBottomMoreInfoPopupVisible = true;
                             this.PerformMoreButtonPopupAction(selectedOption.ID);
                         }
                         catch (Exception exception)
                         {
                             LoggerService.LogException(exception);
                         }
                     },
                     _ => !this.IsBusy));
            set => this._bottomMoreInfoPageTappedCommand = value;
        }


        /// <summary>
        ///     Gets or sets the bottom more tabs close command.
        /// </summary>
        /// <value>The bottom more tabs close command.</value>
        public ICommand BottomMoreTabsCloseCommand
        {
            // Closes the bottom popup without changing any assignment.
            get => this._bottomMoreTabsCloseCommand ?? (this._bottomMoreTabsCloseCommand = new Command(
                     (obj) =>
                     {
                         this.IsBottomMoreInfoPopupVisible = false;
                     },
                     _ => !this.IsBusy));
            set => this._bottomMoreTabsCloseCommand = value;
        }

        /// <summary>
        /// Refresh attachment list after selection.
        /// </summary>
        private void RefreshAttachmentListAfterSelection()
        {
            try
            {
                // Starting from an empty list means a tab value outside 1 to 3 shows no
                // attachments. Each case assigns a new list instead of changing the old one, and
                // LoadAttachmentGrid then rebuilds the cards from it.
                this.AttachmentList = new List<CandidateSubmissionAttachment>();
                switch (this.selectedTab)
                {
                    // Example: three attachments with only the second assigned give three cards on
                    // tab 1, one card on tab 2 and two cards on tab 3.
                    case 1:
                        this.AttachmentList = this.TempAttachmentList.ToList();
                        break;
                    case 3:
                        this.AttachmentList = this.TempAttachmentList.Where(attachment => !attachment.IsSelected)
                            .ToList();
                        break;
                    case 2:
                        this.AttachmentList = this.TempAttachmentList.Where(attachment => attachment.IsSelected)
                            .ToList();
                        break;
                    default:
                        break;
                }

                // Rebuilds the card layout; it writes into AttachementGridStackLyaout, which
                // LoadAttachementsGrid creates before it first triggers this refresh.
                this.LoadAttachmentGrid();
            }
            catch (Exception fail)
            {
                LoggerService.LogException(fail);
            }
        }

        /// <summary>
        /// Performs the more button popup action.
        /// </summary>
        /// <param name="action">The action.</param>
        private void PerformMoreButtonPopupAction(int action)
        {
            try
            {
                // Only the two AttachmentAction values change assignments; any other option just
                // closes the bottom popup.
                switch (action)
                {
                    case (int)AttachmentAction.AssignedAll:
                        this.HandleAssignUnAssignAll(AttachmentAction.AssignedAll);
                        break;
                    case ((int)AttachmentAction.UnAssignedAll):
                        this.HandleAssignUnAssignAll(AttachmentAction.UnAssignedAll);
                        break;
                    default:
                        this.IsBottomMoreInfoPopupVisible = false;
                        break;
                }
            }
            catch (Exception fail)
            {
                LoggerService.LogException(fail);
            }
        }

        /// <summary>
        /// Handles the assign un assign all.
        /// </summary>
        /// <param name="moreButtonAction">The more button action.</param>
        private void HandleAssignUnAssignAll(AttachmentAction moreButtonAction)
        {
            try
            {
                // Sets every flag in the full list, then switches to the matching filter tab so
                // the user sees the result. Example: with four attachments, Assign all leaves four
                // cards on the Assigned tab and none on Unassigned; Unassign all does the reverse.
                if (moreButtonAction == AttachmentAction.AssignedAll)
                {
                    // ToList forces the assignment inside Select to run over each item; the
                    // resulting list itself is discarded.
                    this.TempAttachmentList.Select(attachment => attachment.IsSelected = true).ToList();
                    this.AttachmentsTab((int)AttachementTabEnum.ASSIGNEDTAB);
                }
                else
                {
                    this.TempAttachmentList.Select(attachment => attachment.IsSelected = false).ToList();
                    this.AttachmentsTab((int)AttachementTabEnum.UNASSIGNEDTAB);
                }

                this.IsBottomMoreInfoPopupVisible = false;
            }
            catch (Exception fail)
            {
                LoggerService.LogException(fail);
            }
        }

        /// <summary>
        /// Loads the attachment more button popup.
        /// </summary>
        private void LoadAttachmentMoreButtonPopup()
        {
            try
            {
                // Cleared first so the two options are never added twice if this runs again.
                this.BottomMoreInfoOptions.Clear();
                // Each caption joins two localized words, the assign or unassign label and the
                // word for all, separated by a space.
                this.BottomMoreInfoOptions.Add(new BottomMoreInfoOption
                                                   {
                                                       Caption = $"{CultureUtility.GetResxNameByValue("Btn_Assign")} {CultureUtility.GetResxNameByValue("All")}",
                                                       ID = (int)AttachmentAction.AssignedAll
                                                });

                this.BottomMoreInfoOptions.Add(new BottomMoreInfoOption
                {
                    Caption = $"{CultureUtility.GetResxNameByValue("btn_Unassign")} {CultureUtility.GetResxNameByValue("All")}",
                    ID = (int)AttachmentAction.UnAssignedAll,
                });
            }
            catch (Exception fail)
            {
                LoggerService.LogException(fail);
            }
        }

        /// <summary>
        /// Downloads one attachment, writes it to a local file and opens it in the attachment
        /// viewer. IsBusy and IsSubsequentCall are set before the service call and both are cleared
        /// in the callback's finally, whatever the result.
        /// </summary>
        private void HandleAttachment(CandidateSubmissionAttachment selectedAttachment)
        {
            this.IsBusy = this.IsSubsequentCall = true;
            // Request names the submission as the owner type and identifies the attachment by its
            // id and relative path, on behalf of the logged-on user.
            DownloadAttachmentRequest request = new DownloadAttachmentRequest { LoggedonUser = UserSession.LoggedonUser, ObjectID = (int)AttachmentOwnerOption.Submission, AttachmentID = selectedAttachment.AttachmentId, RelativePath = selectedAttachment.RelativePath };
            ServiceCaller.CallHostService(request, "DownloadAttachmentRequest", (DownloadAttachmentResponse response) =>
            {
                try
                {
                    this.IsBusy = true;
                    var fileService = new FileHelper();
                    if (response.ResultSuccess)
                    {
                        IFileHelper fileAccess = new FileHelper();
                        // The attachment's name is turned into a valid file name; the viewer opens
                        // only when writing the content with its MIME type reports success,
                        // otherwise nothing is shown.
                        string fileName = FileNameValidator.GetValidFileName(selectedAttachment.ActualFileName);
                        if (fileAccess.WriteText(fileName, response.FileContent, response.MimeType))
                        {
                            this.AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "Attachment"));
                        }
                    }
                    else
                    {
                        // A failed download shows the response's own message to the user.
                        this.DialogService.ShowMessage(response);
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    this.IsBusy = this.IsSubsequentCall = false;
                }
            });
        }

        /// <summary>
        /// Loads the NMI options data.
        /// </summary>
        /// <param name="nmiOption">The nmi option.</param>
        private void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                // Footer content buttons are hidden for every option; each case then chooses which
                // panels are visible and which footer is built.
                this.IsFooterContentButtonsVisible = false;
                switch (nmiOption)
                {
                    // Summary: the detail panel with the Cancel and Save footer; SecondaryClicked
                    // is cleared and the notes and attachments panels are hidden.
                    case (int)NMIOption.Summary:
                        this.SecondaryClicked = false;
                        this.LoadFooterButton();
                        this.IsDetailSummaryVisible = this.IsFooterButtonsVisible = true;
                        this.IsNotesVisible = this.IsAttachmentsVisible = false;
                        break;
                    // Attachments: the footer is hidden while the filter bar and cards are
                    // rebuilt, then shown again with Cancel, More and Submit; the filters start on
                    // All.
                    case (int)NMIOption.Attachements:
                        
                        this.IsDetailSummaryVisible = this.IsFooterButtonsVisible  = false;

                        this.IsAttachmentsVisible = true;
                        this.LoadAttachementsGrid();

                        this.LoadAttachmentTabFooterButtons();
                        this.IsFooterButtonsVisible = true;
                        break;
                    // Notes: the notes panel with the same Cancel and Save footer as the summary.
                    case (int)NMIOption.Notes:
                        this.IsNotesVisible = true;
                        this.LoadFooterButton();
                        this.IsFooterButtonsVisible = true;
                        this.IsDetailSummaryVisible = this.IsAttachmentsVisible = false;
                        break;
                    default:
                        this.IsFooterContentButtonsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Loads the attachements grid.
        /// </summary>
        private void LoadAttachementsGrid()
		{
			try
            {
                // Builds the filter bar and a holder for the cards. The three filter items sit in
                // the first three auto-sized columns and the star column takes the remaining
                // width.
                this.AttachementsGrid = new Grid { Margin = new Thickness(0) };
                this.AttachementsGrid.RowSpacing = 0;

                this.AttachementsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                 var subGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

                // Row 0 of the sub-grid, 40 units high, holds the filters; row 1 holds the content
                // view that receives the cards.
                subGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
                subGrid.RowDefinitions.Add(new RowDefinition ());
                subGrid.ColumnSpacing = 0;
                subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// Each filter item is a white horizontal stack of a check circle and a label,
				// centered in its column.
				var allWrapper = new StackLayout
				{
					BackgroundColor = Color.White,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(10, 0, 5, 0),
				};

                // Checked state binds to IsAllSelected on this view model, so AttachmentsTab
                // turning the three flags on and off moves the check mark between items.
                var allCircle = new CheckUncheckedCircle
                {
                    HeightRequest = 22,
                    WidthRequest =22,
					AutomationId = "AttachmentGridAllRadioButton",
                };
                allCircle.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsAllSelected");
                allWrapper.Children.Add(allCircle);

                var allLabel = new Label() { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "AttachmentGridAllTabLabel", Text = CultureUtility.GetResxNameByValue("All"),VerticalTextAlignment=TextAlignment.Center,
					Padding=new Thickness(10,0,0,0)                };
                allWrapper.Children.Add(allLabel);

                // One recognizer is shared by the label, wrapper and circle, so a tap anywhere on
                // the item sends ALLTAB to AttachementTabCommand.
                var allTap = new TapGestureRecognizer { Command = this.AttachementTabCommand, CommandParameter = (int)AttachementTabEnum.ALLTAB };
                allLabel.GestureRecognizers.Add(allTap);
                allWrapper.GestureRecognizers.Add(allTap);
                allCircle.GestureRecognizers.Add(allTap);

                subGrid.Children.Add(allWrapper,0,0);

				var assignWrapper = new StackLayout
				{
					BackgroundColor = Color.White,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(10, 0, 5, 0),
				};

                var assignCircle = new CheckUncheckedCircle
                {
                    HeightRequest = 22,
                    WidthRequest =22,
					AutomationId = "AttachementGridAssignedRadioButton",
                };
                // Same wiring as the All item, bound to IsAssignedSelected and sending
                // ASSIGNEDTAB.
                assignCircle.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsAssignedSelected");
                assignWrapper.Children.Add(assignCircle);

                var assignLabel = new Label() { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "AttachementGridAssignedTabLabel", Text = CultureUtility.GetResxNameByValue("Assigned1"), VerticalTextAlignment = TextAlignment.Center,					Padding=new Thickness(10,0,0,0)
 };
                assignWrapper.Children.Add(assignLabel);

                var assignTap = new TapGestureRecognizer { Command = this.AttachementTabCommand, CommandParameter = (int)AttachementTabEnum.ASSIGNEDTAB };
                assignLabel.GestureRecognizers.Add(assignTap);
                assignWrapper.GestureRecognizers.Add(assignTap);
                assignCircle.GestureRecognizers.Add(assignTap);

                subGrid.Children.Add(assignWrapper,1,0);

				var unassignWrapper = new StackLayout
				{
					BackgroundColor = Color.White,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(10, 0, 5, 0),
				};

                var unassignCircle = new CheckUncheckedCircle
                {
                    HeightRequest = 22,
                    WidthRequest =22,
					AutomationId = "AttachementGridUnAssignedRadioButton",
                };
                // Same wiring again for the Unassigned item, bound to IsUnAssignedSelected and
                // sending UNASSIGNEDTAB.
                unassignCircle.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsUnAssignedSelected");
                unassignWrapper.Children.Add(unassignCircle);

                var unassignLabel = new Label() { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "AttachementGridUnAssignedTabLabel", Text = CultureUtility.GetResxNameByValue("Unassigned"), VerticalTextAlignment = TextAlignment.Center,					Padding=new Thickness(10,0,0,0)};
                unassignWrapper.Children.Add(unassignLabel);

                var unassignTap = new TapGestureRecognizer { Command = this.AttachementTabCommand, CommandParameter = (int)AttachementTabEnum.UNASSIGNEDTAB };
                unassignLabel.GestureRecognizers.Add(unassignTap);
                unassignWrapper.GestureRecognizers.Add(unassignTap);
                unassignCircle.GestureRecognizers.Add(unassignTap);

                subGrid.Children.Add(unassignWrapper, 2, 0);

                this.AttachementsGrid.Children.Add(subGrid, 0, 1);

                // Content holder fills row 1 of the sub-grid across all four columns;
                // LoadAttachmentGrid replaces its content on every refresh.
                this.AttachementGridStackLyaout = new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                this.AttachementGridStackLyaout.SetValue(Grid.RowProperty, 1);
                this.AttachementGridStackLyaout.SetValue(Grid.ColumnSpanProperty, 4);

                subGrid.Children.Add(this.AttachementGridStackLyaout);
                // Opening the tab starts on All, which also renders the first set of cards.
                this.AttachmentsTab((int)AttachementTabEnum.ALLTAB);
            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        /// <summary>
        /// Attachments the tab.
        /// </summary>
        /// <param name="tabName">Name of the tab.</param>
        private void AttachmentsTab(int tabName)
        {
            try
            {
                // All three flags are cleared first so at most one filter shows as checked; an
                // unknown tab value leaves none checked.
                this.IsAllSelected = false;
                this.IsUnAssignedSelected = false;
                this.IsAssignedSelected = false;
                // Stored before refreshing because RefreshAttachmentListAfterSelection reads it to
                // filter the list.
                this.selectedTab = tabName;
                switch (tabName)
                {
                    case (int)AttachementTabEnum.ALLTAB:
                        this.IsAllSelected = true;
                        break;
                    case (int)AttachementTabEnum.UNASSIGNEDTAB:
                        this.IsUnAssignedSelected = true;
                        break;
                    case (int)AttachementTabEnum.ASSIGNEDTAB:
                        this.IsAssignedSelected = true;
                        break;
                    default:
                        break;
                }

                this.RefreshAttachmentListAfterSelection();

            }
            catch (Exception exception)
            {
                LoggerService.LogException(exception);
            }
        }

        private void LoadAttachmentGrid()
        {
            // Each card is a Frame from GetTemplateGrid, created once per attachment in the list.
            var template = new DataTemplate(() => this.GetTemplateGrid());
            // The bottom padding of 150 units leaves space below the last card.
            var stackLayout = new StackLayout { Padding = new Thickness(0,0,0,150)} ;
            // ItemsSource is the current AttachmentList instance; later changes reach the screen
            // because a new list is assigned and this method runs again.
            BindableLayout.SetItemsSource(stackLayout, this.AttachmentList);
            BindableLayout.SetItemTemplate(stackLayout, template);
            this.AttachementGridStackLyaout.Content = stackLayout;
        }

        private Frame GetTemplateGrid()
        {

            // Card layout: rows 0 to 2 show description, file name and update date, row 3 a
            // divider, and row 4, 56 units high, the Assign and Preview buttons. All bindings
            // resolve against the attachment item the bindable layout supplies.
            var frame = new Frame();
            frame.Style = (Style)Application.Current.Resources["panelContainer_frameBlue"];
            frame.Padding = new Thickness(2);
            var mainGrid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["Color_0D3267B0"],
            };
            mainGrid.RowSpacing = 0;
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 56 });

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var descriptionLabel = new Label();
            descriptionLabel.Style = (Style)Application.Current.Resources["panelDataTextLabel"];
            descriptionLabel.AutomationId = "SubmitCandidateAttachmentslDescriptionLabel";
            descriptionLabel.Margin = new Thickness(16, 0, 16, 0);
            FormattedString descriptionCaption = new FormattedString();
            descriptionCaption.Spans.Add(new Span
            {
                Text = CultureUtility.GetResxNameByValue("Description", true),
                Style = (Style)Application.Current.Resources["ApproveSpan"],
                AutomationId = "SubmitCandidateAttachmentslDescriptionSpan"
            });
            var descriptionValueSpan = new Span
            {
                AutomationId = "SubmitCandidateAttachmentslDescriptionSpanValue",
            };
            // The caption span is localized text, and the value span binds to the item's
            // Description.
            descriptionValueSpan.SetBinding(Span.TextProperty, "Description");
            descriptionCaption.Spans.Add(descriptionValueSpan);

            descriptionLabel.FormattedText = descriptionCaption;
            descriptionLabel.SetValue(Grid.RowProperty, 0);
            mainGrid.Children.Add(descriptionLabel);

            var fileNameLabel = new Label();
            fileNameLabel.Style = (Style)Application.Current.Resources["panelDataTextLabel"];
            fileNameLabel.AutomationId = "SubmitCandidateAttachmentslFileNameLabel";
            fileNameLabel.Margin = new Thickness(16, 0, 16, 0);
            FormattedString fileNameCaption = new FormattedString();
            fileNameCaption.Spans.Add(new Span
            {
                Text = CultureUtility.GetResxNameByValue("File_Name", true),
                Style = (Style)Application.Current.Resources["ApproveSpan"],
                AutomationId = "SubmitCandidateAttachmentslFileNameSpan"
            });
            var fileNameValueSpan = new Span
            {
                AutomationId = "SubmitCandidateAttachmentslFileNameSpanValue"
            };
            // File name value binds to ActualFileName, the same name HandleAttachment turns into
            // the local file name.
            fileNameValueSpan.SetBinding(Span.TextProperty, "ActualFileName");
            fileNameCaption.Spans.Add(fileNameValueSpan);

            fileNameLabel.FormattedText = fileNameCaption;
            fileNameLabel.SetValue(Grid.RowProperty, 1);
            mainGrid.Children.Add(fileNameLabel);

            // The dot path binds the whole attachment as the command parameter, so the assign
            // command knows which item was tapped.
            var assignUnassignTap = new TapGestureRecognizer { Command = this.AttachmentListAssignButtonCommand };
            assignUnassignTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var updatedOnLabel = new Label();
            updatedOnLabel.Style = (Style)Application.Current.Resources["panelDataTextLabel"];
            updatedOnLabel.AutomationId = "SubmitCandidateAttachmentslUpdatedOnLabel";
            updatedOnLabel.Margin = new Thickness(16, 0, 16, 0);
            FormattedString updatedCaption = new FormattedString();
            updatedCaption.Spans.Add(new Span
            {
                Text = CultureUtility.GetResxNameByValue("Updated_On", true),
                Style = (Style)Application.Current.Resources["ApproveSpan"],
                AutomationId = "SubmitCandidateAttachmentslUpdatedOnSpan"
            });
            var updatedValueSpan = new Span
            {
                AutomationId = "SubmitCandidateAttachmentslUpdatedOnSpanValue"
            };
            // Update date shows the item's ModifiedDate as it is held on the attachment.
            updatedValueSpan.SetBinding(Span.TextProperty, "ModifiedDate");
            updatedCaption.Spans.Add(updatedValueSpan);

            updatedOnLabel.FormattedText = updatedCaption;
            updatedOnLabel.SetValue(Grid.RowProperty, 2);
            mainGrid.Children.Add(updatedOnLabel);

            var dividor = new ModelHeaderDivider
            {
                TranslationY = 6,
                Margin = new Thickness(0, 10, 0, 0)
            };

            dividor.SetValue(Grid.RowProperty, 3);
            mainGrid.Children.Add(dividor);

			// Footer grid takes its layout from a style; Assign goes in column 1 and Preview in
			// column 2.
			var bottomGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_2"] };

			var assignFrame = new Frame
			{
				Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonFrame"],
			};

			assignFrame.GestureRecognizers.Add(assignUnassignTap);

			var assignBottomGrid = new Grid();

			// The recognizer is added to both the frame and its inner grid so a tap on either
			// toggles the attachment.
			assignBottomGrid.GestureRecognizers.Add(assignUnassignTap);
			// A 1-unit column holds the divider line before the button content in the star column.
			assignBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			assignBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var assignLineBox = new Xamarin.Forms.BoxView
			{
				Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_dividerBlue"],
			}; assignLineBox.SetValue(Grid.ColumnProperty, 0);
			assignBottomGrid.Children.Add(assignLineBox);

			var assignStackLayout = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0),
			};

			var assignCheckCircle = new CheckUncheckedGreenCircle
			{
				HeightRequest = 22,
				WidthRequest =22,
				AutomationId = "AttachementGridUnAssignedGreenCheckBoxButton",
			};
			// Green check follows the item's IsSelected, so a toggle redraws it on the rebuilt
			// card.
			assignCheckCircle.SetBinding(CheckUncheckedGreenCircle.IsCheckedProperty, "IsSelected");
			assignStackLayout.Children.Add(assignCheckCircle);
			assignStackLayout.Children.Add(new Label
			{
				Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
				AutomationId = "AttachementGridAssignLabel",
				Text = CultureUtility.GetResxNameByValue("Btn_Assign"),
				VerticalTextAlignment = TextAlignment.Center,
				Padding = new Thickness(20, 0),
				TextColor=Color.FromHex("#CC3267B0"),
			});

			assignBottomGrid.Children.Add(assignStackLayout, 1, 0);

			assignFrame.Content = assignBottomGrid;

			assignFrame.SetValue(Grid.ColumnProperty, 1);
			bottomGrid.Children.Add(assignFrame);

			var previewFrame = new Frame
			{
				Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_buttonFrame"],
			};

			// Preview likewise receives the bound attachment as its parameter.
			TapGestureRecognizer previewTap = new TapGestureRecognizer { Command = this.AttachmentListPreviewButtonCommand };
			previewTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

			previewFrame.GestureRecognizers.Add(previewTap);

			var previewBottomGrid = new Grid();

			previewBottomGrid.GestureRecognizers.Add(previewTap);

			previewBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			previewBottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			var previewLineBox = new Xamarin.Forms.BoxView
			{
				Style = (Style)Application.Current.Resources["panelContainer_dataGridFooter_dividerBlue"],
			}; previewLineBox.SetValue(Grid.ColumnProperty, 0);
			previewBottomGrid.Children.Add(previewLineBox);

			var previewStackLayout = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0),
				Spacing=0,
			};

			// A 60 by 60 holder keeps the preview icon at a fixed size above its label.
			previewStackLayout.Children.Add(new ContentView{HeightRequest=60,WidthRequest=60,Content=new Image
			{
				AutomationId = "AttachementGridUnPreviewImage",
				Aspect = Aspect.AspectFill,
				Source = "icon_view_blue_big_2x.png"
			}});
			previewStackLayout.Children.Add(new Label
			{
				Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
				AutomationId = "AttachementGridPreviewLabel",
				Text = CultureUtility.GetResxNameByValue("LBL_Preview"),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Center,
				Margin =new Thickness(0,0,0,5),
				TextColor=Color.FromHex("#CC3267B0"),
			});

			previewBottomGrid.Children.Add(previewStackLayout, 1, 0);
			previewFrame.Content = previewBottomGrid;
			previewFrame.SetValue(Grid.ColumnProperty, 2);
			bottomGrid.Children.Add(previewFrame);

			bottomGrid.SetValue(Grid.RowProperty, 4);
			mainGrid.Children.Add(bottomGrid);

            frame.Content = mainGrid;
            return frame;
        }

        /// <summary>
        /// Loads the submit candidate.
        /// </summary>
        private void LoadSubmitCandidate()
        {
            // Returns at once if a call is already running; IsBusy is cleared in the callback's
            // finally.
            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;
            // Request combines the candidate, the logged-in vendor contact's client, and the
            // requisition's distribution id, vendor id and requisition id.
            CandidateDetailsToSubmitCandidateRequest request = new CandidateDetailsToSubmitCandidateRequest
            {
                ReqCandID = this.reqCandid,
                ClientID = UserSession.VendorContatcs.ClientID,
                ReqDistID = this.requisitionDetail.ReqDistID,
                ReqDistVendorID = this.requisitionDetail.VendorID,
                ReqID = this.requisitionDetail.ReqID,
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "GetCandidateDetailsToSubmitCandidateRequest", (CandidateDetailsToSubmitCandidateResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        this.SubmitCandidateResponse = response;
                        // The rate message is replaced only when the response carries one.
                        if (this.SubmitCandidateResponse != null && !string.IsNullOrEmpty(this.SubmitCandidateResponse.RateInformationMessage))
                        {
                            this.RateInformationMessage = this.SubmitCandidateResponse.RateInformationMessage;
                        }

                        // The resume section is shown only when a resume is required and at least
                        // one resume attachment exists.
                        if (response.ResumeRequired && response.ResumeAttachementList.Count > 0)
                        {
                            this.IsResumeVisible = true;
                        }

                        // Both lists start as the response's own list; filtering later gives
                        // AttachmentList new lists over the same items, so flags stay in step.
                        this.TempAttachmentList = this.SubmitCandidateResponse.MultiAttachmentsAttachementList;
                        this.AttachmentList = this.SubmitCandidateResponse.MultiAttachmentsAttachementList;

                        // For a candidate already submitted, a confirm popup comes first: OK
                        // builds the fields through SubmitCandidateCommandPopup, while Close or
                        // Cancel leave the page. Otherwise the fields are built right away.
                        if (response.IsCandidateSubmitted)
                        {
                            this.IsBusy = false;
                            this.IsConfirmPopupVisible = this.IsPNHandlingConfirmPopUpVisible = true;
                            this.ConfirmPopUpContentView = null;

                            this.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                                CultureUtility.GetResxNameByValue("Alert"), CultureUtility.GetResxNameByValue("Confirm_Submit_Candidate"),
                                CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Cancel"), true, IsUSerLoggedIn)
                            { CloseButtonCommand = this.CloseButtonCommand, CancelButtonCommand = this.CloseButtonCommand, OkButtonCommand = this.SubmitCandidateCommandPopup };
                        }
                        else
                        {
                            this.LoadCustomFields();
                        }
                    }
                    else
                    {
                        // A failed load shows the response's message; the fields are not built,
                        // but the tabs below are still set up.
                        this.DialogService.ShowMessage(response);
                    }

                    // Runs whether or not the load succeeded, so the more-info tabs and summary
                    // panel are available even after an error message.
                    this.LoadMoreInfoData();
                    this.IsDetailSummaryVisible = true;
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    // Released on every path, including when the confirm popup is shown.
                    this.IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Loads the more information data.
        /// </summary>
        private void LoadMoreInfoData()
        {
            // Two tabs are offered, Attachments then Notes. The secondary tab keeps the tab last
            // chosen, or else defaults to the first option, Attachments, with its caption.
            this.MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = (int)NMIOption.Attachements },
            };
            this.MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = (int)NMIOption.Notes });
            if (this.currentTab != null)
            {
                this.secondaryTab = this.currentTab;
                this.SecondaryCaption = this.secondaryTab.TabCaption;
            }
            else
            {
                this.secondaryTab = this.MoreInfoOptions.FirstOrDefault();
                this.SecondaryCaption = (this.MoreInfoOptions.Count > 0) ? this.MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the clear command.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Names match the CommandParameter strings given to the entries in
                // LoadCustomFields. Rates are cleared through their setters, so clearing one
                // re-runs Calculate; an unknown name does nothing.
                switch (fieldName)
                {
                    case "selectedattachement":
                        this.SelectedAttachement = string.Empty;
                        break;
                    case "selectedresume":
                        this.SelectedResume = string.Empty;
                        break;
                    case "selectedsupplier":
                        // Null is replaced by an empty item on the next read of SelectedSupplier,
                        // which Validation then treats as no supplier chosen.
                        this.SelectedSupplier = null;
                        break;
                    case "supplierrate":
                        this.SupplierRate = string.Empty;
                        break;
                    case "resourcerate":
                        this.ResourceRate = string.Empty;
                        break;
                    case "customerrate":
                        this.CustomerRate = string.Empty;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Load custom fields .
        /// </summary>
        private void LoadCustomFields()
        {
            // Rebuilds the rate grid from the response's field settings, read by fixed index: 0
            // supplier rate, 1 resource rate, 2 customer rate, 4 supplier dropdown, 5 supplier
            // markup, 6 max markup. Each index is checked against the count first, so a shorter
            // collection skips the higher fields.
            this.CustomeFieldsContent = new Grid();
            this.CustomeFieldsContent.RowSpacing = 0;
            if (this.SubmitCandidateResponse.CustomizedFieldsCollection.Any())
            {
                int len = this.SubmitCandidateResponse.CustomizedFieldsCollection.Count;
                // rowIndex is the next free grid row. Editable fields take two rows, label then
                // entry, and read-only ones one. Example: visible supplier dropdown, editable
                // supplier and resource rates and a read-only customer rate use rows 0, 1 and 2, 3
                // and 4, then 5.
                int rowIndex = 0;
                // Fields 6 and 5 are not added to this grid; they fill the max markup and supplier
                // markup properties that the page binds to.
                if (len >= 7 && this.SubmitCandidateResponse.CustomizedFieldsCollection[6].IsVisible)
                {
                    this.MaxMarkCaption = this.SubmitCandidateResponse.CustomizedFieldsCollection[6].Caption;
                    this.MaxMarkValue = this.SubmitCandidateResponse.MaxMarkup;
                    this.IsVisibaleMaxMarkup = true;
                }

                if (len >= 6 && this.SubmitCandidateResponse.CustomizedFieldsCollection[5].IsVisible)
                {
                    this.MaxMarkSupplierCaption = this.SubmitCandidateResponse.CustomizedFieldsCollection[5].Caption;
                    this.IsVisibaleSupplierMaxMarkup = true;
                    // A markup saved on an earlier submission fills both the markup and its
                    // display value.
                    if (!string.IsNullOrEmpty(this.SubmitCandidateResponse.SubmittedMarkup))
                    {
                        this.SupplierMarkUp = this.MaxMarkSupplierValue = this.SubmitCandidateResponse.SubmittedMarkup;
                    }
                }

                if (len >= 5 && this.SubmitCandidateResponse.CustomizedFieldsCollection[4].IsVisible)
                {
                    this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    if (this.SubmitCandidateResponse.VendorContactList.Any())
                    {
                        // Preselects the contact whose Value equals the response's ContactID as
                        // text; with no match the selection becomes null and the getter supplies
                        // an empty item.
                        this.SelectedSupplier = this.SubmitCandidateResponse.VendorContactList.Where(p => p.Value.Equals(this.SubmitCandidateResponse.ContactID.ToString()))
                            .FirstOrDefault();
                    }

                    TelnotraDropDownEntry ent = new TelnotraDropDownEntry
                    {
                        TappedCommand = this.CommonSelectionCommand,
                        TappedCommandParameter = (int)CommonSelection.Supplier,
                        ClearCommand = this.ClearCommand,
                        CaptionStyle = "formPage_inputGroup_label",
                        CommandParameter = "selectedsupplier",
						AutomationId="OpenRequisitionCandidateSupplierManagerTelnotraEntry",
						HorizontalOptions =LayoutOptions.FillAndExpand,
                        IsRequired = true,
                        Caption = this.SubmitCandidateResponse.CustomizedFieldsCollection[4].Caption,
                    };
                    
                    // Two-way binding to SelectedSupplier.Text shows the chosen contact's text in
                    // the dropdown entry.
                    ent.SetBinding(TelnotraDropDownEntry.TextProperty, "SelectedSupplier.Text", BindingMode.TwoWay);
                    ent.SetValue(Grid.RowProperty, rowIndex);
                    this.CustomeFieldsContent.Children.Add(ent);

                    rowIndex++;
                }

                if (len >= 1 && this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsVisible)
                {
                    // Editable supplier rate: a caption with a red asterisk, then an entry bound
                    // to SupplierRate. IsCustomerRate is set false because the user types this
                    // rate.
                    if (this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsModify)
                    {

                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var labelTemplate = new FormattedString();

                        labelTemplate.Spans.Add(new Span { Text = this.SubmitCandidateResponse.CustomizedFieldsCollection[0].Caption });
                        labelTemplate.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });
                        var label = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = labelTemplate,
							AutomationId="OpenRequisitionCandidateSupplierRateLabel",
						};
                        label.SetValue(Grid.RowProperty, rowIndex);
                        this.CustomeFieldsContent.Children.Add(label);

                        rowIndex++;
                        this.IsCustomerRate = false;
                        var entTelnotra = new TelnotraEntry { FrameStyle = "entryTextWrapper_isolated", EntryStyle = "entryText", AutomationId = "OpenRequisitionCandidateSupplierRateEntry", ClearCommand = this.ClearCommand, CommandParameter = "supplierrate" };
                        // When the entry loses focus, SupplierRate_Unfocused reformats the typed
                        // text for the current culture.
                        entTelnotra.StandardEntry.Unfocused += new EventHandler<FocusEventArgs>(this.SupplierRate_Unfocused);
                        entTelnotra.SetBinding(TelnotraEntry.TextProperty, "SupplierRate");
                        entTelnotra.SetValue(Grid.RowProperty, rowIndex);
                        this.CustomeFieldsContent.Children.Add(entTelnotra);
                        rowIndex++;
                    }
                    else
                    {
                        // Read-only supplier rate: the customer rate becomes the entered one, and
                        // the bill rate from the response is shown. Text is assigned once, so
                        // later changes to SupplierRate, such as the service's derived rate, do
                        // not update this label.
                        this.IsCustomerRate = true;
                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        if (!string.IsNullOrEmpty(this.SubmitCandidateResponse.BillRate))
                        {
                            this.SupplierRate = this.SubmitCandidateResponse.BillRate;
                        }

                        var smartLabel = new SmartContentPageLabel { Caption = this.SubmitCandidateResponse.CustomizedFieldsCollection[0].Caption, Text = this.SupplierRate, CaptionStyle = "formPage_inputGroup_label", DataStyle = "formPage_readOnlyGroup_data_MarignValue",
							AutomationId="OpenRequisitionCandidatesupplierRateSmartlabel",
						};
                        smartLabel.SetValue(Grid.RowProperty, rowIndex);
                        this.CustomeFieldsContent.Children.Add(smartLabel);
                        rowIndex++;
                    }
                }

                // Resource rate is always editable when visible: a required caption and an entry
                // bound to ResourceRate.
                if (len >= 2 && this.SubmitCandidateResponse.CustomizedFieldsCollection[1].IsVisible)
                {
                    this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    var labelTemplate = new FormattedString();

                    labelTemplate.Spans.Add(new Span { Text = this.SubmitCandidateResponse.CustomizedFieldsCollection[1].Caption });
                    labelTemplate.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });

                    var label = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = labelTemplate,
						AutomationId="OpenRequisitionCandidateResourceRateLabel",
					};

                    label.SetValue(Grid.RowProperty, rowIndex);
                    this.CustomeFieldsContent.Children.Add(label);
                    rowIndex++;

                    // A pay rate from the response prefills the entry; setting it also runs
                    // Calculate.
                    if (!string.IsNullOrEmpty(this.SubmitCandidateResponse.PayRate))
                    {
                        this.ResourceRate = this.SubmitCandidateResponse.PayRate;
                    }

                    var EntTELNOTRA = new TelnotraEntry { FrameStyle = "entryTextWrapper_isolated", EntryStyle = "entryText", AutomationId = "OpenRequisitionCandidateSupplierRateEntry", ClearCommand = this.ClearCommand, CommandParameter = "resourcerate" };
                    EntTELNOTRA.StandardEntry.Unfocused += new EventHandler<FocusEventArgs>(this.ResourceRate_Unfocused);
                    EntTELNOTRA.SetBinding(TelnotraEntry.TextProperty, "ResourceRate");
                    EntTELNOTRA.SetValue(Grid.RowProperty, rowIndex);
                    this.CustomeFieldsContent.Children.Add(EntTELNOTRA);

                    rowIndex++;
                }

                if (len >= 3 && this.SubmitCandidateResponse.CustomizedFieldsCollection[2].IsVisible)
                {
                    // The client rate from the response is applied before the editable or
                    // read-only choice, so both forms start from it.
                    if (!string.IsNullOrEmpty(this.SubmitCandidateResponse.ReqSubClientRate))
                    {
                        this.CustomerRate = this.SubmitCandidateResponse.ReqSubClientRate;
                    }

                    if (this.SubmitCandidateResponse.CustomizedFieldsCollection[2].IsModify)
                    {
                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var labelTemplate = new FormattedString();

                        labelTemplate.Spans.Add(new Span { Text = this.SubmitCandidateResponse.CustomizedFieldsCollection[2].Caption });
                        labelTemplate.Spans.Add(new Span { Text = " *", TextColor = (Color)Application.Current.Resources["Color_BB2C07"] });

                        var label = new Label { Style = (Style)Application.Current.Resources["formPage_inputGroup_label"], FormattedText = labelTemplate,
							AutomationId="OpenRequisitionCandidateCustomeRateLabel"
						};
                        label.SetValue(Grid.RowProperty, rowIndex);

                        this.CustomeFieldsContent.Children.Add(label);
                        rowIndex++;

                        // An editable customer rate makes it the entered one, overriding what
                        // field 0 set.
                        this.IsCustomerRate = true;
                        var entTelnotra = new TelnotraEntry { FrameStyle = "entryTextWrapper_isolated", EntryStyle = "entryText", AutomationId = "OpenRequisitionCandidateCustomeRateEntry", ClearCommand = this.ClearCommand, CommandParameter = "customerrate" };
                        entTelnotra.StandardEntry.Unfocused += new EventHandler<FocusEventArgs>(this.CustomerRate_Unfocused);
                        entTelnotra.SetBinding(TelnotraEntry.TextProperty, "CustomerRate");
                        entTelnotra.SetValue(Grid.RowProperty, rowIndex);
                        this.CustomeFieldsContent.Children.Add(entTelnotra);
                        rowIndex++;
                    }
                    else
                    {
                        // A read-only customer rate hands the entered role back to the supplier
                        // rate; its label shows the value current at build time.
                        this.IsCustomerRate = false;
                        this.CustomeFieldsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        var smartLable = new SmartContentPageLabel { Caption = this.SubmitCandidateResponse.CustomizedFieldsCollection[2].Caption, Text = this.CustomerRate, CaptionStyle = "formPage_inputGroup_label",
							AutomationId="OpenRequisitionCandidateCustomerRateSmartlabel"
						};
                        smartLable.SetValue(Grid.RowProperty, rowIndex);
                        this.CustomeFieldsContent.Children.Add(smartLable);
                        rowIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Reformats the supplier rate for the current culture when its entry loses focus; the set
        /// also re-runs Calculate.
        /// </summary>
        private void SupplierRate_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.SupplierRate = EntryTextValidation.ValidateNumberCulture(this.SupplierRate);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Same reformatting for the resource rate on loss of focus.
        /// </summary>
        private void ResourceRate_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.ResourceRate = EntryTextValidation.ValidateNumberCulture(this.ResourceRate);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Same reformatting for the customer rate on loss of focus.
        /// </summary>
        private void CustomerRate_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.CustomerRate = EntryTextValidation.ValidateNumberCulture(this.CustomerRate);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Calculate the fields.
        /// </summary>
        /// <param name="changedpropertyname">The changedpropertyname.</param>
        private void Calculate(string changedpropertyname)
        {
            // Markup rules 1 and 2 select the markup recalculation in the second switch; that
            // switch acts only on the SupplierMarkUp choice.
            string type = string.Empty;

            switch (this.SubmitCandidateResponse.SupplierMarkupRuleID)
            {
                case 1:
                case 2:
                    type = "SupplierMarkUp";
                    break;
                case 3:
                    if (changedpropertyname == "ResourceRate")
                    {
                        type = "SupplierRate";
                    }
                    else if (changedpropertyname == "SupplierRate")
                    {
                        type = "ResourceRate";
                    }
                    else
                    {
                        type = double.IsInfinity(CultureUtility.ConvertDoubleInUS(this.SupplierRate)) ? "ResourceRate" : "SupplierRate";
                    }

                    break;
                default:
                    break;
            }

            // Empty rates count as 0; other text is parsed with ConvertDoubleInUS.
            double supplierRate = string.IsNullOrEmpty(this.SupplierRate) ? 0 : CultureUtility.ConvertDoubleInUS(this.SupplierRate);
            double resourceRate = string.IsNullOrEmpty(this.ResourceRate) ? 0 : CultureUtility.ConvertDoubleInUS(this.ResourceRate);
            double markup = string.IsNullOrEmpty(this.SupplierMarkUp) ? 0 : CultureUtility.ConvertDoubleInUS(this.SupplierMarkUp);

            switch (type)
            {
                case "SupplierMarkUp":
                    // With no resource rate the formula would divide by zero, so the markup is set
                    // to 100 and shown as 100.00% in the current culture's format.
                    if (resourceRate == 0)
                    {
                        string supplierMarkDefaultValue = Convert.ToString("100.00");
                        this.MaxMarkSupplierValue = CultureUtility.GetDecimalValueCultureWiseForDisplay(string.Format("{0:0.00}", supplierMarkDefaultValue)) + "%";
                        this.SupplierMarkUp = "100";
                    }
                    else
                    {
                        // Markup is the supplier rate's excess over the resource rate as a
                        // percentage of the resource rate, to two decimals. Example: supplier 60
                        // and resource 50 give 100 × 10 / 50 = 20, stored as 20.00 and shown as
                        // 20.00%.
                        this.SupplierMarkUp = string.Format("{0:0.00}", 100 * (supplierRate - resourceRate) / resourceRate);
                        this.MaxMarkSupplierValue = CultureUtility.GetDecimalValueCultureWiseForDisplay(string.Format("{0:0.00}", 100 * (supplierRate - resourceRate) / resourceRate)) + "%";
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Get the templete for common list view.
        /// </summary>
        /// <returns>Returns a stack layout.</returns>
        private StackLayout GeTemplate()
        {
            // Row template for the selection list: one label above a divider.
            var stackLaoyout = new StackLayout { Style = (Style)Application.Current.Resources["selectListMenuBackground"] ,AutomationId="EmployeeTitileStackLayout"};

            var label = new Label {Style = (Style)Application.Current.Resources["selectListMenuLabel"],AutomationId="EmployeeInfoTitileLabel" };

            // Only the supplier selection binds the label, to each item's Text; other selections
            // leave it empty.
            if (this.commonSelection == (int)CommonSelection.Supplier)
            {
                label.SetBinding(Label.TextProperty, "Text");
            }


            stackLaoyout.Children.Add(label);

            var boxView = new BoxView {Style= (Style)Application.Current.Resources["selectListMenuDivider"] ,AutomationId="EmployeeTitileBoxView"};

            stackLaoyout.Children.Add(boxView);

            return stackLaoyout;
        }

        /// <summary>
        /// Loads the common.
        /// </summary>
        private void LoadCommonList()
        {
            // Builds a single-selection list for the current commonSelection and opens it on a
            // DynamicSelectionPage, passing this view model with the page.
            var commonlistViewtemplate = new DataTemplate(() => new ViewCell { View = this.GeTemplate() });
            this.CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin=new Thickness(-20,0,0,0),
				SeparatorVisibility =SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = commonlistViewtemplate,
                AutomationId="OpenRequsitionCandidateListPage",
            };

            // Taps reach SelectedItemCommand through an event-to-command behavior on ItemTapped,
            // which is removed again after the pick.
            this.CommonListView.Behaviors.Add(new CalbeNex.Utilities.Behaviors.EventToCommandBehavior { Command = this.SelectedItemCommand, EventName = "ItemTapped" });

            switch (this.commonSelection)
            {
                case (int)CommonSelection.Attachment:
                    this.TitleName = CultureUtility.GetResxNameByValue("Attachments");
                    this.CommonListView.ItemsSource = this.SubmitCandidateResponse.MultiAttachmentsAttachementList;
                    this.IsFooterButtonsVisible = true;
                    break;
                case (int)CommonSelection.Supplier:
                    this.TitleName = CultureUtility.GetResxNameByValue("Supplier") + " " + CultureUtility.GetResxNameByValue("Manager");
                    this.CommonListView.ItemsSource = this.SubmitCandidateResponse.VendorContactList;
                    // SelectedItem binds to SelectedSupplier, which is how the tapped contact
                    // reaches the supplier dropdown.
                    this.CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedSupplier");
                    break;
                default:
                    break;
            }

            // Navigation is posted to the main thread.
            Device.BeginInvokeOnMainThread(
                () => this.AppNavigationService.NavigateTo<SubmitCandidatePageViewModel>(new DynamicSelectionPage(false), this));
        }

        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadFooterButton()
        {
            // Summary and notes footer: Cancel in column 0 and Save in column 1, 16 units apart.
            this.FooterButtonsContent = new Grid();
            this.FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.IsFooterButtonsVisible = true;

            this.FooterButtonsContent.ColumnSpacing = 16;
            this.SetCancelButton(0);

            this.SetSaveButton(1);
        }

        /// <summary>
        /// Loads the footer button.
        /// </summary>
        private void LoadAttachmentTabFooterButtons()
        {
            // Attachments footer: Cancel, More and Submit in columns sized 1, 1 and 2 stars, so
            // Submit gets half of the width left after spacing.
            this.FooterButtonsContent = new Grid();
            this.FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            this.IsFooterButtonsVisible = true;

            this.FooterButtonsContent.ColumnSpacing = 16;
            this.SetCancelButton(0);

            this.SetMoreButton(1);

            this.SetAttachmentSubmitButton(2);
        }

        /// <summary>
        /// Sets the cancel button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="isColSpan">if set to <c>true</c> [is col span].</param>
        private void SetCancelButton(int col, bool isColSpan = false)
        {
            // Cancel goes back one page; its command has no busy check.
            var button = new Button
            {
                AutomationId = "SubmitCandidateDetailCancelButton",
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = new Command(() =>
                {
                    this.AppNavigationService.GoBack();
                }),
            };
            button.Text = CultureUtility.GetResxNameByValue("Cancel");
            button.SetValue(Grid.ColumnProperty, col);

            this.FooterButtonsContent.Children.Add(button);
        }

        /// <summary>
        /// Sets the save button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="isColSpan">if set to <c>true</c> [is col span].</param>
        private void SetSaveButton(int col, bool isColSpan = false)
        {
            var button = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            button.Text = CultureUtility.GetResxNameByValue("Btn_Save");
            // Save runs the full submit chain through SubmitCandidateCommand.
            button.Command = this.SubmitCandidateCommand;
            button.SetValue(Grid.ColumnProperty, col);
            button.AutomationId="SubmitCandidateDetailSaveButton";
            this.FooterButtonsContent.Children.Add(button);
        }

        /// <summary>
        /// Sets the more button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="isColSpan">if set to <c>true</c> [is col span].</param>
        private void SetMoreButton(int col, bool isColSpan = false)
        {
            var button = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                TextColor = Color.FromHex("#444444")
            };
            button.Text = CultureUtility.GetResxNameByValue("More");
            // More opens the bottom popup with Assign all and Unassign all.
            button.Command = this.AttachmentMoreButtonCommand;
            button.SetValue(Grid.ColumnProperty, col);
            button.AutomationId = "SubmitCandidateDetailAttachmentTabMoreButton";
            this.FooterButtonsContent.Children.Add(button);
        }

        /// <summary>
        /// Sets the attchment submit button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="isColSpan">if set to <c>true</c> [is col span].</param>
        private void SetAttachmentSubmitButton(int col, bool isColSpan = false)
        {
            var button = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            button.Text = CultureUtility.GetResxNameByValue("Btn_Submit");
            // Submit sends the candidate with the current attachment assignments.
            button.Command = this.SubmitAttachmentButtonCommand;
            button.SetValue(Grid.ColumnProperty, col);
            button.AutomationId = "SubmitCandidateDetailAttachmentTabSubmitButton";
            this.FooterButtonsContent.Children.Add(button);
        }

        /// <summary>
        /// Submits the candidate method.
        /// </summary>
        private void SubmitCandidateMethod()
        {
            // Re-entry is blocked while busy; each branch below either clears IsBusy itself or
            // hands that to a callback or to SubmitCandidateWithUpatedRate.
            if (this.IsBusy)
            {
                return;
            }

            this.IsBusy = true;

            // Under markup rule 3 the markup is recomputed from the final rates before validating.
            // Example: supplier 66 and resource 55 give 100 × 11 / 55 = 20.00, displayed as
            // 20.00%.
            if (this.SubmitCandidateResponse.SupplierMarkupRuleID == 3)
            {
                double completesupplierRate = CultureUtility.ConvertDoubleInUS(this.SupplierRate);
                double completeresourceRate = CultureUtility.ConvertDoubleInUS(this.ResourceRate);
                double completeMarkUP = CultureUtility.ConvertDoubleInUS(this.SupplierMarkUp);
                this.SupplierMarkUp = string.Format("{0:0.00}", 100 * (completesupplierRate - completeresourceRate) / completeresourceRate);
                this.MaxMarkSupplierValue = CultureUtility.GetDecimalValueCultureWise(string.Format("{0:0.00}", 100 * (completesupplierRate - completeresourceRate) / completeresourceRate)) + "%";
            }

            string message = string.Empty;
            // Validation leaves message empty when the input is acceptable; otherwise it holds the
            // text shown in the alert below.
            this.Validation(out message);
            if (string.IsNullOrEmpty(message))
            {
                // Three routes: with the customer rate entered, the service first derives the
                // supplier rate; with an editable supplier rate, it derives the customer rate;
                // otherwise the rates are submitted as they are.
                if (this.IsCustomerRate)
                {

                    // The customer rate is converted from the user's language to English number
                    // format for the service.
                    CalculateSupplierRateForCandidateSubmissionRequest request = new CalculateSupplierRateForCandidateSubmissionRequest
                    {
                        CustomerRate = CultureUtility.ConvertSpecificLanguageToEnglishForNumber(this.CustomerRate),
                        ReqID = this.requisitionDetail.ReqID,
                        LoggedonUser = UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService(request, "CalculateSupplierRateForCandidateSubmissionRequest", (CalculateSupplierRateForCandidateSubmissionResponse response) =>
                    {
                        bool isSubmitting = false;
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The service's supplier rate replaces the entered one, running
                                // Calculate, before the submission reads it.
                                this.SupplierRate = response.SupplierRate.ToString();
                                this.SubmitCandidateWithUpatedRate();
                                isSubmitting = true;
                            }
                            else
                            {
                                this.DialogService.ShowMessage(response);
                            }

                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e);
                        }
                        finally
                        {
                            // IsBusy is cleared here unless the submission was started, in which case
                            // SubmitCandidateWithUpatedRate releases it once its own request is done.
                            if (!isSubmitting)
                            {
                                this.IsBusy = false;
                            }
                        }
                    });
                }
                else
                {
                    // Field 0 is read by index here, so the response must hold at least one custom
                    // field.
                    if (this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsModify)
                    {
                        // The supplier rate is sent in English number format so the service can
                        // derive the customer rate.
                        CalculateCustomerRateForCandidateSubmissionRequest request = new CalculateCustomerRateForCandidateSubmissionRequest
                        {
                            SupplierRate = CultureUtility.ConvertSpecificLanguageToEnglishForNumber(this.SupplierRate),
                            ReqID = this.requisitionDetail.ReqID,
                            LoggedonUser = UserSession.LoggedonUser
                        };
                        ServiceCaller.CallHostService(request, "CalculateCustomerRateForCandidateSubmissionRequest", (CalculateCustomerRateForCandidateSubmissionResponse response) =>
                        {
                            bool isSubmitting = false;
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // The returned customer rate replaces the displayed one before
                                    // submitting.
                                    this.CustomerRate = response.CustomerRate.ToString();
                                    this.SubmitCandidateWithUpatedRate();
                                    isSubmitting = true;
                                }
                                else
                                {
                                    this.DialogService.ShowMessage(response);
                                }
                            }
                            catch (Exception e)
                            {
                                LoggerService.LogException(e);
                            }
                            finally
                            {
                                if (!isSubmitting)
                                {
                                    this.IsBusy = false;
                                }
                            }
                        });
                    }
                    else
                    {
                        // No rate needs deriving, so the submission is posted with the rates as
                        // they stand.
                        this.SubmitCandidateWithUpatedRate();
                    }
                }
            }
            else
            {
                // A validation failure shows the message and releases IsBusy without calling the
                // service.
                this.DialogService.InfoDailog(message, "Alert");
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Validations the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void Validation(out string message)
        {
            // Checks run in order, and a later failure overwrites an earlier message, except the
            // supplier rate check, which returns at once. Example: with no supplier chosen on an
            // editable field, a positive supplier rate and a zero resource rate on a visible
            // field, only the resource-rate message is shown.
            message = string.Empty;
            // A supplier is required only when field 4 is both visible and editable; the getter
            // never returns null, so the empty Value test is what catches a missing choice.
            if (this.SelectedSupplier == null || (this.SelectedSupplier != null && string.IsNullOrEmpty(this.SelectedSupplier.Value)))
            {
                if (this.SubmitCandidateResponse.CustomizedFieldsCollection[4].IsVisible && this.SubmitCandidateResponse.CustomizedFieldsCollection[4].IsModify)
                {
                    message = CultureUtility.GetResxNameByValue("Please_Select") + " " + CultureUtility.GetResxNameByValue("Supplier") + " " + CultureUtility.GetResxNameByValue("Manager") + ".";
                }
            }

            // A missing or non-positive supplier rate fails only when the supplier rate is the
            // entered one and field 0 is visible; if field 0 is hidden, validation ends here,
            // keeping any supplier message and skipping the resource check.
            if (string.IsNullOrEmpty(this.SupplierRate) || CultureUtility.ConvertDoubleInUS(this.SupplierRate) <= 0)
            {
                if (!this.IsCustomerRate)
                {
                    if (!this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsVisible)
                    {
                        return;
                    }

                    message = CultureUtility.GetResxNameByValue("Supplier_rate") + " " + CultureUtility.GetResxNameByValue("Validation_Zero");
                    return;
                }
            }

            // The resource rate must be positive whenever field 1 is visible, whether or not it is
            // editable.
            if (this.SubmitCandidateResponse.CustomizedFieldsCollection[1].IsVisible)
            {
                if (string.IsNullOrEmpty(this.ResourceRate) || CultureUtility.ConvertDoubleInUS(this.ResourceRate) <= 0)
                {
                    message = CultureUtility.GetResxNameByValue("Resource_Rate") + " " + CultureUtility.GetResxNameByValue("Validation_Zero");
                }
            }
        }

        /// <summary>
        /// Submits the candidate with update rates.
        /// </summary>
        private void SubmitCandidateWithUpatedRate(bool isDNRStatusActive = false, bool isMspAlert = false)
        {
            // Posts the submission after ValidateOnSave. The two flags are false on the first call
            // and carry the service's answers when the user confirms a warning.
            if (this.ValidateOnSave())
            {
                // The full attachment list with its assignment flags is written back into the
                // response, so a confirmed resend uses the same set.
                this.SubmitCandidateResponse.MultiAttachmentsAttachementList = this.TempAttachmentList.ToList();
                var attachmentsList = new List<CandidateAttachmentMapping>();

                // Resume attachments are merged with the others; Union drops items the default
                // equality comparer treats as equal. Each becomes a mapping with its date
                // converted to English.
                foreach (var candidateAttachment in this.SubmitCandidateResponse.MultiAttachmentsAttachementList.Union(this.SubmitCandidateResponse.ResumeAttachementList))
                {
                    attachmentsList.Add(new CandidateAttachmentMapping { ActualFileName = candidateAttachment.ActualFileName, AttachmentId = candidateAttachment.AttachmentId, Description = candidateAttachment.Description, DisplayRemoveLink = candidateAttachment.DisplayRemoveLink, DisplayViewLink = candidateAttachment.DisplayViewLink, IsArchived = candidateAttachment.IsArchived, IsDisabled = candidateAttachment.IsDisabled, IsResume = candidateAttachment.IsResume.ToString(), IsSelected = candidateAttachment.IsSelected, ModifiedDate = CultureUtility.GetDateValueInEnglish(candidateAttachment.ModifiedDate), ObjectId = candidateAttachment.ObjectId, RelativePath = candidateAttachment.RelativePath, ReqCandidateAttachmentID = candidateAttachment.ReqCandidateAttachmentID, SelectCheckBox = candidateAttachment.SelectCheckBox });
                }

                // Rates are sent in English decimal format, alongside the requisition's ids and
                // the response's rate labels and visibility flags.
                SubmitCandidateToRequisitionRequest request = new SubmitCandidateToRequisitionRequest
                {
                    ReqCandID = this.reqCandid,
                    ClientID = UserSession.VendorContatcs.ClientID,
                    ReqID = this.requisitionDetail.ReqID,
                    ReqDistVendorID = this.requisitionDetail.VendorID,
                    ReqDistID = this.requisitionDetail.ReqDistID,
                    ReqTypeID = this.requisitionDetail.ReqTypeID,
                    LoggedonUser = UserSession.LoggedonUser,
                    MasterSupplierID = this.requisitionDetail.MasterSupplierID,
                    AdminFee = this.SubmitCandidateResponse.AdminFee,
                    BillRate = CultureUtility.GetDecimalValueInEnglish(this.SupplierRate),
                    BillRateLabel = this.SubmitCandidateResponse.BillRateLabel,
                    BillRateVisible = this.SubmitCandidateResponse.BillRateVisible,
                    AttachmentMapping = attachmentsList,
                    ContactID = UserSession.CurrentUserInfo.ContactID,
                    FieldClientRateRequired = this.SubmitCandidateResponse.FieldClientRateRequired,
                    FixedSupplierMarkup = this.SubmitCandidateResponse.FixedSupplierMarkup,
                    IsDNRStatusActive = isDNRStatusActive,
                    IsMspAlert = isMspAlert,
                    JobClassID = this.SubmitCandidateResponse.JobClassID,
                    Notes = this.Notes,
                    PayRate = CultureUtility.GetDecimalValueInEnglish(this.ResourceRate),
                    PayRateVisible = this.SubmitCandidateResponse.PayRateVisible,
                    ReqSubClientRate = CultureUtility.GetDecimalValueInEnglish(this.CustomerRate),
                    ReqSubClientRateLabel = this.SubmitCandidateResponse.ReqSubClientRateLabel,
                    ReqSubClientRateVisible = this.SubmitCandidateResponse.ReqSubClientRateVisible,
                    ReqSubID = Convert.ToInt32(this.SubmitCandidateResponse.ReqSubID),
                    SupplierMarkupRuleID = this.SubmitCandidateResponse.SupplierMarkupRuleID
                };

                // IsBusy is set again because this method is also reached from a confirm callback
                // after an earlier release.
                this.IsBusy = true;
                ServiceCaller.CallHostService(request, "SubmitCandidateToRequisitionRequest", async (SubmitCandidateToRequisitionResponse response) =>
                {
                    try
                    {
                        // ServiceMethod decides the next step: a confirmation resend, a max-markup
                        // submit, or a plain success or error.
                        if (response.ServiceMethod == "SubmitCandidateToRequisitionRequest")
                        {
                            // When the service asks for confirmation, its first message is shown;
                            // OK calls this method again with the response's IsDNRStatusActive and
                            // IsMspAlert values.
                            if (response.ShowConfirmationMessage)
                            {
                                if (response.ResultMessages.Any())
                                {
                                    await this.DialogService.ConfirmDailog(response.ResultMessages.FirstOrDefault().Message, string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), new Action<bool>(re =>
                                    {
                                        if (re)
                                        {
                                            this.SubmitCandidateWithUpatedRate(response.IsDNRStatusActive, response.IsMspAlert);
                                        }
                                    }));
                                    // Returning still runs the finally block, so IsBusy is cleared
                                    // once the dialog call completes.
                                    return;
                                }
                            }
                            else
                            {
                                this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Candidate_submitted_successfully"), CultureUtility.GetResxNameByValue("Alert"));
                                // Success leaves this page and the page under it.
                                this.ReloadCandidate();
                            }
                        }
                        else if (response.ServiceMethod == "SubmitCandidateToRequisitionWithMaxMarkupRequest")
                        {
                            // The original request is passed along so its fields can be copied
                            // into the max-markup request.
                            this.SubmitCandidateMaxMarkup(request, response);
                        }
                        else if (!response.ResultSuccess)
                        {
                            // Any other unsuccessful response shows its message and the page stays
                            // open.
                            this.DialogService.ShowMessage(response);
                        }
                        else if (response.ResultSuccess)
                        {
                            this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Candidate_submitted_successfully"), CultureUtility.GetResxNameByValue("Alert"));
                            this.ReloadCandidate();
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });
            }
            else
            {
                // ValidateOnSave has already shown its alert; only IsBusy is released.
                this.IsBusy = false;
            }
        }

        private bool ValidateOnSave()
        {
            // Only visible, editable rates are checked, plus the customer rate when it is the
            // entered one; the first empty, zero or negative rate shows one shared alert and stops
            // the submit. It runs after any service-derived rate has been written back.
            if (this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsVisible && this.SubmitCandidateResponse.CustomizedFieldsCollection[0].IsModify)
            {
                if (string.IsNullOrEmpty(this.SupplierRate) || CultureUtility.ConvertDoubleInUS(this.SupplierRate) <= 0)
                {
                    this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("rates_values_greaterthan_zero"), CultureUtility.GetResxNameByValue("Alert"));
                    return false;
                }
            }

            if (this.SubmitCandidateResponse.CustomizedFieldsCollection[1].IsVisible && this.SubmitCandidateResponse.CustomizedFieldsCollection[1].IsModify)
            {
                if (string.IsNullOrEmpty(this.ResourceRate) || CultureUtility.ConvertDoubleInUS(this.ResourceRate) <= 0)
                {
                    this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("rates_values_greaterthan_zero"), CultureUtility.GetResxNameByValue("Alert"));
                    return false;
                }
            }

            if (this.IsCustomerRate)
            {
                if (string.IsNullOrEmpty(this.CustomerRate) || CultureUtility.ConvertDoubleInUS(this.CustomerRate) <= 0)
                {
                    this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("rates_values_greaterthan_zero"), CultureUtility.GetResxNameByValue("Alert"));
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Submit candidate max mark up.
        /// </summary>
        /// <param name="request">Submit candidate request.</param>
        /// <param name="response">Submit candidate response.</param>
        private void SubmitCandidateMaxMarkup(SubmitCandidateToRequisitionRequest request, SubmitCandidateToRequisitionResponse response)
        {
            // Builds the follow-up request from the first request's fields plus
            // ReqSubmissionCustom from the service's response.
            SubmitCandidateToRequisitionWithMaxMarkupRequest maxmarkRequest = new SubmitCandidateToRequisitionWithMaxMarkupRequest
            {
                BillRate = request.BillRate,
                BillRateLabel = request.BillRateLabel,
                BillRateVisible = request.BillRateVisible,
                ClientID = request.ClientID,
                ClientManagerID = request.ClientManagerID,
                ContactID = request.ContactID,
                FieldClientRateRequired = request.FieldClientRateRequired,
                IsDNRStatusActive = request.IsDNRStatusActive,
                IsMspAlert = request.IsMspAlert,
                MasterSupplierID = request.MasterSupplierID,
                Notes = request.Notes,
                PayRate = request.PayRate,
                PayRateVisible = request.PayRateVisible,
                ReqCandID = request.ReqCandID,
                ReqDistID = request.ReqDistID,
                ReqDistVendorID = request.ReqDistVendorID,
                ReqID = request.ReqID,
                ReqSubClientRateLabel = request.ReqSubClientRateLabel,
                ReqSubClientRateVisible = request.ReqSubClientRateVisible,
                ReqSubID = request.ReqSubID,
                ReqSubmissionCustom = response.ReqSubmissionCustom,
                ReqTypeID = request.ReqTypeID,
                LoggedonUser = UserSession.LoggedonUser
            };

            // IsBusy is set for this call and cleared in its finally.
            this.IsBusy = true;
            ServiceCaller.CallHostService(maxmarkRequest, "SubmitCandidateToRequisitionWithMaxMarkupRequest", (SubmitCandidateToRequisitionResponse resp) =>
            {
                try
                {
                    if (resp.ResultSuccess)
                    {
                        this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Candidate_submitted_successfully"), CultureUtility.GetResxNameByValue("Alert"));
                    }
                    else
                    {
                        this.DialogService.ShowMessage(resp);
                    }

                    // The page is left whether the max-markup submit succeeded or showed an error.
                    this.ReloadCandidate();
                }
                catch (Exception fail)
                {
                    LoggerService.LogException(fail);
                }
                finally
                {
                    this.IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Reloads the candidate.
        /// </summary>
        private void ReloadCandidate()
        {
            try
            {
                // IsBusy is cleared before navigating, then two GoBack calls leave this page and
                // the page under it.
                this.IsBusy = false;
                this.AppNavigationService.GoBack();
                this.AppNavigationService.GoBack();
            }
            catch (Exception fail)
            {
                LoggerService.LogException(fail);
            }
        }
    }
}
