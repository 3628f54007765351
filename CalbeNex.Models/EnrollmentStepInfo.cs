/*
 * Describes one enrollment step: its order, panels, configuration and proceed-button settings,
 * plus five state and color values. Most members are auto-properties that store values directly,
 * while the last-step, completed, current-step and two color properties keep private backing
 * fields and write them through ModelBase's SetProperty, passing their own names through nameof so
 * a rename keeps the name in step.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class EnrollmentStepInfo:ModelBase
    {
        
        /// <summary>
        /// Backing fields for the five properties below; assign through those properties, since
        /// writing a field directly skips the SetProperty call.
        /// </summary>
        private bool _isLastStep;
        private bool _isStepCompleted;
        private bool _isCurrentStep;
        private string _bubbleStyleColor;
        private string _boxViewStyleColor;

        public int EnrollmentStepID { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public short Order { get; set; }
        public bool StatusTrigger { get; set; }
        public bool IsPartOfProgress { get; set; }
        public List<EnrollmentPanelInfo> EnrollmentPanelInfoList { get; set; }
        public bool DisplayProceedToOrCompleteButton { get; set; }
        public bool IsStepConfigured { get; set; }
        /// <summary>
        /// Nullable, so null is kept apart from false.
        /// </summary>
        public bool? IsSignDocsInfoComplete { get; set; }
        public string BackgroundInfoStatus { get; set; }
        public string ProceedToButtonCaption { get; set; }
        /// <summary>
        /// Also present on EnrollmentTemplateInfo; this class does not keep the two in step.
        /// </summary>
        public int CurrentEnrollmentStepID { get; set; }
                
        public bool IsLastStep
        {
            get { return _isLastStep; }
            set { SetProperty(ref _isLastStep, value, nameof(IsLastStep)); }
        }

        public bool IsStepCompleted
        {
            get { return _isStepCompleted; }
            set { SetProperty(ref _isStepCompleted, value, nameof(IsStepCompleted)); }
        }

        public bool IsCurrentStep
        {
            get { return _isCurrentStep; }
            set
            {
                SetProperty(ref _isCurrentStep, value, nameof(IsCurrentStep));
            }
        }

        public string BubbleStyleColor
        {
            get { return _bubbleStyleColor; }
            set {
                SetProperty(ref _bubbleStyleColor, value, nameof(BubbleStyleColor));
            }
        }

        public string BoxViewStyleColor
        {
            get { return _boxViewStyleColor; }
            set { SetProperty(ref _boxViewStyleColor, value, nameof(BoxViewStyleColor)); }
        }
       
    }
}
