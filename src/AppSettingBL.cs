/*
 * Holds static access to application settings, the configured culture, logging configuration and
 * enabled features, and boots the application on its SQLite database. The cachedSettings
 * dictionary is created by Initialize from the AppSetting table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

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

        private static readonly ManualResetEventSlim bootStrapDone = new ManualResetEventSlim(false);

        /// <summary>
        /// The culture named by the Culture setting; invariant when the setting is missing or
        /// names no valid culture.
        /// </summary>
        public static CultureInfo SafeConfiguredCulture
        {
            get
            {
                try { return CultureInfo.GetCultureInfo(GetAppSetting("Culture", ""), true); }
                catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
            }
        }

        /// <summary>
        /// Opens the database (a file path or a connection string), creates the schema, loads the
        /// settings and starts every business class. False when any of it fails.
        /// </summary>
        public static bool InitializeApplication(string defaultDatabase)
        {
            try
            {
                Db.ConnectionString = defaultDatabase.Contains("=") ? defaultDatabase : "Data Source=" + defaultDatabase;
                Db.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
                Initialize();
                Log4NetLogger.Configure(GetLog4netConfigurations());
                AbstractionBL.Initialize();
                AdminToolBL.Initialize(defaultDatabase);
                AuditBL.Initialize();
                AutoTestBL.Initialize(defaultDatabase, defaultDatabase);
                BusinessParameterBL.Initialize(defaultDatabase, defaultDatabase);
                DashBoardBL.Initialize(defaultDatabase, defaultDatabase);
                ContactSupportBL.Initialize();
                ClientsideEventsCollectorBL.Initialize();
                AP_StatCaseManagerBL.Initialize(defaultDatabase);
                bootStrapDone.Set();
                return true;
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError("Application initialization failed", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns once InitializeApplication has finished.
        /// </summary>
        public static void WaitForCriticalBootStrap()
        {
            bootStrapDone.Wait();
        }

        public static LogConfiguration GetLog4netConfigurations()
        {
            return new LogConfiguration
            {
                LogLevel = GetAppSetting("LogLevel", "INFO"),
                LogFile = GetAppSetting("LogFile", Path.Combine(Path.GetTempPath(), "valtato.log")),
                LogPattern = GetAppSetting("LogPattern", "%date %-5level %message%newline%exception")
            };
        }

        /// <summary>
        /// The features named in the comma-separated EnabledFeatures setting; unknown names are skipped.
        /// </summary>
        public static List<FoundationsFeatures> getEnabledFeatures()
        {
            return GetAppSetting("EnabledFeatures", "").Split(',')
                .Select(f => Enum.TryParse(f.Trim(), true, out FoundationsFeatures feature) ? (FoundationsFeatures?)feature : null)
                .Where(f => f.HasValue).Select(f => f.Value).ToList();
        }

        public static string CheckAndUpdateAppSetting(string appsettingname, string settingvalue)
        {
            Db.Execute("INSERT INTO AppSetting(Name, Value) VALUES(@p0, @p1) ON CONFLICT(Name) DO UPDATE SET Value = @p1", appsettingname, settingvalue);
            cachedSettings[appsettingname] = settingvalue;
            return settingvalue;
        }

        public static string GetAppSetting(string name, string defaultvalue, bool force = false)
        {
            return GetAppSettingValue(name, defaultvalue, force).Value;
        }

        public static void Initialize()
        {
            cachedSettings = Db.Rows("SELECT Name, Value FROM AppSetting").ToDictionary(r => (string)r["Name"], r => r["Value"]);
        }

        public static DTO_AppSetting GetAppSettingValue(string name, string defaultvalue, bool force = false)
        {
            if (force || cachedSettings == null)
                Initialize();
            var value = GetCachedAppSetting(name);
            return new DTO_AppSetting { Name = name, Value = value == null ? defaultvalue : value.ToString() };
        }

        public static object GetCachedAppSetting(string name)
        {
            if (cachedSettings != null && cachedSettings.TryGetValue(name, out var value))
                return value;
            return null;
        }
    }
}
