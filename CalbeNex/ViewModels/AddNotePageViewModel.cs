/*
 * Runs the add-note form. The constructor takes the current Note from App.ApplicationDataViewModel
 * and asks the host service for form metadata. The callback stores AddNotesDataResponse,
 * preselects the note type, performance date and time zone, builds the form grid in code, and
 * draws the share-with and e-mail chip stacks. Recipients are DropDownItem collections in which
 * IsShareWith marks a selection, and the Update and Remove commands redraw the chip StackLayouts
 * from those flags. Any SLA input change rebuilds SLANote, which SaveNote puts in front of the
 * note text before it validates, posts the note, refreshes the parent list and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class AddNotePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Hold the old collection instance while ShareWithList or EmailWithList is swapped for a
        /// new collection over the same items. The swap exists so that the property raises a change
        /// notification even though the items are unchanged.
        /// </summary>
        private ObservableCollection<DropDownItem> _shareWithListTemp;
        private ObservableCollection<DropDownItem> _emailWithListTemp;

        /// <summary>
        /// page content
        /// </summary>
        private Grid _addNoteContent;
        /// <summary>
        /// Outer page grid, created on first read. LoadNotesGrid adds one star row and a scroll
        /// view to it, so a second call would stack another scroll view into the same row.
        /// </summary>
        public Grid AddNoteContent
        {
            get => _addNoteContent ?? (_addNoteContent = new Grid());
            set => SetProperty(ref _addNoteContent, value);
        }
        /// <summary>
        /// Footer buttons visible /not visible.
        /// </summary>
        private bool _isFooterContentButtonsVisible;
        /// <summary>
        /// Set from IsFooterButtonsVisible once the load succeeds, which makes it the inverse of
        /// AddNotesDataResponse.HideButtons.
        /// </summary>
        public bool IsFooterContentButtonsVisible
        {
            get => _isFooterContentButtonsVisible;
            set => SetProperty(ref _isFooterContentButtonsVisible, value);
        }
        /// <summary>
        /// Not Record found checks.
        /// </summary>
        private bool _isVisibleNoRecords;
        /// <summary>
        /// Assigned only by EmailWith, and only to true, when the filtered e-mail recipient list
        /// comes back empty.
        /// </summary>
        public bool IsVisibleNoRecords
        {
            get => _isVisibleNoRecords;
            set => SetProperty(ref _isVisibleNoRecords, value);
        }
        /// <summary>
        /// Apply button visible /not visible.
        /// </summary>
        private bool _isVisibleApplyButton;
        /// <summary>
        /// EmailWith sets this true when at least one recipient remains after filtering and false
        /// when none remain.
        /// </summary>
        public bool IsVisibleApplyButton
        {
            get => _isVisibleApplyButton;
            set => SetProperty(ref _isVisibleApplyButton, value);
        }
        /// <summary>
        /// Holds the metadata response. It is null until the load callback succeeds, and the
        /// selection commands, LoadNotesGrid, Sharewith, HandleShareWithStack and UpdateSLANote all
        /// read field metadata and lists from it.
        /// </summary>
        public AddNotesDataResponse AddNotesDataResponse { get; set; }
        /// <summary>
        /// Request object values.
        /// </summary>
        public Note NoteObject { get; set; }
        /// <summary>
        /// Note
        /// </summary>
        private string _note;
        /// <summary>
        /// Edits longer than 4000 characters are dropped. The setter does nothing, so the property
        /// keeps the last accepted text and raises no change notification.
        /// </summary>
        public string Note
        {
            get => _note;
            set
            {
                if (value.Length <= 4000)
                {
                    SetProperty(ref _note, value);
                }
            }
        }
        /// <summary>
        /// Slanote
        /// </summary>
        private string _slaNote;
        /// <summary>
        /// Only UpdateSLANote writes this, never the user. SaveNote sends SLANote + Note as the
        /// note body, and Validate accepts that combination as note text when SLA is on.
        /// </summary>
        public string SLANote
        {
            get => _slaNote;
            set => SetProperty(ref _slaNote, value);
        }
        /// <summary>
        /// ShareWith.
        /// </summary>
        private ObservableCollection<DropDownItem> _shareWithList;
        /// <summary>
        /// Sharewith and, for vendors and managers, HandleShareWithStack point this at
        /// AddNotesDataResponse.ShareWithList itself. IsShareWith flags set on those items
        /// therefore persist in the response object between visits to the share-with page.
        /// </summary>
        public ObservableCollection<DropDownItem> ShareWithList
        {
            get => _shareWithList ?? (_shareWithList = new ObservableCollection<DropDownItem>());
            set => SetProperty(ref _shareWithList, value);
        }
        private ObservableCollection<DropDownItem> _emailWithList;
        /// <summary>
        /// Collects recipients returned by EmailWith. Items with IsShareWith true are drawn as
        /// chips and joined into EmailList on save.
        /// </summary>
        public ObservableCollection<DropDownItem> EmailWithList
        {
            get => _emailWithList ?? (_emailWithList = new ObservableCollection<DropDownItem>());
            set => SetProperty(ref _emailWithList, value);
        }

        private DropDownItem _selectedShareWith;
        public DropDownItem SelectedShareWith
        {
            get => _selectedShareWith;
            set => SetProperty(ref _selectedShareWith, value);
        }
        private DropDownItem _selectedEmailWith;
        public DropDownItem SelectedEmailWith
        {
            get => _selectedEmailWith;
            set => SetProperty(ref _selectedEmailWith, value);
        }
        /// <summary>
        /// stack content.
        /// </summary>
        private StackLayout _shareWithContent;

        /// <summary>
        /// Chip container. LoadNotesGrid binds a ContentView's Content to this property, and
        /// HandleShareWithStack clears and refills the children of this one instance.
        /// </summary>
        public StackLayout ShareWithContent
        {
            get => _shareWithContent ?? (_shareWithContent = new StackLayout());
            set => SetProperty(ref _shareWithContent, value);
        }
        private StackLayout _emailWithContent;
        /// <summary>
        /// E-mail chip container, bound the same way as ShareWithContent and refilled in place by
        /// HandleEmailWithStack.
        /// </summary>
        public StackLayout EmailWithContent
        {
            get => _emailWithContent ?? (_emailWithContent = new StackLayout());
            set => SetProperty(ref _emailWithContent, value);
        }
        private CustomizedField _noteTypeID;
        public CustomizedField NoteTypeID
        {
            get => _noteTypeID;
            set => SetProperty(ref _noteTypeID, value);
        }
        private CustomizedField _serviceLevelAgreement;
        public CustomizedField ServiceLevelAgreement
        {
            get => _serviceLevelAgreement;
            set => SetProperty(ref _serviceLevelAgreement, value);
        }
        private CustomizedField _performanceDate;
        public CustomizedField PerformanceDate
        {
            get => _performanceDate;
            set => SetProperty(ref _performanceDate, value);
        }
        private DropDownItem _selectedNoteType;
        /// <summary>
        /// Selected note type
        /// </summary>
        public DropDownItem SelectedNoteType
        {
            get => _selectedNoteType;
            set
            {
                SetProperty(ref _selectedNoteType, value);

                // Keeps the drop-down text, which is bound to SelectedNoteTypeName, in step with
                // the selection. A null selection clears the text to an empty string.
                SelectedNoteTypeName = value != null ? value.Name : string.Empty;
            }
        }
        /// <summary>
        /// Selected note type name
        /// </summary>
        private string _selectedNoteTypeName;
        public string SelectedNoteTypeName
        {
            get => _selectedNoteTypeName;
            set => SetProperty(ref _selectedNoteTypeName, value);
        }
        private bool _slaAggrement;
        /// <summary>
        /// Bound to the SLA switch. The performance date, time and time-zone controls bind
        /// IsVisible to it, and every change rebuilds SLANote.
        /// </summary>
        public bool SlaAggrement
        {
            get => _slaAggrement;
            set
            {
                SetProperty(ref _slaAggrement, value);
                UpdateSLANote();
            }
        }
        private string _selectedPerformanceTime;
        public string SelectedPerformanceTime
        {
            get => _selectedPerformanceTime;
            set
            {
                SetProperty(ref _selectedPerformanceTime, value);
                UpdateSLANote();
            }
        }
        private string _selectedPerformaceDate;
        /// <summary>
        /// Only a non-empty date triggers UpdateSLANote. An empty value leaves SLANote as it was
        /// last built.
        /// </summary>
        public string SelectedPerformaceDate
        {
            get => _selectedPerformaceDate;
            set
            {
                SetProperty(ref _selectedPerformaceDate, value);
                if (!String.IsNullOrEmpty(_selectedPerformaceDate))
                {
                    UpdateSLANote();
                }
            }
        }
        private TimeZones _selectedTimeZone;
        /// <summary>
        /// Set from the selection page through HandleItemSelectedCommand and cleared through
        /// HandleClearCommand. Its TZAbbreviation becomes the last part of SLANote.
        /// </summary>
        public TimeZones SelectedTimeZone
        {
            get => _selectedTimeZone;
            set
            {
                SetProperty(ref _selectedTimeZone, value);
                UpdateSLANote();
            }
        }

        private bool _isRequiredNote;
        /// <summary>
        /// LoadNotesGrid reads this once to decide whether the Note label gets a red asterisk.
        /// Changing it after the grid is built does not alter the label.
        /// </summary>
        public bool IsRequiredNote
        {
            get => _isRequiredNote;
            set => SetProperty(ref _isRequiredNote, value);
        }

        /// <summary>
        /// Parent notes-list view model. After a successful save its history collections are reset
        /// and reloaded.
        /// </summary>
        private NotesListContentPageViewModel NotesListPageViewModel { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AddNotePageViewModel(NotesListContentPageViewModel notesListPageViewModel = null)
        {
            try
            {
                NotesListPageViewModel = notesListPageViewModel;
                // Footer buttons start visible, and the load callback later sets them from
                // HideButtons.
                IsFooterButtonsVisible = true;
                // Starts the asynchronous load. The constructor returns before the response
                // arrives, so form state, the grid and the chips are all filled in by the
                // callback.
                GetAddNote();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #region Commands

        private ICommand _shareWithCommand;
        public ICommand ShareWithCommand
        {
            // Tapping a share-with chip, or the empty placeholder entry, opens the share-with
            // selection page.
            get => _shareWithCommand ?? (_shareWithCommand = new Command(Sharewith));
            set => _shareWithCommand = value;
        }
        private ICommand _emailWithCommand;
        public ICommand EmailWithCommand
        {
            get => _emailWithCommand ?? (_emailWithCommand = new Command(EmailWith));
            set => _emailWithCommand = value;
        }

        private ICommand _updateShareWith;
        public ICommand UpdateShareWith
        {
            // Applies the share-with page's selection and is disabled while IsBusy. It redraws the
            // chips from the current flags first, then replaces ShareWithList with a new
            // collection over the same items so bindings are notified, and finally pops the page.
            get => _updateShareWith ?? (_updateShareWith = new Command(obj =>
            {
                try
                {
                    HandleShareWithStack();
                    _shareWithListTemp = ShareWithList;
                    ShareWithList = new ObservableCollection<DropDownItem>(_shareWithListTemp);
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, _ => !IsBusy));
            set => _updateShareWith = value;
        }

        private ICommand _updateEmailWith;
        public ICommand UpdateEmailWith
        {
            // Same sequence for e-mail recipients: redraw the chips, re-wrap EmailWithList to
            // raise a notification, then pop the page.
            get => _updateEmailWith ?? (_updateEmailWith = new Command(obj =>
            {
                try
                {
                    HandleEmailWithStack();
                    _emailWithListTemp = EmailWithList;
                    EmailWithList = new ObservableCollection<DropDownItem>(_emailWithListTemp);
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, _ => !IsBusy));
            set => _updateEmailWith = value;
        }

        private ICommand _removeCommandShareWith;
        public ICommand RemoveCommandShareWith
        {
            // Clear button of a share-with chip; the parameter is the chip's ShareWithID as text.
            // The placeholder passes 0, and Convert.ToInt32 of a null string is also 0, so either
            // clears every selection. For example, "0" unflags all items, while "5" unflags only
            // items whose ShareWithID is 5.
            get => _removeCommandShareWith ?? (_removeCommandShareWith = new Command<string>(shareWithId =>
            {
                try
                {
                    if (Convert.ToInt32(shareWithId) == 0)
                    {

                        // ToObservableCollection enumerates the projection, and that enumeration
                        // is what runs the lambda. The flag changes land on the existing items;
                        // the returned collection is not kept.
                        ShareWithList.Select(i =>
                        {
                            i.IsShareWith = false;
                            return i;
                        }).ToObservableCollection();
                    }
                    else
                    {

                        ShareWithList.Select(i =>
                        {
                            if (i.ShareWithID ==
                                Convert.ToInt32(shareWithId))
                            {
                                i.IsShareWith = false;
                            }

                            return i;
                        }).ToObservableCollection();
                    }

                    // After the flags change, ShareWithList is re-wrapped, the chips are redrawn,
                    // and EmailWith runs so that e-mail recipients follow the remaining groups. If
                    // selections remain, EmailWith fetches recipients and opens the e-mail page;
                    // if none remain, it empties the e-mail list.
                    _shareWithListTemp = ShareWithList;
                    ShareWithList = new ObservableCollection<DropDownItem>(_shareWithList);
                    HandleShareWithStack();
                    EmailWith();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, _ => !IsBusy));
            set => _removeCommandShareWith = value;
        }
        private ICommand _removeCommandEmailWith;
        public ICommand RemoveCommandEmailWith
        {
            // The parameter is a recipient's Value. The empty-string placeholder unflags every
            // recipient; otherwise only items whose Value equals the parameter are unflagged. No
            // service call follows, and only the e-mail chips are redrawn.
            get => _removeCommandEmailWith ?? (_removeCommandEmailWith = new Command<string>(value =>
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {

                        EmailWithList.Select(i =>
                        {
                            i.IsShareWith = false;
                            return i;
                        }).ToObservableCollection();
                    }
                    else
                    {

                        EmailWithList.Select(i =>
                        {
                            if (i.Value.Equals(value))
                            {
                                i.IsShareWith = false;
                            }

                            return i;
                        }).ToObservableCollection();
                    }

                    // Re-wrapping the same items in a new collection raises the change
                    // notification for EmailWithList.
                    _emailWithList = EmailWithList;
                    EmailWithList = new ObservableCollection<DropDownItem>(_emailWithList);
                    HandleEmailWithStack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, _ => !IsBusy));
            set => _removeCommandEmailWith = value;
        }

        private ICommand _submitCommand;
        public ICommand SubmitCommand
        {
            // Disabled while IsBusy. SaveNote also returns early when busy after validation, so a
            // save already in flight is not started again.
            get => _submitCommand ?? (_submitCommand = new Command(obj =>
            {
                try
                {
                    SaveNote();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, _ => !IsBusy));
            set => _submitCommand = value;
        }

        private ICommand _TimeZoneListCommand;
        public ICommand TimeZoneListCommand
        {
            get => _TimeZoneListCommand ?? (_TimeZoneListCommand = new Command(obj =>
            {
                try
                {
                    // Projects the response time zones into drop-down items, with Name from
                    // StandardDisplay and Value from TZID as a string. HandleItemSelectedCommand
                    // compares against that same string to map a choice back to a TimeZones
                    // object.
                    SelectionList = AddNotesDataResponse.TimeZones.ToList().Select(x => new DropDownItem
                    {
                        Name = x.StandardDisplay,
                        Value = Convert.ToString(x.TZID)
                    }).ToObservableCollection();
                    // SelectionList, SelectionType and TitleName are set on this view model before
                    // NavigateTo is called with this. The "timezone" key is the same one that
                    // HandleClearCommand and HandleItemSelectedCommand switch on.
                    SelectionType = "timezone";
                    TitleName = CultureUtility.GetResxNameByValue("Time_Zone");
                    // Navigation changes the page stack, so it is posted to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    IsBusy = false;
                }
            }, _ => !IsBusy));
            set => _TimeZoneListCommand = value;
        }

        private ICommand _noteTypeSelectCommand;
        public ICommand NoteTypeSelectCommand
        {
            get => _noteTypeSelectCommand ?? (_noteTypeSelectCommand = new Command(obj =>
            {
                try
                {
                    // Note types are passed on as the response list itself, without projection.
                    // The "notestype" key pairs with the clear and item-selected handlers.
                    SelectionList = AddNotesDataResponse.NoteTypeList;
                    SelectionType = "notestype";
                    TitleName = CultureUtility.GetResxNameByValue("NotesTypes");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AppNavigationService.NavigateTo(this, new TelnotraSelectionPageViewModel());
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    IsBusy = false;
                }
            }, _ => !IsBusy));
            set => _noteTypeSelectCommand = value;
        }

        /// <summary>
        /// ClearCommand for the entries.
        /// </summary>
        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // Shared by the note-type and time-zone drop-downs, each of which sends its own field
            // key as the parameter.
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }

        private ICommand _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            // Receives a field key and reads the chosen item from SelectedItem.
            get => _itemSelectedCommand ?? (_itemSelectedCommand = new Command<string>(HandleItemSelectedCommand));
            set => _itemSelectedCommand = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the metadata request from NoteObject and calls the host service. All form state
        /// is applied inside the callback, which runs after the constructor has returned.
        /// </summary>
        private void GetAddNote()
        {
            bool hasPermission;
            try
            {
                hasPermission = true;
                // The as-cast yields null when ApplicationDataViewModel is not a Note; the next
                // line then throws, and the outer catch logs the exception.
                NoteObject = App.ApplicationDataViewModel as Note;
                DetailPageHeader = NoteObject.NotesTitle;
                // For ResponseText notes the key sent is ReqSubID rather than PKID. ReqID carries
                // PKID only for pre-identified ResponseText notes and is 0 otherwise.
                var request = new AddNotesDataRequest
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ObjectID = NoteObject.ObjectID,
                    PKID = NoteObject.ObjectID == (int)Constants.NoteObjectValue.ResponseText ? NoteObject.ReqSubID : NoteObject.PKID,
                    RequisitionTypeID = NoteObject.RequisitionTypeID,
                    PreIdentifiedReq = NoteObject.IsPIReq,
                    IsSOWRequisition = NoteObject.IsSOWRequisition,
                    ReqID = NoteObject.IsPIReq && NoteObject.ObjectID == (int)Constants.NoteObjectValue.ResponseText ? NoteObject.PKID : 0// for preIdentified, passing same id back for reqid
                };

                // Timesheet notes also send the parent key.
                if (request.ObjectID == (int)Constants.NoteObjectValue.TimeSheet)
                {
                    request.ParentPKID = NoteObject.ParentPKID;
                }

                // Set before the call and cleared in the callback's finally block, which keeps the
                // busy-guarded commands disabled while loading.
                IsBusy = true;

                ServiceCaller.CallHostService<AddNotesDataRequest, AddNotesDataResponse>(request,
                    "GetAddNotesDataRequest", response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                AddNotesDataResponse = response;
                                // Checking for visibling hir
                                switch (NoteObject.ObjectID)
                                {
                                    case (int)Constants.NoteObjectValue.Requisition:
                                        hasPermission = PermissionCheck.HasPermission("evvalor.com/vms/projects/hideresourcename", NoteObject.RequisitionTypeID, 5, false);
                                        break;
                                    case (int)Constants.NoteObjectValue.TimeSheet:
                                        hasPermission = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcename", NoteObject.RequisitionTypeID, 9, false);
                                        break;
                                }
                                // Note Type.
                                if (response.NoteTypeList != null &&
                                    response.NoteTypeList.Any() &&
                                    response.NoteTypeID != null)
                                {
                                    // Preselects the note type whose Value equals the field's
                                    // DefaultValue. With no match, FirstOrDefault gives null and
                                    // the setter clears the displayed name.
                                    SelectedNoteType =
                                        response.NoteTypeList.Where(note =>
                                                note.Value == response.NoteTypeID.DefaultValue)
                                            .FirstOrDefault();
                                }

                                // Performance date.
                                if (response != null &&
                                    response.PerformanceDate != null &&
                                    response.PerformanceDate.FieldValue != null)
                                {
                                    // Assigning a non-empty date runs UpdateSLANote, which leaves
                                    // SLANote empty until SLA is on and a time is also set.
                                    SelectedPerformaceDate = response.PerformanceDate.FieldValue;
                                }

                                // Time zones.
                                if (response.TimeZones != null && response.TimeZones.Count > 0)
                                {
                                    // Picks the time zone whose TZID equals the response's
                                    // TimeZoneID, or null when none matches.
                                    SelectedTimeZone = response.TimeZones.Where(t => t.TZID == response.TimeZoneID)
                                        .FirstOrDefault();
                                }

                                /* Footer Buttons */
                                IsFooterButtonsVisible = !AddNotesDataResponse.HideButtons;
                                // HideButtons true hides both footer areas.
                                IsFooterContentButtonsVisible = IsFooterButtonsVisible; ;
                            }
                            else
                            {
                                // On failure the response's message is shown, and the grid and
                                // chips are still built below.
                                DialogService.ShowMessage(response);
                            }

                            // Runs on both the success and failure paths. The grid and chips are
                            // built after the selections are set, and HandleShareWithStack gets
                            // true to mark the first load.
                            LoadNotesGrid();

                            HandleShareWithStack(true);
                            HandleEmailWithStack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the whole form in code. One star row of AddNoteContent hosts a scroll view whose
        /// inner grid gets Auto rows, and each control is placed by a running row counter.
        /// </summary>
        private void LoadNotesGrid()
        {
            try
            {
                AddNoteContent.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Star
                });

                var scrollView = new ScrollView
                {
                    Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = 0
                };

                // Rows are reserved before any control is placed: 2 for note type when visible, 6
                // always for note, share-with and e-mail, 2 for SLA, and 6 for performance date,
                // time and time zone when those fields are visible. With every field visible that
                // is 16 rows, indexed 0 to 15.
                if (AddNotesDataResponse.NoteTypeID != null && AddNotesDataResponse.NoteTypeID.Caption != null && AddNotesDataResponse.NoteTypeID.IsVisible)
                {
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Heading
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Value
                    });
                }
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Heading
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Value
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Heading
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Value
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Heading
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto //Value
                });
                // SLA and performance rows depend on field visibility alone. Placement below also
                // checks IsSLANotVisibleBasedOnReqStatus and the object type, and an Auto row with
                // no children takes no height.
                if (AddNotesDataResponse.ServiceLevelAgreement != null && AddNotesDataResponse.ServiceLevelAgreement.Caption != null && AddNotesDataResponse.ServiceLevelAgreement.IsVisible)
                {
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Heading
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Value
                    });
                }
                if (AddNotesDataResponse.PerformanceDate != null && AddNotesDataResponse.PerformanceDate.Caption != null && AddNotesDataResponse.PerformanceDate.IsVisible)
                {
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Heading
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Value
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Heading
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Value
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Heading
                    });
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto //Value
                    });
                }

                // row is the next free grid row and is incremented after each control is placed.
                // With everything visible: note type takes 0–1, note 2–3, share-with 4–5, e-mail
                // 6–7, SLA 8–9, date 10–11, time 12–13 and time zone 14–15.
                var row = 0;
                // Notes NotesType.
                if (AddNotesDataResponse.NoteTypeID != null &&
                    AddNotesDataResponse.NoteTypeID.Caption != null &&
                    AddNotesDataResponse.NoteTypeID.IsVisible)
                {
                    var notesTypeLabel = new Label
                    {
                        FormattedText = AddNotesDataResponse.NoteTypeID.Caption,
                        Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                        AutomationId = "NotesAddNoteNotesTypeLabel",
                    };
                    Grid.SetRow(notesTypeLabel, row);
                    grid.Children.Add(notesTypeLabel);
                    row++;

                    var notesTypeEntry = new TelnotraDropDownEntry
                    {
                        TappedCommand = NoteTypeSelectCommand,
                        ClearCommand = ClearCommand,
                        CommandParameter = "notestype",
                        AutomationId = "NotesAddNoteNotesTypeEntry",
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HideLabelCaption = true
                    };
                    // Two-way binding to SelectedNoteTypeName. Tapping the entry runs
                    // NoteTypeSelectCommand, and its clear button sends "notestype" to
                    // ClearCommand.
                    notesTypeEntry.SetBinding(TelnotraDropDownEntry.TextProperty, nameof(SelectedNoteTypeName), BindingMode.TwoWay);
                    Grid.SetRow(notesTypeEntry, row);
                    grid.Children.Add(notesTypeEntry);
                    row++;
                }

                var noteFormattedString = new FormattedString();
                noteFormattedString.Spans.Add(new Span
                {
                    Text = CultureUtility.GetResxNameByValue("Note")
                });
                // The required marker is a separate red span appended after the localized label
                // text.
                if (IsRequiredNote)
                {
                    noteFormattedString.Spans.Add(new Span
                    {
                        Text = " *",
                        TextColor = Color.Red
                    });
                }

                //Note
                var noteLabel = new Label
                {
                    FormattedText = noteFormattedString,
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                    AutomationId = "NotesAddNoteNoteLabel",
                };
                Grid.SetRow(noteLabel, row);
                grid.Children.Add(noteLabel);
                row++;

                var notesEntry = new TelnotraEditor
                {
                    HeightRequest = 150,
                    EditorAutomationId = "NotesAddNoteNoteEditor",
                    Margin = new Thickness(0, 0, 0, 16)
                };
                // Two-way binding to Note, whose setter ignores text longer than 4000 characters.
                notesEntry.SetBinding(TelnotraEditor.TextProperty, nameof(Note), BindingMode.TwoWay);
                Grid.SetRow(notesEntry, row);
                grid.Children.Add(notesEntry);
                row++;

                //ShareWith
                var shareWithLabel = new Label
                {
                    FormattedText = CultureUtility.GetResxNameByValue("Share_With"),
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                    AutomationId = "NotesAddNoteShareWithLabel",
                };
                Grid.SetRow(shareWithLabel, row);
                grid.Children.Add(shareWithLabel);
                row++;

                //ShareWithContent
                var shareWithScrollView = new ScrollView();
                var contentView = new ContentView();
                // Binding Content to ShareWithContent lets the chips HandleShareWithStack adds to
                // that stack show here without rebuilding the grid.
                contentView.SetBinding(ContentView.ContentProperty, nameof(ShareWithContent), BindingMode.TwoWay);
                Grid.SetRow(shareWithScrollView, row);
                shareWithScrollView.Content = contentView;
                grid.Children.Add(shareWithScrollView);
                row++;

                // Email with
                var emailWithLabel = new Label
                {
                    FormattedText = CultureUtility.GetResxNameByValue("E_mail_To"),
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                    AutomationId = "NotesAddNoteEmailWithLabel",
                };
                Grid.SetRow(emailWithLabel, row);
                grid.Children.Add(emailWithLabel);
                row++;

                //EmailWithContent
                var emailWithScrollView = new ScrollView();
                var emailWithContentView = new ContentView();
                emailWithContentView.SetBinding(ContentView.ContentProperty, nameof(EmailWithContent), BindingMode.TwoWay);
                Grid.SetRow(emailWithScrollView, row);
                emailWithScrollView.Content = emailWithContentView;
                grid.Children.Add(emailWithScrollView);

                // The inner grid is attached before the SLA controls are added. Those controls
                // still appear because they go into the same grid object.
                scrollView.Content = grid;
                AddNoteContent.Children.Add(scrollView);
                // Moves past the e-mail row so the SLA controls start on the next free row.
                row++;

                // SLA controls are skipped when the response hides SLA for the current status or
                // when the note belongs to a RequisitionStatus object.
                if (!AddNotesDataResponse.IsSLANotVisibleBasedOnReqStatus && NoteObject.ObjectID != (int)Constants.NoteObjectValue.RequisitionStatus)
                {
                    if (AddNotesDataResponse.ServiceLevelAgreement != null &&
                    AddNotesDataResponse.ServiceLevelAgreement.Caption != null &&
                    AddNotesDataResponse.ServiceLevelAgreement.IsVisible)
                    {
                        var serviceLevelAgreemetLabel = new Label
                        {
                            FormattedText = AddNotesDataResponse.ServiceLevelAgreement.Caption,
                            Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                            AutomationId = "NotesAddNoteServiceLevelAgreementLabel",
                        };
                        Grid.SetRow(serviceLevelAgreemetLabel, row);
                        grid.Children.Add(serviceLevelAgreemetLabel);
                        row++;

                        var serviceLevelAgreemetSwitch = new Switch
                        {
                            HorizontalOptions = LayoutOptions.Start,
                            Margin = new Thickness(0, 0, 0, 16)
                        };
                        // Only a DefaultValue of exactly "true" turns SLA on, since the comparison
                        // is case-sensitive. It is set before the switch is bound, and the setter
                        // also runs UpdateSLANote.
                        if (AddNotesDataResponse.ServiceLevelAgreement != null &&
                            AddNotesDataResponse.ServiceLevelAgreement.DefaultValue == "true")
                        {
                            SlaAggrement = true;
                        }
                        serviceLevelAgreemetSwitch
                            .SetBinding(Switch.IsToggledProperty, nameof(SlaAggrement));
                        serviceLevelAgreemetSwitch.AutomationId = "NotesAddNoteSlaAggrementSwitch";
                        Grid.SetRow(serviceLevelAgreemetSwitch, row);
                        grid.Children.Add(serviceLevelAgreemetSwitch);
                        row++;

                        if (AddNotesDataResponse.PerformanceDate != null &&
                            AddNotesDataResponse.PerformanceDate.Caption != null &&
                            AddNotesDataResponse.PerformanceDate.IsVisible)
                        {
                            var performanceDateLabel = new Label
                            {
                                FormattedText = AddNotesDataResponse.PerformanceDate.Caption,
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                AutomationId = "NotesAddNotePerformanceDateLabel",
                            };
                            // Each date, time and time-zone control binds IsVisible to
                            // SlaAggrement, so toggling the switch shows or hides them without
                            // rebuilding the grid.
                            performanceDateLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SlaAggrement), BindingMode.TwoWay);
                            Grid.SetRow(performanceDateLabel, row);
                            grid.Children.Add(performanceDateLabel);
                            row++;

                            var performanceDateDataPick = new TelnotraDatePicker
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                AutomationId = "NotesAddNotePerformanceDateDatePicker",
                                PlaceHolder = CultureUtility.GetResxNameByValue("Select_Dot_Dot"),
                                Margin = new Thickness(0, 0, 0, 16)
                            };
                            // Picker text flows into SelectedPerformaceDate, whose setter rebuilds
                            // SLANote only for non-empty values.
                            performanceDateDataPick
                                .SetBinding(TelnotraDatePicker.TextProperty, nameof(SelectedPerformaceDate));
                            performanceDateDataPick.IsFutureDateRequired = true;
                            performanceDateDataPick.SetBinding(VisualElement.IsVisibleProperty, nameof(SlaAggrement), BindingMode.TwoWay);
                            Grid.SetRow(performanceDateDataPick, row);
                            grid.Children.Add(performanceDateDataPick);
                            row++;

                            var perforamceTimeLabel = new Label
                            {
                                FormattedText = CultureUtility.GetResxNameByValue("Performance_Time"),
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                AutomationId = "NotesAddNotePerformanceTimeLabel",
                            };
                            perforamceTimeLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SlaAggrement), BindingMode.TwoWay);
                            Grid.SetRow(perforamceTimeLabel, row);
                            grid.Children.Add(perforamceTimeLabel);
                            row++;
                            var performanceTimeTimePick = new TelnotraTimePicker
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                AutomationId = "NotesAddNotePerformanceTimeTimePicker",
                                PlaceHolder = CultureUtility.GetResxNameByValue("Select_Dot_Dot"),
                                Margin = new Thickness(0, 0, 0, 16)
                            };
                            // Every time change flows into SelectedPerformanceTime and rebuilds
                            // SLANote.
                            performanceTimeTimePick.SetBinding(TelnotraTimePicker.TextProperty, nameof(SelectedPerformanceTime), BindingMode.TwoWay);
                            performanceTimeTimePick.SetBinding(VisualElement.IsVisibleProperty, nameof(SlaAggrement), BindingMode.TwoWay);
                            Grid.SetRow(performanceTimeTimePick, row);
                            grid.Children.Add(performanceTimeTimePick);
                            row++;

                            var timeZoneLabel = new Label
                            {
                                FormattedText = CultureUtility.GetResxNameByValue("Time_Zone"),
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                AutomationId = "NotesAddNoteTimeZoneLabel",
                            };
                            timeZoneLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SlaAggrement), BindingMode.TwoWay);
                            Grid.SetRow(timeZoneLabel, row);
                            // The row is not advanced after the label. The row++ just before the
                            // entry moves it down one row, for example label at 14 and entry at
                            // 15.
                            grid.Children.Add(timeZoneLabel);


                            var timeZoneEntry = new TelnotraDropDownEntry
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                TappedCommand = TimeZoneListCommand,
                                ClearCommand = ClearCommand,
                                CommandParameter = "timezone",
                                AutomationId = "NotesAddNoteTimeZoneEntry",
                                Margin = new Thickness(0, 0, 0, 16),
                                HideLabelCaption = true
                            };

                            timeZoneEntry.SetBinding(VisualElement.IsVisibleProperty,
                                nameof(SlaAggrement), BindingMode.TwoWay);
                            // Text comes from the nested path SelectedTimeZone.StandardDisplay, so
                            // with no time zone selected the entry shows nothing.
                            timeZoneEntry.SetBinding(TelnotraDropDownEntry.TextProperty,
                                "SelectedTimeZone.StandardDisplay");
                            row++;
                            Grid.SetRow(timeZoneEntry, row);
                            grid.Children.Add(timeZoneEntry);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears IsBusy before logging, so busy-guarded commands are usable again after a
                // failed build.
                IsBusy = false;
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Points ShareWithList at the response list so that the share-with page and the chips work
        /// on the same item objects. It then navigates to that page with this view model.
        /// </summary>
        private void Sharewith()
        {
            try
            {
                ShareWithList = AddNotesDataResponse.ShareWithList;
                TitleName = CultureUtility.GetResxNameByValue("Share_With");
                Device.BeginInvokeOnMainThread(() =>
                {
                    AppNavigationService.NavigateTo(this, new ShareWithPageViewModel());
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Rebuilds e-mail recipients from the selected share-with groups. It returns at once when
        /// busy; otherwise IsBusy stays set until the service callback's finally, or is cleared
        /// directly when nothing is selected.
        /// </summary>
        private void EmailWith()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                if (ShareWithList.Any(p => p.IsShareWith))
                {
                    // Selected group IDs are joined with commas; for example, groups 2 and 5 give
                    // "2,5".
                    var shareWith = ShareWithList.Where(p => p.IsShareWith).Select(q => q.ShareWithID).ToList();
                    var values = string.Join(",", shareWith);

                    // Same key rule as the metadata request: ReqSubID for ResponseText notes, PKID
                    // otherwise. A null VendorID is sent as 0.
                    var request = new EmailShareWithRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        ObjectID = NoteObject.ObjectID,
                        PKID = NoteObject.ObjectID == (int)Constants.NoteObjectValue.ResponseText ? NoteObject.ReqSubID : NoteObject.PKID,
                        ShareWith = values,
                        IsFromSowReq = NoteObject.IsSOWRequisition,
                        VendorID = NoteObject.VendorID ?? 0
                    };

                    try
                    {
                        ServiceCaller.CallHostService<EmailShareWithRequest, EmailShareWithResponse>(
                            request, "GetEmailShareWithRequest", response =>
                            {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        // Merge by Value: recipients already in the list keep
                                        // their existing item and its IsShareWith flag, and only
                                        // new values are appended.
                                        foreach (var item in response.EmailToList)
                                        {
                                            // Add the items which are not in the existing list
                                            if (!EmailWithList.Any(p => p.Value == item.Value))
                                            {
                                                EmailWithList.Add(item);
                                            }
                                        }
                                        //Drops email entries whose share-with group is no longer selected
                                        var shareWithPresent = response.EmailToList.Select(p => p.ShareWithID).Distinct().ToList();
                                        var existingEmailWith = EmailWithList.ToList();
                                        // Keeps only recipients whose group appears in the
                                        // response, even if that leaves the list empty.
                                        existingEmailWith.RemoveAll(p => !shareWithPresent.Any(q => q.Value == p.ShareWithID));
                                        // A new collection raises the change notification for the
                                        // e-mail page.
                                        EmailWithList = new ObservableCollection<DropDownItem>(existingEmailWith);
                                        
                                        // An empty result shows the no-records state and hides
                                        // Apply; otherwise Apply is shown.
                                        if (EmailWithList.Count <= 0){IsVisibleNoRecords = true;IsVisibleApplyButton = false;}
                                        else{IsVisibleApplyButton = true;}
                                        TitleName = CultureUtility.GetResxNameByValue("E_mail_To");
                                        // The e-mail page opens after every successful lookup,
                                        // including one that leaves the list empty.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            AppNavigationService.NavigateTo(this, new EmailWithPageViewModel());
                                        });
                                        
                                    }
                                    else
                                    {
                                        DialogService.ShowMessage(response);
                                    }
                                } 
                                catch (Exception ex) { LoggerService.LogException(ex, true); } 
                                finally { IsBusy = false; }
                            });
                    }catch (Exception ex){LoggerService.LogException(ex, true);}
                }
                else
                {
                    // With no share-with selection there is no service call. IsBusy is released
                    // here, the e-mail list and chips are emptied, and an open e-mail page is
                    // popped.
                    IsBusy = false;
                    EmailWithList.Clear();
                    HandleEmailWithStack();

                    if (AppNavigationService.GetCurrentPage("emailwithpage") != null && AppNavigationService.GetCurrentPage("emailwithpage").StyleId == "emailwithpage")
                    {
                        AppNavigationService.GoBack();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Applies role defaults to ShareWithList and redraws the share-with chips. Vendors on
        /// objects other than TimeSheet and Requisition get the hiring-manager group flagged;
        /// managers on objects other than TimeSheet get the vendor group flagged. On the first load
        /// of a TimeSheet object only the placeholder is drawn, even if items are flagged.
        /// </summary>
        private void HandleShareWithStack(bool isLoadingFirstTime = false)
        {
            try
            {
                // Vendor
                if (App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor)
                {
                    // The list is reloaded from the response on every call, so the role defaults
                    // below are applied again each time the chips are redrawn.
                    ShareWithList = AddNotesDataResponse.ShareWithList;
                    if (NoteObject.ObjectID != (int)Constants.NoteObjectValue.TimeSheet &&
                        NoteObject.ObjectID != (int)Constants.NoteObjectValue.Requisition)
                    {
                        // A list with exactly one option has that option's IsEnabled set to false.
                        if (ShareWithList.Count == 1)
                        {
                            ShareWithList[0].IsEnabled = false;
                        }
                        // ToList forces the projection to run, which sets IsShareWith on each
                        // hiring-manager item.
                        ShareWithList.Where(x =>
                                x.ShareWithID == (int)Constants.curUserType.hiringManager)
                            .Select(i =>
                            {
                                i.IsShareWith = true;
                                return i;
                            }).ToList();
                    }
                }
                // HM
                else if (App.UserSession.LoggedonUser.UserType == (int)UserType.Manager)
                {
                    ShareWithList = AddNotesDataResponse.ShareWithList;
                    if (NoteObject.ObjectID != (int)Constants.NoteObjectValue.TimeSheet)
                    {
                        if (ShareWithList.Count == 1)
                        {
                            ShareWithList[0].IsEnabled = false;
                        }
                        ShareWithList.Where(x =>
                                x.ShareWithID == (int)Constants.curUserType.vendor)
                            .Select(i =>
                            {
                                i.IsShareWith = true;
                                return i;
                            }).ToList();
                    }
                }

                // This query is deferred, so it sees the role defaults above and is evaluated
                // again by both Any and foreach.
                var shareWithSelectedList = ShareWithList.Where(p => p.IsShareWith);
                ShareWithContent.Children.Clear();
                if (shareWithSelectedList.Any())
                {
                    // On the first load of a TimeSheet note, flagged items are not drawn, and
                    // control falls through to the placeholder entry.
                    if (!(isLoadingFirstTime && NoteObject.ObjectID == (int)Constants.NoteObjectValue.TimeSheet))
                    {
                        foreach (var item in shareWithSelectedList)
                        {
                            // The chip for the group forced by the role rules is created with
                            // isEnabled false: hiring manager for vendors and vendor for managers,
                            // on non-timesheet notes only.
                            bool isEnabled = true;
                            if (NoteObject.ObjectID != (int)Constants.NoteObjectValue.TimeSheet &&
                                App.UserSession.LoggedonUser.UserType == (int)UserType.Vendor &&
                                item.ShareWithID == (int)Constants.curUserType.hiringManager
                            )
                            {
                                isEnabled = false;
                            }
                            if (NoteObject.ObjectID != (int)Constants.NoteObjectValue.TimeSheet &&
                                App.UserSession.LoggedonUser.UserType == (int)UserType.Manager &&
                                item.ShareWithID == (int)Constants.curUserType.vendor
                            )
                            {
                                isEnabled = false;
                            }
                            // Each chip's clear button sends its ShareWithID as text to
                            // RemoveCommandShareWith, and a tap reopens the share-with page.
                            ShareWithContent.Children.Add(new TelnotraDropDownEntry(isEnabled)
                            {
                                ClearCommand = RemoveCommandShareWith,
                                CommandParameter = item.ShareWithID.ToString(),
                                TappedCommand = ShareWithCommand,
                                TappedCommandParameter = item.ShareWithID,
                                Text = item.Name,
                                AutomationId = "NotesAddNoteShareWith" + item.Name,
                                HideLabelCaption = true
                            });
                        }
                        // Returns so that the placeholder below is added only when no chip was
                        // drawn.
                        return;
                    }
                }
                // Placeholder entry whose parameter 0 makes RemoveCommandShareWith clear every
                // selection.
                ShareWithContent.Children.Add(new TelnotraDropDownEntry(true)
                {
                    TappedCommand = ShareWithCommand,
                    ClearCommand = RemoveCommandShareWith,
                    AutomationId = "NotesAddNoteShareWithEntry",
                    CommandParameter = 0,
                    HideLabelCaption = true
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Redraws e-mail chips from items with IsShareWith set, and each chip's clear button
        /// passes its Value. With none selected, a single placeholder passes an empty string, which
        /// RemoveCommandEmailWith treats as clear all.
        /// </summary>
        private void HandleEmailWithStack()
        {
            try
            {
                var emailWithSelectedList = EmailWithList.Where(p => p.IsShareWith);
                EmailWithContent.Children.Clear();
                if (emailWithSelectedList.Any())
                {
                    foreach (var item in emailWithSelectedList)
                    {
                        EmailWithContent.Children.Add(new TelnotraDropDownEntry(true)
                        {
                            TappedCommand = EmailWithCommand,
                            Text = item.Name,
                            TappedCommandParameter = item.ShareWithID,
                            AutomationId = "NotesAddNoteEmailWithEntry" + item.Name,
                            ClearCommand = RemoveCommandEmailWith,
                            CommandParameter = item.Value,
                            HideLabelCaption = true
                        });
                    }
                    return;
                }
                EmailWithContent.Children.Add(new TelnotraDropDownEntry(true)
                {
                    TappedCommand = EmailWithCommand,
                    AutomationId = "NotesAddNoteEmailWithEntry",
                    ClearCommand = RemoveCommandEmailWith,
                    CommandParameter = string.Empty,
                    HideLabelCaption = true
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Validates, turns the selections into request fields and posts the note. IsBusy is
        /// released in the callback's finally block.
        /// </summary>
        private void SaveNote()
        {
            try
            {
                if (Validate())
                {
                    // The busy check comes after validation, so a second submit during a save can
                    // still show a validation alert but does not post again.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    // An empty date gives null; otherwise the text is parsed with
                    // Convert.ToDateTime under the current culture.
                    DateTime? performanceDate = string.IsNullOrEmpty(SelectedPerformaceDate) ? default(DateTime?) : Convert.ToDateTime(SelectedPerformaceDate);
                    // Selected recipients' Values are joined with commas, for example two values
                    // giving "v1,v2".
                    var emailWith = EmailWithList.Where(p => p.IsShareWith).Select(p => p.Value).ToList();
                    var email = string.Join(",", emailWith);

                    // Selected group IDs are joined the same way as in EmailWith.
                    var shareWithList = ShareWithList.Where(p => p.IsShareWith).Select(p => p.ShareWithID).ToList();
                    var shareWith = string.Join(",", shareWithList);

                    // The note type Value is parsed as an int. No selection or a non-numeric value
                    // sends null; for example, "12" gives 12.
                    int? notesType = SelectedNoteType == null ? (int?)null : int.TryParse(SelectedNoteType.Value.ToString(), out int notes) ? notes : (int?)null;

                    // SLANote ends with a space, so the body reads as the bracketed SLA prefix
                    // followed by the typed note. Performance date, time and time zone are sent
                    // only when SLA is on.
                    var saveNoteRequest = new SaveNotesDataRequest
                    {
                        ClientID = App.UserSession.CurrentUserInfo.ClientID,
                        EmailList = email,
                        LoggedonUser = App.UserSession.LoggedonUser,
                        Notes = SLANote + Note,
                        ObjectID = NoteObject.ObjectID,
                        PkID = NoteObject.ObjectID == (int)Constants.NoteObjectValue.ResponseText ? NoteObject.ReqSubID : NoteObject.PKID,
                        ObjectStatusID = NoteObject.ObjectStatusID,
                        ShareWith = shareWith,
                        NoteTypeID = notesType,
                        PerformanceDate = SlaAggrement ? performanceDate : (DateTime?)null,
                        PerformanceTime = SlaAggrement ? SelectedPerformanceTime : null,
                        ServiceLevelAgreement = SlaAggrement,
                        TimeZoneID = SlaAggrement ? SelectedTimeZone?.TZID : null,
                        IsSOWRequisition = NoteObject.IsSOWRequisition,
                        VendorID = NoteObject.VendorID ?? 0
                    };

                    ServiceCaller.CallHostService<SaveNotesDataRequest, SaveNotesResponse>(saveNoteRequest,
                        "SaveNotesDataRequest", response =>
                        {
                            try
                            {
                                // Success also requires at least one result message. A success
                                // with no messages takes the else branch and only shows the
                                // response.
                                if (response.ResultSuccess && response.ResultMessages.Any())
                                {
                                    DialogService.ShowMessage(response);

                                    // Refreshing note history page for updated note.
                                    NotesListPageViewModel.TotalNotesHisotryList = new List<NoteHistory>();
                                    NotesListPageViewModel.NotesHisotryList = new ObservableCollection<NoteHistory>();
                                    NotesListPageViewModel.TempNotesHisotryList = new List<NoteHistory>();
                                    NotesListPageViewModel.LoadNotesHistory(false);

                                    AppNavigationService.GoBack();
                                }
                                else
                                {
                                    DialogService.ShowMessage(response);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex, true);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Returns true only when every check passes, and shows an alert for the first check that
        /// fails: note text, then performance time, then performance date when SLA is on. For
        /// example, with SLA on but no date or time, SLANote is empty, so an empty Note fails the
        /// first check.
        /// </summary>
        private bool Validate()
        {
            bool validation = false;
            try
            {
                if (SlaAggrement && !string.IsNullOrEmpty(SLANote + Note))
                {
                    validation = true;
                }
                else if (!string.IsNullOrEmpty(Note))
                {
                    validation = true;
                }
                else
                {
                    // Neither the SLA text nor the typed note supplies any content.
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Notes_Validation"), "Alert");
                    return validation;
                }
                if (SlaAggrement && string.IsNullOrEmpty(SelectedPerformanceTime))
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Performance_time_required"), "Alert");
                    validation = false;
                    return validation;
                }
                else
                {
                    validation = true;
                }
                if (SlaAggrement && string.IsNullOrEmpty(SelectedPerformaceDate))
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Performance_date_required"), "Alert");
                    validation = false;
                    return validation;
                }
                else
                {
                    validation = true;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
            return validation;
        }

        /// <summary>
        /// Builds "[Caption on dd-MMM-yyyy hh:mm tt ABBR] " when SLA is on and both date and time
        /// are set, and an empty string otherwise. The time is parsed and formatted as "hh:mm tt",
        /// then parsed and formatted again; for example, "14:30" becomes "02:30 PM". The zone
        /// abbreviation follows a space only when a zone is selected, and a parse failure is logged
        /// with SLANote left unchanged.
        /// </summary>
        private void UpdateSLANote()
        {
            try
            {
                var timein24Hour = !string.IsNullOrEmpty(SelectedPerformanceTime) ? Convert.ToDateTime(SelectedPerformanceTime).ToString("hh:mm tt") : SelectedPerformanceTime;
                SLANote = SlaAggrement
                            && !string.IsNullOrEmpty(SelectedPerformaceDate)
                            && !string.IsNullOrEmpty(SelectedPerformanceTime)
                            ? $"[{AddNotesDataResponse.ServiceLevelAgreement.Caption} on {Convert.ToDateTime(SelectedPerformaceDate).ToString("dd-MMM-yyyy")} {Convert.ToDateTime(timein24Hour).ToString("hh:mm tt")}{Convert.ToString(SelectedTimeZone != null ? " " + SelectedTimeZone.TZAbbreviation : string.Empty)}] "
                            : string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Clears the selection named by the drop-down's key and ignores unknown keys. Clearing the
        /// time zone also rebuilds SLANote through its setter.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case "notestype":
                        SelectedNoteType = null;
                        SelectedNoteTypeName = string.Empty;
                        break;
                    case "timezone":
                        SelectedTimeZone = null;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Applies SelectedItem to the field named by the key. A SelectedItem that is not a
        /// DropDownItem becomes null and clears that field.
        /// </summary>
        private void HandleItemSelectedCommand(string fieldName)
        {
            try
            {
                var selectedItem = SelectedItem as DropDownItem;
                switch (fieldName)
                {
                    case "notestype":
                        SelectedNoteType = selectedItem;
                        SelectedNoteTypeName = selectedItem == null ? string.Empty : selectedItem.Name;
                        break;
                    case "timezone":
                        // Maps the item back to a TimeZones object by comparing the TZID string
                        // with the item's Value; no match gives null.
                        SelectedTimeZone = selectedItem == null ? null : AddNotesDataResponse.TimeZones
                            .Where(x => Convert.ToString(x.TZID) == selectedItem.Value)
                            .FirstOrDefault();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

    }
}
