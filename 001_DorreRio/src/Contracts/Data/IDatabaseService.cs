/*
 * Exposes a database name, a SQLite async connection, and initialization from a path.
 */
using SQLite;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IDatabaseService
    {
        string DatabaseName { get; }

        SQLiteAsyncConnection DbContext { get; }

        Task InitializeAsync(string databasePath);
    }
}
