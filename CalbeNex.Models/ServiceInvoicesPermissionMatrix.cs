namespace CalbeNex.Models
{
    /// <summary>
    /// Service-invoice permission for the current role; defaults to false.
    /// </summary>
    public class ServiceInvoicesPermissionMatrix
    {
        public bool ServiceInvoiceVetoLine { get; set; }
    }
}
