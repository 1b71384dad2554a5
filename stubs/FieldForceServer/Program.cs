// Stand-in for the app's backend server (the field-force REST API), which can't be had: serves the
// endpoints the app calls from the JSON files in data/ and from what the app posts, on Kestrel at 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace FieldForceServer
{
    /// <summary>
    /// A running server. BaseUri is http://127.0.0.1:PORT/; ApiUri and ApiUriVNext are the bases
    /// the login hands out for the relative endpoints.
    /// </summary>
    public sealed class FieldForceServerHost : IAsyncDisposable
    {
        private readonly WebApplication _app;
        private readonly Store _store;

        private FieldForceServerHost(WebApplication app, Uri baseUri, Store store)
        {
            _app = app;
            BaseUri = baseUri;
            _store = store;
        }

        public Uri BaseUri { get; }
        public Uri ApiUri => new Uri(BaseUri, Api.V1);
        public Uri ApiUriVNext => new Uri(BaseUri, Api.VNext);

        /// <summary>Copies of the records the server holds in a data set (e.g. what the app posted).</summary>
        public List<JsonObject> Records(string set) => _store.Query(set);

        /// <summary>
        /// Starts on 127.0.0.1:port (0 = a free port) with the records of dataDir (default: the
        /// data folder beside the assembly). Posted records live in memory only.
        /// </summary>
        public static async Task<FieldForceServerHost> StartAsync(int port = 0, string dataDir = null)
        {
            var store = new Store(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
            var app = builder.Build();
            var api = new Api(store);
            app.Map("/{**path}", (Func<HttpContext, Task<IResult>>)api.HandleAsync);
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new FieldForceServerHost(app, new Uri(address.TrimEnd('/') + "/"), store);
        }

        public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

        public Task StopAsync() => _app.StopAsync();

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }

    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var host = await FieldForceServerHost.StartAsync(GetPort(args));
            Console.WriteLine($"FieldForceServer listening on {host.BaseUri.ToString().TrimEnd('/')}");
            await host.WaitForShutdownAsync();
        }

        // --port N, --urls http://host:N, DORRERIO_SERVER_PORT, else 5080.
        private static int GetPort(string[] args)
        {
            for (var i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                    return int.Parse(args[i + 1]);
                if (args[i] == "--urls")
                    return new Uri(args[i + 1].Split(';')[0].Replace("*", "localhost").Replace("+", "localhost")).Port;
            }
            var env = Environment.GetEnvironmentVariable("DORRERIO_SERVER_PORT");
            return string.IsNullOrEmpty(env) ? 5080 : int.Parse(env);
        }
    }
}
