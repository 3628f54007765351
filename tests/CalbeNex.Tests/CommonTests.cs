// Rules of CalbeNex.Common that the jobs rest on: the settings that point the app at
// its server, and the encoding of customised field values sent to it.
using System;
using CalbeNex.Common;
using CalbeNex.Utilities;
using Xunit;

namespace CalbeNex.Tests
{
    public class CommonTests
    {
        [Fact]
        public void CryptographyHelper_RoundTripsWithAFreshIVEachTime()
        {
            string first = CryptographyHelper.EncryptStringIncludeIV("123-45-6789");
            string second = CryptographyHelper.EncryptStringIncludeIV("123-45-6789");
            Assert.NotEqual(first, second);
            Assert.NotEqual("123-45-6789", first);
            Assert.Equal("123-45-6789", CryptographyHelper.DecryptStringIVAppended(first));
            Assert.Equal("123-45-6789", CryptographyHelper.DecryptStringIVAppended(second));
        }

        [Fact]
        public void TelnotraSettings_ServiceUrlsPointAtTheLoopbackServer()
        {
            var url = new Uri(TelnotraSettings.ServicesURl.USServiceURL);
            Assert.Equal("127.0.0.1", url.Host);
            Assert.EndsWith("/", TelnotraSettings.ServicesURl.EUServiceURL);
            string port = Environment.GetEnvironmentVariable(TelnotraSettings.ServerPortVariable);
            if (!string.IsNullOrEmpty(port))
            {
                Assert.Equal(int.Parse(port), url.Port);
            }
        }
    }
}
