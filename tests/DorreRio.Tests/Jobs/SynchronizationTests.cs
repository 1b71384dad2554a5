/*
 * Tests how the phone synchronizes data with the local server host: the automatic sync after
 * login, uploads in the periodic round, rows on the Settings → Synchronization screen, media
 * upload, and paged download. Phone-side state is read straight from the local database through
 * Count, and server-side state through server.Records with a data set name. OpenSynchronization
 * and Tap are internal so other test classes can open the screen, tap a row, and wait for that
 * row's sync to finish.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Setting;
using FieldForceServer;
using PhoneHost;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// The interval and periodic syncs after login, Settings → Synchronization and its
    /// "Media Upload", location tracking and bandwidth records.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SynchronizationTests
    {
        /// <summary>
        /// This is the account whose records the filters match; the periodic-sync test logs in with
        /// it again using the password tso123.
        /// </summary>
        private const string Email = "tso@example.com";

        [Fact]
        public async Task After_login_the_interval_sync_fills_the_local_tables_from_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);

            // Pairs each phone table name with its server data set name, since the two differ in
            // case and wording, such as Gimmick on the phone and gimmicks on the server.
            var tables = new (string Table, string Set)[]
            {
                ("doctors", "doctors"), ("products", "products"), ("Remarks", "remarks"), ("Gimmick", "gimmicks"),
                ("Academics", "academics"), ("SeniorAccompanied", "seniors"), ("Distance", "distances"), ("VisitType", "visittypes"),
                ("visit_purpose", "visitpurposes"), ("TPOSMPPOSMType", "posmtypes"), ("Quiz", "quiz"), ("MiscellaneousHead", "expenseheads"),
            };
            // Waits until every local row count equals its server set's count, and on failure
            // lists each pair as local/server, for example "Remarks 4/5".
            Assert.True(phone.Until(() => tables.All(t => Count(t.Table) == server.Records(t.Set).Count)),
                string.Join(", ", tables.Select(t => $"{t.Table} {Count(t.Table)}/{server.Records(t.Set).Count}")));
        }

        [Fact]
        public async Task The_periodic_sync_uploads_the_login_log_a_stored_call_report_bandwidth_records_and_locations()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            // start is two seconds before launch, so positions stamped right at login still count
            // as newer.
            var start = DateTime.Now.AddSeconds(-2);
            var phone = AppRun.StartLoggedIn(server);
            // Located needs a location from this user with a phone time at or after start; Time
            // turns an unparseable time into MinValue, which never passes.
            bool Located() => server.Records("fflocations").Any(l => (string)l["UserEmail"] == Email && Time(l, "MblDateTime") >= start);
            bool Counted() => server.Records("bandwidth").Any(b => (string)b["Email"] == Email);

            // The login log goes up at once; positions and counted requests are recorded on the phone.
            Assert.True(phone.Until(() => server.Records("loginlogs").Any(l => (string)l["emailAddress"] == Email)
                && (Count("GeoLocation") > 0 || Located()) && (Count("BandwidthStats") > 0 || Counted())));

            // A call report is kept on the phone, and the app is closed before the next round.
            var guid = Guid.NewGuid();
            // The call report goes straight into the phone's repository without the UI, so only a
            // sync round can carry it to the server.
            await AppContainer.Resolve<IDoctorCallReportRepository>().AddAsync(new DoctorCallReportEntity
            {
                DoctorCallReportGuid = guid, DoctorCode = "D001", ProductCode = "P001", SamplesDroped = "2", EmailAddress = Email,
                LevelCode = "07", CreatedAt = DateTime.Now, CalculatedCreatedAt = DateTime.Now,
            });
            // The app restarts on the same data folder, so the stored report and local tables
            // survive, but a fresh login is needed.
            phone = AppRun.Start(phone.DataFolder, server.BaseUri.ToString());
            phone.WaitFor("LoginPage");
            phone.Login(Email, "tso123");
            phone.WaitFor("AppShellMainPage");

            // The first round after the new login sends them.
            Assert.True(phone.Until(() => server.Records("callreports").Any(r => (string)r["doctorCallReportGuid"] == guid.ToString())
                && Counted() && Located()), $"call report / bandwidth / location: {Counted()} {Located()}");
            // Exactly two login logs are expected, one for each login.
            Assert.Equal(2, server.Records("loginlogs").Count(l => (string)l["emailAddress"] == Email));
        }

        [Fact]
        public async Task A_tap_on_Settings_Synchronization_syncs_that_data_set_and_shows_its_count()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            // The local analytic table must first reach the two rows the server starts with.
            Assert.True(phone.Until(() => Count("AnalyticDoctorCallReport") == 2));
            var sync = OpenSynchronization(phone);
            var reports = sync.SyncItemCollection.Single(g => g.Heading == "Analytics").Single(i => i.Title == "Doctor Call Report");
            // The second line of Details holds the count, for example "Records: 2".
            Assert.Equal("Records: 2", reports.Details.Split('\n')[1]);

            // Another device reports a visit; the tap brings it.
            using (var client = new HttpClient())
            {
                // Builds another device's call report as a JSON string, with CreatedAt formatted
                // in the invariant culture so the layout does not depend on the machine.
                var json = "[{\"DoctorCallReportGuid\":\"" + Guid.NewGuid() + "\",\"DoctorId\":\"D003\",\"ProductId\":\"P002\",\"Email\":\"" + Email
                    + "\",\"SamplesDroped\":\"1\",\"CreatedAt\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}]";
                (await client.PostAsync(new Uri(server.ApiUri, "call_reporting/save_call_reporting"),
                    new StringContent(json, Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
            }
            // Tap returns only after the row's sync ends, so the count can be read right away: 2
            // stored plus 1 posted gives 3.
            Tap(phone, sync, "Analytics", "Doctor Call Report");
            Assert.Equal("Records: 3", reports.Details.Split('\n')[1]);
            Assert.Equal(3, Count("AnalyticDoctorCallReport"));

            // A customer visit kept on the phone goes up from the General group's row, to the new API.
            var visit = Guid.NewGuid();
            await AppContainer.Resolve<ITradeCustomerCallReportInstituteRepository>().AddAsync(new TradeCustomerCallReportInstituteEntity
            {
                CustomerCallReportInstituteGuid = visit, UserEmail = Email, CustomerCode = "C001", CustomerName = "City Pharmacy",
                CreatedMobileDatetime = DateTime.Now, CalculatedCreatedMobileDatetime = DateTime.Now,
            });
            // The visit is stored locally, and tapping Customer Visit must both set LastSyncTime
            // and deliver the guid to the institutereports set.
            var visits = Tap(phone, sync, "General", "Customer Visit");
            Assert.NotNull(visits.LastSyncTime);
            Assert.Contains(server.Records("institutereports"), r => (string)r["Guid"] == visit.ToString());
        }

        [Fact]
        public async Task Media_upload_sends_the_waiting_picture_to_the_server_and_removes_it()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var sync = OpenSynchronization(phone);
            var files = DependencyService.Get<IFileManager>();
            // The photo's bytes are read before the move because the file no longer sits at
            // photo.Path afterwards.
            var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Name = "visit.jpg" });
            var picture = File.ReadAllBytes(photo.Path);
            // ImagesUp is the folder that Media Upload drains; MoveFile must report success.
            Assert.True(files.MoveFile(photo.Path, FileType.ImagesUp));

            Tap(phone, sync, "General", "Media Upload");

            // An empty ImagesUp folder shows the upload removed the file, and the server must hold
            // the original bytes as base64.
            Assert.True(phone.Until(() => files.GetFileCount(FileType.ImagesUp) == 0));
            var stored = server.Records("media").Single(m => (string)m["FileName"] == "visit.jpg");
            Assert.Equal(Convert.ToBase64String(picture), (string)stored["Data"]);
        }

        [Fact]
        public async Task A_sync_down_pages_through_everything_then_asks_only_for_newer_records()
        {
            // A private data folder is filled with copies of the output's JSON files, so
            // remarks.json can be replaced without changing the shared files.
            var data = Path.Combine(Path.GetTempPath(), "dorrerio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.json"))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            // Writes 230 remarks, which arrive in pages of 100, 100 and 30.
            File.WriteAllText(Path.Combine(data, "remarks.json"), new JsonArray(Enumerable.Range(1, 230).Select(i => (JsonNode)new JsonObject
            {
                ["RemarkCode"] = "R" + i, ["remarks"] = "Remark " + i, ["EmailAddress"] = Email, ["IsActive"] = true,
            }).ToArray()).ToJsonString());
            await using var server = await FieldForceServerHost.StartAsync(dataDir: data);
            var phone = AppRun.StartLoggedIn(server);

            // Pages of 100 until an empty one: all 230 arrive.
            Assert.True(phone.Until(() => Count("Remarks") == 230), "remarks: " + Count("Remarks"));

            // The next sync asks for what changed since the last one, so a row gone from the phone stays gone.
            await AppContainer.Resolve<IDatabaseService>().DbContext.ExecuteAsync("DELETE FROM Remarks WHERE RemarkCode = ?", "R7");
            // R7 has been deleted locally, and a sync that asks only for newer records will not
            // bring it back.
            var sync = OpenSynchronization(phone);
            var remarks = sync.SyncItemCollection.Single(g => g.Heading == "General").Single(i => i.Title == "Remarks");
            Tap(phone, sync, "General", "Remarks");

            // 230 − 1 = 229 shows the deleted row was not downloaded again.
            Assert.Equal(229, remarks.RecordsCount);
        }

        /// <summary>
        /// Runs the count synchronously, and quotes the table name so mixed-case names such as
        /// TPOSMPPOSMType resolve.
        /// </summary>
        private static int Count(string table) =>
            AppContainer.Resolve<IDatabaseService>().DbContext.ExecuteScalarAsync<int>($"SELECT count(*) FROM \"{table}\"").GetAwaiter().GetResult();

        /// <summary>
        /// Parses in the invariant culture and falls back to DateTime.MinValue when the field is
        /// missing or malformed.
        /// </summary>
        private static DateTime Time(JsonObject record, string name) =>
            DateTime.TryParse((string)record[name], CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) ? time : DateTime.MinValue;

        /// <summary>
        /// Waits for the Settings tile to appear in the home menu before tapping it, then selects
        /// Synchronization and waits until the rows are loaded.
        /// </summary>
        internal static SettingSynchronizationViewModel OpenSynchronization(Phone phone)
        {
            var home = (AppShellMainPageViewModel)phone.WaitFor("AppShellMainPage");
            Assert.True(phone.Until(() => home.BoxMenuItem.Any(t => t.Title == "Settings")));
            phone.TapHomeTile("Settings");
            var settings = (SettingViewModel)phone.WaitFor("SettingPage");
            Device.BeginInvokeOnMainThread(() => settings.SelectionChangedCommand.Execute(settings.SettingsList.Single(s => s.Title == "Synchronization")));
            var sync = (SettingSynchronizationViewModel)phone.WaitFor("SettingSynchronizationPage");
            Assert.True(phone.Until(() => sync.SyncItemCollection.Count > 0));
            return sync;
        }

        // Taps the row and waits until its spinner has come and gone.
        internal static SettingSyncItem Tap(Phone phone, SettingSynchronizationViewModel sync, string group, string title)
        {
            var item = sync.SyncItemCollection.Single(g => g.Heading == group).Single(i => i.Title == title);
            var done = false;
            // The handler is attached before the tap so the change is not missed; |= keeps done
            // true once IsSyncing has turned false, whatever events follow.
            item.PropertyChanged += (sender, e) => done |= e.PropertyName == nameof(SettingSyncItem.IsSyncing) && !item.IsSyncing;
            Device.BeginInvokeOnMainThread(() => sync.SelectionChangedCommand.Execute(item));
            Assert.True(phone.Until(() => done), title + " still syncing");
            return item;
        }
    }
}
