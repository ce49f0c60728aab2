using System;

namespace IPHelper
{
    /// <summary>
    /// IP 組態讀寫
    /// </summary>
    public class IPConfigs
    {
        /// <summary>
        /// 讀取 IPList.Config 中的 IP 記錄
        /// </summary>
        /// <returns>IP 記錄</returns>
        public static IPConfigInfo[] GetConfig()
        {
            return IPConfigFileManager.LoadConfig();
        }

        /// <summary>
        /// 將 IP 記錄寫入 IPList.Config
        /// </summary>
        /// <param name="info">IP 記錄</param>
        public static bool SaveConfig(IPConfigInfo[] info)
        {
            IPConfigFileManager.ConfigInfo = info;
            return new IPConfigFileManager().SaveConfig();
        }
    }
}
