using CalbeNex.Common.Enums;

namespace CalbeNex.Common
{
    /// <summary>
    /// Enrollment and project values compared with the IDs the backend sends.
    /// </summary>
    public static class TelnotraConstants
    {
        /// <summary>The enrollment step IDs (EnrollmentStepInfo.EnrollmentStepID), in the order of <see cref="EnrollmentStepsProgressSections"/>.</summary>
        public enum EnrollmentSteps
        {
            Welcome = EnrollmentStepsProgressSections.WELCOME,
            Contact = EnrollmentStepsProgressSections.CONTACTINFO,
            Personal = EnrollmentStepsProgressSections.PERSONALINFO,
            EmploymentVerficationSelection = EnrollmentStepsProgressSections.EMPLOYEEINFO,
            Emergency = EnrollmentStepsProgressSections.EMERGENCYINFO,
            Tax = EnrollmentStepsProgressSections.TAXINFO,
            Payment = EnrollmentStepsProgressSections.PAYMENTINFO,
            Background = EnrollmentStepsProgressSections.BACKGROUNDINFO,
            DocuSign = EnrollmentStepsProgressSections.SIGNDOCS,
            BenefitsAcknowledge = EnrollmentStepsProgressSections.BENEFITSACKNOWLEDGEMENT,
            PersonalDocument = EnrollmentStepsProgressSections.PERSONALDOCUMENTS,
            OfferLetter = EnrollmentStepsProgressSections.OFFERLETTER,
            Dependents = 13
        }

        /// <summary>The enrollment status IDs (EnrollmentTemplateInfo.EnrollmentStatusID).</summary>
        public enum EnrollmentStatusEnum
        {
            STARTED = EnrollmentStatus.InProgress
        }

        /// <summary>The enrollment status IDs of an enrolled resource.</summary>
        public enum EnrollmentStatusType
        {
            Active = EnrollmentStatus.Completed
        }

        /// <summary>The project status IDs (ProjStatusID).</summary>
        public enum ProjectStatusID
        {
            Open = ProjectStatusType.Active
        }
    }
}
