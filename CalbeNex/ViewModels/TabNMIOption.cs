namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The "more info" tabs of the service invoice line item detail: the detail itself (0, shown
    /// first) and the view history tab (TabID 44).
    /// </summary>
    public enum TabNMIOption
    {
        Detail = 0,
        ViewHistory = 44
    }
}
