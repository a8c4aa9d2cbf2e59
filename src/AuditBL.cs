/*
 * Offers static audit and activity logging, metadata drill-through setup and activity log cleanup.
 * Activity records wait on a concurrent queue that the thread started by Initialize drains into
 * the Activity table.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.CommonPlatform;
using ValtaTo.Utilities.Helper;

namespace ValtaTo.BusinessLayer
{
    public class AuditBL
    {
        public const string ERR_ADD_AUDIT = "Add Audit not working";
        public const string ERR_ADD_PACSAUDIT = "Add Audit not working for PACS";
        /// <summary>
        /// The thread that Initialize starts to drain Activity_queue into the Activity table.
        /// </summary>
        public static Thread UpdateActivityMetadataThread;

        /// <summary>
        /// ConcurrentQueue lets several threads enqueue and dequeue without locks; it is created at
        /// type load, and the AddActivity overload with plain arguments adds to it.
        /// </summary>
        protected static ConcurrentQueue<DTO_ActivityAudit> Activity_queue = new ConcurrentQueue<DTO_ActivityAudit>();

        /// <summary>
        /// Activity columns shown in the exception and in the browser details drill-through sets.
        /// </summary>
        private static readonly string[] ExceptionFields = { "ActivityType", "Message", "TimeExecuted" };
        private static readonly string[] BrowserFields = { "RemoteIPAddress", "UserId", "CreatedOn" };

        public static void Initialize()
        {
            UpdateActivityMetadataThread = UpdateActivityMetadataThread ?? BackgroundQueue.StartDrain(Activity_queue, a => AddActivity(a).Wait());
        }

        public static DTO_MetaDataTableRelation CreateMetaDataTableRelation(DTO_MetaDataTableRelation mdtr)
        {
            mdtr.mdtrId = Db.Insert("INSERT INTO MetaDataTableRelation(mdtrFromTable, mdtrToTable, mdtrJoinCondition) VALUES(@p0, @p1, @p2)", mdtr.mdtrFromTable, mdtr.mdtrToTable, mdtr.mdtrJoinCondition);
            return mdtr;
        }

        /// <summary>
        /// Inserts the drill-through set unless one of that name exists, then its columns.
        /// </summary>
        private static Task CreateDrillthruSet(string mdtsHLSysType, string mdtsName, string mdtsFactGroupName, string mdtsDrillThruType, string mdtsFromTableQuery, byte mdtsisDefault, byte mdtsRenderMode, Action<int> insertColumns)
        {
            if (Db.Scalar("SELECT 1 FROM MetaDataDrillThruSet WHERE mdtsName = @p0", mdtsName) == null)
                insertColumns(Db.Insert("INSERT INTO MetaDataDrillThruSet(mdtsHLSysType, mdtsName, mdtsFactGroupName, mdtsDrillThruType, mdtsFromTableQuery, mdtsisDefault, mdtsRenderMode) VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    mdtsHLSysType, mdtsName, mdtsFactGroupName, mdtsDrillThruType, mdtsFromTableQuery, mdtsisDefault, mdtsRenderMode));
            return Task.CompletedTask;
        }

        private static void InsertDrillColumns(int mdtsMetaDataDrillThruSetId, string[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                var metaDataId = Convert.ToInt32(Db.Scalar("SELECT mdId FROM MetaData WHERE mdTableName = 'Activity' AND mdFieldName = @p0", fields[i]));
                var column = CreateMetadataDrillThruColumnObject(mdtsMetaDataDrillThruSetId, metaDataId, fields[i], i + 1, fields[i]);
                Db.Execute("INSERT INTO MetaDataDrillThruColumn(mdtcMetaDataDrillThruSetId, mdtcMetaDataId, mdtcFieldName, mdtcDisplayOrder, mdtcColumnName) VALUES(@p0, @p1, @p2, @p3, @p4)",
                    column.mdtcMetaDataDrillThruSetId, column.mdtcMetaDataId, column.mdtcFieldName, column.mdtcDisplayOrder, column.mdtcColumnName);
            }
        }

        #region Activity

        /// <summary>
        /// Runs synchronously and returns a completed task.
        /// </summary>
        public static Task CreateExceptionDetailsDrillthruSet(string mdtsHLSysType, string mdtsName, string mdtsFactGroupName, string mdtsDrillThruType, string mdtsFromTableQuery, byte mdtsisDefault, byte mdtsRenderMode)
        {
            return CreateDrillthruSet(mdtsHLSysType, mdtsName, mdtsFactGroupName, mdtsDrillThruType, mdtsFromTableQuery, mdtsisDefault, mdtsRenderMode, InsertExceptionMetadataIntoDrillColumn);
        }

        /// <summary>
        /// Adds a MetaData row for each Activity field the drill-through sets show, once.
        /// </summary>
        public static void InsertMetadataEntries()
        {
            foreach (var field in ExceptionFields.Concat(BrowserFields))
                Db.Execute("INSERT INTO MetaData(mdTableName, mdFieldName) SELECT 'Activity', @p0 WHERE NOT EXISTS (SELECT 1 FROM MetaData WHERE mdTableName = 'Activity' AND mdFieldName = @p0)", field);
        }

        public static void InsertMetadatadetailsForActivity()
        {
            InsertMetadataEntries();
            CreateExceptionDetailsDrillthruSet("Activity", "Exception Details", "Activity", "Table", "SELECT * FROM Activity WHERE ActivityType = " + (int)ActivityType.Exception, 1, 0).Wait();
            CreateBrowserDetailsDrillthruSet("Activity", "Browser Details", "Activity", "Table", "SELECT * FROM Activity", 0, 0).Wait();
        }

        public static void InsertExceptionMetadataIntoDrillColumn(int mdtsMetaDataDrillThruSetId)
        {
            InsertDrillColumns(mdtsMetaDataDrillThruSetId, ExceptionFields);
        }

        #endregion

        #region BrowserDetails
        /// <summary>
        /// Same pattern as the exception drill-through set, with the browser detail columns.
        /// </summary>
        public static Task CreateBrowserDetailsDrillthruSet(string mdtsHLSysType, string mdtsName, string mdtsFactGroupName, string mdtsDrillThruType, string mdtsFromTableQuery, byte mdtsisDefault, byte mdtsRenderMode)
        {
            return CreateDrillthruSet(mdtsHLSysType, mdtsName, mdtsFactGroupName, mdtsDrillThruType, mdtsFromTableQuery, mdtsisDefault, mdtsRenderMode, InsertMetadataIntoDrillColumn);
        }

        public static void InsertMetadataIntoDrillColumn(int mdtsMetaDataDrillThruSetId)
        {
            InsertDrillColumns(mdtsMetaDataDrillThruSetId, BrowserFields);
        }

        public static DTO_MetadataDrillThruColumn CreateMetadataDrillThruColumnObject(int mdtcMetaDataDrillThruSetId, int mdtcMetaDataId, string mdtcFieldName, int mdtcDisplayOrder, string mdtcColumnName)
        {
            return new DTO_MetadataDrillThruColumn { mdtcMetaDataDrillThruSetId = mdtcMetaDataDrillThruSetId, mdtcMetaDataId = mdtcMetaDataId, mdtcFieldName = mdtcFieldName, mdtcDisplayOrder = mdtcDisplayOrder, mdtcColumnName = mdtcColumnName };
        }


        #endregion

        /// <summary>
        /// Audit rows within the filter's dates, of its user and type when given, newest first.
        /// </summary>
        public static List<DTO_AuditDetails> GetAuditData(DTO_AuditFilter filter, DTO_User userContext)
        {
            return Db.Query<DTO_AuditDetails>("SELECT * FROM Audit WHERE CreatedOn >= @p0 AND CreatedOn <= @p1 AND (@p2 IS NULL OR UserId = @p2) AND (@p3 IS NULL OR AuditType = @p3) ORDER BY Id DESC",
                filter.FromDate ?? DateTime.MinValue, filter.ToDate ?? DateTime.MaxValue, filter.UserId, (int?)filter.AuditType);
        }

        /// <summary>
        /// Returns the new audit row's id, 0 when it could not be written.
        /// </summary>
        public static int AddAudit(DTO_User userObject, AuditType auditType, string auditMessage, string sessionid = null)
        {
            try
            {
                return Db.Insert("INSERT INTO Audit(UserId, UserName, AuditType, Message, SessionId, CreatedOn) VALUES(@p0, @p1, @p2, @p3, @p4, @p5)",
                    userObject.UserId, GetAuditStringForUser(userObject), (int)auditType, auditMessage, sessionid, DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError(ERR_ADD_AUDIT, ex);
                return 0;
            }
        }

        /// <summary>
        /// Writes the activity row and returns its id; it sits
        /// beside the void AddActivity overload below, and the argument list decides which one is
        /// called.
        /// </summary>
        public static async Task<int> AddActivity(DTO_ActivityAudit activityAudit)
        {
            return Db.Insert("INSERT INTO Activity(RemoteIPAddress, UserId, ActivityType, Message, TimeExecuted, CreatedOn) VALUES(@p0, @p1, @p2, @p3, @p4, @p5)",
                activityAudit.RemoteIPAddress, activityAudit.UserId, (int)activityAudit.ActivityType, activityAudit.Message, activityAudit.TimeExecuted, activityAudit.CreatedOn);
        }

        /// <summary>
        /// Queues the activity for UpdateActivityMetadataThread; timeExecutedString is stored in milliseconds.
        /// </summary>
        public static void AddActivity(string RemoteIPAddress, int Id, ActivityType API_Access, string auditmesg, TimeSpan? timeExecutedString = null)
        {
            Activity_queue.Enqueue(new DTO_ActivityAudit { RemoteIPAddress = RemoteIPAddress, UserId = Id, ActivityType = API_Access, Message = auditmesg, TimeExecuted = timeExecutedString?.TotalMilliseconds, CreatedOn = DateTime.UtcNow });
        }

        /// <summary>
        /// Deletes activity rows older than the ActivityLogRetentionDays setting (30 by default).
        /// </summary>
        public static bool CleanupActivityLogsTable()
        {
            try
            {
                Db.Execute("DELETE FROM Activity WHERE CreatedOn < @p0", DateTime.UtcNow.AddDays(-int.Parse(AppSettingBL.GetAppSetting("ActivityLogRetentionDays", "30"))));
                return true;
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError("Activity log cleanup failed", ex);
                return false;
            }
        }

        public static string GetAuditStringForUser(DTO_User userobject)
        {
            return userobject.UserName + " (" + userobject.UserId + ")";
        }

        public static int AuditExtendSessionorSignout(DTO_Audit addAudit, DTO_User userContext)
        {
            return AddAudit(userContext, addAudit.AuditType, addAudit.Message ?? addAudit.AuditType.ToString(), addAudit.SessionId);
        }
    }
}
