/*
 * One possible note recipient: a name, role and email address, plus the share-with IDs and the
 * user ID and type that identify them.
 */
namespace CalbeNex.Models
{
    public class NoteEmailTo
    {
        public string Name { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Role { get; set; }

        public string EmailAddress { get; set; }

        public int ShareWithID
        {
            get; set;
        }
        public string VendorName { get; set; }
        public string ManagerRoleType { get; set; }
        public int MELBETOUserID { get; set; }
        public int UserTypeID { get; set; }
        public int ShareWithSubID { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// Sits on every row, so a paged query can give the overall number of matches next to each
        /// page entry.
        /// </summary>
        public int TotalCount { get; set; }
    }
}
