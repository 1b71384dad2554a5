/*
 * Base repository over one sqlite-net async connection, taken from IDatabaseService.DbContext. For
 * a single entity type it offers insert, insert-or-replace, read, count, update and delete, plus
 * SQLiteNetExtensions calls that also write or read related child objects. Subclasses add queries
 * through GetWhereAsync or TableQuery, or override the virtual methods. Several repositories here
 * do so to redirect inserts to another table or to turn errors into null results. Every operation
 * goes through the same DbContext, so all repositories built on one database service share one
 * connection.
 */
using AutoMapper.Configuration;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    /// <summary>
    /// The new() constraint is required by sqlite-net's Table&lt;T&gt; and its read methods, which
    /// create an instance for each row they read.
    /// </summary>
    public class GenericRepository<TEntity> : IGenericRepository<TEntity> where TEntity : new()
    {
        protected readonly IDatabaseService _databaseService;
        protected readonly AsyncTableQuery<TEntity> _entity;


        public GenericRepository(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
            // DbContext must already be available when the repository is built, because the table
            // query is created here.
            _entity = _databaseService.DbContext.Table<TEntity>();
        }

        public virtual async Task<int> AddAsync(TEntity entity)
        {
            return await _databaseService.DbContext.InsertAsync(entity);
        }

        public virtual async Task<int> AddAsync(IEnumerable<TEntity> entities)
        {
            return await _databaseService.DbContext.InsertAllAsync(entities);
        }


        public virtual async Task AddRelationAsync(TEntity entity, bool recursive = false)
        {
            // Makes the same call as AddWithChildrenAsync. With recursive set, related objects of
            // the children are written as well.
            await _databaseService.DbContext.InsertWithChildrenAsync(entity, recursive);
        }

        public virtual async Task AddRelationAsync(IEnumerable<TEntity> entities, bool recursive = false)
        {
            await _databaseService.DbContext.InsertAllWithChildrenAsync(entities, recursive);
        }

        public virtual async Task<int> AddOrReplace(TEntity entity)
        {
            // Inserts the row, or replaces an existing row that has the same primary key, and
            // returns the affected row count.
            return await _databaseService.DbContext.InsertOrReplaceAsync(entity);
        }

        public virtual async Task<int> AddOrReplace(IEnumerable<TEntity> entities)
        {
            try
            {
                var result = await _databaseService.DbContext.InsertReplaceAsync(entities);
                return result;
            }
            catch (Exception)
            {
                // Exceptions from the batch reach the caller unchanged.
                throw;
            }
        }

        public virtual async Task AddWithChildrenAsync(TEntity entity, bool recursive = false)
        {
            await _databaseService.DbContext.InsertWithChildrenAsync(entity, recursive);
        }

        public virtual async Task AddWithChildrenAsync(IEnumerable<TEntity> entity, bool recursive = false)
        {
            await _databaseService.DbContext.InsertAllWithChildrenAsync(entity, recursive);
        }

        public virtual async Task AddOrReplaceWithChildrenAsync(TEntity entity, bool recursive = false)
        {
            await _databaseService.DbContext.InsertOrReplaceWithChildrenAsync(entity, recursive);
        }

        public virtual async Task AddOrReplaceWithChildrenAsync(IEnumerable<TEntity> entities, bool recursive = false)
        {
            await _databaseService.DbContext.InsertOrReplaceAllWithChildrenAsync(entities, recursive);
        }

        /// <summary>
        /// Counts run in SQL without loading any rows.
        /// </summary>
        public virtual async Task<int> CountAllAsync() => await _databaseService.DbContext.Table<TEntity>().CountAsync();

        public virtual async Task<int> CountWhereAsync(Expression<Func<TEntity, bool>> predicate) => await _databaseService.DbContext.Table<TEntity>().CountAsync(predicate);


        public virtual async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate) => await _databaseService.DbContext.Table<TEntity>().FirstOrDefaultAsync(predicate);


        public virtual async Task<IEnumerable<TEntity>> GetAllAsync() => await _databaseService.DbContext.Table<TEntity>().ToListAsync();


        /// <summary>
        /// A null filter fetches every row together with its children.
        /// </summary>
        public virtual async Task<IEnumerable<TEntity>> GetAllWithChildrenAsync(bool recursive = false) => await _databaseService.DbContext.GetAllWithChildrenAsync<TEntity>(null, recursive);
       

        public virtual async Task<TEntity> GetWithChildrenAsync(object primary, bool recursive = false) => await _databaseService.DbContext.GetWithChildrenAsync<TEntity>(primary, recursive);
     


        public virtual async Task<IEnumerable<TEntity>> GetAllWithChildrenAsync(Expression<Func<TEntity, bool>> predicate, bool recursive = false) => await _databaseService.DbContext.GetAllWithChildrenAsync<TEntity>(predicate, recursive);


        /// <summary>
        /// sqlite-net translates the predicate into SQL, so it may use only members and operators
        /// the library can translate. All matching rows are loaded into a list.
        /// </summary>
        public virtual async Task<IEnumerable<TEntity>> GetWhereAsync(Expression<Func<TEntity, bool>> predicate) => await _databaseService.DbContext.Table<TEntity>().Where(predicate).ToListAsync();


        public virtual async Task<int> DeleteAllAsync()
        {
            // The table mapping for TEntity names the table, and every row in it is deleted. The
            // result is the number of rows removed.
            var tableMapping = await _databaseService.DbContext.GetMappingAsync(typeof(TEntity));
            var result = await _databaseService.DbContext.DeleteAllAsync(tableMapping);

            return result;
        }

        public virtual async Task<int> UpdateAsync(TEntity entity) => await _databaseService.DbContext.UpdateAsync(entity);


        /// <summary>
        /// Unlike the other writers this method is not virtual, so a subclass can hide it but
        /// cannot override it.
        /// </summary>
        public async Task UpdateWithChildrenAsync(TEntity entity)
        {
            await _databaseService.DbContext.UpdateWithChildrenAsync(entity);
        }

        public virtual async Task<int> UpdateAsync(IEnumerable<TEntity> entities)
            => await _databaseService.DbContext.UpdateAllAsync(entities);


        /// <summary>
        /// Gives subclasses a fresh query over TEntity's table, to chain Where, OrderBy and similar
        /// calls before running it.
        /// </summary>
        protected AsyncTableQuery<TEntity> TableQuery()
        => _databaseService.DbContext.Table<TEntity>();
    }
}
