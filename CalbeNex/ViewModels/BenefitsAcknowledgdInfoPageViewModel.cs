/*
 * Backs one enrollment step in which the user acknowledges benefits, and builds that step's whole
 * layout in code as a single Grid. The constructor first decides whether the step is editable from
 * the enrollment status, then builds the rows: a header, either an interest/waive pair or a static
 * notice, a divider, and a list of health-insurance sources. Bindings and tap commands write the
 * user's choices into InterestHealthInsurance, WaiveHealthInsurance and
 * SelectedHelthInsuranceSourceOption. SaveBenefitsAcknowledgementInfo sends those choices to the
 * host service, together with IDs copied from the loaded response. It reports the outcome through
 * a callback while the parent enrollment view model's IsBusy flag is raised.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;

using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// The interest and waive circles bind to this class by property name, so they show state only
    /// where the grid inherits this instance as its BindingContext.
    /// </summary>
    internal class BenefitsAcknowledgdInfoPageViewModel : BaseDetailViewModel
    {
        private ObservableCollection<HealthInsuranceSourceTypeInfo> _healthInsuranceSourcesList;
        /// <summary>
        /// Source type ID sent on save. It is seeded from the stored value while the grid is built,
        /// then overwritten by each tap in the source list. Its setter raises no change
        /// notification, so a binding to it would not refresh.
        /// </summary>
        private int _selectedHelthInsuranceSourceOption;
        private string _titlePage;
        private Grid _benefitsAcknowledgdInfoGrid;
        private bool _interestHealthInsurance;
        private bool _waiveHealthInsurance;

        private BenefitsAcknowledgementInfoResponse _benefitsAcknowledgementInfoDetails;
        private ICommand _selectedHealthInsuranceCommand;
        private ICommand _checkUncheckCommand;
        /// <summary>
        /// Starts true, so editing is allowed unless the constructor finds a status other than
        /// NotStarted or InProgress.
        /// </summary>
        private bool _enableEditMode = true;
        public BenefitsAcknowledgdInfoPageViewModel(BenefitsAcknowledgementInfoResponse benefitsAcknowledgement, BaseEnrollmentPageViewModel baseEnrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageViewModel = baseEnrollmentPageViewModel;
                BenefitsAcknowledgementInfoDetails = benefitsAcknowledgement;
                // Example: a NotStarted or InProgress status keeps editing on. Any other status ID
                // turns it off, which disables the source list and makes save skip the service
                // call.
                if (BenefitsAcknowledgementInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != (int)Common.Enums.EnrollmentStatusName.NotStarted
                    && BenefitsAcknowledgementInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != (int)Common.Enums.EnrollmentStatusName.InProgress)
                {
                    EnableEditMode = false;
                }
                // Must run after EnableEditMode is decided, because the grid copies EnableEditMode
                // into the source list's IsEnabled once, at build time.
                LoadBenefitsAcknowledgementInfoGrid();
                // Uses the same panel caption as the header label, panel 0. An exception in any
                // step above is logged, and the view model is left partly set up, for example
                // without a title.
                TitlePage = BenefitsAcknowledgementInfoDetails.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault().Caption;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Parent view model whose IsBusy flag the save raises and clears.
        /// </summary>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }
        public ObservableCollection<HealthInsuranceSourceTypeInfo> HealthInsuranceSourcesList
        {
            // Created lazily, so reads never return null.
            get { return _healthInsuranceSourcesList ?? (_healthInsuranceSourcesList = new ObservableCollection<HealthInsuranceSourceTypeInfo>()); }
            set { SetProperty(ref _healthInsuranceSourcesList, value); }
        }
        /// <summary>
        /// The getter is read when the request is built and by the filter that marks the stored
        /// source as selected.
        /// </summary>
        public int SelectedHelthInsuranceSourceOption
        {
            get { return _selectedHelthInsuranceSourceOption; }
            set { _selectedHelthInsuranceSourceOption = value; }
        }
        public string TitlePage
        {
            get { return _titlePage; }
            set { SetProperty(ref _titlePage, value); }
        }
        public Grid BenefitsAcknowledgdInfoGrid
        {
            get { return _benefitsAcknowledgdInfoGrid; }
            set { SetProperty(ref _benefitsAcknowledgdInfoGrid, value); }
        }
        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }
        public bool InterestHealthInsurance
        {
            get { return _interestHealthInsurance; }
            set
            {
                // Interest and Waive act as exclusive choices: setting one true sets the other
                // false, but setting one false leaves the other as is, so both can be false. The
                // mutual calls stop after one hop because the second setter receives false.
                SetProperty(ref _interestHealthInsurance, value);
                if (value)
                {
                    WaiveHealthInsurance = false;
                }
            }
        }
        public bool WaiveHealthInsurance
        {
            get { return _waiveHealthInsurance; }
            set
            {
                // Example: with Interest true, setting Waive true runs this setter, which sets
                // Interest false. Interest's setter then sees false and does not touch Waive.
                SetProperty(ref _waiveHealthInsurance, value);
                if (value)
                {
                    InterestHealthInsurance = false;
                }
            }
        }
        public BenefitsAcknowledgementInfoResponse BenefitsAcknowledgementInfoDetails
        {
            // A null value is replaced by an empty response on the next read, so this getter never
            // returns null.
            get { return _benefitsAcknowledgementInfoDetails ?? (_benefitsAcknowledgementInfoDetails = new BenefitsAcknowledgementInfoResponse()); }
            set { SetProperty(ref _benefitsAcknowledgementInfoDetails, value); }
        }
        public ICommand SelectedHealthInsuranceCommand
        {
            get
            {
                // Runs on a tap in the source list and receives the tapped item's ID. It clears
                // the item currently selected, then marks the tapped one, so at most one item
                // stays selected. Tapping the selected item clears and reselects it, so the list
                // itself offers no way to deselect.
                return _selectedHealthInsuranceCommand ?? (_selectedHealthInsuranceCommand = new Command<int>((obj) =>
                {
                    if (HealthInsuranceSourcesList.Any(x => x.IsSelected))
                    {
                        HealthInsuranceSourcesList.FirstOrDefault(x => x.IsSelected).IsSelected = false;
                    }
                    // Items are matched by HealthInsuranceSourceTypeID, the same value the
                    // template binds as the tap's CommandParameter.
                    HealthInsuranceSourcesList.FirstOrDefault(x => x.HealthInsuranceSourceTypeID == obj).IsSelected = true;
                    // Records the ID that the save request will send.
                    SelectedHelthInsuranceSourceOption = obj;
                }));
            }
            set
            {
                _selectedHealthInsuranceCommand = value;
            }
        }
        public ICommand CheckUncheckCommand
        {
            get
            {
                return _checkUncheckCommand ?? (_checkUncheckCommand = new Command<int>((obj) =>
                {
                    // Parameter 1 toggles interest. Any other value, which is 2 from the grid,
                    // toggles waive. Because the setters clear the partner only when set true,
                    // tapping the checked option unchecks it and leaves neither option chosen.
                    if (obj == 1) //interest
                    {
                        InterestHealthInsurance = !InterestHealthInsurance;
                    }
                    else //waive
                    {
                        WaiveHealthInsurance = !WaiveHealthInsurance;
                    }
                }));
            }
            set
            {
                _checkUncheckCommand = value;
            }
        }

        /// <summary>
        /// Builds the rows top to bottom. For each block, `row` is the next free index: the block
        /// adds one Auto row definition, places its child at `row`, then increments. With resource
        /// info and the option pair, the rows are header 0, select label 1, pair 2, divider 3,
        /// prompt 4, caption 5, source list 6. Without resource info, they are header 0, divider 1,
        /// prompt 2, caption 3, and an empty row 4.
        /// </summary>
        void LoadBenefitsAcknowledgementInfoGrid()
        {
            try
            {
                BenefitsAcknowledgdInfoGrid = new Grid();
                // With no row spacing, the empty Auto row left at the end when no source list is
                // added takes no space. Gaps come from each element's style and margin instead.
                BenefitsAcknowledgdInfoGrid.RowSpacing = 0;
                BenefitsAcknowledgdInfoGrid.Margin = new Thickness(0);
                int row = 0;

                BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });

                Label HeaderLabel = new Label()
                {
                    Style = (Style)Application.Current.Resources["formPage_headerTitle"],
                    Text = BenefitsAcknowledgementInfoDetails.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption,
                    AutomationId = "BenefitsAcknowledgementInfoCaptionLabel"
                };
                Grid.SetRow(HeaderLabel, row);
                BenefitsAcknowledgdInfoGrid.Children.Add(HeaderLabel);
                row++;

                // When this is null, the option pair, the static notice and the source list are
                // all left out.
                var resourceBenefitsInfo = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.ResourceBenefitsInfo;
                if (resourceBenefitsInfo != null)
                {
                    // The stored flags go through the setters, so exclusivity applies: if both are
                    // stored true, setting Waive second clears Interest, and Waive wins.
                    InterestHealthInsurance = resourceBenefitsInfo.InterestHealthInsurance;
                    WaiveHealthInsurance = resourceBenefitsInfo.WaiveHealthInsurance;
                    // The static notice replaces the option pair when the upper section is
                    // disabled and neither flag is stored. If the section is disabled but a flag
                    // is set, the pair is still shown, but without tap gestures, so it only
                    // displays the stored choice.
                    if (resourceBenefitsInfo.IsBAUpperSectionDisable && !resourceBenefitsInfo.WaiveHealthInsurance && !resourceBenefitsInfo.InterestHealthInsurance)
                    {
                        BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        Label StaticInfoLabel = new Label()
                        {
                            AutomationId = "BenefitsAcknowledgementInfoStaticInfoCaptionLabel",
                            Text = CultureUtility.GetResxNameByValue("BA_STEP_FOR_EXISTING_RESOURCES_STATIC_INFORMATION"),
                            Style = (Style)Application.Current.Resources["formPage_bodyText"]
                        };
                        Grid.SetRow(StaticInfoLabel, row);
                        BenefitsAcknowledgdInfoGrid.Children.Add(StaticInfoLabel);
                        row++;
                    }
                    else
                    {
                        BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        Label SelectLabel = new Label()
                        {
                            FormattedText = CultureUtility.GetResxNameByValue("LBL_SELECT_ONE_OF_THE_FOLLOWING"),
                            Style = (Style)Application.Current.Resources["formPage_bodyText"],
                            AutomationId = "BenefitsAcknowledgementInfoSelectfollowingCaptionLabel"
                        };
                        Grid.SetRow(SelectLabel, row);
                        BenefitsAcknowledgdInfoGrid.Children.Add(SelectLabel);

                        row++;

                        BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        // Inner two-row grid: each option puts its circle in column 0 and its text
                        // in column 1 of the same row.
                        Grid Radiogrid = new Grid()
                        {
                            Style = (Style)Application.Current.Resources["formPage_radioButtonStacked_gridWrapper"],
                            RowDefinitions = new RowDefinitionCollection()
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto }
                            },
                            ColumnSpacing = 8
                        };

                        var checkInterest = new CheckUncheckedCircle()
                        {
                            AutomationId = "BenefitAckInterestRadioButton",
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start
                        };
                        // The path is resolved against the inherited BindingContext. The circle
                        // follows InterestHealthInsurance because that setter raises change
                        // notification through SetProperty.
                        checkInterest.SetBinding(CheckUncheckedCircle.IsCheckedProperty, nameof(InterestHealthInsurance));
                        Grid.SetRow(checkInterest, 0);
                        Grid.SetColumn(checkInterest, 0);

                        Radiogrid.Children.Add(checkInterest);

                        var lblInterest = new Label()
                        {
                            Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                            AutomationId = "BenefitAckInterestLabel",
                            Text = CultureUtility.GetResxNameByValue(resourceBenefitsInfo.InterestHealthInsuranceText),
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start
                        };
                        // Tap handling is added only when the upper section is enabled, so in the
                        // disabled case the circles just mirror the flags.
                        if (!resourceBenefitsInfo.IsBAUpperSectionDisable)
                        {
                            // The gesture is attached to the circle rather than to the text label.
                            // Parameter 1 selects the interest branch of CheckUncheckCommand.
                            var lblInterestTapGesture = new TapGestureRecognizer { Command = CheckUncheckCommand, CommandParameter = 1 };
                            checkInterest.GestureRecognizers.Add(lblInterestTapGesture);
                        }

                        Grid.SetRow(lblInterest, 0);
                        Grid.SetColumn(lblInterest, 1);
                        Radiogrid.Children.Add(lblInterest);

                        var checkWaive = new CheckUncheckedCircle()
                        {
                            AutomationId = "BenefitsAckWaiveRadioButton",
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start
                        };
                        checkWaive.SetBinding(CheckUncheckedCircle.IsCheckedProperty, nameof(WaiveHealthInsurance));
                        Grid.SetRow(checkWaive, 1);
                        Grid.SetColumn(checkWaive, 0);

                        Radiogrid.Children.Add(checkWaive);

                        var lblWaive = new Label()
                        {
                            Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                            AutomationId = "BenefitsAckWaiveLabel",
                            Text = CultureUtility.GetResxNameByValue(resourceBenefitsInfo.WaiveHealthInsuranceText),
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start
                        };
                        if (!resourceBenefitsInfo.IsBAUpperSectionDisable)
                        {
                            // Parameter 2 falls to the waive branch of CheckUncheckCommand.
                            var lblWaiveTapGesture = new TapGestureRecognizer { Command = CheckUncheckCommand, CommandParameter = 2 };
                            checkWaive.GestureRecognizers.Add(lblWaiveTapGesture);
                        }

                        Grid.SetRow(lblWaive, 1);
                        Grid.SetColumn(lblWaive, 1);
                        Radiogrid.Children.Add(lblWaive);

                        Grid.SetRow(Radiogrid, row);
                        BenefitsAcknowledgdInfoGrid.Children.Add(Radiogrid);

                        row++;
                    }
                }

                // The divider and the two labels after it are added in every case, with or without
                // resource info.
                BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                var divider = new BoxView()
                {
                    Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"],
                    Margin = new Thickness(0, 10, 0, 25)
                };
                Grid.SetRow(divider, row);
                BenefitsAcknowledgdInfoGrid.Children.Add(divider);
                row++;

                BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                Label SelectOneLabel = new Label()
                {
                    Style = (Style)Application.Current.Resources["formPage_bodyText"],
                    Text = CultureUtility.GetResxNameByValue("LBL_SELECT_ONE_OF_THE_FOLLOWING_OPTIONS"),
                    AutomationId = "BenefitsAcknowledgementInfoSelectbottomLabel"
                };
                Grid.SetRow(SelectOneLabel, row);
                BenefitsAcknowledgdInfoGrid.Children.Add(SelectOneLabel);
                row++;

                BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                Label InsuranceCaptionLabel = new Label()
                {
                    AutomationId = "BenefitsAcknowledgementInfoInsuranceCaptionLabel",
                    Text = CultureUtility.GetResxNameByValue("LBL_I_CURRENTLY_HAVE_INSURANCE"),
                    Style = (Style)Application.Current.Resources["formPage_inputGroup_label"]
                };
                Grid.SetRow(InsuranceCaptionLabel, row);
                BenefitsAcknowledgdInfoGrid.Children.Add(InsuranceCaptionLabel);
                row++;

                // This row definition is added even when the source list below is not. See the
                // note on row spacing.
                BenefitsAcknowledgdInfoGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });

                // Without resource info the list stays empty, so the save sends whatever
                // SelectedHelthInsuranceSourceOption already holds.
                HealthInsuranceSourcesList = new ObservableCollection<HealthInsuranceSourceTypeInfo>();
                if (resourceBenefitsInfo != null)
                {
                    // Replaced by the response's own source list. The null check below guards that
                    // conversion's result.
                    HealthInsuranceSourcesList = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.HealthInsuranceSourceTypeInfo.ToObservableCollection();
                    if (HealthInsuranceSourcesList != null)
                    {
                        // The stored source is kept and shown selected, so a save without a tap
                        // does not send 0.
                        SelectedHelthInsuranceSourceOption = resourceBenefitsInfo.HealthInsuranceSourceTypeID;
                        // Marks every item whose ID equals the stored one. If the stored ID
                        // matches no item, nothing is shown selected, yet that ID is still what
                        // gets saved until the user taps a source.
                        foreach (var source in HealthInsuranceSourcesList.Where(x => x.HealthInsuranceSourceTypeID == SelectedHelthInsuranceSourceOption))
                            source.IsSelected = true;
                        // IsEnabled is a copy taken now, not a binding, so a later change to
                        // EnableEditMode does not reach this list.
                        var lstHealthInsuranceSourcesList = new StackLayout()
                        {
                            IsEnabled = EnableEditMode
                        };
                        RadioButtonGroup.SetGroupName(lstHealthInsuranceSourcesList, "insurance");
                        DataTemplate dataTemplate = new DataTemplate();
                        // The factory runs once per item. BindableLayout sets each created view's
                        // BindingContext to its item, so LoadRadioButton's bindings resolve
                        // against a HealthInsuranceSourceTypeInfo.
                        dataTemplate = new DataTemplate(() => LoadRadioButton());
                        BindableLayout.SetItemTemplate(lstHealthInsuranceSourcesList, dataTemplate);
                        // The layout keeps this collection instance: adding or removing items
                        // updates the rows, but assigning a new collection to
                        // HealthInsuranceSourcesList later does not rebind it.
                        BindableLayout.SetItemsSource(lstHealthInsuranceSourcesList, HealthInsuranceSourcesList);
                        Grid.SetRow(lstHealthInsuranceSourcesList, row);
                        BenefitsAcknowledgdInfoGrid.Children.Add(lstHealthInsuranceSourcesList);
                        row++;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds one source row, a circle and its text, with binding paths relative to the item,
        /// not to this view model.
        /// </summary>
        Grid LoadRadioButton()
        {
            Grid Radiogrid = new Grid()
            {
                Style = (Style)Application.Current.Resources["formPage_radioButtonStacked_gridWrapper"],
                ColumnSpacing = 8,
                RowSpacing = 0
            };


            CheckUncheckedCircle sourceRadioButton = new CheckUncheckedCircle()
            {
                AutomationId = "BenefitAckInterestRadioButton",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            // The circle tracks the item's IsSelected, which SelectedHealthInsuranceCommand sets
            // and clears.
            sourceRadioButton.SetBinding(CheckUncheckedCircle.IsCheckedProperty, nameof(HealthInsuranceSourceTypeInfo.IsSelected));
            TapGestureRecognizer sourceTapGesture = new TapGestureRecognizer();
            sourceTapGesture.Command = SelectedHealthInsuranceCommand;
            // Binding CommandParameter to the item's ID lets one shared command learn which source
            // was tapped. Command<int> needs this to be an int.
            sourceTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(HealthInsuranceSourceTypeInfo.HealthInsuranceSourceTypeID));

            sourceRadioButton.GestureRecognizers.Add(sourceTapGesture);

            Grid.SetRow(sourceRadioButton, 0);
            Grid.SetColumn(sourceRadioButton, 0);

            Radiogrid.Children.Add(sourceRadioButton);

            Label sourceLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                AutomationId = "BenefitAckInterestLabel",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            // The row text comes straight from the item's HealthInsuranceSourcetype, not from the
            // resource strings.
            sourceLabel.SetBinding(Label.TextProperty, nameof(HealthInsuranceSourceTypeInfo.HealthInsuranceSourcetype));
            Grid.SetRow(sourceLabel, 0);
            Grid.SetColumn(sourceLabel, 1);

            Radiogrid.Children.Add(sourceLabel);

            return Radiogrid;
        }

        /// <summary>
        /// Reports through callback whether the step may be treated as done. When editing is off,
        /// it reports true at once without calling the service. Otherwise it builds a request,
        /// calls the host service, and reports from the response handler: true on ResultSuccess, or
        /// false after showing the server's message.
        /// </summary>
        public void SaveBenefitsAcknowledgementInfo(Action<bool> callback)
        {
            try
            {
                if (EnableEditMode)
                {
                    // IsBusy is cleared in the response handler's finally, or in the outer catch
                    // if building the request throws.
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    // Resource IDs and the two section flags are copied unchanged from the loaded
                    // response. Only the interest, waive and source fields carry the user's
                    // current choices. User and enrollment IDs come from the app session.
                    SaveBenefitsAcknowledgementInfoRequest request = new SaveBenefitsAcknowledgementInfoRequest()
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        BenefitsAcknowledgementInfo = new BenefitsAcknowledgementInfo
                        {
                            ResourceBenefitsInfo = new ResourceBenefitsInfo
                            {
                                ResourceInsuranceID = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.ResourceBenefitsInfo.ResourceInsuranceID,
                                ResourceID = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.ResourceBenefitsInfo.ResourceID,
                                InterestHealthInsurance = InterestHealthInsurance,
                                WaiveHealthInsurance = WaiveHealthInsurance,
                                HealthInsuranceSourceTypeID = SelectedHelthInsuranceSourceOption,
                                IsBAUpperSectionDisable = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.ResourceBenefitsInfo.IsBAUpperSectionDisable,
                                IsBABottomSectionDisable = BenefitsAcknowledgementInfoDetails.BenefitsAcknowledgementInfo.ResourceBenefitsInfo.IsBABottomSectionDisable,
                            }
                        },
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    // The response handler runs when the call completes, so the callback fires
                    // then and not before this method returns.
                    ServiceCaller.CallHostService<SaveBenefitsAcknowledgementInfoRequest, SaveBenefitsAcknowledgementInfoResponse>(
                        request, "SaveBenefitsAcknowledgementInfoRequest", (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    callback.Invoke(true);
                                }
                                else
                                {
                                    // The server's message is shown before the callback reports
                                    // false.
                                    DialogService.ShowMessage(response);
                                    callback.Invoke(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception thrown in the handler is logged instead of reaching
                                // the caller, and the finally block still clears IsBusy.
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                }
                else
                {
                    // View-only mode: nothing is sent, and the step is reported as complete.
                    callback.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                // Reached when building or sending the request throws. The error is logged and
                // busy is cleared if a parent exists, but the callback is not invoked on this
                // path.
                LoggerService.LogException(ex);
                if (BaseEnrollmentPageViewModel != null)
                {
                    BaseEnrollmentPageViewModel.IsBusy = false;
                }
            }
        }
    }
}
