// Stand-in for Rg.Plugins.Popup: the stack of popups shown above the application's pages. There is no
// renderer here: a pushed popup is parented to the application and sent Appearing, a removed one is sent
// Disappearing; whoever draws the screen reads PopupStack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>Shows and removes popups.</summary>
    public interface IPopupNavigation
    {
        /// <summary>Gets the popups shown, the last one on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>Shows <paramref name="page" /> on top.</summary>
        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>Removes <paramref name="page" />, which must be shown.</summary>
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    /// <summary>Gives the application's popup navigation.</summary>
    public static class PopupNavigation
    {
        /// <summary>Gets the application's popup navigation.</summary>
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        private sealed class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack
            {
                get
                {
                    lock (_stack)
                    {
                        return _stack.ToArray();
                    }
                }
            }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (_stack)
                {
                    if (_stack.Contains(page))
                    {
                        return Task.FromException(new InvalidOperationException("The popup is already shown."));
                    }

                    _stack.Add(page);
                }

                page.Parent = Application.Current;
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                lock (_stack)
                {
                    if (!_stack.Remove(page))
                    {
                        return Task.FromException(new InvalidOperationException("The popup is not shown."));
                    }
                }

                page.SendDisappearing();
                page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
