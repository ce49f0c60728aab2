// Stand-in for Windows' WMI (System.Management), which Mono does not implement. It knows one class,
// Win32_NetworkAdapterConfiguration: its instances are this machine's network interfaces that have
// an IPv4 address, Description being the interface's name. Its methods never change the machine:
// each prints one line naming the adapter, the method and the values passed, and answers 0.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass
    {
        public ManagementClass(string path)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation address in ni.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        instances.Add(new ManagementObject(ni.Name));
                        break;
                    }
                }
            }
            return instances;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public ManagementObject(string description)
        {
            properties["Description"] = description;
            properties["IPEnabled"] = true;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            List<string> values = new List<string>();
            foreach (object arg in args)
                values.Add(arg == null ? "null" : "[" + string.Join(", ", (string[])arg) + "]");
            Console.WriteLine(properties["Description"] + ": " + methodName + "(" + string.Join(", ", values) + ")");
            return 0u;
        }
    }
}
