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

        static void Dump(CalbeNex.Droid.AndroidHost host, string name) =>
            System.IO.File.WriteAllText("/tmp/inv/" + name + ".txt", host.Transcript + string.Join("\n", TestSession.Server.Received.Where(r => r.Operation == "LogErrorRequest").Select(r => r.Body)) + "\nOPS: " + string.Join(" ", TestSession.Server.Received.Select(r => r.Operation)));

        [Fact]
        public void MyInformation_Shows()
        {
            var host = TestSession.OpenMenu("information", "resource");
            Dump(host, "information");
        }

        [Fact]
        public void Documents_Show()
        {
            Dump(TestSession.OpenMenu("personaldocuments", "resource"), "personaldocs");
            Dump(TestSession.OpenMenu("requireddocuments", "supplier"), "requireddocs");
            Dump(TestSession.OpenMenu("diversitycertifications", "supplier"), "diversity");
            Dump(TestSession.OpenMenu("enrollment", "resource"), "enrollment");
            Dump(TestSession.OpenMenu("provisioningequipmentacknowledgement", "resource"), "equipment");
        }
    }
}
