/*
 * Adds and removes reports (visual units) on a dashboard, deletes dashboard detail entries and
 * detaches a set of reports for a user. Each method returns null or has an empty body.
 */
using System.Collections.Generic;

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
        public static Response_AddVisualUnitToDashBoard AddVisualUnitToDashBoard(int VisualUnitId, int DashBoardId, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// v3Mode defaults to false; the method returns null for every id pair.
        /// </summary>
        public static Response_RemoveVisualUnitFromDashBoard RemoveVisualUnitFromDashBoard(int VisualUnitId, int DashBoardId, DTO_User userContext, bool v3Mode = false)
        {
            return null;
        }

        /// <summary>
        /// Empty body, so the given ids are not deleted, and a null list is never dereferenced.
        /// </summary>
        public static void DeleteDashBoardDetailList(List<int> vuIDsToBeDeleted)
        {
        }

        /// <summary>
        /// Returns null rather than the detached user reports, whatever reports and workspace are
        /// passed.
        /// </summary>
        public static List<DTO_UserVisualUnit> DetachVisualUnit(List<DTO_VisualUnit> visuaUnitsToAdd, DTO_DashBoard workspace, DTO_User userContext)
        {
            return null;
        }
    }
}
