// Stand-in for the classroom servers the app talks to (REST API and virtual-classroom hub), started
// on 127.0.0.1 from the command line or in-process from tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SharedAppWeb.DTOs;

namespace ClassroomServer
{
    public static class Server
    {
        /// <summary>
        /// Starts the server on 127.0.0.1:port (0 picks a free port). Organisations come from
        /// organizations.json in dataFolder if there is one, else the file shipped beside this
        /// assembly; uploaded sessions are kept in memory and, with a dataFolder, in its
        /// sessions.jsonl. logToConsole prints what learners and the instructor do.
        /// </summary>
        public static async Task<RunningServer> StartAsync(int port, string dataFolder = null, bool logToConsole = false)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(Server).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });

            builder.Logging.ClearProviders();
            if (logToConsole)
            {
                builder.Logging.AddSimpleConsole(o =>
                {
                    o.SingleLine = true;
                    o.TimestampFormat = "HH:mm:ss ";
                });
                builder.Logging.SetMinimumLevel(LogLevel.Information);
                builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
            }

            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port));
            // Ctrl+C and SIGTERM are left to the caller: the host must not hold up a test process.
            builder.Services.AddSingleton<IHostLifetime, CallerLifetime>();
            builder.Services.AddSignalR();
            builder.Services.AddSingleton(new Classrooms());
            builder.Services.AddSingleton(new SessionStore(dataFolder));

            var app = builder.Build();
            app.MapHub<ClassroomHub>("/clients");
            Endpoints.MapApi(app, LoadOrganizations(dataFolder));
            Endpoints.MapControl(app);

            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, address.TrimEnd('/'));
        }

        static List<OrganizationDTO> LoadOrganizations(string dataFolder)
        {
            var file = string.IsNullOrEmpty(dataFolder) ? null : Path.Combine(dataFolder, "organizations.json");
            if (file == null || !File.Exists(file))
            {
                file = Path.Combine(AppContext.BaseDirectory, "organizations.json");
            }

            return JsonSerializer.Deserialize<List<OrganizationDTO>>(File.ReadAllText(file), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        sealed class CallerLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }

    /// <summary>
    /// A started server; dispose or stop it to close the port.
    /// </summary>
    public sealed class RunningServer : IAsyncDisposable
    {
        readonly WebApplication _app;

        internal RunningServer(WebApplication app, string baseUrl)
        {
            _app = app;
            BaseUrl = baseUrl;
        }

        /// <summary>
        /// http://127.0.0.1:PORT, without a trailing slash: the value for the app's virtual-classroom
        /// Local URL (the app adds /clients).
        /// </summary>
        public string BaseUrl { get; }

        /// <summary>
        /// http://127.0.0.1:PORT/api/: the value for the app's backend URL override (the app adds
        /// organizations or sessions).
        /// </summary>
        public string BackendUrl => BaseUrl + "/api/";

        public Task StopAsync() => _app.StopAsync();

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
