namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Res Doc Sign Page View Model (ResDocSignPage, the DocuSign signing page).
    /// </summary>
    public class ResDocSignPageViewModel : BaseViewModel
    {
    }
}
