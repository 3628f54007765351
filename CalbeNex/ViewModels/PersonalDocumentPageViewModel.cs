/*
 * Presents a list of personal-document attachments for an enrollment step and routes the user to
 * an add or edit page. The constructor stores the response, takes the page title from the
 * enrollment panel whose step id matches PersonalDocsStepId, then calls LoadAttachmentList.
 * LoadAttachmentList copies the response's attachments into AttachmentsList and builds
 * PersonalDocumentContent, a Grid with one styled frame per attachment. Tapping a frame or its
 * image button runs DocumentSelectCommand with that attachment. AddDocumentCommand opens the same
 * AddEditPersonalDocPageViewModel with no attachment, and both commands pass this view model as
 * the first argument.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    using Style = Xamarin.Forms.Style;

    /// <seealso cref="CalbeNex.ViewModels.BaseDetailViewModel" />
    public class PersonalDocumentPageViewModel : BaseDetailViewModel
    {
        #region Private Members

        /// <summary>
        /// Step id looked up in EnrollmentPanelInfoList to find the panel whose Caption becomes
        /// TitlePage.
        /// </summary>
        private const int PersonalDocsStepId = 11;

        private PersonalDocsInfoResponse _personalDocsInfoResponse;
        /// <summary>
        /// Starts as true, so edit mode is on unless something later sets it to false.
        /// </summary>
        private bool _enableEditMode = true;
        private string _titlePage;
        private Grid _personalDocumentContent;
        private ResourceDocumentAttachment _selectedDocument;
        private ObservableCollection<ResourceDocumentAttachment> _attachmentsList;
        private ICommand _addDocumentCommand;
        private ICommand _documentSelectCommand;
        
        #endregion

        #region Constructor

        public PersonalDocumentPageViewModel( PersonalDocsInfoResponse personalDocsInfoResponse, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageVM = enrollmentPageViewModel;
                // Must be set before LoadAttachmentList runs, because that method reads only this
                // property to build the list and grid.
                PersonalDocsInfoResponse = personalDocsInfoResponse;

                if (PersonalDocsInfoResponse != null && PersonalDocsInfoResponse.EnrollmentTemplateInfo != null)
                {
                    // Any exception on this line jumps to the catch below, which also skips
                    // LoadAttachmentList, so the list and grid stay empty.
                    TitlePage = PersonalDocsInfoResponse.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault(p => p.EnrollmentStepID == PersonalDocsStepId).Caption;
                }
                LoadAttachmentList();
            }
            catch (Exception ex)
            {
                // Construction never throws to the caller; failures are only logged and the
                // instance keeps whatever state was set before the failure.
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the base enrollment page VM.
        /// </summary>
        /// <value>
        /// The base enrollment page VM.
        /// </value>
        public BaseEnrollmentPageViewModel BaseEnrollmentPageVM { get; set; }

        /// <summary>
        /// Gets or sets the personal documents information response.
        /// </summary>
        /// <value>
        /// The personal documents information response.
        /// </value>
        public PersonalDocsInfoResponse PersonalDocsInfoResponse
        {
            get
            {
                return _personalDocsInfoResponse;
            }
            set
            {
                SetProperty(ref _personalDocsInfoResponse, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mode edit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mode edit; otherwise, <c>false</c>.
        /// </value>
        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }

        /// <summary>
        /// Gets or sets the title page.
        /// </summary>
        /// <value>
        /// The title page.
        /// </value>
        public string TitlePage
        {
            get
            {
                return _titlePage;
            }
            set
            {
                SetProperty(ref _titlePage, value);
            }
        }

        /// <summary>
        /// Gets or sets the content of the personal documents.
        /// </summary>
        /// <value>
        /// The content of the personal documents.
        /// </value>
        public Grid PersonalDocumentContent
        {
            get
            {
                return _personalDocumentContent;
            }
            set
            {
                SetProperty(ref _personalDocumentContent, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected document.
        /// </summary>
        /// <value>
        /// The selected document.
        /// </value>
        public ResourceDocumentAttachment SelectedDocument
        {
            get
            {
                return _selectedDocument;
            }
            set
            {
                SetProperty(ref _selectedDocument, value);
            }
        }

        /// <summary>
        /// Gets or sets the attachments list.
        /// </summary>
        /// <value>
        /// The attachments list.
        /// </value>
        public ObservableCollection<ResourceDocumentAttachment> AttachmentsList
        {
            get
            {
                // Lazily creates an empty collection, so a reader never gets null even before
                // LoadAttachmentList has run.
                return _attachmentsList ?? (_attachmentsList = new ObservableCollection<ResourceDocumentAttachment>());
            }
            set
            {
                SetProperty(ref _attachmentsList, value);
            }
        }

        /// <summary>
        /// Adds the document command.
        /// </summary>
        /// <value>
        /// The add document command.
        /// </value>
        public ICommand AddDocumentCommand
        {
            get
            {
                // The command is built once on first read and cached; later reads return the same
                // instance unless the setter replaced it.
                return _addDocumentCommand ?? (_addDocumentCommand = new Command(() =>
                {
                    try
                    {
                        // Passes null where the select command passes the chosen attachment, so
                        // the add/edit page gets no existing document here.
                        AppNavigationService.NavigateTo(new AddEditPersonalDocPageViewModel(this, null), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set
            {
                _addDocumentCommand = value;
            }
        }

        /// <summary>
        /// Documents the select command.
        /// </summary>
        /// <value>
        /// The document select command.
        /// </value>
        public ICommand DocumentSelectCommand
        {
            get
            {
                // Built once and cached like AddDocumentCommand; LoadAttachmentList reads this
                // property when it wires each row, so replacing it later does not rewire rows
                // already built.
                return _documentSelectCommand ?? (_documentSelectCommand = new Command<ResourceDocumentAttachment>((selectedDocument) =>
                {
                    try
                    {
                        // The parameter is the attachment bound to the tapped row, passed
                        // unchanged to the add/edit page.
                        AppNavigationService.NavigateTo(new AddEditPersonalDocPageViewModel(this, selectedDocument), false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set
            {
                _documentSelectCommand = value;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Loads the attachment list.
        /// </summary>
        public void LoadAttachmentList()
        {
            // Each call rebuilds the list and the grid from the current PersonalDocsInfoResponse
            // instead of updating the old ones.
            try
            {
                // If the response, its info or its attachments are null, nothing changes:
                // AttachmentsList and PersonalDocumentContent keep their previous values.
                if (PersonalDocsInfoResponse != null && PersonalDocsInfoResponse.PersonalDocsInfo != null && PersonalDocsInfoResponse.PersonalDocsInfo.Attachments != null)
                {
                    // Replacing the whole collection through the setter raises a property change
                    // for AttachmentsList before the items are added.
                    AttachmentsList = new ObservableCollection<ResourceDocumentAttachment>();

                    foreach (var attachmentInfo in PersonalDocsInfoResponse.PersonalDocsInfo.Attachments)
                    {
                        AttachmentsList.Add(attachmentInfo);
                    }

                    // The grid is rebuilt only when at least one attachment exists. With an empty
                    // list, PersonalDocumentContent is cleared so no removed document stays shown.
                    if (AttachmentsList?.Count > 0)
                    {
                        // A new Grid replaces the old content, so rows from an earlier call are
                        // not reused.
                        PersonalDocumentContent = new Grid();
                        PersonalDocumentContent.RowSpacing = 0;
                        PersonalDocumentContent.Margin = new Thickness(0);

                        // Row index for the next frame; with three attachments the frames land in
                        // rows 0, 1 and 2.
                        int i = 0;
                        foreach (var item in AttachmentsList)
                        {

                            // One auto-height row per attachment, added before the frame is placed
                            // in row i, so the row always exists.
                            PersonalDocumentContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            // Resources are read by key from the application dictionary; a missing
                            // key throws and ends the whole build in the catch at the bottom.
                            Frame AttachmentsFrame = new Frame
                            {
                                Style = (Style)Application.Current.Resources["panelContainer_frameBlue"],
                            };
                            Grid panelContainer_Grid = new Grid
                            {
                                Style = (Style)Application.Current.Resources["panelContainer_grid"],
                            };

                            Grid mainContainer = new Grid
                            {
                                Style = (Style)Application.Current.Resources["panelContainer_layout"],
                            };

                            Grid dataGrid_Grid = new Grid() { Style = (Style)Application.Current.Resources["panelContainer_dataGrid"] };

                            Label name_Label = new Label()
                            {
                                Text = item.Description ?? string.Empty,
                                AutomationId = "PersonalDocumentFileNameLabel",
                                Style = (Style)Application.Current.Resources["panelDataText_label"],
                            };
                            // The name label sits in column 1 of the data grid; the grid's columns
                            // come from its style.
                            Grid.SetColumn(name_Label, 1);
                            Grid.SetRow(name_Label, 0);


                            dataGrid_Grid.Children.Add(name_Label);
                            mainContainer.Children.Add(dataGrid_Grid);

                            #region NextStepGrid
                            // The data container takes column 0 of the panel grid, leaving column
                            // 1 for the image button.
                            Grid.SetColumn(mainContainer, 0);
                            Grid.SetRow(mainContainer, 0);
                            panelContainer_Grid.Children.Add(mainContainer);

                            #region NextStepImgButton
                            ImageButton nextStepImgButton = new ImageButton
                            {
                                Style = (Style)Application.Current.Resources["panelContainer_buttonBlue"],
                            };

                            // The handler captures this iteration's item, so each button passes
                            // its own attachment to the command.
                            nextStepImgButton.Clicked += (s, e) =>
                            {
                                // Checks CanExecute first, so the command runs only if it exists
                                // and accepts this attachment.
                                if (DocumentSelectCommand != null && DocumentSelectCommand.CanExecute(item))
                                {
                                    DocumentSelectCommand.Execute(item);
                                }
                            };
                            #endregion

                            // No row is set, so the button uses row 0 beside the data container in
                            // column 0.
                            Grid.SetColumn(nextStepImgButton, 1);
                            panelContainer_Grid.Children.Add(nextStepImgButton);
                            #endregion

                            AttachmentsFrame.Content = panelContainer_Grid;


                            #region Tap Gesture

                            // Tapping anywhere on the frame runs the same command with the same
                            // attachment as the image button, giving two routes to the same page.
                            TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer
                            {
                                Command = DocumentSelectCommand,
                                CommandParameter = item,
                                NumberOfTapsRequired = 1,
                            };

                            AttachmentsFrame.GestureRecognizers.Add(gestureRecognizer);

                            #endregion

                            // Places the frame in the row added for it at the top of this loop,
                            // then advances the index.
                            Grid.SetRow(AttachmentsFrame, i);
                            PersonalDocumentContent.Children.Add(AttachmentsFrame);
                            i++;
                        }
                    }
                    else
                    {
                        PersonalDocumentContent = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during the build leaves PersonalDocumentContent holding a partly
                // filled grid, with rows only for the attachments handled before the failure.
                LoggerService.LogException(ex, true);
            }
        }

        #endregion
    }
}
