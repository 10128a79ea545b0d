// Stands in for the fuel-dispensing controller (a device) that SolroNor reaches over its TCP server port.
// Usage: ControllerDevice.exe <port> [journal file] [login password]
using System;

namespace ControllerDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ControllerDevice.exe <port> [journal file] [login password]");
                return 2;
            }
            var device = new Device();
            if (args.Length > 1)
                device.LoadJournal(System.IO.File.ReadAllLines(args[1]));
            if (args.Length > 3)
            {
                device.Login = args[2];
                device.Password = args[3];
            }
            int port = device.Start(int.Parse(args[0]));
            Console.WriteLine("controller stand-in: 127.0.0.1:{0}, address {1}, firmware {2}, protocol {3}.{4}, {5} journal records",
                port, device.Address, string.Join(".", device.Firmware), device.ProtocolMajor, device.ProtocolMinor, device.Journal.Count);
            Console.WriteLine("Ctrl+C stops it.");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
