/*
 * Returns the country code of the first configured locale, or an empty string when there is no
 * locale or its country is null.
 */
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.Droid.Services
{
	public class DeviceRegion : IDeviceRegion
	{
        public string GetRegionCode()
        {
            var localeList = Android.App.Application.Context.Resources.Configuration.Locales;
            if (!localeList.IsEmpty)
            {
                return localeList.Get(0).Country ?? "";
            }
            return "";
        }
    }
}
