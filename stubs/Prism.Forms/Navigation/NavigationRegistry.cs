// Stand-in for Prism.Forms: the names pages are registered under and the view models bound to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Navigation
{
    /// <summary>Page names and view-model bindings, filled by RegisterForNavigation.</summary>
    internal static class NavigationRegistry
    {
        private static readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();

        internal static void Register(string name, Type viewType, Type viewModelType)
        {
            lock (_pages)
            {
                _pages[name] = viewType;
                if (viewModelType != null)
                {
                    _viewModels[viewType] = viewModelType;
                }
            }
        }

        internal static Type GetPageType(string name)
        {
            lock (_pages)
            {
                return _pages.TryGetValue(name, out var type)
                    ? type
                    : throw new KeyNotFoundException($"No page is registered for navigation under the name '{name}'.");
            }
        }

        /// <summary>The name <paramref name="viewType" /> is registered under, else its class name.</summary>
        internal static string GetName(Type viewType)
        {
            lock (_pages)
            {
                return _pages.FirstOrDefault(p => p.Value == viewType).Key ?? viewType.Name;
            }
        }

        /// <summary>
        /// The registered view model of <paramref name="viewType" />, else by convention X.Views.P to
        /// X.ViewModels.PViewModel (P ending in "View" gives PModel) in the view's assembly, else null.
        /// </summary>
        internal static Type GetViewModelType(Type viewType)
        {
            lock (_pages)
            {
                if (_viewModels.TryGetValue(viewType, out var registered))
                {
                    return registered;
                }
            }

            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = name.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name + suffix);
        }
    }
}
