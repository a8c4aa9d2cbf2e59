/*
 * Manages automated report test runs: starting a run, logging run details and report mappings, and
 * reading runs by id, name or count. GlobalRunId is the id of the run RunQATool started last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
        /// Constant message texts that LogRunDetails and RunQATool put on the request.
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
        /// Runs each report of the request (its definition is the report's query) in the
        /// background, records a report mapping with the outcome of each, and ends the run
        /// Completed, or Failed when a report failed. A run id of 0 creates the run first; a run
        /// still Running refuses the start with AUTOTEST_RUNNING on the request.
        /// </summary>
        public static Task RunQATool(DTO_AutoTest requestRun, int runId, int signedInUserId)
        {
            return Task.Run(() =>
            {
                if (Db.Scalar("SELECT 1 FROM RunDetail WHERE Status = @p0 AND Id <> @p1", (int)AutoTestStatus.Running, runId) != null)
                {
                    requestRun.Message = AUTOTEST_RUNNING;
                    return;
                }
                runId = LogRunDetails(signedInUserId, runId == 0 ? OperationType.Insert : OperationType.Update, runId, AutoTestStatus.Running, requestRun);
                if (runId == 0)
                    return;
                GlobalRunId = requestRun.RunId = runId;
                bool failed = false;
                foreach (var vuId in requestRun.VisualUnitIds ?? new List<int>())
                {
                    var mapping = new DTO_RunReportMapping { RunId = runId, VisualUnitId = vuId, Status = AutoTestStatus.Completed };
                    try
                    {
                        var definition = (string)Db.Scalar("SELECT Definition FROM VisualUnit WHERE Id = @p0", vuId) ?? throw new ArgumentException(AUTOTEST_NOT_FOUND);
                        mapping.Message = Db.Table(definition).Rows.Count + " rows";
                    }
                    catch (Exception ex)
                    {
                        LogError("Report " + vuId + " failed in run " + runId, ex);
                        failed = true;
                        mapping.Status = AutoTestStatus.Failed;
                        mapping.Message = ex.Message;
                    }
                    LogRunReportMapping(mapping, OperationType.Insert);
                }
                requestRun.Status = failed ? AutoTestStatus.Failed : AutoTestStatus.Completed;
                LogRunDetails(signedInUserId, OperationType.Update, runId, requestRun.Status);
            });
        }

        /// <summary>
        /// Insert checks the request's run name (RUN_NAME_EMPTY, RUN_NAME_NOT_UNIQUE, put on the
        /// request's Message) and returns the new run id, 0 when refused; Update sets the status
        /// and returns runId.
        /// </summary>
        public static int LogRunDetails(int userId, OperationType operationType, int runId, AutoTestStatus qastatus, DTO_AutoTest request = null)
        {
            if (operationType == OperationType.Update)
            {
                if (UpdateRunDetail(runId, qastatus) == 0)
                    return 0;
                return runId;
            }
            request.Message = string.IsNullOrWhiteSpace(request.RunName) ? RUN_NAME_EMPTY : IsExistRunName(request.RunName) ? RUN_NAME_NOT_UNIQUE : null;
            if (request.Message != null)
                return 0;
            runId = InsertRun(new DTO_RunDetail { RunName = request.RunName, Status = qastatus, UserId = userId, StartedOn = DateTime.UtcNow });
            if (runId == 0)
                request.Message = RUN_CREATION_FAILED;
            return runId;
        }

        public static int LogRunReportMapping(DTO_RunReportMapping runReportMapping, OperationType operationType)
        {
            return operationType == OperationType.Insert ? InsertRunReportMapping(runReportMapping) : UpdateRunReportMapping(runReportMapping);
        }

        /// <summary>
        /// The run as a DTO_AutoTest, with its report mappings when isRunDetails; null when not found.
        /// </summary>
        public static DTO_AutoTest GetRunDetailsWithId(int runId, bool isRunDetails)
        {
            var run = GetRunDetailById(runId);
            if (run == null)
                return null;
            var mappings = GetRunReportMappings(runId);
            return new DTO_AutoTest { RunId = run.Id, RunName = run.RunName, Status = run.Status, VisualUnitIds = mappings.Select(m => m.VisualUnitId).ToList(), ReportMappings = isRunDetails ? mappings : null };
        }

        public static bool IsExistRunName(string runName)
        {
            return GetRunDetailByName(runName) != null;
        }

        /// <summary>
        /// The newest totalRuns runs with their report mappings.
        /// </summary>
        public static List<DTO_AutoTest> GetAllRunDetails(int totalRuns)
        {
            return GetRuns(totalRuns).Select(r => GetRunDetailsWithId(r.Id, true)).ToList();
        }

        public static int UpdateRunDetail(int runId, AutoTestStatus qaStatus)
        {
            return Db.Execute("UPDATE RunDetail SET Status = @p0, EndedOn = CASE WHEN @p0 = @p2 THEN NULL ELSE @p3 END WHERE Id = @p1", (int)qaStatus, runId, (int)AutoTestStatus.Running, DateTime.UtcNow);
        }

        public static DTO_RunDetail GetRunDetailById(int runId)
        {
            return Db.First<DTO_RunDetail>("SELECT * FROM RunDetail WHERE Id = @p0", runId);
        }
        public static DTO_RunDetail GetRunDetailByName(string runName)
        {
            return Db.First<DTO_RunDetail>("SELECT * FROM RunDetail WHERE RunName = @p0", runName);
        }

        public static List<DTO_RunReportMapping> GetRunReportMappings(int runId)
        {
            return Db.Query<DTO_RunReportMapping>("SELECT * FROM RunReportMapping WHERE RunId = @p0 ORDER BY Id", runId);
        }

        public static List<DTO_RunDetail> GetRuns(int count)
        {
            return Db.Query<DTO_RunDetail>("SELECT * FROM RunDetail ORDER BY Id DESC LIMIT @p0", count);
        }

        public static int InsertRun(DTO_RunDetail runDetail)
        {
            return Db.Insert("INSERT INTO RunDetail(RunName, Status, UserId, StartedOn) VALUES(@p0, @p1, @p2, @p3)", runDetail.RunName, (int)runDetail.Status, runDetail.UserId, runDetail.StartedOn);
        }

        public static int UpdateRunReportMapping(DTO_RunReportMapping runReportMapping)
        {
            return Db.Execute("UPDATE RunReportMapping SET Status = @p0, Message = @p1 WHERE Id = @p2", (int)runReportMapping.Status, runReportMapping.Message, runReportMapping.Id);
        }

        public static int InsertRunReportMapping(DTO_RunReportMapping runReportMapping)
        {
            return runReportMapping.Id = Db.Insert("INSERT INTO RunReportMapping(RunId, VisualUnitId, Status, Message) VALUES(@p0, @p1, @p2, @p3)",
                runReportMapping.RunId, runReportMapping.VisualUnitId, (int)runReportMapping.Status, runReportMapping.Message);
        }
    }
}
