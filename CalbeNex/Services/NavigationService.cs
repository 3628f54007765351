/*
 * Wraps Xamarin.Forms navigation for two stacks: the Detail page of App.RootPage, and the
 * navigation of Application.Current.MainPage, which the "CustomStack" and main-page methods use.
 * Pages are either passed in or built by the IViewLocator from a view model. When refreshRequired
 * is set and the top page already has the target type, the methods rebind that page instead of
 * pushing a new one. View models get BeforeFirstShown before their page appears and AfterDismissed
 * after it leaves. The poppingInCode flag is shared between code-started pops and
 * NavPagePopRequested so that a pop notifies its view model only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeNex.IServices;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace CalbeNex.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Resolved through DependencyService on each access rather than cached in a field.
        /// </summary>
        public INavigationService AppNavigationService => DependencyService.Get<INavigationService>();

        /// <summary>
        /// Every view-model-based method below builds pages through this locator and compares page
        /// types against its FindPageForViewModel result.
        /// </summary>
        public IViewLocator ViewLocatorService => DependencyService.Get<IViewLocator>();

        /// <summary>
        /// True only while this service awaits a detail-stack PopAsync, so that NavPagePopRequested
        /// ignores that pop.
        /// </summary>
        private bool poppingInCode;

        /// <summary>
        /// Does nothing when the detail stack is empty.
        /// </summary>
        public async Task GoBack()
        {
            if (App.RootPage.Detail.Navigation.NavigationStack.Any())
            {
                // The top view model is captured before popping, because after PopAsync, Last()
                // would return the page beneath it.
                var dismissing = App.RootPage.Detail.Navigation.NavigationStack.Last().BindingContext as BaseViewModel;

                // Set before the pop and reset in finally, so the flag cannot stay true if
                // PopAsync throws.
                poppingInCode = true;
                try
                {
                    await App.RootPage.Detail.Navigation.PopAsync();
                }
                finally
                {
                    poppingInCode = false;
                }

                // Called only after the pop completes, and not awaited, so GoBack can finish
                // before the view model's dismissal work does.
                dismissing?.AfterDismissed();
            }
        }

        /// <summary>
        /// Example: if refreshRequired is true and the top page is a ProfilePage while page is also
        /// a ProfilePage, the top page only gets the new BindingContext and the page argument is
        /// discarded. Otherwise page is bound and pushed.
        /// </summary>
        public void NavigateTo<TBindingContext>(Page page, TBindingContext bindingContext,
                                                bool refreshRequired = false)
        {
            if (refreshRequired && App.RootPage.Detail.Navigation.NavigationStack.Any() &&
                App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() == page.GetType())
            {
                App.RootPage.Detail.Navigation.NavigationStack.Last().BindingContext = bindingContext;
            }
            else
            {
                page.BindingContext = bindingContext;
                // PushAsync is not awaited, so this method returns before the push finishes.
                App.RootPage.Detail.Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// Same refresh-or-push rule as NavigateTo&lt;TBindingContext&gt;, applied to
        /// Application.Current.MainPage's stack instead of the detail stack.
        /// </summary>
        public void NavigateToCustomStack<TBindingContext>(Page page, TBindingContext bindingContext, bool refreshRequired = false)
        {
            if (refreshRequired && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any() &&
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() == page.GetType())
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext = bindingContext;
            }
            else
            {

                page.BindingContext = bindingContext;
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// Pushes only when the stack is empty or the top page has a different type, which prevents
        /// two consecutive pages of the same type. No view model lifecycle methods are called.
        /// </summary>
        public void NavigateTo(Page page)
        {
            if (!App.RootPage.Detail.Navigation.NavigationStack.Any() ||
                App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() != page.GetType())
            {
                App.RootPage.Detail.Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// Unlike NavigateBackToRoot, this collects no view models, so the popped pages' view
        /// models never receive AfterDismissed.
        /// </summary>
        public void NavigateToInitialRoute()
        {
            App.RootPage.Detail.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Drops the whole stack by replacing it with an empty Page. It does not notify any view
        /// model and does not detach the PopRequested handler.
        /// </summary>
        public void ClearNavigationStack()
        {
            if (App.RootPage != null)
            {
                App.RootPage.Detail = new Page();
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage = new Page();
            }
        }

        /// <summary>
        /// Removes the page from anywhere in the detail stack without calling any lifecycle method,
        /// and any exception from RemovePage reaches the caller.
        /// </summary>
        public void RemoveSpecificPage(Page page)
        {
            try 
            {
                App.RootPage.Detail.Navigation.RemovePage(page);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Searches from the root upward and takes the first page whose StyleId matches. It returns
        /// null when no page matches or the match is not bound to a BaseViewModel.
        /// </summary>
        public BaseViewModel GetPageViewModel(string styleId)
        {
            if (App.RootPage.Detail.Navigation.NavigationStack.Any(p => p.StyleId == styleId))
            {
                return (App.RootPage.Detail.Navigation.NavigationStack.FirstOrDefault(p => p.StyleId == styleId).BindingContext as BaseViewModel);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Despite the name, this returns the first matching page counted from the root, which need
        /// not be the top page.
        /// </summary>
        public Page GetCurrentPage(string styleId)
        {
            if (App.RootPage.Detail.Navigation.NavigationStack.Any(p => p.StyleId == styleId))
            {
                return (App.RootPage.Detail.Navigation.NavigationStack.FirstOrDefault(p => p.StyleId == styleId));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Requires a non-empty detail stack, since an empty one makes the index -1.
        /// </summary>
        public bool IsCurrentPage(string styleId)
        {
            return App.RootPage.Detail.Navigation.NavigationStack[App.RootPage.Detail.Navigation.NavigationStack.Count - 1].StyleId == styleId ? true : false;
        }

        public ContentView GetContentView(BaseViewModel viewModel)
        {
            return ViewLocatorService.CreateAndBindContentViewFor(viewModel);
        }

        public ContentView GetContentView(BaseViewModel bindingContextViewModel, BaseViewModel viewModel)
        {
            return ViewLocatorService.CreateAndBindContentViewFor(bindingContextViewModel, viewModel);
        }

        /// <summary>
        /// Order matters here. View models are collected from the old main page before it is
        /// replaced, the old NavigationPage's handler is detached so it stops firing, and
        /// AfterDismissed runs only once the new page is in place. The new page is not wrapped in a
        /// NavigationPage, so no pop handler is attached to it.
        /// </summary>
        public void PresentAsMainPage(BaseViewModel viewModel)
        {
            var page = ViewLocatorService.CreateAndBindPageFor(viewModel);
            // If the current main page is a NavigationPage, every view model on the stack is
            // collected. Otherwise only the page's own view model is.
            var dismissedViewModels = FindViewModelsToDismiss(Xamarin.Forms.Application.Current.MainPage);

            if (Xamarin.Forms.Application.Current.MainPage is NavigationPage navPage)
            {
                navPage.PopRequested -= NavPagePopRequested;
            }

            // Not awaited, so the page can become visible before this preparation finishes.
            viewModel.BeforeFirstShown();

            Xamarin.Forms.Application.Current.MainPage = page;

            foreach (var vm in dismissedViewModels)
            {
                vm.AfterDismissed();
            }
        }

        /// <summary>
        /// Wraps the located page in a NavigationPage that reports pops through
        /// NavPagePopRequested. When a root with a Detail exists, the Detail is replaced. Otherwise
        /// MainPage is replaced.
        /// </summary>
        public void PresentAsNavigatableMainPage(BaseViewModel viewModel)
        {
            var page = new NavigationPage(ViewLocatorService.CreateAndBindPageFor(viewModel));
            // The pages whose view models are dismissed are chosen by the same root-or-main-page
            // rule that decides which page gets replaced.
            var dismissedViewModels = FindViewModelsToDismiss(App.RootPage != null && App.RootPage.Detail != null ? App.RootPage.Detail : Xamarin.Forms.Application.Current.MainPage);

            if (Xamarin.Forms.Application.Current.MainPage is NavigationPage navPage)
            {
                navPage.PopRequested -= NavPagePopRequested;
            }

            viewModel.BeforeFirstShown();
            page.PopRequested += NavPagePopRequested;
            if (App.RootPage != null && App.RootPage.Detail != null)
            {
                App.RootPage.Detail = page;
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage = page;
            }

            foreach (var vm in dismissedViewModels)
            {
                vm.AfterDismissed();
            }
        }

        /// <summary>
        /// The page type comes from pageLocatorViewModel while its BindingContext comes from
        /// bindingContextViewModel. This variant always replaces MainPage, even when a root page
        /// exists.
        /// </summary>
        public void PresentAsNavigatableMainPage(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false)
        {
            // The type check uses FindPageForViewModel, so the refresh path never builds a page.
            if (refreshRequired && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any() &&
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() == ViewLocatorService.FindPageForViewModel(pageLocatorViewModel))
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext = bindingContextViewModel;
            }
            else
            {
                var page = new NavigationPage(ViewLocatorService.CreateAndBindPageFor(bindingContextViewModel, pageLocatorViewModel));
                var dismissedViewModels = FindViewModelsToDismiss(Xamarin.Forms.Application.Current.MainPage);

                if (Xamarin.Forms.Application.Current.MainPage is NavigationPage navPage)
                {
                    navPage.PopRequested -= NavPagePopRequested;
                }

                // Only the view model that chose the page type is prepared, not the one bound to
                // the page.
                pageLocatorViewModel.BeforeFirstShown();
                page.PopRequested += NavPagePopRequested;

                Xamarin.Forms.Application.Current.MainPage = page;

                foreach (var vm in dismissedViewModels)
                {
                    vm.AfterDismissed();
                }
            }

        }

        /// <summary>
        /// On the refresh path the passed view model replaces the top page's BindingContext, and
        /// BeforeFirstShown is not called.
        /// </summary>
        public async Task NavigateTo(BaseViewModel viewModel, bool refreshRequired = false) 
        {
            if (refreshRequired && App.RootPage.Detail.Navigation.NavigationStack.Any() &&
                App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() == ViewLocatorService.FindPageForViewModel(viewModel))
            {
                App.RootPage.Detail.Navigation.NavigationStack.Last().BindingContext = viewModel;
            }
            else
            {
                // The page is built before the duplicate check. If the top page already has this
                // type, the new page is discarded and nothing is pushed.
                var page = ViewLocatorService.CreateAndBindPageFor(viewModel);

                if (!App.RootPage.Detail.Navigation.NavigationStack.Any() ||
                    App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() != page.GetType())
                {
                    // Awaited before PushAsync, so the view model finishes preparing before its
                    // page appears.
                    await viewModel.BeforeFirstShown();
                    await App.RootPage.Detail.Navigation.PushAsync(page);
                }
            }

        }


        /// <summary>
        /// Same as NavigateTo(BaseViewModel, bool), applied to Application.Current.MainPage's
        /// stack.
        /// </summary>
        public async Task NavigateToCustomStack(BaseViewModel viewModel, bool refreshRequired = false)
        {
            if (refreshRequired && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any() &&
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() == ViewLocatorService.FindPageForViewModel(viewModel))
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext = viewModel;
            }
            else
            {
                var page = ViewLocatorService.CreateAndBindPageFor(viewModel);

                if (!Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any() ||
                    Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() != page.GetType())
                {
                    await viewModel.BeforeFirstShown();
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            }
        }

        /// <summary>
        /// Clears the detail stack down to the root, dismissing each removed view model. It then
        /// pushes the new page without animation, so that page sits directly above the root.
        /// </summary>
        public async Task NavigateFromLeft(BaseViewModel viewModel)
        {
            var page = ViewLocatorService.CreateAndBindPageFor(viewModel);
            await viewModel.BeforeFirstShown();
            await NavigateBackToRoot();
            await App.RootPage.Detail.Navigation.PushAsync(page, false);

        }

        /// <summary>
        /// Same as NavigateTo with two view models, applied to Application.Current.MainPage's
        /// stack.
        /// </summary>
        public async Task NavigateToCustomStack(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false)
        {
            if (refreshRequired && Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any() &&
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() == ViewLocatorService.FindPageForViewModel(pageLocatorViewModel))
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext = bindingContextViewModel;
            }
            else
            {
                var page = ViewLocatorService.CreateAndBindPageFor(bindingContextViewModel, pageLocatorViewModel);

                // A page whose StyleId equals "wfqselectionwithheaderpage" is always pushed, even
                // when the top page already has the same type.
                if (!Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any()
                    || string.Equals(page.StyleId, "wfqselectionwithheaderpage")
                    || Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() != page.GetType())
                {
                    await pageLocatorViewModel.BeforeFirstShown();
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                }
            }

        }

        public async Task NavigateTo(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false)
        {
            if (refreshRequired && App.RootPage.Detail.Navigation.NavigationStack.Any() &&
                App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() == ViewLocatorService.FindPageForViewModel(pageLocatorViewModel))
            {
                App.RootPage.Detail.Navigation.NavigationStack.Last().BindingContext = bindingContextViewModel;
            }
            else
            {
                var page = ViewLocatorService.CreateAndBindPageFor(bindingContextViewModel, pageLocatorViewModel);

                // A page whose StyleId equals "wfqselectionwithheaderpage" bypasses the same-type
                // check, so several such pages can be stacked in a row.
                if (!App.RootPage.Detail.Navigation.NavigationStack.Any()
                    || string.Equals(page.StyleId, "wfqselectionwithheaderpage")
                    || App.RootPage.Detail.Navigation.NavigationStack.Last().GetType() != page.GetType())
                {
                    await pageLocatorViewModel.BeforeFirstShown();
                    await App.RootPage.Detail.Navigation.PushAsync(page);
                }
            }
        }

        /// <summary>
        /// Requires a non-empty stack on whichever branch runs, because Last() throws
        /// InvalidOperationException on an empty sequence.
        /// </summary>
        public async Task NavigateBack()
        {
            BaseViewModel dismissing;
            if (App.RootPage != null && App.RootPage.Detail != null)
            {
                dismissing = App.RootPage.Detail.Navigation.NavigationStack.Last().BindingContext as BaseViewModel;

                poppingInCode = true;
                try
                {
                    await App.RootPage.Detail.Navigation.PopAsync();
                }
                finally
                {
                    poppingInCode = false;
                }

                dismissing?.AfterDismissed();
            }
            else
            {
                // No poppingInCode guard is set on this branch. NavPagePopRequested only acts when
                // a root with a Detail exists, and this branch runs only when that is not the
                // case.
                dismissing = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext as BaseViewModel;

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                dismissing?.AfterDismissed();
            }
        }

        public async Task NavigateBackToRoot()
        {
            // Skip(1) leaves out the root page, which stays on the stack. ToArray snapshots the
            // view models before PopToRootAsync changes the stack.
            var toDismiss = App.RootPage.Detail.Navigation.NavigationStack.Skip(1)
                                                  .Select(vw => vw.BindingContext)
                                                  .OfType<BaseViewModel>().ToArray();
            await App.RootPage.Detail.Navigation.PopToRootAsync();
            // View models are dismissed one at a time, in order from the bottom of the stack up,
            // each awaited before the next.
            foreach (var vm in toDismiss)
            {
                await vm.AfterDismissed();
            }
        }

        /// <summary>
        /// For a NavigationPage, the stack is read from the root's Detail when one exists,
        /// otherwise from MainPage, and not from dismissingPage itself. A plain page contributes at
        /// most its own view model, and the list is empty when dismissingPage is null or not bound
        /// to a BaseViewModel.
        /// </summary>
        private IEnumerable<BaseViewModel> FindViewModelsToDismiss(Page dismissingPage)
        {
            var dismissed = new List<BaseViewModel>();

            if (dismissingPage is NavigationPage)
            {
                if (App.RootPage != null && App.RootPage.Detail != null)
                {
                    dismissed.AddRange(App.RootPage.Detail.Navigation.NavigationStack.Select(p => p.BindingContext).OfType<BaseViewModel>());
                }
                else if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Any())
                {
                    dismissed.AddRange(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Select(p => p.BindingContext).OfType<BaseViewModel>());
                }
            }
            else
            {
                var viewModel = (dismissingPage as Page)?.BindingContext as BaseViewModel;
                if (viewModel != null)
                {
                    dismissed.Add(viewModel);
                }
            }

            return dismissed;
        }

        private void NavPagePopRequested(object sender, NavigationRequestedEventArgs e)
        {
            // Pop events only notify the top view model of the detail stack. When there is no root
            // or detail, nothing is notified. Pops started by this service notify the view model
            // themselves and are skipped here.
            if (!poppingInCode && App.RootPage != null && App.RootPage.Detail != null && App.RootPage.Detail.Navigation.NavigationStack.LastOrDefault()?.BindingContext is BaseViewModel dismissedViewModel)
            {
                // Not awaited, because this event handler returns void.
                dismissedViewModel.AfterDismissed();
            }
        }
    }
}
