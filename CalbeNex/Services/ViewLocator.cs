/*
 * Turns a view model into a view by the name of its runtime type. In the two-argument Create
 * methods, the page-locator view model picks the type through FindViewType, and the other view
 * model becomes the BindingContext. The one-argument forms pass the same view model for both
 * roles. The candidate types come from one scan of this assembly, made in the static initialiser,
 * so a view defined elsewhere is never found. FindPageForViewModel returns the Page type without
 * creating it.
 */
using System;
using System.Linq;
using System.Reflection;
using CalbeNex.IServices;
using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.Services
{
    /// <summary>
    /// Finds the view of a view model by name in the CalbeNex assembly: XxxPageViewModel gives the
    /// page or content view XxxPage; another XxxViewModel gives Xxx, XxxPage, XxxView or
    /// XxxContentView. The view is created with its parameterless constructor and gets the view
    /// model as its BindingContext.
    /// </summary>
    public class ViewLocator : IViewLocator
    {
        #region Private Members

        private const string ViewModelSuffix = "ViewModel";

        /// <summary>
        /// Only concrete VisualElement types are kept here. Each lookup later narrows them to Page
        /// or ContentView, so one cached array serves both kinds.
        /// </summary>
        private static readonly Type[] viewTypes = typeof(ViewLocator).GetTypeInfo().Assembly.DefinedTypes
            .Where(t => !t.IsAbstract && typeof(VisualElement).GetTypeInfo().IsAssignableFrom(t))
            .Select(t => t.AsType())
            .ToArray();

        #endregion

        #region IViewLocator

        public Page CreateAndBindPageFor<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel
        {
            return CreateAndBindPageFor(viewModel, viewModel);
        }

        public Page CreateAndBindPageFor<TViewModelBindingContext, TViewModelPageLocator>(TViewModelBindingContext bindingContextViewModel, TViewModelPageLocator pageLocatorViewModel)
            where TViewModelBindingContext : BaseViewModel
            where TViewModelPageLocator : BaseViewModel
        {
            // Activator needs a public parameterless constructor on the view. The cast holds
            // because FindViewType only returns types assignable to the requested kind.
            var page = (Page)Activator.CreateInstance(FindViewType(pageLocatorViewModel, typeof(Page)));
            page.BindingContext = bindingContextViewModel;
            return page;
        }

        public ContentView CreateAndBindContentViewFor<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel
        {
            return CreateAndBindContentViewFor(viewModel, viewModel);
        }

        public ContentView CreateAndBindContentViewFor<TViewModelBindingContext, TViewModelPageLocator>(TViewModelBindingContext bindingContextViewModel, TViewModelPageLocator pageLocatorViewModel)
            where TViewModelBindingContext : BaseViewModel
            where TViewModelPageLocator : BaseViewModel
        {
            var view = (ContentView)Activator.CreateInstance(FindViewType(pageLocatorViewModel, typeof(ContentView)));
            view.BindingContext = bindingContextViewModel;
            return view;
        }

        public Type FindPageForViewModel<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel
        {
            return FindViewType(viewModel, typeof(Page));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The view type of kind <paramref name="viewKind"/> (Page or ContentView) named after the
        /// view model's runtime type.
        /// </summary>
        private static Type FindViewType(BaseViewModel viewModel, Type viewKind)
        {
            var viewModelName = viewModel.GetType().Name;
            // The suffix match is ordinal, so OrderViewModel gives Order. A type name without the
            // suffix is used whole.
            var baseName = viewModelName.EndsWith(ViewModelSuffix, StringComparison.Ordinal)
                ? viewModelName.Substring(0, viewModelName.Length - ViewModelSuffix.Length)
                : viewModelName;
            // The order of names sets precedence: for Order, a view named Order wins over
            // OrderPage, then OrderView, then OrderContentView.
            foreach (var name in new[] { baseName, baseName + "Page", baseName + "View", baseName + "ContentView" })
            {
                // The kind check skips a Page named Order when a ContentView is wanted. Matching
                // is by simple name, so same-named types in different namespaces resolve to the
                // first one in the scan.
                var viewType = viewTypes.FirstOrDefault(t => t.Name == name && viewKind.GetTypeInfo().IsAssignableFrom(t.GetTypeInfo()));
                if (viewType != null)
                {
                    return viewType;
                }
            }
            // When no candidate matches, this throws instead of returning null, so the Create
            // methods never hand back a null view.
            throw new InvalidOperationException($"No {viewKind.Name} found for {viewModelName}.");
        }

        #endregion
    }
}
