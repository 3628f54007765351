/*
 * Drives a multi-step enrollment wizard. For each step it asks the host service for that step's
 * data, shows the step's page view model in DetailContentView, and rebuilds the left step-bubble
 * panel and a footer grid of Back, Next and Proceed buttons from the response. Back runs
 * CancelCommand, which just loads the previous step. Next runs NextStepCommand, which first has
 * the current page save or validate through SaveEnrollmentStepData and loads the next step only
 * after a true callback. Proceed opens a confirmation popup whose OK marks the enrollment pending
 * review and then loads the document step. The field enrollmentTemplateInfo, replaced by each
 * successful response, is the state that saves, footer layout and step-order checks all read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Common;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;
    /// <summary>
    /// The BaseEnrollmentPageViewModel class.
    /// </summary>
    /// <seealso cref="CalbeNex.ViewModels.BaseDetailViewModel" />
    public class BaseEnrollmentPageViewModel : BaseDetailViewModel
    {
        #region Private Properties

        /// <summary>
        /// The enrollemnt left bubble step.
        /// </summary>
        private CalbeNex.Controls.EnrollemntLeftBubbleStep enrollemntLeftBubbleStep;

        /// <summary>
        /// The enrollment template information.
        /// </summary>
        private EnrollmentTemplateInfo enrollmentTemplateInfo;

        #endregion

        #region Private Properties

        /// <summary>
        /// The cancel command.
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// The next step command.
        /// </summary>
        private ICommand _nextStepCommand;

        /// <summary>
        /// The complete command.
        /// </summary>
        private ICommand _completeCommand;

        /// <summary>
        /// The enrollment step information list.
        /// </summary>
        private ObservableCollection<EnrollmentStepInfo> _enrollmentStepInfoList;

        /// <summary>
        /// The left content view.
        /// </summary>
        private ContentView _leftContentView;

        /// <summary>
        /// The footer buttons content.
        /// </summary>
        private Grid _footerButtonsContent;

        /// <summary>
        /// The is nextbutton enabled.
        /// </summary>
        private bool _isNextButtonEnabled = true;

        /// <summary>
        /// The confirm pop up content view.
        /// </summary>
        private ContentView _confirmPopUpContentView;

        #endregion


        #region Public  Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseEnrollmentPageViewModel" /> class.
        /// </summary>
        public BaseEnrollmentPageViewModel()
        {
            // Construction starts the first service request, so creating this view model begins
            // loading the Welcome step at once. An exception thrown while building is logged and
            // swallowed, and the half-initialised instance is still returned to the caller.
            try
            {
                // The header text comes from the localized resources under the key Enrollment
                // rather than being fixed in code.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Enrollment");
                #region Get Welcome Request

                // The wizard opens by requesting the Welcome step. Its response carries the
                // enrollment template that fills the step panel and the footer buttons, and its
                // callback runs later, when the service answers.
                GetEnrollmentWizardData();
                #endregion


                // One bubble-step control is kept for the whole life of this view model. Later
                // responses update its CurrentStepNumber and StepsInfoList properties rather than
                // replacing the control.
                enrollemntLeftBubbleStep = new EnrollemntLeftBubbleStep();
                
                #region Bind Enrollment Step Panel
                // Reading LeftContentView goes through the lazy getter, which creates the
                // ContentView on first access, so the bubble control is always placed into a real
                // view and never onto null.
                LeftContentView.Content = enrollemntLeftBubbleStep;
                #endregion

            }
            catch (Exception ex)
            {
                // logging
                LoggerService.LogException(ex);
            }
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Created lazily once and cached in _cancelCommand. Its int parameter is a step
                // ID, and SetPreviousButton binds PreviousStepID to it, so pressing Back loads
                // that step.
                return this._cancelCommand ?? (this._cancelCommand = new Command<int>((stepID) =>
                {
                    try
                    {
                        // SaveEnrollmentStepData is not called on this path, so going back only
                        // requests the previous step's data. An ID with no matching case in
                        // LoadNextEnrollmentStepData reaches its default branch and loads nothing.
                        LoadNextEnrollmentStepData(stepID);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions raised while the request is being set up are logged here
                        // instead of escaping the command. Exceptions inside the response callback
                        // are caught by the loader's own handler.
                        LoggerService.LogException(ex);
                    }
                }));
            }
            // A caller may replace the command. After that the lazy getter returns the replacement
            // and never rebuilds the default one.
            set
            {
                this._cancelCommand = value;
            }
        }

        /// <summary>
        /// The next step command.
        /// </summary>
        public ICommand NextStepCommand
        {
            get
            {
                // The int parameter is the NextStepID that SetNextButton binds. The save runs for
                // the step stored in enrollmentTemplateInfo, not for the parameter, so the page
                // being left is the one saved or validated.
                return this._nextStepCommand ?? (this._nextStepCommand = new Command<int>((stepID) =>
                {
                    try
                    {
                        // SaveEnrollmentStepData answers through a callback, sometimes only after
                        // its own service round-trip. When it reports false, or never calls back,
                        // nothing more happens here and the user stays on the current page.
                        SaveEnrollmentStepData(this.enrollmentTemplateInfo.CurrentEnrollmentStepID, result =>
                        {
                            if (result)
                            {
                                // On the employment verification step with Dependents ordered
                                // right after it, the current step ID is requested again instead
                                // of stepID. Example: status STARTED, current Order 4, Dependents
                                // Order 5, so 5 - 1 == 4 and the same step's data is reloaded.
                                if(CheckNextProceedButtonVisibilityForEmpVerificationStep())
                                {
                                    LoadNextEnrollmentStepData(this.enrollmentTemplateInfo.CurrentEnrollmentStepID);
                                }
                                else
                                {
                                    // Usual path: request the step the server named as next in
                                    // PreviousNextInfo.
                                    LoadNextEnrollmentStepData(stepID);
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failure while starting the save is logged, and the user stays on the
                        // current step.
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                this._nextStepCommand = value;
            }
        }

        /// <summary>
        /// The complete command.
        /// </summary>
        public ICommand CompleteCommand
        {
            get
            {
                // Bound to the Proceed button with the whole ProceedButtonInfo as its parameter.
                // Its ProceedToButtonCaption and ProceedToPendingReviewPopupMessage become the
                // popup's title and body text.
                return this._completeCommand ?? (this._completeCommand = new Command<ProceedButtonInfo>((buttonInfo) =>
                {
                    try
                    {
                        HandleCompleteButtonClick(buttonInfo);
                        // Visibility and content of the confirmation overlay are two separate
                        // properties. The flag is raised first and the popup view is assigned
                        // afterwards.
                        IsConfirmPopupVisible = true;
                        ConfirmPopUpContentView = new ContentView();
                        // The popup's cancel button is shown only when App.IsUSerLoggedIn is true.
                        // Close and Cancel both run CloseConfirmPopupCommand, so only OK continues
                        // to the pending-review request.
                        ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(
                                                        buttonInfo.ProceedToButtonCaption,
                                                        buttonInfo.ProceedToPendingReviewPopupMessage,
                                                        CultureUtility.GetResxNameByValue("Proceed"),
                                                        CultureUtility.GetResxNameByValue("Review"),
                                                        isCancelButtonVisbile: App.IsUSerLoggedIn,
                                                        isUserLoggedIn: App.IsUSerLoggedIn)
                        {
                            OkButtonCommand = new Command(() =>
                            {
                                // The popup is hidden before the pending-review call, so the
                                // status update and the step reload that follows happen with the
                                // overlay already gone.
                                IsConfirmPopupVisible = false;
                                ProceedToCompleteEnrollment();

                            }),
                            CloseButtonCommand = CloseConfirmPopupCommand,
                            CancelButtonCommand = CloseConfirmPopupCommand,
                        };
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                this._completeCommand = value;
            }
        }

        /// <summary>
        /// The enrollment step information list.
        /// </summary>
        public ObservableCollection<EnrollmentStepInfo> EnrollmentStepInfoList
        {
            get
            {
                // Lazily creates an empty collection so a binding never reads null.
                // LoadEnrollmentStepsPanelAndFotterButtons replaces the whole collection through
                // the setter instead of editing it, so a binding has to follow the property rather
                // than hold on to one collection instance.
                return this._enrollmentStepInfoList ?? (this._enrollmentStepInfoList = new ObservableCollection<EnrollmentStepInfo>());
            }
            set
            {
                SetProperty(ref this._enrollmentStepInfoList, value);
            }
        }

        /// <summary>
        /// The left content view.
        /// </summary>
        public ContentView LeftContentView
        {
            get
            {
                // The lazily created ContentView is the one the constructor fills with the
                // bubble-step control. Assigning another view through the setter would leave that
                // control out of the panel.
                return this._leftContentView ?? (this._leftContentView = new ContentView());
            }
            set
            {
                SetProperty(ref this._leftContentView, value);
            }
        }

        /// <summary>
        /// The footer buttons content.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get
            {
                // Before any response arrives this returns an empty Grid. LoadFooterButtons
                // replaces it with a newly built grid on each successful step load.
                return this._footerButtonsContent ?? (this._footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref this._footerButtonsContent, value);
            }
        }

        /// <summary>
        /// confirm popup content view.
        /// </summary>
        public ContentView ConfirmPopUpContentView
        {
            get
            {
                // Unlike the other view properties this one has no lazy default, so it stays null
                // until a popup is first shown.
                return this._confirmPopUpContentView;
            }
            set
            {
                SetProperty(ref this._confirmPopUpContentView, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is nextbutton enabled.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                // Starts as true. SetNextButton binds each Next button's IsEnabled to this
                // property name in two-way mode.
                return this._isNextButtonEnabled;
            }
            set
            {
                // Going through SetProperty lets bindings such as a Next button's IsEnabled pick
                // up the change.
                SetProperty(ref this._isNextButtonEnabled, value);
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Loads the next enrollment step data.
        /// </summary>
        /// <param name="stepID">The step identifier.</param>
        private void LoadNextEnrollmentStepData(int stepID)
        {
            // Maps a step ID to the loader for that step. On success each loader rebuilds the step
            // panel and footer and swaps DetailContentView's content for the step's page. Step IDs
            // without a case, Dependents among them, reach the default branch and load nothing.
            switch (stepID)
            {
                case (int)TelnotraConstants.EnrollmentSteps.Welcome:

                    // Welcome reuses the constructor's loader, which skips the request while
                    // IsBusy is set.
                    GetEnrollmentWizardData();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Contact:
                    GetContactInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Personal:
                    GetPersonalInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.EmploymentVerficationSelection:
                    GetEmployeVerificationInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Emergency:
                    GetEmergencyInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Tax:
                    GetTaxInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Payment:
                    GetPaymentInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Background:
                    // The background loader picks one of two page view models, depending on this
                    // instance's runtime type.
                    GetBackgrounfInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.DocuSign:
                    // DocuSign loads the resource document list. ProceedToCompleteEnrollment makes
                    // the same call after the enrollment is moved to pending review.
                    GetDocuSignDetail();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.BenefitsAcknowledge:
                    GetBenefitsAcknowledgementInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.PersonalDocument:
                    GetPersonalDocInfo();
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.OfferLetter:
                    GetOfferLetterInfo();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the enrollment wizard data.
        /// </summary>
        private void GetEnrollmentWizardData()
        {
            // Returns without doing anything while another request is running, so a repeated
            // Welcome load is dropped rather than queued.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The enrollment is identified by client ID, enrollment ID and logged-on user from
            // App.UserSession. Every step loader in this class sends these same three values, each
            // under its own service name.
            ServiceCaller.CallHostService<WelcomeRequest, WelcomeResponse>(
                       new WelcomeRequest
                       {
                           EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                           EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                           LoggedonUser = App.UserSession.LoggedonUser
                       },
                       "WelcomeRequest",
                       resposne =>
                       {
                           try
                           {
                               // On a failed response nothing is shown to the user here, and the
                               // current page, panel and footer stay as they were.
                               if (resposne.ResultSuccess)
                               {
                                   // The panel and footer are rebuilt before the content is
                                   // swapped. This call also stores the response's template in
                                   // enrollmentTemplateInfo, which later saves and footer checks
                                   // read.
                                   LoadEnrollmentStepsPanelAndFotterButtons(resposne.EnrollmentTemplateInfo, resposne.PreviousNextInfo, resposne.ProceedButtonInfo);
                                   // Welcome is given only the first panel entry of the template.
                                   // With an empty panel list, FirstOrDefault passes null to
                                   // WelcomePageViewModel.
                                   DetailContentView.Content = AppNavigationService.GetContentView(
                                                                              new WelcomePageViewModel(resposne.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault()));
                               }
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                           finally
                           {
                               // finally clears IsBusy whether the response succeeded, failed or
                               // threw, so the next step request is not blocked.
                               IsBusy = false;
                           }
                       });
        }

        /// <summary>
        /// Gets the contact information.
        /// </summary>
        private void GetContactInfo()
        {
            // The outer try covers building the request from App.UserSession. The inner try covers
            // the callback, which runs later and outside this method's frame.
            try
            {
                // Like the Welcome loader, this returns early while busy. Most of the other
                // loaders set IsBusy without checking it first.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                ServiceCaller.CallHostService<ContactInfoRequest, ContactInfoResponse>(
                      new ContactInfoRequest
                      {
                          EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                          EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                          LoggedonUser = App.UserSession.LoggedonUser
                      },
                      "ContactInfoRequest",
                      response =>
                      {
                          try
                          {
                              if (response.ResultSuccess)
                              {
                                  // A successful response replaces enrollmentTemplateInfo, the
                                  // step panel and the footer before the Contact page is shown.
                                  LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                                  // SaveEnrollmentStepData later looks for a
                                  // ContactInfoPageViewModel as the binding context of this
                                  // content, so saving the Contact step depends on this page being
                                  // the one on screen.
                                  DetailContentView.Content = AppNavigationService.GetContentView(
                                                                             new CalbeNex.ViewModels.ContactInfoPageViewModel(response, this));
                              }
                              else
                              {
                                  // A failure is reported with the response's own message, and the
                                  // previous page, panel and footer stay in place.
                                  DialogService.ShowMessage(response);
                              }
                          }
                          catch (Exception ex)
                          {
                              LoggerService.LogException(ex);
                          }
                          finally
                          {
                              IsBusy = false;
                          }
                      });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the offer letter information.
        /// </summary>
        private void GetOfferLetterInfo()
        {
            try
            {
                // No busy check comes first here, so the request is sent even while another one is
                // in progress.
                IsBusy = true;
                OfferLetterInfoRequest request = new OfferLetterInfoRequest
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<OfferLetterInfoRequest, OfferLetterInfoResponse>(
                    request,
                    "OfferLetterInfoRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                                // The OfferLetter case of SaveEnrollmentStepData reads this page
                                // view model's IsVisibaleOfferLetter and signed state from the
                                // binding context to decide whether Next may proceed.
                                DetailContentView.Content = AppNavigationService.GetContentView(
                                                            new OfferLetterPageViewModel(response, this));
                            }
                            else
                            {
                                // The service's failure message is shown, and the wizard keeps
                                // showing the previous step.
                                DialogService.ShowMessage(response);
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the personal information.
        /// </summary>
        private void GetPersonalInfo()
        {
            // This sends a plain EnrollmentBase rather than a step-specific request type, as the
            // Background, DocuSign and employment verification loaders do.
            IsBusy = true;
            ServiceCaller.CallHostService<EnrollmentBase, PersonalInfoResponse>(
               new EnrollmentBase
               {
                   EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                   EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                   LoggedonUser = App.UserSession.LoggedonUser
               },
               "PersonalInfoRequest",
               response =>
               {
                   try
                   {
                       if (response.ResultSuccess)
                       {
                           LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                           // The Personal case of SaveEnrollmentStepData later finds this
                           // PersonalInfoContentPageViewModel through the content's binding
                           // context.
                           DetailContentView.Content = AppNavigationService.GetContentView(
                                                                      new CalbeNex.ViewModels.PersonalInfoContentPageViewModel(response, this));
                       }
                       else
                       {
                           // On failure the confirm popup is hidden with empty content before the
                           // service message appears.
                           IsConfirmPopupVisible = false;
                           ConfirmPopUpContentView = new ContentView();
                           DialogService.ShowMessage(response);
                       }
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
                   finally
                   {
                       IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Gets the backgrounf information.
        /// </summary>
        private void GetBackgrounfInfo()
        {
            try
            {
                IsBusy = true;
                EnrollmentBase request = new EnrollmentBase
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // The request is a plain EnrollmentBase sent under the service name
                // BackgroundInfoRequest. The typed BackgroundInfoResponse goes to whichever
                // background page view model suits this instance.
                ServiceCaller.CallHostService<EnrollmentBase, BackgroundInfoResponse>(
                    request,
                    "BackgroundInfoRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                                // My information (InformationPageViewModel) shows the background sections themselves:
                                // education, employment, references, licences and motor vehicle.
                                DetailContentView.Content = AppNavigationService.GetContentView(this is InformationPageViewModel
                                                            ? new CalbeNex.ViewModels.BackgroundInfoPageViewModel(response, this)
                                                            : (BaseViewModel)new CalbeNex.ViewModels.BackgroundInfoScoutLogicPageViewModel(response, this));
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the personal document information.
        /// </summary>
        private void GetPersonalDocInfo()
        {
            IsBusy = true;
            ServiceCaller.CallHostService<PersonalDocsInfoRequest, PersonalDocsInfoResponse>(
               new PersonalDocsInfoRequest
               {
                   EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                   EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                   LoggedonUser = App.UserSession.LoggedonUser
               },
               "PersonalDocsInfoRequest",
               response =>
               {
                   try
                   {
                       if (response.ResultSuccess)
                       {
                           LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                           // SaveEnrollmentStepData reports success for this step without
                           // consulting the page, so this page view model is never asked to save
                           // when Next is pressed.
                           DetailContentView.Content = AppNavigationService.GetContentView(new CalbeNex.ViewModels.PersonalDocumentPageViewModel(response, this));
                       }
                       else
                       {
                           DialogService.ShowMessage(response);
                       }
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
                   finally
                   {
                       IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Gets the document signature detail.
        /// </summary>
        private void GetDocuSignDetail()
        {
            try
            {
                // Besides the DocuSign case of LoadNextEnrollmentStepData, this loader is the
                // continuation of ProceedToCompleteEnrollment. It does not check IsBusy, so it
                // runs even though that caller's flag is still set when it is invoked.
                IsBusy = true;

                EnrollmentBase request = new EnrollmentBase
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<EnrollmentBase, ResourceDocumentListInfoResponse>(
                    request,
                    "ResourceDocumentListInfoRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                                // The DocuSign case of SaveEnrollmentStepData reads
                                // NextButtonVisible from the response held by this page view model
                                // to decide whether Next may advance.
                                DetailContentView.Content = AppNavigationService.GetContentView(
                                                            new CalbeNex.ViewModels.ResourceDocumentInfoPageViewModel(response, this));
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the employe verification information.
        /// </summary>
        private void GetEmployeVerificationInfo()
        {
            IsBusy = true;
            ServiceCaller.CallHostService<EnrollmentBase, EmployeeVerificationInfoResponse>(
               new EnrollmentBase
               {
                   EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                   EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                   LoggedonUser = App.UserSession.LoggedonUser
               },
               "EmployeeVerificationInfoRequest",
               response =>
               {
                   try
                   {
                       if (response.ResultSuccess)
                       {
                           // Rebuilding the footer here runs
                           // CheckNextProceedButtonVisibilityForEmpVerificationStep against the
                           // new template. That check can force Next to be visible when Dependents
                           // is ordered directly after this step.
                           LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                           // The EmploymentVerficationSelection case of SaveEnrollmentStepData
                           // calls SaveMethod on this page view model when Next is pressed.
                           DetailContentView.Content = AppNavigationService.GetContentView(
                                                                       new CalbeNex.ViewModels.EmployeeVerificationPageViewModel(response, this));
                       }
                       else
                       {
                           DialogService.ShowMessage(response);
                       }
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
                   finally
                   {
                       IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Gets the emergency information.
        /// </summary>
        private void GetEmergencyInfo()
        {
            IsBusy = true;

            EmergencyInfoRequest request = new EmergencyInfoRequest
            {
                EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<EmergencyInfoRequest, EmergencyInfoResponse>(
                request,
                "EmergencyInfoRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                            // When Next is pressed on this page, the Emergency case of
                            // SaveEnrollmentStepData calls SaveEmergencyInfo on the page view
                            // model created here.
                            DetailContentView.Content = AppNavigationService.GetContentView(
                                                        new CalbeNex.ViewModels.EmergencyInfoPageViewModel(response, this));
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Gets the tax information.
        /// </summary>
        private void GetTaxInfo()
        {
            IsBusy = true;
            TaxInfoRequest request = new TaxInfoRequest
            {
                EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<TaxInfoRequest, TaxInfoResponse>(
                request,
                "TaxInfoRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                            // When Next is pressed on this page, the Tax case of
                            // SaveEnrollmentStepData calls SaveTaxInfo on the page view model
                            // created here.
                            DetailContentView.Content = AppNavigationService.GetContentView(
                                                                 new CalbeNex.ViewModels.TaxInfoPageViewModel(response, this));
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Gets the benefits acknowledgment information.
        /// </summary>
        private void GetBenefitsAcknowledgementInfo()
        {
            try
            {
                IsBusy = true;

                BenefitsAcknowledgementInfoRequest request = new BenefitsAcknowledgementInfoRequest
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<BenefitsAcknowledgementInfoRequest, BenefitsAcknowledgementInfoResponse>(
                    request,
                    "BenefitsAcknowledgementInfoRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                                // When Next is pressed on this page, the BenefitsAcknowledge case
                                // of SaveEnrollmentStepData calls SaveBenefitsAcknowledgementInfo
                                // on this page view model.
                                DetailContentView.Content = AppNavigationService.GetContentView(
                                                            new CalbeNex.ViewModels.BenefitsAcknowledgdInfoPageViewModel(response, this));
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Gets the payment information.
        /// </summary>
        private void GetPaymentInfo()
        {
            IsBusy = true;
            ServiceCaller.CallHostService<PaymentInfoRequest, PaymentInfoResponse>(
               new PaymentInfoRequest
               {
                   EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                   EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                   LoggedonUser = App.UserSession.LoggedonUser
               },
               "PaymentInfoRequest",
               response =>
               {
                   try
                   {
                       if (response.ResultSuccess)
                       {
                           LoadEnrollmentStepsPanelAndFotterButtons(response.EnrollmentTemplateInfo, response.PreviousNextInfo, response.ProceedButtonInfo);
                           // When Next is pressed on this page, the Payment case of
                           // SaveEnrollmentStepData calls SavePaymentInfo on the page view model
                           // created here.
                           DetailContentView.Content = AppNavigationService.GetContentView(
                                                                       new CalbeNex.ViewModels.PaymentInformationPageViewModel(response, this));
                       }
                       else
                       {
                           DialogService.ShowMessage(response);
                       }

                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex);
                   }
                   finally
                   {
                       IsBusy = false;
                   }
               });
        }

        /// <summary>
        /// Checks the next proceed button visibility for emp verification step.
        /// </summary>
        /// <returns>Bool flag.</returns>
        private bool CheckNextProceedButtonVisibilityForEmpVerificationStep()
        {
            // Returns true only when all four conditions hold: the current step is employment
            // verification, the enrollment status is STARTED, the template lists a Dependents
            // step, and Dependents comes directly after the current step by Order. Every other
            // combination returns false. It reads enrollmentTemplateInfo, so that field has to be
            // set before this runs.
            if(this.enrollmentTemplateInfo.CurrentEnrollmentStepID == (int)TelnotraConstants.EnrollmentSteps.EmploymentVerficationSelection
                && this.enrollmentTemplateInfo.EnrollmentStatusID == (int)TelnotraConstants.EnrollmentStatusEnum.STARTED)
            {
                // Any is checked first so the FirstOrDefault lookups below find a Dependents entry
                // rather than null.
                if(this.enrollmentTemplateInfo.EnrollmentStepInfoList.Any(step => step.EnrollmentStepID == (int)TelnotraConstants.EnrollmentSteps.Dependents))
                {
                    // Order is a short here. The subtraction below promotes it to int before
                    // comparing.
                    short dependentsStepOrder = this.enrollmentTemplateInfo.EnrollmentStepInfoList.FirstOrDefault(step =>
                                                            step.EnrollmentStepID == (int)TelnotraConstants.EnrollmentSteps.Dependents).Order;

                    // Looks up the current step's entry by its ID, which requires that step to
                    // appear in the template's list. Example: Dependents Order 6 and current Order
                    // 5 give 6 - 1 == 5, so true. With current Order 4 the steps are not adjacent
                    // and the method returns false.
                    int employementVerificationStepOrder = this.enrollmentTemplateInfo.EnrollmentStepInfoList.FirstOrDefault(step =>
                                                            step.EnrollmentStepID == this.enrollmentTemplateInfo.CurrentEnrollmentStepID).Order;
                    //Note:- Here we have to show the Next button of Employement verification step if the NextStepId is 'Dependents'
                    if(dependentsStepOrder - 1 == employementVerificationStepOrder)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the enrollment step data.
        /// </summary>
        /// <param name="stepID">The step identifier.</param>
        /// <param name="callBack">The call back.</param>
        private void SaveEnrollmentStepData(int stepID, Action<bool> callBack)
        {
            // Asks the page view model now bound to DetailContentView to save or validate the step
            // named by stepID, and reports the outcome through callBack. Each case finds its page
            // by casting the content's BindingContext; if the cast gives null, nothing happens and
            // callBack is never called. Several cases call back only on success, so a caller
            // cannot rely on ever getting a false answer.
            switch (stepID)
            {
                case (int)TelnotraConstants.EnrollmentSteps.Welcome:
                    // Benefit class 26 is refused on this step: a localized alert appears and
                    // false is reported. Any other class passes.
                    if (enrollmentTemplateInfo.BenefitClassID != 26)
                    {
                        // The detail content is cleared before true is reported, so the Welcome
                        // page disappears before the next step's response arrives.
                        this.DetailContentView = new ContentView();
                        callBack(true);
                    }
                    else
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("T4_CANDIDATES_NOT_SUPPORT_IN_MOBILE_ENROLLMENTS"), "Alert");
                        callBack(false);
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Contact:

                    if (this.DetailContentView != null)
                    {
                        // The view model is not disposed here, because the page and the
                        // asynchronous save callback still use it.
                        var vm = this.DetailContentView.Content.BindingContext as ContactInfoPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // SaveContactInfo reports asynchronously. A false result is
                                    // dropped here, so NextStepCommand stays on the Contact page
                                    // and leaves any feedback to the page itself.
                                    vm.SaveContactInfo(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Personal:
                    if (this.DetailContentView != null)
                    {
                        var personalInfoVM = this.DetailContentView.Content.BindingContext as PersonalInfoContentPageViewModel;
                        {
                            try
                            {
                                if (personalInfoVM != null)
                                {
                                    // With the diversity frame shown, the candidate status has to
                                    // validate before the personal info is saved. Without the
                                    // frame the save runs straight away.
                                    if (personalInfoVM.IsDiversityIframeVisible)
                                    {
                                        // Two callbacks deep: validation runs first, then
                                        // SavePersonalInfo, and callBack(true) comes only after
                                        // both succeed.
                                        personalInfoVM.ValidateCanididateStatus(canidateStatus =>
                                        {
                                            if (canidateStatus)
                                            {
                                                personalInfoVM.SavePersonalInfo(r =>
                                                {
                                                    if (r)
                                                    {
                                                        callBack(true);
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // A failed validation shows an alert with only an OK
                                                // button, because the cancel caption is empty and
                                                // cancel visibility is passed as false. OK only
                                                // hides the popup.
                                                this.IsConfirmPopupVisible = true;
                                                this.ConfirmPopUpContentView = new ContentView();
                                                this.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Alert"),
                                                     CultureUtility.GetResxNameByValue("VAL_CANDIDATE_DIVERSITY_MSG"),
                                                     CultureUtility.GetResxNameByValue("Btn_OK"), string.Empty, false, App.IsUSerLoggedIn)
                                                {
                                                    OkButtonCommand = new Command(() =>
                                                                        {
                                                                            this.IsConfirmPopupVisible = false;
                                                                        }),
                                                    CloseButtonCommand = CloseConfirmPopupCommand,
                                                    CancelButtonCommand = CloseConfirmPopupCommand
                                                };
                                                // Reporting false lets NextStepCommand stop without
                                                // loading another step while the alert is shown.
                                                callBack(false);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // No diversity frame: the save runs directly, again
                                        // calling back only on success.
                                        personalInfoVM.SavePersonalInfo(r =>
                                        {
                                            if (r)
                                            {
                                                callBack(true);
                                            }
                                        });
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.EmploymentVerficationSelection:
                    if (this.DetailContentView != null)
                    {
                        var vm = this.DetailContentView.Content.BindingContext as EmployeeVerificationPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // After a true result, NextStepCommand applies the Dependents
                                    // check, which may reload this same step instead of moving on
                                    // to NextStepID.
                                    vm.SaveMethod(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Emergency:

                    if (this.DetailContentView != null)
                    {
                        var vm = this.DetailContentView.Content.BindingContext as EmergencyInfoPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // As with the other saves, only a true result is passed on; a
                                    // false one leaves the Emergency page showing.
                                    vm.SaveEmergencyInfo(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Tax:
                    if (this.DetailContentView != null)
                    {
                        var vm = this.DetailContentView.Content.BindingContext as TaxInfoPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // Only a successful tax save reaches callBack. A false result
                                    // produces no answer to NextStepCommand.
                                    vm.SaveTaxInfo(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Payment:
                    if (this.DetailContentView != null)
                    {
                        var vm = this.DetailContentView.Content.BindingContext as PaymentInformationPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // Only a successful payment save reaches callBack. A false
                                    // result produces no answer to NextStepCommand.
                                    vm.SavePaymentInfo(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.Background:
                    if (this.DetailContentView != null)
                    {
                        // Background may be shown by either of two page view models. Both casts
                        // are tried, and only the one matching the binding context runs, so
                        // callBack is reached at most once.
                        var vm = this.DetailContentView.Content.BindingContext as BackgroundInfoScoutLogicPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    // Unlike the save-based steps, both results are forwarded, so
                                    // a failed background check reports false.
                                    vm.ValidateBackgroundInfoSection(r =>
                                    {
                                        if (r)
                                        {
                                            callBack(true);
                                        }
                                        else
                                        {
                                            callBack(false);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                        // My information shows BackgroundInfoPageViewModel here, which validates the same way.
                        var backgroundInfoVM = this.DetailContentView.Content.BindingContext as BackgroundInfoPageViewModel;
                        {
                            if (backgroundInfoVM != null)
                            {
                                try
                                {
                                    // callBack is passed straight through, so this page view model
                                    // decides both the true and the false answer.
                                    backgroundInfoVM.ValidateBackgroundInfoSection(callBack);
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.DocuSign:
                    if (this.DetailContentView != null)
                    {
                        using (var vm = this.DetailContentView.Content.BindingContext as ResourceDocumentInfoPageViewModel)
                        {
                            if (vm != null)
                            {
                                // DocuSign has nothing to save. Next may advance only when the
                                // server's response for this page marked the Next button visible.
                                if (vm.ResourceDocumentInfoResponse.PreviousNextInfo.NextButtonVisible)
                                {
                                    callBack(true);
                                }
                                else
                                {
                                    callBack(false);
                                }
                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.BenefitsAcknowledge:
                    if (this.DetailContentView != null)
                    {
                        var vm = this.DetailContentView.Content.BindingContext as BenefitsAcknowledgdInfoPageViewModel;
                        {
                            if (vm != null)
                            {
                                try
                                {
                                    vm.SaveBenefitsAcknowledgementInfo(result =>
                                    {
                                        if (result)
                                        {
                                            callBack(true);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }

                            }
                        }
                    }
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.PersonalDocument:
                    // Personal documents always report success, with no save and no validation.
                    callBack(true);
                    break;
                case (int)TelnotraConstants.EnrollmentSteps.OfferLetter:
                    if (this.DetailContentView != null)
                    {
                        using (var vm = this.DetailContentView.Content.BindingContext as OfferLetterPageViewModel)
                        {
                            if (vm != null)
                            {
                                // When an offer letter is shown, it must be signed (IsSigned equal
                                // to 1) before Next proceeds. With no letter shown the step
                                // passes. An unsigned, visible letter gets no callback at all.
                                if (vm.IsVisibaleOfferLetter)
                                {
                                    if (vm.DocumentInfoOfferLetter.IsSigned.Equals(1))
                                    {
                                        callBack(true);
                                    }
                                }
                                else
                                {
                                    callBack(true);
                                }
                            }
                        }
                    }
                    break;
                // Steps without a case get no callback, so NextStepCommand does nothing for them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the complete button click.
        /// </summary>
        /// <param name="btnInfo">The button information.</param>
        private void HandleCompleteButtonClick(ProceedButtonInfo btnInfo)
        {
            
        }

        /// <summary>
        /// Proceeds to complete enrollment.
        /// </summary>
        private void ProceedToCompleteEnrollment()
        {
            // Ignores the OK tap while another request is running.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Moves the enrollment to pending review on the server through the
            // UpdateEnrollStatusToPendingReviewRequest service.
            ServiceCaller.CallHostService<PendingReviewRequest, PendingReviewResponse>(
                new PendingReviewRequest
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser
                },
                "UpdateEnrollStatusToPendingReviewRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // After success the DocuSign step is loaded, so the user sees the
                            // document list with a refreshed template and footer.
                            // GetDocuSignDetail does not check IsBusy, so the flag still set here
                            // does not block it; the finally below then clears the flag.
                            GetDocuSignDetail();
                        }
                        else
                        {
                            // A refused status change shows the service message and leaves the
                            // current step on screen.
                            DialogService.ShowMessage(response);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Loads the enrollment steps panel and fotter buttons.
        /// </summary>
        /// <param name="enrollmentTemplate">The enrollment template.</param>
        /// <param name="previousNextInfo">The previous next information.</param>
        /// <param name="proceedButtonInfo">The proceed button information.</param>
        private void LoadEnrollmentStepsPanelAndFotterButtons(EnrollmentTemplateInfo enrollmentTemplate, PreviousNextInfo previousNextInfo,
            ProceedButtonInfo proceedButtonInfo)
        {
            // The new template is stored first. LoadFooterButtons, the Dependents check and later
            // saves all read this field, so it has to be assigned before the footer is built.
            enrollmentTemplateInfo = enrollmentTemplate;

            // Reset to an empty collection before filling. With a null template the list property
            // ends up empty, while the bubble control keeps its previous steps and current step.
            EnrollmentStepInfoList = new ObservableCollection<EnrollmentStepInfo>();

            if (enrollmentTemplateInfo != null)
            {
                // Steps are sorted by Order in ascending order, whatever order the server sends
                // them in. Example: Orders 3, 1, 2 arrive and are shown as 1, 2, 3.
                EnrollmentStepInfoList = enrollmentTemplateInfo.EnrollmentStepInfoList.OrderBy(x => x.Order).ToObservableCollection();
                // The bubble control receives the current step's ID, not its position in the
                // sorted list.
                enrollemntLeftBubbleStep.CurrentStepNumber = enrollmentTemplateInfo.CurrentEnrollmentStepID;
                enrollemntLeftBubbleStep.StepsInfoList = EnrollmentStepInfoList;
            }

            // The footer is rebuilt on every successful load, after the template field is in
            // place.
            LoadFooterButtons(previousNextInfo, proceedButtonInfo);
        }

        /// <summary>
        /// Loads the footer buttons.
        /// </summary>
        /// <param name="previousNextInfo">The previous next information.</param>
        /// <param name="proceedButtonInfo">The proceed button information.</param>
        private void LoadFooterButtons(PreviousNextInfo previousNextInfo, ProceedButtonInfo proceedButtonInfo)
        {

            // The server's NextButtonVisible is overridden to true on the employment verification
            // step when Dependents follows it. The value is written into the PreviousNextInfo
            // object that was passed in.
            if(CheckNextProceedButtonVisibilityForEmpVerificationStep())
            {
                previousNextInfo.NextButtonVisible = true;
            }

            // A new grid replaces the old one each time, so buttons from the previous step never
            // remain. Assigning through the property lets bound views pick up the new grid.
            this.FooterButtonsContent = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // The layout depends on which of Back, Next and Proceed are shown. Example: Back and
            // Next with Proceed give three 0.33-star columns holding Back, Next and Proceed from
            // the left; without Proceed there are two 0.50-star columns. When neither Back nor
            // Next is visible no branch runs, and the grid stays empty, without a Proceed button.
            if (previousNextInfo != null && previousNextInfo.NextButtonVisible && previousNextInfo.PreviousButtonVisible)
            {
                if (proceedButtonInfo != null && proceedButtonInfo.DisplayProceedToOrCompleteButton)
                {
                    // Equal star weights divide the width evenly, so three 0.33 columns are three
                    // equal thirds.
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                    SetPreviousButton(0, previousNextInfo);
                    SetNextButton(1, previousNextInfo);
                    SetCompleteButton(2, proceedButtonInfo);
                }
                else
                {
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    SetPreviousButton(0, previousNextInfo);
                    SetNextButton(1, previousNextInfo);
                }
            }
            else if (previousNextInfo != null && previousNextInfo.NextButtonVisible && !previousNextInfo.PreviousButtonVisible)
            {
                // With Next only, plus Proceed, Next takes the left half and Proceed the right
                // half.
                if (proceedButtonInfo != null && proceedButtonInfo.DisplayProceedToOrCompleteButton)
                {
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    SetNextButton(0, previousNextInfo);
                    SetCompleteButton(1, proceedButtonInfo);
                }
                else
                {
                    // A single full-width star column. Padding is cleared only in the one-button
                    // layouts.
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    this.FooterButtonsContent.Padding = new Thickness(0);
                    SetNextButton(0, previousNextInfo);
                }
            }
            else if (previousNextInfo != null && !previousNextInfo.NextButtonVisible && previousNextInfo.PreviousButtonVisible)
            {
                // With Back only, plus Proceed, Back takes the left half and Proceed the right
                // half.
                if (proceedButtonInfo != null && proceedButtonInfo.DisplayProceedToOrCompleteButton)
                {
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    SetPreviousButton(0, previousNextInfo);
                    SetCompleteButton(1, proceedButtonInfo);
                }
                else
                {
                    // Back alone fills one full-width column with the padding cleared, matching
                    // the Next-only layout.
                    this.FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    this.FooterButtonsContent.Padding = new Thickness(0);
                    SetPreviousButton(0, previousNextInfo);
                }
            }
        }

        /// <summary>
        /// Sets the previous button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="previousNextInfo">The previous next information.</param>
        private void SetPreviousButton(int col, PreviousNextInfo previousNextInfo)
        {
            // The Back button carries PreviousStepID as its command parameter, which CancelCommand
            // loads without saving. Its style is taken from the application resources under the
            // formPage_button key.
            var previousButton = new Button
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_button"],
                Command = this.CancelCommand,
                CommandParameter = previousNextInfo.PreviousStepID,
                Text = CultureUtility.GetResxNameByValue("Back"),
                AutomationId = "BaseEnrollmentBackButton"
            };
            // The column index comes from LoadFooterButtons, which always puts Back in column 0
            // whenever it is shown.
            Grid.SetColumn(previousButton, col);
            this.FooterButtonsContent.Children.Add(previousButton);
        }

        /// <summary>
        /// Sets the next button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="previousNextInfo">The previous next information.</param>
        private void SetNextButton(int col, PreviousNextInfo previousNextInfo)
        {
            // Next carries NextStepID, which NextStepCommand loads after a successful save unless
            // the Dependents check applies.
            var nextButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Next_Step"),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_buttonPrimary"],
                Command = this.NextStepCommand,
                CommandParameter = previousNextInfo.NextStepID,
                AutomationId = "BaseEnrollmentNextButton"
            };
            
            // IsEnabled is bound by property name in two-way mode with no explicit source, so the
            // value comes from the button's binding context.
            nextButton.SetBinding(Button.IsEnabledProperty, "IsNextButtonEnabled", BindingMode.TwoWay);
            Grid.SetColumn(nextButton, col);
            this.FooterButtonsContent.Children.Add(nextButton);
        }

        /// <summary>
        /// Sets the complete button.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="proceedButtonInfo">The proceed button information.</param>
        private void SetCompleteButton(int col, ProceedButtonInfo proceedButtonInfo)
        {
            // Proceed passes the whole ProceedButtonInfo, whose caption and message fill the
            // confirmation popup that CompleteCommand builds.
            var completeButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Proceed"),
                Style = (Style)Xamarin.Forms.Application.Current.Resources["formPage_buttonGreen"],
                Command = this.CompleteCommand,
                CommandParameter = proceedButtonInfo,
                AutomationId = "BaseEnrollmentProceedButton"
            };

            // Proceed always takes the last column in the layouts that include it: column 2 with
            // three columns, column 1 with two.
            Grid.SetColumn(completeButton, col);
            this.FooterButtonsContent.Children.Add(completeButton);
        }

        #endregion
    }
}
