// Stands in for the GPRS status server (see StatusServer.cs).
// Usage: StatusServer.exe <port> <data file>
using System;

namespace StatusServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: StatusServer.exe <port> <data file>");
                return 2;
            }
            var server = new Server();
            server.Load(System.IO.File.ReadAllLines(args[1]));
            int port = server.Start(int.Parse(args[0]));
            Console.WriteLine("status server stand-in: 127.0.0.1:{0}, data {1}. Ctrl+C stops it.", port, args[1]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
