/*
 * Bundles one updated proxy manager with the out-of-office and email flags.
 */
namespace CalbeNex.Models
{
    public class UpdateProxyManagerSettingsData
    {
        public ProxyManager UpdatedProxyManager { get; set; }
        public bool IsOutOfOffice { get; set; }
        public bool CanReceiveEmails { get; set; }
        public bool ProxyAdded { get; set; }
    }
}
