using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DorreRio.Views;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.App
{
    /// <summary>
    /// The app keeps static state (Application.Current, AppContainer, MessagingCenter), so every
    /// test that starts it runs in this one collection, one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppCollection
    {
        public const string Name = "App";
    }

    public static class AppRun
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Starts the app on the phone stand-in in a fresh data folder and waits for the login page.
        /// </summary>
        public static Phone StartAtLogin(string serverUri = null)
        {
            var phone = Start(Path.Combine(Path.GetTempPath(), "dorrerio-tests", Guid.NewGuid().ToString("N")), serverUri);
            Assert.True(phone.RunUntil(() => phone.VisiblePage is LoginPage, Timeout), string.Join("\n", phone.Lines));
            return phone;
        }

        /// <summary>
        /// Starts the app on the phone stand-in in this data folder.
        /// </summary>
        public static Phone Start(string folder, string serverUri)
        {
            Environment.SetEnvironmentVariable("DORRERIO_SERVER_URI", serverUri);
            // A phone starts each app in a new process; here the previous app's sync singleton,
            // built on its container, ends with it, and the syncs it had started finish before
            // the next app's container takes their place.
            var syncType = typeof(DorreRio.App).Assembly.GetType("DorreRio.Services.SyncAppService");
            var sync = syncType.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            var previous = sync.GetValue(null);
            if (previous != null)
            {
                syncType.GetMethod("StopSynchronizing").Invoke(previous, null);
                // They have finished once the previous app's database has been quiet for a while.
                var database = new FileInfo(Path.Combine(Phone.Current.AppFolder, DorreRio.Constants.DatabaseConstants.DatabaseName + ".db3"));
                var until = DateTime.UtcNow.AddSeconds(20);
                do
                {
                    System.Threading.Thread.Sleep(500);
                    database.Refresh();
                }
                while (DateTime.UtcNow - database.LastWriteTimeUtc < TimeSpan.FromSeconds(3) && DateTime.UtcNow < until);
            }
            sync.SetValue(null, null);
            // Nor do the earlier apps' shells and view models, still subscribed, hear this app's messages.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            return Phone.Start(folder);
        }

        /// <summary>
        /// Starts the app against the server, logs in and waits for the home page.
        /// </summary>
        public static Phone StartLoggedIn(FieldForceServer.FieldForceServerHost server, string email = "tso@example.com", string password = "tso123")
        {
            var phone = StartAtLogin(server.BaseUri.ToString());
            phone.Login(email, password);
            phone.WaitFor("AppShellMainPage");
            return phone;
        }

        /// <summary>
        /// Pumps the main loop until a page of that type is the visible one, and returns its view model.
        /// </summary>
        public static object WaitFor(this Phone phone, string pageTypeName)
        {
            Assert.True(phone.RunUntil(() => phone.VisiblePage?.GetType().Name == pageTypeName, Timeout),
                $"no {pageTypeName}:\n" + string.Join("\n", phone.Lines));
            return phone.VisiblePage.BindingContext;
        }

        /// <summary>
        /// Taps the home page tile with this title.
        /// </summary>
        public static void TapHomeTile(this Phone phone, string title)
        {
            var home = (DorreRio.ViewModels.AppShellMainPageViewModel)phone.WaitFor("AppShellMainPage");
            phone.RunUntil(() => System.Linq.Enumerable.Any(home.BoxMenuItem, t => t.Title == title), Timeout);
            var tile = System.Linq.Enumerable.Single(home.BoxMenuItem, t => t.Title == title);
            Device.BeginInvokeOnMainThread(() => home.BoxMenuClickedCommand.Execute(tile));
        }

        /// <summary>
        /// Pumps the main loop until the condition, which work off the main thread may make true,
        /// holds (true) or the timeout passes (false); AppRun.Timeout when none is given.
        /// </summary>
        public static bool Until(this Phone phone, Func<bool> condition, TimeSpan? timeout = null) =>
            phone.RunUntil(condition, timeout ?? Timeout);

        /// <summary>
        /// Pumps the main loop until look finds something, and returns it. The app refills its lists
        /// off the main thread, so a look that meets one mid-change looks again.
        /// </summary>
        public static T Seen<T>(this Phone phone, Func<T> look) where T : class
        {
            T found = null;
            Assert.True(phone.RunUntil(() => { try { return (found = look()) != null; } catch (InvalidOperationException) { return false; } }, Timeout),
                "not seen:\n" + string.Join("\n", phone.Lines));
            return found;
        }

        /// <summary>
        /// Pumps the main loop for a while, letting background work and navigation settle.
        /// </summary>
        public static void Settle(this Phone phone, int milliseconds = 500)
        {
            phone.RunUntil(() => false, TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// Types the credentials into the login page and taps Login, as the user does.
        /// </summary>
        public static void Login(this Phone phone, string email, string password)
        {
            var login = (DorreRio.ViewModels.LoginViewModel)phone.VisiblePage.BindingContext;
            Device.BeginInvokeOnMainThread(() =>
            {
                login.EmailAddress = email;
                login.Password = password;
                login.LoginCommand.Execute(null);
            });
        }

        /// <summary>
        /// The element and its logical descendants of type T.
        /// </summary>
        public static IEnumerable<T> Find<T>(this Element element) where T : Element =>
            (element is T found ? new[] { found } : Enumerable.Empty<T>())
                .Concat(((IElementController)element).LogicalChildren.SelectMany(Find<T>));

        /// <summary>
        /// Runs work on the app's main thread and pumps the main loop until it is done.
        /// </summary>
        public static T OnMainThread<T>(this Phone phone, Func<Task<T>> work)
        {
            Task<T> task = null;
            Device.BeginInvokeOnMainThread(() => task = work());
            phone.RunUntil(() => task != null && task.IsCompleted, Timeout);
            Assert.True(task != null && task.IsCompleted, "timed out:\n" + string.Join("\n", phone.Lines));
            return task.GetAwaiter().GetResult();
        }
    }
}
