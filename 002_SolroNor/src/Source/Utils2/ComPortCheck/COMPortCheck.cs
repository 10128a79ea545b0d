/*
 * Decides whether a named serial port belongs to a USB adapter with one of two fixed vendor and
 * product ID pairs. GetSerialPorts enumerates Plug and Play devices through WMI and keeps only
 * those whose ClassGuid matches a fixed GUID. It extracts VID and PID from each device ID and
 * reads the port name from the device's registry key. IsCheckComPort then requires the name to be
 * both in that list and among the ports SerialPort currently reports. ComPortNames walks the
 * registry Enum tree directly for the same pairs.
 */
using System.IO.Ports;
using System.Management;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace SolroNor.Source.Utils2.ComPortCheck
{
    class COMPortCheck
    {
        /// <summary>
        /// Проверка местоположения выбранного ком-порта
        /// </summary>
        /// <param name="ComPortName">Проверяемый ком-порт</param>
        internal static bool IsCheckComPort(string ComPortName)
        {
            // An empty adapter list means no port passes, so the method returns false.
            var getUSB_COMPorts = GetSerialPorts(GetDriverCOMPort());
            if (getUSB_COMPorts.Count > 0)
            {
                foreach (string USB_COMPort in SerialPort.GetPortNames())
                {
                    // Both conditions use exact, case-sensitive string comparison against the
                    // requested name.
                    if (getUSB_COMPorts.Contains(USB_COMPort) && ComPortName == USB_COMPort)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Получение списка драйверов USB COM порта с их VID&PID
        /// </summary>
        private static List<DriverCOMPort> GetDriverCOMPort()
        {
            // Two pairs, compared later as exact strings against these uppercase hex values.
            var list = new List<DriverCOMPort>();
            DriverCOMPort newDer = new DriverCOMPort();
            newDer.VID = "1A86";
            newDer.PID = "7523";
            list.Add(newDer);
            newDer = new DriverCOMPort();
            newDer.VID = "0403";
            newDer.PID = "6001";
            list.Add(newDer);
            return list;
        }

        /// <summary>
        /// Список USB COM портов
        /// </summary>
        public static List<string> GetSerialPorts(List<DriverCOMPort> list)
        {
            List<string> usbCOMPort = new List<string>();

            string VIDPattern = @"VID_([0-9A-F]{4})";
            string PIDPattern = @"PID_([0-9A-F]{4})";

            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity"))
            {
                foreach (ManagementObject obj in searcher.Get())
                {
                    // Devices without a ClassGuid are skipped. The rest are compared in upper case
                    // against the fixed GUID.
                    var ClassGuid = obj.GetPropertyValue("ClassGuid");
                    if (ClassGuid == null) continue;
                    if (ClassGuid.ToString().ToUpper() != "{4D36E978-E325-11CE-BFC1-08002BE10318}") continue;

                    var Caption = obj.GetPropertyValue("Caption").ToString();
                    var manufact = System.Convert.ToString(obj.GetPropertyValue("Manufacturer"));
                    var DeviceID = obj.GetPropertyValue("PnpDeviceID").ToString();
                    var RegPath = "HKEY_LOCAL_MACHINE\\System\\CurrentControlSet\\Enum\\" + DeviceID + "\\Device Parameters";
                    // The port name is read from the Device Parameters subkey under the device's
                    // Enum path in HKLM.
                    var PortName = Registry.GetValue(RegPath, "PortName", "").ToString();

                    // Trims the port suffix from the caption for the console output. "Some Device
                    // (COM3)" becomes "Some Device", while a caption that begins with " (COM" is
                    // left unchanged because the index must be above 0.
                    int s = Caption.IndexOf(" (COM");
                    if (s > 0) Caption = Caption.Substring(0, s);

                    // The first capture group holds the four hex digits after VID_ or PID_, as
                    // written in the device ID.
                    Match matchVID = Regex.Match(DeviceID, VIDPattern, RegexOptions.IgnoreCase);
                    Match matchPID = Regex.Match(DeviceID, PIDPattern, RegexOptions.IgnoreCase);

                    System.Console.WriteLine("Port Name:    " + PortName);
                    System.Console.WriteLine("Description:  " + Caption);
                    System.Console.WriteLine("Manufacturer: " + manufact);
                    System.Console.WriteLine("Device ID:    " + DeviceID);
                    System.Console.WriteLine("-----------------------------------");

                    // Stays empty when the pattern is not found, so such a device matches no pair.
                    var getVID = "";
                    var getPID = "";

                    if (matchVID.Success)
                    {
                        getVID = matchVID.Groups[1].Value;
                    }

                    if (matchPID.Success)
                    {
                        getPID = matchPID.Groups[1].Value;
                    }

                    // With the two distinct pairs from GetDriverCOMPort, a device adds its port
                    // name at most once.
                    for (int i=0; i < list.Count;i++)
                    {
                        if (getVID == list[i].VID && getPID == list[i].PID)
                        {
                            usbCOMPort.Add(PortName);
                        }
                    }
                }
                return usbCOMPort;
            }
        }

        //Список COM портов с идентификатором VID и PID
        private static List<string> ComPortNames(List<DriverCOMPort> drivers)
        {
            // For each pair, the pattern "^VID_xxxx.PID_yyyy" uses '.' to match any one separator
            // character. Matching keys are searched two levels under
            // HKLM\SYSTEM\CurrentControlSet\Enum, and each instance's Device Parameters PortName
            // is collected.
            var result = new List<string>();

            for (int i = 0; i < drivers.Count; i++)
            {
                Regex regex = new Regex(string.Format("^VID_{0}.PID_{1}", drivers[i].VID, drivers[i].PID), RegexOptions.IgnoreCase);

                RegistryKey rkHKLM = Registry.LocalMachine;
                RegistryKey rkEnum = rkHKLM.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");

                foreach (string s1 in rkEnum.GetSubKeyNames())
                {
                    RegistryKey rk1 = rkEnum.OpenSubKey(s1);
                    foreach (string s2 in rk1.GetSubKeyNames())
                    {
                        if (regex.Match(s2).Success)
                        {
                            RegistryKey rk2 = rk1.OpenSubKey(s2);
                            foreach (string s3 in rk2.GetSubKeyNames())
                            {
                                RegistryKey rk3 = rk2.OpenSubKey(s3).OpenSubKey("Device Parameters");
                                result.Add((string)rk3.GetValue("PortName"));
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
