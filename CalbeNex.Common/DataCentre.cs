namespace CalbeNex.Common
{

    /// <summary>
    /// Data Centre determines the around the world locations TELNOTRA has a datacentre setup for the US as well as 
    /// in the EU. Depending on this determination, different infomation can be displayed, or not display for the 
    /// application in either the US or the EU.
    /// </summary>
    public class DataCentre
    {
        /// <summary>
        /// Data Centre constant indicator used inside application to determine if the application is making
        /// a call to services in the US data centre.
        /// </summary>
        public const string US = "US";

        /// <summary>
        /// Data Centre constant indicator used inside application to determine if the application is making
        /// a call to services in the EU data centre.
        /// </summary>
        public const string EU = "EU";
    }
}
