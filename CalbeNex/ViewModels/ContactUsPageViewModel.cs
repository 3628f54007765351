/*
 * Sets up the Contact Us detail page with search hidden, the hamburger icon shown and a localized
 * header.
 */
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class ContactUsPageViewModel : BaseDetailViewModel
    {
        public ContactUsPageViewModel()
        { 
            IsVisibleSearch = false;
            IsVisibleHamburgerIcon = true;
            DetailPageHeader = CultureUtility.GetResxNameByValue("Contact_Us");
        }
    }
}
