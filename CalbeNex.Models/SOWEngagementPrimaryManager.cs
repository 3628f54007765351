/*
 * Holds one primary manager name string for an SOW engagement.
 */
using System;

namespace CalbeNex.Models
{
    public class SOWEngagementPrimaryManager 
    {
        public String PrimaryManager { get; set; }      
    }
}
