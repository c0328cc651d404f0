// Stand-in for WMI (System.Management) on machines without Windows: it plays Win32_NetworkAdapterConfiguration
// from the text file named by NETCFG_ADAPTERS, one adapter a line: IPEnabled IPAddress IPSubnet DefaultIPGateway.
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace System.Management
{
    public class ManagementScope
    {
        internal string Adapters;
        /// <summary>
        /// The path is ignored in this stub, unlike the real ManagementScope, which connects to the
        /// namespace the path names.
        /// </summary>
        public ManagementScope(string path) { }
        public void Connect()
        {
            Adapters = Environment.GetEnvironmentVariable("NETCFG_ADAPTERS");
            if (!File.Exists(Adapters)) throw new FileNotFoundException("no adapters file", Adapters);
        }
    }

    public class ManagementPath
    {
        public ManagementPath(string path) { }
    }

    public class ObjectGetOptions { }

    public record PropertyData(object Value);

    public class ManagementObjectCollection : List<ManagementObject> { }

    public class ManagementClass
    {
        readonly ManagementScope scope;
        /// <summary>
        /// The path and options are ignored here, so this class yields the adapter lines whatever
        /// class the path names, unlike WMI.
        /// </summary>
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) { this.scope = scope; }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new ManagementObjectCollection();
            int count = File.ReadAllLines(scope.Adapters).Length;
            for (int line = 0; line < count; line++)
                instances.Add(new ManagementObject(scope.Adapters, line));
            return instances;
        }
    }

    public class ManagementObject
    {
        readonly string adapters;
        readonly int line;
        internal ManagementObject(string adapters, int line) { this.adapters = adapters; this.line = line; }

        /// <summary>
        /// Only IPEnabled is present in this stub, while a real WMI object carries every property
        /// of its class.
        /// </summary>
        public Dictionary<string, PropertyData> Properties =>
            new() { ["IPEnabled"] = new PropertyData(bool.Parse(File.ReadAllLines(adapters)[line].Split(' ')[0])) };

        // Answers as WMI does: 0 done, 66 bad mask, 70 bad address, 71 bad gateway; a refused change writes nothing.
        public object InvokeMethod(string methodName, object[] args)
        {
            string[] lines = File.ReadAllLines(adapters), fields = lines[line].Split(' ');
            uint rc = 0;
            switch (methodName)
            {
                case "EnableStatic":
                    string ip = ((string[])args[0])[0], mask = ((string[])args[1])[0];
                    rc = !IsIPv4(ip) ? 70u : !IsIPv4(mask) ? 66u : 0u;
                    if (rc == 0) { fields[1] = ip; fields[2] = mask; }
                    break;
                case "SetGateways":
                    string gateway = ((string[])args[0])[0];
                    rc = IsIPv4(gateway) ? 0u : 71u;
                    if (rc == 0) fields[3] = gateway;
                    break;
                case "EnableDHCP":
                    fields[1] = fields[2] = fields[3] = "dhcp";
                    break;
                default:
                    throw new ArgumentException("no such method", methodName);
            }
            lines[line] = string.Join(" ", fields);
            File.WriteAllLines(adapters, lines);
            return rc;
        }

        static bool IsIPv4(string s) => IPAddress.TryParse(s, out var a) && a.ToString() == s && !s.Contains(':');
    }
}
