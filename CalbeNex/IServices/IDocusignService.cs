/*
 * Declares two contracts: one for DocuSign envelope work, running from initialization and login
 * through building, sending and viewing envelopes to status updates, and one for Xamarin.Forms
 * navigation, which moves between pages given either a Page or a BaseViewModel and looks pages up
 * by style id.
 */
using System.Threading.Tasks;
using DocuSign.eSign.Model;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace CalbeNex.IServices
{
    public interface IDocusignService
    {
        Task InitializeDocusign();

        void LoginDocusign();

        EnvelopeDefinition MakeEnvelope(string subject);

        bool MakeEnvelopeFromTempalte(string subject);

        /// <summary>
        /// MakeEnvelope yields an EnvelopeDefinition, whereas this yields an EnvelopeSummary.
        /// </summary>
        EnvelopeSummary CreateAndSendEnvelope(string subject);

        string CreateRecipientView(string envelopeId);

        void CreateCustomFields();

        bool UpdateEnvelopeStatus(string envelopeId);
    }

    public interface INavigationService
    {
        void NavigateToInitialRoute();

        void NavigateTo(Page page);

        /// <summary>
        /// The generic parameter lets a binding context of any type be passed, and refreshRequired
        /// defaults to false in every overload, so callers may omit it.
        /// </summary>
        void NavigateTo<TBindingContext>(Page page, TBindingContext bindingContext, bool refreshRequired = false);

        void NavigateToCustomStack<TBindingContext>(Page page, TBindingContext bindingContext, bool refreshRequired = false);

        Task GoBack();

        void ClearNavigationStack();

        void RemoveSpecificPage(Page page);

        void PresentAsMainPage(BaseViewModel viewModel);

        void PresentAsNavigatableMainPage(BaseViewModel viewModel);

        /// <summary>
        /// Overloads like this take the binding-context view model and the page-locator view model
        /// as separate arguments.
        /// </summary>
        void PresentAsNavigatableMainPage(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false);

        Task NavigateTo(BaseViewModel viewModel, bool refreshRequired = false);

        Task NavigateToCustomStack(BaseViewModel viewModel, bool refreshRequired = false);

        Task NavigateToCustomStack(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false);

        Task NavigateFromLeft(BaseViewModel viewModel);

        Task NavigateTo(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel, bool refreshRequired = false);

        Task NavigateBack();

        Task NavigateBackToRoot();

        /// <summary>
        /// These lookups are keyed by a page's styleId string.
        /// </summary>
        BaseViewModel GetPageViewModel(string styleId);

        Page GetCurrentPage(string styleId);

        ContentView GetContentView(BaseViewModel viewModel);

        ContentView GetContentView(BaseViewModel bindingContextViewModel, BaseViewModel pageLocatorViewModel);

        bool IsCurrentPage(string styleId);
    }
}
