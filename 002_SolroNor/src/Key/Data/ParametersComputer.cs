/*
 * Collects processor, baseboard, network MAC and OS descriptions from WMI in the constructor and
 * exposes them as read-only strings. Each section keeps the first usable instance, except the OS
 * section, where the last instance read wins. Some failures fall back to an "Unknown" text: for
 * the processor only when no instance exists, and for the board and OS when reading a property
 * throws. Other exceptions, such as in the processor or MAC queries, reach the caller.
 */
using System;
using System.Management;

namespace SolroNor.Key.Data
{
    public class ParametersComputer
    {
        private string _cpu = "";
        public string CPU
        {
            get
            {
                return _cpu;
            }
        }

        private string _motherboard = "";
        public string Motherboard
        {
            get
            {
                return _motherboard;
            }
        }

        private string _mac = "";
        public string Mac
        {
            get
            {
                return _mac;
            }
        }

        private string _windows = "";
        public string Windows
        {
            get
            {
                return _windows;
            }
        }

        public ParametersComputer()
        {
            #region CPU

            ManagementClass myProcessorObject = new ManagementClass("Win32_Processor");
            ManagementObjectCollection myProcessorObjectCol = myProcessorObject.GetInstances();
            foreach (ManagementObject obj in myProcessorObjectCol)
            {
                // Only the first processor is used. Manufacturer and clock speed in MHz are joined
                // with a space, e.g. "Vendor 3400".
                if (_cpu == "")
                {
                    _cpu = obj.Properties["Manufacturer"].Value.ToString();
                    _cpu = _cpu + " " + Convert.ToInt32(obj.Properties["CurrentClockSpeed"].Value.ToString()).ToString();
                }
            }
            // Only covers the case of no processor instances. Exceptions inside the loop are not
            // caught.
            if (_cpu == "")
                _cpu = "Unknown Proc";
            #endregion

            #region MotherBoard
            ManagementObjectSearcher myMotherboardObject = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
            ManagementObjectCollection myMotherboardObjectCol = myMotherboardObject.Get();
            foreach (ManagementObject info in myMotherboardObjectCol)
            {
                try
                {
                    // Manufacturer and product of the first board that reads without error. A
                    // failure sets "Unknown Board" and the loop tries the next one. With no
                    // instances the value stays empty.
                    _motherboard = info.GetPropertyValue("Manufacturer").ToString();
                    _motherboard = _motherboard + " " + info.GetPropertyValue("Product").ToString();
                    break;
                }
                catch
                {
                    _motherboard = "Unknown Board";
                }
            }
            #endregion

            #region Mac
            ManagementClass myMksObject = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection myMksObjectCol = myMksObject.GetInstances();
            _mac = "";
            foreach (ManagementObject objMO in myMksObjectCol)
            {
                if (_mac == "")
                {
                    // Takes the MAC of the first IP-enabled adapter and disposes each WMI object
                    // as it goes.
                    if ((bool)objMO["IPEnabled"] == true)
                        _mac = objMO["MacAddress"].ToString();
                }
                objMO.Dispose();
            }
            // Strips colons, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E". Stays empty if no
            // adapter is IP-enabled.
            _mac = _mac.Replace(":", "");
            #endregion

            #region OS
            ManagementObjectSearcher myOSObject = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectCollection myOSObjectCol = myOSObject.Get();
            foreach (ManagementObject info in myOSObjectCol)
            {
                try
                {
                    // Caption, version and architecture are joined with ", ". A null Caption makes
                    // Trim throw, which gives "Unknown OS". There is no break, so the last
                    // instance wins.
                    _windows = ((string)info["Caption"]).Trim() + ", " + (string)info["Version"] + ", " + (string)info["OSArchitecture"];
                }
                catch
                {
                    _windows = "Unknown OS";
                }
            }
            #endregion
        }


    }
}
