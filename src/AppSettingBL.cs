/*
 * Holds static access to application settings, the configured culture, logging configuration and
 * enabled features. Each member returns null or false, or does nothing. The cachedSettings
 * dictionary is declared but not created here, so it stays null until other code assigns it.
 */
using System.Collections.Generic;
using System.Globalization;

using ValtaTo.BusinessLayer.Accesspoints;
using ValtaTo.BusinessLayer.Utils;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.Utilities.Helper;

namespace ValtaTo.BusinessLayer
{
    public class AppSettingBL
    {
        public static Dictionary<string, object> cachedSettings;
        /// <summary>
        /// FORCE_UPDATE is defined as the negation of DO_NOT_FORCE_UPDATE, so it is true; either
        /// constant can be passed as the force argument of GetAppSetting or GetAppSettingValue.
        /// </summary>
        public const bool DO_NOT_FORCE_UPDATE = false;
        public const bool FORCE_UPDATE = !DO_NOT_FORCE_UPDATE;

        /// <summary>
        /// The getter returns null, so callers that format with this culture must handle a null
        /// CultureInfo.
        /// </summary>
        public static CultureInfo SafeConfiguredCulture
        {
            get { return null; }
        }

        public static bool InitializeApplication(string defaultDatabase)
        {
            return false;
        }

        public static void WaitForCriticalBootStrap()
        {
        }

        public static LogConfiguration GetLog4netConfigurations()
        {
            return null;
        }

        public static List<FoundationsFeatures> getEnabledFeatures()
        {
            return null;
        }

        public static string CheckAndUpdateAppSetting(string appsettingname, string settingvalue)
        {
            return null;
        }

        public static string GetAppSetting(string name, string defaultvalue, bool force = false)
        {
            return null;
        }

        public static void Initialize()
        {
        }

        public static DTO_AppSetting GetAppSettingValue(string name, string defaultvalue, bool force = false)
        {
            return null;
        }

        public static object GetCachedAppSetting(string name)
        {
            return null;
        }
    }
}
