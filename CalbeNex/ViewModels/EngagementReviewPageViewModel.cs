/*
 * Drives a screen where the user rates an engagement on three questions with one to five stars and
 * then submits the scores. On construction it asks the host service for the engagement's review
 * questions and picks out the quality, timeliness and selection sections by question ID, while
 * drawing empty star rows for the three questions and the overall score. Tapping a question stores
 * its index in ActionSelected and opens a detail page, and choosing a star count there comes back
 * here, redraws that row and recomputes the average. Sending runs only once all three scores are
 * above zero, and Reset returns everything to zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class EngagementReviewPageViewModel : BaseDetailViewModel
    {

        #region Variables

        /// <summary>
        /// Index of the question last tapped in HandleClickStar (0 quality, 1 timeliness, 2
        /// selection), read by UpdateStar to know which score to set; it starts at 0, so a star
        /// choice made before any tap goes to quality.
        /// </summary>
        int ActionSelected;
        /// <summary>
        /// Chosen star counts per question, where 0 means not yet rated; CalculateAvgStar and
        /// SendUpdateData both rely on that meaning.
        /// </summary>
        int Qulitystar, TimelinesStar, SelectionStar;
        /// <summary>
        /// Average of the non-zero question scores, shown in the score row and sent as the review's
        /// average score.
        /// </summary>
        double TotalScoreStar;
        ObservableCollection<ReviewScoreQuestions> _engReviewQuestion;
        string _imageFull;
        double _imageHeight, _imageWidth;

        string _engName, _serviceProvider, _qualityQuestionDescription, _timeQuestionDescription, _selectedQuestionDescription, _selectionQuestionDescription;
        ReviewScoreQuestions _qualitySection, _timelinessSection, _selectionSection;
        StackLayout _scoreContent, _qualityContent, _timelinessContent, _selectionContent;
        /// <summary>
        /// Starts at half opacity so the send button looks dimmed until all three questions have a
        /// score.
        /// </summary>
        double _sendButtonOpacity = 0.5;
        Command<string> _starClickCommand;
        Command<string> _selectStarClickCommand;
        ICommand _sendCommand;

        #endregion

        #region Constructor
        public EngagementReviewPageViewModel(int engagementID, CustomizedField engagementName, string ServiceProviderName)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Review_Engagement");
                IsFooterButtonsVisible = true;
                EngagementID = engagementID;
                EngName = engagementName.IsVisible ? engagementName.FieldValue : string.Empty;
                ServiceProvider = ServiceProviderName;
                // Cancel is enabled only when the navigation stack holds more than this page, so
                // going back has somewhere to go.
                IsCancelButtonEnabled = App.RootPage.Detail.Navigation.NavigationStack.Count > 1;
                // The question request returns through a callback, while CalculateStar does not
                // depend on its result, so the empty star rows are drawn right away.
                LoadReviewQuestion();
                CalculateStar();
                // Matches the 60/30 size GenerateStar uses for question stars, so bound star
                // images line up with the generated rows.
                ImageHeight = ImageWidth = Device.Idiom == TargetIdiom.Tablet ? 60 : 30;
                ImageFull = "orange_star_full";
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Properties

        public int EngagementID { get; set; }
        public ObservableCollection<ReviewScoreQuestions> EngReviewQuestion
        {
            get
            {
                return _engReviewQuestion ?? (_engReviewQuestion = new ObservableCollection<ReviewScoreQuestions>());
            }
            set
            {
                SetProperty(ref _engReviewQuestion, value);
            }
        }
        /// <summary>
        /// Set only when the question load succeeds; SendUpdateData skips saving while it is null
        /// and takes the ReviewScoreID from it.
        /// </summary>
        public ReviewScoreQuestionResponse EngResponse { get; set; }
        public string ImageFull
        {
            get { return _imageFull; }
            set
            {
                SetProperty(ref _imageFull, value);
            }
        }
        public double ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            set
            {
                SetProperty(ref _imageHeight, value);
            }
        }
        public double ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            set
            {
                SetProperty(ref _imageWidth, value);
            }
        }
        public string EngName
        {
            get { return _engName; }
            set
            {
                SetProperty(ref _engName, value);
            }
        }
        public string ServiceProvider
        {
            get { return _serviceProvider; }
            set
            {
                SetProperty(ref _serviceProvider, value);
            }
        }
        public string QualityQuestionDescription
        {
            get { return _qualityQuestionDescription; }
            set
            {
                SetProperty(ref _qualityQuestionDescription, value);
            }
        }
        public string TimeQuestionDescription
        {
            get { return _timeQuestionDescription; }
            set
            {
                SetProperty(ref _timeQuestionDescription, value);
            }
        }
        public string SelectedQuestionDescription
        {
            get { return _selectedQuestionDescription; }
            set
            {
                SetProperty(ref _selectedQuestionDescription, value);
            }
        }
        public string SelectionQuestionDescription
        {
            get { return _selectionQuestionDescription; }
            set
            {
                SetProperty(ref _selectionQuestionDescription, value);
            }
        }
        /// <summary>
        /// Created empty on first read, so HandleClickStar and SendUpdateData get an empty section
        /// rather than null when the response lacked that question.
        /// </summary>
        public ReviewScoreQuestions QualitySection
        {
            get { return _qualitySection ?? (_qualitySection = new ReviewScoreQuestions()); }
            set
            {
                SetProperty(ref _qualitySection, value);
            }
        }
        public ReviewScoreQuestions TimelinessSection
        {
            get { return _timelinessSection ?? (_timelinessSection = new ReviewScoreQuestions()); }
            set
            {
                SetProperty(ref _timelinessSection, value);
            }
        }
        public ReviewScoreQuestions SelectionSection
        {
            get { return _selectionSection ?? (_selectionSection = new ReviewScoreQuestions()); }
            set
            {
                SetProperty(ref _selectionSection, value);
            }
        }
        /// <summary>
        /// Star row for the average score; like the three question rows it is created lazily and
        /// later replaced whole rather than edited.
        /// </summary>
        public StackLayout ScoreContent
        {
            get { return _scoreContent ?? (_scoreContent = new StackLayout()); }
            set
            {
                SetProperty(ref _scoreContent, value);
            }
        }
        public StackLayout QualityContent
        {
            get { return _qualityContent ?? (_qualityContent = new StackLayout()); }
            set
            {
                SetProperty(ref _qualityContent, value);
            }
        }
        public StackLayout TimelinessContent
        {
            get { return _timelinessContent ?? (_timelinessContent = new StackLayout()); }
            set
            {
                SetProperty(ref _timelinessContent, value);
            }
        }
        public StackLayout SelectionContent
        {
            get { return _selectionContent ?? (_selectionContent = new StackLayout()); }
            set
            {
                SetProperty(ref _selectionContent, value);
            }
        }
        /// <summary>
        /// Raised to 1 by CalculateAvgStar once all three scores are set and put back to 0.5 by
        /// ResetAll.
        /// </summary>
        public double SendButtonOpacity
        {
            get { return _sendButtonOpacity; }
            set
            {
                SetProperty(ref _sendButtonOpacity, value);
            }
        }
        bool _isCancelButtonEnabled;
        public bool IsCancelButtonEnabled
        {
            get => _isCancelButtonEnabled;
            set
            {
                SetProperty(ref _isCancelButtonEnabled, value);
            }
        }
        /// <summary>
        /// Takes the question index as text ("0", "1" or "2") and hands it to HandleClickStar.
        /// </summary>
        public Command<string> StarClickCommand
        {
            get
            {
                return _starClickCommand ?? (_starClickCommand = new Command<string>(action =>
                {
                    HandleClickStar(action);
                }));
            }
            set
            {
                _starClickCommand = value;
            }
        }
        /// <summary>
        /// Takes the chosen star count as text and hands it to UpdateStar, which applies it to the
        /// question stored in ActionSelected.
        /// </summary>
        public Command<string> SelectStarClickCommand
        {
            get
            {
                return _selectStarClickCommand ?? (_selectStarClickCommand = new Command<string>(action =>
                {
                    UpdateStar(action);
                }));
            }
            set
            {
                _selectStarClickCommand = value;
            }
        }

        public ICommand SendCommand
        {
            get
            {
                return _sendCommand ?? (_sendCommand = new Command(SendUpdateData));
            }
            set
            {
                _sendCommand = value;
            }
        }
        Command _resetCommand;
        public Command ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(ResetAll));
            }
            set
            {
                _resetCommand = value;
            }
        }
        Command _cancelCommand;

        /// <summary>
        /// Built once on first read and leaves the page through AppNavigationService.GoBack.
        /// </summary>
        public Command CacelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new Command(() =>
                {
                    AppNavigationService.GoBack();
                }));
            }
            set
            {
                _cancelCommand = value;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Sends the engagement ID and the logged-on user to the host service; IsBusy stays set
        /// until the callback finishes, because the finally block clears it on success, failure and
        /// exceptions alike.
        /// </summary>
        void LoadReviewQuestion()
        {
            try
            {
                var request = new ReviewScoreQuestionRequest
                {
                    ObjPKID = EngagementID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                IsBusy = true;
                ServiceCaller.CallHostService<ReviewScoreQuestionRequest, ReviewScoreQuestionResponse>(request, "GetReviewScoreQuestionsRequest", response =>
                {
                    try
                    {
                        // On failure the response is passed to DialogService.ShowMessage and no
                        // section is filled, so the sections keep their lazily created empty
                        // values.
                        if (response.ResultSuccess)
                        {
                            EngResponse = response;
                            // Items with question IDs 5, 6 and 7 fill the quality, timeliness and
                            // selection sections; every item, whatever its ID, is still appended
                            // to EngReviewQuestion.
                            foreach (var item in response.ReviewScoreQuestions)
                            {
                                if (item.ReviewScoreQuestionID == 5)
                                {
                                    QualitySection = item;
                                    QualityQuestionDescription = QualitySection.QuestionDescription;
                                }
                                else if (item.ReviewScoreQuestionID == 6)
                                {
                                    TimelinessSection = item;
                                    TimeQuestionDescription = TimelinessSection.QuestionDescription;
                                }
                                else if (item.ReviewScoreQuestionID == 7)
                                {
                                    SelectionSection = item;
                                    SelectionQuestionDescription = SelectionSection.QuestionDescription;
                                }
                                EngReviewQuestion.Add(item);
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Lays each row out horizontally and fills it with five empty stars; the score row uses
        /// the smaller, blue score-style stars.
        /// </summary>
        void CalculateStar()
        {
            ScoreContent.Orientation = StackOrientation.Horizontal;
            QualityContent.Orientation = StackOrientation.Horizontal;
            TimelinessContent.Orientation = StackOrientation.Horizontal;
            SelectionContent.Orientation = StackOrientation.Horizontal;
            ScoreContent.Children.Add(GenerateStar(0, false, true));
            QualityContent.Children.Add(GenerateStar(0));
            TimelinessContent.Children.Add(GenerateStar(0));
            SelectionContent.Children.Add(GenerateStar(0));
        }

        /// <summary>
        /// Applies a star count chosen on the detail page to the question picked earlier; when
        /// ActionSelected is outside 0 to 2, no score changes, but the average is still recomputed.
        /// </summary>
        void UpdateStar(string action)
        {
            // Pops the detail page that HandleClickStar pushed, so the updated row is shown back
            // on this page.
            AppNavigationService.GoBack();
            // Convert.ToInt32 throws FormatException for non-numeric text, and this method has no
            // try block around it.
            int value = Convert.ToInt32(action);
            if (ActionSelected == 0)
            {
                Qulitystar = value;
                // A new StackLayout is assigned through the property setter instead of clearing
                // the existing one's children.
                QualityContent = new StackLayout();
                QualityContent.Children.Add(GenerateStar(value));
            }
            else if (ActionSelected == 1)
            {
                TimelinesStar = value;
                TimelinessContent = new StackLayout();
                TimelinessContent.Children.Add(GenerateStar(value));
            }
            else if (ActionSelected == 2)
            {
                SelectionStar = value;
                SelectionContent = new StackLayout();
                SelectionContent.Children.Add(GenerateStar(value));
            }
            CalculateAvgStar();
        }

        /// <summary>
        /// Averages only the questions that have a score above zero, so unrated questions do not
        /// pull the average down.
        /// </summary>
        void CalculateAvgStar()
        {
            int count = 0;
            if (Qulitystar > 0)
            {
                count++;
            }
            if (TimelinesStar > 0)
            {
                count++;
            }
            if (SelectionStar > 0)
            {
                count++;
            }

            // Summing into a double makes the division below floating-point: with quality 4,
            // timeliness 3 and selection unset, count is 2 and the average is 3.5 rather than the
            // 3 that integer division would give.
            double sumValue = Qulitystar + TimelinesStar + SelectionStar;
            TotalScoreStar = sumValue / count;

            // Opacity is only ever raised here, and only when all three questions have a score;
            // lowering it is left to ResetAll.
            if (count == 3)
            {
                SendButtonOpacity = 1;   //1 = 100% opacity
            }
            ScoreContent = new StackLayout();
            // Passing averageScore true lets a fractional average show a half star, so 3.5 draws
            // three full stars, one half star and one empty star.
            ScoreContent.Children.Add(GenerateStar(TotalScoreStar, true, true));
        }

        /// <summary>
        /// Builds a horizontal row of exactly five star images for a score, using blue stars for
        /// the score row and orange stars for question rows, with white stars for the unfilled
        /// places.
        /// </summary>
        StackLayout GenerateStar(double score, bool averageScore = false, bool isFromScore = false)
        {
            string starPath = isFromScore ? "blue_star_full.png" : "orange_star_full";
            string emptyStarPath = "white_star_full.png";
            string halfStarPath = "blue_star_half.png";

            var starContent = new StackLayout();
            var fillShown = 0.0;
            double modValue = 0;
            if (averageScore)
            {
                // Only the average row computes a fractional part, so question rows never get a
                // half star; with a score of 3 they show three full stars and two empty ones.
                modValue = score % 1;
            }
            starContent.Spacing = 15;
            starContent.Orientation = StackOrientation.Horizontal;
            for (int i = 1; i <= 5; i++)
            {
                var star = new Image();
                star.HorizontalOptions = LayoutOptions.Center;
                star.BackgroundColor = Color.Transparent;
                // Score-row stars are 40 on tablets and 20 elsewhere, question stars 60 and 30.
                star.HeightRequest = isFromScore ? Device.Idiom == TargetIdiom.Tablet ? 40 : 20 : Device.Idiom == TargetIdiom.Tablet ? 60 : 30;
                star.WidthRequest = isFromScore ? Device.Idiom == TargetIdiom.Tablet ? 40 : 20 : Device.Idiom == TargetIdiom.Tablet ? 60 : 30;
                // Places up to the score are full; the first place after them becomes half when a
                // fraction exists, and fillShown keeps it to one half star.
                if (i <= score)
                {
                    star.Source = starPath;
                }
                else if (modValue > 0 && fillShown == 0)
                {
                    star.Source = halfStarPath;
                    fillShown = 1;
                }
                else
                {
                    star.Source = emptyStarPath;
                }
                starContent.Children.Add(star);
            }
            return starContent;
        }

        /// <summary>
        /// Records which question was tapped and shows its description in
        /// SelectedQuestionDescription before opening the detail page; any other action value
        /// leaves both unchanged but still navigates.
        /// </summary>
        void HandleClickStar(string action)
        {
            if (action == "0")
            {
                SelectedQuestionDescription = QualitySection.QuestionDescription;
                ActionSelected = 0;
            }
            else if (action == "1")
            {
                ActionSelected = 1;
                SelectedQuestionDescription = TimelinessSection.QuestionDescription;
            }
            else if (action == "2")
            {
                ActionSelected = 2;
                SelectedQuestionDescription = SelectionSection.QuestionDescription;
            }
            // The detail page is pushed with this instance and a new detail view model, and the
            // star choice made there comes back through SelectStarClickCommand.
            AppNavigationService.NavigateTo(this, new EngagementReviewDetailPageViewModel());
        }

        /// <summary>
        /// Saves the review only when all three questions are rated; otherwise the command does
        /// nothing and shows no message.
        /// </summary>
        void SendUpdateData()
        {
            try
            {
                if (Qulitystar > 0 && TimelinesStar > 0 && SelectionStar > 0)
                {
                    DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("review_confirm"), string.Empty, CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), res =>
                    {
                        // Cancelling the confirmation, or having no loaded response, ends here
                        // without a request.
                        if (res && EngResponse != null)
                        {
                            // The average is sent as text from double.ToString, so its format
                            // follows the current culture, and the event ID is always 0.
                            var scoreRequest = new ReviewScore
                            {
                                ReviewScoreID = EngResponse.ReviewScoreID,
                                ReviewScoreEventID = 0,
                                AverageScore = TotalScoreStar.ToString()
                            };

                            var reviewScoreRequest = new SaveReviewScoreQuestionsRequest
                            {
                                LoggedonUser = App.UserSession.LoggedonUser,
                                ReviewScoreID = EngResponse.ReviewScoreID
                            };

                            // One detail per question, each linking the question ID of its section
                            // to that question's star count as text.
                            var detailslist = new System.Collections.Generic.List<ReviewScoreDetail>();
                            var qualityScore = new ReviewScoreDetail
                            {
                                ReviewScoreID = EngResponse.ReviewScoreID,
                                ReviewScoreQuestionID = QualitySection.ReviewScoreQuestionID,
                                ScoreNumeric = Qulitystar.ToString()
                            };
                            detailslist.Add(qualityScore);

                            var timelinessScore = new ReviewScoreDetail
                            {
                                ReviewScoreID = EngResponse.ReviewScoreID,
                                ReviewScoreQuestionID = TimelinessSection.ReviewScoreQuestionID,
                                ScoreNumeric = TimelinesStar.ToString()
                            };
                            detailslist.Add(timelinessScore);

                            var selectionScore = new ReviewScoreDetail
                            {
                                ReviewScoreID = EngResponse.ReviewScoreID,
                                ReviewScoreQuestionID = SelectionSection.ReviewScoreQuestionID,
                                ScoreNumeric = SelectionStar.ToString()
                            };
                            detailslist.Add(selectionScore);
                            reviewScoreRequest.ReviewScore = scoreRequest;
                            reviewScoreRequest.ReviewScoreDetails = detailslist;
                            IsBusy = true;
                            // All three scores and the average go in a single save request; IsBusy
                            // is set before the call and cleared in the finally block.
                            ServiceCaller.CallHostService<SaveReviewScoreQuestionsRequest, ResponseBase>(reviewScoreRequest, "SaveReviewScoreQuestionsRequest", async response =>
                            {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        // The pending-review count is lowered and the notification
                                        // refreshed only in the OK callback of the success
                                        // message.
                                        await DialogService.ShowSingleButtonConfirmationMessage(CultureUtility.GetResxNameByValue("review_saved_successfully"), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), () =>
                                        {
                                            App.UserSession.NumberOfPendingEngagementsReview--;
                                            (App.AppData as NavigationCommonViewModel).EngagementReviewNotification(true);
                                        });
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
                                    // App.AppData is cleared whether the save succeeded, failed or
                                    // threw.
                                    App.AppData = null;
                                }
                            });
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
        /// Clears all scores and the average, rebuilds the four rows with empty stars and dims the
        /// send button again, putting the page back in its freshly loaded state while keeping the
        /// loaded questions.
        /// </summary>
        void ResetAll()
        {
            Qulitystar = 0;
            TimelinesStar = 0;
            SelectionStar = 0;
            TotalScoreStar = 0;
            ScoreContent = new StackLayout();
            QualityContent = new StackLayout();
            TimelinessContent = new StackLayout();
            SelectionContent = new StackLayout();
            ScoreContent.Children.Add(GenerateStar(0, false, true));
            QualityContent.Children.Add(GenerateStar(0));
            TimelinessContent.Children.Add(GenerateStar(0));
            SelectionContent.Children.Add(GenerateStar(0));
            SendButtonOpacity = 0.5;
        }
        #endregion

    }
}
