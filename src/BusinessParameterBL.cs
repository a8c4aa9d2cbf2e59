/*
 * Handles static business-parameter operations: listing, lookup by guid or id, adding, editing and
 * deleting, value conversion and email sending. Initialize fills Validation_err_message_hints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ValtaTo.BusinessLayer.EmailService;
using ValtaTo.Utilities.Helper;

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
            Validation_err_message_hints = Db.Hints(Ruleset_AddNewBusinessParameter);
        }

        public static List<DTO_BusinessParameter> GetBusinessParameters(DTO_User userContext)
        {
            return Db.Query<DTO_BusinessParameter>("SELECT * FROM BusinessParameter ORDER BY Name");
        }

        /// <summary>
        /// The return type is a list even though a single guid is passed; it is empty when the guid is unknown.
        /// </summary>
        public static List<DTO_BusinessParameter> GetBusinessParameter(string BusinessParameterGuid, DTO_User userContext)
        {
            return Db.Query<DTO_BusinessParameter>("SELECT * FROM BusinessParameter WHERE Guid = @p0", BusinessParameterGuid);
        }

        /// <summary>
        /// A parameter needs a name and a value that converts by its data type.
        /// </summary>
        private static bool IsValid(DTO_BusinessParameter request)
        {
            return !string.IsNullOrWhiteSpace(request.Name) && ConvertBPValue(request) != null;
        }

        /// <summary>
        /// Returns the new parameter's guid, or ERR_UNABLE_TO_ADD_NEW_PARAMETER.
        /// </summary>
        public static string AddNewBusinessParameter(DTO_BusinessParameter request, DTO_User userContext)
        {
            if (!IsValid(request))
                return ERR_UNABLE_TO_ADD_NEW_PARAMETER;
            var guid = Guid.NewGuid().ToString();
            Db.Execute("INSERT INTO BusinessParameter(Guid, Name, DataType, Value, Description, NotifyEmail, NotifyOn, UpdatedBy) VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                guid, request.Name, request.DataType, request.Value, request.Description, request.NotifyEmail, request.NotifyOn, userContext.UserId);
            return guid;
        }

        /// <summary>
        /// Returns the edited parameter's guid, or ERR_UNABLE_TO_EDIT_BUSINESS_PARAMETER.
        /// </summary>
        public static string EditBusinessParameter(DTO_BusinessParameter request, DTO_User userContext)
        {
            if (!IsValid(request) || Db.Execute("UPDATE BusinessParameter SET Name = @p1, DataType = @p2, Value = @p3, Description = @p4, NotifyEmail = @p5, NotifyOn = @p6, Notified = 0, UpdatedBy = @p7 WHERE Guid = @p0",
                request.Guid, request.Name, request.DataType, request.Value, request.Description, request.NotifyEmail, request.NotifyOn, userContext.UserId) == 0)
                return ERR_UNABLE_TO_EDIT_BUSINESS_PARAMETER;
            return request.Guid;
        }

        public static DTO_DeleteBusinessParameter DeleteBusinessParameter(string BusinessParameterGuid, DTO_User userContext)
        {
            bool deleted = Db.Execute("DELETE FROM BusinessParameter WHERE Guid = @p0", BusinessParameterGuid) > 0;
            return new DTO_DeleteBusinessParameter { Guid = BusinessParameterGuid, Success = deleted, Message = deleted ? null : ERR_UNABLE_TO_DELETE_BUSINESS_PARAMETER };
        }

        /// <summary>
        /// Mails each parameter whose notice date has come to its NotifyEmail address, once.
        /// </summary>
        public static void SendBusinessParamEmails()
        {
            foreach (var bp in Db.Query<DTO_BusinessParameter>("SELECT * FROM BusinessParameter WHERE Notified = 0 AND NotifyEmail <> '' AND NotifyOn <= @p0", DateTime.Now))
            {
                EmailSender.Send(bp.NotifyEmail, "Business parameter " + bp.Name, bp.Name + " = " + ConvertBPValue(bp) + Environment.NewLine + bp.Description);
                Db.Execute("UPDATE BusinessParameter SET Notified = 1 WHERE Id = @p0", bp.Id);
            }
        }

        public static List<DTO_BusinessParameter> GetBusinessParametersList(string dataType, DTO_User currentUser)
        {
            return Db.Query<DTO_BusinessParameter>("SELECT * FROM BusinessParameter WHERE DataType = @p0 ORDER BY Name", dataType);
        }

        public static DTO_BusinessParameter GetBusinessParameterById(float businessParameterId)
        {
            return Db.First<DTO_BusinessParameter>("SELECT * FROM BusinessParameter WHERE Id = @p0", (int)businessParameterId);
        }

        /// <summary>
        /// The value as text in the configured culture by its data type (Number, Date, Boolean,
        /// String); null when the type is unknown or the value does not convert.
        /// </summary>
        public static string ConvertBPValue(DTO_BusinessParameter bpData)
        {
            if (bpData.Value == null || !Enum.TryParse(bpData.DataType, true, out HLDataType type))
                return null;
            var culture = AppSettingBL.SafeConfiguredCulture;
            switch (type)
            {
                case HLDataType.Number:
                    if (!double.TryParse(bpData.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                        return null;
                    return number.ToString(culture);
                case HLDataType.Date:
                    if (!DateTime.TryParse(bpData.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        return null;
                    return date.ToString("d", culture);
                case HLDataType.Boolean:
                    if (!bool.TryParse(bpData.Value, out var flag))
                        return null;
                    return flag.ToString();
                default:
                    return bpData.Value;
            }
        }
    }
}
