namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The left menu's Information page (InformationPage).
    /// </summary>
    public class InformationPageViewModel : BaseViewModel
    {
        #region Constructor
        public InformationPageViewModel() : base()
        {
        }
        #endregion
    }
}
