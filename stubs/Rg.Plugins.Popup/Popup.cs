// Stand-in for the Rg.Plugins.Popup package (not served here): only the members the app calls.
// The popup stack is a plain list; the page on top is the last one pushed. Each push is also
// announced to the text screen as "[popup] <title>" through the "Stub.Print" message.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown above the navigation and modal stacks.</summary>
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();
    }

    internal sealed class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        /// <summary>
        /// The animate argument is ignored and nothing is drawn: the page only gets its Appearing
        /// call and a text line, while the real plugin shows it over the app with an animation.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            return Device.InvokeOnMainThreadAsync(() =>
            {
                lock (stack)
                {
                    if (stack.Contains(page))
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    stack.Add(page);
                }
                if (page.Parent == null && Application.Current != null)
                    page.Parent = Application.Current;
                page.SendAppearing();
                MessagingCenter.Send<object, string>(this, "Stub.Print", "[popup] " + (page.Title ?? page.GetType().Name));
            });
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (stack)
            {
                if (stack.Count == 0)
                    return Task.FromException(new IndexOutOfRangeException("No Page in PopupStack"));
                top = stack[stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (stack)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                pages = stack.ToArray();
            }
            for (int i = pages.Length - 1; i >= 0; i--)
                await RemovePageAsync(pages[i], animate).ConfigureAwait(false);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            // Removal here only fires Disappearing and clears a Parent that the push set; no
            // animation runs, whatever animate says.
            return Device.InvokeOnMainThreadAsync(() =>
            {
                lock (stack)
                {
                    if (!stack.Remove(page))
                        throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                }
                page.SendDisappearing();
                if (page.Parent == Application.Current)
                    page.Parent = null;
            });
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAllAsync(animate);

        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}
