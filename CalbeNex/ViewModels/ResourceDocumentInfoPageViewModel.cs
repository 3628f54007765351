/*
 * Builds the document screen of an enrollment step as Xamarin.Forms grids created in code: a
 * pending section, a completed section and one grid per document section, all read from a
 * ResourceDocumentListInfoResponse. LoadData splits the response into lists, then the Load...UI
 * methods build new Grids and assign them to bindable properties, so each reload replaces the
 * views instead of patching them. Each document row wires a frame tap and, where present, an image
 * button to one of the select commands, which request signing details, open the signing page or
 * download the file into an attachment page. Host replies arrive through callbacks that clear busy
 * flags, and RefreshAfterDocusign re-fetches the list and runs LoadData again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <summary>
    /// Holds the document lists of one enrollment step and the grids built from them; the
    /// enrollment page view model passed in holds the confirm popup and the busy flag raised during
    /// downloads and detail requests.
    /// </summary>
    public class ResourceDocumentInfoPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// Taken by reference from the response in LoadData and read only by LoadPendingDocListUI;
        /// stays null while the response hides the pending section.
        /// </summary>
        private List<Models.DocumentInfo> PendingDocumentList;
        /// <summary>
        /// Completed documents from the response; a null or empty list makes the completed section
        /// show its no-data label.
        /// </summary>
        private List<Models.DocumentInfo> CompletedDocumentList;
        /// <summary>
        /// Documents awaiting a counter signature; listed inside the pending section after the
        /// ordinary pending items, each with an info icon row above it.
        /// </summary>
        private List<Models.DocumentInfo> CounterSignatureDocumentList;
        /// <summary>
        /// Created anew for each successful download, just before the file is written.
        /// </summary>
        private FileHelper _fileHelper;
        private ContentView _confirmPopUpContentView;
        private string _titlePage;
        /// <summary>
        /// Replaced by a new Grid on each LoadPendingDocListUI run rather than edited in place.
        /// </summary>
        private Grid _pendingDocumentContent;
        private Grid _completedDocumentContent;
        private Grid _counterSignaturenContent;
        /// <summary>
        /// Parent grid holding one child grid per document section; LoadData must create it before
        /// LoadCommonGrid adds children to it.
        /// </summary>
        private Grid _commonGridContent;
        /// <summary>
        /// Commands are created lazily on first read; each select command can run only while this
        /// view model's IsBusy is false.
        /// </summary>
        private ICommand _pendingDocumentSelectCommand;
        private ICommand _completedDocumentSelectCommand;
        private ICommand _otherDcoumentSelectCommand;
        private ICommand _infoIconTappedCommand;
        /// <summary>
        /// Starts true; nothing in this class assigns it another value.
        /// </summary>
        private bool _enableEditMode = true;
        private string _onBoradingEmail = "onboarding_TELNOTRA@mail.example";

        /// <summary>
        /// The response is assigned first because both the title lookup and LoadData read it
        /// through the property. With no enrollment panels, indexing [0] throws, the exception is
        /// logged and LoadData never runs, so every grid stays null.
        /// </summary>
        public ResourceDocumentInfoPageViewModel(Models.ResourceDocumentListInfoResponse resourceDocumentListInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                ResourceDocumentInfoResponse = resourceDocumentListInfo;

                BaseEnrollmentPageViewModel = enrollmentPageViewModel;

                TitlePage = ResourceDocumentInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList[0].Caption;

                LoadData();
            }
            catch (Exception ex)
            {
                // LoadData has no handler of its own, so its failures also end here and the
                // constructor still returns a partly filled view model.
                LoggerService.LogException(ex, true);
            }
        }

        public Models.ResourceDocumentListInfoResponse ResourceDocumentInfoResponse { get; set; }

        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }

        public bool EnableEditMode
        {
            get => _enableEditMode;
            set => SetProperty(ref _enableEditMode, value);
        }

        public string TitlePage
        {
            get => _titlePage;
            set => SetProperty(ref _titlePage, value);
        }

        public string OnBoradingEmail
        {
            get => _onBoradingEmail;
            set => SetProperty(ref _onBoradingEmail, value);
        }

        /// <summary>
        /// The load methods replace these grids wholesale through SetProperty, so a bound view
        /// receives a fresh visual tree on every reload.
        /// </summary>
        public Grid PendingDocumentContent
        {
            get => _pendingDocumentContent;
            set => SetProperty(ref _pendingDocumentContent, value);
        }

        public Grid CompletedDocumentContent
        {
            get => _completedDocumentContent;
            set => SetProperty(ref _completedDocumentContent, value);
        }

        public Grid CounterSignaturenContent
        {
            get => _counterSignaturenContent;
            set => SetProperty(ref _counterSignaturenContent, value);
        }

        public Grid CommonGridContent
        {
            get => _commonGridContent;
            set => SetProperty(ref _commonGridContent, value);
        }

        /// <summary>
        /// Pending and counter-signature rows hand their DocumentInfo to GetPendingDocumentDetail,
        /// which asks the host for details before choosing between signing and download. CanExecute
        /// reads IsBusy when asked, so the image-button handlers skip the command during a refresh.
        /// </summary>
        public ICommand PendingDocumentSelectCommand
        {
            get => _pendingDocumentSelectCommand ?? (_pendingDocumentSelectCommand = new Command<Models.DocumentInfo>(obj =>
            {
                try
                {
                    GetPendingDocumentDetail(obj);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, p => !IsBusy));
            set => _pendingDocumentSelectCommand = value;
        }

        public ICommand CompletedDocumentSelectCommand
        {
            get => _completedDocumentSelectCommand ?? (_completedDocumentSelectCommand = new Command<Models.DocumentInfo>(obj =>
            {
                try
                {
                    // Only items whose IsSigned equals 1 are downloaded; tapping any other
                    // completed row does nothing and shows no message.
                    if (obj.IsSigned.Equals(1))
                    {
                        DownnloadDocument(obj);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, p => !IsBusy));
            set => _completedDocumentSelectCommand = value;
        }

        public ICommand OtherDcoumentSelectCommand
        {
            get => _otherDcoumentSelectCommand ?? (_otherDcoumentSelectCommand = new Command<Models.DocumentInfo>(obj =>
            {
                try
                {
                    // Section documents flagged RequireDocumentToCollectPII are not downloaded
                    // from this screen; tapping them does nothing.
                    if (!obj.RequireDocumentToCollectPII)
                    {
                        DownnloadDocument(obj);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }, p => !IsBusy));
            set => _otherDcoumentSelectCommand = value;
        }

        public ICommand InfoIconTappedCommand
        {
            // Built without a CanExecute predicate, so the info popup opens even while IsBusy is
            // true.
            get => _infoIconTappedCommand ?? (_infoIconTappedCommand = new Command(() =>
            {
                try
                {
                    BaseEnrollmentPageViewModel.IsConfirmPopupVisible = true;

                    BaseEnrollmentPageViewModel.ConfirmPopUpContentView = null;

                    // The popup shows the localized pending-signature title and text, and its
                    // close button is bound to the enrollment page's close command, so hiding the
                    // popup is left to that view model; the other arguments are passed through as
                    // given.
                    BaseEnrollmentPageViewModel.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_PENDING_SIGNATURE", false), CultureUtility.GetResxNameByValue("PENDING_SIGNATURE_TEXT", false), string.Empty, string.Empty, false, App.IsUSerLoggedIn, false)
                    { CloseButtonCommand = BaseEnrollmentPageViewModel.CloseConfirmPopupCommand };
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
            }));
            set => _infoIconTappedCommand = value;
        }

        /// <summary>
        /// Re-requests the whole document list for the current enrollment and, on success, rebuilds
        /// every grid from the new reply.
        /// </summary>
        public void RefreshAfterDocusign()
        {
            try
            {
                // Raised on this view model, not on the enrollment page, so the three select
                // commands report CanExecute false until the reply's finally block clears it.
                IsBusy = true;

                Models.EnrollmentBase enrollmentBase = new Models.EnrollmentBase()
                {
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                };

                // The reply is handled in a callback; the grids already shown stay in place until
                // it arrives.
                ServiceCaller.CallHostService<Models.EnrollmentBase, Models.ResourceDocumentListInfoResponse>(enrollmentBase, "ResourceDocumentListInfoRequest", response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Replaced before LoadData because LoadData reads everything from this
                            // property.
                            ResourceDocumentInfoResponse = response;
                            LoadData();
                        }
                        else
                        {
                            // On failure the old response and grids are kept and the host's
                            // message is shown with an empty title.
                            DialogService.ShowMessage(response, "");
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
        /// Reports through the callback whether the host allows moving on: true only when the
        /// response marks the Next button visible. The callback runs synchronously; if reading the
        /// flag throws, for example with no PreviousNextInfo, the exception is logged and the
        /// callback is never called.
        /// </summary>
        public void NextPage(Action<bool> callback)
        {
            try
            {
                if (ResourceDocumentInfoResponse.PreviousNextInfo.NextButtonVisible)
                {
                    callback.Invoke(true);
                }
                else
                {
                    callback.Invoke(false);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the pending section: a header row, a 15-unit spacer, one framed row per pending
        /// document, then an info icon row plus a framed row per counter-signature document. With
        /// two pending items and one counter item: header row 0, spacer row 1, pending rows 2 and
        /// 3, info icon row 4, counter frame row 5, six row definitions in all.
        /// </summary>
        private void LoadPendingDocListUI()
        {
            try
            {
                PendingDocumentContent = new Grid();
                PendingDocumentContent.RowSpacing = 0;
                // i is the next free row index and must advance with every RowDefinition added, or
                // children land on the wrong rows.
                int i = 0;
                PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                #region pending Document Header

                // The header has three columns: a divider at 0, the localized caption at 1 and a
                // divider at 2.
                var headerWrapper = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
                var headerColDivL = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivL, 0);
                headerWrapper.Children.Add(headerColDivL);
                // The resource string becomes a FormattedString through Xamarin.Forms' implicit
                // conversion from string.
                var headerColText = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("Pending_Documents", false), AutomationId = "PendingDocumentCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerColText, 1);
                headerWrapper.Children.Add(headerColText);
                var headerColDivR = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivR, 2);
                headerWrapper.Children.Add(headerColDivR);
                Grid.SetRow(headerWrapper, i);
                PendingDocumentContent.Children.Add(headerWrapper);

                i++;

                // A fixed 15-unit spacer row with no child; it only pushes the first document
                // down.
                PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 15 });

                i++;
                #endregion

                #region pendingDocumentInfo list
                // The loop is skipped for a null or empty list; the no-data block further down
                // covers that case.
                if (PendingDocumentList != null && PendingDocumentList.Count > 0)
                {

                    foreach (var item in PendingDocumentList)
                    {
                        // One Auto row per pending document, sized to its frame.
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        // Each row nests frame, container grid, layout grid and data grid; the
                        // name sits in column 1 of the data grid, and the image button in column 1
                        // of the container grid beside the layout in column 0.
                        Frame pendingDocumentFrame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };

                        var panelContainerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                        var panelContainerLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };

                        Grid panelContainerCol1 = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };

                        var pendingDocumentName = new Label { FormattedText = (FormattedString)item.Name, AutomationId = "PendingDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(pendingDocumentName, 1);
                        Grid.SetRow(pendingDocumentName, 0);
                        panelContainerCol1.Children.Add(pendingDocumentName);

                        panelContainerLayout.Children.Add(panelContainerCol1);
                        Grid.SetColumn(panelContainerLayout, 0);
                        Grid.SetRow(panelContainerLayout, 0);
                        panelContainerGrid.Children.Add(panelContainerLayout);

                        //imge icon button start
                        ImageButton pendingDocumentButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_buttonBlue"],
                        };

                        // The foreach variable is scoped to each iteration, so every handler
                        // captures its own item; the Clicked path checks CanExecute before running
                        // the command with it.
                        pendingDocumentButton.Clicked += (ea, sa) =>
                        {
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);
                            }
                        };

                        Grid.SetColumn(pendingDocumentButton, 1);
                        panelContainerGrid.Children.Add(pendingDocumentButton);
                        //imge icon button end

                        pendingDocumentFrame.Content = panelContainerGrid;

                        // Tapping the frame and pressing its image button both run
                        // PendingDocumentSelectCommand with the same item, so either opens the
                        // same document.
                        var tap = new TapGestureRecognizer { Command = PendingDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };

                        pendingDocumentFrame.GestureRecognizers.Add(tap);

                        Grid.SetRow(pendingDocumentFrame, i);
                        PendingDocumentContent.Children.Add(pendingDocumentFrame);

                        i++;
                    }
                }
                #endregion

                #region counter signature Document list
                // Counter-signature documents are appended below the pending ones in the same
                // grid, continuing from the current i.
                if (CounterSignatureDocumentList != null && CounterSignatureDocumentList.Count > 0)
                {

                    foreach (var item in CounterSignatureDocumentList)
                    {
                        //info icon start
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // Two Auto rows per counter document: the first for the info icon, the
                        // second for the document frame.
                        PendingDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        ImageButton infoButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_buttonInfo"],
                        };

                        // Every info icon opens the same pending-signature popup; the document
                        // beside it is not passed along.
                        infoButton.Clicked += (ea, sa) =>
                        {
                            if (InfoIconTappedCommand != null && InfoIconTappedCommand.CanExecute(null))
                            {
                                InfoIconTappedCommand.Execute(null);
                            }
                        };

                        // The info icon takes row i with no column set, so it sits in column 0
                        // above its frame.
                        Grid.SetRow(infoButton, i);
                        PendingDocumentContent.Children.Add(infoButton);

                        i++;

                        //info icon end

                        Frame pendingDocumentFrame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };

                        var panelContainerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                        var panelContainerLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };

                        Grid panelContainerCol1 = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };

                        // A separate AutomationId lets UI tests tell counter-signature rows from
                        // ordinary pending rows.
                        var pendingDocumentName = new Label { FormattedText = (FormattedString)item.Name, AutomationId = "PendingCounterSignDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(pendingDocumentName, 1);
                        Grid.SetRow(pendingDocumentName, 0);
                        panelContainerCol1.Children.Add(pendingDocumentName);

                        panelContainerLayout.Children.Add(panelContainerCol1);
                        Grid.SetColumn(panelContainerLayout, 0);
                        Grid.SetRow(panelContainerLayout, 0);
                        panelContainerGrid.Children.Add(panelContainerLayout);

                        //imge icon button start
                        ImageButton pendingDocumentButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_button"],
                        };

                        // Counter-signature rows use the same detail command as pending rows, so
                        // the host reply in GetPendingDocumentDetail decides between signing and
                        // download.
                        pendingDocumentButton.Clicked += (ea, sa) =>
                        {
                            if (PendingDocumentSelectCommand != null && PendingDocumentSelectCommand.CanExecute(item))
                            {
                                PendingDocumentSelectCommand.Execute(item);
                            }
                        };

                        Grid.SetColumn(pendingDocumentButton, 1);
                        panelContainerGrid.Children.Add(pendingDocumentButton);
                        //imge icon button end

                        pendingDocumentFrame.Content = panelContainerGrid;

                        var tap = new TapGestureRecognizer { Command = PendingDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };

                        pendingDocumentFrame.GestureRecognizers.Add(tap);

                        Grid.SetRow(pendingDocumentFrame, i);
                        PendingDocumentContent.Children.Add(pendingDocumentFrame);

                        i++;
                    }
                }

                #endregion

                #region No pending documents

                // The no-data label appears only when both the pending and counter-signature lists
                // are null or empty; i is then 2, so it goes right below the header and spacer.
                if ((CounterSignatureDocumentList == null || CounterSignatureDocumentList.Count == 0) && (PendingDocumentList == null || PendingDocumentList.Count == 0))
                {

                    var pendingDocumentLabelGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                    var pendingDocumentName = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA", false), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };

                    Grid.SetRow(pendingDocumentName, 0);
                    pendingDocumentLabelGrid.Children.Add(pendingDocumentName);

                    Grid.SetRow(pendingDocumentLabelGrid, i);
                    PendingDocumentContent.Children.Add(pendingDocumentLabelGrid);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the completed section like the pending one, but every completed document gets an
        /// info icon row above its frame, and rows route to CompletedDocumentSelectCommand. With
        /// three completed items: header 0, spacer 1, then icon and frame pairs at rows 2 and 3, 4
        /// and 5, 6 and 7.
        /// </summary>
        private void LoadCompletedDocListUI()
        {
            try
            {
                CompletedDocumentContent = new Grid();
                CompletedDocumentContent.RowSpacing = 0;
                int i = 0;
                CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                #region completed Document Header

                var headerWrapper = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
                var headerColDivL = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivL, 0);
                headerWrapper.Children.Add(headerColDivL);
                var headerColText = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("Completed_Documents", false), AutomationId = "CompletedDocumentCaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerColText, 1);
                headerWrapper.Children.Add(headerColText);
                var headerColDivR = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivR, 2);
                headerWrapper.Children.Add(headerColDivR);
                Grid.SetRow(headerWrapper, i);
                CompletedDocumentContent.Children.Add(headerWrapper);

                i++;

                CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = 15 });

                i++;
                #endregion

                #region CompletedDocument Info list

                if (CompletedDocumentList != null && CompletedDocumentList.Count > 0)
                {
                    foreach (var item in CompletedDocumentList)
                    {
                        //info icon start
                        CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        // Two rows per completed document, icon row first and frame row second,
                        // matching the two i increments in this loop.
                        CompletedDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        ImageButton infoButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_buttonInfo"],
                        };

                        // The completed info icon opens the same pending-signature popup as the
                        // counter-signature rows.
                        infoButton.Clicked += (ea, sa) =>
                        {
                            if (InfoIconTappedCommand != null && InfoIconTappedCommand.CanExecute(null))
                            {
                                InfoIconTappedCommand.Execute(null);
                            }
                        };

                        Grid.SetRow(infoButton, i);
                        CompletedDocumentContent.Children.Add(infoButton);

                        i++;

                        //info icon end

                        Frame completedDocumentFrame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };

                        var panelContainerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                        var panelContainerLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };

                        Grid panelContainerCol1 = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };

                        var documentName = new Label { FormattedText = (FormattedString)item.Name, AutomationId = "CompletedDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(documentName, 1);
                        Grid.SetRow(documentName, 0);
                        panelContainerCol1.Children.Add(documentName);

                        panelContainerLayout.Children.Add(panelContainerCol1);
                        Grid.SetColumn(panelContainerLayout, 0);
                        Grid.SetRow(panelContainerLayout, 0);
                        panelContainerGrid.Children.Add(panelContainerLayout);

                        //imge icon button start
                        ImageButton pendingDocumentButton = new ImageButton
                        {
                            Style = (Style)Application.Current.Resources["panelContainer_button"],
                        };

                        // Both the image button and the frame tap pass the item to
                        // CompletedDocumentSelectCommand, which downloads it only when it is
                        // signed.
                        pendingDocumentButton.Clicked += (ea, sa) =>
                        {
                            if (CompletedDocumentSelectCommand != null && CompletedDocumentSelectCommand.CanExecute(item))
                            {
                                CompletedDocumentSelectCommand.Execute(item);
                            }
                        };

                        Grid.SetColumn(pendingDocumentButton, 1);
                        panelContainerGrid.Children.Add(pendingDocumentButton);
                        //imge icon button end

                        completedDocumentFrame.Content = panelContainerGrid;

                        var tap = new TapGestureRecognizer { Command = CompletedDocumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };

                        completedDocumentFrame.GestureRecognizers.Add(tap);

                        Grid.SetRow(completedDocumentFrame, i);
                        CompletedDocumentContent.Children.Add(completedDocumentFrame);

                        i++;
                    }
                }

                // Uses the same no-data resource key as the pending section, placed at row 2 when
                // the list is null or empty.
                if (CompletedDocumentList == null || CompletedDocumentList.Count == 0)
                {

                    var pendingDocumentLabelGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                    var pendingDocumentName = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA", false), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };

                    Grid.SetRow(pendingDocumentName, 0);
                    pendingDocumentLabelGrid.Children.Add(pendingDocumentName);

                    Grid.SetRow(pendingDocumentLabelGrid, i);
                    CompletedDocumentContent.Children.Add(pendingDocumentLabelGrid);
                }

                #endregion
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds one document-section grid and places it at gridRowNumber inside
        /// CommonGridContent. Documents are picked from the flat documentList by matching
        /// DocSectionID, so a section no document shares an ID with shows the no-data label.
        /// CommonGridContent must exist and row gridRowNumber must be defined, both done by
        /// LoadData.
        /// </summary>
        private void LoadCommonGrid(Models.DocumentInfo documentInfo, int gridRowNumber)
        {
            try
            {
                // Where is deferred, so each Count() call and the foreach below re-run the filter
                // over documentList; a null documentList throws here, the exception is logged and
                // nothing is added for this section.
                var list = ResourceDocumentInfoResponse.ResourceDocumentsInfo.DocSectionInfo.documentList.Where(x => x.DocSectionID == documentInfo.DocSectionID);

                Grid commonGrid = new Grid();
                commonGrid.RowSpacing = 0;
                int i = 0;
                commonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                #region section Header

                var headerWrapper = new Grid { Style = (Style)Application.Current.Resources["formPage_sectionHeaderWrapper"] };
                var headerColDivL = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivL, 0);
                headerWrapper.Children.Add(headerColDivL);
                // The caption key is built from the section name: "Tax Forms" becomes
                // "LBL_TAX_FORMS", while the AutomationId keeps the raw name plus "CaptionLabel".
                // A null SectionName throws here and the whole section is skipped.
                var headerColText = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("LBL_" + (documentInfo.SectionName.ToUpper().Replace(" ", "_")), false), AutomationId = documentInfo.SectionName + "CaptionLabel", Style = (Style)Application.Current.Resources["formPage_sectionHeaderLabel"] };
                Grid.SetColumn(headerColText, 1);
                headerWrapper.Children.Add(headerColText);
                var headerColDivR = new BoxView { Style = (Style)Application.Current.Resources["formPage_sectionHeaderDivider"] };
                Grid.SetColumn(headerColDivR, 2);
                headerWrapper.Children.Add(headerColDivR);
                Grid.SetRow(headerWrapper, i);
                commonGrid.Children.Add(headerWrapper);

                i++;

                commonGrid.RowDefinitions.Add(new RowDefinition { Height = 15 });

                i++;
                #endregion

                #region section Document list
                if (list != null && list.Count() > 0)
                {

                    // Section rows have no image button; only the frame tap opens the document.
                    foreach (var item in list)
                    {
                        commonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        Frame pendingDocumentFrame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"] };

                        var panelContainerGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                        var panelContainerLayout = new Grid { Style = (Style)Application.Current.Resources["panelContainer_layout"] };

                        Grid panelContainerCol1 = new Grid { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };

                        var pendingDocumentName = new Label { FormattedText = (FormattedString)item.Name, AutomationId = "PendingDocumentLabel", Style = (Style)Application.Current.Resources["panelDataText_label"] };
                        Grid.SetColumn(pendingDocumentName, 1);
                        Grid.SetRow(pendingDocumentName, 0);
                        panelContainerCol1.Children.Add(pendingDocumentName);

                        panelContainerLayout.Children.Add(panelContainerCol1);
                        Grid.SetColumn(panelContainerLayout, 0);
                        Grid.SetRow(panelContainerLayout, 0);
                        panelContainerGrid.Children.Add(panelContainerLayout);

                        // Routes to OtherDcoumentSelectCommand, which skips documents that require
                        // PII collection.
                        var tap = new TapGestureRecognizer { Command = OtherDcoumentSelectCommand, CommandParameter = item, NumberOfTapsRequired = 1 };

                        pendingDocumentFrame.GestureRecognizers.Add(tap);

                        pendingDocumentFrame.Content = panelContainerGrid;

                        Grid.SetRow(pendingDocumentFrame, i);
                        commonGrid.Children.Add(pendingDocumentFrame);

                        i++;
                    }

                }
                #endregion

                #region No section documents

                if (list == null || list.Count() == 0)
                {

                    var pendingDocumentLabelGrid = new Grid { Style = (Style)Application.Current.Resources["panelContainer_grid"] };

                    var pendingDocumentName = new Label { FormattedText = (FormattedString)CultureUtility.GetResxNameByValue("LBL_PENDING_DOCUMENTS_NO_DATA", false), AutomationId = "NODATALabel", Style = (Style)Application.Current.Resources["noRecordFoundLabel"] };

                    Grid.SetRow(pendingDocumentName, 0);
                    pendingDocumentLabelGrid.Children.Add(pendingDocumentName);

                    Grid.SetRow(pendingDocumentLabelGrid, i);
                    commonGrid.Children.Add(pendingDocumentLabelGrid);
                }
                #endregion

                // The section grid fills the caller's row; its own rows are numbered from 0
                // independently.
                Grid.SetRow(commonGrid, gridRowNumber);
                CommonGridContent.Children.Add(commonGrid);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Asks the host for the tapped document's full details, then chooses: with no envelope, or
        /// with an envelope still pending, it opens the signing page; with an envelope no longer
        /// pending it downloads the file. The busy flag set here belongs to the enrollment page, so
        /// it does not affect the select commands' CanExecute.
        /// </summary>
        private void GetPendingDocumentDetail(Models.DocumentInfo obj)
        {
            try
            {
                BaseEnrollmentPageViewModel.IsBusy = true;

                // A missing ProjID becomes 0. TemplateID and EnvelopeID are sent as strings;
                // Convert.ToString of a null value yields an empty string.
                Models.ResourceDocumentInfoRequest documentInfoRequest = new Models.ResourceDocumentInfoRequest()
                {
                    ClientDocId = obj.ClientDocID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    DocId = obj.DocID,
                    ProjId = obj.ProjID.GetValueOrDefault(),
                    TemplateID = Convert.ToString(obj.TemplateID),
                    LoggedonUser = App.UserSession.LoggedonUser,
                    EnvelopId = Convert.ToString(obj.EnvelopeID)
                };

                // The reply callback clears the enrollment page's busy flag in its finally block
                // whether the branch succeeded, failed or threw.
                ServiceCaller.CallHostService<Models.ResourceDocumentInfoRequest, Models.ResourceDocumentInfoResponse>(documentInfoRequest, "ResourceDocumentInfoRequest", async r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // EmpClassID is copied from the tapped item onto the returned
                            // document, because the returned object is what goes on to the signing
                            // page or download.
                            r.DocumentInfo.EmpClassID = obj.EmpClassID;

                            // Null and Guid.Empty both count as no envelope yet, so the document
                            // is opened for signing.
                            if (r.DocumentInfo.EnvelopeID == null || r.DocumentInfo.EnvelopeID == Guid.Empty)
                            {
                                OpenDocusignPage(r.DocumentInfo);
                            }
                            else if (r.DocumentInfo.EnvelopeID != null && r.DocumentInfo.EnvelopeID != Guid.Empty)
                            {
                                if (r.DocumentInfo.IsPendingDocument)
                                {
                                    OpenDocusignPage(r.DocumentInfo);
                                }
                                else
                                {
                                    // An existing envelope on a document that is no longer pending
                                    // leads to a download instead of signing.
                                    DownnloadDocument(r.DocumentInfo);
                                }
                            }
                        }
                        else
                        {
                            // Host failures show the reply's message under the title "Alert".
                            DialogService.ShowMessage(r, "Alert");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        BaseEnrollmentPageViewModel.IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Sends the document's identifiers, the current enrollment and the logged-on user to the
        /// host; if the reply has both a MIME type and file content, the file is written locally
        /// and an attachment page opens on it. A reply missing either field ends silently once the
        /// busy flag is cleared.
        /// </summary>
        private void DownnloadDocument(Models.DocumentInfo documentInfo)
        {
            try
            {
                BaseEnrollmentPageViewModel.IsBusy = true;

                // ResourceId is the logged-on user's ID, not a document field; ProjID falls back
                // to 0 and EnvelopeID goes as a string, empty when null.
                Models.ResourceDocumentDownloadRequest resourceDocumentDownloadRequest = new Models.ResourceDocumentDownloadRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ClientDocId = documentInfo.ClientDocID,
                    DocSectionId = documentInfo.DocSectionID,
                    ResourceId = App.UserSession.LoggedonUser.UserID,
                    ProjId = documentInfo.ProjID.GetValueOrDefault(),
                    DocumentStatusID = documentInfo.DocumentStatusID,
                    AttachmentID = documentInfo.AttachmentID,
                    DocId = documentInfo.DocID,
                    RequireSignature = documentInfo.RequireSignature,
                    ResourceChangeRequestDocumentID = documentInfo.ResourceChangeRequestDocumentID,
                    VendorId = documentInfo.VendorID,
                    EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                    EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                    EnvelopID = Convert.ToString(documentInfo.EnvelopeID),
                    IsSigned = documentInfo.IsSigned
                };

                ServiceCaller.CallHostService<Models.ResourceDocumentDownloadRequest, Models.DownloadAttachmentResponse>(resourceDocumentDownloadRequest, "ResourceDocumentDownloadRequest", response =>
                {
                    try
                    {
                        string extension = string.Empty;
                        if (response.ResultSuccess)
                        {
                            if (response.MimeType != null)
                            {
                                if (response.FileContent != null)
                                {
                                    _fileHelper = new FileHelper();
                                    // The MIME type is lowercased before lookup, so case
                                    // differences in the reply map to the same extension.
                                    extension = FileNameExtension.GetFileNameExtension(response.MimeType.ToLower());
                                    // The file name is the trimmed document name plus that
                                    // extension, passed through FileNameValidator; the same name
                                    // goes to the attachment page so it opens the file just
                                    // written.
                                    string fileName = FileNameValidator.GetValidFileName(documentInfo.Name.Trim() + extension);

                                    // Navigation happens only when WriteText reports success;
                                    // otherwise nothing is shown.
                                    if (_fileHelper.WriteText(fileName, response.FileContent, response.MimeType))
                                    {
                                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "LBL_Document"), false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "Alert");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        BaseEnrollmentPageViewModel.IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Builds the signing page view model for the document and navigates only when that view
        /// model reports no error from its construction.
        /// </summary>
        private void OpenDocusignPage(Models.DocumentInfo documentInfo)
        {
            try
            {
                DocusignPageViewModel docusignPageViewModel = new DocusignPageViewModel(documentInfo, 9, null);
                if (!docusignPageViewModel.isError)
                    AppNavigationService.NavigateTo(docusignPageViewModel, false);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Splits the current response into lists and rebuilds the areas in order: pending section,
        /// completed section, then one section grid per docSectionList entry. With no handler of
        /// its own, a failure goes to the caller's catch, the constructor or RefreshAfterDocusign's
        /// callback, and later steps are skipped.
        /// </summary>
        private void LoadData()
        {
            // When the response hides the pending section, the pending lists and
            // PendingDocumentContent keep their previous values; on first construction they stay
            // null.
            if (ResourceDocumentInfoResponse.ResourceDocumentsInfo.CompletedDocumentInfo.IsPendingDocumentListVisible)
            {
                PendingDocumentList = new List<Models.DocumentInfo>();
                PendingDocumentList = ResourceDocumentInfoResponse.ResourceDocumentsInfo.CompletedDocumentInfo.PendingDocumentList;

                CounterSignatureDocumentList = ResourceDocumentInfoResponse.ResourceDocumentsInfo.CompletedDocumentInfo.CounterSignatureDocumentList;

                LoadPendingDocListUI();
            }

            // The completed section is rebuilt on every load; a null list just produces the
            // no-data label.
            CompletedDocumentList = ResourceDocumentInfoResponse.ResourceDocumentsInfo.CompletedDocumentInfo.CompletedDocumentList;

            LoadCompletedDocListUI();

            // Each docSectionList entry describes a section rather than a document to open, and
            // drives one LoadCommonGrid call.
            List<Models.DocumentInfo> commonLablesList = ResourceDocumentInfoResponse.ResourceDocumentsInfo.DocSectionInfo.docSectionList;

            // A new parent grid on each load, so sections from an earlier response are dropped.
            CommonGridContent = new Grid();

            int i = 0;

            if (commonLablesList != null && commonLablesList.Count > 0)
            {

                foreach (var item in commonLablesList)
                {
                    // The row is defined before LoadCommonGrid runs, so row i exists when the
                    // section grid is placed in it; three sections land in rows 0, 1 and 2.
                    CommonGridContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    LoadCommonGrid(item, i);

                    i++;

                }
            }
        }
    }
}
