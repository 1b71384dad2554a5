// Stand-in for the SQLiteNetExtensionsAsync package: the *WithChildren* calls on SQLiteAsyncConnection.
// Each call runs as one sqlite-net transaction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    /// <summary>
    /// Each call wraps all of its work in one RunInTransactionAsync. A failure in any row or child
    /// therefore rolls back every write that call made, and the exception reaches the caller.
    /// Reading and writing the related rows is done by Relations.
    /// </summary>
    public static class AsyncExtensions
    {
        public static Task InsertWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            return conn.RunInTransactionAsync(c => Relations.Write(c, element, WriteMode.Insert, recursive));
        }

        public static Task InsertAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            return WriteAll(conn, elements, WriteMode.Insert, recursive);
        }

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            return conn.RunInTransactionAsync(c => Relations.Write(c, element, WriteMode.InsertOrReplace, recursive));
        }

        public static Task InsertOrReplaceAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            return WriteAll(conn, elements, WriteMode.InsertOrReplace, recursive);
        }

        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection conn, object element)
        {
            return conn.RunInTransactionAsync(c => Relations.Write(c, element, WriteMode.Update, false));
        }

        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            List<T> rows = null;
            await conn.RunInTransactionAsync(c =>
            {
                var query = c.Table<T>();
                rows = (filter == null ? query : query.Where(filter)).ToList();
                foreach (var row in rows)
                {
                    Relations.Load(c, row, recursive);
                }
            }).ConfigureAwait(false);
            return rows;
        }

        public static async Task<T> GetWithChildrenAsync<T>(this SQLiteAsyncConnection conn, object pk, bool recursive = false)
            where T : new()
        {
            T row = default;
            await conn.RunInTransactionAsync(c =>
            {
                row = c.Get<T>(pk);
                Relations.Load(c, row, recursive);
            }).ConfigureAwait(false);
            return row;
        }

        private static Task WriteAll(SQLiteAsyncConnection conn, IEnumerable elements, WriteMode mode, bool recursive)
        {
            return conn.RunInTransactionAsync(c =>
            {
                foreach (var element in elements)
                {
                    Relations.Write(c, element, mode, recursive);
                }
            });
        }
    }
}
