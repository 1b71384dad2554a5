/*
 * Runs four app flows end to end, each against its own fresh server: a KPI self-assessment set in
 * a popup, quiz answers sent by sync, notification popups and their links, and a password change
 * followed by a new login. Flows start at a home tile through TapTile, run view-model commands on
 * the main thread, and check results on the server over HTTP, in the local database or in the
 * phone's logged lines. Popups are caught by subscribing to the static BasePopup.Shown event only
 * while a tap runs, and a finally removes the handler so that later tests do not receive it.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Enums;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Setting;
using DorreRio.Views;
using DorreRio.Views.Popups;
using FieldForceServer;
using PhoneHost;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    /// <summary>
    /// Sharing the app collection keeps xUnit from running these tests in parallel over the shared
    /// app container.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class KpiQuizNotificationPasswordTests
    {
        [Fact]
        public async Task Kpi_self_assessment_is_set_in_the_popup_and_sent_for_approval()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            TapTile(phone, "Kpi");
            var dates = (DateSelectionViewModel)phone.WaitFor("DateSelectionPage");
            // The phone's log lines serve as the failure message, so a timeout shows what the app
            // did.
            Assert.True(phone.RunUntil(() => dates.DateItemCollection.Count > 0, AppRun.Timeout), string.Join("\n", phone.Lines));
            Device.BeginInvokeOnMainThread(() => dates.SelectionChangedCommand.Execute(dates.DateItemCollection.First()));
            var kpi = (KeyPerformanceIndicatorViewModel)phone.WaitFor("KeyPerformanceIndicatorPage");
            Assert.True(phone.RunUntil(() => kpi.KeyPerformance.KeyPerformances.Count > 0, AppRun.Timeout), string.Join("\n", phone.Lines));
            var items = kpi.KeyPerformance.KeyPerformances.SelectMany(i => i.KeyPerformanceSubItem).ToList();
            // Single also asserts that exactly one sub-item takes a manual value.
            var manual = items.Single(s => s.KeyPerformanceValueType == KeyPerformanceValueType.Manual);

            // The mistake: a tap on a score the system computes opens nothing.
            var popup = ShowPopupBy<KeyPerformanceIndicatorValuePopup>(phone, () => kpi.SelfAssessmentChangeCommand.Execute(items.First(s => s.KeyPerformanceValueType != KeyPerformanceValueType.Manual)), TimeSpan.FromSeconds(1));
            // ShowPopupBy returns null when no popup showed within the wait, and the one-second
            // wait keeps this negative check short.
            Assert.Null(popup);
            popup = ShowPopupBy<KeyPerformanceIndicatorValuePopup>(phone, () => kpi.SelfAssessmentChangeCommand.Execute(manual), AppRun.Timeout);
            var value = (KeyPerformanceIndicatorValuePopupViewModel)popup.BindingContext;
            // The slider's percent is stored rounded to a two-place fraction: 87.6 becomes 88%,
            // stored as 0.88.
            Device.BeginInvokeOnMainThread(() => { value.SliderValue = 87.6; value.SaveCommand.Execute(null); });
            // The value is compared exactly with 0.88, so any other rounding fails here.
            Assert.True(phone.RunUntil(() => manual.SelfAssessment == 0.88, AppRun.Timeout));
            // No manager rating yet: the self-assessment counts (weight 0.1).
            Assert.Equal(("88%", "-", "8.8%"), (manual.SelfAssessmentPercentage, manual.ManagerAssessmentPercentage, manual.WeightageAchievedPercentage));
            // Confirming the same score again keeps it in the request.
            popup = ShowPopupBy<KeyPerformanceIndicatorValuePopup>(phone, () => kpi.SelfAssessmentChangeCommand.Execute(manual), AppRun.Timeout);
            value = (KeyPerformanceIndicatorValuePopupViewModel)popup.BindingContext;
            Device.BeginInvokeOnMainThread(() => { value.SliderValue = 87.6; value.SaveCommand.Execute(null); });
            // Settle lets the second popup save finish before the sheet is submitted.
            phone.Settle();
            Device.BeginInvokeOnMainThread(() => kpi.SaveCommand.Execute(null));

            phone.WaitFor("DateSelectionPage");
            // The phone logs alerts as lines that begin with alert: and the quoted title.
            Assert.Contains(phone.Lines, l => l.StartsWith("alert: \"Request Approval\""));
            using var http = new HttpClient();
            // Today's sheet is read back from the newer API, and the stored self-assessment must
            // be 0.88.
            var sheet = await http.GetStringAsync(new Uri(server.ApiUriVNext, $"kpi?FieldForceEmailAddress=tso@example.com&KpiDate={DateTime.Today:yyyy-MM-dd}"));
            Assert.Contains("\"selfAsessment\":0.88", sheet);
            Assert.Contains("\"IsApproved\":true", sheet);
        }

        [Fact]
        public async Task Quiz_answers_are_stored_and_sent_up_by_the_sync()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            // Quiz rows must be synced down first, or the quiz would open empty.
            WaitForRows(phone, "SELECT count(*) FROM Quiz");
            TapTile(phone, "Quiz");
            var selection = (QuizSelectionViewModel)phone.WaitFor("QuizSelectionPage");
            Device.BeginInvokeOnMainThread(() => selection.SelectionChangedCommand.Execute(selection.QuizNavigationItemCollection.Single(i => i.Title == "Quiz")));
            var dates = (DateSelectionViewModel)phone.WaitFor("DateSelectionPage");
            Assert.True(phone.RunUntil(() => dates.DateItemCollection.Count > 0, AppRun.Timeout), string.Join("\n", phone.Lines));
            Device.BeginInvokeOnMainThread(() => dates.SelectionChangedCommand.Execute(dates.DateItemCollection.First()));
            var quiz = (QuizViewModel)phone.WaitFor("QuizPage");
            Assert.True(phone.RunUntil(() => quiz.CurrentQuestion != null, AppRun.Timeout), string.Join("\n", phone.Lines));

            Device.BeginInvokeOnMainThread(() => quiz.AnswerButtonClickedCommand.Execute("a"));
            // The mistake: a second answer to the same question is ignored.
            Device.BeginInvokeOnMainThread(() => quiz.AnswerButtonClickedCommand.Execute("b"));
            Device.BeginInvokeOnMainThread(() => quiz.NextButtonClickedCommand.Execute(null));
            phone.Settle(1000);
            // The second question is answered d; going back must still show a on the first.
            Device.BeginInvokeOnMainThread(() => quiz.AnswerButtonClickedCommand.Execute("d"));
            Device.BeginInvokeOnMainThread(() => quiz.PreviousButtonClickedCommand.Execute(null));
            phone.Settle(1000);
            Assert.Equal("a", quiz.CurrentQuestion.AttemptedOption);
            Device.BeginInvokeOnMainThread(() => quiz.NextButtonClickedCommand.Execute(null));
            phone.Settle(1000);
            Device.BeginInvokeOnMainThread(() => quiz.NextButtonClickedCommand.Execute(null));
            phone.Settle(1000);
            // Two Next taps move past the last question, and the result message counts the correct
            // answers.
            Assert.Contains("1 Correct Answers out of 2", quiz.MessageString);

            // Sent up from Settings → Synchronization → Quiz.
            phone.OnMainThread(async () => { await Application.Current.MainPage.Navigation.PopToRootAsync(); return true; });
            TapTile(phone, "Settings");
            var settings = (SettingViewModel)phone.WaitFor("SettingPage");
            Device.BeginInvokeOnMainThread(() => settings.SelectionChangedCommand.Execute(settings.SettingsList.Single(i => i.Title == "Synchronization")));
            var sync = (SettingSynchronizationViewModel)phone.WaitFor("SettingSynchronizationPage");
            Assert.True(phone.RunUntil(() => sync.SyncItemCollection.Count > 0, AppRun.Timeout), string.Join("\n", phone.Lines));
            Device.BeginInvokeOnMainThread(() => sync.SelectionChangedCommand.Execute(sync.SyncItemCollection.SelectMany(g => g).Single(i => i.Title == "Quiz")));
            using var http = new HttpClient();
            string stored = null;
            // Polls at most 20 times until the stored quiz records contain the answer field; ?? ""
            // covers the first pass, when stored is still null.
            for (var tries = 0; tries < 20 && !(stored ?? "").Contains("AttemptedOption"); tries++)
            {
                phone.Settle();
                var answer = await http.PostAsync(new Uri(server.ApiUri, "quiz/get_quiz"), new StringContent("{}", System.Text.Encoding.UTF8, "application/json"));
                stored = await answer.Content.ReadAsStringAsync();
            }
            // Maps each quiz code to its answer; ?. turns a missing answer into null instead of
            // throwing.
            var answers = System.Text.Json.Nodes.JsonNode.Parse(stored).AsArray().ToDictionary(q => q["quizCode"].ToString(), q => q["AttemptedOption"]?.ToString());
            Assert.Equal("a", answers["Q1"]);
            Assert.Equal("d", answers["Q2"]);
        }

        [Fact]
        public async Task Notifications_pop_up_over_the_shell_and_the_list_opens_their_link()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            AppNotificationPopup popup = null;
            // The handler keeps the last AppNotificationPopup shown; other popup types give null,
            // and ?? keeps the earlier value.
            EventHandler shown = (s, e) => popup = s as AppNotificationPopup ?? popup;
            BasePopup.Shown += shown;
            try
            {
                // A notification counts as shown once its ShownAt is set, and the wait ends when
                // any row has it.
                WaitForRows(phone, "SELECT count(*) FROM AppNotification WHERE ShownAt IS NOT NULL");
                Assert.True(phone.RunUntil(() => popup != null, AppRun.Timeout));
            }
            finally
            {
                BasePopup.Shown -= shown;
            }
            // The popup holds exactly N1 and N2.
            Assert.Equal(new[] { "N1", "N2" }, popup.NotificationCollection.Select(n => n.PopupCode).OrderBy(c => c));
            // Tomorrow's notification stays unshown.
            phone.Settle();
            Assert.Equal(1, AppContainer.Resolve<IDatabaseService>().DbContext.ExecuteScalarAsync<int>("SELECT count(*) FROM AppNotification WHERE PopupCode = 'N3' AND ShownAt IS NULL").Result);
            // The popup is cleared so that the flow can go on to the home tiles.
            Device.BeginInvokeOnMainThread(() => popup.ClearTabCommand.Execute(null));

            TapTile(phone, "Notification");
            var list = (AppNotificationViewModel)phone.WaitFor("AppNotificationPage");
            Assert.True(phone.RunUntil(() => list.NotificationCollection.Count == 2, AppRun.Timeout), string.Join("\n", phone.Lines));
            // Recorded before the taps, so the tap on the row without a link can be checked as
            // leaving it unchanged.
            var opened = Xamarin.Essentials.Browser.LastOpened;
            // The mistake: a tap on the link row of a notification that has no link opens nothing.
            TapLinkRow(phone, list.NotificationCollection.Single(n => n.PopupCode == "N1"));
            Assert.Equal(opened, Xamarin.Essentials.Browser.LastOpened);
            TapLinkRow(phone, list.NotificationCollection.Single(n => n.PopupCode == "N2"));
            Assert.Equal("https://portal.example/gastrocare", Xamarin.Essentials.Browser.LastOpened);
        }

        [Fact]
        public async Task Password_change_answers_a_wrong_old_password_and_the_next_login_takes_the_new_one()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartLoggedIn(server);
            TapTile(phone, "Settings");
            var settings = (SettingViewModel)phone.WaitFor("SettingPage");
            Device.BeginInvokeOnMainThread(() => settings.SelectionChangedCommand.Execute(settings.SettingsList.Single(i => i.Title == "Change Password")));
            var change = (SettingPasswordChangeViewModel)phone.WaitFor("SettingPasswordChangePage");

            // The mistake: a wrong old password.
            Device.BeginInvokeOnMainThread(() => { change.OldPassword = "tso321"; change.NewPassword = change.ConfirmPassword = "tso456"; change.ChangeTapCommand.Execute(null); });
            // The new password fields stay filled, so the retry below only corrects OldPassword.
            Assert.True(phone.RunUntil(() => phone.Lines.Any(l => l.StartsWith("alert:") && l.Contains("Old Password doesn't match")), AppRun.Timeout), string.Join("\n", phone.Lines));
            Device.BeginInvokeOnMainThread(() => { change.OldPassword = "tso123"; change.ChangeTapCommand.Execute(null); });
            phone.WaitFor("SettingPage");
            Assert.Contains(phone.Lines, l => l.StartsWith("alert:") && l.Contains("Password successfully changed"));

            // The user sync brings the new password to the phone; the next login takes it.
            WaitForRows(phone, "SELECT count(*) FROM user_tbl WHERE Password = 'tso456'");
            phone.OnMainThread(async () => { await Application.Current.MainPage.Navigation.PopToRootAsync(); return true; });
            TapTile(phone, "Logout");
            // Login is called only once the login page shows after logout.
            Assert.True(phone.RunUntil(() => phone.VisiblePage is DorreRio.Views.LoginPage, AppRun.Timeout), string.Join("\n", phone.Lines));
            phone.Login("tso@example.com", "tso456");
            phone.WaitFor("AppShellMainPage");
        }

        /// <summary>
        /// Builds the list row from the page's item template, as the platform's list does, and
        /// taps its link row.
        /// </summary>
        private static void TapLinkRow(Phone phone, DorreRio.Models.Dtos.AppNotificationDto item)
        {
            phone.OnMainThread(() =>
            {
                // The list is looked up by its name on the visible page.
                var list = phone.VisiblePage.FindByName<CollectionView>("NotificationsListView");
                var row = (Grid)list.ItemTemplate.CreateContent();
                row.BindingContext = item;
                // Setting Parent joins the row to the list, so bindings that reach up past the row
                // can resolve; the row must have exactly one StackLayout child with exactly one
                // tap recognizer.
                row.Parent = list;
                var link = row.Children.OfType<StackLayout>().Single();
                link.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(link);
                return Task.FromResult(true);
            });
            // Settle lets the command queued by the tap run before the caller checks the browser.
            phone.Settle();
        }

        private static void TapTile(Phone phone, string title)
        {
            var home = (AppShellMainPageViewModel)phone.WaitFor("AppShellMainPage");
            // The home menu must be built before a tile can be tapped.
            Assert.True(phone.RunUntil(() => home.BoxMenuItem.Count > 0, AppRun.Timeout));
            phone.TapHomeTile(title);
        }

        /// <summary>
        /// Waits for the sync (its loop runs once a minute) to bring the rows the job reads.
        /// </summary>
        private static void WaitForRows(Phone phone, string countQuery)
        {
            var db = AppContainer.Resolve<IDatabaseService>().DbContext;
            // Each pass settles the phone once and adds 500 to waited; the assert trips at 90000,
            // so at most 180 passes run.
            for (var waited = 0; db.ExecuteScalarAsync<int>(countQuery).Result == 0; waited += 500)
            {
                Assert.True(waited < 90000, "no rows: " + countQuery);
                phone.Settle();
            }
        }

        private static TPopup ShowPopupBy<TPopup>(Phone phone, Action tap, TimeSpan wait) where TPopup : BasePopup
        {
            TPopup popup = null;
            // Keeps the last popup of type TPopup; ?? stops other popup types from clearing it.
            EventHandler shown = (s, e) => popup = s as TPopup ?? popup;
            BasePopup.Shown += shown;
            try
            {
                // The handler is subscribed before the tap is queued, so a popup that shows at
                // once is not missed; if none shows within wait, null is returned.
                Device.BeginInvokeOnMainThread(tap);
                phone.RunUntil(() => popup != null, wait);
                return popup;
            }
            finally
            {
                BasePopup.Shown -= shown;
            }
        }
    }
}
