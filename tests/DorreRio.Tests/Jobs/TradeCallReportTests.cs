/*
 * These tests drive the phone app end to end against its own server host and check what the server
 * stored. Each test starts a server, and OpenItem logs a phone in, waits for the first sync and
 * walks to one trade item for a customer. The test then fills view-model properties, runs commands
 * on the main thread through Tap or PickTwo, and waits for the next page with WaitFor. Finally
 * Stored polls the server's VNext API until the expected JSON records appear, and Str reads their
 * fields. OpenItem must run before anything else, because every later step reads view models it
 * reached.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Enums;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Base;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Trade;
using FieldForceServer;
using PhoneHost;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// Customer Call Report: home tile, the unscheduled customers, a trade item, its pages,
    /// save, and the record the server stored.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TradeCallReportTests
    {
        /// <summary>
        /// OpenItem treats sync as finished only when each of these local tables has at least one
        /// row. The names go straight into the SQL text, so each must be an exact table name.
        /// </summary>
        private static readonly string[] Tables =
        {
            "doctors", "products", "SeniorAccompanied", "Remarks", "TPOSMPPOSMType", "InstituteCustomerDepartmentPersonEntity",
            "CustomerProject", "SubCustomer",
        };

        // Home tile -> customer list (unscheduled) -> the customer -> the trade item.
        private static Phone OpenItem(FieldForceServerHost server, string customer, string item)
        {
            var phone = AppRun.StartLoggedIn(server);
            // The user waits for the first sync to bring the customers and the lists the items read.
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            // Each call re-runs a COUNT per table and blocks on its result. It returns the names
            // still empty, so the same function serves as the wait condition and, evaluated again,
            // as the failure message listing the tables that never filled.
            Func<string[]> empty = () => Tables.Where(t => db.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM {t}").Result == 0).ToArray();
            // Until retries the condition and reports whether it ever held. If sync stalls, the
            // message reads, for example, "not synced: CustomerProject, SubCustomer".
            Assert.True(phone.Until(() => empty().Length == 0), "not synced: " + string.Join(", ", empty()));
            // The list reads the customers once, so the user opens it once this one has synced.
            Assert.True(phone.Until(() => db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM doctors WHERE DoctorCode = ?", customer).Result > 0), customer);
            phone.TapHomeTile("Customer Call Report");
            var customers = (DoctorSelectionViewModel)phone.WaitFor("DoctorSelectionPage");
            // The mode switch is only sent after the first load is over, which shows when the
            // empty-collection text leaves its loading value.
            Assert.True(phone.Until(() => customers.EmptyCollectionText != "Loading..."));
            // Commands are posted to the main thread, and BeginInvokeOnMainThread returns at once.
            // So the next line polls for the effect instead of assuming it has happened.
            Device.BeginInvokeOnMainThread(() => customers.DoctorModeSwitchCommand.Execute(true));
            // DoctorList is grouped, so SelectMany flattens the groups before looking for the
            // customer code.
            Assert.True(phone.Until(() => customers.DoctorList.SelectMany(g => g).Any(d => d.DoctorCode == customer)));
            // The customer is looked up only after the wait above, so First finds it instead of
            // throwing.
            var dto = customers.DoctorList.SelectMany(g => g).First(d => d.DoctorCode == customer);
            Device.BeginInvokeOnMainThread(() => customers.SelectionChangedCommand.Execute(dto));
            var items = (TradeItemSelectionViewModel)phone.WaitFor("TradeItemSelectionPage");
            // This short pause lets the item page fill its list. First throws if no item has the
            // requested title.
            phone.Settle(200);
            // Selecting the item navigates to its first page. Each caller then does WaitFor on
            // that page's name.
            Device.BeginInvokeOnMainThread(() => items.SelectionChangedCommand.Execute(items.CollectionItemSource.First(i => i.Title == item)));
            return phone;
        }

        // Ticks the first two products of a multiple-choice list and taps Next.
        private static void PickTwo<T>(Phone phone, CollectionBaseViewModel<T> list, System.Windows.Input.ICommand next)
        {
            // Fails the test unless the list offers at least two products.
            Assert.True(phone.Until(() => list.CollectionItemSource.Count >= 2));
            // Both selections and Next run in one main-thread callback, so Next sees both items
            // selected. PickTwo does not wait for navigation; callers follow it with WaitFor.
            Device.BeginInvokeOnMainThread(() =>
            {
                list.SelectedItemsObject.Add(list.CollectionItemSource[0]);
                list.SelectedItemsObject.Add(list.CollectionItemSource[1]);
                next.Execute(null);
            });
        }

        // Runs a command on the main thread and lets it finish.
        private static void Tap(Phone phone, System.Windows.Input.ICommand command, object arg = null)
        {
            // A fixed 300 ms pause lets the command finish. Commands that navigate are still
            // followed by WaitFor for the next page.
            Device.BeginInvokeOnMainThread(() => command.Execute(arg));
            phone.Settle(300);
        }

        // The records at path on the server's VNext base that match, once there are count of them.
        private static JsonObject[] Stored(Phone phone, FieldForceServerHost server, string path, Func<JsonObject, bool> match, int count = 1)
        {
            // Each call gets its own HttpClient, disposed when Stored returns.
            using var http = new HttpClient();
            JsonObject[] found = null;
            // Until's result is ignored here, because the assertion below checks the final count
            // either way.
            phone.Until(() =>
            {
                // Every attempt fetches the whole array at the path and re-filters it, so records
                // that arrive late are still picked up.
                var all = JsonNode.Parse(http.GetStringAsync(new Uri(server.ApiUriVNext, path)).Result).AsArray();
                // OfType<JsonObject> drops array elements that are not objects.
                found = all.OfType<JsonObject>().Where(match).ToArray();
                return found.Length >= count;
            });
            // The count must match exactly, so a duplicate record fails just like a missing one.
            // The failure message adds the phone's logged lines to help diagnose.
            Assert.True(found.Length == count, $"{path}: {found.Length} records\n" + string.Join("\n", phone.Lines));
            return found;
        }

        /// <summary>
        /// Returns null when the node is null or the property is absent. For a JSON string it gives
        /// the text without quotes, and for a number its digits, so a stored 2 or "2" both read as
        /// "2".
        /// </summary>
        private static string Str(JsonNode node, string name) => node?[name]?.ToString();

        /// <summary>
        /// Saves a visit with its status, picture and feedback, checks the stored record field by
        /// field, then finds the visit again in today's Visit Report.
        /// </summary>
        [Fact]
        public async Task Visit_status_saves_reaches_the_server_and_shows_in_the_visit_report()
        {
            // await using disposes this test's server when the test ends, so no server state
            // carries over to other tests.
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Visit Status");
            var vm = (CustomerCallReportCreateViewModel)phone.WaitFor("CustomerCallReportCreatePage");
            // The settle lets the dropdown collections load before First reads them; First throws
            // on an empty collection.
            phone.Settle();
            var report = vm.CustomerCallReport;
            // The assertion further down expects this status to be stored as "2".
            report.VisitStatus = TradeVisitStatuses.ShopClosed;
            report.SeniorAccompanied = vm.SeniorAccompaniedCollection.First();
            report.RemarkItem = vm.RemarkItemCollection.First();
            report.VisitorFeedback = "Closed for lunch";
            // Capturing a picture before saving fills report.Image, whose ImageName is compared
            // with the server copy below.
            Tap(phone, vm.CapturePictureCommand);
            Tap(phone, vm.SaveCommand);
            // Coming back to the item list is the sign that the save finished.
            phone.WaitFor("TradeItemSelectionPage");

            // The match uses the GUID the phone generated for this report. [0] is safe because
            // Stored has already asserted exactly one match.
            var stored = Stored(phone, server, "trade/customerCallReport", r => Str(r, "Guid") == report.CustomerCallReportCreateGuid.ToString())[0];
            Assert.Equal("C001", Str(stored, "CustomerCode"));
            Assert.Equal("2", Str(stored, "VisitStatus"));
            Assert.Equal("Closed for lunch", Str(stored, "VisitorFeedback"));
            Assert.Equal(report.Image.ImageName, Str(stored["Image"], "ImageName"));
            Assert.NotNull(Str(stored["Image"], "guid"));
            Assert.NotNull(Str(stored, "Latitude"));

            // Visit Report lists today beside the server's days, and today's list holds the visit.
            var visits = (AnalyticCustomerCallReportViewModel)AnalyticsTests.OpenToday(phone, typeof(AnalyticCustomerCallReportEntity), "Visit Report", "AnalyticCustomerCallReportPage");
            // Polls because the report list may fill after the page opens.
            Assert.True(phone.Until(() => visits.CollectionItemSource.Any(v => v.Guid == report.CustomerCallReportCreateGuid)));
        }

        /// <summary>
        /// Picks two products, gives both rows the same stock and batch, and expects two stored
        /// stock records.
        /// </summary>
        [Fact]
        public async Task Stock_segment_saves_two_products_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Stock Segment");
            var products = (StockReportProductSelectionViewModel)phone.WaitFor("StockReportProductSelectionPage");
            PickTwo(phone, products, products.NextClickCommand);
            var vm = (StockReportCreateViewModel)phone.WaitFor("StockReportCreatePage");
            Assert.True(phone.Until(() => vm.CollectionItemSource.Count == 2));
            foreach (var row in vm.CollectionItemSource)
            {
                // The shared batch number "B-7" is what lets the server query pick out exactly
                // these two rows.
                row.InStock = 12;
                row.BatchNumber = "B-7";
            }
            // The row is the command argument, so only the first product gets a picture.
            Tap(phone, vm.CapturePictureCommand, vm.CollectionItemSource[0]);
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var stored = Stored(phone, server, "trade/stockreport", r => Str(r, "CustomerCode") == "C001" && Str(r, "batchNo") == "B-7", 2);
            // Both sides are sorted, so the order in which the server returns records does not
            // matter.
            Assert.Equal(vm.CollectionItemSource.Select(r => r.ProductCode).OrderBy(c => c), stored.Select(r => Str(r, "ProductCode")).OrderBy(c => c));
        }

        /// <summary>
        /// Covers the placement popup: the blank-feedback alert, opening the instruction file, the
        /// picture, and a valid save, followed by the segment save.
        /// </summary>
        [Fact]
        public async Task Tposm_segment_item_popup_saves_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "TPOSM Segment");
            var products = (ProductSelectionForTPOSMReportViewModel)phone.WaitFor("ProductSelectionForTPOSMReportPage");
            Assert.True(phone.Until(() => products.CollectionItemSource.Any()));
            Tap(phone, products.SelectionChangedCommand, products.CollectionItemSource[0]);
            var vm = (TPOSMCreateViewModel)phone.WaitFor("TPOSMCreatePage");
            Assert.True(phone.Until(() => vm.CollectionItemSource.Any()));

            // The popup is caught through the static Shown event, which hands over the sender
            // while the selection runs.
            BasePopup popup = null;
            EventHandler shown = (sender, e) => popup = (BasePopup)sender;
            BasePopup.Shown += shown;
            try
            {
                Tap(phone, vm.SelectionChangedCommand, vm.CollectionItemSource[0]);
            }
            finally
            {
                // Unsubscribing in finally keeps this handler from staying attached to a static
                // event that other tests also raise.
                BasePopup.Shown -= shown;
            }
            var item = (TPOSMItemCreatePopupViewModel)popup.BindingContext;
            Tap(phone, item.SaveCommand);
            // Alerts show up in phone.Lines with an "alert:" prefix. Saving with empty feedback
            // must raise this one.
            Assert.Contains(phone.Lines, l => l.StartsWith("alert:") && l.Contains("Feedback cannot be left blank"));
            Tap(phone, item.InstructionClicked);
            // Launcher.LastOpened records the last path opened, so this checks that the
            // instruction shown is the placement type's file.
            Assert.Equal(item.TposmDto.PlacementType.FilePath, Launcher.LastOpened);
            Tap(phone, item.AddPictureCommand);
            item.TposmDto.Feedback = "Placed at counter";
            item.TposmDto.Quantity = 3;
            Tap(phone, item.SaveCommand);
            // A completed Result means the valid save closed the popup.
            Assert.True(((Popup<object>)popup).Result.IsCompleted);
            // Save goes back one page, to the products, for the next product's placements.
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("ProductSelectionForTPOSMReportPage");

            var stored = Stored(phone, server, "trade/tposm", r => Str(r, "CustomerCode") == "C001")[0];
            // The feedback is checked anywhere in the serialized record rather than at a fixed
            // field.
            Assert.Contains("Placed at counter", stored.ToJsonString());
        }

        /// <summary>
        /// Fills the PPOSM form, views and captures both image types, and checks the stored record
        /// by its GUID.
        /// </summary>
        [Fact]
        public async Task Pposm_segment_saves_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "PPOSM Segment");
            var vm = (PPOSMCreateViewModel)phone.WaitFor("PPOSMCreatePage");
            // Only the unit types are waited for. Index [1] below also needs at least two
            // installation types to be loaded by then.
            Assert.True(phone.Until(() => vm.PPOSMTypeOfUnit.Any()));
            var report = vm.PPOSMCreate;
            report.InstallationType = vm.PPOSMInstallationTypeCollection[1];
            report.ShelfType = vm.PPOSMShelfTypeCollection[0];
            report.tPOSMPPOSMTypeDto = vm.PPOSMTypeOfUnit[0];
            report.Quantity = 1;
            report.FeedBack = "New wall panel";
            // With PrimaryImage as the argument, the view command opens the selected unit type's
            // file, which the next line checks.
            Tap(phone, vm.ImageViewCommand, PPOSMImageTypes.PrimaryImage);
            Assert.Equal(report.tPOSMPPOSMTypeDto.FilePath, Launcher.LastOpened);
            Tap(phone, vm.CapturePictureCommand, PPOSMImageTypes.PrimaryImage);
            Tap(phone, vm.CapturePictureCommand, PPOSMImageTypes.SecondaryImage);
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var stored = Stored(phone, server, "trade/pposm", r => Str(r, "Guid") == report.Guid.ToString())[0];
            Assert.Equal("C001", Str(stored, "CustomerCode"));
            Assert.Contains("New wall panel", stored.ToJsonString());
        }

        /// <summary>
        /// Adds a second competitor row, names both, and checks both names in the stored report.
        /// </summary>
        [Fact]
        public async Task Competitor_segment_saves_two_products_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Competitor Segment");
            var products = (ProductSelectionForCompetitorReportViewModel)phone.WaitFor("ProductSelectionForCompetitorReportPage");
            Assert.True(phone.Until(() => products.CollectionItemSource.Any()));
            Tap(phone, products.SelectionChangedCommand, products.CollectionItemSource[0]);
            var vm = (CompetitorProductAddViewModel)phone.WaitFor("CompetitorProductAddPage");
            // This adds the second row, so index 1 exists below.
            Tap(phone, vm.AddMoreCompetitorProductCommand);
            vm.CompetitorReportProduct[0].CompetitorProductName = "Rival A";
            vm.CompetitorReportProduct[1].CompetitorProductName = "Rival B";
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var stored = Stored(phone, server, "trade/competitorreport", r => Str(r, "Guid") == vm.CompetitorReportGuid.ToString())[0];
            Assert.Contains("Rival A", stored.ToJsonString());
            Assert.Contains("Rival B", stored.ToJsonString());
        }

        /// <summary>
        /// Saves two order lines, then runs Product Order's Sync now and checks where they were
        /// sent.
        /// </summary>
        [Fact]
        public async Task Order_saves_two_products_and_product_order_s_sync_now_sends_them_to_the_order_path()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Order");
            var products = (ProductSelectionForTradeOrderViewModel)phone.WaitFor("ProductSelectionForTradeOrderPage");
            PickTwo(phone, products, products.NextClickCommand);
            var vm = (TradeOrderAddViewModel)phone.WaitFor("TradeOrderAddPage");
            Assert.True(phone.Until(() => vm.CollectionItemSource.Count == 2));
            vm.CollectionItemSource[0].Quantity = 5;
            vm.CollectionItemSource[1].Quantity = 7;
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");
            // The GUIDs are read after the save, from the rows that were saved.
            var guids = vm.CollectionItemSource.Select(r => r.TradeOrderGuid.ToString()).ToList();

            // Product Order lists today beside the server's days; its Sync now sends the day's
            // orders to the order path, not the visit reports'.
            var orders = (CustomerSelectionForTradeOrderViewModel)AnalyticsTests.OpenToday(phone, typeof(AnalyticTradeOrderEntity), "Product Order", "CustomerSelectionForTradeOrderPage");
            Tap(phone, orders.SyncNowCommand);
            // A fixed two-second wait gives Sync now time to upload before the negative check,
            // which fetches only once.
            phone.Settle(2000);
            using (var http = new HttpClient())
                Assert.DoesNotContain(guids[0], http.GetStringAsync(new Uri(server.ApiUriVNext, "trade/customerCallReport")).Result);
            var stored = Stored(phone, server, "trade/order", r => guids.Contains(Str(r, "Guid")), 2);
            // Quantities are compared as sorted strings: 5 and 7 come back as "5" and "7" in that
            // order whatever order the server used.
            Assert.Equal(new[] { "5", "7" }, stored.Select(r => Str(r, "OrderQuantity")).OrderBy(q => q));
        }

        /// <summary>
        /// Uses customer C002, whose Customer Visit path goes from product selection to the
        /// institute form. Checks customer, project link and purpose.
        /// </summary>
        [Fact]
        public async Task Customer_visit_saves_two_products_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C002", "Customer Visit");
            var products = (StockReportProductSelectionViewModel)phone.WaitFor("StockReportProductSelectionPage");
            PickTwo(phone, products, products.NextClickCommand);
            var vm = (CustomerCallReportInstituteCreateViewModel)phone.WaitFor("CustomerCallReportInstituteCreatePage");
            // Both lookup collections must be loaded before indexing them; the senior and remark
            // collections are indexed without a wait.
            Assert.True(phone.Until(() => vm.CustomerProjectCollection.Any() && vm.InstituteCustomerDepartmentPersonCollection.Any()));
            var report = vm.CustomerCallReportInstitute;
            report.InstituteCustomerDepartmentPerson = vm.InstituteCustomerDepartmentPersonCollection[0];
            report.CustomerProject = vm.CustomerProjectCollection[0];
            report.SeniorAccompanied = vm.SeniorAccompaniedCollection[0];
            report.RemarkItem = vm.RemarkItemCollection[0];
            report.WorkPurpose = "Tender follow-up";
            Tap(phone, vm.CapturePictureCommand);
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var stored = Stored(phone, server, "institutecustomer", r => Str(r, "Guid") == report.Guid.ToString())[0];
            Assert.Equal("C002", Str(stored, "CustomerCode"));
            // The stored ProjectGuid must be the GUID of the project chosen on the form.
            Assert.Equal(report.CustomerProject.Guid.ToString(), Str(stored, "ProjectGuid"));
            Assert.Contains("Tender follow-up", stored.ToJsonString());
        }

        /// <summary>
        /// Chooses sub-customer S1 before the products and expects both order lines to carry its
        /// GUID.
        /// </summary>
        [Fact]
        public async Task Sub_customer_order_saves_two_products_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Sub Customer Order");
            var subCustomers = (SubCustomerSelectionViewModel)phone.WaitFor("SubCustomerSelectionPage");
            Assert.True(phone.Until(() => subCustomers.CollectionItemSource.Any()));
            // First throws if no sub-customer has code S1.
            var subCustomer = subCustomers.CollectionItemSource.First(s => s.Code == "S1");
            Tap(phone, subCustomers.SelectionChangedCommand, subCustomer);
            var products = (ProductSelectionForTradeOrderViewModel)phone.WaitFor("ProductSelectionForTradeOrderPage");
            PickTwo(phone, products, products.NextClickCommand);
            var vm = (TradeOrderAddViewModel)phone.WaitFor("TradeOrderAddPage");
            Assert.True(phone.Until(() => vm.CollectionItemSource.Count == 2));
            vm.CollectionItemSource[0].Quantity = 2;
            vm.CollectionItemSource[1].Quantity = 4;
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var guids = vm.CollectionItemSource.Select(r => r.TradeOrderGuid.ToString()).ToList();
            var stored = Stored(phone, server, "trade/order", r => guids.Contains(Str(r, "Guid")), 2);
            // Every stored line, not just one, must point at the chosen sub-customer.
            Assert.All(stored, r => Assert.Equal(subCustomer.Guid.ToString(), Str(r, "SubCustomerGuid")));
        }

        /// <summary>
        /// A first save with empty fields must raise the mandatory-field alert and stay on the
        /// page. Once filled in, the survey saves and its stored fields are checked.
        /// </summary>
        [Fact]
        public async Task Customer_survey_asks_for_mandatory_fields_then_saves_and_reaches_the_server()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = OpenItem(server, "C001", "Customer Survey");
            var vm = (CustomerSurveyViewModel)phone.WaitFor("CustomerSurveyPage");
            phone.Settle();
            Tap(phone, vm.SaveCommand);
            Assert.Contains(phone.Lines, l => l.StartsWith("alert:") && l.Contains("Mandatory Field Required!"));

            var survey = vm.CustomerSurveyCreate;
            survey.NameOfPerson = "Asad";
            survey.ContactNo = "0300-1234567";
            survey.Designation = vm.DesignationCollection[1];
            survey.Education = vm.EducationCollection[2];
            // The test expects this first choice to be stored as IsDiplomaHolder "1".
            vm.IsDiplomaHolderString = vm.IsQualifiedCollection[0];
            Tap(phone, vm.SaveCommand);
            phone.WaitFor("TradeItemSelectionPage");

            var stored = Stored(phone, server, "trade/customersurvey", r => Str(r, "Guid") == survey.Guid.ToString())[0];
            Assert.Equal("Asad", Str(stored, "NameOfPerson"));
            // Str returns "1" whether the server stores the flag as a number or as a string.
            Assert.Equal("1", Str(stored, "IsDiplomaHolder"));
        }
    }
}
