/*
 * Checks two service rules on an app started at its login page. Each case runs through
 * OnMainThread, which pumps the main loop while the app's async database calls finish. The time
 * rule seeds one ServerTimeEntity row per case and initializes AppTimeManagementService again; the
 * insert-update rule writes the same key twice and counts the rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Services;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.App
{
    [Collection(AppCollection.Name)]
    public class ServiceRuleTests
    {
        [Fact]
        public void Time_is_valid_only_within_the_allowed_offset_and_without_a_reboot_since_the_server_time()
        {
            var phone = AppRun.StartAtLogin();
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            var time = AppContainer.Resolve<AppTimeManagementService>();
            // Stored elapsed times are set against this reading: now - 1000 is a second before it,
            // while now + 60000 is a reading the clock has not reached yet, which the test treats
            // as a reboot since the server time was stored.
            var now = DependencyService.Get<INativeClock>().ElapsedRealtime;

            // The table is emptied first, so Initialize sees only the one row seeded for this
            // case.
            bool ValidWith(DateTime serverDateTime, long elapsedRealtime) => phone.OnMainThread(async () =>
            {
                await db.DeleteAllAsync<ServerTimeEntity>();
                await db.InsertAsync(new ServerTimeEntity { EmailAddress = "tso@example.com", ServerDateTime = serverDateTime, ElapsedRealtime = elapsedRealtime });
                await time.Initialize("tso@example.com");
                return time.IsTimeValid;
            });

            // Thirty minutes off passes, and two hours off in either direction fails, so the
            // allowed offset lies somewhere between those two.
            Assert.True(ValidWith(DateTime.Now.AddMinutes(-30), now - 1000));
            Assert.False(ValidWith(DateTime.Now.AddHours(-2), now - 1000));
            Assert.False(ValidWith(DateTime.Now.AddHours(2), now - 1000));
            Assert.False(ValidWith(DateTime.Now, now + 60000));
            // With no server time stored at all, the time counts as invalid.
            Assert.False(phone.OnMainThread(async () =>
            {
                await db.DeleteAllAsync<ServerTimeEntity>();
                await time.Initialize("tso@example.com");
                return time.IsTimeValid;
            }));
        }

        [Fact]
        public void InsertUpdate_inserts_a_row_then_replaces_it_by_its_key()
        {
            var phone = AppRun.StartAtLogin();

            var (count, title) = phone.OnMainThread(async () =>
            {
                // Both rows share PopupCode N1, so the second call replaces the first instead of
                // adding a row, leaving one row titled Second.
                await DBServices.Instance.InsertUpdateAsync(new List<AppNotificationEntity> { new AppNotificationEntity { PopupCode = "N1", Title = "First" } });
                await DBServices.Instance.InsertUpdateAsync(new List<AppNotificationEntity> { new AppNotificationEntity { PopupCode = "N1", Title = "Second" } });
                var stored = await AppContainer.Resolve<IDatabaseService>().DbContext.Table<AppNotificationEntity>().FirstAsync();
                return (await DBServices.Instance.GetCount<AppNotificationEntity>(), stored.Title);
            });

            Assert.Equal(1, count);
            Assert.Equal("Second", title);
        }
    }
}
