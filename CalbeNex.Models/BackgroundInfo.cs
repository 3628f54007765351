using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    /// <summary>
    /// Background history sections with a visibility flag for each.
    /// </summary>
    public class BackgroundInfo
    {
        public BackgroundInfo()
        {
            // All sections except CompletedDocumentInfo start non-null.
            EducationHistoryInfo = new EducationHistoryInfo();
            EmploymentHistoryInfo = new EmploymentHistoryInfo();
            ResourceLicenseInfo = new ResourceLicenseInfo();
            ReferencesInfo = new ReferencesInfo();
            MotorVehicleInfo = new MotorVehicleInfo();            
        }

        public EducationHistoryInfo EducationHistoryInfo { get; set; }
        public EmploymentHistoryInfo EmploymentHistoryInfo { get; set; }
        public MotorVehicleInfo MotorVehicleInfo { get; set; }

        /// <summary>
        /// A hidden section is not shown and not required.
        /// </summary>
        public bool VisibleEducationHistory { get; set; }
        public bool VisibleEmploymentHistory { get; set; }
        public bool VisibleMotorVehicleHistory{ get; set; }
        public bool VisibleResourceLicense { get; set; }
        public bool VisibleReferences { get; set; }
        /// <summary>
        /// Set when every visible section is done.
        /// </summary>
        public bool IsBackGroundInformationSectionsCompleted { get; set; }
        public int EnrollmentStatusID { get; set; }
        public ResourceLicenseInfo ResourceLicenseInfo{ get; set; }
        public ReferencesInfo ReferencesInfo { get; set; }
        public CompletedDocumentInfo CompletedDocumentInfo { get; set; }

        /// <summary>
        /// Gets or sets the x doc API key.
        /// </summary>
        /// <value>
        /// The x doc API key.
        /// </value>
        public string xDocApiKey { get; set; }

        /// <summary>
        /// Gets or sets the x doc API value.
        /// </summary>
        /// <value>
        /// The x doc API value.
        /// </value>
        public string xDocApiValue { get; set; }

        /// <summary>
        /// The worker's acknowledgment for the background section.
        /// </summary>
        public bool BackgroundAcknowledgment { get; set; }
    }
}
