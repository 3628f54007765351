// Stands in for FormsAppCompatActivity and the Android platform of Xamarin.Forms: sets the Forms hooks,
// keeps the main loop, shows the top page as text (pages appearing and disappearing as a renderer
// makes them), shows alerts and popups, and turns input lines into touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Droid
{
    public partial class AndroidHost
    {
        static AndroidHost s_current;
        readonly HostLoop _loop = new HostLoop();
        readonly StringBuilder _transcript = new StringBuilder();
        readonly Queue<string> _answers = new Queue<string>();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly List<BasePopup> _popups = new List<BasePopup>();
        List<Page> _shown = new List<Page>();
        (Page, int) _printed;

        AndroidHost(HostSettings settings, TextWriter echo)
        {
            Settings = settings ?? new HostSettings();
            Echo = echo;
        }

        public HostSettings Settings { get; }
        /// <summary>Everything printed is also written here as it happens (Console for the program).</summary>
        public TextWriter Echo { get; set; }
        /// <summary>Everything printed since the start.</summary>
        public string Transcript { get { lock (_transcript) return _transcript.ToString(); } }
        public Application Application => Application.Current;
        public IReadOnlyList<BasePopup> Popups => _popups;
        /// <summary>True while an alert, action sheet or prompt waits for its answer.</summary>
        public bool HasDialog => _dialogs.Count > 0;

        /// <summary>The page the user sees: the top modal page, else the main page, through navigation, tabs and flyout.</summary>
        public Page TopPage
        {
            get
            {
                var app = Application;
                var modal = app?.MainPage?.Navigation.ModalStack;
                return Top(modal != null && modal.Count > 0 ? modal[modal.Count - 1] : app?.MainPage);
            }
        }

        static Page Top(Page page) =>
            page is FlyoutPage flyout ? Top(flyout.IsPresented ? flyout.Flyout : flyout.Detail)
            : page is NavigationPage navigation ? Top(navigation.CurrentPage)
            : page is MultiPage<Page> tabs && tabs.CurrentPage != null ? Top(tabs.CurrentPage)
            : page;

        #region Start and stop
        /// <summary>What Forms.Init and LoadApplication do: hooks first, then <paramref name="startApp"/> on the main loop.</summary>
        void Boot(Action startApp)
        {
            s_current?.Detach();
            s_current = this;
            ResetForms();
            Device.PlatformServices = new HostPlatformServices(_loop, Print);
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            var culture = CultureInfo.GetCultureInfo(Settings.Culture);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new HostSystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new HostPropertiesStore(Settings.StoreFile));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Open(new Dialog { Alert = a }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Open(new Dialog { Sheet = a }));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => Open(new Dialog { Prompt = a }));
            StandInHost.PopupShown = popup => _popups.Add(popup);
            StandInHost.PopupDismissed = popup => _popups.Remove(popup);
            _loop.Crashed = ex => Print("! " + ex);
            _loop.Drained = SyncPages;
            _loop.Post(_ =>
            {
                startApp();
                Application?.SendStart();
            }, null);
            WaitIdle();
        }

        /// <summary>A fresh process: no application, no registered services, no subscribers, no ticker.</summary>
        static void ResetForms()
        {
            Application.Current = null;
            const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
            ((IList)typeof(DependencyService).GetField("DependencyTypes", statics).GetValue(null)).Clear();
            ((IDictionary)typeof(DependencyService).GetField("DependencyImplementations", statics).GetValue(null)).Clear();
            typeof(DependencyService).GetField("s_initialized", statics).SetValue(null, false);
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MessagingCenter.Instance, null);
            Ticker.SetDefault(null);
        }

        void Detach()
        {
            _loop.Crashed = null;
            _loop.Drained = null;
            Echo = null;
        }

        /// <summary>What Android does when the user leaves the app: OnSleep, and the properties are saved.</summary>
        public void Stop()
        {
            WaitIdle();
            Here(() => Application?.SendSleep());
            WaitIdle();
            if (s_current == this)
                s_current = null;
        }
        #endregion

        #region Output
        void Print(string text)
        {
            if (!text.EndsWith(Environment.NewLine))
                text += Environment.NewLine;
            lock (_transcript)
            {
                _transcript.Append(text);
                Echo?.Write(text);
            }
        }

        /// <summary>Runs queued work until nothing ran for the quiet period (and handlers under way have ended).</summary>
        public void WaitIdle() => _loop.RunUntilIdle(Settings.Quiet, Settings.BusyLimit, () => _dialogs.Count == 0 && _popups.Count == 0);

        /// <summary>Runs <paramref name="action"/> on the calling thread as the main thread; a failure is printed as a crash.</summary>
        void Here(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_loop);
            try { action(); }
            catch (Exception ex) { Print("! " + ex); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        string Render()
        {
            _printed = (TopPage, _popups.Count);
            var text = PageText.Of(TopPage, _popups).Render();
            return _dialogs.Count > 0 ? text + _dialogs[0] + Environment.NewLine : text;
        }

        /// <summary>The top page (and popups and dialogs) as text, once the app is idle.</summary>
        public string Show()
        {
            WaitIdle();
            string text = null;
            Here(() => text = Render());
            return text;
        }

        /// <summary>Runs one input line and returns what was printed meanwhile; a new page is shown.</summary>
        public string Run(string line) => Act(() => Execute(line));

        string Act(Action action)
        {
            WaitIdle();
            int mark;
            lock (_transcript) mark = _transcript.Length;
            Here(action);
            WaitIdle();
            PrintIfNew();
            lock (_transcript) return _transcript.ToString(mark, _transcript.Length - mark);
        }

        /// <summary>Answers the open alert, or the next one to open.</summary>
        public void Answer(string answer)
        {
            if (_dialogs.Count == 0)
                _answers.Enqueue(answer);
            else
                Here(() => AnswerDialog(answer));
            WaitIdle();
            PrintIfNew();
        }

        /// <summary>Prints the screen when another page or popup has come up since it was last printed.</summary>
        void PrintIfNew()
        {
            if (_printed != (TopPage, _popups.Count))
                Here(() => Print(Render()));
        }
        #endregion

        #region Pages appearing
        /// <summary>As the renderers do: pages that came into view appear, pages that left disappear.</summary>
        bool SyncPages()
        {
            var chain = new List<Page>();
            var app = Application;
            var modal = app?.MainPage?.Navigation.ModalStack;
            AddChain(chain, modal != null && modal.Count > 0 ? modal[modal.Count - 1] : app?.MainPage);
            if (chain.SequenceEqual(_shown))
                return false;
            var gone = _shown.Except(chain).Reverse().ToList();
            var come = chain.Except(_shown).ToList();
            _shown = chain;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in come)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            return true;
        }

        static void AddChain(List<Page> chain, Page page)
        {
            if (page == null)
                return;
            chain.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddChain(chain, flyout.Flyout);
                AddChain(chain, flyout.Detail);
            }
            else if (page is NavigationPage navigation)
                AddChain(chain, navigation.CurrentPage);
            else if (page is MultiPage<Page> tabs)
                AddChain(chain, tabs.CurrentPage);
        }
        #endregion

        #region Dialogs
        class Dialog
        {
            public AlertArguments Alert;
            public ActionSheetArguments Sheet;
            public PromptArguments Prompt;

            public List<string> Options => Sheet == null ? null
                : new[] { Sheet.Destruction }.Concat(Sheet.Buttons ?? new string[0]).Concat(new[] { Sheet.Cancel }).Where(b => b != null).ToList();

            public override string ToString() =>
                Alert != null ? "Alert \"" + Alert.Title + "\": " + Alert.Message + " [" + (Alert.Accept != null ? Alert.Accept + " / " : "") + Alert.Cancel + "]"
                : Sheet != null ? "ActionSheet \"" + Sheet.Title + "\": [" + string.Join(" | ", Options) + "]"
                : "Prompt \"" + Prompt.Title + "\": " + Prompt.Message + (string.IsNullOrEmpty(Prompt.Placeholder) ? "" : " (" + Prompt.Placeholder + ")") + " [" + Prompt.Accept + " / " + Prompt.Cancel + "]";
        }

        void Open(Dialog dialog)
        {
            _dialogs.Add(dialog);
            Print(dialog.ToString());
            if (_answers.Count > 0)
            {
                var answer = _answers.Dequeue();
                _loop.BeginInvoke(() => AnswerDialog(answer));
            }
        }

        static bool Is(string answer, string text) => text != null && string.Equals(answer.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);

        void AnswerDialog(string answer)
        {
            var dialog = _dialogs[0];
            if (dialog.Alert != null)
            {
                var alert = dialog.Alert;
                bool? accepted = alert.Accept == null ? false
                    : Is(answer, alert.Accept) || Is(answer, "yes") ? true
                    : Is(answer, alert.Cancel) || Is(answer, "no") ? false : (bool?)null;
                if (accepted == null)
                {
                    Print("? answer " + alert.Accept + " or " + alert.Cancel);
                    return;
                }
                _dialogs.RemoveAt(0);
                Print("(" + (accepted.Value ? alert.Accept : alert.Cancel) + ")");
                alert.SetResult(accepted.Value);
            }
            else if (dialog.Sheet != null)
            {
                var options = dialog.Options;
                var chosen = options.FirstOrDefault(o => Is(answer, o))
                    ?? (int.TryParse(answer, out int n) && n >= 1 && n <= options.Count ? options[n - 1] : null);
                if (chosen == null)
                {
                    Print("? answer one of: " + string.Join(" | ", options));
                    return;
                }
                _dialogs.RemoveAt(0);
                Print("(" + chosen + ")");
                dialog.Sheet.SetResult(chosen);
            }
            else
            {
                _dialogs.RemoveAt(0);
                dialog.Prompt.SetResult(Is(answer, dialog.Prompt.Cancel) ? null : answer);
            }
        }
        #endregion
    }
}
