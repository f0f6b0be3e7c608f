/*
 * Gathers machine identification. BuscarMacMaquina returns a MAC address written as
 * colon-separated pairs, or null. It first tries NetworkInterface enumeration. If that finds
 * nothing, it falls back to WMI and to a fastest-adapter search, storing those results in mac1,
 * mac2 and mac3. Other helpers return the machine name and the public IPv4 address reported by a
 * remote HTTP page.
 */
using System.Management;
using System;
using System.Net.NetworkInformation;
using System.Net;
using System.Text.RegularExpressions;

namespace Dravonix.Core.Util
{
    public static class MacUtil
    {
        public static string mac1 = string.Empty;
        public static string mac2 = string.Empty;
        public static string mac3 = string.Empty;

        public static string BuscarMacMaquina()
        {
            // The searcher is created up front but is only queried when GetMacAddressNovo returns
            // an empty string.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
            string macAddressResultado = string.Empty;

            macAddressResultado = GetMacAddressNovo();
            if (!String.IsNullOrEmpty(macAddressResultado)) return macAddressResultado;

            // When several IP-enabled adapters have a MAC, the last one enumerated is kept.
            foreach (ManagementObject share in searcher.Get())
                if ((bool)share["IPEnabled"] && share["MacAddress"] != null)
                    macAddressResultado = (string)share["MacAddress"];

            mac1 = macAddressResultado;


            if (String.IsNullOrEmpty(macAddressResultado))
                macAddressResultado = GetMacAddress();

            try
            {
                // A non-empty fastest-adapter result replaces the WMI value, which then survives
                // only in mac1.
                mac2 = GetMacAddress();
                if (!String.IsNullOrEmpty(mac2))
                    macAddressResultado = mac2;
            }
            catch { }


            if (String.IsNullOrEmpty(macAddressResultado))
                macAddressResultado = GetMacAddressNovo();

            try
            {
                // mac3 is only recorded and does not change the returned value.
                mac3 = GetMacAddressNovo();
            }
            catch { }

            // An empty result becomes null, so callers get either an address or null.
            if (!String.IsNullOrEmpty(macAddressResultado)) return macAddressResultado;
            return null;
        }

        /// <summary>
        /// Takes the first interface whose physical address is exactly 12 hex characters (6 bytes),
        /// skipping empty ones such as loopback; returns an empty string when none qualifies.
        /// </summary>
        public static string GetMacAddressNovo()
        {
            System.Net.NetworkInformation.NetworkInterface[] nice = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();


            String sMacAddress;
            sMacAddress = "";
            foreach (var adapter in nice)
            {
                var sMac = adapter.GetPhysicalAddress().ToString();
                if (String.IsNullOrEmpty(sMac))
                {
                    continue;
                }
                if (sMac.Length == 12)
                {
                    sMacAddress = sMac;
                    break;
                }
            }

            return MascararMAC(sMacAddress);
        }

        private static string GetMacAddress()
        {
            String sMacAddress = "";
            long adpaterSpeed = -1;

            NetworkInterface[] nice = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in nice)
            {
                string sMac = adapter.GetPhysicalAddress().ToString();

                // Keeps the fastest interface with at least 12 characters; on equal speeds the
                // first seen wins because the comparison is strict.
                if (adapter.Speed > adpaterSpeed && !String.IsNullOrEmpty(sMac) && sMac.Length >= 12)
                {
                    adpaterSpeed = adapter.Speed;
                    sMacAddress = sMac;
                }
            }

            return MascararMAC(sMacAddress);
        }

        /// <summary>
        /// Inserts a colon after every two characters of a 12-character string, e.g. "001A2B3C4D5E"
        /// becomes "00:1A:2B:3C:4D:5E"; other lengths come back unchanged, and a null input reaches
        /// the catch and returns null.
        /// </summary>
        public static string MascararMAC(string mac)
        {
            try
            {
                if (mac.Length == 12)
                {
                    mac = String.Format("{0}:{1}:{2}:{3}:{4}:{5}", mac.Substring(0, 2), mac.Substring(2, 2), mac.Substring(4, 2), mac.Substring(6, 2), mac.Substring(8, 2), mac.Substring(10, 2));
                }
                return mac;
            }
            catch
            {
                return mac;
            }
        }

        public static string BuscarDescricaoComputador()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Downloads a page from a fixed HTTP address and returns the first dotted quad found in
        /// it, or an empty string when none matches; network errors reach the caller.
        /// </summary>
        public static string GetIP()
        {
            string externalIP;
            WebClient wc = new WebClient();
            externalIP = wc.DownloadString("http://checkip.dyndns.org");


            externalIP = (new Regex(@"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b")).Match(externalIP).Value;

            wc.Dispose();
            return externalIP;
        }
    }
}
