/*
 * Provides static operations over app dimensions (reference tables): listing them, paging and
 * filtering their values, reading and editing rows, pulldown values, and data mapper tool actions.
 * Table and column names come only from the dimension metadata; values go in as parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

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
        /// Filled by getAllDataMapperTools and shared by every caller; List&lt;T&gt; gives no
        /// synchronization for concurrent writers.
        /// </summary>
        public static List<DTO_DataMapperTool> DataMapperToolsList = new List<DTO_DataMapperTool>();

        /// <summary>
        /// The enabled dimension with its fields, by guid or by table name; null when there is none.
        /// </summary>
        private static DTO_AppDimension GetDimension(string guidOrTable)
        {
            var dimension = Db.First<DTO_AppDimension>("SELECT * FROM AppDimension WHERE (Guid = @p0 OR TableName = @p0) AND Enabled = 1", guidOrTable);
            if (dimension != null)
                dimension.Fields = Db.Query<DTO_AppDimensionField>("SELECT * FROM AppDimensionField WHERE AppDimensionId = @p0 ORDER BY Id", dimension.Id);
            return dimension;
        }

        /// <summary>
        /// One page of the dimension's rows that match every filter (field LIKE %value%), with the total count.
        /// </summary>
        private static List<Dictionary<string, object>> GetPage(DTO_AppDimension dimension, List<KeyValueItem> filters, int pageNumber, int pageSize, out int totalRows)
        {
            var args = new List<object>();
            var where = string.Join(" AND ", (filters ?? new List<KeyValueItem>()).Select(f =>
            {
                var field = dimension.Fields.First(d => d.Name == f.Key).Name;
                args.Add("%" + f.Value + "%");
                return "\"" + field + "\" LIKE @p" + (args.Count - 1);
            }).DefaultIfEmpty("1 = 1"));
            var from = " FROM \"" + dimension.TableName + "\" WHERE " + where;
            totalRows = Convert.ToInt32(Db.Scalar("SELECT COUNT(*)" + from, args.ToArray()));
            args.Add(pageSize);
            args.Add((pageNumber - 1) * pageSize);
            return Db.Rows("SELECT *" + from + " ORDER BY \"" + GetPrimaryKeyName(dimension.Fields) + "\" LIMIT @p" + (args.Count - 2) + " OFFSET @p" + (args.Count - 1), args.ToArray());
        }

        public static string GetPrimaryKeyName(List<DTO_AppDimensionField> dsAppDimFields)
        {
            return dsAppDimFields.FirstOrDefault(f => f.IsPrimaryKey)?.Name;
        }

        public static List<DTO_AppDimension> GetAppDimensions(DTO_User userContext)
        {
            return Db.Query<DTO_AppDimension>("SELECT * FROM AppDimension WHERE Enabled = 1 ORDER BY Name");
        }

        public static void DisableDimension(string appDimensionName)
        {
            Db.Execute("UPDATE AppDimension SET Enabled = 0 WHERE Name = @p0", appDimensionName);
        }

        /// <summary>
        /// One page (numbered from 1) of the dimension's rows; ERR_GETTING_DIMENSION_VALUES when
        /// the dimension is unknown or disabled.
        /// </summary>
        public static DTO_GetAppDimensionValues GetAppDimensionValues(string AppDimensionGuid, DTO_User userContext, int pageNumber, int pageSize)
        {
            var dimension = GetDimension(AppDimensionGuid);
            if (dimension == null)
                return new DTO_GetAppDimensionValues { Message = ERR_GETTING_DIMENSION_VALUES };
            var rows = GetPage(dimension, null, pageNumber, pageSize, out int totalRows);
            return new DTO_GetAppDimensionValues { Success = true, Dimension = dimension, Rows = rows, TotalRows = totalRows, PageNumber = pageNumber, PageSize = pageSize };
        }

        /// <summary>
        /// Runs the SQL with the lookup key as @p0 and returns the first row as an ExpandoObject,
        /// or null when there is none.
        /// </summary>
        public static dynamic fetchFieldBySQL(string fetchSQL, int lookupKey)
        {
            var row = Db.Rows(fetchSQL, lookupKey).FirstOrDefault();
            if (row == null)
                return null;
            IDictionary<string, object> result = new ExpandoObject();
            foreach (var column in row)
                result[column.Key] = column.Value;
            return result;
        }

        public static DTO_DimensionRow GetAppDimensionRow(DTO_AppDimensionRow request, DTO_User userContext)
        {
            var dimension = GetDimension(request.AppDimensionGuid);
            var row = dimension == null ? null : fetchFieldBySQL("SELECT * FROM \"" + dimension.TableName + "\" WHERE \"" + GetPrimaryKeyName(dimension.Fields) + "\" = @p0", request.Key);
            return row == null ? new DTO_DimensionRow { Message = ERR_GETTING_DIMENSION_ROWS } : new DTO_DimensionRow { Success = true, Row = row };
        }

        /// <summary>
        /// Runs the field's pulldown SQL from the metadata: first column key, second value.
        /// </summary>
        public static DTO_GetAppDimensionFieldPulldownValues GetAppDimensionFieldPulldownValues(DTO_AppDimensionFieldPulldownValuesRequest request, DTO_User userContext)
        {
            var field = GetDimension(request.AppDimensionGuid)?.Fields.FirstOrDefault(f => f.Name == request.FieldName && !string.IsNullOrEmpty(f.PulldownSQL));
            if (field == null)
                return new DTO_GetAppDimensionFieldPulldownValues { Message = ERR_GETTING_DIMENSION_VALUES };
            var values = Db.Table(field.PulldownSQL).Rows.Cast<System.Data.DataRow>().Select(r => new KeyValueItem { Key = r[0].ToString(), Value = r[r.Table.Columns.Count - 1].ToString() }).ToList();
            return new DTO_GetAppDimensionFieldPulldownValues { Success = true, Values = values };
        }

        /// <summary>
        /// Inserts (isEdit false) or updates by primary key (isEdit true) the given values, taking
        /// only columns the dimension's metadata names.
        /// </summary>
        private static DTO_Status SaveRow(DTO_EditAppDimensionRow request, bool isEdit, string error)
        {
            try
            {
                var dimension = GetDimension(request.AppDimensionGuid);
                var key = GetPrimaryKeyName(dimension.Fields);
                var values = request.Values.Where(v => dimension.Fields.Any(f => f.Name == v.Key) && (!isEdit || v.Key != key)).ToList();
                var args = values.Select(v => (object)v.Value).ToList();
                string sql;
                if (isEdit)
                {
                    args.Add(request.Values.First(v => v.Key == key).Value);
                    sql = "UPDATE \"" + dimension.TableName + "\" SET " + string.Join(", ", values.Select((v, i) => "\"" + v.Key + "\" = @p" + i)) + " WHERE \"" + key + "\" = @p" + values.Count;
                }
                else
                    sql = "INSERT INTO \"" + dimension.TableName + "\"(" + string.Join(", ", values.Select(v => "\"" + v.Key + "\"")) + ") VALUES(" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")";
                bool saved = Db.Execute(sql, args.ToArray()) > 0;
                return new DTO_Status { Success = saved, Message = saved ? null : error };
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError(error, ex);
                return new DTO_Status { Message = error };
            }
        }

        public static DTO_Status AddAppDimensionRow(DTO_EditAppDimensionRow request, DTO_User userContext)
        {
            return SaveRow(request, false, ERR_ADDING_DIMENSION_ROWS);
        }

        public static DTO_Status EditAppDimensionRow(DTO_EditAppDimensionRow request, DTO_User userContext)
        {
            return SaveRow(request, true, ERR_EDITING_DIMENSION_ROWS);
        }

        /// <summary>
        /// pageNumber and pageSize default to 1 and 10, so a call passing only the request and user
        /// asks for the first ten rows. Fills the request's Rows and TotalRows with the rows
        /// matching its Filters; ERR_FILTERING_DIMENSION on an unknown dimension or field.
        /// </summary>
        public static DTO_FilterAppDimensionValues FilterAppDimensionValues(DTO_FilterAppDimensionValues request, DTO_User userContext, int pageNumber = 1, int pageSize = 10)
        {
            try
            {
                request.Rows = GetPage(GetDimension(request.AppDimensionGuid), request.Filters, pageNumber, pageSize, out int totalRows);
                request.TotalRows = totalRows;
                request.Success = true;
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError(ERR_FILTERING_DIMENSION, ex);
                request.Message = ERR_FILTERING_DIMENSION;
            }
            return request;
        }

        public static List<DTO_DataMapperTool> getAllDataMapperTools(DTO_User userContext)
        {
            DataMapperToolsList = Db.Query<DTO_DataMapperTool>("SELECT * FROM DataMapperTool ORDER BY Name");
            return DataMapperToolsList;
        }

        /// <summary>
        /// Runs the mapper tool named by payload.key: its configuration {"dimension", "keyField",
        /// "valueField"} names a dimension and two of its fields, and each payload value (Key = key
        /// field value, Value = new value) is written to the value field. Returns Status, Message
        /// and RowsAffected; ERR_INVALID_DATAMAPPERTOOL_CONFIGURATION when the configuration does
        /// not name them.
        /// </summary>
        public static dynamic DataMapperAction(DTO_keyValues payload, DTO_User userContext)
        {
            dynamic result = new ExpandoObject();
            result.Status = false;
            result.RowsAffected = 0;
            result.Message = null;
            var tool = Db.First<DTO_DataMapperTool>("SELECT * FROM DataMapperTool WHERE Name = @p0", payload.key);
            try
            {
                var config = JObject.Parse(tool.Configuration);
                var dimension = GetDimension((string)config["dimension"]);
                var keyField = dimension.Fields.First(f => f.Name == (string)config["keyField"]).Name;
                var valueField = dimension.Fields.First(f => f.Name == (string)config["valueField"]).Name;
                foreach (var item in payload.values)
                    result.RowsAffected += Db.Execute("UPDATE \"" + dimension.TableName + "\" SET \"" + valueField + "\" = @p0 WHERE \"" + keyField + "\" = @p1", item.Value, item.Key);
                result.Status = true;
            }
            catch (Exception ex) when (ex is NullReferenceException || ex is InvalidOperationException || ex is Newtonsoft.Json.JsonException)
            {
                Log4NetLogger.LogError(ERR_INVALID_DATAMAPPERTOOL_CONFIGURATION, ex);
                result.Message = ERR_INVALID_DATAMAPPERTOOL_CONFIGURATION;
            }
            return result;
        }
    }
}
