/*
 * Exercises the data layer without starting the app. Two tests open a throwaway SQLite file
 * through DatabaseService and delete it afterwards: one checks that a repository stores a user
 * with its child records and reads them back, the other that an old version row is brought up to
 * date. The third runs the ProductSale AutoMapper profile on single entities and checks the sale
 * figures it derives.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Json;
using DorreRio.Models.Dtos;
using DorreRio.Repositories;
using DorreRio.Services.Data;
using SQLite;
using Xunit;

namespace DorreRio.Tests.Data
{
    public class DataLayerTests
    {
        [Fact]
        public async Task Repository_saves_a_user_with_its_configuration_and_reads_it_back()
        {
            // A new GUID in the name gives each run its own database file.
            var path = Path.Combine(Path.GetTempPath(), $"dorrerio-{Guid.NewGuid():N}.db3");
            var database = new DatabaseService(new DebugLoggerService());
            await database.InitializeAsync(path);
            var repository = new AuthenticationRepository(database);

            await repository.AddWithChildrenAsync(new AuthenticationEntity
            {
                Uuid = Guid.NewGuid(),
                EmailAddress = "tso@example.com",
                ApplicationConfiguration = new ApplicationConfigurationEntity { ScheduleLockedDays = 3 },
                ApplicationNamingScheme = new ApplicationNamingSchemeEntity { Doctor = "Client" },
            }, true);
            // A second user with no children lets the filter below prove it picks only tso's row,
            // since Single throws if both match.
            await repository.AddWithChildrenAsync(new AuthenticationEntity { Uuid = Guid.NewGuid(), EmailAddress = "other@example.com" }, true);

            var stored = (await repository.GetAllWithChildrenAsync(x => x.EmailAddress == "tso@example.com", true)).Single();
            Assert.Equal(3, stored.ApplicationConfiguration.ScheduleLockedDays);
            Assert.Equal("Client", stored.ApplicationNamingScheme.Doctor);

            // FirstOrDefaultAsync supplies the UserId that GetWithChildrenAsync loads by; the
            // child this user was saved without comes back null.
            var other = await repository.GetWithChildrenAsync((await repository.FirstOrDefaultAsync(x => x.EmailAddress == "other@example.com")).UserId);
            Assert.Null(other.ApplicationConfiguration);
            // The connection is closed first, so the file is no longer held open when it is
            // deleted.
            await database.DbContext.CloseAsync();
            File.Delete(path);
        }

        [Fact]
        public async Task A_database_from_an_older_version_is_brought_up_to_date()
        {
            var path = Path.Combine(Path.GetTempPath(), $"dorrerio-{Guid.NewGuid():N}.db3");
            // A bare file holding only a version row of 5 stands for an older install; disposing
            // the synchronous connection releases the file before DatabaseService opens it.
            using (var older = new SQLiteConnection(path))
            {
                older.CreateTable<DbVersionTackingEntity>();
                older.Insert(new DbVersionTackingEntity { DbVersion = 5 });
            }
            var database = new DatabaseService(new DebugLoggerService());

            await database.InitializeAsync(path);

            // InitializeAsync must raise the recorded version from 5 to 27.
            Assert.Equal(27, (await database.DbContext.Table<DbVersionTackingEntity>().FirstAsync()).DbVersion);
            await database.DbContext.CloseAsync();
            File.Delete(path);
        }

        [Fact]
        public void Sale_figures_are_worked_out_from_actuals_targets_and_earlier_periods()
        {
            var mapper = new MapperConfiguration(cfg => cfg.AddProfile<ProductSaleProfile>()).CreateMapper();

            var sale = mapper.Map<ProductSaleDto>(new ProductSaleEntity
            {
                ActualUnitCurrentMonth = 300, TargetUnitCurrentMonth = 1200, LastYearUnitCurrentMonth = 200,
                ActualUnitLastMonth = 0, MonthDays = 10, TotalDays = 30, MtdLastMonthUnit = 350,
            });

            // Worked through the numbers above: 300 of a 1200 target is 25; (300 - 200) / 200 is
            // 50 growth; a last-month actual of 0 gives 0 rather than a division by zero; 300 in
            // 10 of 30 days projects 900; 900 / 1200 is 75; and 300 against last month's 350 is
            // -50. No value fields are set, so value achievement is 0.
            Assert.Equal(25, sale.AchUnitCurrentMonth);
            Assert.Equal(50, sale.GrowthOverLastYearUnitCurrentMonth);
            Assert.Equal(0, sale.GrowthOverLastMonthUnitCurrentMonth);
            Assert.Equal(0, sale.AchValueCurrentMonth);
            Assert.Equal(900, sale.MtdActualUnitExpected);
            Assert.Equal(75, sale.MtdActualUnitExpectedAchievement);
            Assert.Equal(-50, sale.MtdActualUnitLastMonthDifference);

            // With MonthDays and TotalDays left at 0, the projected figure comes out 0.
            Assert.Equal(0, mapper.Map<ProductSaleDto>(new ProductSaleEntity { ActualUnitCurrentMonth = 5 }).MtdActualUnitExpected);
        }
    }
}
