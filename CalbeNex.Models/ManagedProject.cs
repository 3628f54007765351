/*
 * Holds a managed project's show flag, ID, name and goal spend text, and exposes a read-only
 * display form of the ID that hides values that are not positive.
 */
namespace CalbeNex.Models
{
    /// <summary>
    /// ManagedProject
    /// </summary>
    public class ManagedProject
    {
        /// <summary>        
        /// Gets/sets ShowManagedProject 
        /// </summary>
        public bool ShowManagedProject { get; set; }

        /// <summary>        
        /// Gets/sets ManagedProjectID 
        /// </summary>
        public int ManagedProjectID { get; set; }

        /// <summary>        
        /// Gets/sets ManagedProjectName 
        /// </summary> 
        public string ManagedProjectName { get; set; }

        /// <summary>        
        /// Gets/sets GoalSpendWithCurrencyCode 
        /// </summary>
        public string GoalSpendWithCurrencyCode { get; set; }

        /// <summary>
        /// Computed from ManagedProjectID on every read. For example, 0 or -3 gives an empty string
        /// and 42 gives "42".
        /// </summary>
        public string DisplyManagedProjectID
        {
            get
            {
                if (ManagedProjectID <= 0)
                {
                    return string.Empty;
                }
                else
                {
                    return ManagedProjectID.ToString();
                }
            }
        }

    }
}
