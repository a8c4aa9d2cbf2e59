/*
 * Shared utilities the business classes import: the static log4net logger, the log and feature
 * settings types, viewer and data type enums, and the background queue drain used by the collectors.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ValtaTo.Utilities
{
    public static class Log4NetLogger
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Log4NetLogger));

        public static void Configure(LogConfiguration configuration)
        {
            var appender = new FileAppender { File = configuration.LogFile, AppendToFile = true, Layout = new PatternLayout(configuration.LogPattern) };
            appender.ActivateOptions();
            var repository = (Hierarchy)LogManager.GetRepository(Assembly.GetExecutingAssembly());
            BasicConfigurator.Configure(repository, appender);
            repository.Root.Level = repository.LevelMap[configuration.LogLevel] ?? Level.Info;
        }

        public static void LogInfo(string message)
        {
            log.Info(message);
        }

        public static void LogError(string message, Exception ex = null)
        {
            log.Error(message, ex);
        }
    }

    public class LogConfiguration
    {
        public string LogLevel;
        public string LogFile;
        public string LogPattern;
    }

    public enum FoundationsFeatures
    {
        AutoTest,
        StatPortal,
        CloudStorage,
        DataMapper,
        AdminTools,
        ClientsideEvents
    }

    public static class BackgroundQueue
    {
        /// <summary>
        /// Starts a background thread that hands every queued item to handle, for as long as the
        /// process runs; a failing item is logged and dropped.
        /// </summary>
        public static Thread StartDrain<T>(ConcurrentQueue<T> queue, Action<T> handle)
        {
            var thread = new Thread(() =>
            {
                while (true)
                {
                    while (queue.TryDequeue(out var item))
                    {
                        try { handle(item); }
                        catch (Exception ex) { Log4NetLogger.LogError("Queued item failed", ex); }
                    }
                    Thread.Sleep(100);
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }
    }
}

namespace ValtaTo.Utilities.Helper
{
    public enum VisualUnitViewerType
    {
        Table = 1,
        Bar,
        Line,
        Pie,
        Form
    }

    public enum HLDataType
    {
        Number,
        Date,
        Boolean,
        String
    }
}

namespace Valtato.Utilities
{
    public class CloudItem
    {
        public string Name;
        public long Size;
        public DateTime LastModified;
    }
}
