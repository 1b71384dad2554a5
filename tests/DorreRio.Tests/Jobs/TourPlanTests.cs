/*
 * Exercises the Tour plan screens end to end against a locally started field-force server: editing
 * a draft day, choosing a map position, adding doctors, moving a day, and manager approval. Tests
 * reach a day through OpenSchedule, which waits for the schedule sync before tapping the tile,
 * then OpenDraftDay, which opens the seeded day with LogId 104 for editing. Results are checked in
 * the view models, in SQLite through the app container's database service, and on the server by
 * posting to its history endpoints. The last test logs in again as a manager on the same server,
 * so the data moved earlier is what the manager sees.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Entities.Schedule;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Enums;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Schedule;
using DorreRio.Views;
using FieldForceServer;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>The Tour plan tile, its month's schedule, editing a day, its doctors and the map picker.</summary>
    [Collection(AppCollection.Name)]
    public class TourPlanTests
    {
        // The server's draft day (LogId 104) lies past the locked days, so the level "07" user may edit it.
        private static readonly DateTime DraftDay = DateTime.Today.AddDays(5);

        [Fact]
        public async Task Editing_a_day_saves_it_locally_and_on_the_server()
        {
            // Every test starts its own server so the seeded day 104 begins unedited.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var edit = OpenDraftDay(OpenSchedule(phone, DraftDay));

            // All four form changes and the distance tap are queued as one main-thread action, so
            // they apply before the distance page opens.
            Device.BeginInvokeOnMainThread(() =>
            {
                edit.SelectedVisitType = edit.VisitTypeCollection.Single(v => v.VisitCode == "OUT");
                edit.SelectedMorningWorkWith = edit.SeniorAccompaniedCollection.Single(s => s.SeniorAccompaniedCode == "SA8");
                edit.Schedule.MorningArea = "Johar Town";
                // The page's only Editor is set directly, as typing would set it; the assertions
                // below read it back as the evening remark.
                phone.VisiblePage.Find<Editor>().Single().Text = "Garden Town doctors";
                edit.DistanceTapCommand.Execute(null);
            });
            var distances = (DistanceSelectionViewModel)phone.WaitFor("DistanceSelectionPage");
            phone.Settle();
            // Single fails if K2 is absent or listed twice after the list has settled.
            Device.BeginInvokeOnMainThread(() => distances.SelectionChangedCommand.Execute(distances.DistanceCollection.Single(d => d.DistanceCode == "K2")));
            phone.WaitFor("ScheduleEditPage");
            Device.BeginInvokeOnMainThread(() => edit.ContactPointTapCommand.Execute(ContactPointType.Morning));
            var contactPoints = (ContactPointSelectionViewModel)phone.WaitFor("ContactPointSelectionPage");
            // The contact points load asynchronously, so the list must be non-empty before one is
            // picked by name.
            phone.Until(() => contactPoints.ContactPointCollection.Any());
            Device.BeginInvokeOnMainThread(() => contactPoints.SelectionChangedCommand.Execute(contactPoints.ContactPointCollection.First(c => c.ContactPoint == "Gulberg Main Boulevard")));
            phone.WaitFor("ScheduleEditPage");
            Device.BeginInvokeOnMainThread(() => edit.SaveCommand.Execute(null));
            phone.WaitFor("SchedulePage");
            phone.Settle(1500);

            // Saving a day asks whether to send it for approval, recorded as an alert line.
            Assert.Contains(phone.Lines, l => l.StartsWith("alert:") && l.Contains("send it for approval"));
            var local = await AppContainer.Resolve<IDatabaseService>().DbContext.FindAsync<ScheduleEntity>(104);
            // Locally the day keeps its visit type, distance, morning companion and remark, and is
            // pending approval.
            Assert.Equal(("OUT", "K2", "SA8", ScheduleApprovalState.Pending, "Garden Town doctors"), (local.VisitTypeCode, local.DistanceCode, local.MorningSeniorAccompaniedCode, local.ApprovalState, local.EveningRemark));
            var stored = (await ServerSchedules(server)).Single(s => (int)s["LogId"] == 104);
            // The server stores the same values under its own field names, with the pending state
            // as 2 and the typed area.
            Assert.Equal(("OUT", "K2", "SA8", "Johar Town", 2, "Garden Town doctors"), ((string)stored["BrickType"], (string)stored["DistanceId"], (string)stored["MWW"], (string)stored["Area"], (int)stored["ApprovalState"], (string)stored["ERemarks"]));
            // The chosen morning contact point is identified on the server by its GUID.
            Assert.Equal("e2000000-0000-0000-0000-000000000002", (string)stored["MorningContactPointGuid"]);
        }

        [Fact]
        public async Task A_position_picked_on_the_map_comes_back_to_the_edit_form_and_is_saved()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var edit = OpenDraftDay(OpenSchedule(phone, DraftDay));

            Device.BeginInvokeOnMainThread(() => edit.MapTabCommand.Execute(ScheduleMapType.MorningContactPoint));
            var picker = (MapPositionSelectViewModel)phone.WaitFor("MapPositionSelectPage");
            var map = ((MapPositionSelectPage)phone.VisiblePage).FindByName<Map>("MyMap");
            // A map tap is simulated at a fixed position; the picker must place exactly one pin
            // there.
            Device.BeginInvokeOnMainThread(() => map.SendMapClicked(new Position(31.4697, 74.2728)));
            phone.Settle();
            Assert.Equal(new Position(31.4697, 74.2728), map.Pins.Single().Position);
            Device.BeginInvokeOnMainThread(() => picker.DoneTabCommand.Execute(null));
            phone.WaitFor("ScheduleEditPage");
            // Opened again on that point, Done with no new tap keeps it.
            Device.BeginInvokeOnMainThread(() => edit.MapTabCommand.Execute(ScheduleMapType.MorningContactPoint));
            picker = (MapPositionSelectViewModel)phone.WaitFor("MapPositionSelectPage");
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => picker.DoneTabCommand.Execute(null));
            phone.WaitFor("ScheduleEditPage");

            // The position survives the second Done unchanged.
            Assert.Equal(new Position(31.4697, 74.2728), edit.Schedule.MorningContactPointPosition);
            Device.BeginInvokeOnMainThread(() => edit.SaveCommand.Execute(null));
            phone.WaitFor("SchedulePage");
            phone.Settle(1500);
            var stored = (await ServerSchedules(server)).Single(s => (int)s["LogId"] == 104);
            // The server returns coordinates as strings, parsed before comparing.
            Assert.Equal((31.4697, 74.2728), (double.Parse((string)stored["MorningContactPointLatitude"]), double.Parse((string)stored["MorningContactPointLongitude"])));
        }

        [Fact]
        public async Task Doctors_added_to_a_day_are_saved_and_sent()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var schedule = OpenSchedule(phone, DraftDay);

            // The doctor page opens for day 104 through the schedule's command with that day.
            Device.BeginInvokeOnMainThread(() => schedule.DoctorTapCommand.Execute(schedule.ScheduleCollection.Single(s => s.LogId == 104)));
            var doctors = (ScheduleDoctorViewModel)phone.WaitFor("ScheduleDoctorPage");
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => doctors.DoctorModifyClickedCommand.Execute(null));
            var selection = (ScheduleDoctorSelectionViewModel)phone.WaitFor("ScheduleDoctorSelectionPage");
            phone.Settle();
            // The action sheet is answered with its first button, "Add to Morning".
            Device.BeginInvokeOnMainThread(() => selection.SelectionChangedCommand.Execute(selection.DoctorCollection.SelectMany(g => g).Single(d => d.DoctorCode == "D001")));
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => selection.SaveCommand.Execute(null));
            phone.WaitFor("ScheduleDoctorPage");
            phone.Settle(1500);

            Assert.Contains(doctors.DoctorCollection.SelectMany(g => g), d => d.DoctorCode == "D001");
            // The new doctor shows in the day's morning count on the schedule list.
            Assert.Equal(1, schedule.ScheduleCollection.Single(s => s.LogId == 104).MorningPlannedDoctors);
            // On the server the doctor is linked to the day by scheduleDoctorCode equal to the
            // day's LogId.
            Assert.Contains(await ServerDoctors(server), d => (string)d["DoctorCode"] == "D001" && (int)d["scheduleDoctorCode"] == 104);
        }

        [Fact]
        public async Task Rearranging_a_day_and_approving_pending_days_reach_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var schedule = OpenSchedule(phone, DraftDay);
            var day = schedule.ScheduleCollection.Single(s => s.LogId == 104);
            // A day never moved is not shown as rearranged, and each half names its own companion (this evening has none).
            phone.Until(() => day.MorningSeniorAccompaniedName != null);
            // A seeded day starts unmoved, with "Alone" in the morning and "--" for the empty
            // evening.
            Assert.Equal((false, "Alone", "--"), (day.IsReArranged, day.MorningSeniorAccompaniedName, day.EveningSeniorAccompaniedName));
            var monthEnd = new DateTime(DraftDay.Year, DraftDay.Month, DateTime.DaysInMonth(DraftDay.Year, DraftDay.Month));
            // Searches back from the month's last day, over at most 28 days, for the first date
            // with no scheduled day, so the move lands on a free date in the same month.
            var newDate = Enumerable.Range(0, 28).Select(i => monthEnd.AddDays(-i)).First(d => schedule.ScheduleCollection.All(s => s.ScheduleDate != d));
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            // The day's doctor must be in SQLite before the move, or there would be nothing to
            // move with it.
            phone.Until(() => db.Table<ScheduleDoctorEntity>().CountAsync(d => d.ScheduleLogId == 104).Result > 0);

            // The rearrange command runs twice, before choosing the day and after setting its new
            // date on the page's date picker.
            Device.BeginInvokeOnMainThread(() => schedule.ReArrangeCommand.Execute(null));
            Device.BeginInvokeOnMainThread(() => schedule.SelectionChangedCommand.Execute(day));
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => FindDatePicker(phone.VisiblePage).Date = newDate);
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => schedule.ReArrangeCommand.Execute(null));
            // Task.Run blocks on the async fetch inside the synchronous wait predicate until the
            // server shows the new date.
            phone.Until(() => (DateTime)Task.Run(() => ServerSchedules(server)).Result.Single(s => (int)s["LogId"] == 104)["SchDate"] == newDate);
            Assert.Equal(newDate, (DateTime)(await ServerSchedules(server)).Single(s => (int)s["LogId"] == 104)["SchDate"]);
            // The day's doctor (the server's D002, evening) moves with it, in SQLite and on the server.
            Assert.Equal(newDate, (await db.Table<ScheduleDoctorEntity>().FirstAsync(d => d.ScheduleLogId == 104)).ScheduleDate);
            phone.Until(() => (DateTime)Task.Run(() => ServerDoctors(server)).Result.Single(d => (int)d["scheduleDoctorCode"] == 104)["ScheduleDate"] == newDate);
            Assert.Equal(newDate, (DateTime)(await ServerDoctors(server)).Single(d => (int)d["scheduleDoctorCode"] == 104)["ScheduleDate"]);

            // The manager approves the field force's pending days (LogId 102).
            phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            db = AppContainer.Resolve<IDatabaseService>().DbContext;
            // After the new login the test waits for the manager's sync to bring the seeded doctor
            // D003.
            phone.Until(() => db.Table<ScheduleDoctorEntity>().CountAsync(d => d.DoctorCode == "D003").Result > 0);
            // Tomorrow's month holds the pending day 102; the manager reaches it by choosing the
            // field-force member first.
            schedule = OpenSchedule(phone, DateTime.Today.AddDays(1), "tso@example.com");
            // The server's seeded day and its doctor meet on the day's schedule number.
            Assert.Equal(1, schedule.ScheduleCollection.Single(s => s.LogId == 102).MorningPlannedDoctors);
            Device.BeginInvokeOnMainThread(() => schedule.ApprovalCommand.Execute(null));
            phone.Settle();
            // The approval command runs a second time after a settle, and the alert then reports
            // all approved.
            Device.BeginInvokeOnMainThread(() => schedule.ApprovalCommand.Execute(null));
            phone.Settle(1500);
            Assert.Contains(phone.Lines, l => l.StartsWith("alert:") && l.Contains("approved all"));
            // On the server the approved day carries state 4.
            Assert.Equal(4, (int)(await ServerSchedules(server)).Single(s => (int)s["LogId"] == 102)["ApprovalState"]);
        }

        /// <summary>
        /// Expects the page content to be a StackLayout with exactly one DatePicker child; the
        /// casts and Single throw otherwise.
        /// </summary>
        private static Xamarin.Forms.DatePicker FindDatePicker(Page page) =>
            ((StackLayout)((ContentPage)page).Content).Children.OfType<Xamarin.Forms.DatePicker>().Single();

        /// <summary>Tour plan tile → (field force) → the month of day → the schedule page.</summary>
        private static ScheduleViewModel OpenSchedule(Phone phone, DateTime day, string fieldForceEmail = null)
        {
            // The month list is read once, so the user opens it after the login's schedule sync.
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            // Waits until day 104 has been synced into SQLite, for both field-force and manager
            // logins.
            phone.Until(() => db.Table<ScheduleEntity>().CountAsync(s => s.LogId == 104).Result > 0);
            phone.TapHomeTile("Tour Plan");
            if (fieldForceEmail != null)
            {
                var fieldForces = (FieldForceSelectionViewModel)phone.WaitFor("FieldForceSelectionPage");
                phone.Until(() => fieldForces.FieldForceCollection.SelectMany(g => g).Any(f => f.EmailAddress == fieldForceEmail));
                Device.BeginInvokeOnMainThread(() => fieldForces.SelectionChangedCommand.Execute(fieldForces.FieldForceCollection.SelectMany(g => g).Single(f => f.EmailAddress == fieldForceEmail)));
            }
            var dates = (DateSelectionViewModel)phone.WaitFor("DateSelectionPage");
            phone.Until(() => dates.DateItemCollection.Any(d => d.DateTime.Year == day.Year && d.DateTime.Month == day.Month));
            // Single requires exactly one month entry matching the day's year and month.
            Device.BeginInvokeOnMainThread(() => dates.SelectionChangedCommand.Execute(dates.DateItemCollection.Single(d => d.DateTime.Year == day.Year && d.DateTime.Month == day.Month)));
            var schedule = (ScheduleViewModel)phone.WaitFor("SchedulePage");
            phone.Settle(1000);
            return schedule;
        }

        private static ScheduleEditViewModel OpenDraftDay(ScheduleViewModel schedule)
        {
            var phone = Phone.Current;
            // Only day 104 with editing enabled is accepted; Single throws if it is locked or
            // missing.
            Device.BeginInvokeOnMainThread(() => schedule.EditCommand.Execute(schedule.ScheduleCollection.Single(s => s.LogId == 104 && s.IsEditEnabled)));
            var edit = (ScheduleEditViewModel)phone.WaitFor("ScheduleEditPage");
            phone.Settle(1000);
            return edit;
        }

        private static async Task<JsonArray> ServerDoctors(FieldForceServerHost server)
        {
            using var http = new HttpClient();
            // Doctors are queried for the field-force member on the server's main API, as a JSON
            // POST.
            var answer = await http.PostAsJsonAsync(new Uri(server.ApiUri, "doctorschedule/get_doctors_schedule"), new { UserEmail = "tso@example.com" });
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync())["Doctors"].AsArray();
        }

        private static async Task<JsonArray> ServerSchedules(FieldForceServerHost server)
        {
            using var http = new HttpClient();
            // Returns the member's whole schedule history, from which tests pick days by LogId.
            var answer = await http.PostAsJsonAsync(new Uri(server.ApiUri, "schedule/get_schedule_history"), new { Email = "tso@example.com" });
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync())["ScheduleHistory"].AsArray();
        }
    }
}
