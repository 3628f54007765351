/*
 * Picks the list item template from the signed-in user's type rather than from the item, so every
 * row in one list uses the same template.
 */
using CalbeNex.Common.Enums;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public class SOWListDataTemplate : DataTemplateSelector
    {
        public DataTemplate ManagerSowTemplate { get; set; }
        public DataTemplate SPSowTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item is ignored; any user type other than Manager, including unknown IDs, gets
            // SPSowTemplate.
            return App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Manager ? SPSowTemplate : ManagerSowTemplate;
        }
    }
}
