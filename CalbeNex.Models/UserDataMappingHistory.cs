using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// One role (user type and client) the signed-in person may switch to.
    /// </summary>
    public class UserDataMappingHistory
    {
        public Guid UserID { get; set; }
        public int ZCWUserID { get; set; }
        public int UserTypeID { get; set; }
        public string GlobalClientName { get; set; }
    }
}
