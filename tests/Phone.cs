using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using device;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// The phone of the whole run: storage and home in a temporary folder and the draw server on a
    /// free loopback port, set before the app reads them (its paths and server link are static).
    /// </summary>
    public static class Phone
    {
        public static readonly string Root = Directory.CreateTempSubdirectory("casa_sistemi_tests").FullName;
        public static readonly string Storage = Path.Combine(Root, "sdcard");
        public static readonly string Home = Path.Combine(Root, "home");
        public static readonly string ServerFolder = Path.Combine(Root, "server");
        public static readonly int Port = FreePort();
        static HttpListener server;

        static Phone()
        {
            Directory.CreateDirectory(ServerFolder);
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets"), "*.txt"))
                File.Copy(file, Path.Combine(ServerFolder, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Storage);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("SERVER_ESTRAZIONI", "http://127.0.0.1:" + Port);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            server = DrawServer.Start(ServerFolder, Port);
        }

        /// <summary>Sets the phone up when the test assembly loads, before any test touches the app's statics.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void SetUp() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Phone).TypeHandle);

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static string Archive => Path.Combine(Storage, "casasistemi", "archivio");
        public static string Systems => Path.Combine(Storage, "casasistemi", "projects");
        public static string Tickets => Path.Combine(Storage, "casasistemi", "schedine");
        public static string Offline => Path.Combine(Home, "Documents", "casa_sistemi", "off.i");

        /// <summary>A phone with nothing saved yet, in Italian, as the app runs on it.</summary>
        public static void Clean()
        {
            if (Directory.Exists(Storage)) Directory.Delete(Storage, true);
            if (File.Exists(Offline)) File.Delete(Offline);
            CultureInfo.CurrentCulture = new CultureInfo("it-IT");
        }

        public static void StopServer() => server.Close();

        public static void StartServer() => server = DrawServer.Start(ServerFolder, Port);

        /// <summary>Starts the app from MainActivity on a clean phone and answers its permission request.</summary>
        public static Device Open(bool allow = true)
        {
            Clean();
            var device = new Device();
            device.Start();
            if (allow) device.Run("allow");
            return device;
        }
    }
}
