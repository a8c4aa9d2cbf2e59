/*
 * Adds and removes reports (visual units) on a dashboard, deletes dashboard detail entries and
 * detaches a set of reports for a user. Only a workspace's owner changes its reports.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;

namespace ValtaTo.BusinessLayer
{
    /// <summary>
    /// The dashboard business object.
    /// </summary>
    public class DashBoardDetailBL
    {
        public const string Ruleset_AddVisualUnitToDashBoard = "AddVisualUnitToDashBoard";
        public const string Ruleset_RemoveVisualUnitFromDashBoard = "RemoveVisualUnitFromDashBoard";
        private static string CheckOwner(int DashBoardId, DTO_User userContext)
        {
            var dash = DashBoardBL.GetDashBoard(DashBoardId);
            if (dash == null)
                return DashBoardBL.ERR_WORKSPACE_NOT_FOUND;
            if (dash.OwnerId != userContext.UserId)
                return DashBoardBL.ERR_WORKSPACE_UNAUTHORISED_ACCESS;
            return null;
        }

        /// <summary>
        /// Puts an existing report at the end of the workspace; a report already there is refused.
        /// </summary>
        public static Response_AddVisualUnitToDashBoard AddVisualUnitToDashBoard(int VisualUnitId, int DashBoardId, DTO_User userContext)
        {
            var error = CheckOwner(DashBoardId, userContext);
            if (error == null && Db.Scalar("SELECT 1 FROM VisualUnit WHERE Id = @p0 AND Id NOT IN (SELECT VisualUnitId FROM DashBoardDetail WHERE DashBoardId = @p1)", VisualUnitId, DashBoardId) == null)
                error = DashBoardBL.ERR_WORKSPACE_DETAILS_NOT_VALID;
            if (error == null)
            {
                Db.Execute("INSERT INTO DashBoardDetail(DashBoardId, VisualUnitId, DisplayOrder) SELECT @p0, @p1, COALESCE(MAX(DisplayOrder), 0) + 1 FROM DashBoardDetail WHERE DashBoardId = @p0", DashBoardId, VisualUnitId);
                DashBoardBL.ClearDashboardCache(DashBoardId);
            }
            return new Response_AddVisualUnitToDashBoard { Success = error == null, Message = error };
        }

        /// <summary>
        /// v3Mode also removes the users' detached copies of the report on that workspace.
        /// </summary>
        public static Response_RemoveVisualUnitFromDashBoard RemoveVisualUnitFromDashBoard(int VisualUnitId, int DashBoardId, DTO_User userContext, bool v3Mode = false)
        {
            var error = CheckOwner(DashBoardId, userContext);
            if (error == null && Db.Execute("DELETE FROM DashBoardDetail WHERE DashBoardId = @p0 AND VisualUnitId = @p1", DashBoardId, VisualUnitId) == 0)
                error = DashBoardBL.ERR_WORKSPACE_DETAILS_NOT_VALID;
            if (error == null && v3Mode)
                Db.Execute("DELETE FROM UserVisualUnit WHERE DashBoardId = @p0 AND VisualUnitId = @p1", DashBoardId, VisualUnitId);
            if (error == null)
                DashBoardBL.ClearDashboardCache(DashBoardId);
            return new Response_RemoveVisualUnitFromDashBoard { Success = error == null, Message = error };
        }

        /// <summary>
        /// Takes the given reports off every workspace; a null list deletes nothing.
        /// </summary>
        public static void DeleteDashBoardDetailList(List<int> vuIDsToBeDeleted)
        {
            if (vuIDsToBeDeleted != null)
                Db.Execute("DELETE FROM DashBoardDetail WHERE VisualUnitId IN (SELECT value FROM json_each(@p0))", JsonConvert.SerializeObject(vuIDsToBeDeleted));
        }

        /// <summary>
        /// Stores the user's own copies of the reports on the workspace and returns them.
        /// </summary>
        public static List<DTO_UserVisualUnit> DetachVisualUnit(List<DTO_VisualUnit> visuaUnitsToAdd, DTO_DashBoard workspace, DTO_User userContext)
        {
            return visuaUnitsToAdd.Select(vu =>
            {
                var copy = new DTO_UserVisualUnit { UserId = userContext.UserId, VisualUnitId = vu.Id, DashBoardId = workspace.Id, Name = vu.Name, Definition = vu.Definition };
                copy.Id = Db.Insert("INSERT INTO UserVisualUnit(UserId, VisualUnitId, DashBoardId, Name, Definition) VALUES(@p0, @p1, @p2, @p3, @p4)", copy.UserId, copy.VisualUnitId, copy.DashBoardId, copy.Name, copy.Definition);
                return copy;
            }).ToList();
        }
    }
}
