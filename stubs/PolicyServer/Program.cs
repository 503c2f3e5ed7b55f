// Stand-in for the PolicyServer that the console administers (a server that commands endpoints,
// so it is not rebuilt): a small program holding one enterprise in memory.
using System;

namespace PolicyServer
{
    public static class Program
    {
        /// <summary>
        /// PolicyServer.exe PREFIX SEEDFILE, e.g. PolicyServer.exe https://127.0.0.1:8080/ seed.txt;
        /// runs until Enter is pressed or standard input closes.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: PolicyServer.exe https://127.0.0.1:PORT/ SEEDFILE");
                return 2;
            }
            Server server = new Server(args[1]);
            server.Start(args[0]);
            Console.WriteLine("PolicyServer stand-in for " + server.EnterpriseName + " listening on " + args[0]);
            Console.ReadLine();
            server.Stop();
            return 0;
        }
    }
}
