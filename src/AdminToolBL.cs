/*
 * Exposes static admin-tool listing, lookup, access checks, result conversion and run operations
 * for a user context. A tool is visible to and may be run by users whose role is at least the
 * tool's role; its script comes from the AdminTool table and its values go in as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        /// Compile-time constant, so assemblies that reference it embed the text at build time;
        /// GetAdminTool and RunAdminTool return it as their message.
        /// </summary>
        public const string ERR_UNABLE_TO_GET_PARAMETER = "PARAMETER NOT FOUND";

        /// <summary>
        /// Filled by Initialize from the ValidationHint rows of the AdminTool ruleset.
        /// </summary>
        public static Dictionary<string, string> Validation_err_message_hints;

        public static void Initialize(string moreinfo)
        {
            Validation_err_message_hints = Db.Hints("AdminTool");
        }

        public static List<DTO_AdminTool> GetAdminTools(DTO_User userContext)
        {
            return Db.Query<DTO_AdminTool>("SELECT Id, Guid, Name, Description, RoleId FROM AdminTool WHERE RoleId <= @p0 ORDER BY Name", userContext.RoleId);
        }

        /// <summary>
        /// The tool with its parameters (without values); ERR_UNABLE_TO_GET_PARAMETER when the
        /// tool is unknown or not for the user's role.
        /// </summary>
        public static DTO_GetAdminTool GetAdminTool(string AdminToolGuid, DTO_User userContext)
        {
            var tool = Db.First<DTO_AdminTool>("SELECT Id, Guid, Name, Description, RoleId FROM AdminTool WHERE Guid = @p0", AdminToolGuid);
            if (tool == null || !isAccessToRunAdminTool(userContext, tool.RoleId))
                return new DTO_GetAdminTool { Message = ERR_UNABLE_TO_GET_PARAMETER };
            tool.Parameters = Db.Query<KeyValueItem>("SELECT Name AS Key, DefaultValue AS Value FROM AdminToolParameter WHERE AdminToolId = @p0 ORDER BY Id", tool.Id);
            return new DTO_GetAdminTool { Success = true, AdminTool = tool };
        }

        /// <summary>
        /// True when the user's role reaches the access type (the role a tool requires).
        /// </summary>
        public static bool isAccessToRunAdminTool(DTO_User userContext, int accessType)
        {
            if (userContext == null)
                return false;
            return userContext.RoleId >= accessType;
        }

        /// <summary>
        /// Each table of the set as a list of column -> value rows.
        /// </summary>
        public static List<List<Dictionary<string, object>>> ConvertDataTableToObjectList(DataSet ds)
        {
            return ds.Tables.Cast<DataTable>().Select(Db.ToRows).ToList();
        }

        /// <summary>
        /// Keeps the result rows where some value contains the request's Filter text (any case).
        /// </summary>
        public static DTO_RunAdminTool FilteredRunAdminToolData(DTO_RunAdminTool AdminTools)
        {
            if (!string.IsNullOrEmpty(AdminTools.Filter))
                AdminTools.Data = AdminTools.Data.Select(table => table.Where(row => row.Values.Any(v => v != null && v.ToString().IndexOf(AdminTools.Filter, StringComparison.OrdinalIgnoreCase) >= 0)).ToList()).ToList();
            return AdminTools;
        }

        /// <summary>
        /// Runs the stored script of the tool with the given parameter values; refused with
        /// UNAUTHORISED ACCESS below the tool's role, ERR_UNABLE_TO_GET_PARAMETER when the tool or
        /// a parameter the script names is missing.
        /// </summary>
        public static DTO_RunAdminTool RunAdminTool(DTO_AdminTool AdminTool, DTO_User userContext)
        {
            var stored = Db.First<DTO_AdminTool>("SELECT * FROM AdminTool WHERE Guid = @p0", AdminTool.Guid);
            if (stored == null)
                return new DTO_RunAdminTool { Message = ERR_UNABLE_TO_GET_PARAMETER };
            if (!isAccessToRunAdminTool(userContext, stored.RoleId))
                return new DTO_RunAdminTool { Message = DashBoardBL.ERR_WORKSPACE_UNAUTHORISED_ACCESS };
            var values = new List<object>();
            string sql;
            try
            {
                sql = BuildCommand(stored.Script, AdminTool.Parameters, values);
            }
            catch (KeyNotFoundException ex)
            {
                LogError(ERR_UNABLE_TO_GET_PARAMETER + ": " + ex.Message);
                return new DTO_RunAdminTool { Message = ERR_UNABLE_TO_GET_PARAMETER };
            }
            var ds = new DataSet();
            ds.Tables.Add(Db.Table(sql, values.ToArray()));
            return FilteredRunAdminToolData(new DTO_RunAdminTool { Success = true, Filter = AdminTool.Filter, Data = ConvertDataTableToObjectList(ds) });
        }
    }
}
