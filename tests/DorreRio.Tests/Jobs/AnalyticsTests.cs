/*
 * Drives the dashboard, unvisited list, analytics reports, call-report feedback and map end to
 * end. Each test starts a local server, logs in as the field officer or the manager, and waits
 * until the background syncs have filled the tables its screen reads. It then navigates as a user
 * would tap and checks the view model's collections, the map's pins, or the script calls the phone
 * logs for web pages. The private helpers build that path: SelectItem clears the back stack and
 * goes home first, so each selection starts from the same place, and PickDate and SelectFieldForce
 * answer the pages some items show before their report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Entities;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Models;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using FieldForceServer;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// The dashboard, the unvisited list, analytics, call-report feedback and the map.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class AnalyticsTests
    {
        [Fact]
        public async Task Dashboard_hands_the_field_force_analysis_to_its_page()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            // The tile is opened only once DashboardAnalyticEntity holds rows, so the page has
            // synced data to hand over.
            WaitForRows(phone, typeof(DashboardAnalyticEntity));

            phone.TapHomeTile("Dashboard");
            phone.WaitFor("DashboardPage");

            // A web page's data shows up as a logged "web: eval" line carrying the script call,
            // whose JSON is then checked for the synced officer name and call count.
            Assert.True(phone.Until(() => phone.Lines.Any(l => l.StartsWith("web: eval "))), string.Join("\n", phone.Lines));
            var eval = phone.Lines.First(l => l.StartsWith("web: eval "));
            Assert.StartsWith("web: eval populateData.call(this, [{", eval);
            Assert.Contains("\"TerritorySaleOfficer\":\"Tariq Sohail\"", eval);
            Assert.Contains("\"Calls\":\"14\"", eval);
        }

        [Fact]
        public async Task Unvisited_list_shows_the_doctors_not_visited_this_month()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity));
            // The list reads the doctors once, so the user opens it once D003 has synced.
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            Assert.True(phone.Until(() => db.Table<DoctorEntity>().CountAsync(d => d.DoctorCode == "D003").Result > 0));

            phone.TapHomeTile("Unvisited List");
            // UnvisitedDoctorCollection is grouped, so the check below flattens the groups before
            // looking for D003.
            var vm = (UnvisitedViewModel)phone.WaitFor("UnvisitedPage");

            // D003 was last visited last month and has no call report this month.
            Assert.True(phone.Until(() => vm.UnvisitedDoctorCollection.SelectMany(g => g).Any(d => d.DoctorCode == "D003")));
        }

        [Fact]
        public async Task Each_analytics_item_opens_its_report_with_the_synced_data()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            // All of these tables must hold rows before the first item is opened, since the loop
            // visits every report one after another.
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity), typeof(CallReportFeedbackEntity), typeof(ScheduleEntity),
                typeof(AnalyticCustomerCallReportEntity), typeof(AnalyticTradeStockReportEntity), typeof(AnalyticTradeOrderEntity),
                typeof(AnalyticCustomerCallReportInstituteEntity), typeof(ProductSaleEntity), typeof(TopBrandCustomerSaleEntity), typeof(DashboardAnalyticEntity));
            // Maps each item title to the page type its report ends on; Product Order and Product
            // Survey both end on CustomerSelectionForTradeOrderPage.
            var pages = new Dictionary<string, string>
            {
                ["Fieldforce Attendance"] = "AnalyticsFieldForceAttendance", ["Call Reporting"] = "AnalyticReportedDoctorPage",
                ["Doctor Summary"] = "DoctorSummaryPage", ["Planned Doctors"] = "AnalyticDoctorPlannedPage", ["Coaching"] = "AnalyticCallReportFeedBackPage",
                ["Visit Report"] = "AnalyticCustomerCallReportPage", ["Stock Report"] = "AnalyticStockReportPage",
                ["Product Order"] = "CustomerSelectionForTradeOrderPage", ["Product Survey"] = "CustomerSelectionForTradeOrderPage",
                ["Customer Visit"] = "AnalyticCustomerCallReportInstitutePage", ["Product Sale"] = "ProductSale", ["Brand Sales"] = "BrandSalePage",
                ["Top Brick Sale"] = "TopBrickSalePage", ["Top Customer Sale"] = "TopCustomerSalePage", ["Brick Product Sale"] = "TopBrickProductSalePage",
            };

            foreach (var (title, page) in pages)
            {
                // Remembers the log length, so only script calls made after this item was chosen
                // count below.
                var lines = phone.Lines.Count;
                SelectItem(phone, title);
                // Some items ask for a date first, so the wait accepts either the date page or the
                // report page itself.
                Assert.True(phone.Until(() => phone.VisiblePage.GetType().Name is "DateSelectionPage" || phone.VisiblePage.GetType().Name == page), title);
                // When a date page comes up, the first listed date is chosen.
                if (phone.VisiblePage.BindingContext is DateSelectionViewModel)
                    PickDate(phone, title, dates => dates.FirstOrDefault());
                // WaitFor returns the visible page's binding context, the report's view model.
                var vm = phone.WaitFor(page);

                // A list report shows rows; a web report gets its data handed to the page's script.
                var rows = vm.GetType().GetProperties().Where(p => p.Name.EndsWith("Collection") || p.Name == "CollectionItemSource")
                    .Select(p => p.GetValue(vm)).OfType<IEnumerable>();
                // rows is a lazy query, so every poll reads the collection properties again and
                // also sees collections the view model replaces after loading. Either a non-empty
                // list or a populateData call passes, with a JSON array or object as its argument,
                // within ten seconds.
                Assert.True(phone.Until(() => rows.Any(r => r.Cast<object>().Any())
                    || phone.Lines.Skip(lines).Any(l => l.StartsWith("web: eval populateData.call(this, [{") || l.StartsWith("web: eval populateData.call(this, {\"")),
                    TimeSpan.FromSeconds(10)), title + " shows no data:\n" + string.Join("\n", phone.Lines.Skip(lines)));
            }
        }

        [Fact]
        public async Task A_manager_s_feedback_on_a_reported_call_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            // The manager's reports first ask which field force member to show, which
            // SelectFieldForce answers.
            var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity), typeof(CallReportFeedbackEntity), typeof(FieldForceEntity));
            SelectItem(phone, "Call Reporting");
            SelectFieldForce(phone, "tso@example.com");
            PickDate(phone, "Call Reporting", dates => dates.FirstOrDefault());
            var reported = (AnalyticReportedDoctorViewModel)phone.WaitFor("AnalyticReportedDoctorPage");
            Assert.True(phone.Until(() => reported.ReportedDoctorCollection.Any()));
            // On another user's calls every row must allow feedback;
            // Reports_open_their_details_from_a_tapped_row checks the opposite for the user's own
            // calls.
            Assert.All(reported.ReportedDoctorCollection, r => Assert.True(r.IsFeedbackEnabled));

            Device.BeginInvokeOnMainThread(() => reported.FeedbackClickedCommand.Execute(reported.ReportedDoctorCollection.First()));
            var feedback = (CallReportFeedbackCreateViewModel)phone.WaitFor("CallReportFeedbackCreatePage");
            // The feedback page is ready once it lists three items and the status choices have
            // loaded.
            Assert.True(phone.Until(() => feedback.FeedbackCollection.Count == 3 && feedback.FeedbackStatusCollection.Any()));
            Device.BeginInvokeOnMainThread(() =>
            {
                // Every item is rated Poor and saved in one main-thread call; the return to the
                // reported-doctor page shows the save went through.
                foreach (var item in feedback.FeedbackCollection)
                    item.Status = feedback.FeedbackStatusCollection.Single(s => s.Name == "Poor");
                feedback.SaveCommand.Execute(null);
            });
            phone.WaitFor("AnalyticReportedDoctorPage");

            using var http = new HttpClient();
            // The server is asked directly for tso's feedback.
            var values = await http.GetStringAsync(new Uri(server.ApiUriVNext, "feedBack?FieldForceEmailAddress=tso@example.com"));
            // Counts the matches by splitting on them: three occurrences split the text into four
            // pieces, hence Length - 1.
            Assert.Equal(3, values.Split("\"feedbackValueName\":\"Poor\"").Length - 1);
        }

        [Fact]
        public async Task Map_shows_the_field_force_locations_and_a_day_s_reporting_log()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            WaitForRows(phone, typeof(FieldForceLocationEntity));
            // Reaches a map item as SelectItem reaches an analytics item: clear the back stack,
            // tap the Map tile, then pick the item by its unique title.
            void SelectMapItem(string title)
            {
                phone.OnMainThread(async () => { await AppContainer.Resolve<INavigationService>().ClearBackStack(); return true; });
                phone.TapHomeTile("Map");
                var selection = (MapSelectionViewModel)phone.WaitFor("MapSelectionPage");
                Assert.True(phone.Until(() => selection.MapNavigationItemCollection.Any()));
                Device.BeginInvokeOnMainThread(() => selection.SelectionChangedCommand.Execute(selection.MapNavigationItemCollection.Single(i => i.Title == title)));
            }

            SelectMapItem("Field Force");
            phone.WaitFor("MapView");

            // The map control is found by its x:Name on the visible page; its pins are added after
            // the page opens, so the check polls.
            var map = phone.VisiblePage.FindByName<Map>("MyMap");
            Assert.True(phone.Until(() => map.Pins.Any(p => p.Label == "Tariq Sohail")), string.Join(", ", map.Pins.Select(p => p.Label)));

            // Reporting Log: a day's reported doctors, pinned where they were reported.
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity));
            // Before this, the wait above ensures call reports have synced, since the log's dates
            // and pins come from them.
            SelectMapItem("Reporting Log");
            PickDate(phone, "Reporting Log", dates => dates.FirstOrDefault());
            phone.WaitFor("MapView");
            // The map is looked up again on the page now visible rather than reusing the earlier
            // reference.
            map = phone.VisiblePage.FindByName<Map>("MyMap");
            // Reporting Log pins carry the doctor's ID in Address, so the test looks for one
            // starting "ID: D00".
            Assert.True(phone.Until(() => map.Pins.Any(p => p.Address.StartsWith("ID: D00"))), string.Join(", ", map.Pins.Select(p => p.Address)));
        }

        [Fact]
        public async Task Reports_open_their_details_from_a_tapped_row()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity), typeof(ScheduleEntity), typeof(ProductEntity));

            // Each list's row opens its details: reported doctor -> products, summary -> the doctor's
            // calls, planned doctor -> planned dates.
            var reported = (AnalyticReportedDoctorViewModel)OpenFirstDate(phone, "Call Reporting", "AnalyticReportedDoctorPage");
            Assert.True(phone.Until(() => reported.ReportedDoctorCollection.Any()));
            // No feedback on the user's own calls.
            Assert.DoesNotContain(reported.ReportedDoctorCollection, r => r.IsFeedbackEnabled);
            // Tapping the first reported doctor opens its products; the wait holds until a row has
            // a ProductName, and ProductEntity is among the tables waited for at the start.
            Device.BeginInvokeOnMainThread(() => reported.SelectionChangedCommand.Execute(reported.ReportedDoctorCollection.First()));
            var products = (AnalyticReportedProductViewModel)phone.WaitFor("AnalyticReportedProductPage");
            Assert.True(phone.Until(() => products.ReportedProductCollection.Any(p => p.ProductName != null)));

            var summary = (DoctorSummaryViewModel)OpenFirstDate(phone, "Doctor Summary", "DoctorSummaryPage");
            Assert.True(phone.Until(() => summary.DoctorSummaryCollection.Any()));
            Device.BeginInvokeOnMainThread(() => summary.SelectionChangedCommand.Execute(summary.DoctorSummaryCollection.First()));
            var detail = (DoctorSummaryDetailViewModel)phone.WaitFor("DoctorSummaryDetailPage");
            // The detail list is grouped, so it is flattened before checking for rows.
            Assert.True(phone.Until(() => detail.DetailCollection.SelectMany(g => g).Any()));

            var planned = (AnalyticDoctorPlannedViewModel)OpenFirstDate(phone, "Planned Doctors", "AnalyticDoctorPlannedPage");
            Assert.True(phone.Until(() => planned.AnalyticDoctorPlannedCollection.SelectMany(g => g).Any()));
            // The first planned doctor across all groups is tapped to open that doctor's planned
            // dates.
            Device.BeginInvokeOnMainThread(() => planned.SelectionChangedCommand.Execute(planned.AnalyticDoctorPlannedCollection.SelectMany(g => g).First()));
            var plannedDates = (AnalyticDoctorPlannedDateViewModel)phone.WaitFor("AnalyticDoctorPlannedDatePage");
            Assert.True(phone.Until(() => plannedDates.ScheduleDateCollection.Any()));
        }

        [Fact]
        public async Task A_manager_s_product_sale_by_field_force_hands_the_chosen_products_sales_to_its_page()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            // As the manager, this item opens a product chooser before the sales page.
            var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            WaitForRows(phone, typeof(ProductSaleEntity), typeof(ProductEntity));
            SelectItem(phone, "Product Sale by fieldforce");
            var products = (ProductViewModel)phone.WaitFor("ProductPage");
            Assert.True(phone.Until(() => products.Products.Any()));
            var lines = phone.Lines.Count;
            Device.BeginInvokeOnMainThread(() =>
            {
                // The product is selected through the page's CollectionView, as a tap would do,
                // and Next runs in the same main-thread call, so it sees that selection.
                phone.VisiblePage.FindByName<CollectionView>("ProductItemsListView").SelectedItem = products.Products[0];
                products.NextTapCommand.Execute(null);
            });
            phone.WaitFor("ProductSaleByFieldForcePage");

            // Only log lines after the tap count, so an earlier page's script call cannot satisfy
            // the check.
            Assert.True(phone.Until(() => phone.Lines.Skip(lines).Any(l => l.StartsWith("web: eval populateData.call(this, [{"))), string.Join("\n", phone.Lines.Skip(lines)));
        }

        [Fact]
        public async Task A_report_with_no_rows_shows_its_empty_state()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
            WaitForRows(phone, typeof(AnalyticDoctorCallReportEntity), typeof(FieldForceEntity));
            SelectItem(phone, "Doctor Summary");
            // The manager himself reported no doctor; the summary's dates are everyone's.
            SelectFieldForce(phone, "manager@example.com");
            PickDate(phone, "Doctor Summary", dates => dates.FirstOrDefault());
            var summary = (DoctorSummaryViewModel)phone.WaitFor("DoctorSummaryPage");

            // EmptyCollectionText is polled, since an empty list alone could also mean the load is
            // still running.
            Assert.True(phone.Until(() => summary.EmptyCollectionText == "No items Available"));
            Assert.Empty(summary.DoctorSummaryCollection);
        }

        /// <summary>
        /// From wherever the user is: home, the Analytics tile and the item with this title.
        /// </summary>
        private static void SelectItem(Phone phone, string title)
        {
            // OnMainThread waits until ClearBackStack finishes before the home tile is tapped;
            // true is only something for it to return.
            phone.OnMainThread(async () => { await AppContainer.Resolve<INavigationService>().ClearBackStack(); return true; });
            phone.TapHomeTile("Analytics");
            var selection = (AnalyticSelectionViewModel)phone.WaitFor("AnalyticSelectionPage");
            // Items can appear after the page does, so the wait polls for the title; Single below
            // then fails if two items share it.
            Assert.True(phone.Until(() => selection.AnalyticItemCollection.Any(i => i.Title == title)), title);
            Device.BeginInvokeOnMainThread(() => selection.SelectionChangedCommand.Execute(selection.AnalyticItemCollection.Single(i => i.Title == title)));
        }

        private static void SelectFieldForce(Phone phone, string email)
        {
            var fieldForce = (FieldForceSelectionViewModel)phone.WaitFor("FieldForceSelectionPage");
            // The field force list is grouped, so both the wait and the choice flatten it, and
            // Single rejects a duplicate email.
            Assert.True(phone.Until(() => fieldForce.FieldForceCollection.SelectMany(g => g).Any(f => f.EmailAddress == email)), email);
            Device.BeginInvokeOnMainThread(() => fieldForce.SelectionChangedCommand.Execute(fieldForce.FieldForceCollection.SelectMany(g => g).Single(f => f.EmailAddress == email)));
        }

        /// <summary>
        /// On the date selection page, the date that pick finds among the listed dates (null while
        /// it finds none).
        /// </summary>
        private static void PickDate(Phone phone, string title, Func<IEnumerable<DateList>, DateList> pick)
        {
            var dates = (DateSelectionViewModel)phone.WaitFor("DateSelectionPage");
            // On timeout, the message lists the dates shown, to tell a wrong date from an empty
            // list.
            Assert.True(phone.Until(() => pick(dates.DateItemCollection) != null), title + ": " + string.Join(", ", dates.DateItemCollection.Select(d => d.Title)));
            // pick runs again on the main thread against the collection as it stands then.
            Device.BeginInvokeOnMainThread(() => dates.SelectionChangedCommand.Execute(pick(dates.DateItemCollection)));
        }

        /// <summary>
        /// The item's report of the date that pick finds.
        /// </summary>
        private static object OpenDate(Phone phone, string title, string page, Func<IEnumerable<DateList>, DateList> pick)
        {
            SelectItem(phone, title);
            PickDate(phone, title, pick);
            return phone.WaitFor(page);
        }

        /// <summary>
        /// The first listed date, whatever its day.
        /// </summary>
        private static object OpenFirstDate(Phone phone, string title, string page) => OpenDate(phone, title, page, dates => dates.FirstOrDefault());

        /// <summary>
        /// Once the server's reports are synced into the table, opens the item's report of today,
        /// whose date must be listed beside a day of the server's.
        /// </summary>
        internal static object OpenToday(Phone phone, Type table, string title, string page)
        {
            WaitForRows(phone, table);
            // Today is chosen only once an earlier date is also listed; yesterday and today give
            // today, while today alone gives null, so PickDate keeps waiting.
            return OpenDate(phone, title, page, dates => dates.Any(d => d.DateTime.Date < DateTime.Today) ? dates.FirstOrDefault(d => d.DateTime.Date == DateTime.Today) : null);
        }

        /// <summary>
        /// Lets the syncs after login run until these tables hold rows.
        /// </summary>
        private static void WaitForRows(Phone phone, params Type[] tables)
        {
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            foreach (var table in tables)
            {
                // The table is named from the entity's SQLite mapping, and .Result blocks on the
                // async lookup.
                var name = db.GetMappingAsync(table).Result.TableName;
                // COUNT(*) is run again on each pump until it is above zero; the message names the
                // table that never filled.
                Assert.True(phone.Until(() => db.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM \"{name}\"").Result > 0), "no rows in " + name);
            }
        }

    }
}
