/*
 * The one SQLite helper of the data layer. Every value goes in as a parameter (@p0, @p1, ...);
 * rows come back as column->value dictionaries, DataTables or DTOs mapped by column name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace ValtaTo.DataLayer
{
    public static class Db
    {
        /// <summary>
        /// Must be set before any other member is called, because each call opens and disposes its
        /// own connection from it and no connection is kept between calls.
        /// </summary>
        public static string ConnectionString;

        private static T Run<T>(string sql, object[] args, Func<SqliteCommand, T> action)
        {
            using (var connection = new SqliteConnection(ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < args.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
                    return action(command);
                }
            }
        }

        public static int Execute(string sql, params object[] args)
        {
            return Run(sql, args, c => c.ExecuteNonQuery());
        }

        public static object Scalar(string sql, params object[] args)
        {
            // A DBNull result is turned into null, so callers see null both when no row comes back
            // and when the value is NULL.
            return Run(sql, args, c => c.ExecuteScalar() is var v && v is DBNull ? null : v);
        }

        /// <summary>Runs an INSERT and returns the new row id.</summary>
        public static int Insert(string sql, params object[] args)
        {
            // last_insert_rowid belongs to a connection, and every call opens a new one, so the id
            // query has to run in the same command as the INSERT. Convert.ToInt32 throws on a row
            // id above int.MaxValue.
            return Convert.ToInt32(Scalar(sql + "; SELECT last_insert_rowid()", args));
        }

        public static DataTable Table(string sql, params object[] args)
        {
            return Run(sql, args, c =>
            {
                var table = new DataTable();
                using (var reader = c.ExecuteReader())
                {
                    // Every column is typed object, so each cell keeps the type the SQLite reader
                    // returns (INTEGER as long, for example); two result columns with the same
                    // name make Columns.Add throw.
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(reader.GetName(i), typeof(object));
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                return table;
            });
        }

        public static List<Dictionary<string, object>> ToRows(DataTable table)
        {
            // The keys ignore case, so r["Field"] also finds a column named field, and DBNull
            // cells become null.
            return table.Rows.Cast<DataRow>().Select(r => table.Columns.Cast<DataColumn>()
                .ToDictionary(c => c.ColumnName, c => r[c] is DBNull ? null : r[c], StringComparer.OrdinalIgnoreCase)).ToList();
        }

        public static List<Dictionary<string, object>> Rows(string sql, params object[] args)
        {
            return ToRows(Table(sql, args));
        }

        public static List<T> Query<T>(string sql, params object[] args)
        {
            // Rows reach the DTO through JSON, so Newtonsoft matches fields to column names
            // without regard to case, drops columns that have no field and converts a long cell
            // into an int or enum field.
            return JArray.FromObject(Rows(sql, args)).ToObject<List<T>>();
        }

        public static T First<T>(string sql, params object[] args)
        {
            // Gives default(T), which is null for the DTO classes, when the query returns no row.
            return Query<T>(sql, args).FirstOrDefault();
        }

        /// <summary>The Validation_err_message_hints of a class: field -> hint for the given rulesets.</summary>
        public static Dictionary<string, string> Hints(params string[] rulesets)
        {
            // The rulesets go in as one JSON array text that json_each unpacks, so Hints("a", "b")
            // sends ["a","b"] as a single @p0 whatever the count; for a field with several hints
            // the first row wins, and with no ORDER BY that follows SQLite's row order.
            return Rows("SELECT Field, Hint FROM ValidationHint WHERE Ruleset IN (SELECT value FROM json_each(@p0))", JArray.FromObject(rulesets).ToString())
                .GroupBy(r => (string)r["Field"]).ToDictionary(g => g.Key, g => (string)g.First()["Hint"]);
        }
    }

    public static class DashBoardDAL
    {
        /// <summary>
        /// The tests build names one character over these limits to reach the too-long validation
        /// messages.
        /// </summary>
        public const int MAX_NAME_LENGTH = 100;
        public const int MAX_DESCRIPTION_LENGTH = 500;
    }
}
