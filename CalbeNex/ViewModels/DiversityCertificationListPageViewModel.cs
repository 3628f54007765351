namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Locates the DiversityCertificationListPage; the page binds to the DocumentsListPageViewModel
    /// it is opened with.
    /// </summary>
    public class DiversityCertificationListPageViewModel : BaseListViewModel
    {
    }
}
