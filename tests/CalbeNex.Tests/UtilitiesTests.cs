// Rules of CalbeNex.Utilities that the jobs rest on: the short-value encoding, the
// strings read by key, and the culture conversions that filters and amounts go through.
using System.Globalization;
using System.Threading;
using CalbeNex.Droid.Culture;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xunit;

namespace CalbeNex.Tests
{
    /// <summary>
    /// xUnit runs the classes of one named collection one after another, so this class's global
    /// DependencyService registration and its culture changes don't overlap with other tests in the
    /// "Forms" collection.
    /// </summary>
    [Collection("Forms")]
    public class UtilitiesTests
    {
        public UtilitiesTests()
        {
            FormsStandIn.Start();
            // xUnit builds a new instance per test, so this registration is in place before every
            // test, and the ILocalization lookup in the conversion test resolves to it.
            DependencyService.Register<ILocalization, CultureImplementation>();
        }

        [Fact]
        public void EncryptDecryptUtility_RoundTripsAndGivesNothingForAnOverLongValue()
        {
            string error = string.Empty;
            // The padded input still decrypts to "4321", so the spaces around it don't come back.
            string encoded = EncryptDecryptUtility.Encrypt(" 4321 ", ref error);
            Assert.Equal(8, encoded.Length);
            Assert.Equal("4321", EncryptDecryptUtility.Decrypt(encoded, ref error));
            // A 27-character value gives an empty result, and the check below shows the error text
            // stays empty, so callers can't tell this case apart by the error.
            Assert.Equal(string.Empty, EncryptDecryptUtility.Encrypt(new string('x', 27), ref error));
            Assert.Equal(string.Empty, error);
        }

        [Fact]
        public void GetResxNameByValue_ReadsTheEnglishTextAndMarksTitles()
        {
            Assert.Equal("OK", CultureUtility.GetResxNameByValue("Btn_OK"));
            // With true, the text read for the key gets ": " appended.
            Assert.Equal("Status: ", "Status".GetResxNameByValue(true));
            // A key with no entry comes back unchanged.
            Assert.Equal("No_Such_Key", CultureUtility.GetResxNameByValue("No_Such_Key"));
        }

        [Fact]
        public void Conversions_ReadTheUsersCultureAndWriteEnglish()
        {
            // The thread's culture is saved because it would otherwise leak into later tests run
            // on this thread.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE, "1.234,5" loses its group dot and its comma becomes a point, giving
                // "1234.5".
                Assert.Equal("1234.5", CultureUtility.GetDecimalValueInEnglish("1.234,5"));
                Assert.Equal(12.5m, CultureUtility.ConvertSpecificLanguageToEnglishForNumber("12,5"));
                Assert.Equal("12,50", CultureUtility.GetDecimalValueCultureWiseForDisplay(12.5m, 0));
                Assert.Equal(-2.5, CultureUtility.ConvertDoubleInUS("-2,5"));
                // Under de-DE, "10" and "9,5" fail the check, and a message is set.
                Assert.False(EntryTextValidation.ValidateMaxMin("10", "9,5", false, out string error));
                Assert.NotEqual(string.Empty, error);

                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal("1234.5", CultureUtility.GetDecimalValueInEnglish("1,234.5"));
                // A culture named apart from the thread's is cleaned and read by its own separators.
                Assert.Equal(12.5m, DependencyService.Get<ILocalization>().GetCultureValue("12,5", "de-DE"));
                // With true, the values are read as en-US dates, and 01/31 against 02/01 passes
                // with no message.
                Assert.True(EntryTextValidation.ValidateMaxMin("01/31/2024", "02/01/2024", true, out error));
                Assert.Equal(string.Empty, error);

                // A culture the conversions don't list keeps the number as it is.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
                // en-GB keeps the point and both decimals.
                Assert.Equal("12.50", CultureUtility.GetDecimalValueCultureWise("12.50"));
                Assert.Equal("12.50", CultureUtility.GetDecimalValueCultureWiseForDisplay(12.5m, 0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
