// Stand-in for the classroom servers: command line. --port N (default 5080, 0 = a free port),
// --data FOLDER (optional: uploaded sessions are also written there).
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ClassroomServer
{
    static class Program
    {
        static async Task<int> Main(string[] args)
        {
            var port = 5080;
            string dataFolder = null;
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataFolder = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("Usage: ClassroomServer [--port N] [--data FOLDER]");
                    return 2;
                }
            }

            var server = await Server.StartAsync(port, dataFolder, logToConsole: true);
            Console.WriteLine($"Listening on {server.BaseUrl}");
            Console.WriteLine($"App debug page: backend URL {server.BackendUrl} (Save); virtual classroom Local URL {server.BaseUrl} (Save)");
            Console.WriteLine($"Instructor: POST {server.BaseUrl}/control/classes, then .../control/classes/CODE/start?sessionType=0, /stop, /end; GET .../control/classes/CODE");

            var stop = new TaskCompletionSource();
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                stop.TrySetResult();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                stop.TrySetResult();
            }))
            {
                await stop.Task;
            }

            await server.DisposeAsync();
            return 0;
        }
    }
}
