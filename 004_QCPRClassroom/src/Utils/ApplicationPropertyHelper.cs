/*
 * A singleton wrapper over Application.Current.Properties, the Xamarin.Forms key/value store, that
 * checks, reads, writes and removes entries. It also returns the top page of the main navigation
 * stack. The property operations catch any exception, report it to App Center Crashes and return a
 * fallback instead of throwing.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace QCPRClassroom.Utils
{
    public class ApplicationPropertyHelper
    {
        /// <summary>
        /// The constructor assigns Instance itself, and the static field initializer then stores
        /// the same new object.
        /// </summary>
        private ApplicationPropertyHelper()
        {
            Instance = this;
        }

        public bool IsObjectExist(string key)
        {
            try
            {
                if (Application.Current.Properties.Count > 0)
                    return Application.Current.Properties.ContainsKey(key);
                return false;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return false;
            }
        }

        public object GetobjectValue(string key)
        {
            try
            {
                object value = null;
                // A missing key leaves value null, so null stands both for an absent key and for a
                // stored null.
                if (Application.Current.Properties.Count > 0)
                    Application.Current.Properties.TryGetValue(key, out value);
                return value;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return 0;
            }
        }

        public void SaveobjectValue(string key, object keyValue)
        {
            try
            {
                // Overwrites an existing key or adds a new one, then asks Xamarin.Forms to persist
                // the whole dictionary.
                if (Application.Current.Properties.ContainsKey(key))
                    Application.Current.Properties[key] = keyValue;
                else
                    Application.Current.Properties.Add(key, keyValue);
                Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public void RemoveObjectValue(string key)
        {
            try
            {
                // Unlike SaveobjectValue, this does not call SavePropertiesAsync.
                Application.Current.Properties.Remove(key);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public Page GetCurrentPageName()
        {
            // Returns the last page pushed on the main page's navigation stack, or null when the
            // stack is empty. It returns the Page itself, not a name.
            if (Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                var currentPage = Application.Current.MainPage.Navigation.NavigationStack.Count - 1;
                return Application.Current.MainPage.Navigation.NavigationStack[currentPage];
            }

            return null;
        }

        public static ApplicationPropertyHelper Instance = new ApplicationPropertyHelper();
    }
}
