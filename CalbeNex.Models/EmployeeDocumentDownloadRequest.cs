/*
 * Asks for an employee document download, adding no members to RequestBase.
 */
using System.Net.Http;

namespace CalbeNex.Models
{
    public class EmployeeDocumentDownloadRequest :RequestBase
    {
        
    }
}
