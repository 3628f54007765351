using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The left menu's Information page (InformationPage): the resource's own information, shown and
    /// saved section by section through the enrollment steps (contact, personal, employment
    /// verification, emergency, tax, payment, background...), with their left step menu.
    /// </summary>
    public class InformationPageViewModel : BaseEnrollmentPageViewModel
    {
        #region Constructor
        public InformationPageViewModel() : base()
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Information");
        }
        #endregion
    }
}
