// My information, enrollment and documents jobs (JOBS.md #13, 40, 45, 46), each from sign-in and its left-menu entry.
using System.Linq;
using Xunit;

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class ProfileDocumentTests
    {
        static string LastBody(string operation) =>
            TestSession.Server.Received.LastOrDefault(r => r.Operation == operation).Body ?? "";

        [Fact]
        public void Enrollment_GoesFromWelcomeToContactInformationAndSavesIt()
        {
            var host = TestSession.OpenMenu("enrollment", "resource");
            Assert.Contains("Welcome to Northwind Health, Rita", host.Show());
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("ContactInfoLastNameEntry: \"Chen\"", host.Show());
            host.Run("type ContactInfoCityEntry Boston");
            host.Run("type ContactInfoCountyEntry Suffolk");
            host.Run("tap BaseEnrollmentNextButton");
            Assert.Contains("Boston", LastBody("SaveContactInfoRequest"));
        }

        [Fact]
        public void PersonalDocuments_ListsTheResourcesAttachments()
        {
            var page = TestSession.OpenMenu("personaldocuments", "resource").Show();
            Assert.Contains("Document: passport.pdf", page);
            Assert.Contains("Description: University degree", page);
        }

        [Fact]
        public void RequiredDocuments_ListsTheSuppliersDocuments()
        {
            var page = TestSession.OpenMenu("requireddocuments", "supplier").Show();
            Assert.Contains("Document: Certificate of Insurance | Entity: Ortiz Staffing | Signed Date: 02/14/2026 | Status: Approved", page);
        }

        [Fact]
        public void DiversityCertifications_ListsThem()
        {
            var page = TestSession.OpenMenu("diversitycertifications", "supplier").Show();
            Assert.Contains("Document: Minority Business Certificate | Description: Uploaded for review | Selected: Pending", page);
        }

        [Fact]
        public void ProjectAndPendingDocuments_ListTheResourcesProjects()
        {
            var page = TestSession.OpenMenu("projectdocuments", "resource").Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Status: Active", page);
            page = TestSession.OpenMenu("pendingdocuments", "resource").Show();
            Assert.Contains("Project: Data Center Move | Version: 1 | Status: Active | COM_ENROLLSTATUS: In Progress | 2 | Pending Documents", page);
            Assert.Contains("\"IsPendingDocuments\":true", LastBody("GetEnrollmentListByDivisionRequest"));
        }
    }
}
