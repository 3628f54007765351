/*
 * Drives a page for creating or editing an interview request for a submission. The constructor
 * copies the server's InterviewDetailsResponse into bindable strings, picks a default type,
 * interviewer and time zone from the response's select lists, and builds a grid of date and time
 * pickers bound to a list of date slots. Choosing a field through SelectInterviewCommand opens a
 * selection page whose list view has its SelectedItem bound to one of the Selected… properties,
 * and their setters copy the chosen text into the matching string. SendInterviewCommand validates
 * those strings, turns the slots into a SendInterviewDetailsRequest and, on success, navigates
 * back and asks the page it came from to reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Each pick is held twice: as an object (SelectedInterviewType, SelectedInterviewer,
    /// SelectedTimezone) and as a string (InterviewType, ReqSubActIntrvBy, ReqSubActIntrvTimeZone).
    /// Validation reads mostly the strings, and ClearCommand empties only the strings.
    /// </summary>
    public class AddEditInterviewPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Set by SelectInterviewCommand to "type", "interviewer" or "timezone". LoadCommonList and
        /// GetOptionsTemplate both switch on it, and any other value matches no case.
        /// </summary>
        private string selectedoption;
        /// <summary>
        /// Next free row of InterviewDatesGrid. Each date slot takes four rows, and the field is
        /// never reset, so it relies on the grid being built only once.
        /// </summary>
        private int rowId;
        private ICommand _sendInterviewCommand;
        private ICommand _clearCommand;
        private ICommand _resetInterviewCommand;
        private ICommand _selectedItemCommand;
        private ICommand _selectInterviewCommand;
        private ListView _commonListView;
        private string _note;
        private Note _notesObject;
        private string _interviewTimeZone;
        private bool _isHeaderView;
        private InterviewDetailsResponse _interviewDetailsResponse;
        private string _interviewType;
        private InterviewType _selectedInterviewType;
        private string _reqSubActIntrvBy;
        private DropDownOptionItem _selectedInterviewer;
        private DropDownOptionItem _selectedTimezone;
        private string _contactInfo;
        private string _reqSubActIntrvDuration;
        private string _reqSubActIntrvLocPhone;
        private string _reqSubActIntrvTimeZone;
        private Grid _interviewDatesGrid;

        /// <summary>
        /// Date slots shared between the picker grid and SendInterview. Slot 0 is the preferred
        /// date and time, and the rest are alternates.
        /// </summary>
        private List<InterViewDateTime> interViewDateTimes = new List<InterViewDateTime>();

        /// <summary>
        /// The assignments before LoadDefaultData must stay before it, because it reads
        /// ReqSubActIntrvBy and ReqSubActIntrvTimeZone to choose the default selections. A null
        /// response, or any exception on the way, is logged by the catch. The assignments after the
        /// throw are then skipped, so IsFromsubmission and ReqSubId keep their defaults.
        /// </summary>
        public AddEditInterviewPageViewModel(InterviewDetailsResponse interviewdetailresponse, int action, bool isFromSubmission = false, bool isFromInterviesList = false)
        {
            try
            {
                IsFromInterviesList = isFromInterviesList;
                InterviewDetailsResponse = interviewdetailresponse;
                DetailPageHeader = InterviewDetailsResponse.PageTitle;
                InterviewType = InterviewDetailsResponse.InterviewTypeName;
                ReqSubActIntrvBy = InterviewDetailsResponse.ReqSubActIntrvBy;
                ContactInfo = InterviewDetailsResponse.ContactInfo;
                ReqSubActIntrvDuration = InterviewDetailsResponse.ReqSubActIntrvDuration;
                ReqSubActIntrvLocPhone = InterviewDetailsResponse.ReqSubActIntrvLocPhone;
                ReqSubActIntrvTimeZone = InterviewDetailsResponse.StandardName;
                Note = InterviewDetailsResponse.ReqSubActNote;
                InterviewTimeZone = $" *{CultureUtility.GetResxNameByValue("Interview_Time_Zone")}";
                // Stored as passed here, but SendInterviewCommand replaces it with 1 before every
                // send.
                this.action = action;
                IsFooterButtonsVisible = true;
                // A non-null list of sub-activities is what turns the header view on.
                IsHeaderView = InterviewDetailsResponse.ReqSubActivitiesForInterviewDetails != null;
                LoadDefaultData();
                LoadInterviewDates();
                IsFromsubmission = isFromSubmission;
                ReqSubId = InterviewDetailsResponse.ReqSubID;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Chooses the initial selection for each of the three pick lists. Each list first gets a
        /// fallback, then an exact, case-insensitive match against the stored value replaces it.
        /// The match is tried only when some item contains the stored value; when none is equal,
        /// FirstOrDefault returns null, which the setters ignore, so the fallback stays. Example:
        /// stored type "Phone" and a list holding only "Phone Screen" passes the Contains test,
        /// finds no equal name and keeps the first item. ResetInterviewCommand also calls this, at
        /// which point the strings hold the user's current choices.
        /// </summary>
        private void LoadDefaultData()
        {
            // Fallback type is the first item; the setter also copies its name into InterviewType.
            if (InterviewDetailsResponse.InterviewTypeSelectList.Any())
            {
                SelectedInterviewType = InterviewDetailsResponse.InterviewTypeSelectList.FirstOrDefault();
            }

            // The fallback above has already set InterviewType to the first name, so the stored name is read from the response.
            if (!string.IsNullOrEmpty(InterviewDetailsResponse.InterviewTypeName) && InterviewDetailsResponse.InterviewTypeSelectList != null && InterviewDetailsResponse.InterviewTypeSelectList.Any(x => x.InterviewTypeName.Contains(InterviewDetailsResponse.InterviewTypeName)))
            {
                SelectedInterviewType = InterviewDetailsResponse.InterviewTypeSelectList.FirstOrDefault(x => x.InterviewTypeName.Equals(InterviewDetailsResponse.InterviewTypeName, StringComparison.OrdinalIgnoreCase));
            }

            // With no stored interviewer, the second item (index 1) becomes the default. With a
            // single item, ElementAtOrDefault gives null, and the setter also ignores an item
            // whose Text is empty, so nothing is selected then. The setter copies Text into
            // ReqSubActIntrvBy, so the next check then runs as well and picks the first item with
            // that exact text.
            if (string.IsNullOrEmpty(ReqSubActIntrvBy) && InterviewDetailsResponse.InterviewerNameSelectList != null && InterviewDetailsResponse.InterviewerNameSelectList.Any())
            {
                SelectedInterviewer = InterviewDetailsResponse.InterviewerNameSelectList.ElementAtOrDefault(1);
            }

            if (!string.IsNullOrEmpty(ReqSubActIntrvBy) && InterviewDetailsResponse.InterviewerNameSelectList != null && InterviewDetailsResponse.InterviewerNameSelectList.Any(x => x.Text.Contains(ReqSubActIntrvBy)))
            {
                SelectedInterviewer = InterviewDetailsResponse.InterviewerNameSelectList.FirstOrDefault(x => x.Text.Equals(ReqSubActIntrvBy, StringComparison.OrdinalIgnoreCase));
            }

            // The match below compares ReqSubActIntrvTimeZone with each item's Value. At
            // construction it holds the response's StandardName; after a selection it holds the
            // chosen item's Text.
            if (string.IsNullOrEmpty(ReqSubActIntrvTimeZone) && InterviewDetailsResponse.InterviewTimeZoneSelectList != null && InterviewDetailsResponse.InterviewTimeZoneSelectList.Any())
            {
                SelectedTimezone = InterviewDetailsResponse.InterviewTimeZoneSelectList.FirstOrDefault();
            }

            if (!string.IsNullOrEmpty(ReqSubActIntrvTimeZone) && InterviewDetailsResponse.InterviewTimeZoneSelectList != null && InterviewDetailsResponse.InterviewTimeZoneSelectList.Any(x => x.Value.Contains(ReqSubActIntrvTimeZone)))
            {
                SelectedTimezone = InterviewDetailsResponse.InterviewTimeZoneSelectList.FirstOrDefault(x => x.Value.Equals(ReqSubActIntrvTimeZone, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Rebuilds the slot list and a fresh grid. Saved interview details become filled slots:
        /// the date is formatted with the current culture's month abbreviation, and the time with
        /// the invariant culture in 12-hour form. A detail whose InterviewDate or InterviewDateTime
        /// is null makes .Value throw, and that exception reaches the constructor's catch.
        /// </summary>
        private void LoadInterviewDates()
        {
            interViewDateTimes = new List<InterViewDateTime>();
            if (InterviewDetailsResponse.ReqSubActivityInterviewDetails != null && InterviewDetailsResponse.ReqSubActivityInterviewDetails.Any())
            {
                foreach (ReqSubActivityInterviewDetail x in InterviewDetailsResponse.ReqSubActivityInterviewDetails)
                {
                    interViewDateTimes.Add(new InterViewDateTime { PreferredDate = x.InterviewDate.Value.ToString("dd-MMM-yyyy"), PreferredTime = x.InterviewDateTime.Value.ToString("hh:mm:ss tt", CultureInfo.InvariantCulture) });
                }
            }
            // Pads short lists with empty slots up to index 4 inclusive, so a list of 0 to 3
            // entries ends with five slots. Example: 2 saved entries get slots 2, 3 and 4 added. A
            // list of exactly 4 fails the test and stays at four, and longer lists are left as
            // they are.
            if (interViewDateTimes != null && interViewDateTimes.Count < 4)
            {
                for (int i = interViewDateTimes.Count; i <= 4; i++)
                {
                    interViewDateTimes.Add(new InterViewDateTime());
                }
            }
            // A new grid is created rather than the old one cleared, so no rows from an earlier
            // grid are carried over.
            InterviewDatesGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Each slot adds four rows in order, so slot k occupies rows 4k to 4k+3: date label,
            // date picker, time label and time picker.
            foreach (InterViewDateTime interViewDateTime in interViewDateTimes)
            {
                DateTempalteGrid(interViewDateTime);
            }
        }

        /// <summary>
        /// Appends one slot's label and picker rows to InterviewDatesGrid at rowId and advances
        /// rowId once per row. The labels read "Preferred" only at the first slot's rows (row 0 for
        /// the date label, row 2 for the time label); every later slot gets the "Alternate" text.
        /// Automation ids join a prefix, a localized word and the row number, and the row number
        /// keeps them distinct between slots.
        /// </summary>
        private void DateTempalteGrid(InterViewDateTime interViewDateTime)
        {
            //Label Text: Preffered Date
            InterviewDatesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label dateTextLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = rowId == 0 ? CultureUtility.GetResxNameByValue("Preferred_Date") : CultureUtility.GetResxNameByValue("Alternate_Date"),
                AutomationId = "AddEditInterviewRequestLabel" + (rowId == 0 ? CultureUtility.GetResxNameByValue("Preferred_Date") : CultureUtility.GetResxNameByValue("Alternate_Date")) + rowId.ToString()
            };
            Grid.SetRow(dateTextLabel, rowId);
            InterviewDatesGrid.Children.Add(dateTextLabel);
            rowId++;

            //Date Binding Picker
            InterviewDatesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraDatePicker dateLabel = new TelnotraDatePicker()
            {
                AutomationId = "AddEditInterviewRequestDatePicker" + (rowId == 0 ? CultureUtility.GetResxNameByValue("Preferred_Date") : CultureUtility.GetResxNameByValue("Alternate_Date")) + rowId.ToString(),
                Margin = new Thickness(0, 0, 0, 16),
                BindingContext = interViewDateTime
            };
            // Both pickers use the slot object as their binding context. SendInterview later reads
            // PreferredDate and PreferredTime from the same objects in interViewDateTimes.
            dateLabel.SetBinding(TelnotraDatePicker.TextProperty, nameof(interViewDateTime.PreferredDate));
            Grid.SetRow(dateLabel, rowId);
            InterviewDatesGrid.Children.Add(dateLabel);
            rowId++;

            //Time Text: Preffered Time
            InterviewDatesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label timeTextLable = new Label()
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = rowId == 2 ? CultureUtility.GetResxNameByValue("Preferred_Time") : CultureUtility.GetResxNameByValue("Alternate_Time"),
                AutomationId = "AddEditInterviewRequest" + (rowId == 0 ? CultureUtility.GetResxNameByValue("Preferred_Time") : CultureUtility.GetResxNameByValue("Alternate_Time")) + rowId.ToString()
            };
            Grid.SetRow(timeTextLable, rowId);
            InterviewDatesGrid.Children.Add(timeTextLable);
            rowId++;

            //Time Binding Picker
            InterviewDatesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraTimePicker timeLabel = new TelnotraTimePicker()
            {
                AutomationId = "AddEditInterviewRequestDatePicker" + (rowId == 0 ? CultureUtility.GetResxNameByValue("Preferred_Time") : CultureUtility.GetResxNameByValue("Alternate_Time")) + rowId.ToString(),
                Margin = new Thickness(0, 0, 0, 16),
                BindingContext = interViewDateTime
            };
            timeLabel.SetBinding(TelnotraTimePicker.TextProperty, nameof(interViewDateTime.PreferredTime));
            Grid.SetRow(timeLabel, rowId);
            InterviewDatesGrid.Children.Add(timeLabel);
            rowId++;
        }

        /// <summary>
        /// Builds the list shown on the selection page for the field named by selectedoption, then
        /// navigates to that page with this view model. SelectedItem is bound to the matching
        /// Selected… property by path only, and the path resolves against the list view's binding
        /// context, which this method does not set. An unmatched option leaves the list empty and
        /// the title unchanged, but still navigates.
        /// </summary>
        private void LoadCommonList()
        {
            IsBusy = false;
            // The template lambda runs for each cell created, so GetOptionsTemplate reads
            // selectedoption at that moment. The field must already hold the option, and
            // SelectInterviewCommand sets it before calling this method.
            var template = new DataTemplate(() =>
            {
                return new ViewCell { View = GetOptionsTemplate() };
            });
            CommonListView = new ListView { SeparatorVisibility = SeparatorVisibility.None, HasUnevenRows = true, SelectionMode = ListViewSelectionMode.Single, ItemTemplate = template};
            // A tap runs SelectedItemCommand, which only navigates back. The chosen item reaches
            // this view model through the SelectedItem binding set below.
            CommonListView.Behaviors.Add(new EventToCommandBehavior { Command = SelectedItemCommand , EventName= "ItemTapped" });
            switch (selectedoption)
            {
                case "type":
                    TitleName = CultureUtility.GetResxNameByValue("Interviewer_Type");
                    CommonListView.ItemsSource = InterviewDetailsResponse.InterviewTypeSelectList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedInterviewType));
                    break;
                case "interviewer":
                    TitleName = CultureUtility.GetResxNameByValue("Interviewer");
                    CommonListView.ItemsSource = InterviewDetailsResponse.InterviewerNameSelectList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedInterviewer));
                    break;
                case "timezone":
                    TitleName =CultureUtility.GetResxNameByValue("Interviewer_Timezone");
                    CommonListView.ItemsSource = InterviewDetailsResponse.InterviewTimeZoneSelectList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedTimezone));
                    break;
            }
            AppNavigationService.NavigateTo(new DynamicSelectionPage(false), this);
        }

        /// <summary>
        /// Builds one row of the selection list: a label bound to the item's display text, followed
        /// by a divider. Types show InterviewTypeName, while interviewer and time zone items are
        /// DropDownOptionItem and show Text.
        /// </summary>
        private StackLayout GetOptionsTemplate()
        {
            StackLayout scheduledNextLayout = new StackLayout();
            scheduledNextLayout.Style = (Style)Application.Current.Resources["selectListMenuBackground"];
            Label nextLabel = new Label
            {
                Style = (Style)Application.Current.Resources["selectListMenuLabel"]
            };

            switch (selectedoption)
            {
                case "type":
                    nextLabel.SetBinding(Label.TextProperty, nameof(Models.InterviewType.InterviewTypeName));
                    break;
                case "interviewer":
                    nextLabel.SetBinding(Label.TextProperty, nameof(DropDownOptionItem.Text));
                    break;
                case "timezone":
                    nextLabel.SetBinding(Label.TextProperty, nameof(DropDownOptionItem.Text));
                    break;
            }
            scheduledNextLayout.Children.Add(nextLabel);
            BoxView nextLineBox = new BoxView();
            nextLineBox.Style = (Style)Application.Current.Resources["selectListMenuDivider"];
            scheduledNextLayout.Children.Add(nextLineBox);
            return scheduledNextLayout;
        }

        /// <summary>
        /// Collects one localized message per missing field and reports validity. A field fails
        /// when its string is empty, when its selected object has an empty Value or name, or when
        /// the string still holds the placeholder. Interviewer and type compare with the localized
        /// "SelectWithDots" text; the time zone compares with the literal "-SELECT-". Each message
        /// is followed by an extra newline, so messages are separated by a blank line. errorMessage
        /// is written only when there is a message.
        /// </summary>
        private bool ValidateSendInterviewRequest(ref string errorMessage)
        {
            bool isValid = true;
            StringBuilder validationMessage = new StringBuilder();
            // && binds tighter than ||, so this reads: empty string, or a selected interviewer
            // with an empty Value, or the placeholder. The SelectedInterviewer getter never
            // returns null, so the middle test always inspects an item.
            if (string.IsNullOrEmpty(ReqSubActIntrvBy) || (SelectedInterviewer != null && string.IsNullOrEmpty(SelectedInterviewer.Value) || ReqSubActIntrvBy == CultureUtility.GetResxNameByValue("SelectWithDots")))
            {
                validationMessage.AppendLine(CultureUtility.GetResxNameByValue("Interview_Interviewer_Validation")+ Environment.NewLine);
                isValid = false;
            }
            // After ClearCommand("type"), InterviewType is empty and this check fails, even though
            // SelectedInterviewType still holds the earlier object.
            if (string.IsNullOrEmpty(InterviewType) || (SelectedInterviewType != null && string.IsNullOrEmpty(SelectedInterviewType.InterviewTypeName) || InterviewType == CultureUtility.GetResxNameByValue("SelectWithDots")))
            {
                validationMessage.AppendLine(CultureUtility.GetResxNameByValue("Interview_InterviewType_Validation") + Environment.NewLine);
                isValid = false;
            }
            if (string.IsNullOrEmpty(ReqSubActIntrvTimeZone) || (SelectedTimezone != null && string.IsNullOrEmpty(SelectedTimezone.Value) || ReqSubActIntrvTimeZone == "-SELECT-"))
            {
                validationMessage.AppendLine(CultureUtility.GetResxNameByValue("Interview_Timezone_Validation") + Environment.NewLine);
                isValid = false;
            }

            if (validationMessage.Length > 0)
            {
                errorMessage = validationMessage.ToString();
            }

            return isValid;
        }

        /// <summary>
        /// The IsBusy guard makes a second tap do nothing while a call is pending. IsBusy goes back
        /// to false in the callback's finally block, on success and on failure alike.
        /// </summary>
        private void SendInterview()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            List<ReqSubActivityInterviewDetail> dateTimeSetCollections = new List<ReqSubActivityInterviewDetail> ();
            DateTime? reqSubActIntrvDate=null;
            string reqSubActIntrvTime = string.Empty;
            // Slot 0 always supplies the main date and time, even when it is empty. Each later
            // slot is sent as an extra detail only when both its date and time are non-empty.
            // Example: with five slots where 0, 1 and 3 are complete and 2 has only a date, the
            // main values come from slot 0 and the list holds slots 1 and 3.
            if (interViewDateTimes!=null&& interViewDateTimes.Any())
            {
                for(int i=0;i<interViewDateTimes.Count;i++)
                {
                    if(i==0)
                    {
                        reqSubActIntrvDate=CultureUtility.GetDateValueInEnglish(interViewDateTimes[i].PreferredDate);
                        reqSubActIntrvTime = interViewDateTimes[i].PreferredTime;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(interViewDateTimes[i].PreferredDate) && !string.IsNullOrEmpty(interViewDateTimes[i].PreferredTime))
                        {
                            dateTimeSetCollections.Add(new ReqSubActivityInterviewDetail
                            {
                                InterviewDate = CultureUtility.GetDateValueInEnglish(interViewDateTimes[i].PreferredDate),
                                InterviewTime = interViewDateTimes[i].PreferredTime
                            });
                        }
                    }
                }
            }

            // Type and time zone prefer the selected objects. The type name and ID come from
            // SelectedInterviewType, falling back to InterviewType and ID 0. StandardName takes
            // SelectedTimezone.Value, falling back to ReqSubActIntrvTimeZone. The status, count
            // and client fields are sent as 0, and the flags are copied unchanged from the loaded
            // response.
            SendInterviewDetailsRequest sendInterviewRequest = new SendInterviewDetailsRequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                InterviewDetailsRequestData = new InterviewDetailsRequestData
                {
                    Action = action,
                    ContactID = UserSession.LoggedonUser.UserID,
                    ReqID = InterviewDetailsResponse.ReqID,
                    ReqSubID = InterviewDetailsResponse.ReqSubID,
                    SendInterviewRequestData = new SendInterviewRequestData
                    {
                        ContactInfo = ContactInfo,
                        InterviewTypeName = SelectedInterviewType != null ?SelectedInterviewType.InterviewTypeName : InterviewType,
                        InterviewTypeId = SelectedInterviewType != null ? SelectedInterviewType.InterviewTypeID : default,
                        IsEditMode= InterviewDetailsResponse.IsEditMode,
                        LoadInterviewDetailsGrid = InterviewDetailsResponse.LoadInterviewDetailsGrid,
                        ReqSubActIntrvBy = ReqSubActIntrvBy,
                        ReqSubActIntrvDate = reqSubActIntrvDate,
                        ReqSubActIntrvTime= reqSubActIntrvTime,
                        ReqSubActIntrvDuration = ReqSubActIntrvDuration,
                        ReqSubActIntrvLocPhone = ReqSubActIntrvLocPhone,
                        StandardName = SelectedTimezone != null ? SelectedTimezone.Value : ReqSubActIntrvTimeZone,
                        DateTimeCount = 0,
                        OldReqSubStatusID = 0,
                        PriorToOldReqSubStatusID = 0,
                        ReqSubActivityInterviewDetails = dateTimeSetCollections,
                        ReqSubActNote = Note,
                        ReqSubStatusID = 0,
                        ClientID = 0,
                        IsHire = InterviewDetailsResponse.IsHire,
                        IsOffer = InterviewDetailsResponse.IsOffer,
                        IsSupplierInterviewRequestMode = InterviewDetailsResponse.IsSupplierInterviewRequestMode,
                        IsVisible = InterviewDetailsResponse.IsVisible,
                        IsDisabled = InterviewDetailsResponse.IsDisabled
                    }
                }
            };

            // The callback runs when the host call returns. On success it first leaves this page,
            // then looks up the page that opened it by key and refreshes it. A failed result is
            // shown as a dialog and the page stays open. Exceptions inside the callback are
            // logged.
            ServiceCaller.CallHostService<SendInterviewDetailsRequest, InterviewDetailsResponse>(sendInterviewRequest, "SendInterviewDetailsRequest", async response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        await AppNavigationService.NavigateBack();
                        // Opened from the interview list: outside the submission flow, the list is
                        // emptied and reloaded, and RequestInterview runs only after the reload
                        // finishes. Inside the submission flow, the list view model is flagged and
                        // asked directly.
                        if (IsFromInterviesList)
                        {
                            Page historyPage = AppNavigationService.GetCurrentPage("interviewslist");
                            if (historyPage != null)
                            {
                                InterviewListPageViewModel listPageContext = historyPage.BindingContext as InterviewListPageViewModel;
                                if (!IsFromsubmission)
                                {
                                    listPageContext.Interviews = new ObservableCollection<Interview>();
                                    listPageContext.LoadInterviews(false, () => {
                                        listPageContext.RequestInterview(-1, false);
                                    });
                                }
                                else
                                {
                                    listPageContext.IsFromSubmission = true;
                                    listPageContext.RequestInterview(-1, false);
                                }
                            }
                        }
                        else
                        {
                            // The candidate page is used only when the found page's StyleId
                            // confirms it; otherwise candidateDetailContext stays null.
                            Page candidateDetailPage = AppNavigationService.GetCurrentPage("candidatedetailpage");
                            CandidateDetailPageViewModel candidateDetailContext = null;
                            if (candidateDetailPage != null && candidateDetailPage.StyleId == "candidatedetailpage")
                            {
                                candidateDetailContext = candidateDetailPage.BindingContext as CandidateDetailPageViewModel;
                            }
                            if (!IsFromsubmission)
                            {
                                // When the candidate page is present, it is switched to edit mode
                                // and asked to request the interview again, keeping its compare
                                // flag.
                                if (candidateDetailContext != null)
                                {
                                    candidateDetailContext.interviewDetails.IsEditMode = true;
                                    candidateDetailContext.RequestInterview(-1, candidateDetailContext.submittalsInterviewData.IsFromCompare, false);
                                }
                                else
                                {
                                    // Without a candidate page, the manage submittals lists are
                                    // emptied and reloaded instead.
                                    Page managePage = AppNavigationService.GetCurrentPage("managesubmittalslistpage");
                                    ManageSubmittalsListPageViewModel manageSubmittalsListViewModel = null;
                                    if (managePage != null)
                                    {
                                        manageSubmittalsListViewModel = managePage.BindingContext as ManageSubmittalsListPageViewModel;
                                    }
                                    if (manageSubmittalsListViewModel != null)
                                    {
                                            manageSubmittalsListViewModel.SubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                            manageSubmittalsListViewModel.TempSubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                            manageSubmittalsListViewModel.LoadSumittalList(false, () =>
                                            {
                                                candidateDetailContext?.RequestInterview(-1, candidateDetailContext.submittalsInterviewData.IsFromCompare, false);
                                            });
                                    }
                                }
                            }
                            else
                            {
                                // In the submission flow, the candidate page gets this
                                // submission's ID before requesting the interview, so the refresh
                                // targets the same submission.
                                candidateDetailContext.ReqSubID = ReqSubId;
                                candidateDetailContext.RequestInterview(-1, false, false);
                            }
                        }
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

        /// <summary>
        /// Empties only the string behind a field; the Selected… objects keep their values.
        /// Validation reads the strings, so a cleared interviewer, type or time zone fails until a
        /// new pick is made. An unknown field name does nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            switch (fieldName)
            {
                case "type":
                    InterviewType = string.Empty;
                    break;
                case "interviewer":
                    ReqSubActIntrvBy = string.Empty;
                    break;
                case "timezone":
                    ReqSubActIntrvTimeZone = string.Empty;
                    break;
                case "contactinfo":
                    ContactInfo = string.Empty;
                    break;
                case "duration":
                    ReqSubActIntrvDuration = string.Empty;
                    break;
                case "location":
                    ReqSubActIntrvLocPhone = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Created once, on first read. It sets action to 1 before validating, so every send uses
        /// that action whatever the constructor received. When validation fails, the collected
        /// messages are shown in an alert and nothing is sent. The !IsBusy predicate decides
        /// whether the command can run.
        /// </summary>
        public ICommand SendInterviewCommand
        {
            get => _sendInterviewCommand ?? (_sendInterviewCommand = new Command(obj =>
            {
                try
                {
                    action = 1;
                    string errorMessage = string.Empty;
                    if (ValidateSendInterviewRequest(ref errorMessage))
                    {
                        SendInterview();
                    }
                    else
                    {
                        DialogService.InfoDailog(errorMessage,"Alert");
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
            , _ => !IsBusy));
            set => _sendInterviewCommand = value;
        }
        public ICommand ClearCommand
        {
            get => _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            set => _clearCommand = value;
        }


        /// <summary>
        /// Re-runs LoadDefaultData with the current strings and empties the free-text fields; the
        /// date slots and the grid are left as they are. The type goes back to the response's name,
        /// because that check reads InterviewDetailsResponse. Example: if the interviewer had been
        /// cleared, ReqSubActIntrvBy is empty, so the second interviewer in the list becomes the
        /// selection again.
        /// </summary>
        public ICommand ResetInterviewCommand
        {
            get => _resetInterviewCommand ?? (_resetInterviewCommand = new Command(obj =>
            {
                try
                {
                    LoadDefaultData();
                    Note = string.Empty;
                    ContactInfo = string.Empty;
                    ReqSubActIntrvDuration = string.Empty;
                    ReqSubActIntrvLocPhone = string.Empty;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
            , _ => !IsBusy));
            set => _resetInterviewCommand = value;
        }
        /// <summary>
        /// Ignores its parameter; closing the selection page is all it does.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(obj =>
            {
                try
                {
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set => _selectedItemCommand = value;
        }
        /// <summary>
        /// The parameter names the field to pick ("type", "interviewer" or "timezone"). It is
        /// stored before LoadCommonList runs, because that method reads it.
        /// </summary>
        public ICommand SelectInterviewCommand
        {
            get => _selectInterviewCommand ?? (_selectInterviewCommand = new Command<string>(option =>
            {
                try
                {
                    selectedoption = option;
                    LoadCommonList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }
            , _ => !IsBusy));
            set => _selectInterviewCommand = value;
        }

        public bool IsFromInterviesList { get; set; }
        public int ReqSubId { get; set; }
        public bool IsFromsubmission { get; set; }
        /// <summary>
        /// Action code sent in the request; SendInterviewCommand overwrites it with 1.
        /// </summary>
        public int action { get; set; }
        /// <summary>
        /// An empty list view is created on first read, so bindings don't see null before
        /// LoadCommonList replaces it.
        /// </summary>
        public ListView CommonListView { get => _commonListView ??( _commonListView= new ListView()); set => SetProperty(ref _commonListView, value, () => CommonListView); }
        public string Note { get => _note; set => SetProperty(ref _note, value, () => Note); }
        public Note NotesObject { get => _notesObject ?? (_notesObject = new Note()); set => _notesObject = value; }
        public string InterviewTimeZone { get => _interviewTimeZone; set => SetProperty(ref _interviewTimeZone, value, () => InterviewTimeZone); }
        
        public bool IsHeaderView { get => _isHeaderView; set => SetProperty(ref _isHeaderView, value, () => IsHeaderView); }
        public InterviewDetailsResponse InterviewDetailsResponse { get => _interviewDetailsResponse; set => SetProperty(ref _interviewDetailsResponse, value, () => InterviewDetailsResponse); }
        /// <summary>
        /// Null is ignored, but an empty string is accepted; ClearCommand relies on that.
        /// </summary>
        public string InterviewType { get => _interviewType; set { if (value != null) SetProperty(ref _interviewType, value, () => InterviewType); } }
        /// <summary>
        /// Null is ignored, so a FirstOrDefault that finds nothing keeps the previous type. A new
        /// value also replaces InterviewType with its name.
        /// </summary>
        public InterviewType SelectedInterviewType { get => _selectedInterviewType; set { if (value != null) { SetProperty(ref _selectedInterviewType, value, () => SelectedInterviewType); InterviewType = value.InterviewTypeName;  } } }
        public string ReqSubActIntrvBy { get => _reqSubActIntrvBy; set => SetProperty(ref _reqSubActIntrvBy, value, () => ReqSubActIntrvBy); }
        /// <summary>
        /// The getter creates an empty item when none was set, so it never returns null. The setter
        /// ignores null and items with empty Text, and copies Text into ReqSubActIntrvBy.
        /// </summary>
        public DropDownOptionItem SelectedInterviewer { get => _selectedInterviewer ?? (_selectedInterviewer=new DropDownOptionItem()); set { if(value != null  && !string.IsNullOrEmpty(value.Text)) { SetProperty( ref _selectedInterviewer ,value, () => SelectedInterviewer); ReqSubActIntrvBy = value.Text; } } }
        /// <summary>
        /// Ignores null. It copies the item's Text, not its Value, into ReqSubActIntrvTimeZone,
        /// while SendInterview sends Value whenever an item is selected.
        /// </summary>
        public DropDownOptionItem SelectedTimezone { get => _selectedTimezone; set { if (value != null){ SetProperty(ref _selectedTimezone, value, () => SelectedTimezone); ReqSubActIntrvTimeZone = value.Text; } } }
        public string ContactInfo { get => _contactInfo; set => SetProperty(ref _contactInfo, value, () => ContactInfo); }
        /// <summary>
        /// Input passes through EntryTextValidation.AllowNumeric before it is stored.
        /// </summary>
        public string ReqSubActIntrvDuration { get => _reqSubActIntrvDuration; set => SetNumericProperty(ref _reqSubActIntrvDuration, EntryTextValidation.AllowNumeric(value), () => ReqSubActIntrvDuration); }
        public string ReqSubActIntrvLocPhone { get => _reqSubActIntrvLocPhone; set => SetProperty(ref _reqSubActIntrvLocPhone, value, () => ReqSubActIntrvLocPhone); }
        public string ReqSubActIntrvTimeZone { get => _reqSubActIntrvTimeZone; set => SetProperty(ref _reqSubActIntrvTimeZone, value, () => ReqSubActIntrvTimeZone); }
        public Grid InterviewDatesGrid { get => _interviewDatesGrid; set => SetProperty(ref _interviewDatesGrid, value, () => InterviewDatesGrid); }

        #region Property Helpers
        /// <summary>
        /// The properties of this view model name themselves with a lambda; the member it reads
        /// gives the name that is raised.
        /// </summary>
        private bool SetProperty<T>(ref T backingStore, T value, Expression<Func<T>> property) => SetProperty(ref backingStore, value, ((MemberExpression)property.Body).Member.Name);
        /// <summary>
        /// Same name lookup, used for the base class's numeric setter. Both casts need a lambda
        /// that reads a member directly, such as () =&gt; Note; any other expression throws
        /// InvalidCastException.
        /// </summary>
        private bool SetNumericProperty<T>(ref T backingStore, T value, Expression<Func<T>> property) => SetNumericProperty(ref backingStore, value, ((MemberExpression)property.Body).Member.Name);
        #endregion
    }
}
