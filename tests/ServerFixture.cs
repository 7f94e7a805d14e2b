/*
 * Starts the server under mono on a loopback port that was free a moment before, and waits for its
 * listening line before any test runs. Restart kills the process and starts it again on the same
 * port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace KGnDsplaBD.Tests
{
    /// <summary>Runs the stand-in server of stubs/AppServer under mono on a free loopback port.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string User = "admin", Password = "clave";
        public readonly string Port;
        Process server;

        public ServerFixture()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped at once so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            Start();
        }

        void Start()
        {
            var bin = new DirectoryInfo(AppContext.BaseDirectory); // tests/bin/{Configuration}/net10.0
            // Four parents up from tests/bin/{Configuration}/net10.0 is the repository root. The
            // server's build of the same configuration is used.
            var exe = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs", "AppServer", "bin", bin.Parent.Name, "net48", "AppServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {Port} {User} {Password}") { RedirectStandardOutput = true });
            if (server.StandardOutput.ReadLine()?.StartsWith("Escuchando") != true)
                throw new InvalidOperationException("the stand-in server did not start");
            // Draining the rest of the redirected output keeps the child from blocking once the
            // pipe buffer fills.
            _ = server.StandardOutput.ReadToEndAsync();
        }

        public void Restart()
        {
            Dispose();
            Start();
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
        }
    }
}
