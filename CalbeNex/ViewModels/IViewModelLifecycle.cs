using System.Threading.Tasks;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Implementations return a Task, so callers can await setup before first display and cleanup
    /// after dismissal.
    /// </summary>
    public interface IViewModelLifecycle
    {
        /// <summary>
        /// Invoked right before the page this view model is bound to,
        /// has appeared for first time.
        /// </summary>
        Task BeforeFirstShown();

        /// <summary>
        /// Invoked after the page this view model is bound to, was dismissed.
        /// </summary>
        Task AfterDismissed();
    }
}
