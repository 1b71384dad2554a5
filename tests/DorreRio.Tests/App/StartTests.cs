/*
 * Runs two start-up checks. One reads the phone's log for the order in which pages appeared, from
 * the splash page to login. The other logs in and reads the navigation service's private
 * view-model-to-page map by reflection. For each pair it resolves the view model from the
 * container, with ParametersFor supplying the arguments a navigation would pass, builds the page
 * and binds it. It collects every failure, so one run reports them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using DorreRio.Bootstrap;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using DorreRio.Models;
using FieldForceServer;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Base;
using Xamarin.Forms;
using Xunit;

namespace DorreRio.Tests.App
{
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void The_app_shows_the_splash_then_the_login_page()
        {
            var phone = AppRun.StartAtLogin();

            // Lines starting "page:" record each page shown, in order; the first must be the
            // splash page and the last the login page.
            var pages = phone.Lines.Where(l => l.StartsWith("page:")).ToList();
            Assert.StartsWith("page: IntermediatePage", pages[0]);
            Assert.StartsWith("page: LoginPage", pages.Last());
        }

        [Fact]
        public async Task Every_mapped_view_model_resolves_and_its_page_is_built_bound_to_it()
        {
            await using var server = await FieldForceServerHost.StartAsync();
            var phone = AppRun.StartAtLogin(server.BaseUri.ToString());
            phone.Login("tso@example.com", "tso123");
            Assert.True(phone.RunUntil(() => phone.VisiblePage?.GetType().Name == "AppShellMainPage", AppRun.Timeout), string.Join("\n", phone.Lines));
            var navigation = AppContainer.Resolve<INavigationService>();
            // If the _mappings field is renamed, GetField returns null and this line throws before
            // any pair is checked.
            var mappings = (Dictionary<Type, Type>)navigation.GetType()
                .GetField("_mappings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigation);

            // The view model bases, and the image viewer that nothing opens (its page takes arguments).
            var notNavigated = new[] { typeof(BaseViewModel), typeof(PopupBaseViewModel), typeof(DorreRio.ViewModels.ImageViewViewModel) };
            var failures = new List<string>();
            foreach (var (viewModelType, pageType) in mappings.Where(m => !notNavigated.Contains(m.Key)))
            {
                try
                {
                    // Resolving with typed parameters mimics the arguments a navigation hands
                    // over; a constructor that throws lands in the catch.
                    var viewModel = AppContainer.Resolve(viewModelType, ParametersFor(viewModelType));
                    var page = (Element)Activator.CreateInstance(pageType);
                    page.BindingContext = viewModel;
                }
                catch (Exception e)
                {
                    // Container and reflection errors wrap the real cause, so the innermost
                    // exception is reported, with only the first line of its stack.
                    var inner = e; while (inner.InnerException != null) inner = inner.InnerException;
                    failures.Add($"{viewModelType.Name}: {inner.GetType().Name} {inner.Message} {inner.StackTrace?.Split('\n').FirstOrDefault()}");
                }
            }
            // Failures are gathered rather than asserted one at a time, so a single run names
            // every broken pair.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        /// <summary>
        /// What a navigation hands a view model: a value for each constructor parameter that the
        /// container does not register itself.
        /// </summary>
        private static IEnumerable<TypedParameter> ParametersFor(Type viewModelType)
        {
            // The constructor with the most parameters is taken; on a tie, the first one
            // GetConstructors lists wins.
            var constructor = viewModelType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            foreach (var parameter in constructor.GetParameters())
            {
                var type = parameter.ParameterType;
                // Types the container resolves itself, and interfaces or abstract types that could
                // not be built here anyway, are left to the container.
                if (AppContainer.ResolveOptional(type) != null || type.IsInterface || type.IsAbstract)
                {
                    continue;
                }
                // Strings get an empty value, and the two known argument types get sample values.
                // Other value types, and types with a parameterless constructor, get a default
                // instance. Anything else yields null and no parameter is passed for it.
                var value = type == typeof(string) ? string.Empty
                    : type == typeof(Dictionary<string, string>) ? new Dictionary<string, string>
                    {
                        ["DoctorCode"] = "C001", ["DoctorName"] = "Customer", ["FieldForceEmail"] = "tso@example.com", ["Guid"] = Guid.NewGuid().ToString(),
                    }
                    : type == typeof(PageNavigationDetails) ? new PageNavigationDetails { FieldForceEmail = "tso@example.com", LevelCode = "07", SelectedDateTime = DateTime.Today }
                    : type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                    : null;
                if (value != null)
                {
                    yield return new TypedParameter(type, value);
                }
            }
        }
    }
}
