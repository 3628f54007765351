/*
 * Holds one service provider name string for an SOW engagement.
 */
using System;

namespace CalbeNex.Models
{
    public class SOWEngagementServiceProvider
    {
        public String ServiceProviderName { get; set; }
    }
}
