// Start of the TDengine REST stand-in (RestServer.cs):
//   dotnet TDengine.dll <host> <port> [user password]      (user and password default to root / taosdata)
// It keeps the tables in memory until it is stopped (Ctrl+C or SIGTERM).
using System;
using System.Threading;

namespace TDengine
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: TDengine <host> <port> [user password]");
                return 2;
            }
            var server = args.Length >= 4 ? new RestServer(args[0], int.Parse(args[1]), args[2], args[3]) : new RestServer(args[0], int.Parse(args[1]));
            Console.WriteLine($"TDengine REST stand-in on http://{args[0]}:{server.Port}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
