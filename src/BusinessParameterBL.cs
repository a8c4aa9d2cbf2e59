/*
 * Handles static business-parameter operations: listing, lookup by guid or id, adding, editing and
 * deleting, value conversion and email sending. Each method returns null or does nothing.
 * Validation_err_message_hints is left unassigned.
 */
using System.Collections.Generic;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.BusinessLayer.Accesspoints;
using System.Web;

namespace ValtaTo.BusinessLayer
{
    public class BusinessParameterBL
    {
        /// <summary>
        /// Ruleset name constant whose text matches the AddNewBusinessParameter method name.
        /// </summary>
        public const string Ruleset_AddNewBusinessParameter = "AddNewBusinessParameter";
        public const string ERR_UNABLE_TO_ADD_NEW_PARAMETER = "PARAMETER NOT ADDED";
        public const string ERR_UNABLE_TO_GET_BUSINESS_PARAMETER = "UNABLE TO SHOW BUSINESS PARAMETER";
        public const string ERR_UNABLE_TO_DELETE_BUSINESS_PARAMETER = "UNABLE TO DELETE BUSINESS PARAMETER";
        public const string ERR_UNABLE_TO_EDIT_BUSINESS_PARAMETER = "UNABLE TO EDIT BUSINESS PARAMETER";

        public static Dictionary<string, string> Validation_err_message_hints;

        public static void Initialize(string moreinfo, string defaultDatabase)
        {
        }

        public static List<DTO_BusinessParameter> GetBusinessParameters(DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// The return type is a list even though a single guid is passed; the value returned is
        /// null.
        /// </summary>
        public static List<DTO_BusinessParameter> GetBusinessParameter(string BusinessParameterGuid, DTO_User userContext)
        {
            return null;
        }

        public static string AddNewBusinessParameter(DTO_BusinessParameter request, DTO_User userContext)
        {
            return null;
        }

        public static string EditBusinessParameter(DTO_BusinessParameter request, DTO_User userContext)
        {
            return null;
        }

        public static DTO_DeleteBusinessParameter DeleteBusinessParameter(string BusinessParameterGuid, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// Empty body, so no emails are sent by this call.
        /// </summary>
        public static void SendBusinessParamEmails()
        {
        }

        public static List<DTO_BusinessParameter> GetBusinessParametersList(string dataType, DTO_User currentUser)
        {
            return null;
        }

        /// <summary>
        /// The float id is not read and the result is null.
        /// </summary>
        public static DTO_BusinessParameter GetBusinessParameterById(float businessParameterId)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any parameter, so callers get no converted text.
        /// </summary>
        public static string ConvertBPValue(DTO_BusinessParameter bpData)
        {
            return null;
        }
    }
}
