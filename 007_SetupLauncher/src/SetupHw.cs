/*
 * Builds semicolon-terminated strings of hardware identifiers from WMI and the .NET network API:
 * processor IDs, fixed and removable disk models followed by their serial numbers, and network
 * adapter names followed by MAC addresses. Each public method runs its own queries and returns one
 * flat string, so no call order is needed. The only shared state is the static adapter-name list,
 * which only the network method reads.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;

namespace SetupLauncher
{
    class SetupHw
    {
        public static string GetProcessorId()
        {
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();
            List<string> procIDList = new List<string>();

            foreach (ManagementObject mo in moc)
            {
                // Convert.ToString turns a null ProcessorId into an empty string, so the length
                // check drops it instead of throwing.
                String temp = Convert.ToString(mo.Properties["ProcessorId"].Value).Trim();
                if (temp.Length > 0)
                    procIDList.Add(temp);
            }

            // Each ID is followed by a separator, e.g. "A" and "B" give "A;B;", and no processors
            // give "".
            string result = "";
            foreach (var a in procIDList)
            {
                result += a + ";";
            }
            return result;
        }

        public static string GetHardDriveSerialNo()
        {
            // The query keeps only drives whose MediaType equals one of the listed values in the
            // root\CIMV2 namespace.
            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("root\\CIMV2",
                "SELECT * FROM Win32_DiskDrive WHERE MediaType='Fixed hard disk media' OR MediaType='Removable hard disk media' OR MediaType='BD Writer' OR MediaType='IO Media' OR MediaType='Removable Media' OR MediaType='Fixed Media'");

            // The searcher is enumerated twice, once per list, so models and serials come from
            // separate query runs.
            List<ManagementObject> moc1 = new List<ManagementObject>();
            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                moc1.Add(wmi_HD);
            }
            List<ManagementObject> moc2 = new List<ManagementObject>();
            foreach (ManagementObject wmi_HD in searcher.Get())
            {
                moc2.Add(wmi_HD);
            }

            List<string> hdList1 = new List<string>();
            foreach (ManagementObject mo in moc1)
            {
                // A null Model makes ToString throw; the empty catch skips that drive, so the
                // model and serial lists can differ in length and do not line up by index.
                try
                {
                    String temp = mo.Properties["Model"].Value.ToString().Trim();
                    if (temp.Length > 0)
                        hdList1.Add(temp);
                }
                catch { }
            }

            List<string> hdList2 = new List<string>();
            foreach (ManagementObject mo in moc2)
            {
                try
                {
                    String temp = mo.Properties["SerialNumber"].Value.ToString().Trim();
                    if (temp.Length > 0)
                        hdList2.Add(temp);
                }
                catch { }
            }

            string hdIdx1 = "";
            foreach (var a in hdList1)
            {
                hdIdx1 += a + ";";
            }
            string hdIdx2 = "";
            foreach (var a in hdList2)
            {
                hdIdx2 += a + ";";
            }

            // All models come before all serials, e.g. models "M1", "M2" and serial "S1" give
            // "M1;M2;S1;".
            return hdIdx1 + hdIdx2;
        }

        public static string GetPhysicalNetworkAdapter()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapter");
            ManagementObjectCollection moc = mc.GetInstances();
            List<string> mac1 = new List<string>();
            List<string> mac2 = new List<string>();

            foreach (ManagementObject mo in moc)
            {
                try
                {
                    {
                        // Name and MAC share one try, so a null Name skips that adapter's MAC too,
                        // while a null MacAddress leaves the already added name in place.
                        String temp1 = mo.Properties["Name"].Value.ToString().Trim();

                        // List.Contains compares whole strings exactly, so an adapter is skipped
                        // only when its trimmed name equals one entry.
                        if (temp1.Length > 0 && !ignoredAdapterRegexStringsList.Contains(temp1))
                            mac1.Add(temp1);

                        
                        // Colons are removed so WMI addresses match the separator-free form
                        // appended from GetMacAddress.
                        String temp2 = mo.Properties["MacAddress"].Value.ToString().Trim().Replace(":", "");
                        if (temp2.Length > 0)
                            mac2.Add(temp2);
                    }
                }
                catch { }
            }

            string result = "";
            foreach (var a in mac1)
            {
                result += a + ";";
            }

            foreach (var a in mac2)
            {
                result += a + ";";
            }

            // These addresses are appended after the WMI ones, so one card can appear twice in the
            // result.
            foreach (var a in GetMacAddress())
            {
                result += a.Replace(":", "") + ";";
            }

            return result;
        }

        /// <summary>
        /// Returns the physical address of every interface whose status is Up; unlike the WMI
        /// branch there is no empty check, so an empty address adds a bare ";".
        /// </summary>
        private static List<string> GetMacAddress()
        {
            List<string> macAddresses = new List<string>();

            foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                {
                    macAddresses.Add(nic.GetPhysicalAddress().ToString());
                }
            }

            return macAddresses;
        }

        /// <summary>
        /// Entries are used as literal names, not patterns, and only GetPhysicalNetworkAdapter
        /// reads them.
        /// </summary>
        static List<string> ignoredAdapterRegexStringsList = new List<string>()
        {
            "Capture",
            "teredo",
            "Virtual",
            "TAP",
            "Hyper-V",
            "Xbox",
            "RAS",
            "OpenVPN",
            "VMnet",
            "VirtualBox",
            "VPN",
            "Bluetooth",
            "ZeroTier",
            "VMware",
            "Oracle",
            "RSA",
            "LANDesk",
            "Hamachi",
            "NordVPN",
            "VEthernet",
            "Host",
            "QEMU",
            "Nested",
            "Stratum",
            "Juniper",
            "Loopback",
            "Foreign",
            "WAN",
            "ISATAP",
            @"Network Adapter"
        };
    }
}
