using DorreRio.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    /// <summary>
    /// Repository contract over one SQLite table of TEntity; the new() constraint lets the
    /// SQLite-net library create rows when reading them back.
    /// </summary>
    public interface IGenericRepository<TEntity> where TEntity : new()
    {
        /// <summary>
        /// Returns the default value, null for reference types, when no row matches the predicate.
        /// </summary>
        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

        // Entity only
        Task<int> AddAsync(TEntity entity);
        /// <summary>
        /// The int returned is the count of rows written, as SQLite-net reports it for inserts.
        /// </summary>
        Task<int> AddAsync(IEnumerable<TEntity> entities);

        // With relation (ForeignKey or ManyToMany)
        Task AddRelationAsync(TEntity entity, bool recursive = false);
        /// <summary>
        /// Writes the entities and their relationship columns; with recursive set, related entities
        /// further down are handled too.
        /// </summary>
        Task AddRelationAsync(IEnumerable<TEntity> entities, bool recursive = false);

        // Insert or Replace - Entity only
        Task<int> AddOrReplace(TEntity entity);
        /// <summary>
        /// Replaces a row that has the same primary key instead of failing, so repeated saves of
        /// one key never raise a duplicate error.
        /// </summary>
        Task<int> AddOrReplace(IEnumerable<TEntity> entities);

        // Entity with children
        Task AddWithChildrenAsync(TEntity entity, bool recursive = false);
        /// <summary>
        /// Inserts the entities together with their child objects; recursive extends this past the
        /// first level of children.
        /// </summary>
        Task AddWithChildrenAsync(IEnumerable<TEntity> entity, bool recursive = false);

        // Insert or Replace - Entity with children
        Task AddOrReplaceWithChildrenAsync(TEntity entity, bool recursive = false);
        /// <summary>
        /// Insert or replace that also covers children, so a second sync of the same data replaces
        /// the earlier rows.
        /// </summary>
        Task AddOrReplaceWithChildrenAsync(IEnumerable<TEntity> entities, bool recursive = false);

        // Update entity only
        Task<int> UpdateAsync(TEntity entity);
        /// <summary>
        /// Also writes relationship columns and child links, unlike UpdateAsync, which touches only
        /// the entity row.
        /// </summary>
        Task UpdateWithChildrenAsync(TEntity entity);
        /// <summary>
        /// Rows are matched by primary key; the int is the number of rows changed.
        /// </summary>
        Task<int> UpdateAsync(IEnumerable<TEntity> entities);

        /// <summary>
        /// Delete all table data. Use carefully
        /// </summary>
        Task<int> DeleteAllAsync();

        // Retrieving

        // Get all entities (without relations)
        Task<IEnumerable<TEntity>> GetAllAsync();
        /// <summary>
        /// The predicate is an expression tree so SQLite-net can turn it into SQL; calls it cannot
        /// translate fail at run time.
        /// </summary>
        Task<IEnumerable<TEntity>> GetWhereAsync(Expression<Func<TEntity, bool>> predicate);
        // Get all objects and fetch its childrens (One-to-One, One-to-Many relationship fettch) - optionally recursively
        Task<IEnumerable<TEntity>> GetAllWithChildrenAsync(bool recursive = false);

        // Getting a single object and its children (One-to-One, One-to-Many relationship fettch) - optionally recursively
        Task<TEntity> GetWithChildrenAsync(object primary, bool recursive = false);

        // Getting objects with filter and its children (One-to-One, One-to-Many relationship fettch) - optionally recursively
        Task<IEnumerable<TEntity>> GetAllWithChildrenAsync(Expression<Func<TEntity, bool>> predicate, bool recursive = false);

        // Count and queries
        Task<int> CountAllAsync();
        /// <summary>
        /// Counts rows on the database side without loading the entities.
        /// </summary>
        Task<int> CountWhereAsync(Expression<Func<TEntity, bool>> predicate);
    }
}
