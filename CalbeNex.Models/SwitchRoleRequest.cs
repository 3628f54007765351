/*
 * Request to switch a user to another role, sent with the device token and ID.
 */
using System;

namespace CalbeNex.Models
{
    public class SwitchRoleRequest : RequestBase
    {
        public Guid UserID { get; set; }

        public int UserRoleID { get; set; }

        public string DeviceToken { get; set; }

        public string DeviceID { get; set; }
    }
}
