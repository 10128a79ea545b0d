// Stand-in for HidLibrary (HidDevices, HidDevice, HidDeviceCapabilities): the USB RFID reader is reached
// through the Windows HID API, which Mono on Linux doesn't give. Enumerate finds no device, so the program
// runs and the card number is typed by hand; a device, if one were handed in, fails every report.
using System.Collections.Generic;

namespace HidLibrary
{
    public class HidDeviceCapabilities
    {
        public short FeatureReportByteLength { get; set; }
    }

    public class HidDevice
    {
        public HidDeviceCapabilities Capabilities { get; } = new HidDeviceCapabilities();

        public bool WriteFeatureData(byte[] data)
        {
            return false;
        }

        public bool ReadFeatureData(out byte[] data, byte reportId = 0)
        {
            data = new byte[Capabilities.FeatureReportByteLength];
            return false;
        }
    }

    public static class HidDevices
    {
        public static IEnumerable<HidDevice> Enumerate(int vendorId, int productId)
        {
            return new List<HidDevice>();
        }
    }
}
