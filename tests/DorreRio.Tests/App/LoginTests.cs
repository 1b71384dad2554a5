/*
 * Logs in against a freshly started local server from the login page, waits until the shell's main
 * page is visible, and then checks the session service resolved from the app's container: the
 * signed-in email, the API base address and a vNext address built from it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using FieldForceServer;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.App
{
    [Collection(AppCollection.Name)]
    public class LoginTests
    {
        [Fact]
        public async Task First_login_goes_online_and_opens_the_shell()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartAtLogin(server.BaseUri.ToString());

            phone.Login("tso@example.com", "tso123");

            Assert.True(phone.RunUntil(() => phone.VisiblePage?.GetType().Name == "AppShellMainPage", AppRun.Timeout), string.Join("\n", phone.Lines));
            var session = AppContainer.Resolve<ISessionService>();
            Assert.Equal("tso@example.com", session.CurrentUser.EmailAddress);
            Assert.Equal(server.ApiUri, session.ApiBaseUrl);
            // GetApiVNextUri joins the relative path onto the server's vNext base, so
            // "trade/order" must land under ApiUriVNext.
            Assert.Equal(new Uri(server.ApiUriVNext, "trade/order"), session.GetApiVNextUri("trade/order"));
        }
    }
}
