/*
 * Request naming several attachments by string ID for one object ID.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class RetrieveArchivedFileRequest : RequestBase
    {
        public List<string> attachmentIDs { get; set; }
        public int objectID { get; set; }
    }
}
