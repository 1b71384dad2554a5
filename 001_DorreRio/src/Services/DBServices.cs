/*
 * Provides generic count, upsert and delete-all helpers over the SQLite connection exposed by
 * IDatabaseService. The connection is resolved from AppContainer on each access rather than kept,
 * and one lazily built instance is shared through Instance.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using SQLite;

namespace DorreRio.Services
{
    /// <summary>
    /// Table-wide operations over the app's one SQLite connection.
    /// </summary>
    public class DBServices
    {
        private static readonly Lazy<DBServices> _instance = new Lazy<DBServices>(() => new DBServices());

        public static DBServices Instance => _instance.Value;

        private static SQLiteAsyncConnection DbContext => AppContainer.Resolve<IDatabaseService>().DbContext;

        public Task<int> GetCount<T>(Expression<Func<T, bool>> predicate = null) where T : new()
        {
            var table = DbContext.Table<T>();
            // A null predicate counts every row of the table.
            return predicate == null ? table.CountAsync() : table.CountAsync(predicate);
        }

        /// <summary>
        /// Inserts the entity, or each entity of a collection, replacing a stored row with the same key.
        /// </summary>
        public async Task<bool> InsertUpdateAsync<T>(T data)
        {
            // A string is an IEnumerable of chars, so it is excluded and handled as one value;
            // each item is written in its own call, so a failure midway leaves the earlier items
            // stored.
            if (data is IEnumerable items && !(data is string))
            {
                foreach (var item in items)
                {
                    await DbContext.InsertOrReplaceAsync(item).ConfigureAwait(false);
                }
            }
            else if (data != null)
            {
                await DbContext.InsertOrReplaceAsync(data).ConfigureAwait(false);
            }
            // A null non-collection value is skipped, and true comes back whenever no exception is
            // thrown.
            return true;
        }

        public Task<int> DeleteAll<T>() where T : new()
        {
            // The result is the number of rows removed.
            return DbContext.DeleteAllAsync<T>();
        }
    }
}
