/*
 * Drives the app's Management screens end to end against a freshly started server host. Each test
 * starts the server, logs a phone in, and opens one Management item through OpenManagement. Every
 * UI action is posted with Device.BeginInvokeOnMainThread, and the test then waits on the phone
 * for the next page or condition, so commands run on the UI thread and assertions run afterwards.
 * Results are checked in three places: the phone's view models, its local database, and the
 * server's doctor list fetched by ServerDoctors. AddSchedule, SwipeItems and Pending are shared
 * steps for the doctor test.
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
using DorreRio.Models.Dtos;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using FieldForceServer;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// The Management tile, its doctor additions list, adding a doctor with schedules,
    /// the manager's approval, and Customer Share.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ManagementTests
    {
        [Fact]
        public async Task A_doctor_added_with_schedules_edited_and_deleted_reaches_the_server()
        {
            // Each test gets its own server, and await using disposes it when the test ends.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            OpenManagement(phone, "Doctors");
            var list = (DoctorManagementViewModel)phone.WaitFor("DoctorManagementPage");
            Device.BeginInvokeOnMainThread(() => list.AddCommand.Execute(null));
            var doctor = (DoctorAdditionViewModel)phone.WaitFor("DoctorAdditionPage");
            phone.Settle();

            // The form is still empty, so this save must produce a validation alert, which is
            // matched in phone.Lines, and the doctor page stays open.
            Device.BeginInvokeOnMainThread(() => doctor.SaveCommand.Execute(null));
            phone.Settle();
            Assert.Contains(phone.Lines, l => l.StartsWith("alert: \"Validation Failed\"") && l.Contains("Doctor Name can't left blank"));

            // Every picker takes the first entry of its lookup list; those lists come from the
            // first sync that OpenManagement waits for, and First() throws if one is empty.
            Device.BeginInvokeOnMainThread(() =>
            {
                doctor.DoctorAddition.DoctorName = "Dr. Ayesha Khan";
                doctor.DoctorAddition.FatherName = "Imran Khan";
                doctor.IsFemaleChecked = true;
                doctor.DoctorAddition.PatientPerDay = 30;
                doctor.SelectedCity = doctor.Cities.First();
                doctor.SelectedSpecialty = doctor.Specialties.First();
                doctor.SelectedDesignation = doctor.Designations.First();
                doctor.SelectedQualification = doctor.Qualifications.First();
                doctor.SelectedClass = doctor.Classes.First();
                doctor.SelectedStyle = doctor.Styles.First();
                doctor.SelectedWeightage = doctor.Weightages.First();
                doctor.SelectedPracticeType = doctor.PracticeTypes.First();
            });
            // The two schedules get distinct areas, because the loop below and the delete step
            // find each row's swipe item by WorkingArea; Model Town's latitude 23.80 is checked
            // again at the end.
            AddSchedule(phone, doctor, "Model Town", new Position(23.80, 90.41));
            AddSchedule(phone, doctor, "Gulberg", new Position(23.70, 90.30));

            // Edits left without saving keep each schedule's photo: Model Town's when another is taken,
            // Gulberg's when it is also removed.
            foreach (var area in new[] { "Model Town", "Gulberg" })
            {
                // Single throws unless exactly one edit swipe item belongs to this area.
                var open = SwipeItems(phone.VisiblePage).Single(r => r.Command == doctor.EditScheduleCommand && ((DoctorAdditionScheduleDto)r.CommandParameter).WorkingArea == area);
                Device.BeginInvokeOnMainThread(() => open.Command.Execute(open.CommandParameter));
                var cancelled = (DoctorScheduleAdditionViewModel)phone.WaitFor("DoctorScheduleAdditionPage");
                phone.Settle();
                // The reopened schedule must show exactly the one picture taken in AddSchedule; it
                // is remembered to tell it apart from the new one.
                var kept = cancelled.MediaFiles.Single();
                // For Gulberg the kept picture is deleted before a new one is taken, while Model
                // Town only adds another, which covers both kinds of edit.
                Device.BeginInvokeOnMainThread(() => { if (area == "Gulberg") cancelled.DeletePictureCommand.Execute(kept); cancelled.TakePictureCommand.Execute(null); });
                Assert.True(phone.RunUntil(() => cancelled.MediaFiles.Any(f => f != kept), AppRun.Timeout), "no picture");
                // The page is left with NavigateBack rather than Save, so the server check of one
                // picture per schedule shows that the unsaved edits were dropped.
                Device.BeginInvokeOnMainThread(() => cancelled.NavigateBackCommand.Execute(null));
                phone.WaitFor("DoctorAdditionPage");
            }

            // Each row's swipe items: edit, then delete.
            var rows = SwipeItems(phone.VisiblePage);
            // rows[0] is the first row's first swipe item, which is edit; its new area, Model Town
            // East, is what the final assertions look for.
            Device.BeginInvokeOnMainThread(() => rows[0].Command.Execute(rows[0].CommandParameter));
            var edit = (DoctorScheduleAdditionViewModel)phone.WaitFor("DoctorScheduleAdditionPage");
            phone.Settle();
            Device.BeginInvokeOnMainThread(() =>
            {
                edit.DoctorAdditionSchedule.WorkingArea = "Model Town East";
                edit.SaveCommand.Execute(null);
            });
            phone.WaitFor("DoctorAdditionPage");
            Device.BeginInvokeOnMainThread(() => doctor.SaveCommand.Execute(null));
            phone.WaitFor("DoctorManagementPage");
            phone.Settle(1000);
            // The server returns every doctor, so this one is picked by name and each of its
            // schedules must carry exactly one picture.
            var first = (await ServerDoctors(server)).Single(d => (string)d["doctor_name"] == "Dr. Ayesha Khan")["schedules"].AsArray();
            Assert.All(first, s => Assert.Single(s["pictures"].AsArray()));

            // Reopened, the saved doctor loses its Gulberg schedule and is saved again.
            Device.BeginInvokeOnMainThread(() => list.SelectionChangedCommand.Execute(Pending(list)));
            doctor = (DoctorAdditionViewModel)phone.WaitFor("DoctorAdditionPage");
            phone.Settle();
            var delete = SwipeItems(phone.VisiblePage).Single(r => r.Command == doctor.DeleteScheduleCommand && ((DoctorAdditionScheduleDto)r.CommandParameter).WorkingArea == "Gulberg");
            // Delete and save run in one main-thread call, so the save already sees the list
            // without Gulberg.
            Device.BeginInvokeOnMainThread(() => { delete.Command.Execute(delete.CommandParameter); doctor.SaveCommand.Execute(null); });
            phone.WaitFor("DoctorManagementPage");
            phone.Settle(1000);

            // The same outcome is checked three ways: the list's DTO, the local schedule table,
            // and the server record.
            Assert.Equal("Model Town East", Assert.Single(Pending(list).Schedules).WorkingArea);
            var saved = Pending(list).DoctorAdditionUuid;
            Assert.Equal(1, await AppContainer.Resolve<IDatabaseService>().DbContext.Table<DoctorAdditionScheduleEntity>().CountAsync(s => s.DoctorAdditionUuid == saved));
            var stored = (await ServerDoctors(server)).Single(d => (string)d["doctor_name"] == "Dr. Ayesha Khan");
            var schedule = stored["schedules"].AsArray().Single();
            Assert.Equal("Model Town East", (string)schedule["working_area"]);
            // The latitude is stored as a string; "23.8" parses back to Model Town's 23.80, which
            // shows the renamed schedule kept its position.
            Assert.Equal(23.80, double.Parse((string)schedule["selected_latitude"]));
        }

        [Fact]
        public async Task The_manager_approves_a_pending_doctor_and_its_schedules_stay()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            // The manager account is used here, and the test expects the approval controls to be
            // shown for it.
            var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            OpenManagement(phone, "Doctors");
            var list = (DoctorManagementViewModel)phone.WaitFor("DoctorManagementPage");
            phone.Settle();
            // The server's starting data must hold exactly one doctor, sitting in the Pending
            // group, because nothing in this test adds one.
            var pending = list.DoctorItems.Single(g => g.Heading == "Pending").Single();
            Device.BeginInvokeOnMainThread(() => list.SelectionChangedCommand.Execute(pending));
            var doctor = (DoctorAdditionViewModel)phone.WaitFor("DoctorAdditionPage");
            Assert.True(doctor.ShowApprovalControls);
            Device.BeginInvokeOnMainThread(() => doctor.ApproveCommand.Execute(null));
            phone.WaitFor("DoctorManagementPage");
            phone.Settle(1000);

            // After approval the list holds a single group, headed Approved.
            Assert.Equal("Approved", list.DoctorItems.Single().Heading);
            var stored = (await ServerDoctors(server)).Single();
            // The stored approval_state must read as 2, and the single schedules entry shows the
            // schedules survive approval.
            Assert.Equal(2, (int)stored["approval_state"]);
            Assert.Single(stored["schedules"].AsArray());
        }

        [Fact]
        public async Task Customer_share_opens_its_page()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            OpenManagement(phone, "Customer Share");
            phone.WaitFor("CustomerManagementPage");
        }

        /// <summary>
        /// Blocks until both tables hold rows, reading CountAsync().Result synchronously inside the
        /// condition, then opens the Management tile and selects the named item; Single throws if
        /// that name is missing or repeated.
        /// </summary>
        private static void OpenManagement(Phone phone, string item)
        {
            // The lookups and additions come down with the first sync after login.
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            phone.Until(() => db.Table<DoctorSpecialtyEntity>().CountAsync().Result > 0
                && db.Table<DoctorAdditionScheduleEntity>().CountAsync().Result > 0);
            phone.TapHomeTile("Management");
            var management = (ManagementViewModel)phone.WaitFor("ManagementPage");
            Device.BeginInvokeOnMainThread(() => management.SelectionChangedCommand.Execute(management.ManagementItems.Single(i => i.Name == item)));
        }

        /// <summary>
        /// Adds one schedule with the morning slot, the first schedule option, the given area and
        /// one photo, and places it on the map at the picked position before saving.
        /// </summary>
        private static void AddSchedule(Phone phone, DoctorAdditionViewModel doctor, string area, Position picked)
        {
            Device.BeginInvokeOnMainThread(() => doctor.AddScheduleCommand.Execute(null));
            var schedule = (DoctorScheduleAdditionViewModel)phone.WaitFor("DoctorScheduleAdditionPage");
            // The schedule page is captured now because VisiblePage becomes the map picker later,
            // and the schedule page's map must be clicked to open that picker.
            var page = phone.VisiblePage;
            phone.Settle();
            Device.BeginInvokeOnMainThread(() =>
            {
                schedule.IsMorningChecked = true;
                schedule.SelectedSchedule = schedule.Schedules.First();
                schedule.DoctorAdditionSchedule.WorkingArea = area;
                schedule.TakePictureCommand.Execute(null);
            });
            Assert.True(phone.RunUntil(() => schedule.MediaFiles.Count == 1, AppRun.Timeout), "no picture");
            // The (0, 0) click only opens the picker; the stored position is the one clicked on
            // MyMap.
            Device.BeginInvokeOnMainThread(() => page.FindByName<Map>("ScheduleLocationMap").SendMapClicked(new Position(0, 0)));
            var picker = (MapPositionSelectViewModel)phone.WaitFor("MapPositionSelectPage");
            Device.BeginInvokeOnMainThread(() =>
            {
                phone.VisiblePage.FindByName<Map>("MyMap").SendMapClicked(picked);
                picker.DoneTabCommand.Execute(null);
            });
            phone.WaitFor("DoctorScheduleAdditionPage");
            // SelectedLatitude is a string, so it is compared with the picked latitude's
            // ToString() form; for example, 23.80 gives "23.8".
            Assert.Equal(picked.Latitude.ToString(), schedule.DoctorAdditionSchedule.SelectedLatitude);
            Device.BeginInvokeOnMainThread(() => schedule.SaveCommand.Execute(null));
            phone.WaitFor("DoctorAdditionPage");
        }

        /// <summary>
        /// Throws unless there is exactly one Pending group containing exactly one doctor with this
        /// name.
        /// </summary>
        private static DoctorAdditionDto Pending(DoctorManagementViewModel list) =>
            list.DoctorItems.Single(g => g.Heading == "Pending").Single(d => d.DoctorName == "Dr. Ayesha Khan");

        /// <summary>
        /// Flattens the right-side items of every SwipeView under the element in tree order, so
        /// each row's edit and delete items sit next to each other.
        /// </summary>
        private static List<SwipeItemView> SwipeItems(Element element) =>
            element.Find<SwipeView>().SelectMany(swipe => swipe.RightItems.OfType<SwipeItemView>()).ToList();

        /// <summary>
        /// Posts an empty JSON object to the doctor_addition endpoint and parses the reply as an
        /// array; the status code is not checked, so a reply that is not an array throws in
        /// AsArray.
        /// </summary>
        private static async Task<JsonArray> ServerDoctors(FieldForceServerHost server)
        {
            using var http = new HttpClient();
            var answer = await http.PostAsync(new Uri(server.ApiUri, "doctor_addition"), new StringContent("{}", Encoding.UTF8, "application/json"));
            return JsonNode.Parse(await answer.Content.ReadAsStringAsync()).AsArray();
        }
    }
}
