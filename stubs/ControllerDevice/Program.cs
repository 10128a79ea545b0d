// Stands in for the fuel-dispensing controller (a device) that SolroNor reaches over its TCP server port.
// Usage: ControllerDevice.exe [--v2] [--cpu-id hex,hex,hex] [--levels mm,mm,...] [--firmware a.b.c.d] <port> [journal file] [login password]
// --v2: a BS-02 speaking protocol v2 (protocol 11.0, the first the program's first read of a BS-02 can take).
// --cpu-id: the three words of the CPU id the device reports (each stand-in of one database needs its own).
// --levels: the level of level meter 1, 2 ... in millimetres (their volumes come from the calibration tables written).
// --firmware: the v1 firmware reported (default 1.20.38.0; the last number is the board: the program writes calibration
// tables to board 2 only).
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
            string cpu = Option(ref args, "--cpu-id");
            if (cpu != null)
                device.IdCpu = cpu.Split(',').Select(w => Convert.ToUInt32(w.Trim(), 16)).ToArray();
            string levels = Option(ref args, "--levels");
            if (levels != null)
                device.Levels = levels.Split(',').Select(l => float.Parse(l.Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            string firmware = Option(ref args, "--firmware");
            if (firmware != null)
                device.Firmware = firmware.Split('.').Select(byte.Parse).ToArray();
            if (args.Length < 1 || device.IdCpu.Length != 3 || device.Firmware.Length != 4)
            {
                Console.Error.WriteLine("usage: ControllerDevice.exe [--v2] [--cpu-id hex,hex,hex] [--levels mm,mm,...] [--firmware a.b.c.d] <port> [journal file] [login password]");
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
                Console.WriteLine("controller stand-in (v2): 127.0.0.1:{0}, address {1}, firmware {2}, protocol {3}, {4} journal records, CPU id {5}",
                    port, device.Address, string.Join(".", device.FirmwareV2), device.ProtocolV2, device.Journal.Count, CpuId(device));
            else
                Console.WriteLine("controller stand-in: 127.0.0.1:{0}, address {1}, firmware {2}, protocol {3}.{4}, {5} journal records, CPU id {6}",
                    port, device.Address, string.Join(".", device.Firmware), device.ProtocolMajor, device.ProtocolMinor, device.Journal.Count, CpuId(device));
            Console.WriteLine("Ctrl+C stops it.");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }

        /// <summary>The value after <paramref name="name"/> (null: not given); both are taken out of args.</summary>
        private static string Option(ref string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            if (i < 0 || i + 1 >= args.Length) return null;
            string value = args[i + 1];
            args = args.Where((a, k) => k != i && k != i + 1).ToArray();
            return value;
        }

        private static string CpuId(Device device)
        {
            return string.Join(",", device.IdCpu.Select(w => w.ToString("X8")));
        }
    }
}
