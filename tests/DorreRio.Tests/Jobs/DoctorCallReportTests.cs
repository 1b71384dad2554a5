/*
 * Drives the app end to end against a freshly started server for each test. Start sets the
 * simulated device position through an environment variable, logs in, waits until the first sync
 * has filled the local tables and then taps a home tile. Each test runs view-model commands on the
 * main thread, waits for the next page, and checks the outcome by polling the server's record
 * endpoints through WaitForServer or by querying the local SQLite database through Db. The
 * position and network variables are process-wide, so Dispose clears them, and the shared xUnit
 * collection keeps these tests from running in parallel with the other app tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using FieldForceServer;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// Scheduled and unscheduled call reports, exception selection, chemist exception, FMCG and
    /// exception note, from the home tiles to what the server stored.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class DoctorCallReportTests : IDisposable
    {
        // Dr. Amina Rauf (D001), planned for this morning; the exceptions are some 600 m east.
        private const string AtD001 = "31.4841,74.3239";
        /// <summary>
        /// Tests that start here can reach the exceptions without touching the radius filter, but
        /// they must turn the doctors' radius filter off to select a doctor.
        /// </summary>
        private const string AtExceptions = "31.4822,74.3301";

        /// <summary>
        /// xUnit disposes the class instance after each test, so the next test starts online and
        /// sets its own position.
        /// </summary>
        public void Dispose()
        {
            // Setting a variable to null removes it from the process environment.
            Environment.SetEnvironmentVariable("DORRERIO_DEVICE_LOCATION", null);
            Environment.SetEnvironmentVariable("DORRERIO_NETWORK", null);
        }

        [Fact]
        public async Task Scheduled_report_stores_one_row_per_product_uploads_them_and_queues_the_picture()
        {
            // await using stops the server when the test ends, so each test gets its own server.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtD001, "Scheduled Reporting");
            // The page name is awaited and its view model is returned, which is why it can be
            // cast.
            var doctors = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            var products = (ProductViewModel)Select(phone, doctors, "D001", "ProductPage");
            // Selecting before all four products have loaded would pick from a partial list.
            Assert.True(phone.Until(() => products.Products.Count == 4));
            var list = phone.VisiblePage.Find<CollectionView>().First();
            // Both selections and the Next command are queued in one main-thread call, so Next
            // runs with both products selected; that is why two server rows are expected later.
            Device.BeginInvokeOnMainThread(() => { list.SelectedItem = products.Products[0]; list.SelectedItem = products.Products[1]; products.NextTapCommand.Execute(null); });
            var report = (ReportAdditionViewModel)phone.WaitFor("ReportAdditionPage");
            // The pickers fill asynchronously, and RemarksList[0] below would throw on an empty
            // list.
            phone.Until(() => report.RemarksList.Any() && report.GimmickList.Any() && report.AcademicList.Any());

            Device.BeginInvokeOnMainThread(() => report.SeniorAccompaniedTapCommand.Execute(null));
            var seniors = (SeniorAccompaniedSelectionViewModel)phone.WaitFor("SeniorAccompaniedSelectionPage");
            // Both seniors must be listed before the second one is picked.
            phone.Until(() => seniors.CollectionItemSource.Count == 2);
            // Selecting through the CollectionView's SelectedItems and then running Done returns
            // the choice to the report; the server rows later carry SA8.
            Device.BeginInvokeOnMainThread(() => { phone.VisiblePage.Find<CollectionView>().First().SelectedItems.Add(seniors.CollectionItemSource[1]); seniors.DoneTapCommand.Execute(null); });
            phone.WaitFor("ReportAdditionPage");
            Device.BeginInvokeOnMainThread(() =>
            {
                report.SelectedRemark = report.RemarksList[0];
                report.SelectedGimmick = report.GimmickList[0];
                report.GimmickQuantity = "3";
                report.SelectedAcademic = report.AcademicList[0];
                report.AcademicQuantity = "1";
                // All selections are set before the picture command runs, in the same queued call,
                // so nothing is still unset when the picture arrives.
                report.TakePictureCommand.Execute(null);
            });
            // Saving waits for the picture to be in MediaFiles, so the report carries its file
            // name.
            phone.Until(() => report.MediaFiles.Any());
            Device.BeginInvokeOnMainThread(() => report.SaveCommand.Execute(null));
            phone.WaitFor("AppShellMainPage");

            // Matching on both doctor and senior counts only this report's rows, and exactly 2 are
            // expected, one for each selected product.
            var stored = await WaitForServer(phone, server, "sms_logs/doctor_call_report", r => (string)r["DoctorCode"] == "D001" && (string)r["SeniorAccompaniedId"] == "SA8", 2);
            Assert.Equal(new[] { "P001", "P002" }, stored.Select(r => (string)r["ProductCode"]).OrderBy(p => p));
            // Both rows share a single report GUID, so the products of one call stay grouped.
            Assert.Single(stored.Select(r => (string)r["doctorCallReportGuid"]).Distinct());
            // The shared fields are packed into one string so that a mismatch shows all of them at
            // once; Morning is D001's planned slot, as the list test also expects.
            Assert.All(stored, r => Assert.Equal("R1|G1|A1|SA8|3|Morning", $"{r["RemarksId"]}|{r["GimmickId"]}|{r["AcademicId"]}|{r["SeniorAccompaniedId"]}|{r["GimmickQty"]}|{(DoctorReportType)(int)r["ReportType"]}"));
            // The picture left the report's temp folder for the upload queue (ImagesUp) under the stored name.
            Assert.All(stored, r => Assert.Equal(report.MediaFiles[0].FileName, (string)r["ImageName"]));
            Assert.False(System.IO.File.Exists(report.MediaFiles[0].FilePath));
            // Uploading does not delete the local rows: both D001 rows remain in
            // doctor_call_report.
            Assert.Equal(2, await Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM doctor_call_report WHERE DoctorCode = 'D001'"));
        }

        [Fact]
        public async Task Unscheduled_report_saved_offline_shows_in_call_reporting_whose_sync_now_sends_it()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtD001, "Unscheduled Reporting");
            var doctors = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            var products = (ProductViewModel)Select(phone, doctors, "D003", "ProductPage");
            Assert.True(phone.Until(() => products.Products.Count == 4));
            // Reporting a single product skips the multi-select step, so only Products[2] is
            // reported; the server later sees it as P003.
            Device.BeginInvokeOnMainThread(() => products.ReportTapCommand.Execute(products.Products[2].Data));
            var report = (ReportAdditionViewModel)phone.WaitFor("ReportAdditionPage");
            // The network is cut only after the report page has loaded, so the save is stored
            // locally but cannot be sent.
            Environment.SetEnvironmentVariable("DORRERIO_NETWORK", "none");
            Device.BeginInvokeOnMainThread(() => { report.Feedback = "Will try it"; report.SaveCommand.Execute(null); });
            phone.WaitFor("AppShellMainPage");
            // Settle gives any upload attempt time to fail before the network comes back;
            // restoring it sooner could let the save go out on its own.
            phone.Settle(1000);
            Environment.SetEnvironmentVariable("DORRERIO_NETWORK", null);

            // Call Reporting lists today beside the server's days, and today's list holds the call,
            // which its Sync now sends up.
            var reported = (AnalyticReportedDoctorViewModel)AnalyticsTests.OpenToday(phone, typeof(AnalyticDoctorCallReportEntity), "Call Reporting", "AnalyticReportedDoctorPage");
            // The unsent call must appear in today's list before Sync now is tried.
            Assert.True(phone.Until(() => reported.ReportedDoctorCollection.Any(d => d.DoctorCode == "D003")));
            // A direct request to the server proves that the offline call has not arrived yet.
            using (var client = new HttpClient())
                Assert.DoesNotContain("\"D003\"", await (await client.PostAsync(new Uri(server.ApiUri, "sms_logs/doctor_call_report"), new StringContent("{}", Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
            // A call of yesterday, still unsent, is left for the next sampling upload.
            var yesterday = await Db().Table<DoctorCallReportEntity>().FirstAsync(r => r.DoctorCode == "D003");
            (yesterday.DoctorCallReportId, yesterday.DoctorCallReportGuid) = (null, Guid.NewGuid());
            (yesterday.DoctorClickTime, yesterday.ProductClickTime, yesterday.CalculatedCreatedAt) = (yesterday.DoctorClickTime.AddDays(-1), yesterday.ProductClickTime.AddDays(-1), yesterday.CalculatedCreatedAt.AddDays(-1));
            // The copy loses its server id, gets a fresh GUID and has all three timestamps moved
            // back a day, so inserting it adds a separate unsent D003 call for yesterday.
            await Db().InsertAsync(yesterday);
            Device.BeginInvokeOnMainThread(() => reported.SyncNowCommand.Execute(null));
            // A count of 1 also proves that Sync now on today's list did not send yesterday's
            // copy, which has the same doctor code.
            var stored = (await WaitForServer(phone, server, "sms_logs/doctor_call_report", r => (string)r["DoctorCode"] == "D003", 1)).Single();
            // The call is of type Unplanned because it came from the unscheduled tile.
            Assert.Equal("P003|Will try it|2|Unplanned", $"{stored["ProductCode"]}|{stored["Feedback"]}|{stored["SamplesDroped"]}|{(DoctorReportType)(int)stored["ReportType"]}");
            // Synchronization is opened from the home shell, so the navigation stack is popped
            // back to the root first.
            phone.OnMainThread(async () => { await Application.Current.MainPage.Navigation.PopToRootAsync(); return true; });
            SynchronizationTests.Tap(phone, SynchronizationTests.OpenSynchronization(phone), "General", "Sample Drop Data Upload");
            // Waiting on the copy's own GUID means that only its arrival satisfies the check.
            await WaitForServer(phone, server, "sms_logs/doctor_call_report", r => (string)r["doctorCallReportGuid"] == yesterday.DoctorCallReportGuid.ToString(), 1);
        }

        [Fact]
        public async Task Chemist_exception_with_a_picture_is_stored_and_uploaded()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtExceptions, "Exceptions");
            var chemist = (ChemistExceptionViewModel)SelectException(phone, "E001", "ChemistExceptionPage");
            phone.Until(() => chemist.SeniorAccompaniedCollection.Count == 2);
            // The photo is taken with ImageType.Doctor, and the server row checked below records
            // the image type.
            Device.BeginInvokeOnMainThread(() => chemist.TakePhotoCommand.Execute(ImageType.Doctor));
            // CanTakePicture turning false shows that the photo has been taken, so Save runs with
            // it attached.
            phone.Until(() => !chemist.CanTakePicture);
            Device.BeginInvokeOnMainThread(() =>
            {
                chemist.ChemistException.Feedback = "Stocked up";
                chemist.SelectedSeniorAccompanied = chemist.SeniorAccompaniedCollection[1];
                chemist.SaveCommand.Execute(null);
            });
            phone.WaitFor("ExceptionSelectionPage");

            // This endpoint's fields are camelCase, unlike the call report rows, so every field
            // name must match its own endpoint.
            var stored = (await WaitForServer(phone, server, "chemist_exception/get", r => (string)r["exceptionCode"] == "E001", 1)).Single();
            // A latitude of 31.4822 is the position Start set, so the exception stores where the
            // device stood.
            Assert.Equal("Stocked up|SA8|1|31.4822", $"{stored["feedback"]}|{stored["seniorAccompaniedId"]}|{stored["imageType"]}|{stored["latitude"]}");
            Assert.EndsWith(".jpg", (string)stored["imageName"]);
        }

        [Fact]
        public async Task Fmcg_detail_with_a_rejected_order_is_stored_and_uploaded()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtExceptions, "Exceptions");
            var fmcg = (FMCGViewModel)SelectException(phone, "E002", "FMCGPage");
            // The radio button on the page itself is checked, so the change reaches the view model
            // through its binding; the next wait confirms that it arrived.
            Device.BeginInvokeOnMainThread(() => phone.VisiblePage.Find<RadioButton>().Single(r => (string)r.Value == "Rejected").IsChecked = true);
            Assert.True(phone.Until(() => fmcg.ShowRejectReasonPicker));
            Device.BeginInvokeOnMainThread(() =>
            {
                // The reject reason is chosen only after the picker is showing, so its collection
                // can be indexed.
                fmcg.SelectedOrderRejectReason = fmcg.OrderRejectReasonCollection[0];
                fmcg.FMCG.Feedback = "Too pricey";
                fmcg.SaveCommand.Execute(null);
            });
            phone.WaitFor("ExceptionSelectionPage");

            var stored = (await WaitForServer(phone, server, "fmcg/get", r => (string)r["chemistCode"] == "E002", 1)).Single();
            // The order status is compared with the enum's int value, as the server stores it.
            Assert.Equal($"Too pricey|{(int)OrderStatus.Rejected}|1", $"{stored["feedback"]}|{stored["orderStatus"]}|{stored["orderRejectReason"]}");
        }

        [Fact]
        public async Task Exception_note_is_stored_as_a_call_report_and_uploaded()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtExceptions, "Exceptions");
            var note = (NoteFormViewModel)SelectException(phone, "E003", "NoteFormPage");
            Device.BeginInvokeOnMainThread(() => { note.ExceptionNote.Feedback = "Team meeting"; note.SaveCommand.Execute(null); });
            phone.WaitFor("ExceptionSelectionPage");

            var stored = (await WaitForServer(phone, server, "sms_logs/doctor_call_report", r => (string)r["DoctorCode"] == "E003", 1)).Single();
            // The note reuses the call-report shape: "--" as product, its text as Feedback and
            // Office Meeting as DoctorName.
            Assert.Equal("--|Team meeting|Office Meeting", $"{stored["ProductCode"]}|{stored["Feedback"]}|{stored["DoctorName"]}");
        }

        [Fact]
        public async Task Doctor_lists_by_mode_search_and_the_exception_radius_filter()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtD001, "Scheduled Reporting");
            var scheduled = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            // The pattern yields null while the list is empty, so the value is taken only once
            // doctors are listed.
            var planned = phone.Seen(() => scheduled.DoctorList.SelectMany(g => g.Select(d => d.DoctorCode + ":" + d.ScheduleDetailType)).OrderBy(d => d).ToArray() is { Length: > 0 } seen ? seen : null);
            // Only D001 and D002 are planned for today, each with its own schedule slot.
            Assert.Equal(new[] { "D001:Morning", "D002:Evening" }, planned);
            // The search term leaves D002 as the only doctor.
            Device.BeginInvokeOnMainThread(() => scheduled.SearchCommand.Execute("bilal"));
            Assert.True(phone.Until(() => scheduled.ItemCount == 1));
            Assert.Equal("D002", phone.Seen(() => scheduled.DoctorList.SelectMany(g => g).ToArray() is { Length: 1 } found ? found[0].DoctorCode : null));

            Device.BeginInvokeOnMainThread(() => phone.App.MainPage.Navigation.PopToRootAsync());
            // The unscheduled tile lists only D003, the doctor without a plan.
            phone.TapHomeTile("Unscheduled Reporting");
            var unscheduled = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            Assert.Equal("D003", phone.Seen(() => unscheduled.DoctorList.SelectMany(g => g).ToArray() is { Length: 1 } found ? found[0].DoctorCode : null));

            // Standing at D001, the exceptions (some 600 m away) are outside the 500 m radius until the filter is turned off.
            Device.BeginInvokeOnMainThread(() => phone.App.MainPage.Navigation.PopToRootAsync());
            phone.TapHomeTile("Exceptions");
            var exceptions = (ExceptionSelectionViewModel)phone.WaitFor("ExceptionSelectionPage");
            // Settle gives the list time to load, so the empty check below cannot pass merely
            // because nothing had loaded yet.
            phone.Settle(1000);
            Assert.Empty(exceptions.ExceptionCollection);
            // The flag is set before the change command runs in the same main-thread call, so the
            // command sees the new value.
            Device.BeginInvokeOnMainThread(() => { exceptions.IsFilteredByRadius = false; exceptions.FilteredByRadiusChangedCommand.Execute(null); });
            Assert.True(phone.Until(() => exceptions.ExceptionCollection.Count == 3));
        }

        [Fact]
        public async Task Saves_without_a_mandatory_picture_or_feedback_are_answered_by_their_message()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = Start(server, AtExceptions, "Scheduled Reporting");
            var doctors = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            // From the exceptions' position D002 is out of range, so the doctors' radius filter is
            // turned off before selecting it.
            Device.BeginInvokeOnMainThread(() => { doctors.IsFilteredByRadius = false; doctors.FilteredByRadiusChangedCommand.Execute(null); });
            var products = (ProductViewModel)Select(phone, doctors, "D002", "ProductPage");
            phone.Until(() => products.Products.Any());
            Device.BeginInvokeOnMainThread(() => products.ReportTapCommand.Execute(products.Products[0].Data));
            var report = (ReportAdditionViewModel)phone.WaitFor("ReportAdditionPage");
            Device.BeginInvokeOnMainThread(() => report.SaveCommand.Execute(null));
            // Both picture messages must appear: one because this is a first call on the doctor,
            // one because the radius filter is off.
            Assert.True(phone.Until(() => phone.Lines.Any(l => l.Contains("Picture is required when you call first time any doctor"))));
            Assert.Contains(phone.Lines, l => l.Contains("Picture is required when radius filter is turned off"));

            Device.BeginInvokeOnMainThread(() => phone.App.MainPage.Navigation.PopToRootAsync());
            phone.TapHomeTile("Exceptions");
            var chemist = (ChemistExceptionViewModel)SelectException(phone, "E001", "ChemistExceptionPage");
            // Saving the chemist exception without feedback must be refused.
            Device.BeginInvokeOnMainThread(() => chemist.SaveCommand.Execute(null));
            Assert.True(phone.Until(() => phone.Lines.Any(l => l.Contains("My feedback can't be null"))));
            // The page is still open, so the refused save did not navigate away.
            Assert.Equal("ChemistExceptionPage", phone.VisiblePage.GetType().Name);
            // Both refused saves wrote nothing, so the two tables together still hold 0 rows.
            Assert.Equal(0, await Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM doctor_call_report") + await Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM chemist_exception"));
        }

        private static Phone Start(FieldForceServerHost server, string location, string tile)
        {
            // The position is set before the app starts, so position reads from the first page
            // onward use it.
            Environment.SetEnvironmentVariable("DORRERIO_DEVICE_LOCATION", location);
            var phone = AppRun.StartLoggedIn(server);
            // The first sync brings the doctors, schedule and lists down after login; the lists read
            // them once, so the user waits for all of the server's doctors and schedule doctors.
            int Mine(string set, string field) => server.Records(set).Count(r => (string)r[field] == "tso@example.com");
            // Local counts are compared with the server's records for the logged-in user, so a
            // half-finished sync cannot pass; .Result blocks inside the poll because Until takes a
            // synchronous condition.
            phone.Until(() => new[] { "doctors", "products", "ScheduleDoctor", "Remarks", "Gimmick", "Academics", "SeniorAccompanied" }
                .All(table => Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM " + table).Result > 0)
                && Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM doctors").Result == Mine("doctors", "UserEmail")
                && Db().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM ScheduleDoctor").Result == Mine("scheduledoctors", "userEmail"));
            // The tile is tapped only after the data is down, because the lists read it once.
            phone.TapHomeTile(tile);
            return phone;
        }

        private static object Select(Phone phone, DoctorSelectionViewModel doctors, string code, string page)
        {
            // Looks through every group of the grouped list for the doctor with this code.
            var doctor = phone.Seen(() => doctors.DoctorList.SelectMany(g => g).FirstOrDefault(d => d.DoctorCode == code));
            // The selection command navigates, so Select returns the view model of the page that
            // follows.
            Device.BeginInvokeOnMainThread(() => doctors.SelectionChangedCommand.Execute(doctor));
            return phone.WaitFor(page);
        }

        private static object SelectException(Phone phone, string code, string page)
        {
            var exceptions = (ExceptionSelectionViewModel)phone.WaitFor("ExceptionSelectionPage");
            // Exceptions are matched through their DoctorCode field, like doctors.
            var exception = phone.Seen(() => exceptions.ExceptionCollection.FirstOrDefault(e => e.DoctorCode == code));
            Device.BeginInvokeOnMainThread(() => exceptions.SelectionChangedCommand.Execute(exception));
            return phone.WaitFor(page);
        }

        /// <summary>
        /// The database is resolved from the app container on each call, so it is the running app's
        /// connection.
        /// </summary>
        private static SQLite.SQLiteAsyncConnection Db() => AppContainer.Resolve<IDatabaseService>().DbContext;

        private static async Task<List<JsonObject>> WaitForServer(Phone phone, FieldForceServerHost server, string path, Func<JsonObject, bool> match, int count)
        {
            using var client = new HttpClient();
            var found = new List<JsonObject>();
            // Up to 60 polls, each after letting the phone settle; polling stops once at least
            // count matching records are back.
            for (var i = 0; i < 60 && found.Count < count; i++)
            {
                phone.Settle();
                // An empty JSON body asks the endpoint for its stored records, which come back as
                // an array.
                var response = await client.PostAsync(new Uri(server.ApiUri, path), new StringContent("{}", Encoding.UTF8, "application/json"));
                // Each pass replaces found, so the result is the latest snapshot and not a sum of
                // passes.
                found = JsonNode.Parse(await response.Content.ReadAsStringAsync()).AsArray().OfType<JsonObject>().Where(match).ToList();
            }
            // More matches than expected fail too; the message adds the phone's log lines to show
            // what the app did.
            Assert.True(found.Count == count, $"{path}: {found.Count} of {count}\n" + string.Join("\n", phone.Lines));
            return found;
        }
    }
}
