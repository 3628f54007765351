namespace CalbeNex.Models
{
    /// <summary>
    /// Staff-augmentation requisition permission for the current role; defaults to false.
    /// </summary>
    public class SAPermissionMatrix
    {
        public bool SAReqExtendOffer { get; set; }
    }
}
