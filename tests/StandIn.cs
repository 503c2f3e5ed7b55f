using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// The PolicyServer stand-in on a free loopback port, seeded from stubs/PolicyServer/seed.txt.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public StandIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "127.0.0.1:" + port;
            Server = new PolicyServer.Server(Path.Combine(Root, "stubs", "PolicyServer", "seed.txt"));
            Server.Start("https://" + Address + "/");
        }

        /// <summary>The checkout's root folder (the tests run from tests/bin/Debug/net48).</summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        /// <summary>host:port, as LoginForm's server field takes it.</summary>
        public string Address { get; private set; }

        public string Url
        {
            get { return "https://" + Address + "/MAWebService2/Admin.asmx"; }
        }

        public PolicyServer.Server Server { get; private set; }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
