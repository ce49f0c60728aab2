/*
 * Reads and changes network adapter settings through WMI's Win32_NetworkAdapterConfiguration
 * instances, picking an adapter by its Description text. GetNetworkList collects the descriptions
 * of IP-enabled adapters. ApplyConfig finds the adapter with the given description and sends it
 * either a DHCP call or the static address, mask and gateway calls, then the DNS call. Every WMI
 * call goes through Invoke, which turns a bad return code into an exception. NonEmpty drops the
 * blank slots from the two addresses a profile holds for each setting.
 */
using System;
using System.Collections;
using System.Management;

namespace IPHelper
{
    /// <summary>
    /// 經由 WMI 的 Win32_NetworkAdapterConfiguration 讀取及設定網卡
    /// </summary>
    public class WMIHandler
    {
        /// <summary>
        /// 取得已啟用 IP 的網卡名稱
        /// </summary>
        /// <returns>網卡名稱</returns>
        public static ArrayList GetNetworkList()
        {
            ArrayList list = new ArrayList();
            foreach (ManagementObject mo in new ManagementClass("Win32_NetworkAdapterConfiguration").GetInstances())
            {
                if ((bool)mo["IPEnabled"])
                    list.Add(mo["Description"].ToString());
            }
            return list;
        }

        /// <summary>
        /// 將 IP 記錄套用至網卡
        /// </summary>
        /// <param name="info">IP 記錄</param>
        /// <param name="card">網卡名稱</param>
        public static void ApplyConfig(IPConfigInfo info, string card)
        {
            foreach (ManagementObject mo in new ManagementClass("Win32_NetworkAdapterConfiguration").GetInstances())
            {
                // A card whose description matches but is not IP-enabled is skipped, so it ends in
                // the exception below just like an unknown name.
                if (!(bool)mo["IPEnabled"] || mo["Description"].ToString() != card)
                    continue;
                if (info.AutoIP)
                {
                    Invoke(mo, "EnableDHCP", new object[] { });
                }
                else
                {
                    Invoke(mo, "EnableStatic", new object[] { NonEmpty(info.IPAddress1, info.IPAddress2), NonEmpty(info.Subnet1, info.Subnet2) });
                    Invoke(mo, "SetGateways", new object[] { NonEmpty(info.Gateway1, info.Gateway2) });
                }
                // No servers sets DNS back to automatic.
                Invoke(mo, "SetDNSServerSearchOrder", new object[] { info.AutoDNS ? null : NonEmpty(info.DNS1, info.DNS2) });
                // Only the first matching adapter is changed.
                return;
            }
            // The exception is reached only when no IP-enabled adapter has this description.
            throw new ArgumentException("找不到网卡：" + card);
        }

        /// <summary>
        /// 呼叫 WMI 方法，ReturnValue 為 0（成功）或 1（需重新開機）以外即拋出例外
        /// </summary>
        private static void Invoke(ManagementObject mo, string method, object[] args)
        {
            uint ret = Convert.ToUInt32(mo.InvokeMethod(method, args));
            if (ret > 1)
                throw new InvalidOperationException(method + " ReturnValue " + ret);
        }

        /// <summary>
        /// 去掉空白的位址
        /// </summary>
        private static string[] NonEmpty(string first, string second)
        {
            ArrayList list = new ArrayList();
            if (!string.IsNullOrEmpty(first))
                list.Add(first);
            if (!string.IsNullOrEmpty(second))
                list.Add(second);
            // Order is kept, first before second. Two empty inputs give an empty array, not null.
            return (string[])list.ToArray(typeof(string));
        }
    }
}
