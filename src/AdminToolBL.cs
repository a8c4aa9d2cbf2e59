/*
 * Exposes static admin-tool listing, lookup, access checks, result conversion and run operations
 * for a user context. Each method returns null or false without reading its arguments, and
 * Initialize does nothing, so there is no call order to observe.
 */
using System.Collections.Generic;
using System.Data;
using ValtaTo.BusinessLayer;
using ValtaTo.BusinessLayer.Misc;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using static ValtaTo.BusinessLayer.Misc.ScriptCommandBuilder;
using static ValtaTo.Utilities.Log4NetLogger;

namespace ValtaTo.BusinessLayer
{
    public class AdminToolBL
    {
        /// <summary>
        /// Compile-time constant, so assemblies that reference it embed the text at build time; no
        /// method in this class returns it.
        /// </summary>
        public const string ERR_UNABLE_TO_GET_PARAMETER = "PARAMETER NOT FOUND";

        /// <summary>
        /// Public static field with no initializer, so it is null until other code assigns it.
        /// </summary>
        public static Dictionary<string, string> Validation_err_message_hints;

        public static void Initialize(string moreinfo) { }

        public static List<DTO_AdminTool> GetAdminTools(DTO_User userContext)
        {
            return null;
        }

        public static DTO_GetAdminTool GetAdminTool(string AdminToolGuid, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// Returns false for every user and access type, so any caller that gates on this check
        /// refuses the action.
        /// </summary>
        public static bool isAccessToRunAdminTool(DTO_User userContext, int accessType)
        {
            return false;
        }

        public static List<List<Dictionary<string, object>>> ConvertDataTableToObjectList(DataSet ds)
        {
            return null;
        }

        public static DTO_RunAdminTool FilteredRunAdminToolData(DTO_RunAdminTool AdminTools)
        {
            return null;
        }

        public static DTO_RunAdminTool RunAdminTool(DTO_AdminTool AdminTool, DTO_User userContext)
        {
            return null;
        }
    }
}
