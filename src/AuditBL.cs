/*
 * Offers static audit and activity logging, metadata drill-through setup and activity log cleanup.
 * The only initialized state is an empty concurrent queue of activity records held by the class.
 * The thread field has no initializer. Every method returns a default value (null, 0, false or a
 * completed task) or has an empty body, so nothing is queued or written.
 */
using System;
using System.Collections.Concurrent;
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
        /// Public static thread reference that nothing here assigns or starts; it is null until
        /// other code sets it.
        /// </summary>
        public static Thread UpdateActivityMetadataThread;

        /// <summary>
        /// ConcurrentQueue lets several threads enqueue and dequeue without locks; it is created at
        /// type load, and nothing in this class adds to it.
        /// </summary>
        protected static ConcurrentQueue<DTO_ActivityAudit> Activity_queue = new ConcurrentQueue<DTO_ActivityAudit>();

        public static void Initialize()
        {
        }

        public static DTO_MetaDataTableRelation CreateMetaDataTableRelation(DTO_MetaDataTableRelation mdtr)
        {
            return null;
        }

        #region Activity

        /// <summary>
        /// Not async; it returns Task.CompletedTask at once, so awaiting it finishes immediately
        /// and none of the drill-through set arguments are used.
        /// </summary>
        public static Task CreateExceptionDetailsDrillthruSet(string mdtsHLSysType, string mdtsName, string mdtsFactGroupName, string mdtsDrillThruType, string mdtsFromTableQuery, byte mdtsisDefault, byte mdtsRenderMode)
        {
            return Task.CompletedTask;
        }

        public static void InsertMetadataEntries()
        {
        }

        public static void InsertMetadatadetailsForActivity()
        {
        }

        public static void InsertExceptionMetadataIntoDrillColumn(int mdtsMetaDataDrillThruSetId)
        {
        }

        #endregion

        #region BrowserDetails
        /// <summary>
        /// Same pattern as the exception drill-through set: it returns Task.CompletedTask without
        /// using its arguments.
        /// </summary>
        public static Task CreateBrowserDetailsDrillthruSet(string mdtsHLSysType, string mdtsName, string mdtsFactGroupName, string mdtsDrillThruType, string mdtsFromTableQuery, byte mdtsisDefault, byte mdtsRenderMode)
        {
            return Task.CompletedTask;
        }

        public static void InsertMetadataIntoDrillColumn(int mdtsMetaDataDrillThruSetId)
        {
        }

        public static DTO_MetadataDrillThruColumn CreateMetadataDrillThruColumnObject(int mdtcMetaDataDrillThruSetId, int mdtcMetaDataId, string mdtcFieldName, int mdtcDisplayOrder, string mdtcColumnName)
        {
            return null;
        }


        #endregion

        public static List<DTO_AuditDetails> GetAuditData(DTO_AuditFilter filter, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// sessionid is optional and null by default; the method returns 0 for every input.
        /// </summary>
        public static int AddAudit(DTO_User userObject, AuditType auditType, string auditMessage, string sessionid = null)
        {
            return 0;
        }

        /// <summary>
        /// Declared async with no await, so it completes synchronously with result 0; it sits
        /// beside the void AddActivity overload below, and the argument list decides which one is
        /// called.
        /// </summary>
        public static async Task<int> AddActivity(DTO_ActivityAudit activityAudit)
        {
            return 0;
        }

        /// <summary>
        /// timeExecutedString is a nullable TimeSpan that defaults to null; the body is empty.
        /// </summary>
        public static void AddActivity(string RemoteIPAddress, int Id, ActivityType API_Access, string auditmesg, TimeSpan? timeExecutedString = null)
        {
        }

        /// <summary>
        /// Returns false, so callers are told that no cleanup took place.
        /// </summary>
        public static bool CleanupActivityLogsTable()
        {
            return false;
        }
        public static string GetAuditStringForUser(DTO_User userobject)
        {
            return null;
        }

        public static int AuditExtendSessionorSignout(DTO_Audit addAudit, DTO_User userContext)
        {
            return 0;
        }
    }
}
