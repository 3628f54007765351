/*
 * Loads the supplier's review scores from the host service when constructed, exposes the
 * engagement and review counts, draws four rows of five star images (average, quality, deliverable
 * and rehire) from the fractional scores, and sends a settings update when the manager-view switch
 * changes. The constructor starts the load, and its callback fills ReviewScoreResponse and the
 * counts, sets IsSwitchToggle and then draws the stars. The load and the update share IsBusy, so
 * while one service call is pending the other method returns at once. The switch setter always
 * calls the update, which compares the switch against the loaded value before calling the service.
 */
using Matcha.BackgroundService;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ReviewsPageViewModel : BaseDetailViewModel
    {

        #region Fields
        private int _engagementCount;
        private int _reviewScoreCount;
        /// <summary>
        /// Holds the last loaded score record; UpdateReivewRating reads its profile flags and
        /// writes the new switch state back into it.
        /// </summary>
        private GlobalSupplier _reviewScoreResponse;
        private bool _isSwitchToggle;
        private StackLayout _averageGridContent;
        private StackLayout _qualityContent;
        private StackLayout _deliverableContent;
        private StackLayout _rehireContent;

        #endregion

        #region Properties
        public int EngagementCount
        {
            get => _engagementCount;
            set => SetProperty(ref _engagementCount, value);
        }

        public int ReviewScoreCount
        {
            get => _reviewScoreCount;
            set => SetProperty(ref _reviewScoreCount, value);
        }

        public GlobalSupplier ReviewScoreResponse
        {
            get => _reviewScoreResponse;
            set => SetProperty(ref _reviewScoreResponse, value);
        }

        /// <summary>
        /// The setter runs the update even when SetProperty leaves the value unchanged, and
        /// UpdateReivewRating decides whether a service call is needed.
        /// </summary>
        public bool IsSwitchToggle
        {
            get => _isSwitchToggle;
            set
            {
                SetProperty(ref _isSwitchToggle, value);
                UpdateReivewRating();
            }
        }

        public StackLayout AverageContent
        {
            // The layout is created on first read, so CalculateStar can set Orientation and add
            // children without a null check; this lazy creation raises no change notification.
            get => _averageGridContent == null ? _averageGridContent = new StackLayout() : _averageGridContent;
            set => SetProperty(ref _averageGridContent, value);
        }

        public StackLayout QualityContent
        {
            get => _qualityContent == null ? _qualityContent = new StackLayout() : _qualityContent;
            set => SetProperty(ref _qualityContent, value);
        }

        public StackLayout DeliverableContent
        {
            get => _deliverableContent == null ? _deliverableContent = new StackLayout() : _deliverableContent;
            set => SetProperty(ref _deliverableContent, value);
        }

        public StackLayout RehireContent
        {
            get => _rehireContent == null ? _rehireContent = new StackLayout() : _rehireContent;
            set => SetProperty(ref _rehireContent, value);
        }
        #endregion

        #region Constructor
        public ReviewsPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Reviews");
                // The call returns before the score arrives, and the properties are filled in
                // later by the response callback.
                GetReviewsScore();
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        private void GetReviewsScore()
        {
            try
            {
                // A second load is skipped while any call guarded by IsBusy is still pending.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var request = new GlobalSupplierReviewScoreRequest
                {
                    GlobalSupplierID = CalbeNex.App.UserSession.CurrentUserInfo.GlobalSupplierID,
                    LoggedonUser = CalbeNex.App.UserSession.LoggedonUser
                };
                // The callback clears IsBusy in its finally block, so the guard stays set until
                // the response has been handled.
                ServiceCaller.CallHostService<GlobalSupplierReviewScoreRequest, GlobalSupplierReviewScoreResponse>(request, "GetGlobalSupplierReviewScoreRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            ReviewScoreResponse = response.GlobalSupplier;
                            EngagementCount = ReviewScoreResponse.EngagementCount;
                            ReviewScoreCount = ReviewScoreResponse.ReviewScoreCount;
                            // IsBusy is still true at this point, so the setter's
                            // UpdateReivewRating call returns at once instead of sending the value
                            // just loaded back to the service.
                            IsSwitchToggle = ReviewScoreResponse.ManagersViewEngagementStarRating;
                            // This must run after ReviewScoreResponse is set, because
                            // CalculateStar reads its four scores.
                            CalculateStar();
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Appends five images to each of the four rows without clearing them first, so each call
        /// adds five more images per row; here it runs once for each successful load.
        /// </summary>
        private void CalculateStar()
        {
            AverageContent.Orientation = StackOrientation.Horizontal;
            DeliverableContent.Orientation = StackOrientation.Horizontal;
            RehireContent.Orientation = StackOrientation.Horizontal;
            QualityContent.Orientation = StackOrientation.Horizontal;
            // Each flag allows its row only one half star.
            int avg_flag = 0;
            double avg_decimalerating = System.Convert.ToDouble(ReviewScoreResponse.AverageScore);
            // The % 1 keeps the fractional part: 3.4 gives about 0.4 and 4.0 gives 0, while a
            // negative score gives zero or less, so no half star is drawn for it.
            double avg_decimalRating = avg_decimalerating % 1;

            double qlt_decimalerating = System.Convert.ToDouble(ReviewScoreResponse.QualityScore);
            double qlt_decimalRating = qlt_decimalerating % 1;
            int qlt_flag = 0;

            double dlr_decimalerating = System.Convert.ToDouble(ReviewScoreResponse.DeliverableScore);
            double dlr_decimalRating = dlr_decimalerating % 1;
            int dlr_flag = 0;

            double rhr_decimalerating = System.Convert.ToDouble(ReviewScoreResponse.RehireScore);
            double rhr_decimalRating = rhr_decimalerating % 1;
            int rhr_flag = 0;

            string starFull = "blue_star_full.png";
            string starLessThan = "blue_star_half.png";
            string lightblueStarFull = "lightblue_star_full.png";
            string lightblueStarLessThan = "lightblue_star_half.png";
            string emptyStar = "white_star_full.png";            
            // For a score of 3.4, stars 1 to 3 satisfy i <= 3.4 and are full, star 4 gets the half
            // image because the fraction is above zero and the flag is still 0, and star 5 is
            // empty. A score of 4.0 gives four full stars and one empty star, any fraction (even
            // 0.1) yields a half star, and a score of 5 or more gives five full stars.
            for (int i = 1; i <= 5; i++)
            {
                Image avgImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    AutomationId = "DossierReviewRatingImageStar_" + i.ToString(),
                    HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 20 : 14
                };
                // Only the average row uses the darker blue images; the other three rows use the
                // light blue set, and all four rows share the white empty star.
                if (i <= avg_decimalerating)
                {
                    avgImage.Source = starFull;
                }
                else if (avg_decimalRating > 0 && avg_flag == 0)
                {
                    avgImage.Source = starLessThan;
                    // Setting the flag sends later positions past the score to the empty star.
                    avg_flag = 1;
                }
                else
                {
                    avgImage.Source = emptyStar;
                }

                AverageContent.Children.Add(avgImage);

                Image qltImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    AutomationId = "DossierReviewRatingQulityImage_" + i.ToString(),
                    HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 20 : 14
                };
                if (i <= qlt_decimalerating)
                {
                    qltImage.Source = lightblueStarFull;
                }
                else if (qlt_decimalRating > 0 && qlt_flag == 0)
                {
                    qltImage.Source = lightblueStarLessThan;
                    qlt_flag = 1;
                }
                else
                {
                    qltImage.Source = emptyStar;
                }

                QualityContent.Children.Add(qltImage);

                Image dlrImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    AutomationId = "DossierReviewRatingDeliverableImage_" + i.ToString(),
                    HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 20 : 14
                };
                if (i <= dlr_decimalerating)
                {
                    dlrImage.Source = lightblueStarFull;
                }
                else if (dlr_decimalRating > 0 && dlr_flag == 0)
                {
                    dlrImage.Source = lightblueStarLessThan;
                    dlr_flag = 1;
                }
                else
                {
                    dlrImage.Source = emptyStar;
                }
                DeliverableContent.Children.Add(dlrImage);

                Image rhrImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    AutomationId = "DossierReviewRatingRehireImage" + i.ToString(),
                    HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 20 : 14
                };
                if (i <= rhr_decimalerating)
                {
                    rhrImage.Source = lightblueStarFull;
                }
                else if (rhr_decimalRating > 0 && rhr_flag == 0)
                {
                    rhrImage.Source = lightblueStarLessThan;
                    rhr_flag = 1;
                }
                else
                {
                    rhrImage.Source = emptyStar;
                }

                RehireContent.Children.Add(rhrImage);
            }
        }

        /// <summary>
        /// Sends the switch state to the service only when it differs from the value stored in
        /// ReviewScoreResponse, so the load callback and repeated setter calls do not post an
        /// unchanged setting.
        /// </summary>
        private void UpdateReivewRating()
        {
            try
            {
                // A toggle made while any guarded call is pending reaches no service, although
                // IsSwitchToggle keeps the new value for the next comparison.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                if (ReviewScoreResponse.ManagersViewEngagementStarRating != IsSwitchToggle)
                {
                    // The new value is stored before the call, so the next comparison is made
                    // against what was just sent.
                    ReviewScoreResponse.ManagersViewEngagementStarRating = IsSwitchToggle;
                    // IsPublicProfile and IsAvailableForHire are copied from the loaded record, so
                    // the settings update carries their current values alongside the new switch
                    // state.
                    var request = new UpdateGloblaReviewRequest
                    {
                        GlobalSupplier = new GlobalSupplier
                        {
                            GlobalSupplierID = CalbeNex.App.UserSession.CurrentUserInfo.GlobalSupplierID,
                            ManagersViewEngagementStarRating = IsSwitchToggle,
                            IsPublicProfile = ReviewScoreResponse.IsPublicProfile,
                            IsAvailableForHire = ReviewScoreResponse.IsAvailableForHire
                        },
                        LoggedonUser = CalbeNex.App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<UpdateGloblaReviewRequest, ResponseBase>(request, "UpdateGlobalSupplierCompanyProfileSettingsRequest", response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Shows the first result message; if the list is empty, the index
                                // throws, the catch logs the exception and finally still clears
                                // IsBusy.
                                DialogService.InfoDailog(response.ResultMessages[0].Message, string.Empty);
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });

                }
                else
                {
                    // No service call is made, so the guard is released here rather than in a
                    // callback.
                    IsBusy = false;
                }
            }
            catch (System.Exception ex)
            {
                // The guard is released here because after an exception at this level there may be
                // no callback to clear it.
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }
        #endregion

    }
}
