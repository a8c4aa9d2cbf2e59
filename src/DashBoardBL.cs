/*
 * Manages workspaces: their lifecycle, lookups, report lists and ordering, sharing counts, email,
 * report locking and cache clearing. Its validation messages are static strings built once when
 * the type initializes, from DashBoardDAL limits and the PrivacyLock enum.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.Utilities.Helper;
using static ValtaTo.Utilities.Log4NetLogger;
using ValtaTo.BusinessLayer.EmailService;

namespace ValtaTo.BusinessLayer
{
    /// <summary>
    /// The dashboard business object.
    /// </summary>
    public class DashBoardBL
    {
        public const string Ruleset_AddNewDashBoard = "AddNewDashBoard";
        public const string Ruleset_EditDashBoard = "EditDashBoard";
        public const string Ruleset_DetachDashBoard = "DetachDashBoard";
        public const string ERR_INVALID_WORKSPACE_INPUT = "Invalid Workspace Details";
        public const string VALIDATION_FAILED_DUPLICATE_WORKSPACE_NAME = "Workspace with the same name already exists";
        /// <summary>
        /// Static rather than const because the text concatenates DashBoardDAL.MAX_NAME_LENGTH; it
        /// is built once at type initialization, so a limit of 100 would give "Name cannot exceed
        /// 100 characters".
        /// </summary>
        public static string VALIDATION_FAILED_WORKSPACE_NAME_TOO_LONG = "Name cannot exceed " + DashBoardDAL.MAX_NAME_LENGTH + " characters";
        /// <summary>
        /// These messages are static but not readonly, so any code can reassign their text at run
        /// time.
        /// </summary>
        public static string VALIDATION_FAILED_WORKSPACE_NAME_CONTAINS_SPECIAL_CHARS = "Please check name for some special characters";
        public static string VALIDATION_FAILED_WORKSPACE_DESCRIPTION_TOO_LONG = "Description cannot exceed " + DashBoardDAL.MAX_DESCRIPTION_LENGTH + " characters";

        public static string VALIDATION_FAILED_WORKSPACE_NAME_EMPTY = "The name of the workspace cannot be empty";
        public static string VALIDATION_FAILED_WORKSPACE_DESCRIPTION_EMPTY = "The description of the workspace cannot be empty";
        /// <summary>
        /// Concatenating PrivacyLock.SystemWide calls the enum's ToString, which yields the member
        /// name SystemWide rather than its numeric value.
        /// </summary>
        public static string VALIDATION_FAILED_WORKSPACE_ACCESS_LEVEL_INVALID_VAL = "Access level should be beteween 1 and" + PrivacyLock.SystemWide;


        public const string ERR_WORKSPACE_NOT_CREATED = "WORKSPACE NOT CREATED";
        public const string ERR_CAN_NOT_SORT = "ERR CANNOT SORT";
        public const string ERR_WORKSPACE_NOT_FOUND = "WORKSPACE NOT FOUND";
        public const string ERR_DETACH_WORKSPACE_FAILED = "DETACH WORKSPACE FAILED";
        public const string ERR_WORKSPACE_DETAILS_NOT_VALID = "WORKSPACE DETAILS NOT VALID";
        public const string ERR_DETACHED_WORKSPACE_NOT_ALLOWED = "DETACH WORKSPACE NOT ALLOWED";
        public const string ERR_WORKSPACE_UNAUTHORISED_ACCESS = "UNAUTHORISED ACCESS";
        public const string ERR_LOCK_ALL_REPORTS_FAILED = "LOCKING ALL REPORTS FAILED.";
        public const string ERR_EDITDASHBOARD_WORKSPACE_NOT_ALLOWED = "EDITING PERMISSION NOT GRANTED";
        public const string ERR_DELETE_WORKSPACE_FAILED = "DELETING WORKSPACE FAILED.";
        public const string ERR_INVALID_DETACH_REQUEST = "Invalid Detach Request";

        /// <summary>
        /// Filled by Initialize from the ValidationHint rows of this class's rulesets.
        /// </summary>
        public static Dictionary<string, string> Validation_err_message_hints;

        /// <summary>
        /// Report definitions read through GetDashBoardVisualUnits, keyed "dashboard:report:user".
        /// </summary>
        internal static ConcurrentDictionary<string, CacheValue> ReportCache = new ConcurrentDictionary<string, CacheValue>();

        public static void Initialize(string moreinfo, string defaultDatabase)
        {
            Validation_err_message_hints = Db.Hints(Ruleset_AddNewDashBoard, Ruleset_EditDashBoard, Ruleset_DetachDashBoard);
        }

        private static string ValidateWorkspace(string name, string description, int privacy, int ownerId, int dashId)
        {
            if (string.IsNullOrWhiteSpace(name))
                return VALIDATION_FAILED_WORKSPACE_NAME_EMPTY;
            if (name.Length > DashBoardDAL.MAX_NAME_LENGTH)
                return VALIDATION_FAILED_WORKSPACE_NAME_TOO_LONG;
            if (!Regex.IsMatch(name, @"^[\w\s\-.()]+$"))
                return VALIDATION_FAILED_WORKSPACE_NAME_CONTAINS_SPECIAL_CHARS;
            if (string.IsNullOrWhiteSpace(description))
                return VALIDATION_FAILED_WORKSPACE_DESCRIPTION_EMPTY;
            if (description.Length > DashBoardDAL.MAX_DESCRIPTION_LENGTH)
                return VALIDATION_FAILED_WORKSPACE_DESCRIPTION_TOO_LONG;
            if (privacy < (int)PrivacyLock.OnlyMe || privacy > (int)PrivacyLock.SystemWide)
                return VALIDATION_FAILED_WORKSPACE_ACCESS_LEVEL_INVALID_VAL;
            if (Db.Scalar("SELECT 1 FROM DashBoard WHERE Name = @p0 AND OwnerId = @p1 AND Id <> @p2", name, ownerId, dashId) != null)
                return VALIDATION_FAILED_DUPLICATE_WORKSPACE_NAME;
            return null;
        }

        /// <summary>
        /// dashGuid defaults to the empty string, in which case a new guid is made.
        /// </summary>
        public static Response_AddNewDashBoard AddNewDashBoard(string Name, string Description, int privacy, DTO_User userContext, string dashGuid = "")
        {
            var error = ValidateWorkspace(Name, Description, privacy, userContext.UserId, 0);
            if (error != null)
                return new Response_AddNewDashBoard { Message = error };
            var guid = string.IsNullOrEmpty(dashGuid) ? Guid.NewGuid().ToString() : dashGuid;
            try
            {
                int id = Db.Insert("INSERT INTO DashBoard(Guid, Name, Description, PrivacyLock, OwnerId) VALUES(@p0, @p1, @p2, @p3, @p4)", guid, Name, Description, privacy, userContext.UserId);
                return new Response_AddNewDashBoard { Success = true, DashBoardId = id, DashBoardGuid = guid };
            }
            catch (Exception ex)
            {
                LogError(ERR_WORKSPACE_NOT_CREATED, ex);
                return new Response_AddNewDashBoard { Message = ERR_WORKSPACE_NOT_CREATED };
            }
        }

        public static DTO_Status EditDashBoard(DTO_DashBoard request, DTO_User userContext)
        {
            var existing = GetDashBoard(request.Id);
            var error = existing == null ? ERR_WORKSPACE_NOT_FOUND
                : existing.OwnerId != userContext.UserId ? ERR_EDITDASHBOARD_WORKSPACE_NOT_ALLOWED
                : ValidateWorkspace(request.Name, request.Description, (int)request.PrivacyLock, existing.OwnerId, existing.Id);
            if (error == null)
                Db.Execute("UPDATE DashBoard SET Name = @p0, Description = @p1, PrivacyLock = @p2 WHERE Id = @p3", request.Name, request.Description, (int)request.PrivacyLock, request.Id);
            return new DTO_Status { Success = error == null, Message = error };
        }

        /// <summary>
        /// privacylock is the deleted workspace's privacy, MyUsersAndMe when it is not found. With
        /// DeleteMode.WorkspaceAndReports the owner's reports that no other workspace shows go too.
        /// </summary>
        public static List<MessageResult> DeleteDashBoard(int dashid, DeleteMode mode, out PrivacyLock privacylock, DTO_User userContext)
        {
            privacylock = PrivacyLock.MyUsersAndMe;
            var dash = GetDashBoard(dashid);
            if (dash == null)
                return new List<MessageResult> { new MessageResult { Message = ERR_WORKSPACE_NOT_FOUND } };
            privacylock = dash.PrivacyLock;
            if (dash.OwnerId != userContext.UserId)
                return new List<MessageResult> { new MessageResult { Message = ERR_WORKSPACE_UNAUTHORISED_ACCESS } };
            if (mode == DeleteMode.WorkspaceAndReports)
                Db.Execute("DELETE FROM VisualUnit WHERE OwnerId = @p1 AND Id IN (SELECT VisualUnitId FROM DashBoardDetail WHERE DashBoardId = @p0) AND Id NOT IN (SELECT VisualUnitId FROM DashBoardDetail WHERE DashBoardId <> @p0)", dashid, userContext.UserId);
            Db.Execute("DELETE FROM DashBoardDetail WHERE DashBoardId = @p0; DELETE FROM UserVisualUnit WHERE DashBoardId = @p0; DELETE FROM DashBoard WHERE Id = @p0", dashid);
            ClearDashboardCache(dashid);
            return new List<MessageResult> { new MessageResult { Success = true, Message = dash.Name } };
        }

        /// <summary>
        /// Copies a workspace shared with the user into a private workspace of the user's; with
        /// v3Mode its reports become user copies too.
        /// </summary>
        public static Response_DetachDashBoard DetachDashBoard(int dashBoardId, DTO_User userContext, bool v3Mode = false)
        {
            var dash = GetDashBoard(dashBoardId);
            if (dash == null)
                return new Response_DetachDashBoard { Message = ERR_WORKSPACE_NOT_FOUND };
            if (dash.OwnerId == userContext.UserId)
                return new Response_DetachDashBoard { Message = ERR_INVALID_DETACH_REQUEST };
            if (dash.IsDetached || dash.PrivacyLock == PrivacyLock.OnlyMe)
                return new Response_DetachDashBoard { Message = ERR_DETACHED_WORKSPACE_NOT_ALLOWED };
            var added = AddNewDashBoard(dash.Name, dash.Description, (int)PrivacyLock.OnlyMe, userContext);
            if (!added.Success)
                return new Response_DetachDashBoard { Message = ERR_DETACH_WORKSPACE_FAILED + ": " + added.Message };
            Db.Execute("UPDATE DashBoard SET IsDetached = 1 WHERE Id = @p0; INSERT INTO DashBoardDetail(DashBoardId, VisualUnitId, DisplayOrder) SELECT @p0, VisualUnitId, DisplayOrder FROM DashBoardDetail WHERE DashBoardId = @p1", added.DashBoardId, dashBoardId);
            var response = new Response_DetachDashBoard { Success = true, DashBoardId = added.DashBoardId };
            if (v3Mode)
                response.UserVisualUnits = DashBoardDetailBL.DetachVisualUnit(GetDashBoardVisualUnitList(dashBoardId, userContext), GetDashBoard(added.DashBoardId), userContext);
            return response;
        }

        /// <summary>
        /// Looks the workspace up by guid when one is given, else by id; null when not found.
        /// </summary>
        public static DTO_DashBoard GetDashBoard(int dashid, string guid = null)
        {
            return guid != null ? Db.First<DTO_DashBoard>("SELECT * FROM DashBoard WHERE Guid = @p0", guid)
                : Db.First<DTO_DashBoard>("SELECT * FROM DashBoard WHERE Id = @p0", dashid);
        }

        /// <summary>
        /// The workspace's reports with their definitions, kept in the report cache.
        /// </summary>
        public static List<DTO_VisualUnit> GetDashBoardVisualUnits(int dashboardId, DTO_User userContext)
        {
            var units = GetDashBoardVisualUnitList(dashboardId, userContext);
            foreach (var unit in units)
                ReportCache[dashboardId + ":" + unit.Id + ":" + userContext.UserId] = new CacheValue { vuDef = new DDTO_VisualUnit { DashBoardId = dashboardId, VisualUnit = unit }, userObject = userContext, VuLastExecuted = DateTime.UtcNow };
            Db.Execute("UPDATE DashBoard SET IsCached = 1 WHERE Id = @p0", dashboardId);
            return units;
        }

        /// <summary>
        /// The workspace's reports in display order; shallow leaves out their definitions.
        /// </summary>
        public static List<DTO_VisualUnit> GetDashBoardVisualUnitList(int dashboardId, DTO_User userContext, bool shallow = false)
        {
            var units = Db.Query<DTO_VisualUnit>("SELECT v.*, d.DisplayOrder FROM VisualUnit v JOIN DashBoardDetail d ON d.VisualUnitId = v.Id WHERE d.DashBoardId = @p0 ORDER BY d.DisplayOrder", dashboardId);
            if (shallow)
                units.ForEach(u => u.Definition = null);
            return units;
        }

        public static List<DTO_VisualUnit> GetDashBoardVisualUnitListByType(DTO_User userContext, string type)
        {
            return Db.Query<DTO_VisualUnit>("SELECT * FROM VisualUnit WHERE Type = @p0 AND (OwnerId = @p1 OR PrivacyLock = @p2)", type, userContext.UserId, (int)PrivacyLock.SystemWide);
        }

        /// <summary>
        /// Throws InvalidOperationException(ERR_CAN_NOT_SORT) unless the ids are exactly the workspace's reports.
        /// </summary>
        public static void ReorderDashBoardVUs(DTO_ReorderDashBoardVUs request, DTO_User userContext)
        {
            var current = GetDashBoardVisualUnitList(request.DashBoardId, userContext, true).Select(v => v.Id).OrderBy(i => i);
            if (request.VisualUnitIds == null || !current.SequenceEqual(request.VisualUnitIds.OrderBy(i => i)))
                throw new InvalidOperationException(ERR_CAN_NOT_SORT);
            for (int i = 0; i < request.VisualUnitIds.Count; i++)
                Db.Execute("UPDATE DashBoardDetail SET DisplayOrder = @p0 WHERE DashBoardId = @p1 AND VisualUnitId = @p2", i + 1, request.DashBoardId, request.VisualUnitIds[i]);
        }

        /// <summary>
        /// How many users see the workspace: all for SystemWide, the owner and the users of the
        /// given user's role for MyUsersAndMe, the owner alone otherwise; 0 when it is not found.
        /// </summary>
        public static int GetSharedUsersByRoles(int workspaceId, DTO_User user)
        {
            var dash = GetDashBoard(workspaceId);
            if (dash == null)
                return 0;
            if (dash.PrivacyLock == PrivacyLock.SystemWide)
                return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM AppUser"));
            if (dash.PrivacyLock == PrivacyLock.MyUsersAndMe)
                return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM AppUser WHERE RoleId = @p0 OR UserId = @p1", user.RoleId, dash.OwnerId));
            return 1;
        }

        public static DTO_DashBoard GetDashBoardByName(string dashboardName)
        {
            return Db.First<DTO_DashBoard>("SELECT * FROM DashBoard WHERE Name = @p0", dashboardName);
        }

        /// <summary>
        /// Mails the workspace (id or guid) and its report list to the user.
        /// </summary>
        public static async Task SendDashboardInEmail(string wsid, DTO_User userObject)
        {
            var dash = int.TryParse(wsid, out var id) ? GetDashBoard(id) : GetDashBoard(0, wsid);
            if (dash == null)
                throw new ArgumentException(ERR_WORKSPACE_NOT_FOUND);
            var reports = GetDashBoardVisualUnitList(dash.Id, userObject, true).Select(r => "- " + r.Name + ": " + r.Description);
            var body = dash.Name + Environment.NewLine + dash.Description + Environment.NewLine + string.Join(Environment.NewLine, reports);
            await Task.Run(() => EmailSender.Send(userObject.Email, "Workspace " + dash.Name, body));
        }

        /// <summary>
        /// Locks every report of the list; false for a null or empty list or on failure.
        /// </summary>
        public static bool LockAllReports(List<DTO_VisualUnit> listOfReports)
        {
            if (listOfReports == null || listOfReports.Count == 0)
                return false;
            try
            {
                foreach (var report in listOfReports)
                {
                    Db.Execute("UPDATE VisualUnit SET IsLocked = 1 WHERE Id = @p0", report.Id);
                    report.IsLocked = true;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogError(ERR_LOCK_ALL_REPORTS_FAILED, ex);
                return false;
            }
        }

        /// <summary>
        /// Clears all cached data associated with a specific dashboard.
        /// </summary>
        /// <param name="dashboardId">ID of the dashboard whose cache should be cleared.</param>
        public static void ClearDashboardCache(int dashboardId)
        {
            foreach (var key in ReportCache.Keys.Where(k => k.StartsWith(dashboardId + ":")))
                ReportCache.TryRemove(key, out _);
            Db.Execute("UPDATE DashBoard SET IsCached = 0 WHERE Id = @p0", dashboardId);
        }
    }
}
