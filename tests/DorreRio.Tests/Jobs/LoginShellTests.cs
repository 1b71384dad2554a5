/*
 * Checks the login page and the app shell against a locally started field-force server: validation
 * alerts, remember-me, the login log upload, and the ways back to the login page. The first test
 * logs in after two failures, then waits on SQLite until the login log is uploaded and its sync
 * time stamped, and starts a second app on the same data folder to see the saved session. The
 * second test logs out through the flyout, then starts a server whose seed data marks the user
 * inactive. Both tests join the shared app collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Tests.App;
using DorreRio.ViewModels;
using FieldForceServer;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.Jobs
{
    [Collection(AppCollection.Name)]
    public class LoginShellTests
    {
        [Fact]
        public async Task Login_opens_the_shell_and_remember_me_opens_it_at_the_next_start()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartAtLogin(server.BaseUri.ToString());

            // An empty password, then a wrong one, each raise an alert, which later assertions
            // read in that order.
            phone.Login("tso@example.com", "");
            phone.Settle();
            phone.Login("tso@example.com", "wrong");
            // The wrong password needs a server round trip, hence the longer settle.
            phone.Settle(1000);
            var login = (LoginViewModel)phone.VisiblePage.BindingContext;
            // Remember-me is turned on just before the valid login so the next start skips the
            // login page.
            Device.BeginInvokeOnMainThread(() => login.IsRememberMe = true);
            phone.Login("tso@example.com", "tso123");
            var home = (AppShellMainPageViewModel)phone.WaitFor("AppShellMainPage");

            var alerts = phone.Lines.Where(l => l.StartsWith("alert:")).ToList();
            Assert.Contains("Password can't be null", alerts[0]);
            Assert.Contains("Invalid Username or Password", alerts[1]);
            // The wait's result is not asserted; the following equality fails instead if the menu
            // never fills.
            phone.RunUntil(() => home.BoxMenuItem.Any(), AppRun.Timeout);
            // The shell's menu titles must equal the repository's full menu list, in the same
            // order.
            Assert.Equal(AppContainer.Resolve<INavigationRepository>().GetAllMenuItems().Select(i => i.Title), home.BoxMenuItem.Select(t => t.Title));

            var db = AppContainer.Resolve<DorreRio.Contracts.Data.IDatabaseService>().DbContext;
            // The login log is uploaded, then removed here, and its sync time stamped.
            DateTime? uploadedAt = null;
            var waiting = 0;
            // Up to 120 settle rounds, ending once a sync time exists and no login log is left in
            // the table.
            for (var i = 0; i < 120 && (uploadedAt == null || waiting > 0); i++)
            {
                phone.Settle();
                uploadedAt = db.Table<DorreRio.Models.SynchronizationServiceDateTime>().FirstAsync().Result.LoginLog;
                waiting = db.Table<DorreRio.Entities.LoginLogEntity>().CountAsync().Result;
            }
            Assert.True(uploadedAt != null && waiting == 0, $"login logs waiting: {waiting}\n" + string.Join("\n", phone.Lines));

            // The second app reuses the first one's data folder and so its remembered session.
            var again = AppRun.Start(phone.DataFolder, server.BaseUri.ToString());
            again.WaitFor("AppShellMainPage");
            Assert.DoesNotContain(again.Lines, l => l.StartsWith("page: LoginPage"));
        }

        [Fact]
        public async Task Logout_from_the_flyout_and_by_the_user_sync_returns_to_the_login_page()
        {
            // The first server is disposed at the end of this block, before the inactive-user
            // server starts.
            await using (var server = await FieldForceServerHost.StartAsync())
            {
                var phone = AppRun.StartLoggedIn(server, "manager@example.com", "manager123");
                var shell = (AppShellViewModel)Application.Current.MainPage.BindingContext;
                var logout = AppContainer.Resolve<INavigationRepository>().GetActiveMenuItems().Single(i => i.Title == "Logout");
                // Logout is run as the flyout would run it, through the shell's menu command with
                // the item it lists.
                Device.BeginInvokeOnMainThread(() => shell.MenuItemClickedCommand.Execute(logout));
                phone.WaitFor("LoginPage");
                Assert.False(AppContainer.Resolve<ISessionService>().IsUserAuthenticated);
            }

            var data = Path.Combine(Path.GetTempPath(), "dorrerio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            {
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            }
            // The seed's users file is rewritten in the copy so only this server sees the user as
            // inactive.
            var users = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "users.json")));
            users.AsArray().Single(u => (string)u["EmailAddress"] == "tso@example.com")["IsActive"] = false;
            File.WriteAllText(Path.Combine(data, "users.json"), users.ToJsonString());
            await using (var inactive = await FieldForceServerHost.StartAsync(dataDir: data))
            {
                // Logging in against a server that holds the user inactive ends on the login page.
                var phone = AppRun.StartLoggedIn(inactive);
                phone.WaitFor("LoginPage");
            }
        }
    }
}
