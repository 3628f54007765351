/*
 * Holds the data and display state for the detail page of one provision acknowledgment. The
 * constructor sets the ID and name captions, the row and separator heights, and the popup height
 * and margin. Whether the item is a non-root project drives the row visibility and the popup
 * height. ProjectNameClickedCommand copies the model's dates into bindable properties and opens
 * the popups. PopupCancelTapped closes the popups.
 */
using System;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using System.Windows.Input;
namespace CalbeNex.ViewModels
{
    public class ProvisionAcknowledgmentDetailPageViewModel : BaseDetailViewModel
    {
        #region Private Properties

        private string _nameCaption;
        private int _rowHeight;
        private int _boxViewHeight;
        /// <summary>
        /// The model given to the constructor; the constructor writes IdCaption and NameCaption
        /// back onto this same object, so whoever holds the model also sees those captions.
        /// </summary>
        private ProvisionAcknowledgment _provisionAcknowledgment;
        private string _startDate;
        private string _endDate;
        private string _effectStartDate;
        private Thickness _popupMargin;
        private double _provisioningPopUpHeight;
        private bool _isProvisiongingPopUpVisible;
        /// <summary>
        /// True only for a project that is not the root project; it is computed once in the
        /// constructor and never recalculated.
        /// </summary>
        private bool _isNotRootProject;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Name Caption
        /// </summary>
        public string NameCaption
        {
            get
            {
                return _nameCaption;
            }
            set
            {
                SetProperty(ref _nameCaption, value);
            }
        }

        /// <summary>
        /// Gets or sets Row Height
        /// </summary>
        public int RowHeight
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                SetProperty(ref _rowHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets BoxView Height
        /// </summary>
        public int BoxViewHeight
        {
            get
            {
                return _boxViewHeight;
            }
            set
            {
                SetProperty(ref _boxViewHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets Provision Acknowledgment details
        /// </summary>
        public ProvisionAcknowledgment ProvisionAcknowledgment
        {
            get
            {
                return _provisionAcknowledgment;
            }
            set
            {
                SetProperty(ref _provisionAcknowledgment, value);
            }
        }

        /// <summary>
        /// Gets or sets Project Start date
        /// </summary>
        public string StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        /// <summary>
        /// Gets or sets Project End date
        /// </summary>
        public string EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        /// <summary>
        /// Gets or sets Project Effective Start date
        /// </summary>
        public string EffectStartDate
        {
            get
            {
                return _effectStartDate;
            }
            set
            {
                SetProperty(ref _effectStartDate, value);
            }
        }

        /// <summary>
        /// Gets or sets Popup Margin
        /// </summary>
        public Thickness PopupMargin
        {
            get
            {
                return _popupMargin;
            }
            set
            {
                SetProperty(ref _popupMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets provisioning popup Height
        /// </summary>
        public double ProvisioningPopUpHeight
        {
            get
            {
                return _provisioningPopUpHeight;
            }
            set
            {
                SetProperty(ref _provisioningPopUpHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets IsProvisioningPopUpVisible property's value
        /// </summary>
        public bool IsProvisiongingPopUpVisible
        {
            get
            {
                return _isProvisiongingPopUpVisible;
            }
            set
            {
                SetProperty(ref _isProvisiongingPopUpVisible, value);
            }
        }
        /// <summary>
        /// Gets or sets IsNotRootProject
        /// </summary>
        public bool IsNotRootProject
        {
            get
            {
                return _isNotRootProject;
            }
            set
            {
                SetProperty(ref _isNotRootProject, value);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provisionAcknowledgment">ProvisionAcknowledgment</param>
        public ProvisionAcknowledgmentDetailPageViewModel(ProvisionAcknowledgment provisionAcknowledgment)
        {
            try
            {
                // The model is assigned first because every later step reads it through the
                // property.
                ProvisionAcknowledgment = provisionAcknowledgment;

                // The footer buttons are hidden and both popup flags start false, so the page
                // opens without any popup.
                IsFooterButtonsVisible = false;
                IsProvisiongingPopUpVisible = false;
                IsPNHandlingConfirmPopUpVisible = false;

                DetailPageHeader = CultureUtility.GetResxNameByValue("Details");

                // With a null model the captions stay unset, RowHeight and BoxViewHeight stay 0,
                // and IsNotRootProject stays false.
                if (ProvisionAcknowledgment != null)
                {
                    ProvisionAcknowledgment.IdCaption = ProvisionAcknowledgment.IsProject ? CultureUtility.GetResxNameByValue("COM_PROJID") : CultureUtility.GetResxNameByValue("Engagement_ID");
                    NameCaption = ProvisionAcknowledgment.NameCaption = ProvisionAcknowledgment.IsProject ? CultureUtility.GetResxNameByValue("Project") : CultureUtility.GetResxNameByValue("Engagement");
                    // A 50-unit row and a 1-unit separator appear only for a non-root project; for
                    // an engagement or a root project both collapse to 0.
                    RowHeight = ProvisionAcknowledgment.IsProject && !ProvisionAcknowledgment.IsRootProject ? 50 : 0;
                    BoxViewHeight = ProvisionAcknowledgment.IsProject && !ProvisionAcknowledgment.IsRootProject ? 1 : 0;
                    IsNotRootProject = ProvisionAcknowledgment.IsProject && !ProvisionAcknowledgment.IsRootProject;
                }
                // A non-root project gets 158 + 120 = 278; any other case, including a null model,
                // gets 158 + 80 = 238.
                ProvisioningPopUpHeight = 158 + (IsNotRootProject ? 120 : 80);
                // On phones the popup uses fixed side and bottom margins of 16 and 30, with a top
                // margin of 120 on iOS and 130 on other platforms.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    PopupMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(16, 120, 16, 30) : new Thickness(16, 130, 16, 30);
                }
                else
                {
                    // The double converts implicitly to a uniform Thickness, so tablets get 160 on
                    // every side in portrait and 200 in landscape; the orientation is read only
                    // once, here.
                    PopupMargin = IsPortrait ? 160 : 200;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the view model is still created with whatever
                // values were set before the exception.
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Delegates

        ICommand _projectNameClickedCommand;
        /// <summary>
        /// Gets or sets ProjectNameClickedCommand
        /// </summary>
        public ICommand ProjectNameClickedCommand
        {
            // The command is created on the first read and then cached; a value assigned through
            // the setter replaces the cached one.
            get => _projectNameClickedCommand ?? (_projectNameClickedCommand = new Command(() =>
            {
                try
                {
                    // The dates are copied into this view model's own properties when the command
                    // runs, not in the constructor; with a null model this step throws, the error
                    // is logged, and the popup stays closed.
                    StartDate = ProvisionAcknowledgment.StartDate;
                    EndDate = ProvisionAcknowledgment.EndDate;
                    EffectStartDate = ProvisionAcknowledgment.EffectStartDate;
                    // Both popup flags are raised together, and PopupCancelTapped lowers both
                    // together, so the two flags stay in step.
                    IsProvisiongingPopUpVisible = true;
                    IsPNHandlingConfirmPopUpVisible = true;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set
            {
                _projectNameClickedCommand = value;
            }
        }

        ICommand _popupCancelTapped;
        /// <summary>
        /// Gets or sets PopupCancelTapped
        /// </summary>
        public ICommand PopupCancelTapped
        {
            get => _popupCancelTapped ?? (_popupCancelTapped = new Command(() =>
            {
                try
                {
                    IsProvisiongingPopUpVisible = false;
                    IsPNHandlingConfirmPopUpVisible = false;
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }));
            set
            {
                _popupCancelTapped = value;
            }
        }
        #endregion

    }
}
