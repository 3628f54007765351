// Stands in for the Android renderers' drawing: the top page's visual tree written as text, one line
// per visible control, with its x:Name (or AutomationId) and its text. No layout, no pixels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Droid
{
    /// <summary>One shown control; list items carry their list, position and item.</summary>
    public class Shown
    {
        public string Kind, Name, Text;
        public Element Element;
        public int Depth;
        public bool Hidden;
        public Element List;
        public object Item;
        public int Group = -1, Index;
        public Cell Cell;

        public override string ToString() =>
            new string(' ', Depth * 2) + (Kind == "Item" ? "- " + Text : Kind == "Group" ? "# " + Text : Kind == "==" ? "== " + Text + " =="
                : Kind + (Name != null ? " " + Name : "") + (Text != null ? ": " + Text : ""))
            + (Element is VisualElement ve && !ve.IsEnabled && Kind != "Item" ? " (disabled)" : "");
    }

    public class PageText
    {
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> s_realized = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static readonly FieldInfo s_scopeNames = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);
        readonly Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
        readonly HashSet<object> _scanned = new HashSet<object>(ReferenceEqualityComparer.Instance);
        /// <summary>Controls held in a field of a composite control (a View of the app's own built in code), with that composite.</summary>
        readonly Dictionary<object, View> _composites = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);

        public readonly List<Shown> Items = new List<Shown>();
        /// <summary>The root element of each list item (a Cell or a realized template view).</summary>
        public readonly Dictionary<Element, Shown> ItemRoots = new Dictionary<Element, Shown>(ReferenceEqualityComparer.Instance);

        public static PageText Of(Page page, IEnumerable<BasePopup> popups)
        {
            var text = new PageText();
            if (page != null)
            {
                text.Add("==", page, null, 0).Text = page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");
                text.Scan(page);
                // All toolbar items are listed together at the top, secondary ones too, where
                // Android puts secondary items in the overflow menu rather than on the bar.
                foreach (var item in page.ToolbarItems)
                    text.Add("ToolbarItem", item, item.Text, 0);
                text.Walk(page, 0);
            }
            foreach (var popup in popups)
            {
                text.Add("==", popup, null, 0).Text = "Popup " + popup.GetType().Name;
                text.Scan(popup);
                text.Walk(popup.Content, 0);
            }
            return text;
        }

        public string Render() => string.Join(Environment.NewLine, Items.Where(i => !i.Hidden)) + Environment.NewLine;

        #region Names
        void Scan(object owner)
        {
            if (!_scanned.Add(owner))
                return;
            if (owner is BindableObject bindable && NameScope.GetNameScope(bindable) is NameScope scope)
                foreach (var pair in (Dictionary<string, object>)s_scopeNames.GetValue(scope))
                    _names.TryAdd(pair.Value, pair.Key);
            for (var type = owner.GetType(); type != null && type != typeof(object) && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(owner) is Element value && value != owner)
                    {
                        if (_names.TryAdd(value, field.Name.StartsWith("<") ? field.Name.Substring(1, field.Name.IndexOf('>') - 1) : field.Name) && owner is View control && NameScope.GetNameScope(control) == null)
                            _composites.TryAdd(value, control);
                    }
        }

        /// <summary>
        /// The page's name for a control: the input inside a composite control (TelnotraEntry's
        /// _standardEntry...) goes by the name the page gave the composite, where it gave one.
        /// </summary>
        string NameOf(Element element)
        {
            Scan(element);
            if (IsInput(element) && _composites.TryGetValue(element, out var composite) && NameOf(composite) is string outer)
                return outer;
            return _names.TryGetValue(element, out var name) ? name
                : element is VisualElement ve && !string.IsNullOrEmpty(ve.AutomationId) ? ve.AutomationId : null;
        }

        static bool IsInput(Element element) =>
            element is InputView || element is SearchBar || element is Picker || element is DatePicker || element is TimePicker || element is Switch || element is CheckBox;
        #endregion

        Shown Add(string kind, Element element, string text, int depth)
        {
            var shown = new Shown { Kind = kind, Element = element, Text = text, Depth = depth, Name = element == null ? null : NameOf(element) };
            Items.Add(shown);
            return shown;
        }

        void Walk(Element element, int depth)
        {
            if (element == null || element is VisualElement ve && !ve.IsVisible)
                return;
            Scan(element);
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(text))
                        Add("Label", label, text, depth);
                    // A span with a tap gesture can be tapped by its own text.
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.Any()) ?? Enumerable.Empty<Span>())
                        Add("Span", span, span.Text, depth).Hidden = true;
                    return;
                case Button button: Add("Button", button, button.Text, depth); return;
                case ImageButton imageButton: Add("ImageButton", imageButton, null, depth); return;
                case Entry entry: Add("Entry", entry, Input(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text, entry.Placeholder), depth); return;
                case Editor editor: Add("Editor", editor, Input(editor.Text, editor.Placeholder), depth); return;
                case SearchBar search: Add("SearchBar", search, Input(search.Text, search.Placeholder), depth); return;
                case Switch toggle: Add("Switch", toggle, toggle.IsToggled ? "on" : "off", depth); return;
                case CheckBox check: Add("CheckBox", check, check.IsChecked ? "[x]" : "[ ]", depth); return;
                case RadioButton radio: Add("RadioButton", radio, radio.IsChecked ? "(o)" : "( )", depth); return;
                // A web view shows its page's text (tags and styles left out) or its address.
                case WebView web: Add("WebView", web, web.Source is HtmlWebViewSource html ? System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html.Html ?? "", "<style[\\s\\S]*?</style>|<[^>]+>", " "), "\\s+", " ").Trim() : (web.Source as UrlWebViewSource)?.Url, depth); return;
                case DatePicker date: Add("DatePicker", date, date.Date.ToString(date.Format), depth); return;
                case Picker picker:
                    // Every choice is written beside the selection, whereas an Android picker
                    // shows only the selection (or its title) until its dialog is opened.
                    Add("Picker", picker, (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(" + picker.Title + ")")
                        + " [" + string.Join(" | ", picker.Items) + "]", depth);
                    return;
                case ListView list: WalkList(list, depth); return;
                case ItemsView items: WalkItems(items, depth); return;
            }
            // An unnamed tap target (a composite control's frame...) is left out of the text where a text inside it reaches it;
            // with none (a row of star images, an empty date box) it shows by its kind.
            var target = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? Add("Tappable", view, null, depth) : null;
            int start = Items.Count;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, depth);
            if (target != null)
                target.Hidden = target.Name == null && Items.Skip(start).Any(i => i.Text != null);
        }

        static string Input(string text, string placeholder) =>
            "\"" + text + "\"" + (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(placeholder) ? " (" + placeholder + ")" : "");

        #region Lists
        /// <summary>
        /// All cells of the list are made and written, where Android's list makes cells only as
        /// their rows scroll into view.
        /// </summary>
        void WalkList(ListView list, int depth)
        {
            Add("List", list, null, depth);
            WalkDecor(list.Header, list.HeaderTemplate, list, depth + 1);
            ITemplatedItemsList<Cell> items = list.TemplatedItems;
            if (list.IsGroupingEnabled)
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    AddItem(group.HeaderContent, list, g, -1, group.HeaderContent?.BindingContext, depth + 1).Kind = "Group";
                    for (int i = 0; i < group.Count; i++)
                        AddItem(group[i], list, g, i, group[i].BindingContext, depth + 1);
                }
            else
                for (int i = 0; i < items.Count; i++)
                    AddItem(items[i], list, -1, i, items[i].BindingContext, depth + 1);
            WalkDecor(list.Footer, list.FooterTemplate, list, depth + 1);
        }

        /// <summary>
        /// Every item of ItemsSource is realized and written, not just those scrolled into view as
        /// on Android, where the list creates and recycles item views as they show.
        /// </summary>
        void WalkItems(ItemsView view, int depth)
        {
            Add("List", view, null, depth);
            var structured = view as StructuredItemsView;
            WalkDecor(structured?.Header, structured?.HeaderTemplate, view, depth + 1);
            var source = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (source.Count == 0)
                WalkDecor(view.EmptyView, view.EmptyViewTemplate, view, depth + 1);
            if (view is GroupableItemsView groupable && groupable.IsGrouped)
                for (int g = 0; g < source.Count; g++)
                {
                    AddItem(Realize(view, groupable.GroupHeaderTemplate, source[g]), view, g, -1, source[g], depth + 1).Kind = "Group";
                    int i = 0;
                    foreach (var item in (IEnumerable)source[g])
                        AddItem(Realize(view, view.ItemTemplate, item), view, g, i++, item, depth + 1);
                }
            else
                for (int i = 0; i < source.Count; i++)
                    AddItem(Realize(view, view.ItemTemplate, source[i]), view, -1, i, source[i], depth + 1);
            WalkDecor(structured?.Footer, structured?.FooterTemplate, view, depth + 1);
        }

        /// <summary>An item's template content, made once per item with the item as BindingContext.</summary>
        static View Realize(ItemsView view, DataTemplate template, object item)
        {
            // An item keeps one view for as long as its list lives, so state set on that view
            // stays with the item; an Android list recycles its item views among items instead.
            var realized = s_realized.GetOrCreateValue(view);
            var key = item ?? view;
            if (realized.TryGetValue(key, out var made))
                return made;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, view);
            made = template?.CreateContent() as View ?? new Label { Text = Convert.ToString(item) };
            made.BindingContext = item;
            made.Parent = view;
            return realized[key] = made;
        }

        /// <summary>
        /// A templated header, footer or empty view is made anew on each call, so nothing set on it
        /// lasts beyond one writing of the page, unlike the single view an Android list keeps.
        /// </summary>
        void WalkDecor(object value, DataTemplate template, Element parent, int depth)
        {
            if (value is View view)
                Walk(view, depth);
            else if (template != null && value != null && template.CreateContent() is View made)
            {
                made.BindingContext = value;
                made.Parent = parent;
                Walk(made, depth);
            }
            else if (value is string text && text.Length > 0)
                Add("Label", null, text, depth);
        }

        /// <summary>
        /// A list item is one line of the texts inside it; its other controls (buttons, entries...)
        /// follow it, indented.
        /// </summary>
        Shown AddItem(Element root, Element list, int group, int index, object item, int depth)
        {
            var shown = new Shown { Kind = "Item", Element = root, List = list, Group = group, Index = index, Item = item, Depth = depth };
            int start = Items.Count;
            var texts = new List<string>();
            switch (root)
            {
                case TextCell cell: texts.Add(cell.Text); texts.Add(cell.Detail); break;
                case SwitchCell cell: texts.Add(cell.Text); texts.Add(cell.On ? "on" : "off"); break;
                case EntryCell cell: texts.Add(cell.Label); texts.Add(cell.Text); break;
                case ViewCell cell: Walk(cell.View, depth + 1); break;
                case View view: Walk(view, depth + 1); break;
            }
            foreach (var inner in Items.Skip(start).Where(i => i.Kind == "Label" || i.Kind == "Tappable"))
            {
                inner.Hidden = true;
                texts.Add(inner.Text);
            }
            shown.Text = string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));
            if (root != null)
                ItemRoots[root] = shown;
            Items.Insert(start, shown);
            return shown;
        }
        #endregion
    }
}
