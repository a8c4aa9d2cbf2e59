/*
 * Manages workspaces: their lifecycle, lookups, report lists and ordering, sharing counts, email,
 * report locking and cache clearing. Its validation messages are static strings built once when
 * the type initializes, from DashBoardDAL limits and the PrivacyLock enum. Every method returns a
 * default value or has an empty body, so no workspace state changes and no call order applies.
 */
using System.Collections.Generic;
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
        /// Shared static map with no initializer; it is null until assigned elsewhere.
        /// </summary>
        public static Dictionary<string, string> Validation_err_message_hints;

        public static void Initialize(string moreinfo, string defaultDatabase)
        {
        }
        /// <summary>
        /// dashGuid defaults to the empty string rather than null; the method returns null for
        /// every input.
        /// </summary>
        public static Response_AddNewDashBoard AddNewDashBoard(string Name, string Description, int privacy, DTO_User userContext, string dashGuid = "")
        {
            return null;
        }

        public static DTO_Status EditDashBoard(DTO_DashBoard request, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// C# requires an out parameter to be assigned on every path, so privacylock is set to
        /// MyUsersAndMe before the null list is returned; callers always receive that value.
        /// </summary>
        public static List<MessageResult> DeleteDashBoard(int dashid, DeleteMode mode, out PrivacyLock privacylock, DTO_User userContext)
        {
            privacylock = PrivacyLock.MyUsersAndMe;
            return null;
        }

        /// <summary>
        /// v3Mode defaults to false; the result is null whatever the id.
        /// </summary>
        public static Response_DetachDashBoard DetachDashBoard(int dashBoardId, DTO_User userContext, bool v3Mode = false)
        {
            return null;
        }

        /// <summary>
        /// guid defaults to null; the method returns null for any id.
        /// </summary>
        public static DTO_DashBoard GetDashBoard(int dashid, string guid = null)
        {
            return null;
        }

        public static List<DTO_VisualUnit> GetDashBoardVisualUnits(int dashboardId, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// shallow defaults to false; neither it nor the other arguments are read.
        /// </summary>
        public static List<DTO_VisualUnit> GetDashBoardVisualUnitList(int dashboardId, DTO_User userContext, bool shallow = false)
        {
            return null;
        }

        public static List<DTO_VisualUnit> GetDashBoardVisualUnitListByType(DTO_User userContext, string type)
        {
            return null;
        }

        public static void ReorderDashBoardVUs(DTO_ReorderDashBoardVUs request, DTO_User userContext)
        {
        }

        /// <summary>
        /// Returns 0 for any workspace and user.
        /// </summary>
        public static int GetSharedUsersByRoles(int workspaceId, DTO_User user)
        {
            return 0;
        }

        public static DTO_DashBoard GetDashBoardByName(string dashboardName)
        {
            return null;
        }

        /// <summary>
        /// async with no await and an empty body, so the task is already complete when the caller
        /// receives it.
        /// </summary>
        public static async Task SendDashboardInEmail(string wsid, DTO_User userObject)
        {
        }

        /// <summary>
        /// Returns false for every list, including a null or empty one, so callers see every lock
        /// attempt as failed.
        /// </summary>
        public static bool LockAllReports(List<DTO_VisualUnit> listOfReports)
        {
            return false;
        }

        /// <summary>
        /// Clears all cached data associated with a specific dashboard.
        /// </summary>
        /// <param name="dashboardId">ID of the dashboard whose cache should be cleared.</param>
        public static void ClearDashboardCache(int dashboardId)
        {
        }
    }
}
