// Stands in for the touch screen, the back key and the web view's browsing: input lines `tap`, `type`, `pick`, `back`, `show`, `browse`
// become what the Android renderers send to Forms when the user touches the controls.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CalbeNex.Droid
{
    public partial class AndroidHost
    {
        public const string Usage = "commands: tap NAME-or-TEXT[#N] | type NAME-or-PLACEHOLDER[#N] TEXT (end TEXT with \\n to press Return) | pick NAME[#N] INDEX | menu | back | show | browse URL";

        void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
                return;
            if (_dialogs.Count > 0 && line != "show")
            {
                AnswerDialog(line);
                return;
            }
            var parts = line.Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            var args = rest.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "show": Print(Render()); break;
                case "tap": Tap(rest); break;
                case "type": Type(rest); break;
                case "pick": Pick(args[0], args.Length > 1 ? args[1].Trim() : ""); break;
                case "menu": Menu(); break;
                case "back": Back(); break;
                case "browse": Browse(rest); break;
                default: Print("? " + Usage); break;
            }
        }

        /// <summary>The shown control named so (x:Name or AutomationId) or with that placeholder, else the one showing that text, else a list item containing it,
        /// else one with neither name nor text by its kind; QUERY#N (where QUERY alone names none so) is the N-th shown of them.</summary>
        static Shown Find(PageText text, string query, bool byName = false)
        {
            var items = text.Items.Where(i => i.Kind != "==").ToList();
            int popup = text.Items.FindLastIndex(i => i.Kind == "==" && i.Element is Xamarin.CommunityToolkit.UI.Views.BasePopup);
            if (popup >= 0)
                items = text.Items.Skip(popup + 1).ToList();
            var nth = System.Text.RegularExpressions.Regex.Match(query, "^(.+)#([0-9]+)$");
            return Matches(items, query, byName).FirstOrDefault()
                ?? (nth.Success ? Matches(items, nth.Groups[1].Value, byName).Skip(int.Parse(nth.Groups[2].Value) - 1).FirstOrDefault() : null);
        }

        static System.Collections.Generic.IEnumerable<Shown> Matches(System.Collections.Generic.List<Shown> items, string query, bool byName)
        {
            var none = Enumerable.Empty<Shown>();
            // By name (type, pick): a caption label sharing its input's AutomationId gives way to the input.
            return new[]
            {
                byName ? items.Where(i => Is(query, i.Name) && !(i.Element is Label)) : none,
                items.Where(i => Is(query, i.Name)),
                items.Where(i => Is(query, (i.Element as Entry)?.Placeholder ?? (i.Element as Editor)?.Placeholder ?? (i.Element as SearchBar)?.Placeholder)),
                byName ? none : items.Where(i => i.Kind != "Item" && Is(query, i.Text)),
                byName ? none : items.Where(i => i.Kind == "Item" && Is(query, i.Text)),
                byName ? none : items.Where(i => i.Kind == "Item" && i.Text?.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0),
                items.Where(i => !i.Hidden && i.Name == null && i.Text == null && Is(query, i.Kind)),
            }.FirstOrDefault(m => m.Any()) ?? none;
        }

        Shown FindOrSay(string query, bool byName = false)
        {
            var hit = Find(PageText.Of(TopPage, _popups), query, byName);
            if (hit == null)
                Print("? nothing shown is named or reads \"" + query + "\"");
            return hit;
        }

        #region Tap
        void Tap(string query)
        {
            var text = PageText.Of(TopPage, _popups);
            var hit = Find(text, query);
            if (hit == null)
                Print("? nothing shown is named or reads \"" + query + "\"");
            else
                Tap(text, hit);
        }

        /// <summary>Taps the first shown control that <paramref name="which"/> picks (as `tap` does); returns what was printed, or null when none is shown.</summary>
        public string Tap(Func<Shown, bool> which)
        {
            Shown hit = null;
            string printed = Act(() =>
            {
                var text = PageText.Of(TopPage, _popups);
                hit = text.Items.FirstOrDefault(which);
                if (hit != null)
                    Tap(text, hit);
            });
            return hit == null ? null : printed;
        }

        void Tap(PageText text, Shown hit)
        {
            if (hit.Element is VisualElement visual && !visual.IsEnabled)
            {
                Print("(disabled)");
                return;
            }
            switch (hit.Element)
            {
                case Button button when !button.InputTransparent: button.SendClicked(); return;
                case ImageButton imageButton when !imageButton.InputTransparent: imageButton.SendClicked(); return;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case RadioButton radio: radio.IsChecked = true; return;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return;
            }
            // Like a touch: the innermost view with a tap gesture takes it, else the list item around it.
            for (var element = hit.Element; element != null && !(element is Page); element = element.Parent)
            {
                var gestures = (element as View)?.GestureRecognizers ?? (element as GestureElement)?.GestureRecognizers;
                var gesture = gestures?.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    var sender = element;
                    while (!(sender is View))
                        sender = sender.Parent;
                    gesture.SendTapped((View)sender);
                    return;
                }
                if (text.ItemRoots.TryGetValue(element, out var item))
                {
                    TapItem(item);
                    return;
                }
            }
            Print("(nothing happens)");
        }

        void TapItem(Shown item)
        {
            if (item.Index < 0)
                Print("(nothing happens)");
            else if (item.List is ListView list)
            {
                if (list.IsGroupingEnabled)
                    list.NotifyRowTapped(item.Group, item.Index, item.Element as Cell);
                else
                    list.NotifyRowTapped(item.Index, item.Element as Cell);
            }
            else if (item.List is SelectableItemsView view && view.SelectionMode == SelectionMode.Single)
                view.SelectedItem = item.Item;
            else if (item.List is SelectableItemsView multi && multi.SelectionMode == SelectionMode.Multiple)
            {
                if (!multi.SelectedItems.Remove(item.Item))
                    multi.SelectedItems.Add(item.Item);
            }
            else
                Print("(nothing happens)");
        }
        #endregion

        /// <summary>The longest leading words that name a shown control (or its placeholder) are the name, the rest the text.</summary>
        void Type(string rest)
        {
            var words = rest.Split(' ');
            var text = PageText.Of(TopPage, _popups);
            for (int n = words.Length; n > 0; n--)
            {
                var hit = Find(text, string.Join(" ", words.Take(n)), true);
                if (hit != null)
                {
                    Type(hit, words[0], string.Join(" ", words.Skip(n)));
                    return;
                }
            }
            Print("? nothing shown is named or reads \"" + words[0] + "\"");
        }

        void Type(Shown hit, string name, string value)
        {
            bool pressReturn = value.EndsWith("\\n");
            if (pressReturn)
                value = value.Substring(0, value.Length - 2);
            if (hit.Element is VisualElement visual && (!visual.IsEnabled || visual is InputView input && input.IsReadOnly))
            {
                Print("(disabled)");
                return;
            }
            // As a user types: the input takes the focus, gets the text, and loses the focus as they move on.
            if (hit.Element is InputView typed)
                ((IVisualElementController)typed).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            switch (hit.Element)
            {
                case Entry entry:
                    entry.Text = value;
                    if (pressReturn)
                        entry.SendCompleted();
                    break;
                case Editor editor:
                    editor.Text = value;
                    if (pressReturn)
                        editor.SendCompleted();
                    break;
                case SearchBar search:
                    search.Text = value;
                    if (pressReturn)
                        search.OnSearchButtonPressed();
                    break;
                case DatePicker date when DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var day):
                    date.Date = day.Date;
                    break;
                default:
                    Print("? " + hit.Kind + " " + name + " takes no text");
                    break;
            }
            if (hit.Element is InputView left)
                ((IVisualElementController)left).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The shown web view goes to URL as a followed link or a site's redirect would take it (e.g. the signing
        /// service's return URL once the signer finishes): Navigating is raised first and may cancel.</summary>
        void Browse(string url)
        {
            var web = PageText.Of(TopPage, _popups).Items.Select(i => i.Element).OfType<WebView>().FirstOrDefault();
            if (web == null)
            {
                Print("? no web view is shown");
                return;
            }
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            web.SendNavigating(navigating);
            if (!navigating.Cancel)
                web.Source = url;
        }

        void Pick(string name, string choice)
        {
            var picker = FindOrSay(name, true)?.Element as Picker;
            if (picker == null)
                return;
            int index = int.TryParse(choice, out var n) ? n : picker.Items.ToList().FindIndex(i => Is(choice, i));
            if (index < 0 || index >= picker.Items.Count)
                Print("? " + name + " has no item " + choice);
            else if (picker.IsEnabled)
                picker.SelectedIndex = index;
            else
                Print("(disabled)");
        }

        /// <summary>The navigation bar's menu button: opens the flyout.</summary>
        void Menu()
        {
            var chain = new System.Collections.Generic.List<Page>();
            AddChain(chain, Application?.MainPage);
            var flyout = chain.OfType<FlyoutPage>().LastOrDefault();
            if (flyout == null)
                Print("(no menu)");
            else
                flyout.IsPresented = true;
        }

        /// <summary>The back key: closes a popup (when light dismiss is on), pops a modal page, closes the flyout, pops navigation.</summary>
        void Back()
        {
            if (_popups.Count > 0)
            {
                var popup = _popups[_popups.Count - 1];
                var dismiss = popup.GetType().GetMethods().FirstOrDefault(m => m.Name == "Dismiss" && m.GetParameters().Length == 1);
                if (popup.IsLightDismissEnabled && dismiss != null)
                    dismiss.Invoke(popup, new object[] { null });
                return;
            }
            var root = Application?.MainPage;
            if (root == null)
                return;
            if (root.Navigation.ModalStack.Count > 0)
            {
                Observe(root.Navigation.PopModalAsync());
                return;
            }
            var chain = new System.Collections.Generic.List<Page>();
            AddChain(chain, root);
            var flyout = chain.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
            var navigation = chain.OfType<NavigationPage>().LastOrDefault(n => n.Navigation.NavigationStack.Count > 1);
            if (flyout != null)
                flyout.IsPresented = false;
            else if (navigation != null)
                Observe(navigation.PopAsync());
            else
                Print("(nothing to go back to)");
        }

        void Observe(Task task) => task.ContinueWith(t => Print("! " + t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
}
