using System.Collections.Generic;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <seealso cref="CalbeNex.Models.ResponseBase" />
    public class RequisitionCompetenciesResponse : ResponseBase
    {
        /// <summary>
        /// The requisition competencies
        /// </summary>
        private List<RequisitionCompetency> requisitionCompetencies;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisitionCompetenciesResponse"/> class.
        /// </summary>
        public RequisitionCompetenciesResponse()
        {
            // Starts empty, so a page without competencies binds as an empty list.
            requisitionCompetencies = new List<RequisitionCompetency>();
        }

        /// <summary>
        /// Gets or sets the requisition competencies.
        /// </summary>
        /// <value>The requisition competencies.</value>
        public List<RequisitionCompetency> RequisitionCompetencies
        {
            get { return requisitionCompetencies; }
            set
            {
                requisitionCompetencies = value;

            }
        }

        /// <summary>
        /// Gets or sets the size of the record.
        /// </summary>
        /// <value>The size of the record.</value>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// One competency row; the required flag is turned into localized text for display.
    /// </summary>
    public class RequisitionCompetency
    {
        /// <summary>
        /// Gets or sets the competency identifier.
        /// </summary>
        /// <value>The competency identifier.</value>
        public int CompetencyID { get; set; }

        /// <summary>
        /// Gets or sets the name of the competency.
        /// </summary>
        /// <value>The name of the competency.</value>
        public string CompetencyName { get; set; }

        /// <summary>
        /// Gets or sets the minimum years experience.
        /// </summary>
        /// <value>The minimum years experience.</value>
        public int MinYearsExperience { get; set; }

        /// <summary>
        /// Gets or sets the competency level.
        /// </summary>
        /// <value>The competency level.</value>
        public string CompetencyLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RequisitionCompetency"/> is required.
        /// </summary>
        /// <value><c>true</c> if required; otherwise, <c>false</c>.</value>
        public bool Required { get; set; }


        /// <summary>
        /// Gets the required text.
        /// </summary>
        /// <value>The required text.</value>
        public string RequiredText
        {
            // The flag becomes the localized "Yes" or "No" text, so the view never shows a raw
            // boolean.
            get
            {
                if (!Required)

                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }
        
    }
}
