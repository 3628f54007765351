/*
 * View model for a single requisition step, holding the captions, visibility flags and icon state
 * that a page binds to. The constructor stores the requisition, type and tab IDs, which stay fixed
 * for the instance. ToggleExpandCollapseCommand sends those IDs with the logged-on user to the
 * host service to fetch history details. On success it fills UpdatedBy and UpdatedOnDate, and on
 * failure it shows a message. Whatever the response, the same command flips the expanded state and
 * the icon's rotation and opacity. Every property setter goes through SetProperty, so bound
 * controls are notified of changes.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.CoreServices;

namespace CalbeNex.ViewModels
{
    public class RequisitionStepPageViewModel : BaseDetailViewModel
    {

        #region Private Members #####################################################################
        /// <summary>
        /// Set only by the constructor; together with the two fields below it identifies which
        /// history record the toggle command requests.
        /// </summary>
        private int StepTabID;
        private int StepReqID;
        private int StepReqTypeID;
        private bool _isVisibleShadowFrame;
        private bool _isVisibleNormalFrame;
        private bool _isVisibleExpandableIcon;
        private bool _isFrameExpanded;
        private string _stepNameCaption;
        private string _stepValueCaption;
        private string _updatedOnDate;
        private string _updatedBy;
        /// <summary>
        /// Starts at 90 with opacity 1, which matches what the toggle command assigns for the
        /// collapsed state, since IsFrameExpanded starts false.
        /// </summary>
        private int _imageRotation = 90;
        private double _imageOpacity = 1;
        private string _stepImageName;
        private double _stepImageOpacity = 1.0;
        private Color _stepNamesColor;
        private ICommand _toggleExpandCollapseCommand;

        #endregion ###################################################################################

        public bool IsVisibleShadowFrame
        {
            get => _isVisibleShadowFrame;
            set => SetProperty(ref _isVisibleShadowFrame, value);
        }

        public bool IsVisibleNormalFrame
        {
            get => _isVisibleNormalFrame;
            set => SetProperty(ref _isVisibleNormalFrame, value);
        }
        public bool IsVisibleExpandableIcon
        {
            get => _isVisibleExpandableIcon;
            set => SetProperty(ref _isVisibleExpandableIcon, value);
        }


        /// <summary>
        /// Flipped by ToggleExpandCollapseCommand and used there to choose ImageRotation and
        /// ImageOpacity.
        /// </summary>
        public bool IsFrameExpanded
        {
            get => _isFrameExpanded;
            set => SetProperty(ref _isFrameExpanded, value);
        }

        public int ImageRotation
        {
            get => _imageRotation;
            set => SetProperty(ref _imageRotation, value);
        }

        public double ImageOpacity
        {
            get => _imageOpacity;
            set => SetProperty(ref _imageOpacity, value);
        }

        public string StepNameCaption
        {
            get => _stepNameCaption;
            set => SetProperty(ref _stepNameCaption, value);
        }

        public string StepValueCaption
        {
            get => _stepValueCaption;
            set => SetProperty(ref _stepValueCaption, value);
        }

        public string UpdatedOnDate
        {
            get => _updatedOnDate;
            set => SetProperty(ref _updatedOnDate, value);
        }

        public string UpdatedBy
        {
            get => _updatedBy;
            set => SetProperty(ref _updatedBy, value);
        }

        public string StepImageName
        {
            get => _stepImageName;
            set => SetProperty(ref _stepImageName, value);
        }

        public double StepImageOpacity
        {
            get => _stepImageOpacity;
            set => SetProperty(ref _stepImageOpacity, value);
        }

        public Color StepNamesColor
        {
            get => _stepNamesColor;
            set => SetProperty(ref _stepNamesColor, value);
        }

        #region RequisitionStepPageViewModel #########################################################

        /// <summary>
        /// All IDs default to 0 when omitted, and they are sent as given in the history request.
        /// </summary>
        public RequisitionStepPageViewModel(int ReqId = 0, int ReqTypeID = 0, int TabID = 0) : base()
        {
            try
            {
                StepReqID = ReqId;
                StepReqTypeID = ReqTypeID;
                StepTabID = TabID;
            }
            catch (Exception e) { LoggerService.LogException(e, true); }
        }
        #endregion ###################################################################################

        #region ICommand ToggleExpandCollapseCommand ###################################################
        public ICommand ToggleExpandCollapseCommand
        {
            // The command is built on first access and cached in the backing field, so later reads
            // return the same instance unless the setter replaces it.
            get => _toggleExpandCollapseCommand ?? (_toggleExpandCollapseCommand = new Command(
                obj => 
                {
                    try
                    {
                        // Cleared only in the finally block of the response callback, so it marks
                        // the history request as in progress.
                        IsBusy = true;
                        
                        //call an endpoint to get data when the user tries to expand the history
                        //let's define the request
                        SOWRequisitionHistoryInfoRequest req = new SOWRequisitionHistoryInfoRequest()
                        {
                            LoggedonUser = App.UserSession.LoggedonUser,
                            ReqID = this.StepReqID,
                            ReqTypeID = this.StepReqTypeID,
                            TabID = this.StepTabID
                        };

                        // The request name string is passed alongside the typed request and
                        // response. Success and failure are handled inside the callback rather
                        // than by the surrounding try.
                        ServiceCaller.CallHostService<SOWRequisitionHistoryInfoRequest, SOWRequisitionHistoryInfoResponse>(req, "SOWRequisitionHistoryInfoRequest", 
                            response => 
                            {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        UpdatedBy = response.UpdatedBy;
                                        UpdatedOnDate = response.UpdatedOnFormatted;
                                    }
                                    else
                                    {
                                        // The whole response object is handed to the dialog
                                        // service with an empty second argument, and the history
                                        // fields keep their previous values.
                                        DialogService.ShowMessage(response, "");

                                    }
                                }
                                catch (Exception e) { LoggerService.LogException(e, true); }
                                finally { IsBusy = false; }
                            });

                        // The toggle does not depend on the response outcome. The request is also
                        // sent when collapsing, not only when expanding.
                        IsFrameExpanded = !IsFrameExpanded;
                        // Collapsed to expanded gives -90 and 0.5. Toggling again restores 90 and
                        // 1.
                        ImageRotation = (IsFrameExpanded) ? -90 : 90;
                        ImageOpacity = (IsFrameExpanded) ? 0.5 : 1;
                    }
                    catch (Exception e) { LoggerService.LogException(e, true); }
                }
                , _ => IsVisibleExpandableIcon));
            // Assigning a command replaces the cached instance, and the getter then returns the
            // assigned one instead of building its own.
            set => _toggleExpandCollapseCommand = value;
        }
        #endregion ###################################################################################

    }
}
