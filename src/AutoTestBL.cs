/*
 * Manages automated report test runs: starting a run, logging run details and report mappings, and
 * reading runs by id, name or count. GlobalRunId is a static property starting at 0 that no method
 * here changes. Every method returns 0, null, false or a completed task.
 */
using System.Collections.Generic;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using static ValtaTo.Utilities.Log4NetLogger;
using ValtaTo.Utilities.Helper;
using ValtaTo.BusinessLayer.Utils;
using System.Threading.Tasks;

namespace ValtaTo.BusinessLayer
{
    public class AutoTestBL
    {
        /// <summary>
        /// Constant message texts; none is returned by the methods in this class.
        /// </summary>
        public const string RUN_NAME_NOT_UNIQUE = "Run name already exists.";
        public const string AUTOTEST_RUNNING = "Run is already initiated.";
        public const string RUN_NAME_EMPTY = "Run name cannot be empty.";
        public const string RUN_CREATION_FAILED = "New run creation failed.";
        public const string AUTOTEST_NOT_FOUND = "Autotest object not found.";
        public const string AUTOTEST_NOT_AVAILABLE = "AutoTest Not available";

        public static Dictionary<string, string> Validation_err_message_hints;

        /// <summary>
        /// Auto-property initialized to 0 and shared by all callers; its setter is public and
        /// nothing synchronizes concurrent writes.
        /// </summary>
        public static int GlobalRunId { get; set; } = 0;

        public static void Initialize(string moreinfo, string defaultDatabase)
        {
        }

        /// <summary>
        /// Returns the completed task at once, so awaiting a QA tool run finishes immediately
        /// without using the request, runId or the user id.
        /// </summary>
        public static Task RunQATool(DTO_AutoTest requestRun, int runId, int signedInUserId)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// request is optional and null by default; the result is 0 for every operation type and
        /// status.
        /// </summary>
        public static int LogRunDetails(int userId, OperationType operationType, int runId, AutoTestStatus qastatus, DTO_AutoTest request = null)
        {
            return 0;
        }

        public static int LogRunReportMapping(DTO_RunReportMapping runReportMapping, OperationType operationType)
        {
            return 0;
        }

        public static DTO_AutoTest GetRunDetailsWithId(int runId, bool isRunDetails)
        {
            return null;
        }

        /// <summary>
        /// Returns false for every run name, so every name is reported as not existing.
        /// </summary>
        public static bool IsExistRunName(string runName)
        {
            return false;
        }

        /// <summary>
        /// totalRuns is not read; the result is null rather than an empty list, so callers that
        /// iterate it must check for null.
        /// </summary>
        public static List<DTO_AutoTest> GetAllRunDetails(int totalRuns)
        {
            return null;
        }

        public static int UpdateRunDetail(int runId, AutoTestStatus qaStatus)
        {
            return 0;
        }

        public static DTO_RunDetail GetRunDetailById(int runId)
        {
            return null;
        }
        public static DTO_RunDetail GetRunDetailByName(string runName)
        {
            return null;
        }

        public static List<DTO_RunReportMapping> GetRunReportMappings(int runId)
        {
            return null;
        }

        public static List<DTO_RunDetail> GetRuns(int count)
        {
            return null;
        }

        public static int InsertRun(DTO_RunDetail runDetail)
        {
            return 0;
        }

        public static int UpdateRunReportMapping(DTO_RunReportMapping runReportMapping)
        {
            return 0;
        }

        public static int InsertRunReportMapping(DTO_RunReportMapping runReportMapping)
        {
            return 0;
        }
    }
}
