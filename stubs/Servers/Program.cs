// Starts the stand-in hotel interface and back-office servers (StandInServers.cs) on the address
// given on the command line.
using System;
using System.IO;
using System.Threading;

namespace Servers
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "http://localhost:7796/";
            new StandInServers(address, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml")).Start();
            Console.WriteLine("Hotel interface and back-office stand-ins listening at " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
