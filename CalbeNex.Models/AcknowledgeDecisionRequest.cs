/*
 * Request sending two maps from string keys to int values, AcknowledgeIDs and NotReturnedIDs, both
 * null until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
   public class AcknowledgeDecisionRequest:RequestBase
    {
        public Dictionary<string, int> AcknowledgeIDs { get; set; }
         public Dictionary<string, int> NotReturnedIDs { get; set; }

    }
}
