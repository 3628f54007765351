/*
 * Holds one manager row and turns its two flags into localized Yes/No text for display.
 */
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// One manager assigned to a SOW requisition.
    /// </summary>
    public class SOWManagers
    {
        public string ReqOwnerName { get; set; }
        public string Role { get; set; }
        /// <summary>
        /// Shown through IsActiveText.
        /// </summary>
        public bool IsActive { get; set; }
        public bool? VisibleToServiceProvider { get; set; }

        /// <summary>
        /// Computed on each read. Only true gives "Yes", so both false and null show "No".
        /// </summary>
        public string VisibleToServiceProviderText
        {
            get
            {
                if (VisibleToServiceProvider != true)
                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }

        /// <summary>
        /// A non-nullable flag: false gives "No" and true gives "Yes".
        /// </summary>
        public string IsActiveText
        {
            get
            {
                if (!IsActive)
                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }
    }
}
