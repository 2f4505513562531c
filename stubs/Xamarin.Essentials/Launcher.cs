// Stand-in for Xamarin.Essentials Launcher and Map: the phone opening another app, recorded and printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens another app by URL. Each URL is printed as "OPEN URL &lt;url&gt;" and kept in
    /// <see cref="OpenedUrls"/> for the phone host.
    /// </summary>
    public static class Launcher
    {
        private static readonly List<string> _openedUrls = new List<string>();

        /// <summary>
        /// The URLs the app asked the phone to open, oldest first (a copy).
        /// </summary>
        public static IReadOnlyList<string> OpenedUrls
        {
            get
            {
                lock (_openedUrls)
                {
                    return _openedUrls.ToArray();
                }
            }
        }

        /// <summary>
        /// Asks the phone to open the URL.
        /// </summary>
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            var url = uri.OriginalString;
            lock (_openedUrls)
            {
                _openedUrls.Add(url);
            }

            Console.WriteLine($"OPEN URL {url}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Opens the phone's map app.
    /// </summary>
    public static class Map
    {
        /// <summary>
        /// Shows the position in the map app, through a geo: URL as Android does.
        /// </summary>
        public static Task OpenAsync(Location location)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            var lat = location.Latitude.ToString(CultureInfo.InvariantCulture);
            var lon = location.Longitude.ToString(CultureInfo.InvariantCulture);
            return Launcher.OpenAsync(new Uri($"geo:{lat},{lon}?q={lat},{lon}"));
        }
    }
}
