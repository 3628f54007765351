// Sign-in jobs from the app's start, through the host stand-in.
using CalbeNex.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeNex.Tests
{
    [Collection("Forms")]
    public class SignInTests
    {
        [Fact]
        public void FirstStart_OffersTheUsAndEuDataCentres()
        {
            var page = AndroidHost.Start().Show();

            Assert.Contains("== SelectDataCentrePage", page);
            Assert.Contains("SelectDataCentreUS: United States", page);
            Assert.Contains("SelectDataCentreEU: Europe", page);
        }
    }
}
