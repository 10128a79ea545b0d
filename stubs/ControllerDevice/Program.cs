// Stands in for the fuel-dispensing controller (a device) that SolroNor reaches over its TCP server port.
// Usage: ControllerDevice.exe [--v2] <port> [journal file] [login password]
// --v2: a BS-02 speaking protocol v2 (protocol 11.0, the first the program's first read of a BS-02 can take).
using System;
using System.Linq;

namespace ControllerDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var device = new Device { V2 = args.Contains("--v2"), ProtocolV2 = 11 };
            args = args.Where(a => a != "--v2").ToArray();
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ControllerDevice.exe [--v2] <port> [journal file] [login password]");
                return 2;
            }
            if (args.Length > 1)
                device.LoadJournal(System.IO.File.ReadAllLines(args[1]));
            if (args.Length > 3)
            {
                device.Login = args[2];
                device.Password = args[3];
            }
            int port = device.Start(int.Parse(args[0]));
            if (device.V2)
                Console.WriteLine("controller stand-in (v2): 127.0.0.1:{0}, address {1}, firmware {2}, protocol {3}, {4} journal records",
                    port, device.Address, string.Join(".", device.FirmwareV2), device.ProtocolV2, device.Journal.Count);
            else
                Console.WriteLine("controller stand-in: 127.0.0.1:{0}, address {1}, firmware {2}, protocol {3}.{4}, {5} journal records",
                    port, device.Address, string.Join(".", device.Firmware), device.ProtocolMajor, device.ProtocolMinor, device.Journal.Count);
            Console.WriteLine("Ctrl+C stops it.");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
