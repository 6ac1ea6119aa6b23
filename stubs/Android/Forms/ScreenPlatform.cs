// Stand-in for Xamarin.Forms' Android Platform class: plain replacement so the app's own code runs here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace quabeTro.Stubs
{
    /// <summary>Does what Android's Platform does for the app: holds the modal stack, knows the
    /// page on top, enables and tells pages when they appear and disappear, shows alerts.</summary>
    internal sealed class ScreenPlatform : INavigation
    {
        readonly TextScreen _screen;
        readonly List<Page> _modals = new List<Page>();
        readonly HashSet<Page> _shownPopups = new HashSet<Page>();
        readonly ConditionalWeakTable<NavigationPage, object> _watched = new ConditionalWeakTable<NavigationPage, object>();
        Application _app;
        Page _root, _leaf;

        public ScreenPlatform(TextScreen screen)
        {
            _screen = screen;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _screen.Ask(new AlertQuestion(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _screen.Ask(new ActionSheetQuestion(args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => _screen.Ask(new PromptQuestion(args)));
        }

        public void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
        }

        public void SetApplication(Application app)
        {
            _app = app;
            app.NavigationProxy.Inner = this;
            app.PropertyChanged += (s, e) =>
            {
                // A new main page replaces the whole window, modal pages included.
                if (e.PropertyName == nameof(Application.MainPage))
                    _modals.Clear();
            };
        }

        /// <summary>The page in front: a popup, else the top modal page, else the main page.</summary>
        public Page TopRoot => Popups.LastOrDefault() ?? _modals.LastOrDefault() ?? _app?.MainPage;

        static IReadOnlyList<Page> Popups => (TextScreen.PopupStackProvider ?? RgPopups.Stack)() ?? Array.Empty<Page>();

        /// <summary>The page actually showing inside a container (navigation or tabbed page).</summary>
        public static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            return page;
        }

        /// <summary>Called after every piece of UI work: when the page in front changes, the old
        /// one disappears and the new one appears, as the Android renderers make happen.</summary>
        public void CheckTop()
        {
            if (_app == null)
                return;
            var popups = Popups;
            foreach (var popup in _shownPopups.Where(p => !popups.Contains(p)).ToList())
            {
                _shownPopups.Remove(popup);
                popup.SendDisappearing();
                _screen.MarkDirty();
            }
            foreach (var popup in popups.Where(p => !_shownPopups.Contains(p)).ToList())
            {
                _shownPopups.Add(popup);
                Enable(popup);
                popup.SendAppearing();
                _screen.MarkDirty();
            }

            var root = _modals.LastOrDefault() ?? _app.MainPage;
            var leaf = root == null ? null : Leaf(root);
            if (root == _root && leaf == _leaf)
                return;
            var oldRoot = _root;
            var oldLeaf = _leaf;
            _root = root;
            _leaf = leaf;
            _screen.MarkDirty();
            oldLeaf?.SendDisappearing();
            if (oldRoot != root)
                oldRoot?.SendDisappearing();
            if (root == null)
                return;
            for (Page p = root; p != null; p = p is IPageContainer<Page> c ? c.CurrentPage : null)
            {
                Enable(p);
                if (p is NavigationPage nav && !_watched.TryGetValue(nav, out _))
                {
                    _watched.Add(nav, null);
                    nav.Pushed += (s, e) => CheckTop();
                    nav.Popped += (s, e) => CheckTop();
                    nav.PoppedToRoot += (s, e) => CheckTop();
                }
            }
            root.SendAppearing();
            // Appearing code may itself have navigated; then the inner call has done the rest.
            if (_root == root && _leaf == leaf)
                leaf.SendAppearing();
        }

        static void Enable(Page page)
        {
            if (!page.IsPlatformEnabled)
                page.IsPlatformEnabled = true;
        }

        /// <summary>The back key, as Android's Platform sends it: to the popup's stand-in if any,
        /// else to the page in front (a navigation page pops, a modal page closes itself).</summary>
        public bool SendBackButtonPressed()
        {
            var popups = Popups;
            if (popups.Count > 0)
            {
                if (TextScreen.PopupBackHandler != null)
                    return TextScreen.PopupBackHandler();
                // As Rg's own back handling: the popup may keep itself open, else it is popped.
                var top = popups[popups.Count - 1];
                var handler = top.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (handler.DeclaringType.Assembly == typeof(Page).Assembly || !top.SendBackButtonPressed())
                    RgPopups.Pop();
                return true;
            }
            var root = _modals.LastOrDefault() ?? _app?.MainPage;
            return root != null && root.SendBackButtonPressed();
        }

        /// <summary>The Rg.Plugins.Popup stand-in's PopupNavigation.Instance, found by name when no hook
        /// is set (it cannot reference this assembly).</summary>
        static class RgPopups
        {
            static object _instance;

            static object Instance => _instance ??= AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => a.GetName().Name == "Rg.Plugins.Popup")
                ?.GetType("Rg.Plugins.Popup.Services.PopupNavigation")?.GetProperty("Instance")?.GetValue(null);

            public static IReadOnlyList<Page> Stack() => Instance?.GetType().GetProperty("PopupStack")?.GetValue(Instance) as IReadOnlyList<Page>;

            public static void Pop() => Instance?.GetType().GetMethod("PopAsync")?.Invoke(Instance, new object[] { true });
        }

        // INavigation: what Application's navigation proxy forwards to the platform.
        public IReadOnlyList<Page> ModalStack => _modals.ToList();
        public IReadOnlyList<Page> NavigationStack => _app?.MainPage == null ? new List<Page>() : new List<Page> { _app.MainPage };

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            _modals.Add(modal);
            CheckTop();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            if (_modals.Count == 0)
                return Task.FromResult<Page>(null);
            var modal = _modals[_modals.Count - 1];
            _modals.RemoveAt(_modals.Count - 1);
            CheckTop();
            return Task.FromResult(modal);
        }

        const string NoGlobal = "{0} is not supported globally on Android, please use a NavigationPage.";
        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException(string.Format(NoGlobal, "InsertPageBefore"));
        public Task<Page> PopAsync() => throw new InvalidOperationException(string.Format(NoGlobal, "PopAsync"));
        public Task<Page> PopAsync(bool animated) => PopAsync();
        public Task PopToRootAsync() => throw new InvalidOperationException(string.Format(NoGlobal, "PopToRootAsync"));
        public Task PopToRootAsync(bool animated) => PopToRootAsync();
        public Task PushAsync(Page page) => throw new InvalidOperationException(string.Format(NoGlobal, "PushAsync"));
        public Task PushAsync(Page page, bool animated) => PushAsync(page);
        public void RemovePage(Page page) => throw new InvalidOperationException(string.Format(NoGlobal, "RemovePage"));
    }
}
