using Xamarin.Forms;
using CalbeNex.ViewModels;
namespace CalbeNex.IServices
{
    /// <summary>
    /// Defines a contract for binding ViewModels to corresponding views.
    /// </summary>
    public interface IViewLocator
    {
        /// <summary>
        /// Returns a View corresponding to a ViewModel with all necessary wirings to VM.
        /// </summary>
        Page CreateAndBindPageFor<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel;


        /// <summary>
        /// Returns a View corresponding to a ViewModel with all necessary wirings to VM.
        /// </summary>
        Page CreateAndBindPageFor<TViewModelBindingContext, TViewModelPageLocator>(TViewModelBindingContext bindingContextViewModel, TViewModelPageLocator pageLocatorViewModel) where TViewModelBindingContext : BaseViewModel
                                                                                                                                                                   where TViewModelPageLocator : BaseViewModel;


        /// <summary>
        /// Returns a View corresponding to a ViewModel with all necessary wirings to VM.
        /// </summary>
        ContentView CreateAndBindContentViewFor<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel;

        /// <summary>
        /// Returns a View corresponding to a ViewModel with all necessary wirings to VM.
        /// </summary>
        ContentView CreateAndBindContentViewFor<TViewModelBindingContext, TViewModelPageLocator>(TViewModelBindingContext bindingContextViewModel, TViewModelPageLocator pageLocatorViewModel)
                                                                                                                                                                   where TViewModelBindingContext : BaseViewModel
                                                                                                                                                                   where TViewModelPageLocator : BaseViewModel;

        /// <summary>
        /// Returns a View type for provided ViewModel.
        /// </summary>
        System.Type FindPageForViewModel<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel;
    }
}
