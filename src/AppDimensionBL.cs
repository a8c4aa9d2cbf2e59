/*
 * Provides static operations over app dimensions (reference tables): listing them, paging and
 * filtering their values, reading and editing rows, pulldown values, and data mapper tool actions.
 * Every method returns null or does nothing. The only initialized state is an empty data-mapper
 * tool list that all callers share through a static field.
 */
using System.Collections.Generic;

using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using System.Dynamic;
using Microsoft.CSharp.RuntimeBinder;

namespace ValtaTo.BusinessLayer
{
    public class AppDimensionBL
    {
        /// <summary>
        /// The ERR_ texts are compile-time constants, so any assembly that references them embeds
        /// the values when it is built.
        /// </summary>
        public const string ERR_INVALID_DATAMAPPERTOOL_CONFIGURATION = "ERROR in Data Mapper Tool: Incorrect configuration.";
        public const string ERR_GETTING_DIMENSION = "Getting Dimension Failed ";
        public const string ERR_GETTING_DIMENSION_VALUES = "Getting Dimension Values Failed ";
        public const string ERR_GETTING_DIMENSION_ROWS = "Getting Dimension Rows Failed";
        public const string ERR_ADDING_DIMENSION_ROWS = "Adding Dimension Rows Failed";
        public const string ERR_EDITING_DIMENSION_ROWS = "Editing Dimension Rows Failed";
        public const string ERR_FILTERING_DIMENSION = "Filtering Dimension Rows Failed";

        /// <summary>
        /// Shared static map with no initializer; it stays null until set elsewhere.
        /// </summary>
        public static Dictionary<string, string> Validation_err_message_hints;

        /// <summary>
        /// Created empty when the type initializes and shared by every caller; no method here reads
        /// or adds to it, and List&lt;T&gt; gives no synchronization for concurrent writers.
        /// </summary>
        public static List<DTO_DataMapperTool> DataMapperToolsList = new List<DTO_DataMapperTool>();

        public static string GetPrimaryKeyName(List<DTO_AppDimensionField> dsAppDimFields)
        {
            return null;
        }

        public static List<DTO_AppDimension> GetAppDimensions(DTO_User userContext)
        {
            return null;
        }

        public static void DisableDimension(string appDimensionName)
        {
        }

        public static DTO_GetAppDimensionValues GetAppDimensionValues(string AppDimensionGuid, DTO_User userContext, int pageNumber, int pageSize)
        {
            return null;
        }

        /// <summary>
        /// Returns null typed as dynamic, so a caller that accesses a member on the result gets a
        /// RuntimeBinderException at run time rather than a compile error.
        /// </summary>
        public static dynamic fetchFieldBySQL(string fetchSQL, int lookupKey)
        {
            return null;
        }

        public static DTO_DimensionRow GetAppDimensionRow(DTO_AppDimensionRow request, DTO_User userContext)
        {
            return null;
        }

        public static DTO_GetAppDimensionFieldPulldownValues GetAppDimensionFieldPulldownValues(DTO_AppDimensionFieldPulldownValuesRequest request, DTO_User userContext)
        {
            return null;
        }

        public static DTO_Status AddAppDimensionRow(DTO_EditAppDimensionRow request, DTO_User userContext)
        {
            return null;
        }

        public static DTO_Status EditAppDimensionRow(DTO_EditAppDimensionRow request, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// pageNumber and pageSize default to 1 and 10, so a call passing only the request and user
        /// asks for the first ten rows; the result is null regardless.
        /// </summary>
        public static DTO_FilterAppDimensionValues FilterAppDimensionValues(DTO_FilterAppDimensionValues request, DTO_User userContext, int pageNumber = 1, int pageSize = 10)
        {
            return null;
        }

        public static List<DTO_DataMapperTool> getAllDataMapperTools(DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// Like fetchFieldBySQL, the null result is typed dynamic, so member access on it binds
        /// only at run time.
        /// </summary>
        public static dynamic DataMapperAction(DTO_keyValues payload, DTO_User userContext)
        {
            return null;
        }
    }
}
