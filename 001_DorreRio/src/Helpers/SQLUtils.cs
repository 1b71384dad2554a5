/*
 * Extension methods on a sqlite-net async connection that build raw SQL text against the table
 * named by the [Table] attribute on the generic type T. Select and SelectSingle paste
 * caller-supplied column and where strings straight into the query, and the delete methods clear
 * whole tables. InsertReplaceAsync turns a collection into a single multi-row REPLACE INTO
 * statement with literal values and runs it on the DbContext of the IDatabaseService resolved from
 * AppContainer. It reports failures to App Center Crashes. TableExists checks sqlite_master, and
 * DropTableIfExists uses it before dropping.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using DorreRio.Bootstrap;
using SQLite;
using DorreRio.Contracts.Data;

namespace DorreRio.Helpers
{
    public static class SQLUtils
    {
        public static async Task<bool> DeleteAllAsync<T>(this SQLiteAsyncConnection conn)
        {
            // T must carry a [Table] attribute; without one the cast gives null and reading Name
            // throws.
            TableAttribute ta = (TableAttribute)typeof(T).GetTypeInfo().GetCustomAttribute(typeof(TableAttribute));
            string tableName = ta.Name;
            // True when at least one row was deleted, so an already empty table gives false.
            return await conn.ExecuteAsync("DELETE FROM " + tableName).ConfigureAwait(false) > 0;
        }

        public static async Task<List<U>> Select<T, U>(this SQLiteAsyncConnection conn, string[] columns) where U : new()
        {
            // Columns are joined with ", ", so {"Id", "Name"} becomes "Id, Name".
            return await Select<T, U>(conn, string.Join(", ", columns)).ConfigureAwait(false);
        }

        public static async Task<List<U>> Select<T, U>(this SQLiteAsyncConnection conn, string columns) where U : new()
        {
            TableAttribute ta = (TableAttribute)typeof(T).GetTypeInfo().GetCustomAttribute(typeof(TableAttribute));
            string tableName = ta.Name;
            // sqlite-net fills one new U per row, matching result columns to U's members by name.
            return await conn.QueryAsync<U>("SELECT " + columns + " FROM " + tableName).ConfigureAwait(false);
        }

        public static async Task<U> SelectSingle<T, U>(this SQLiteAsyncConnection conn, string[] columns) where U : new()
        {
            return await SelectSingle<T, U>(conn, string.Join(", ", columns), "").ConfigureAwait(false);
        }

        public static async Task<U> SelectSingle<T, U>(this SQLiteAsyncConnection conn, string columns, string where = "") where U : new()
        {
            // The keyword is added only for a non-empty filter, so "Id = 3" yields "... FROM Items
            // where Id = 3".
            if (!string.IsNullOrEmpty(where))
            {
                where = "where " + where;
            }
            TableAttribute ta = (TableAttribute)typeof(T).GetTypeInfo().GetCustomAttribute(typeof(TableAttribute));
            string tableName = ta.Name;
            // ExecuteScalarAsync returns the first column of the first row.
            return await conn.ExecuteScalarAsync<U>("SELECT " + columns + " FROM " + tableName + " " + where).ConfigureAwait(false);
        }

        public static async Task DeleteAll<T>(this SQLiteAsyncConnection conn)
        {
            TableAttribute ta = (TableAttribute)typeof(T).GetTypeInfo().GetCustomAttribute(typeof(TableAttribute));
            string tableName = ta.Name;
            // Same as DeleteAllAsync, but it discards the deleted-row count.
            await conn.ExecuteAsync("DELETE FROM " + tableName).ConfigureAwait(false);
        }

        public static async Task<int> InsertReplaceAsync<T>(this SQLiteAsyncConnection conn, IEnumerable<T> items)
        {
            var tableName = string.Empty;
            Type propType = null;
            try
            {
                // This throw is inside the try, so null input is tracked and ends as -1 rather
                // than an exception. An empty collection returns 0 without touching the database.
                if (items == null)
                    throw new ArgumentNullException(nameof(items));
                if (!items.Any())
                {
                    return 0;
                }
                // The row type is read from the runtime collection's only generic argument, so
                // List<Item> gives Item. A type with none or several, such as an array, makes
                // Single throw and the call return -1.
                var theseColumns = items.GetType().GenericTypeArguments.Single();
                tableName = theseColumns.GetTypeInfo().GetCustomAttribute<TableAttribute>().Name;
                // A [Table] attribute with a null Name returns -1 without any tracking.
                if (tableName == null)
                    return -1;

                var firstItem = items.First();
                var props = new List<PropertyInfo>();
                theseColumns.GetRuntimeProperties().ForEach(x =>
                {
                    if (x.GetCustomAttribute<IgnoreAttribute>() != null)
                        return;
                    // An auto-increment column is left out when the first item's value is null, so
                    // the database assigns it. That choice, made from the first item, applies to
                    // every row. A non-nullable int key is boxed as 0, not null, so it is always
                    // written.
                    if ((x.GetCustomAttribute<AutoIncrementAttribute>() != null) && x.GetValue(firstItem) == null)
                        return;
                    props.Add(x);
                });
                var headerColumns = string.Join(",", props.Select(x => x.Name));

                var values = items.Select(entity =>
                {
                    return "(" + string.Join(",", props.Select(propertyInfo =>
                    {
                        // Kept in the outer variable so the catch can report the type of the
                        // property that was being formatted when it failed.
                        propType = propertyInfo.PropertyType;

                        var val = propertyInfo.GetValue(entity, null);
                        // Null values become an unquoted NULL; every other value is quoted below.
                        if (val == null)
                            return "NULL";

                        if (propType == typeof(DateTime) || propType == typeof(DateTime?))
                        {
                            // Dates are written in the invariant yyyy-MM-dd HH:mm:ss form,
                            // independent of the device culture.
                            val = ((DateTime)Convert.ChangeType(val, typeof(DateTime), CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        else if (propType == typeof(bool))
                        {
                            // Booleans are stored as '1' or '0'.
                            val = ((bool)Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture)) ? 1 : 0;
                        }
                        else if (propType == typeof(bool?))
                        {
                            if (val == null)
                                return "null";
                            val = ((bool)Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture)) ? 1 : 0;
                        }
                        else if (propType == typeof(string))
                        {
                            // Single quotes are doubled so the value stays inside its literal, so
                            // O'Neil becomes 'O''Neil'.
                            val = ((string)val).Replace("'", "''");
                        }

                        // Other types, such as numbers, are formatted invariantly, so 2.5 becomes
                        // '2.5' in any culture.
                        return string.Format(CultureInfo.InvariantCulture, "'{0}'", val);
                    })) + ")";
                }).ToList();

                // The ToList above has already formatted every row inside the try, so formatting
                // errors reach the catch.
                string valuesStr = string.Join(",", values);
                // For example REPLACE INTO Items(Id,Name)  VALUES ('1','a'),('2','b'); SQLite
                // deletes any row whose key or unique column conflicts before it inserts.
                var sql = $"REPLACE INTO {tableName}({headerColumns})  VALUES {valuesStr}";
                // Returns the row count reported by ExecuteAsync.
                return await AppContainer.Resolve<IDatabaseService>().DbContext.ExecuteAsync(sql).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>()
               {
                   { "Table", tableName },
                   { "Property Type", propType?.FullName ?? "" },
               };
                // The table name and the last property type help locate the failing item, and the
                // method then returns -1.
                Crashes.TrackError(ex, properties);
            }
            return -1;
        }

        public static async Task<bool> TableExists<T>(this SQLiteAsyncConnection connection) where T : new()
        {
            if (connection == null)
            {
                return false;
            }
            // A type without [Table] gives a null name, which matches no row, so the result is
            // false.
            var tableName = typeof(T).GetCustomAttribute<TableAttribute>()?.Name;
            var sql = @"SELECT name FROM sqlite_master WHERE type='table' AND name=?";
            var val = await connection.ExecuteScalarAsync<string>(sql, tableName);
            // The scalar is null when sqlite_master has no table of that name.
            return val != null;
        }

        public static async Task<bool> DropTableIfExists<T>(this SQLiteAsyncConnection connection) where T : new()
        {
            if (connection == null)
            {
                return false;
            }
            var tableExists = await TableExists<T>(connection).ConfigureAwait(false);
            if (tableExists)
            {
                await connection.DropTableAsync<T>().ConfigureAwait(false);
            }
            // True whether or not a table was dropped; only a null connection gives false.
            return true;
        }
    }
}
