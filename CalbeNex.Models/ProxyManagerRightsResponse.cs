/*
 * Returns the rights matrix rows, each a ProxyManagerRightsMatrix.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class ProxyManagerRightsResponse : ResponseBase
    {
        public ObservableCollection<ProxyManagerRightsMatrix> ProxyManagerRightsMatrices { get; set; }
    }
}
