/*
 * Drives the app's Expense screens end to end against a locally started field-force server, in
 * xUnit tests that share one app collection. Each test starts a server, logs a phone in, walks
 * tile → month → list through private helpers, acts on view models by posting commands to the main
 * thread, and waits for pages or conditions through the phone. The outcome is checked both in the
 * view models and in what the server returns over HTTP. Helpers must run in order: OpenMonth waits
 * for the first sync before tapping the tile, and OpenCreatePage needs the month page in view,
 * whose date picker it hooks before Add runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Expense;
using DorreRio.ViewModels.Schedule;
using FieldForceServer;
using PhoneHost;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// The Expense tile's month view, a new expense with miscellaneous items, and approval.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ExpenseTests : IDisposable
    {
        // A day of a listed month (this one or the last) with no schedule and no expense in the server's data.
        private static readonly DateTime FreeDay = DateTime.Today.Day > 3 ? DateTime.Today.AddDays(-1) : DateTime.Today.AddDays(-DateTime.Today.Day);

        // The phone closes the app: the page in view disappears and drops its subscriptions, as it
        // would on a phone, so the next test's app doesn't hear them.
        public void Dispose() => Phone.Current?.VisiblePage?.SendDisappearing();

        [Fact]
        public async Task Field_force_member_saves_an_expense_with_a_miscellaneous_item_and_a_picture()
        {
            // Each test gets its own server, disposed when the test ends, so saved expenses do not
            // carry into other tests.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var main = OpenMonth(phone, FreeDay);
            var create = OpenCreatePage(phone, main, FreeDay);

            // View-model properties are set through the main-thread queue, like the other UI
            // actions here, rather than from the test thread.
            Device.BeginInvokeOnMainThread(() => create.SelectedVisitType = create.VisitTypes.Single(v => v.VisitCode == "LOC"));
            PickDistance(phone, create, "K1");
            AddMiscellaneous(phone, create, "Mobile bill");
            AddMiscellaneous(phone, create, "Parking");
            var page = phone.VisiblePage;
            // The popup's view model is taken from whatever popup opens when this glyph's button
            // in the Mobile bill row is clicked.
            var imagePopup = (ExpenseMiscImageTypeSelectionViewModel)OpenPopup(phone, ItemButton(page, "\uF302", "Mobile bill").SendClicked).BindingContext;
            Device.BeginInvokeOnMainThread(() => imagePopup.OptionTabCommand.Execute(ExpenseMiscellaneousImageType.Captured));
            // The picture arrives after the popup closes, so the test waits for the first item's
            // image instead of settling for a fixed time.
            Assert.True(phone.RunUntil(() => create.Expense.MiscellaneousItems[0].Image != null, AppRun.Timeout));
            // The other glyph in the Parking row removes that row, which the next assertion checks
            // by leaving only Mobile bill.
            Device.BeginInvokeOnMainThread(ItemButton(page, "\uF2ED", "Parking").SendClicked);
            phone.Settle();
            Assert.Equal("Mobile bill", Assert.Single(create.Expense.MiscellaneousItems).MiscellaneousTitle);
            Device.BeginInvokeOnMainThread(() => page.ToolbarItems.Single(t => t.Text == "Save").Command.Execute(null));

            // Saving returns to the month page; the recorded line shows the approval question was
            // answered Yes.
            phone.WaitFor("ExpenseMainPage");
            Assert.Contains("alert: \"Request Approval\" \"Do you want to send it for approval?\" accept \"Yes\" cancel \"No\" -> Yes", phone.Lines);
            // The new day must appear in the month list before the server's copy is read.
            phone.Seen(() => main.CollectionItemSource.FirstOrDefault(e => e.ExpenseDate.Date == FreeDay));
            // FreeDay serves as both the month parameter and the day filter, so exactly one
            // expense must exist on that day.
            var saved = Assert.Single(Expenses(server, FreeDay, FreeDay));
            // The server must hold the chosen distance, visit type, fares computed from its rate
            // data, and the next approval level "08"; all six values are compared in one tuple so
            // a mismatch shows them together.
            Assert.Equal(("K1", 12d, "LOC", 144d, 300d, "08"), ((string)saved["DistanceCode"], (double)saved["distanceKm"], (string)saved["VisitTypeCode"],
                (double)saved["KilometerAmount"], (double)saved["DailyAllowanceAmount"], (string)saved["NextApprovalLevelCode"]));
            var item = (JsonObject)Assert.Single(saved["MiscellaneousExpense"].AsArray());
            Assert.Equal(("Mobile bill", 1000d), ((string)item["Name"], (double)item["amount"]));
            // The saved image name must match a file in the app's upload folder; on failure the
            // phone's log is shown.
            Assert.True(File.Exists(Path.Combine(phone.AppFolder, "ImagesUp", (string)item["ImageName"])), string.Join("\n", phone.Lines));
        }

        [Fact]
        public async Task Manager_approves_one_expense_then_the_whole_month()
        {
            // A fresh server means the manager sees only the seeded expenses for the field-force
            // member.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            var main = OpenMonth(phone, DateTime.Today, "tso@example.com");
            // Two seeded expenses await this manager's approval; the list must show both before
            // anything is approved.
            Assert.True(phone.RunUntil(() => main.CollectionItemSource.Count(e => e.ApprovalVisible) == 2, AppRun.Timeout));
            Assert.Equal("Approve All", main.ApprovalText);

            var first = main.CollectionItemSource.First();
            first.ApprovalRemarks = "Checked";
            Device.BeginInvokeOnMainThread(() => main.ApprovedCommand.Execute(first));
            // Approving one of the two leaves one expense still at level "08", which marks when
            // the server has applied the approval.
            Assert.True(phone.Until(() => Expenses(server, DateTime.Today).Count(e => (string)e["NextApprovalLevelCode"] == "08") == 1));
            Assert.Contains("action sheet: \"Change Approval status to\" buttons \"Click here to Approve Expense!\" destruction \"Reject\" cancel \"Cancel\" -> Click here to Approve Expense!", phone.Lines);
            var approved = Expenses(server, DateTime.Today).Single(e => (string)e["TravellingExpenseGuid"] == first.TravellingExpenseGuid.ToString());
            // After approval the expense has no next level and keeps the remarks typed before the
            // command ran.
            Assert.Equal((null, "Checked"), ((string)approved["NextApprovalLevelCode"], (string)approved["ApprovalRemarks"]));

            Device.BeginInvokeOnMainThread(() => main.AllApprovedCommand.Execute(null));
            // Approving the whole month leaves the list for the month selection page; every
            // expense of the month then has no next level.
            phone.WaitFor("DateSelectionPage");
            Assert.All(Expenses(server, DateTime.Today), e => Assert.Null((string)e["NextApprovalLevelCode"]));
        }

        // Create page rules: a visit type that takes a distance needs one to save; the fare follows
        // the distance and the visit type; without manual entry the distance can't be opened.
        [Fact]
        public async Task Create_page_asks_for_a_missing_distance_and_prices_the_chosen_one()
        {
            // The tests below use their own servers because they change data or server settings.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            var create = OpenCreatePage(phone, OpenMonth(phone, FreeDay), FreeDay);

            Device.BeginInvokeOnMainThread(() => create.SelectedVisitType = create.VisitTypes.Single(v => v.VisitCode == "LOC"));
            Device.BeginInvokeOnMainThread(() => create.SaveExpenseCommand.Execute(null));
            // Saving with a distance-taking visit type and no distance yields an alert with this
            // message, matched inside the recorded line.
            Assert.True(phone.RunUntil(() => phone.Lines.Any(l => l.Contains("\"Unable to save expense,Select Distance\"")), AppRun.Timeout));
            PickDistance(phone, create, "K2");
            // With K2 the kilometre fare expected is 55 × 12 = 660 and the daily amount 300 for
            // LOC.
            Assert.True(phone.RunUntil(() => create.Expense.ExpenseFare.Fare == 55 * 12 && create.Expense.ExpenseFare.Daily == 300, AppRun.Timeout));
            Device.BeginInvokeOnMainThread(() => create.SelectedVisitType = create.VisitTypes.Single(v => v.VisitCode == "OUT"));
            // Switching to OUT keeps the 660 fare and adds the other OUT amounts: 660 + 600 + 1500
            // + 400 = 3160.
            Assert.True(phone.RunUntil(() => create.Expense.ExpenseFare.Total == 660 + 600 + 1500 + 400, AppRun.Timeout));
            // Neither the failed save nor the fare changes may reach the server.
            Assert.Empty(Expenses(server, FreeDay, FreeDay));
        }

        [Fact]
        public async Task Create_page_without_manual_entry_keeps_the_distance_closed()
        {
            // A throwaway copy of the server's seed files, so changing one of them touches no
            // other test.
            var data = Path.Combine(Path.GetTempPath(), "dorrerio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            var rates = Path.Combine(data, "expenserates.json");
            // Replace changes only the exact text with this spacing; the seed file must match it
            // for the flag to become false.
            File.WriteAllText(rates, File.ReadAllText(rates).Replace("\"AllowManual\": true", "\"AllowManual\": false"));
            await using var server = await FieldForceServerHost.StartAsync(dataDir: data);
            var phone = AppRun.StartLoggedIn(server);
            var create = OpenCreatePage(phone, OpenMonth(phone, FreeDay), FreeDay);

            // With manual entry off, the page reports it cannot be edited.
            Assert.False(create.CanEdit);
            Device.BeginInvokeOnMainThread(() => create.DistanceTapCommand.Execute(null));
            phone.Settle();
            // Tapping the distance stays on the create page instead of opening the distance list.
            Assert.Equal("ExpenseCreatePage", phone.VisiblePage.GetType().Name);
        }

        // Expense tile → (field force) → month → the month's expenses, once the first sync has
        // brought the field force and the distances the list resolves its areas against.
        private static ExpenseMainViewModel OpenMonth(Phone phone, DateTime month, string fieldForce = null)
        {
            // The counts are read synchronously inside the wait predicate, polling SQLite until
            // the sync has filled all three tables.
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            Assert.True(phone.Until(() => db.Table<DistanceEntity>().CountAsync().GetAwaiter().GetResult() > 0
                && db.Table<VisitTypeEntity>().CountAsync().GetAwaiter().GetResult() > 0
                && db.Table<FieldForceEntity>().CountAsync().GetAwaiter().GetResult() > 0));
            phone.TapHomeTile("Expense");
            // A manager first picks whose expenses to see; a field-force user goes straight to the
            // month list.
            if (fieldForce != null)
            {
                var people = (FieldForceSelectionViewModel)phone.WaitFor("FieldForceSelectionPage");
                // The list is grouped, so members are flattened with SelectMany before matching
                // the e-mail.
                Assert.True(phone.RunUntil(() => people.FieldForceCollection.SelectMany(g => g).Any(f => f.EmailAddress == fieldForce), AppRun.Timeout));
                Device.BeginInvokeOnMainThread(() => people.SelectionChangedCommand.Execute(people.FieldForceCollection.SelectMany(g => g).First(f => f.EmailAddress == fieldForce)));
            }
            var dates = (DateSelectionViewModel)phone.WaitFor("DateSelectionPage");
            // Months load asynchronously; the wait ends when an entry for the month's year and
            // month appears, and First then picks it.
            Assert.True(phone.RunUntil(() => dates.DateItemCollection.Any(d => d.DateTime.Year == month.Year && d.DateTime.Month == month.Month), AppRun.Timeout));
            Device.BeginInvokeOnMainThread(() => dates.SelectionChangedCommand.Execute(dates.DateItemCollection.First(d => d.DateTime.Year == month.Year && d.DateTime.Month == month.Month)));
            return (ExpenseMainViewModel)phone.WaitFor("ExpenseMainPage");
        }

        // Add (toolbar) focuses the page's date picker, which opens its dialog; it closes with the day picked.
        private static ExpenseCreateViewModel OpenCreatePage(Phone phone, ExpenseMainViewModel main, DateTime day)
        {
            // The hook must be attached before Add runs, since Add focuses this picker.
            var picker = phone.VisiblePage.FindByName<Xamarin.Forms.DatePicker>("DatePickerControl");
            picker.FocusChangeRequested += (s, e) =>
            {
                // Granting the focus request stands in for the platform renderer, which would
                // otherwise be asked to focus.
                e.Result = true;
                picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                // Queuing the date change lets the focus take effect first; the date is set and
                // focus dropped afterwards, as a dialog closing with a choice would.
                Device.BeginInvokeOnMainThread(() =>
                {
                    picker.Date = day;
                    picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                });
            };
            Device.BeginInvokeOnMainThread(() => phone.VisiblePage.ToolbarItems.Single(t => t.Text == "Add").Command.Execute(null));
            var create = (ExpenseCreateViewModel)phone.WaitFor("ExpenseCreatePage");
            // The create page is ready only once its visit types have loaded and the picked day
            // has reached the expense.
            Assert.True(phone.RunUntil(() => create.VisitTypes.Count > 0 && create.Expense.ExpenseDate == day, AppRun.Timeout));
            return create;
        }

        private static void PickDistance(Phone phone, ExpenseCreateViewModel create, string code)
        {
            // The distance page is opened through the command and left by a selection, which
            // brings back the create page.
            Device.BeginInvokeOnMainThread(() => create.DistanceTapCommand.Execute(null));
            var distances = (DistanceSelectionViewModel)phone.WaitFor("DistanceSelectionPage");
            Assert.True(phone.RunUntil(() => distances.DistanceCollection.Any(d => d.DistanceCode == code), AppRun.Timeout));
            Device.BeginInvokeOnMainThread(() => distances.SelectionChangedCommand.Execute(distances.DistanceCollection.First(d => d.DistanceCode == code)));
            phone.WaitFor("ExpenseCreatePage");
            // The expense's area takes the chosen code after returning; null-conditional because
            // the area is empty until then.
            Assert.True(phone.RunUntil(() => create.Expense.ExpenseArea?.DistanceCode == code, AppRun.Timeout));
        }

        private static void AddMiscellaneous(Phone phone, ExpenseCreateViewModel create, string title)
        {
            // The count before adding lets the wait detect a new item even when earlier ones
            // exist.
            var count = create.Expense.MiscellaneousItems.Count;
            // The heading list is a popup, so it is found through OpenPopup rather than by page
            // name.
            var heads = (ExpenseMiscellaneousSelectionViewModel)OpenPopup(phone, () => create.AddMiscellaneousCommand.Execute(null)).BindingContext;
            Assert.True(phone.RunUntil(() => heads.MiscellaneousItemCollection.Any(h => h.MiscellaneousTitle == title), AppRun.Timeout));
            Device.BeginInvokeOnMainThread(() => heads.SelectionChangedCommand.Execute(heads.MiscellaneousItemCollection.First(h => h.MiscellaneousTitle == title)));
            Assert.True(phone.RunUntil(() => create.Expense.MiscellaneousItems.Count > count, AppRun.Timeout));
        }

        private static BasePopup OpenPopup(Phone phone, Action open)
        {
            BasePopup popup = null;
            // Shown is static; the handler records the sender so whichever popup opens during the
            // action is returned.
            EventHandler shown = (s, e) => popup = (BasePopup)s;
            // Subscribing before the action runs ensures a popup shown at once is not missed.
            BasePopup.Shown += shown;
            try
            {
                Device.BeginInvokeOnMainThread(open);
                Assert.True(phone.RunUntil(() => popup != null, AppRun.Timeout), string.Join("\n", phone.Lines));
                return popup;
            }
            finally { BasePopup.Shown -= shown; }
        }

        // The button with this glyph in the miscellaneous row with this title, as the page shows it.
        private static Button ItemButton(Page page, string glyph, string title)
        {
            // Walks the element tree depth first through logical children, collecting every Button
            // at any depth below the list.
            IEnumerable<Button> Buttons(Element element) => (element is Button b ? new[] { b } : Enumerable.Empty<Button>())
                .Concat(((IElementController)element).LogicalChildren.SelectMany(Buttons));
            // Single throws unless exactly one button has both the glyph and a bound item with
            // this title.
            return Buttons(page.FindByName<StackLayout>("MiscellaneousItemList"))
                .Single(b => b.Text == glyph && ((MiscellaneousItemCreateDto)b.BindingContext).MiscellaneousTitle == title);
        }

        // What the server holds for the field-force member in that month (or on that day).
        private static List<JsonObject> Expenses(FieldForceServerHost server, DateTime month, DateTime? day = null)
        {
            // The request is blocked on synchronously so the helper can run inside wait predicates
            // and assertions.
            using var http = new HttpClient();
            // The month is sent as a full date; with no day given every expense returned for the
            // month is kept.
            var body = http.GetStringAsync(new Uri(server.ApiUriVNext,
                $"travellingexpense/expense?FieldForceEmailAddress=tso@example.com&expenseMonthYear={month:yyyy-MM-dd}")).GetAwaiter().GetResult();
            return JsonNode.Parse(body).AsArray().OfType<JsonObject>()
                .Where(e => day == null || e["ExpenseDate"].GetValue<DateTime>().Date == day).ToList();
        }
    }
}
